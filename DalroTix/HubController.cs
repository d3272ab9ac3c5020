using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ASCOM.DalroTix;

namespace DalroTix
{
    /// <summary>
    /// Talks to the hub over one channel, shared by the focuser, the rotator and the setup windows.
    /// Wire format, one line each way, fields separated by TAB:
    ///   command: id, target ("H" the hub, or a device's type letter and number such as "F1"), verb, arguments
    ///   reply:   id, then "OK" and name=value fields, or "ARG" (a refused value) or "OP" (a command the
    ///            device cannot carry out now) and a message.
    /// </summary>
    public class HubController
    {
        private const string HubTarget = "H";

        private readonly object exchangeLock = new object();
        private readonly CyclicalTransactionIdGenerator transactionIds;
        private ICommunicationsChannel channel;

        public HubController(ICommunicationsChannel channel, CyclicalTransactionIdGenerator transactionIds)
        {
            this.channel = channel;
            this.transactionIds = transactionIds;
        }

        public ICommunicationsChannel Channel => channel;

        public bool IsOpen => channel.IsOpen;

        /// <summary>The configuration as last read by GetConfiguration.</summary>
        public HubConfiguration HubConfiguration { get; private set; } = new HubConfiguration(new Fields());

        /// <summary>The WiFi module's IP settings as last read by GetConfiguration.</summary>
        public WiFiIPSettings CachedWiFiIPSettings { get; private set; } = new WiFiIPSettings(new Fields());

        public void Open()
        {
            lock (exchangeLock)
            {
                channel.Open();
            }
        }

        public void Close()
        {
            lock (exchangeLock)
            {
                channel.Close();
            }
        }

        public void SetCommunicationsChannel(ICommunicationsChannel newChannel)
        {
            lock (exchangeLock)
            {
                channel = newChannel;
            }
        }

        public void GetConfiguration()
        {
            var fields = Query(HubTarget, "CONFIG");
            HubConfiguration = new HubConfiguration(fields);
            CachedWiFiIPSettings = new WiFiIPSettings(fields);
        }

        public void SetLedBrightness(int value)
        {
            SendAndRefresh("LED", value);
        }

        /// <summary>Joins the WiFi module to a network; the security mode is a letter from 'A' to 'E'.</summary>
        public void ConfigureWiFi(string ssid, char securityMode, string key, int keyIndex)
        {
            SendAndRefresh("WIFI", ssid, securityMode, key, keyIndex);
        }

        public void ResetWiFiControllerToDefaults()
        {
            SendAndRefresh("WIFIRESET");
        }

        /// <summary>Sets DHCP on, or off with a static address, subnet mask and gateway.</summary>
        public void SetWiFiIPSettings(bool dhcp, string ipAddress, string subnetMask, string gateway)
        {
            SendAndRefresh("IPSET", dhcp, ipAddress, subnetMask, gateway);
        }

        /// <summary>Asks the WiFi module to scan, then reads each network it found.</summary>
        public List<WiFiScanResult> ScanWiFiNetworks()
        {
            var count = Query(HubTarget, "SCAN").Int("FoundNetworkCount");
            return Enumerable.Range(0, count).Select(index =>
            {
                var fields = Query(HubTarget, "SCANRESULT", index);
                return new WiFiScanResult
                {
                    HubFirmwareVersion = fields.Text("HubFirmwareVersion"),
                    WiFiFirmwareVersion = fields.Text("WiFiFirmwareVersion"),
                    CurrentNetworkIndex = fields.Int("CurrentNetworkIndex"),
                    ScanID = fields.Int("ScanID"),
                    FoundNetworkCount = fields.Int("FoundNetworkCount"),
                    IndexedNetworkSecurityMode = fields.Int("SecurityMode"),
                    IndexedNetworkType = fields.Int("NetworkType"),
                    IndexedNetworkSSID = fields.Text("SSID"),
                    IndexedNetworkSignalStrengh = fields.Int("SignalStrength"),
                };
            }).ToList();
        }

        private void SendAndRefresh(string verb, params object[] arguments)
        {
            Send(HubTarget, verb, arguments);
            GetConfiguration();
        }

        internal Fields Query(string target, string verb, params object[] arguments)
        {
            return Fields.Parse(Send(target, verb, arguments));
        }

