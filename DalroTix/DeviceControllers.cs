/*
 * Wraps each hub device in typed properties and commands. Every getter sends a fresh STATUS or
 * CONFIG query through HubController.Query and picks fields from that reply, and every setter or
 * action sends one verb through HubController.Send, so nothing is cached. FocuserStatus,
 * FocuserConfiguration and RotatorStatus copy several fields out of a single reply, while separate
 * property reads are separate round trips that may see different moments. The hub's channel must
 * be open first, or each call throws InvalidOperationException.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalroTix
{
    /// <summary>
    /// What the focuser and the rotator share: a device on the hub, addressed by its type letter
    /// and number. Every property reads the device afresh.
    /// </summary>
    public abstract class DeviceController
    {
        private readonly HubController hub;
        /// <summary>
        /// The address put in every command: type "F" and number 1 give "F1". It is fixed at
        /// construction, so a controller always talks to the same device.
        /// </summary>
        private readonly string target;

        protected DeviceController(HubController hub, int number, string deviceType)
        {
            this.hub = hub;
            target = deviceType + number;
        }

        /// <summary>
        /// Fields.Bool gives false when the reply lacks the field, so a missing Homed reads as not
        /// homed rather than failing.
        /// </summary>
        public bool Homed => ReadStatus().Bool("Homed");

        public bool Homing => ReadStatus().Bool("Homing");

        public bool Moving => ReadStatus().Bool("Moving");

        /// <summary>
        /// Fields.Int gives 0 for a missing field but throws FormatException for text that is not
        /// an integer.
        /// </summary>
        public int BacklashCompensationSteps => ReadConfiguration().Int("BacklashSteps");

        public bool BacklashCompensationEnabled => ReadConfiguration().Bool("BacklashOn");

        public void Home() => Send("HOME");

        public void Halt() => Send("HALT");

        public void SetNickname(string nickname) => Send("NICKNAME", nickname);

        public void SetBacklashCompensationSteps(int steps) => Send("BACKLASHSTEPS", steps);

        public void SetBacklashCompensationMode(bool enabled) => Send("BACKLASHON", enabled);

        /// <summary>
        /// HubController.Send turns each argument into invariant-culture text, so true goes out as
        /// "True", 'B' as "B" and 1200 as "1200". An ARG or OP reply comes back as
        /// ArgumentException or InvalidOperationException.
        /// </summary>
        protected void Send(string verb, params object[] arguments) => hub.Send(target, verb, arguments);

        internal Fields ReadStatus() => hub.Query(target, "STATUS");

        internal Fields ReadConfiguration() => hub.Query(target, "CONFIG");
    }

    public class Focuser : DeviceController
    {
        public Focuser(HubController hub, int number, string deviceType)
            : base(hub, number, deviceType)
        {
        }

        public FocuserStatus CurrentStatus => new FocuserStatus(ReadStatus());

        /// <summary>A snapshot of the stored settings, taken when read.</summary>
        public FocuserConfiguration CurrentConfiguration => new FocuserConfiguration(ReadConfiguration());

        public int PositionInSteps => ReadStatus().Int("Position");

        /// <summary>
        /// Unlike Int and Bool, Fields.Double indexes the dictionary directly, so a reply without
        /// StepSize throws KeyNotFoundException instead of giving 0. "1.25" parses as 1.25 under
        /// any culture.
        /// </summary>
        public double StepSizeInMicrons => ReadConfiguration().Double("StepSize");

        public double TemperatureInCelsius => ReadStatus().Double("Temperature");

        public bool TemperatureCompensationEnabled => ReadStatus().Bool("TempComp");

        public bool TemperatureCompensationEnabledAtStartup => ReadConfiguration().Bool("TempCompAtStart");

        /// <summary>The selected compensation mode, 'A' to 'E'.</summary>
        public char TemperatureCompensationMode => ReadConfiguration().Char("TempCompMode");

        /// <summary>
        /// Fields.Char takes the field's first character, so a missing field throws
        /// KeyNotFoundException and an empty one throws IndexOutOfRangeException.
        /// </summary>
        public char DeviceType => ReadConfiguration().Char("DeviceType");

        public bool RemoteInOutControllerDetected => ReadStatus().Bool("Keypad");

        public void MoveTo(int steps) => Send("MOVE", steps);

        public void Center() => Send("CENTER");

        public void SetTemperatureCompensationMode(char mode) => Send("TCMODE", mode);

        /// <summary>
        /// The letter and the value go out as two separate arguments: mode 'B' and -25 give
        /// "TCCOEFF", "B", "-25".
        /// </summary>
        public void SetTemperatureCompensationCoefficient(char mode, int value) => Send("TCCOEFF", mode, value);

        public void EnableTemperatureCompensation(bool enabled) => Send("TCON", enabled);

        public void SetTemperatureCompensationModeAtStartup(bool enabled) => Send("TCSTART", enabled);

        public void SetHomeAtStart(bool enabled) => Send("HOMESTART", enabled);

        public void SetDeviceType(char deviceType) => Send("DEVTYPE", deviceType);

        /// <summary>Puts the focuser's stored settings back to their factory values.</summary>
        public void ResetFoc() => Send("RESET");

        public void Reboot() => Send("REBOOT");
    }

    public class FocuserStatus
    {
        internal FocuserStatus(Fields fields)
        {
            TemperatureProbeDetected = fields.Bool("Probe");
        }

        public bool TemperatureProbeDetected { get; }
    }

    public class FocuserConfiguration
    {
        /// <summary>
        /// All values come from the one CONFIG reply passed in, so they describe the same moment,
        /// unlike separate reads of Focuser properties.
        /// </summary>
        internal FocuserConfiguration(Fields fields)
        {
            Nickname = fields.Text("Nickname");
            MaximumPosition = fields.Int("MaxPosition");
            // The field is a comma-separated list: "10,20,30,40,50" becomes [10, 20, 30, 40, 50].
            // int.Parse uses the current culture here and throws FormatException on any item that
            // is not an integer.
            TemperatureCoefficients = fields.Text("Coefficients").Split(',').Select(int.Parse).ToList();
            BacklashCompensationEnabled = fields.Bool("BacklashOn");
            BacklashCompensationSteps = fields.Int("BacklashSteps");
            HomeAtStartup = fields.Bool("HomeAtStart");
            TemperatureCompensationEnabledAtStartup = fields.Bool("TempCompAtStart");
        }

        public string Nickname { get; }
        public int MaximumPosition { get; }

        /// <summary>One coefficient per compensation mode, 'A' first.</summary>
        public List<int> TemperatureCoefficients { get; }
        public bool BacklashCompensationEnabled { get; }
        public int BacklashCompensationSteps { get; }
        public bool HomeAtStartup { get; }
        public bool TemperatureCompensationEnabledAtStartup { get; }
    }

    public class Rotator : DeviceController
    {
        public Rotator(HubController hub, int number, string deviceType)
            : base(hub, number, deviceType)
        {
        }

        public RotatorStatus CurrentStatus => new RotatorStatus(ReadStatus());

        /// <summary>Steps in one full turn.</summary>
        public int MaxPositionInSteps => ReadConfiguration().Int("StepsPerTurn");

        public bool DirectionReversed => ReadConfiguration().Bool("Reverse");

        public string Nickname => ReadConfiguration().Text("Nickname");

        /// <summary>Moves to a mechanical angle given in thousandths of a degree.</summary>
        public void MoveToRotator(int thousandthsOfADegree) => Send("MOVE", thousandthsOfADegree);

        public void SetDirectionReversed(bool reversed) => Send("REVERSE", reversed);
    }

    public class RotatorStatus
    {
        /// <summary>
        /// Position and Target come from the same STATUS reply; a missing field reads as 0 through
        /// Fields.Int.
        /// </summary>
        internal RotatorStatus(Fields fields)
        {
            PositionInInstPA = fields.Int("Position");
            TargetPositionInInstPA = fields.Int("Target");
        }

        /// <summary>Mechanical angle in thousandths of a degree.</summary>
        public int PositionInInstPA { get; }

        public int TargetPositionInInstPA { get; }
    }
}
