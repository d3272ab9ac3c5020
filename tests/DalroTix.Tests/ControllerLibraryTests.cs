using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ASCOM.DalroTix;
using HubDevice;
using Xunit;

namespace DalroTix.Tests
{
    /// <summary>The controller library against its own hub stand-in on a free loopback port.</summary>
    public class ControllerLibraryTests : IDisposable
    {
        private readonly HubSimulator device = new HubSimulator(0);
        private readonly HubController hub;

        public ControllerLibraryTests()
        {
            device.Start();
            hub = new HubController(CommunicationsChannelFactory.FromConnectionString("127.0.0.1:" + device.Port), new CyclicalTransactionIdGenerator(99));
            hub.Open();
        }

        public void Dispose()
        {
            hub.Close();
            device.Dispose();
        }

        [Fact]
        public void OpenReadsConfigurationAndSetsLedBrightness()
        {
            hub.GetConfiguration();
            Assert.Equal("2.1.0", hub.HubConfiguration.FirmwareVersion);
            Assert.True(hub.HubConfiguration.WiFiInstalled);

            hub.SetLedBrightness(20);
            Assert.Equal(20, hub.HubConfiguration.LedBrightness);
            Assert.Equal(20, device.LedBrightness);
        }

        [Fact]
        public void FocuserMovesHaltsAndHomes()
        {
            var focuser = new Focuser(hub, 1, "F");
            focuser.MoveTo(1200);
            HubTests.Until(() => !focuser.Moving);
            Assert.Equal(1200, focuser.PositionInSteps);

            focuser.MoveTo(100000);
            Assert.True(focuser.Moving);
            focuser.Halt();
            Assert.False(focuser.Moving);
            Assert.InRange(focuser.PositionInSteps, 1201, 99999);

            focuser.Home();
            Assert.True(focuser.Homing);
            HubTests.Until(() => focuser.Homed);
            Assert.False(focuser.Homing);
            Assert.Equal(0, focuser.PositionInSteps);
        }

        [Fact]
        public void RotatorMovesToThousandthsOfADegree()
        {
            var rotator = new Rotator(hub, 1, "R");
            rotator.MoveToRotator(90000);
            Assert.Equal(90000, rotator.CurrentStatus.TargetPositionInInstPA);
            HubTests.Until(() => !rotator.Moving);
            Assert.Equal(90000, rotator.CurrentStatus.PositionInInstPA);
            Assert.Equal(36000, rotator.MaxPositionInSteps);
        }

        [Fact]
        public void TemperatureCompensationSettingsAndProbeRule()
        {
            var focuser = new Focuser(hub, 1, "F");
            focuser.SetTemperatureCompensationCoefficient('B', -12);
            focuser.SetTemperatureCompensationMode('C');
            focuser.EnableTemperatureCompensation(true);
            Assert.Equal(-12, focuser.CurrentConfiguration.TemperatureCoefficients[1]);
            Assert.Equal('C', focuser.TemperatureCompensationMode);
            Assert.True(focuser.TemperatureCompensationEnabled);

            // The device cannot compensate without its probe: InvalidOperationException.
            device.Focuser.ProbeAttached = false;
            focuser.EnableTemperatureCompensation(false);
            Assert.Throws<InvalidOperationException>(() => focuser.EnableTemperatureCompensation(true));
        }

        [Fact]
        public void WiFiConfigureRestoreAndScan()
        {
            hub.ConfigureWiFi("Observatory", 'B', "a passphrase", 1);
            Assert.Equal("Observatory", hub.HubConfiguration.WiFiServiceSetIdentifier);
            Assert.Equal("B", hub.HubConfiguration.WiFiSecurityMode);
            Assert.True(hub.CachedWiFiIPSettings.InConfigurationMode);
            Assert.Throws<InvalidOperationException>(() => hub.ScanWiFiNetworks());

            hub.ResetWiFiControllerToDefaults();
            Assert.Equal("JalrobexConfig", hub.HubConfiguration.WiFiServiceSetIdentifier);
            Assert.Equal("192.168.199.3", hub.HubConfiguration.WiFiEthernetAddress);

            var networks = hub.ScanWiFiNetworks();
            Assert.Equal(5, networks.Count);
            Assert.Equal(new[] { 5, 0, 1, 9, 13 }, networks.Select(network => network.IndexedNetworkSecurityMode));
            Assert.Equal("Backyard", networks[2].IndexedNetworkSSID);
        }

