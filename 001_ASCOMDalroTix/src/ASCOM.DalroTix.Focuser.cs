/*
 * Exposes a focuser to ASCOM clients over COM by implementing IFocuserV3 on top of a controller
 * object obtained from SharedResources. Each instance gets its own client id, and Connected and
 * Link register or drop that id with SharedResources, so each COM client's connection state is
 * tracked separately. Standard members such as Move, Halt, Position and Temperature check the
 * connection and then forward to the controller. Action dispatches named string commands after
 * checking them against a fixed list and then the connection. Two settings, the coefficient names
 * and the temperature offset, are kept in application settings rather than on the device.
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
using System.Collections.Generic;
using System.Reflection;
using Optec;


/// <summary>
/// ASCOM Focuser driver for DalroTix
/// </summary>
namespace ASCOM.DalroTix
{
    /// <summary>
    /// The Guid and ProgId are the COM identity ASCOM clients use to create this driver, so
    /// changing either breaks existing registrations and client configurations that refer to it.
    /// </summary>
    [Guid("640092F3-6786-4835-83A7-17A488C56970")]
    [ProgId("ASCOM.DalroTix.Focuser")]
    [ServedClassName("Brightfield Gemini Focuser")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Focuser : ReferenceCountedObjectBase, IFocuserV3
    {
        #region private fields
        /// <summary>
        /// Acts both as the whitelist Action checks first and as the list SupportedActions returns,
        /// so every name handled in the switch must be listed here.
        /// </summary>
        private readonly ArrayList GeminiSupportedActions;

        /// <summary>
        /// The device object is taken from SharedResources rather than created here, so any state
        /// it holds is not owned by this instance.
        /// </summary>
        private readonly global::DalroTix.Focuser controller;

        /// <summary>
        /// Identifies this instance to SharedResources. Link and ForceHubDisconnect pass it when
        /// registering, dropping or querying this client's connection.
        /// </summary>
        private readonly Guid clientId;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Focuser"/> class.
        /// Must be public for COM registration.
        /// </summary>
        public Focuser()
        {
            // Construction only registers an id and fetches the controller; it does not open the
            // connection, which happens when Connected or Link is set to true.
            EventLogger.LogMessage("Constructing new instance of Gemini ASCOM Focuser", TraceLevel.Info);
            // The id is assigned once and never changes, so connect and disconnect calls for this
            // instance always refer to the same entry.
            clientId = SharedResources.GetNewClientId();
            controller = SharedResources.FocuserController;

            GeminiSupportedActions = new ArrayList
            {
                "HomeDevice",
                "CenterDevice",
                "GetDeviceNickname",
                "SetDeviceNickname",
                "GetTempCoeffValue",
                "SetTempCoeffValue",
                "GetSelectedTempCompMode",
                "SetTempCompMode",
                "GetTempComp",
                "SetTempComp",
                "GetTempCoeffName",
                "SetTempCoeffName",
                "GetDeviceType",
                "SetDeviceType",
                "GetBacklashCompSteps",
                "SetBacklashCompSteps",
                "GetBacklashCompEnabled",
                "SetBacklashCompEnabled",
                "GetFirmwareVersion",
                "GetCOMPortName",
                "ForceHubDisconnect",
                "GetConnectionType",
                "SetTempCompAtStart",
                "GetTempCompAtStart",
                "SetTempOffset",
                "GetTempOffset",
                "GetInOutKeypad",
                "ResetToDefaults",
                "Reboot",
                "GetIsHomed",
                "GetIsHoming"
            };

        }

        /// <summary>
        /// Opens the setup dialog modally; the call blocks until the user closes it. No connection
        /// check is made, so it works before Connected is set.
        /// </summary>
        public void SetupDialog()
        {
            EventLogger.LogMessage("Starting Focuser Setup Dialog", TraceLevel.Info);

            UI.SetupDialogController setupDialogController = new UI.SetupDialogController();
            setupDialogController.ShowDialog();
        }

       /// <summary>
       /// Returns an empty string for actions that only set or trigger something, and the requested
       /// value as text for the Get actions.
       /// </summary>
       public string Action(string actionName, string actionParameters)
        {
            // The name check comes before the connection check, so an unknown name fails with
            // ActionNotImplementedException even while disconnected. Matching is exact and
            // case-sensitive, because ArrayList.Contains uses string equality.
            if (!GeminiSupportedActions.Contains(actionName))
            {
                throw new ActionNotImplementedException("The requested action (" + actionName + ") is not supported by this driver.");
            }

            // Every action past this point needs a connection, including those that only read or
            // write application settings, such as GetTempCoeffName and GetTempOffset.
            EnsureConnected();

            string retValue = string.Empty;

            switch (actionName)
            {
                #region Device
                case "HomeDevice":
                    controller.Home();
                    break;
                case "CenterDevice":
                    controller.Center();
                    break;
                case "GetDeviceNickname":
                    retValue = controller.CurrentConfiguration.Nickname;
                    break;
                case "SetDeviceNickname":
                    controller.SetNickname(actionParameters);
                    break;
                #endregion
                #region Temperature
                // The first character of the parameter selects the coefficient: 'A' gives index 0
                // and 'C' gives 2. An empty parameter makes actionParameters[0] throw, and that is
                // rethrown as a DriverException with the same message.
                case "GetTempCoeffValue":
                    try
                    {
                        char mode = actionParameters[0];
                        List<int> coeffs = controller.CurrentConfiguration.TemperatureCoefficients;

                        int index = mode - 'A';

                        // The index is bounded by the actual list length. With five coefficients,
                        // 'F' gives 5 and '@' gives -1, and both are rejected. The catch below
                        // rewraps this InvalidValueException too, so callers see a
                        // DriverException.
                        if (index < 0 || index >= coeffs.Count)
                        {
                            throw new InvalidValueException("action GetTempCoeffValue index parameter", mode.ToString(CultureInfo.InvariantCulture), "'A' through 'E'");
                        }

                        retValue = coeffs[index].ToString(CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        throw new DriverException(ex.Message);
                    }
                    break;
                // Expects "mode|value". For example, "A|15" sets coefficient A to 15, while
                // "A|1|2" or "A" fail the two-part check.
                case "SetTempCoeffValue":
                    {
                        string[] parms = actionParameters.Split('|');

                        if (parms.Length != 2)
                        {
                            throw new DriverException("The SetTempCoeffValue action requires exactly two parameters for (1)Mode and (2)New Value delimited by the | character." +
                                parms.Length.ToString() + " parameters were received.");
                        }

                        // Only the first character of the mode part is used, and it is passed to
                        // the controller without a range check here. An empty mode part, as in
                        // "|5", makes this indexing throw.
                        char mode = parms[0][0];
                        int offset;

                        // int.TryParse uses the current culture and rejects values outside the int
                        // range, which produces the DriverException below.
                        if (!int.TryParse(parms[1], out offset))
                        {
                            throw new DriverException("The SetTempCoeffvalue action expects a valid integer for its second parameter. " + parms[1] +
                                " was received");
                        }

                        controller.SetTemperatureCompensationCoefficient(mode, offset);
                    }
                    break;
                // Coefficient names live only in application settings, not on the device. A
                // parameter other than "A" through "E" leaves the empty string as the result.
                case "GetTempCoeffName":  // Value = mode 

                    switch (actionParameters)
                    {
                        case "A": retValue = Properties.Settings.Default.NameA; break;
                        case "B": retValue = Properties.Settings.Default.NameB; break;
                        case "C": retValue = Properties.Settings.Default.NameC; break;
                        case "D": retValue = Properties.Settings.Default.NameD; break;
                        case "E": retValue = Properties.Settings.Default.NameE; break;
                        default: break;
                    }
                    break;
                // For example, "B|Refractor" stores "Refractor" as NameB and saves at once. Only
                // the first character of the mode is tested, so "Bx|Refractor" also sets B. An
                // unknown letter is ignored. A parameter with no '|' makes firstSet[1] throw.
                // Extra parts are dropped, so "A|x|y" stores "x".
                case "SetTempCoeffName":  // Value = {mode}|{name}
                    string[] firstSet = actionParameters.Split('|');

                    switch (firstSet[0][0])
                    {
                        case 'A': Properties.Settings.Default.NameA = firstSet[1];
                            Properties.Settings.Default.Save();
                            break;
                        case 'B': Properties.Settings.Default.NameB = firstSet[1];
                            Properties.Settings.Default.Save();
                            break;
                        case 'C': Properties.Settings.Default.NameC = firstSet[1];
                            Properties.Settings.Default.Save();
                            break;
                        case 'D': Properties.Settings.Default.NameD = firstSet[1];
                            Properties.Settings.Default.Save();
                            break;
                        case 'E': Properties.Settings.Default.NameE = firstSet[1];
                            Properties.Settings.Default.Save();
                            break;
                        default: break;
                    }

                    break;
                case "GetSelectedTempCompMode":
                    retValue = controller.TemperatureCompensationMode.ToString(CultureInfo.InvariantCulture);
                    break;
                // Only the first character of the parameter is passed to the controller, and an
                // empty parameter throws here.
                case "SetTempCompMode":
                    char comp = actionParameters[0];
                    controller.SetTemperatureCompensationMode(comp);
                    break;
                #endregion
                #region Settings
                case "GetDeviceType":
                    retValue = controller.DeviceType.ToString(CultureInfo.InvariantCulture);
                    break;
                // As with SetTempCompMode, only the first character is sent to the controller.
                case "SetDeviceType":
                    controller.SetDeviceType(actionParameters[0]);
                    break;
                // bool.ToString yields "True" or "False", which bool.Parse in SetTempComp accepts
                // back, case-insensitively.
                case "GetTempComp":
                    retValue = controller.TemperatureCompensationEnabled.ToString();
                    break;
                // Unlike the TempComp property setter, this path does not check TempCompAvailable
                // first. A parameter other than true or false makes bool.Parse throw a
                // FormatException, which is not wrapped.
                case "SetTempComp":
                    bool enabled = bool.Parse(actionParameters);
                    controller.EnableTemperatureCompensation(enabled);
                    break;
                case "GetBacklashCompSteps":
                    retValue = controller.BacklashCompensationSteps.ToString(CultureInfo.InvariantCulture);
                    break;
                case "SetBacklashCompSteps":
                    // int.Parse uses the current culture here and throws FormatException or
                    // OverflowException straight to the caller.
                    int steps = int.Parse(actionParameters);
                    controller.SetBacklashCompensationSteps(steps);
                    break;
                case "GetBacklashCompEnabled":
                    retValue = controller.BacklashCompensationEnabled.ToString(CultureInfo.InvariantCulture);
                    break;
                case "SetBacklashCompEnabled":
                    controller.SetBacklashCompensationMode(bool.Parse(actionParameters));
                    break;
                case "GetFirmwareVersion":
                    // The firmware version and port name are read from SharedResources rather than
                    // from the controller.
                    retValue = SharedResources.FirmwareVersion;
                    break;
                case "GetCOMPortName":
                    retValue = SharedResources.ComPort;
                    break;
                case "GetConnectionType":
                    // Only a SerialCommunicationsChannel is reported as "Serial"; any other
                    // channel type is reported as "Network".
                    retValue = SharedResources.Gemini.HubController.Channel is SerialCommunicationsChannel ? "Serial" : "Network";
                    break;
                // Drops only this instance's client id. Afterwards Link reads false for this
                // instance until it connects again.
                case "ForceHubDisconnect":
                    SharedResources.DisconnectClient(clientId);
                    break;
                case "GetTempCompAtStart":
                    retValue = controller.TemperatureCompensationEnabledAtStartup.ToString(CultureInfo.InvariantCulture);
                    break;
                case "SetTempCompAtStart":
                    bool compAtStart = bool.Parse(actionParameters);
                    controller.SetTemperatureCompensationModeAtStartup(compAtStart);
                    break;
                // The offset is a whole number of degrees kept in application settings.
                // Temperature adds it to every probe reading.
                case "GetTempOffset":
                    retValue = Properties.Settings.Default.TemperatureOffset.ToString(CultureInfo.InvariantCulture);
                    break;
                case "SetTempOffset":
                    // Parsed with the invariant culture, matching GetTempOffset's output, and
                    // saved immediately so it persists across sessions.
                    Properties.Settings.Default.TemperatureOffset = int.Parse(actionParameters, CultureInfo.InvariantCulture);
                    Properties.Settings.Default.Save();
                    break;
                case "ResetToDefaults":
                    controller.ResetFoc();
                    break;
                case "Reboot":
                    controller.Reboot();
                    break;
                case "GetInOutKeypad":
                    retValue = controller.RemoteInOutControllerDetected.ToString();
                    break;
                case "GetIsHomed":
                    retValue = controller.Homed.ToString();
                    break;
                case "GetIsHoming":
                    retValue = controller.Homing.ToString();
                    break;
                #endregion
                // Reached only when a name is in GeminiSupportedActions but has no case above.
                default:
                    throw new DriverException("A supported action was requested but the driver cannot implement it. Requested Action = " + actionName
                        + " Please contact technical support.");
            }
                return retValue;
          
        }

        /// <summary>
        /// Connected goes through Link to SharedResources.IsClientConnected, so this checks this
        /// instance's own client registration.
        /// </summary>
        private void EnsureConnected()
        {
            if (!Connected)
            {
                throw new NotConnectedException("Operation cannot be completed. Device is not connected.");
            }
        }

        /// <summary>
        /// The Command methods always throw NotImplementedException; all device access goes through
        /// Action and the typed members.
        /// </summary>
        public void CommandBlind(string command, bool raw = false)
        {
            throw new NotImplementedException();
        }

        public bool CommandBool(string command, bool raw = false)
        {
            throw new NotImplementedException();
        }

        public string CommandString(string command, bool raw = false)
        {
           throw new NotImplementedException();
        }

        /// <summary>
        /// Nothing is released here, because the controller belongs to SharedResources and this
        /// instance holds no other resources.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Halt forwards to the controller only while connected; otherwise NotConnectedException is
        /// thrown.
        /// </summary>
        public void Halt()
        {
            EnsureConnected();
            controller.Halt();
        }

        /// <summary>
        /// Because Absolute is true, value is a target position in steps, not a relative offset,
        /// and it is passed to the controller without a range check here.
        /// </summary>
        public void Move(int value)
        {
            EnsureConnected();
            controller.MoveTo(value);
        }

        #region IFocuserV3 Members

        /// <summary>
        /// Connected and Link are two names for the same state, so setting either one has the same
        /// effect.
        /// </summary>
        public bool Connected
        {
            get
            {
                return Link;
            }
            set
            {
                Link = value;
            }
        }

        public string Description
        {
            get
            {
                return "Brightfield Gemini focusing rotator";
                
            }
        }

        public string DriverInfo
        {
            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("Gemini Focusing Rotator - Driver version {0}.{1}.{2}", version.Major, version.Minor, version.Revision);
            }
        }

        public string DriverVersion
        {
            get
            {
                Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", version.Major, version.Minor);
               
            }
        }

        /// <summary>
        /// 3 matches the IFocuserV3 interface this class implements.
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
                return "Gemini Focuser";
            }
        }

        public System.Collections.ArrayList SupportedActions
        {
            get
            {
                return GeminiSupportedActions;
            }
        }

        #endregion

        #region IFocuserV3 Members

        /// <summary>
        /// True tells clients that Move takes an absolute step position.
        /// </summary>
        public bool Absolute
        {
            get { return true; }
        }

        /// <summary>
        /// Homing counts as motion, so clients polling IsMoving wait for a home or move to finish.
        /// </summary>
        public bool IsMoving
        {
            get 
            {
                EnsureConnected();
                return controller.Moving || controller.Homing; 
            }
        }

        /// <summary>
        /// The getter reflects only this instance's registration. The setter compares with the
        /// current state first, so repeated sets to the same value make no extra connect or
        /// disconnect calls.
        /// </summary>
        public bool Link
        {
            get
            {
                return SharedResources.IsClientConnected(clientId);
            }
            set
            {
                if (Link != value)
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

        /// <summary>
        /// Equal to MaxStep, so a single move may span the whole travel, and it needs a connection
        /// because MaxStep does.
        /// </summary>
        public int MaxIncrement
        {
            get { return MaxStep; }
        }

        /// <summary>
        /// Read from the controller's current configuration, so the value can change after the
        /// device is reconfigured.
        /// </summary>
        public int MaxStep
        {
            get 
            {
                EnsureConnected();
                return controller.CurrentConfiguration.MaximumPosition;
            }
        }

        public int Position
        {
            get
            {
                EnsureConnected();
                return controller.PositionInSteps;
            }
        }

        public double StepSize
        {
            get 
            {
                EnsureConnected();
                return controller.StepSizeInMicrons;
            }
        }

        /// <summary>
        /// The setter checks for a connection first, then for a probe, so a disconnected caller
        /// gets NotConnectedException rather than the probe error.
        /// </summary>
        public bool TempComp
        {
            get 
            {
                EnsureConnected();
                return controller.TemperatureCompensationEnabled;
            }
            set 
            {
                EnsureConnected();
                if (!TempCompAvailable)
                {
                    throw new DriverException("The probe must be connected to use Temp Comp.");
                }

                controller.EnableTemperatureCompensation(value);
            }
        }

        public bool TempCompAvailable
        {
            get 
            {
                EnsureConnected();
                // Probe presence comes from the controller's last status, which TempComp and
                // Temperature both depend on.
                return controller.CurrentStatus.TemperatureProbeDetected;
            }
        }

        /// <summary>
        /// TempCompAvailable checks the connection, so a disconnected caller gets
        /// NotConnectedException. With an offset of 2, a probe reading of 18.5 is reported as 20.5.
        /// </summary>
        public double Temperature
        {
            get 
            {
                if (TempCompAvailable)
                {
                    return controller.TemperatureInCelsius + Properties.Settings.Default.TemperatureOffset;
                }
                throw new DriverException("Cannot read temperature without temperature probe attached.");
            }
        }

        #endregion

    }
}
