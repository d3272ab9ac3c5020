/*
 * Exposes a rotator to ASCOM clients over COM by implementing IRotatorV3 on top of a controller
 * object obtained from SharedResources. The device works in a mechanical angle held as thousandths
 * of a degree, and the driver converts it to a sky position angle by adding SkyPAOffset. Sync sets
 * that offset, and the ASCOM Profile store keeps it between sessions: ReadProfile loads it at
 * construction and on every Position read, and WriteProfile saves it whenever it changes. Moves
 * normalise the target into 0 to 360 degrees before sending it to the device, and Action handles a
 * fixed list of named commands.
 */
using System.Runtime.InteropServices;
using System;
using ASCOM;
using ASCOM.Utilities;
using ASCOM.DeviceInterface;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using DalroTix;
using System.Reflection;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Optec;

namespace ASCOM.DalroTix
{
    [Guid("640092F3-6786-4835-83A7-17A488C56971")]
    [ProgId("ASCOM.DalroTix.Rotator")]
    [ServedClassName("Brightfield Gemini Rotator")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public partial class Rotator : ReferenceCountedObjectBase, IRotatorV3
    {
        #region private fields

        /// <summary>
        /// Key under which the offset is stored in the ASCOM Profile, shared by ReadProfile and
        /// WriteProfile.
        /// </summary>
        private const string driverId = "ASCOM.DalroTix.Rotator";

        /// <summary>
        /// Degrees added to the mechanical angle to get the sky angle. It is not normalised, so it
        /// can be negative or exceed 360, and Position and TargetPosition wrap the sum instead.
        /// </summary>
        private float SkyPAOffset { get; set; }
        
        /// <summary>
        /// Identifies this instance to SharedResources for Connected and ForceHubDisconnect.
        /// </summary>
        private readonly Guid clientId;

        private readonly global::DalroTix.Rotator controller;

        // Version info for driverinfo property
        private string assemblyCopyright;
        /// <summary>
        /// Filled by GetVersionInformation in the constructor and used only to build DriverInfo.
        /// </summary>
        private string assemblyInformationalVersion;
        /// <summary>
        /// Cached at construction. DriverVersion reads it without reflecting again, so it must be
        /// set before that property is used.
        /// </summary>
        private  Version assemblyVersion;

        /// <summary>
        /// Acts both as the whitelist Action checks and as the list SupportedActions returns, so
        /// every handled name must be added in PopulateSupportedActions.
        /// </summary>
        private readonly ArrayList geminiSupportedActions;

        /// <summary>
        /// Created in the constructor and released in Dispose.
        /// </summary>
        private Util utilities;

        #endregion

        /// <summary>
        /// The order matters: the action list and version fields are filled before any property
        /// reads them, and ReadProfile loads the saved offset so Position is right from the first
        /// read.
        /// </summary>
        public Rotator()
        {
            EventLogger.LogMessage("Constructing new instance of Gemini ASCOM Focuser", TraceLevel.Info);
            clientId = SharedResources.GetNewClientId();

            controller = SharedResources.RotatorController;
            geminiSupportedActions = new ArrayList();
            PopulateSupportedActions();
            GetVersionInformation();
            utilities = new Util();
            ReadProfile();
        }

        /// <summary>
        /// Each attribute is read in its own try block, so a failure reading one falls back to a
        /// fixed text without affecting the other.
        /// </summary>
        private void GetVersionInformation()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            assemblyVersion = executingAssembly.GetName().Version;

            // Get the assemblies Informational version attribute, which should be the full build version number
            try
            {
                AssemblyInformationalVersionAttribute infoVerAtt = executingAssembly.FirstAttributeOfType<AssemblyInformationalVersionAttribute>();
                assemblyInformationalVersion = infoVerAtt.InformationalVersion;
            }
            catch
            {
                // The null-conditional guards against a null version, in which case the text is
                // just " uncontrolled build".
                assemblyInformationalVersion = assemblyVersion?.ToString() + " uncontrolled build";
            }

            // Get the Copyright attribute so it can be reported in driver info
            try
            {
                AssemblyCopyrightAttribute copyrightAtt = executingAssembly.FirstAttributeOfType<AssemblyCopyrightAttribute>();
                assemblyCopyright = copyrightAtt.Copyright;
            }
            catch
            {
                assemblyCopyright = "Copyrighted work, all rights reserved";
            }
        }

        /// <summary>
        /// Each name must match a case in Action exactly; a listed name without a case ends in
        /// Action's default DriverException.
        /// </summary>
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

        /// <summary>
        /// Checks this instance's registration through Connected, and throws NotConnectedException
        /// before any controller call is made.
        /// </summary>
        private void AssertConnected()
        {
            if (!Connected)
            {
                throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
            }
        }

        /// <summary>
        /// Opens the same setup dialog type as the focuser driver. It is modal, and no connection
        /// check is made.
        /// </summary>
        public void SetupDialog()
        {
            EventLogger.LogMessage("Starting Rotator Setup Dialog", TraceLevel.Info);

            UI.SetupDialogController setupDialogController = new UI.SetupDialogController();
            setupDialogController.ShowDialog();
        }


        /// <summary>
        /// There is no connection check up front; only SetSkyPAOffset tests Connected. The other
        /// cases call the controller or SharedResources directly.
        /// </summary>
        public string Action(string actionName, string actionParameters)
        {
            if (!geminiSupportedActions.Contains(actionName))
            {
                throw new ActionNotImplementedException("The requested action (" + actionName + ") is not supported by this driver.");
            }

            // Stays empty for actions that only set or trigger something.
            string retValue = string.Empty;

            switch (actionName)
            {
                #region Device

                case "HomeDevice":
                    controller.Home();
                    break;
                    
                case "GetDeviceNickname":
                    retValue = controller.Nickname;
                    break;
                    
                case "SetDeviceNickname":
                    controller.SetNickname(actionParameters);
                    break;
                    
                #endregion

                #region Settings

                case "GetBacklashCompSteps":
                    retValue = controller.BacklashCompensationSteps.ToString(CultureInfo.InvariantCulture);
                    break;

                case "SetBacklashCompSteps":
                    {
                        // int.Parse uses the current culture and throws FormatException or
                        // OverflowException straight to the caller.
                        int backlashSteps = int.Parse(actionParameters);                 
                        controller.SetBacklashCompensationSteps(backlashSteps);
                        
                    } 
                    break;
                    
                case "GetBacklashCompEnabled":
                    retValue = controller.BacklashCompensationEnabled.ToString();
                    break;
                    
                case "SetBacklashCompEnabled":
                    {
                        // bool.Parse accepts "true" or "false" in any case; any other text throws
                        // FormatException.
                        bool enableBacklashCompensation = bool.Parse(actionParameters);
                        controller.SetBacklashCompensationMode(enableBacklashCompensation);
                        
                    }
                    break;
                    
                // Drops only this instance's client id, after which Connected reads false for this
                // instance.
                case "ForceHubDisconnect":
                    SharedResources.DisconnectClient(clientId);
                    break;

                // When not connected, this does nothing and returns an empty string. Otherwise it
                // opens a dialog seeded with the current offset. OK applies the entered value
                // through RedefineSkyPAOffset and saves it, Ignore clears the offset to 0 and
                // saves it, and any other result leaves it unchanged.
                case "SetSkyPAOffset":
                    double myPosition = 0;
                    if (Connected == true)
                    {
                        using (SkyPAOffset FSkyPAOffset = new SkyPAOffset(this.SkyPAOffset))
                        {
                            DialogResult res = FSkyPAOffset.ShowDialog();
                            // The position is read whatever the result, but it is used only on the
                            // OK branch.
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
                // Clears the offset so Position equals the mechanical angle, then saves it so
                // later ReadProfile calls also see 0.
                case "ResetSkyPAOffset":
                    this.SkyPAOffset = 0;
                    WriteProfile();
                    break;
                case "GetSkyPAOffset":
                    // float.ToString uses the current culture, so the decimal separator follows
                    // the machine's locale.
                    retValue = this.SkyPAOffset.ToString();
                    break;

                case "GetIsHomed":
                    retValue = controller.Homed.ToString();
                    break;

                case "GetIsHoming":
                    retValue = controller.Homing.ToString();
                    break;

                #endregion

                default:
                    throw new DriverException("A supported action was requested but the driver cannot implement it. Requested Action = " + actionName
                        + " Please contact technical support.");
            }
             return retValue;

        }

        /// <summary>
        /// The Command methods always throw; device access goes through Action and the typed
        /// members.
        /// </summary>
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

        
        /// <summary>
        /// Releases the Util created in the constructor; the controller is left alone because it
        /// comes from SharedResources.
        /// </summary>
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

        /// <summary>
        /// Relative move. From mechanical 350 with delta 20, the sum 370 normalises to 10. The
        /// offset is not involved because both the start and the target are mechanical angles.
        /// </summary>
        public void Move(float deltaDegrees)
        {
            AssertConnected();

            // MoveMechanical normalises again, which leaves a value already in range unchanged.
            float position = NormalizeAngle(MechanicalPosition + deltaDegrees);
            MoveMechanical(position);
        }

        // Move to a true Sky positioning angle
        public void MoveAbsolute(float position)
        {
            AssertConnected();
            // Converts sky PA to mechanical PA by removing the sync offset. The added 36000 is a
            // multiple of 360 that keeps the dividend positive for results down to -36000: sky 10
            // with offset 30 gives 35980 % 360 = 340. The sum is taken in double, as in
            // NormalizeAngle, because a float near 36000 keeps only 1/256 degree.
            float moveToMechanical = (float)((position - SkyPAOffset + 36000.0) % 360);
            MoveMechanical(moveToMechanical);
        }

        #region IRotatorV3 Members

        /// <summary>
        /// The setter compares with the current state first, so repeated sets to the same value
        /// make no extra connect or disconnect calls to SharedResources.
        /// </summary>
        public bool Connected
        {
            get
            {
                return SharedResources.IsClientConnected(clientId);
            }
            set
            {
                if (Connected != value)
                {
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
        }

        
        public string Description
            => "This driver is written by Brightfield Inc. It is intended to be used with Brightfield's Gemini Focusing Rotator.";


        public string DriverInfo
        {
            get
            {
                StringBuilder info = new StringBuilder("Brightfield Gemini Focusing Rotator, version ");

                info.AppendLine(DriverVersion);
                info.Append("Assembly Version: ");
                info.AppendLine(assemblyInformationalVersion);
                info.AppendLine(assemblyCopyright);
                info.AppendLine("Brightfield Gemini Driver");

                return info.ToString();
            }
        }

        public string DriverVersion
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", assemblyVersion.Major, assemblyVersion.Minor);
            }
        }

        /// <summary>
        /// 3 matches the IRotatorV3 interface this class implements.
        /// </summary>
        public short InterfaceVersion
        {
            get
            {
                return 3;
            }
        }

        public string Name
        {
            get
            {
                return "Gemini Rotator";
            }
        }

        public ArrayList SupportedActions
        {
            get
            {
                return geminiSupportedActions;
            }
        }

        /// <summary>
        /// Reverse is always offered, and it forwards to the controller's direction setting.
        /// </summary>
        public bool CanReverse
            => true;

        /// <summary>
        /// Homing counts as motion, so clients polling IsMoving wait for a home or move to finish.
        /// </summary>
        public bool IsMoving
        {
            get
            {
              AssertConnected();
              return controller.Moving || controller.Homing;
            }
        }

        /// <summary>
        /// True Sky PA.
        /// </summary>
        public float Position
        {
            // ReadProfile runs on every read, so an offset saved by another instance or by the
            // SetSkyPAOffset dialog is picked up here. There is no AssertConnected call; the
            // controller status is read through MechanicalPosition.
            get
            {
                ReadProfile();
                // Adding 360 keeps the sum non-negative for offsets down to -360. Mechanical 350
                // with offset 30 gives 740 % 360 = 20, and mechanical 10 with offset -30 gives
                // 340.
                return (MechanicalPosition + SkyPAOffset + 360) % 360;
            }
        }

        /// <summary>
        /// Both the getter and the setter require a connection; the direction state is held by the
        /// controller, not by this class.
        /// </summary>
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

        /// <summary>
        /// Divides a double by the step count, so the result is a fraction of a degree rather than
        /// an integer quotient. For example, 3600 steps would give 0.1 degree per step.
        /// </summary>
        public float StepSize
        {
            get
            {
                AssertConnected();
                return (float)(360.0 / controller.MaxPositionInSteps);
            }
        }

        public float TargetPosition
        {
            get
            {
                // The device reports the mechanical target in thousandths of a degree; 123456
                // becomes 123.456. The sky offset is added as in Position.
                return ((float)((double)controller.CurrentStatus.TargetPositionInInstPA / 1000) + SkyPAOffset + 360) % 360;
            }
        }


        #endregion


        /// <summary>
        /// Brings the angle into the range 0-360.
        /// </summary>
        private static float NormalizeAngle(float pos)
        {
            // Results fall in [0, 360): 370 becomes 10, exactly 360 becomes 0, and 725 becomes 5.
            if (pos >= 360)
            {
                return pos % 360;
            }
            else if (pos < 0)
            {
                // 3600000 is a multiple of 360, so adding it shifts negative angles positive
                // without changing their direction: -30 becomes 330. The sum is taken in double,
                // because a float near 3600000 keeps only quarter degrees.
                return (float)((3600000.0 + pos) % 360);
            }

            // Values already in [0, 360) are returned unchanged.
            return pos;
        }

        /// <summary>
        /// The angular position of the rotator is denoted in a position angle.
        /// That angle is the angle between the rotator step zero point and a line drawn through the
        /// center of the system and the top of the system.
        /// </summary>
        public float MechanicalPosition
        {
            get
            {
                // This is the mechanical PA position of the rotator.
                // This value is denoted in deg x 1000, so to get it in degrees divide by 1000
                return (float)((double)controller.CurrentStatus.PositionInInstPA / 1000);
            }
        }

        /// <summary>
        /// Syncs the sky position angle to the given value.
        /// </summary>
        public void Sync(float position)
        {
            // Stores the difference so that Position returns the synced value. Sky 100 at
            // mechanical 30 gives an offset of 70. Sky 10 at mechanical 350 gives -340, and
            // Position then computes (350 - 340 + 360) % 360 = 10.
            SkyPAOffset = position - MechanicalPosition;

            // Saving right away means every later Position read, which calls ReadProfile first,
            // keeps the new offset instead of reloading the old one.
            this.WriteProfile();
        }

        /// <summary>
        /// Moves mechanical rotator to new angular position.
        /// </summary>
        public void MoveMechanical(float position)
        {
            // Public and accepts any angle. The cast to int truncates the value in thousandths, so
            // 123.4567 is sent as 123456.
            AssertConnected();
            // normalize angle to ensure its in 0-360 range
            float normalPos = NormalizeAngle(position);
            // move mechanical to new position 
            controller.MoveToRotator((int)(normalPos * 1000));
        }
        /// <summary>
        /// Read the device configuration from the ASCOM Profile store
        /// </summary>
        internal void ReadProfile()
        {
            // Runs from the constructor and from every Position read, so it must stay cheap and
            // must not throw.
            using (Profile driverProfile = new Profile())
            {
                driverProfile.DeviceType = "Rotator";

                try
                {
                    SkyPAOffset = (float)Convert.ToDouble(driverProfile.GetValue(driverId, "SkyPAOffset", string.Empty));
                }
                catch
                {
                    // case of older drivers
                    // may need to calibrate
                    driverProfile.WriteValue(driverId, "SkyPAOffset", "0");
                }
            }
        }

        /// <summary>
        /// Write the device configuration to the ASCOM  Profile store
        /// </summary>
        internal void WriteProfile()
        {
            using (Profile driverProfile = new Profile())
            {
                driverProfile.DeviceType = "Rotator";
                driverProfile.WriteValue(driverId, "SkyPAOffset", SkyPAOffset.ToString());
            }
        }

    }
}
