namespace ASCOM.DalroTix.UI
{
    using System;
    using System.Windows.Forms;

    internal static class NumberBoxes
    {
        /// <summary>
        /// Gives each box the number typed in it, within its range. Mono's NumericUpDown ignores the
        /// first edit typed over a value that has not changed since the box was made, so its Value
        /// alone can miss what the user typed. The windows call this when OK is pressed.
        /// </summary>
        public static void TakeTypedValues(params NumericUpDown[] boxes)
        {
            foreach (var box in boxes)
            {
                if (decimal.TryParse(box.Text, out var typed))
                {
                    box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, typed));
                }
            }
        }
    }
}