        /// <summary>
        /// One exchange under the lock: returns the reply's fields after "OK", or throws
        /// ArgumentException, InvalidOperationException, TimeoutException or CommunicationException.
        /// </summary>
        internal string[] Send(string target, string verb, params object[] arguments)
        {
            lock (exchangeLock)
            {
                if (!channel.IsOpen)
                {
                    throw new InvalidOperationException("The hub connection is not open.");
                }

                var id = transactionIds.Next().ToString(CultureInfo.InvariantCulture);
                var command = new[] { id, target, verb }
                    .Concat(arguments.Select(argument => Convert.ToString(argument, CultureInfo.InvariantCulture)));
                var reply = channel.SendAndReceive(string.Join("\t", command)).Split('\t');

                if (reply[0] != id || reply.Length < 2)
                {
                    throw new CommunicationException(string.Format("The hub answered transaction {0} with \"{1}\".", id, string.Join(" ", reply)));
                }

                var message = reply.Length > 2 ? reply[2] : string.Empty;
                switch (reply[1])
                {
                    case "OK":
                        return reply.Skip(2).ToArray();
                    case "ARG":
                        throw new ArgumentException(message);
                    case "OP":
                        throw new InvalidOperationException(message);
                    default:
                        throw new CommunicationException("The hub sent an unknown reply status: " + reply[1]);
                }
            }
        }
    }

    /// <summary>The name=value fields of a reply.</summary>
    internal class Fields : Dictionary<string, string>
    {
        internal static Fields Parse(IEnumerable<string> pairs)
        {
            var fields = new Fields();
            foreach (var pair in pairs)
            {
                var separator = pair.IndexOf('=');
                fields[pair.Substring(0, separator)] = pair.Substring(separator + 1);
            }
            return fields;
        }

        internal string Text(string name) => TryGetValue(name, out var value) ? value : string.Empty;

        internal int Int(string name) => TryGetValue(name, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : 0;

        internal double Double(string name) => double.Parse(this[name], CultureInfo.InvariantCulture);

        internal bool Bool(string name) => TryGetValue(name, out var value) && bool.Parse(value);

        internal char Char(string name) => this[name][0];
    }

    public class HubConfiguration
    {
        internal HubConfiguration(Fields fields)
        {
            LedBrightness = fields.Int("LedBrightness");
            FirmwareVersion = fields.Text("FirmwareVersion");
            WiFiFirmwareVersion = fields.Text("WiFiFirmwareVersion");
            WiFiInstalled = fields.Bool("WiFiInstalled");
            WiFiFirmwareCompatible = fields.Bool("WiFiCompatible");
            WiFiConnected = fields.Bool("WiFiConnected");
            WiFiEthernetAddress = fields.Text("WiFiAddress");
            WiFiServiceSetIdentifier = fields.Text("WiFiSSID");
            WiFiSecurityMode = fields.Text("WiFiSecurityMode");
            WiFiSecurityKey = fields.Text("WiFiKey");
            WiFiKeyIndex = fields.Int("WiFiKeyIndex");
        }

        public int LedBrightness { get; }
        public string FirmwareVersion { get; }
        public string WiFiFirmwareVersion { get; }
        public bool WiFiInstalled { get; }
        public bool WiFiFirmwareCompatible { get; }
        public bool WiFiConnected { get; }
        public string WiFiEthernetAddress { get; }
        public string WiFiServiceSetIdentifier { get; }

        /// <summary>One letter, "A" (open) to "E" (WEP-104).</summary>
        public string WiFiSecurityMode { get; }
        public string WiFiSecurityKey { get; }
        public int WiFiKeyIndex { get; }
    }

    public class WiFiIPSettings
    {
        internal WiFiIPSettings(Fields fields)
        {
            InConfigurationMode = fields.Bool("InConfigurationMode");
            CurrentDHCP = fields.Bool("DHCP");
            CurrentIPAddress = fields.Text("StaticAddress");
            CurrentSubnetMask = fields.Text("SubnetMask");
            CurrentGateway = fields.Text("Gateway");
        }

        /// <summary>True while the module broadcasts its own network or is joining another.</summary>
        public bool InConfigurationMode { get; }
        public bool CurrentDHCP { get; }
        public string CurrentIPAddress { get; }
        public string CurrentSubnetMask { get; }
        public string CurrentGateway { get; }
    }
}
