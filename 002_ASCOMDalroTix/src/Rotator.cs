/*
 * Converts the controller's instrument position angle into a sky position angle, and back again.
 * It does this by adding or removing the shared SkyPAOffset and wrapping the result into 0 to 360
 * degrees. RedefineSkyPAOffset sets that offset so the current mechanical position reads as a
 * chosen sky angle.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using Optec;
using System.Diagnostics;
using DalroTix;
using ASCOM.DalroTix.UI;

namespace ASCOM.DalroTix
{
    /// <summary>
    /// ASCOM Rotator driver for Gemini.
    /// </summary>
    public partial class Rotator
    {
        AssemblyName assemblyName;

        #region Properties
        private float UnOffsetPosition
        {
            get
            {
                // Divides the controller's raw position by 1000 to give the degree value that the
                // offset math below uses.
                return (float)(controller.CurrentStatus.PositionInInstPA/1000.0);
            }
        }
        private double CurrentAdjustedPA
        {
            get
            {
                return AdjustedPACalc(UnOffsetPosition);
            }
        }
        private double AdjustedPACalc( double pos)
        {
            // Only one wrap is applied, so the result lands in [0, 360) only when pos plus the
            // offset lies between -360 and 720; for example, 350 + 20 = 370 becomes 10.
            var posAdjusted = pos + SkyPAOffset;
            if (posAdjusted < 0.0)
            {
                posAdjusted = (360.0 + posAdjusted);
            }
            else if (posAdjusted >= 360.0)
            {
                posAdjusted -= 360.0;
            }
            return posAdjusted;
        }

        private double UndoAdjustedPACalc(double pos)
        {
            // Inverse of AdjustedPACalc: 10 with an offset of 20 gives -10, which wraps to 350.
            var posAdjusted = pos - SkyPAOffset;

            //Also normalize.
            if (posAdjusted < 0.0)
            {
                posAdjusted = (360.0 + posAdjusted);
            }
            else if (posAdjusted >= 360.0)
            {
                posAdjusted -= 360.0;
            }

            return posAdjusted;
        }

        public void RedefineSkyPAOffset(double desiredCurrentPosition)
        {
            var pa = calculateNewOffset(UnOffsetPosition, desiredCurrentPosition);
            // Stored as float, so the offset keeps single precision even though it is computed in
            // double.
            this.SkyPAOffset = (float)pa;
        }
        public double calculateNewOffset(double currentPos, double desiredPos)
        {
            // C# % keeps the sign, so a negative desired angle stays negative here, and 370
            // becomes 10.
            desiredPos = desiredPos % 360.0;

            var revisedOffset = desiredPos - currentPos;
            var absRevisedOffset = Math.Abs(revisedOffset);
            // Folds the difference into [-180, 180] so the offset takes the short way round:
            // current 350 and desired 10 give -340, which becomes +20, and 350 + 20 wraps to 10.
            if (absRevisedOffset > 180)
            {
                absRevisedOffset = 360 - absRevisedOffset;
                revisedOffset = revisedOffset < 0 ? absRevisedOffset : -absRevisedOffset;
            }

            return revisedOffset;
        }

        #endregion
    }
}
