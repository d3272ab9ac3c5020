/*
 * Each instance is counted with DalroTix when constructed; its finalizer uncounts it, then calls
 * DalroTix.ExitIf.
 */
using System.Runtime.InteropServices;

namespace ASCOM.DalroTix
{
    [ComVisible(false)]
    public class ReferenceCountedObjectBase
    {
        public ReferenceCountedObjectBase()
        {
            DalroTix.CountObject();
        }

        ~ReferenceCountedObjectBase()
        {
            DalroTix.UncountObject();
            DalroTix.ExitIf();
        }
    }
}
