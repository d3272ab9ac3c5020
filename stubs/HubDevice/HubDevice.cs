// Stand-in for the focusing-rotator hub, a device that is not here. It listens on 127.0.0.1 (port from
// the command line, 9670 by default) and keeps the hub's, the WiFi module's, the focuser's (F1) and
// the rotator's (R1) state, which the commands change. Motion takes time: positions move toward
// their targets at a fixed speed.
//
// Wire format, one line each way, fields separated by TAB:
//   command: <id> <target> <verb> [<argument>...]        target: H (hub), F1 (focuser), R1 (rotator)
//   reply:   <id> OK [<name>=<value>...]                  the values asked for
//            <id> ARG <message>                           a value the device refuses
//            <id> OP <message>                            a command it cannot carry out now
// Hub verbs: CONFIG, LED n, WIFI ssid mode key index, WIFIRESET, IPSET dhcp address mask gateway,
//            SCAN, SCANRESULT index.
// Focuser and rotator verbs: STATUS, CONFIG, MOVE n, HALT, HOME, NICKNAME text, BACKLASHON bool,
//            BACKLASHSTEPS n; focuser also CENTER, TCMODE letter, TCCOEFF letter n, TCON bool,
//            TCSTART bool, HOMESTART bool, DEVTYPE letter, RESET, REBOOT; rotator also REVERSE bool.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HubDevice
{
    public class HubSimulator : IDisposable
    {
        private const string FactoryNetwork = "JalrobexConfig";
        private const string FactoryAddress = "192.168.199.3";

        private static readonly string[][] NearbyNetworks =
        {
            new[] { "Observatory", "5", "-48" },
            new[] { "Dome", "0", "-57" },
            new[] { "Backyard", "1", "-66" },
            new[] { "Warm Room", "9", "-71" },
            new[] { "Neighbour", "13", "-83" },
        };

        private readonly TcpListener listener;
        private readonly object sync = new object();

        public HubSimulator(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            Focuser = new FocuserDevice();
            Rotator = new RotatorDevice();
            ResetWiFi();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public FocuserDevice Focuser { get; }

        public RotatorDevice Rotator { get; }

        public string FirmwareVersion { get; set; } = "2.1.0";
        public int LedBrightness { get; set; } = 50;
        public bool WiFiInstalled { get; set; } = true;
        public string WiFiFirmwareVersion { get; set; } = "1.2.0";
        public string WiFiNetwork { get; private set; }
        public char WiFiSecurityMode { get; private set; }
        public string WiFiKey { get; private set; }
        public int WiFiKeyIndex { get; private set; }
        public bool Dhcp { get; private set; }
        public string StaticAddress { get; private set; }
        public string SubnetMask { get; private set; }
        public string Gateway { get; private set; }
        public int ScanId { get; private set; }

        /// <summary>Time at which a module joining a network is done; null in the factory network.</summary>
        private DateTime? joinedAt;

        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 9670;
            using (var hub = new HubSimulator(port))
            {
                hub.Start();
                Console.WriteLine("Hub stand-in listening on 127.0.0.1:" + hub.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptConnections) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        private void AcceptConnections()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), Encoding.UTF8))
            using (var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true })
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        writer.WriteLine(Handle(line.TrimEnd('\r')));
                    }
                }
                catch (IOException)
                {
                    // The driver closed the connection.
                }
            }
        }

        /// <summary>Carries out one command line and returns the reply line.</summary>
        public string Handle(string line)
        {
            var parts = line.Split('\t');
            if (parts.Length < 3)
            {
                return parts[0] + "\tARG\tA command needs an id, a target and a verb.";
            }

            var arguments = parts.Skip(3).ToArray();
            try
            {
                IEnumerable<string> fields;
                lock (sync)
                {
                    switch (parts[1])
                    {
                        case "H": fields = HandleHub(parts[2], arguments); break;
                        case "F1": fields = Focuser.Handle(parts[2], arguments); break;
                        case "R1": fields = Rotator.Handle(parts[2], arguments); break;
                        default: throw new ArgumentException("No device " + parts[1] + " on this hub.");
                    }
                }
                return string.Join("\t", new[] { parts[0], "OK" }.Concat(fields));
            }
            catch (InvalidOperationException ex)
            {
                return parts[0] + "\tOP\t" + ex.Message;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException || ex is OverflowException)
            {
                return parts[0] + "\tARG\t" + ex.Message;
            }
        }

        private IEnumerable<string> HandleHub(string verb, string[] arguments)
        {
            switch (verb)
            {
                case "CONFIG":
                    return Configuration();
                case "LED":
                    LedBrightness = Device.IntIn(arguments[0], 0, 100, "LED brightness");
                    break;
                case "WIFI":
                    JoinNetwork(arguments);
                    break;
                case "WIFIRESET":
                    ResetWiFi();
                    break;
                case "IPSET":
                    var dhcp = bool.Parse(arguments[0]);
                    if (!dhcp)
                    {
                        foreach (var address in arguments.Skip(1).Take(3))
                        {
                            IPAddress.Parse(address);
                        }
                        StaticAddress = arguments[1];
                        SubnetMask = arguments[2];
                        Gateway = arguments[3];
                    }
                    Dhcp = dhcp;
                    break;
                case "SCAN":
                    if (InConfigurationMode && joinedAt != null)
                    {
                        throw new InvalidOperationException("The WiFi module is joining a network.");
                    }
                    ScanId++;
                    return new[] { "ScanID=" + ScanId, "FoundNetworkCount=" + NearbyNetworks.Length };
                case "SCANRESULT":
                    var index = Device.IntIn(arguments[0], 0, NearbyNetworks.Length - 1, "Network index");
                    var network = NearbyNetworks[index];
                    return new[]
                    {
                        "HubFirmwareVersion=" + FirmwareVersion, "WiFiFirmwareVersion=" + WiFiFirmwareVersion,
                        "CurrentNetworkIndex=" + index, "ScanID=" + ScanId, "FoundNetworkCount=" + NearbyNetworks.Length,
                        "SecurityMode=" + network[1], "NetworkType=1", "SSID=" + network[0], "SignalStrength=" + network[2],
                    };
                default:
                    throw new ArgumentException("Unknown hub command " + verb);
            }
            return Enumerable.Empty<string>();
        }

        private bool InConfigurationMode => joinedAt == null || DateTime.UtcNow < joinedAt;

        private void JoinNetwork(string[] arguments)
        {
            if (arguments[0].Length < 1 || arguments[0].Length > 32)
            {
                throw new ArgumentException("The network name must have 1 to 32 characters.");
            }
            if (arguments[1].Length != 1 || arguments[1][0] < 'A' || arguments[1][0] > 'E')
            {
                throw new ArgumentException("Unknown security mode " + arguments[1]);
            }
            WiFiKeyIndex = Device.IntIn(arguments[3], 1, 4, "Key index");
            WiFiNetwork = arguments[0];
            WiFiSecurityMode = arguments[1][0];
            WiFiKey = arguments[2];
            joinedAt = DateTime.UtcNow.AddSeconds(3);
        }

        /// <summary>Back to the module's own configuration network, as it leaves the factory.</summary>
        private void ResetWiFi()
        {
            WiFiNetwork = FactoryNetwork;
            WiFiSecurityMode = 'A';
            WiFiKey = string.Empty;
            WiFiKeyIndex = 1;
            Dhcp = true;
            StaticAddress = SubnetMask = Gateway = "0.0.0.0";
            joinedAt = null;
        }

        private IEnumerable<string> Configuration()
        {
            string address;
            if (!WiFiInstalled)
            {
                // No module, no WiFi address.
                address = string.Empty;
            }
            else if (joinedAt == null)
            {
                address = FactoryAddress;
            }
            else if (!Dhcp)
            {
                address = StaticAddress;
            }
            else
            {
                address = InConfigurationMode ? "0.0.0.0" : "10.0.0.100";
            }

            return new[]
            {
                "FirmwareVersion=" + FirmwareVersion, "LedBrightness=" + LedBrightness,
                "WiFiInstalled=" + WiFiInstalled, "WiFiFirmwareVersion=" + WiFiFirmwareVersion,
                "WiFiCompatible=True", "WiFiConnected=" + WiFiInstalled,
                "WiFiAddress=" + address, "WiFiSSID=" + WiFiNetwork, "WiFiSecurityMode=" + WiFiSecurityMode,
                "WiFiKey=" + WiFiKey, "WiFiKeyIndex=" + WiFiKeyIndex, "InConfigurationMode=" + InConfigurationMode,
                "DHCP=" + Dhcp, "StaticAddress=" + StaticAddress, "SubnetMask=" + SubnetMask, "Gateway=" + Gateway,
            };
        }
    }

    /// <summary>What the focuser and the rotator share: motion toward a target, homing, nickname, backlash.</summary>
    public abstract class Device
    {
        private DateTime lastUpdate = DateTime.UtcNow;
        private double position;

        protected Device(double speedPerSecond)
        {
            Speed = speedPerSecond;
            Reset();
        }

        public double Speed { get; }
        public int Target { get; protected set; }
        public bool Homing { get; private set; }
        public bool Homed { get; set; }
        public string Nickname { get; set; }
        public bool BacklashOn { get; set; }
        public int BacklashSteps { get; set; }

        public int Position
        {
            get
            {
                Update();
                return (int)Math.Round(position);
            }
        }

        public bool Moving => Position != Target;

        protected abstract int Maximum { get; }

        public static int IntIn(string text, int minimum, int maximum, string what)
        {
            var value = int.Parse(text, CultureInfo.InvariantCulture);
            if (value < minimum || value > maximum)
            {
                throw new ArgumentException(string.Format("{0} must be from {1} to {2}; {3} was sent.", what, minimum, maximum, value));
            }
            return value;
        }

        public IEnumerable<string> Handle(string verb, string[] arguments)
        {
            switch (verb)
            {
                case "STATUS":
                    return new[] { "Position=" + Position, "Target=" + Target, "Moving=" + Moving, "Homing=" + Homing, "Homed=" + Homed }.Concat(Status());
                case "CONFIG":
                    return new[] { "Nickname=" + Nickname, "BacklashOn=" + BacklashOn, "BacklashSteps=" + BacklashSteps }.Concat(Configuration());
                case "MOVE":
                    MoveTo(IntIn(arguments[0], 0, Maximum, "Position"));
                    break;
                case "HALT":
                    MoveTo(Position);
                    break;
                case "HOME":
                    MoveTo(0);
                    Homing = true;
                    break;
                case "NICKNAME":
                    if (arguments[0].Length > 32)
                    {
                        throw new ArgumentException("A nickname has at most 32 characters.");
                    }
                    Nickname = arguments[0];
                    break;
                case "BACKLASHON":
                    BacklashOn = bool.Parse(arguments[0]);
                    break;
                case "BACKLASHSTEPS":
                    BacklashSteps = IntIn(arguments[0], 0, 2048, "Backlash steps");
                    break;
                default:
                    HandleOwn(verb, arguments);
                    break;
            }
            return Enumerable.Empty<string>();
        }

        protected abstract IEnumerable<string> Status();

        protected abstract IEnumerable<string> Configuration();

        protected abstract void HandleOwn(string verb, string[] arguments);

        protected virtual void Reset()
        {
            Nickname = GetType().Name.Replace("Device", string.Empty);
            BacklashOn = false;
            BacklashSteps = 40;
        }

        /// <summary>A reboot stops the motor and forgets the home position.</summary>
        protected void Restart()
        {
            MoveTo(Position);
            Homed = false;
        }

        protected void MoveTo(int target)
        {
            Update();
            Target = target;
            Homing = false;
        }

        private void Update()
        {
            var now = DateTime.UtcNow;
            var step = Speed * (now - lastUpdate).TotalSeconds;
            lastUpdate = now;
            if (Math.Abs(Target - position) <= step)
            {
                position = Target;
                if (Homing)
                {
                    Homing = false;
                    Homed = true;
                }
            }
            else
            {
                position += Math.Sign(Target - position) * step;
            }
        }

        protected static char ModeLetter(string text)
        {
            if (text.Length != 1 || text[0] < 'A' || text[0] > 'E')
            {
                throw new ArgumentException("Unknown mode letter " + text);
            }
            return text[0];
        }
    }

    public class FocuserDevice : Device
    {
        public FocuserDevice()
            : base(20000)
        {
        }

        public bool ProbeAttached { get; set; } = true;
        public double Temperature { get; set; } = 12.5;
        public bool KeypadAttached { get; set; }
        public bool TempComp { get; private set; }
        public char TempCompMode { get; private set; }
        public int[] Coefficients { get; private set; }
        public bool TempCompAtStart { get; private set; }
        public bool HomeAtStart { get; private set; }
        public char DeviceType { get; private set; }

        protected override int Maximum => 112000;

        protected override IEnumerable<string> Status()
        {
            return new[]
            {
                "Probe=" + ProbeAttached, "Temperature=" + Temperature.ToString(CultureInfo.InvariantCulture),
                "TempComp=" + TempComp, "Keypad=" + KeypadAttached,
            };
        }

        protected override IEnumerable<string> Configuration()
        {
            return new[]
            {
                "MaxPosition=" + Maximum, "StepSize=1.25", "Coefficients=" + string.Join(",", Coefficients),
                "TempCompMode=" + TempCompMode, "TempCompAtStart=" + TempCompAtStart, "HomeAtStart=" + HomeAtStart,
                "DeviceType=" + DeviceType,
            };
        }

        protected override void HandleOwn(string verb, string[] arguments)
        {
            switch (verb)
            {
                case "CENTER":
                    MoveTo(Maximum / 2);
                    break;
                case "TCMODE":
                    TempCompMode = ModeLetter(arguments[0]);
                    break;
                case "TCCOEFF":
                    Coefficients[ModeLetter(arguments[0]) - 'A'] = IntIn(arguments[1], -999, 999, "Coefficient");
                    break;
                case "TCON":
                    var on = bool.Parse(arguments[0]);
                    if (on && !ProbeAttached)
                    {
                        throw new InvalidOperationException("No temperature probe is attached.");
                    }
                    TempComp = on;
                    break;
                case "TCSTART":
                    TempCompAtStart = bool.Parse(arguments[0]);
                    break;
                case "HOMESTART":
                    HomeAtStart = bool.Parse(arguments[0]);
                    break;
                case "DEVTYPE":
                    if (arguments[0].Length != 1 || !char.IsUpper(arguments[0][0]))
                    {
                        throw new ArgumentException("A device type is one capital letter.");
                    }
                    DeviceType = arguments[0][0];
                    break;
                case "RESET":
                    Reset();
                    break;
                case "REBOOT":
                    Restart();
                    TempComp = TempCompAtStart;
                    break;
                default:
                    throw new ArgumentException("Unknown focuser command " + verb);
            }
        }

        protected override void Reset()
        {
            base.Reset();
            TempComp = false;
            TempCompMode = 'A';
            Coefficients = new[] { 10, 20, 30, 40, 50 };
            TempCompAtStart = false;
            HomeAtStart = false;
            DeviceType = 'A';
        }
    }

    public class RotatorDevice : Device
    {
        public RotatorDevice()
            : base(120000)
        {
        }

        public bool Reverse { get; private set; }

        /// <summary>Positions are thousandths of a degree, below one full turn.</summary>
        protected override int Maximum => 359999;

        protected override IEnumerable<string> Status()
        {
            return Enumerable.Empty<string>();
        }

        protected override IEnumerable<string> Configuration()
        {
            return new[] { "StepsPerTurn=36000", "Reverse=" + Reverse };
        }

        protected override void HandleOwn(string verb, string[] arguments)
        {
            if (verb != "REVERSE")
            {
                throw new ArgumentException("Unknown rotator command " + verb);
            }
            Reverse = bool.Parse(arguments[0]);
        }
    }
}
