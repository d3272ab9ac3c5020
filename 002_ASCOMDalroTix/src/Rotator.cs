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
    [Guid("640092f3-6786-4835-83a7-17a488c56971")]
    [ProgId("ASCOM.DalroTix.Rotator")]
    [ServedClassName("Northwind Gemini Rotator")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Rotator : ReferenceCountedObjectBase, IRotatorV2
    {
        readonly Guid clientId;
        readonly DalroTix.Rotator controller;

        readonly ArrayList geminiSupportedActions;
        string assemblyCopyright;
        string assemblyInformationalVersion;
        AssemblyName assemblyName;
        System.Version assemblyVersion;
        double SkyPAOffset;
        Util utilities;

        /// <summary>
        /// Initializes a new instance of the <see cref="ASCOM.DalroTix.Rotator"/> class.
        /// ASCOM Initialization logic
        /// </summary>
        public Rotator()
        {
            EventLogger.LogMessage("Constructing new instance of Gemini ASCOM Focuser", System.Diagnostics.TraceLevel.Info);
            // Each instance gets its own client id, so connect and disconnect are counted per
            // client on the shared controller.
            clientId = SharedResources.GetNewClientId();
            controller = SharedResources.RotatorController;
            geminiSupportedActions = new ArrayList();
            PopulateSupportedActions();

            GetVersionInformation();

            utilities = new Util();
            // Loads the saved sky offset so Position is adjusted right away.
            ReadProfile();
        }

        /// <summary>
        /// Gets assembly version and copyright information
        /// </summary>
        private void GetVersionInformation()
        {
            var entryAssembly = Assembly.GetExecutingAssembly();
            assemblyName = entryAssembly.GetName();
            assemblyVersion = assemblyName.Version;

            try
            {
                var assemblyInformationalVersionAttribute = entryAssembly.FirstAttributeOfType<AssemblyInformationalVersionAttribute>();
                assemblyInformationalVersion = assemblyInformationalVersionAttribute.InformationalVersion;
            }
            catch
            {
                assemblyInformationalVersion = assemblyVersion + " uncontrolled build";
            }

            try
            {
                var assemblyCopyrightAttribute = entryAssembly.FirstAttributeOfType<AssemblyCopyrightAttribute>();
                assemblyCopyright = assemblyCopyrightAttribute.Copyright;
            }
            catch
            {
                assemblyCopyright = "Copyrighted work, all rights reserved";
            }
        }

        private void PopulateSupportedActions()
        {
            geminiSupportedActions.Add("HomeDevice");

            geminiSupportedActions.Add("GetDeviceNickname");
            geminiSupportedActions.Add("SetDeviceNickname");
            
            geminiSupportedActions.Add("GetBacklashCompSteps");
            geminiSupportedActions.Add("SetBacklashCompSteps");
            geminiSupportedActions.Add("GetBacklashCompEnabled");
            geminiSupportedActions.Add("SetBacklashCompEnabled");

            geminiSupportedActions.Add("ForceHubDisconnect");

            geminiSupportedActions.Add("SetSkyPAOffset");
            geminiSupportedActions.Add("ResetSkyPAOffset");
            geminiSupportedActions.Add("GetSkyPAOffset");

            geminiSupportedActions.Add("GetIsHomed");
            geminiSupportedActions.Add("GetIsHoming");
        }

        #region Private methods

        private void AssertConnected()
        {
            if (!Connected)
            {
                throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
            }
        }
        #endregion

        #region Methods

        public void SetupDialog()
        {
            EventLogger.LogMessage("Starting Rotator Setup Dialog", System.Diagnostics.TraceLevel.Info);

            var setupDialog = new SetupDialogController();
            setupDialog.ShowDialog();
        }

        public string Action(string actionName, string actionParameters)
        {
            // Unknown names are rejected here, so the default branch below only fires if a name is
            // listed in PopulateSupportedActions without a case in the switch.
            if (!geminiSupportedActions.Contains(actionName))
            {
                throw new System.ApplicationException(
                        "The requested action (" + actionName + ") is not supported by this driver.");
            }

            var returnValue = string.Empty;

            switch (actionName)
            {
                case "HomeDevice":
                    controller.Home();
                    break;
                case "GetDeviceNickname":
                    returnValue = controller.Nickname;
                    break;
                case "SetDeviceNickname":
                    controller.SetNickname(actionParameters);
                    break;
                case "GetBacklashCompSteps":
                    returnValue = controller.BacklashCompensationSteps.ToString(CultureInfo.InvariantCulture);
                    break;
                case "SetBacklashCompSteps":
                    // int.Parse and bool.Parse throw on empty or malformed parameters, and that
                    // exception reaches the caller.
                    var steps = int.Parse(actionParameters);
                    controller.SetBacklashCompensationSteps(steps);
                    break;
                case "GetBacklashCompEnabled":
                    returnValue = controller.BacklashCompensationEnabled.ToString();
                    break;
                case "SetBacklashCompEnabled":
                    var enabled = bool.Parse(actionParameters);
                    controller.SetBacklashCompensationMode(enabled);
                    break;
                case "ForceHubDisconnect":
                    // Disconnects this client through the shared hub, the same path as setting
                    // Connected to false.
                    SharedResources.DisconnectClient(clientId);
                    break;
                // Opens a modal dialog from the action call. Nothing happens when disconnected,
                // because the offset is computed from the live instrument angle. OK sets the
                // offset so the current position reads as the entered sky angle; Reset (Ignore)
                // clears it; Cancel (Abort) leaves it unchanged.
                case "SetSkyPAOffset":
                    double myPosition = 0;
                    if (Connected == true)
                    {
                        using (SkyPAOffset FSkyPAOffset = new SkyPAOffset(this.SkyPAOffset))
                        {
                            DialogResult res = FSkyPAOffset.ShowDialog();
                            // Read before checking the result; it is only meaningful when OK was
                            // pressed.
                            myPosition = FSkyPAOffset.myPostion;
                            if (res == DialogResult.OK)
                            {
                                RedefineSkyPAOffset(myPosition);
                                WriteProfile();
                            }
                            else if (res == DialogResult.Ignore)
                            {
                                this.SkyPAOffset = 0;
                                WriteProfile();
                            }
                        }
                    }
                    break;
                case "ResetSkyPAOffset":
                    this.SkyPAOffset = 0;
                    WriteProfile();
                    break;
                case "GetSkyPAOffset":
                    returnValue = this.SkyPAOffset.ToString();
                    break;
                case "GetIsHomed":
                    returnValue = controller.Homed.ToString();
                    break;
                case "GetIsHoming":
                    returnValue = controller.Homing.ToString();
                    break;
                default:
                    throw new System.ApplicationException("A supported action was requested but the driver cannot implement it. Requested Action = " + actionName + " Please contact technical support.");
            }

            return returnValue;
        }

        public void CommandBlind(string command, bool raw = false)
        {
            throw new System.NotImplementedException();
        }

        public bool CommandBool(string command, bool raw = false)
        {
            throw new System.NotImplementedException();
        }

        public string CommandString(string command, bool raw = false)
        {
            throw new System.NotImplementedException();
        }

        public void Dispose()
        {
            utilities.Dispose();
            utilities = null;
        }

        public void Halt()
        {
            AssertConnected();
            controller.Halt();
        }

        public void Move(float deltaDegrees)
        {
            AssertConnected();
            // The instrument reports position in thousandths of a degree, so the target is scaled
            // by 1000 before it is sent. Here the delta is added to the raw instrument angle, so
            // the sky offset plays no part in a relative move. Example: raw 350.0 plus 20 gives
            // 370, wrapped to 10, sent as 10000.
            var destination = NormalizeAngle(UnOffsetPosition + deltaDegrees);
            controller.MoveToRotator(Convert.ToInt32(destination * 1000.0f));
        }

        public void MoveAbsolute(float position)
        {
            AssertConnected();
            var angle = NormalizeAngle(position);
            // Absolute targets arrive in sky angle; the sky offset is removed first, so the
            // controller only ever sees instrument angles, then scaled by 1000.
            controller.MoveToRotator(Convert.ToInt32(UndoAdjustedPACalc(angle) * 1000.0));
        }
        #endregion

        #region Properties
        public bool Connected
        {
            get
            {
                return SharedResources.IsClientConnected(clientId);
            }
            set
            {
                // Connecting or disconnecting twice is a no-op, so the shared connection count for
                // this client is changed only once.
                if (Connected == value) return;
                if (value)
                {
                    SharedResources.ConnectClient(clientId);
                }
                else
                {
                    SharedResources.DisconnectClient(clientId);
                }
            }
        }
        public string Description
        {
            get { return "This driver is written by Northwind Instruments Inc. It is intended to be used with Northwind's Gemini Focusing Rotator."; }
        }
        public string DriverInfo
        {
            get
            {
                var sb = new StringBuilder("Northwind Gemini Focusing Rotator, version ");
                sb.AppendLine(DriverVersion);
                sb.Append("Assembly Version: ");
                sb.AppendLine(assemblyInformationalVersion);
                sb.AppendLine(assemblyCopyright);
                sb.AppendLine("Northwind Gemini Driver");

                return sb.ToString();
            }
        }
        public string DriverVersion
        {
            get
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", assemblyVersion.Major, assemblyVersion.Minor);
            }
        }
        public short InterfaceVersion
        {
            get { return 2; }
        }
        public string Name
        {
            get { return "Gemini Rotator"; }
        }

        public ArrayList SupportedActions
        {
            get { return geminiSupportedActions; }
        }

        public bool CanReverse
        {
            get { return true; }
        }
        public bool IsMoving
        {
            get
            {
                AssertConnected();
                // Homing counts as moving, so clients wait for a home run to finish as well.
                return controller.Moving || controller.Homing;
            }
        }
        public float Position
        {
            get 
            {
                // The offset is reread from the profile on each read, so a change saved by another
                // instance of this driver shows up here.
                ReadProfile();
                return (float) CurrentAdjustedPA;
            }
        }
        private float UnOffsetPosition
        {
            get
            {
                // The raw instrument angle in degrees, without the sky offset.
                return (float)(controller.CurrentStatus.PositionInInstPA/1000.0);
            }
        }
        public bool Reverse
        {
            get
            {
                AssertConnected();
                return controller.DirectionReversed;
            }
            set
            {
                AssertConnected();
                controller.SetDirectionReversed(value);
            }
        }
        public float StepSize
        {
            get
            {
                AssertConnected();
                // Degrees per step over a full turn; depends on MaxPositionInSteps being nonzero.
                return (float)(360.0 / controller.MaxPositionInSteps);
            }
        }
        public float TargetPosition
        {
            get
            {
                return (float)(controller.CurrentStatus.TargetPositionInInstPA / 1000.0);
            }
        }
        /// <summary>
        /// Wraps once only: 370 becomes 10 and -10 becomes 350, but -370 would stay negative (-10).
        /// Callers rely on inputs being within one turn of the 0 to 360 range.
        /// </summary>
        private static float NormalizeAngle(float pos)
        {
            // Normalize the angle to be from 0 to 360 degrees so we auto-wrap
            if (pos >= 360.0)
                return pos%360.0f;

            if (pos < 0)
                return 360.0f + pos;

            return pos;
        }
        private double CurrentAdjustedPA
        {
            get
            {
                return AdjustedPACalc(UnOffsetPosition);
            }
        }
        /// <summary>
        /// Sky angle = instrument angle + offset, wrapped once into 0 to 360. Example: instrument
        /// 350 with offset +20 gives 10. An offset beyond ±360 would not be fully wrapped.
        /// </summary>
        private double AdjustedPACalc( double pos)
        {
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

        /// <summary>
        /// Inverse of AdjustedPACalc, so a round trip returns the same angle. Example: sky 10 with
        /// offset +20 gives instrument 350.
        /// </summary>
        private double UndoAdjustedPACalc(double pos)
        {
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
            this.SkyPAOffset = pa;
        }
        /// <summary>
        /// Returns the signed offset of smallest magnitude, within ±180, that maps currentPos onto
        /// desiredPos. Example: current 350, desired 10 gives raw 340, folded to -20... sign chosen
        /// so current plus offset lands on desired modulo 360: desired 10 - current 350 = -340,
        /// folded to +20.
        /// </summary>
        public double calculateNewOffset(double currentPos, double desiredPos)
        {
            // Reduces an entry of 360 or more; negative values keep their sign under %.
            desiredPos = desiredPos % 360.0;

            var revisedOffset = desiredPos - currentPos;
            var absRevisedOffset = Math.Abs(revisedOffset);
            if (absRevisedOffset > 180)
            {
                absRevisedOffset = 360 - absRevisedOffset;
                revisedOffset = revisedOffset < 0 ? absRevisedOffset : -absRevisedOffset;
            }

            return revisedOffset;
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Reads the driver's own profile.
        /// </summary>
        internal void ReadProfile()
        {
            // A missing or unparsable value writes "0" to the profile. The field keeps its
            // previous value, which is 0 on first construction.
            using (Profile driverProfile = new Profile())
            {
                driverProfile.DeviceType = "Rotator";
                try
                {
                    SkyPAOffset = Convert.ToDouble(driverProfile.GetValue("ASCOM.DalroTix.Rotator", "SkyPAOffset", string.Empty));
                }
                catch
                {
                    driverProfile.WriteValue("ASCOM.DalroTix.Rotator", "SkyPAOffset", "0");
                }
            }
        }

        /// <summary>
        /// Writes the driver's own profile.
        /// </summary>
        internal void WriteProfile()
        {
            using (Profile driverProfile = new Profile())
            {
                driverProfile.DeviceType = "Rotator";
                // Written with the current culture, while ReadProfile parses with the current
                // culture too, so both must run under the same locale.
                driverProfile.WriteValue("ASCOM.DalroTix.Rotator", "SkyPAOffset", this.SkyPAOffset.ToString());
            }
        }
        #endregion
    }
}
