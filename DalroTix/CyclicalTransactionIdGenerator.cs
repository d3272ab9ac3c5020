/*
 * Hands out transaction ids from a counter behind a lock, so concurrent callers each get their own
 * step of the cycle.
 */
namespace DalroTix
{
    /// <summary>
    /// Transaction ids 1, 2, ... up to the bound, then 1 again.
    /// </summary>
    public class CyclicalTransactionIdGenerator
    {
        private readonly object sync = new object();
        private readonly int maximum;
        private int last;

        public CyclicalTransactionIdGenerator(int maximum)
        {
            this.maximum = maximum;
        }

        public int Next()
        {
            lock (sync)
            {
                // With maximum 3 the counter goes 0→1, 1→2, 2→3, then 3→1; a maximum of zero
                // throws DivideByZeroException here.
                last = last % maximum + 1;
                return last;
            }
        }
    }
}