        [Fact]
        public void RefusedValueGivesArgumentException()
        {
            var focuser = new Focuser(hub, 1, "F");
            Assert.Throws<ArgumentException>(() => focuser.MoveTo(200000));
            Assert.Throws<ArgumentException>(() => focuser.SetNickname(new string('n', 33)));
            Assert.Throws<ArgumentException>(() => focuser.SetTemperatureCompensationMode('F'));
        }

        /// <summary>A fake hub on loopback that answers each line with the given reply, or not at all.</summary>
        private static HubController FakeHub(Func<string, string> reply, out TcpListener listener)
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            new Thread(() =>
            {
                using (var client = server.AcceptTcpClient())
                using (var reader = new System.IO.StreamReader(client.GetStream()))
                using (var writer = new System.IO.StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var answer = reply(line);
                        if (answer != null)
                        {
                            writer.WriteLine(answer);
                        }
                    }
                }
            }) { IsBackground = true }.Start();
            listener = server;
            var fake = new HubController(new TcpCommunicationsChannel("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port, 300), new CyclicalTransactionIdGenerator(99));
            fake.Open();
            return fake;
        }

        [Fact]
        public void ReplyWithAnotherTransactionIdIsRefused()
        {
            var fake = FakeHub(line => "99\tOK", out var listener);
            Assert.Throws<CommunicationException>(() => fake.GetConfiguration());
            fake.Close();
            listener.Stop();
        }

        [Fact]
        public void NoReplyGivesTimeoutException()
        {
            var fake = FakeHub(line => null, out var listener);
            Assert.Throws<TimeoutException>(() => fake.GetConfiguration());
            fake.Close();
            listener.Stop();
        }

        [Fact]
        public void ClosedHubRefusesExchanges()
        {
            hub.Close();
            Assert.False(hub.IsOpen);
            Assert.Throws<InvalidOperationException>(() => hub.GetConfiguration());
        }

        [Fact]
        public void FactoryChoosesNetworkOrSerialChannel()
        {
            Assert.IsType<TcpCommunicationsChannel>(CommunicationsChannelFactory.FromConnectionString("localhost:9670"));
            Assert.IsType<SerialCommunicationsChannel>(CommunicationsChannelFactory.FromConnectionString("/dev/ttyUSB0"));
            Assert.IsType<SerialCommunicationsChannel>(CommunicationsChannelFactory.FromConnectionString("COM3"));
            Assert.Throws<ArgumentException>(() => CommunicationsChannelFactory.FromConnectionString(""));
        }

        [Fact]
        public void TransactionIdsCycleUpToTheBound()
        {
            var ids = new CyclicalTransactionIdGenerator(3);
            Assert.Equal(new[] { 1, 2, 3, 1 }, Enumerable.Range(0, 4).Select(i => ids.Next()));
        }

        [Fact]
        public void WiFiScanResultXmlRoundTrip()
        {
            var result = new WiFiScanResult { IndexedNetworkSSID = "Dome", IndexedNetworkSecurityMode = 9, ScanID = 4, WiFiFirmwareVersion = "1.2.0" };
            var copy = WiFiScanResult.Deserialize<WiFiScanResult>(WiFiScanResult.Serialize(result));
            Assert.Equal("Dome", copy.IndexedNetworkSSID);
            Assert.Equal(9, copy.IndexedNetworkSecurityMode);
            Assert.Equal(4, copy.ScanID);
            Assert.Equal("1.2.0", copy.WiFiFirmwareVersion);
            Assert.Equal("0.0.0", copy.HubFirmwareVersion);
            Assert.Throws<InvalidOperationException>(() => WiFiScanResult.Deserialize<WiFiScanResult>("<not-a-result/>"));
        }
    }
}
