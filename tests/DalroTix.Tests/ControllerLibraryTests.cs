/*
 * Exercises the hub controller library beneath the drivers. Each test instance starts a
 * HubSimulator and opens a HubController on it over loopback TCP through a connection string, and
 * Dispose closes both. xUnit builds a fresh instance per test, so every test gets its own device
 * and connection. FakeHub supplies protocol faults the simulator never produces, using a bare
 * TcpListener whose replies a callback picks line by line. The other tests cover channel choice by
 * connection string, transaction id cycling and the XML round trip of a WiFi scan result.
 */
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
        /// <summary>
        /// Built with 0, and Port is read only after Start in the constructor, so the connection
        /// string carries the port the running simulator listens on.
        /// </summary>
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
        public void CommandTheDeviceCannotCarryOutNowGivesInvalidOperationException()
        {
            // The device cannot compensate without its probe.
            device.Focuser.ProbeAttached = false;
            // With the probe taken off the simulator, the request is refused because of the
            // device's current state, and the library must report that as
            // InvalidOperationException rather than as a communication failure.
            Assert.Throws<InvalidOperationException>(() => new Focuser(hub, 1, "F").EnableTemperatureCompensation(true));
        }

        [Fact]
        public void RefusedValueGivesArgumentException()
        {
            // 200000 is above the 112000 MaxStep that the driver tests read from the same
            // simulator, so the refusal must surface as ArgumentException.
            Assert.Throws<ArgumentException>(() => new Focuser(hub, 1, "F").MoveTo(200000));
        }

        /// <summary>A fake hub on loopback that answers each line with the given reply, or not at all.</summary>
        private static HubController FakeHub(Func<string, string> reply, out TcpListener listener)
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // One background thread serves a single client: it reads lines until the controller
            // closes the stream, and a null reply sends nothing, which is how
            // NoReplyGivesTimeoutException gets silence. IsBackground keeps a thread still blocked
            // in AcceptTcpClient or ReadLine from holding the test process open.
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
            // Every reply carries id 99, while a fresh CyclicalTransactionIdGenerator(99) hands
            // out 1 first, so the ids differ and the controller must reject the reply with
            // CommunicationException instead of accepting the OK.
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
            // Dispose closes hub again after this test, so a second Close on an already closed
            // controller must not throw for the test to pass.
            hub.Close();
            Assert.False(hub.IsOpen);
            Assert.Throws<InvalidOperationException>(() => hub.GetConfiguration());
        }

        [Fact]
        public void FactoryChoosesNetworkOrSerialChannel()
        {
            Assert.IsType<TcpCommunicationsChannel>(CommunicationsChannelFactory.FromConnectionString("localhost:9670"));
            Assert.IsType<SerialCommunicationsChannel>(CommunicationsChannelFactory.FromConnectionString("/dev/ttyUSB0"));
            Assert.Throws<ArgumentException>(() => CommunicationsChannelFactory.FromConnectionString(""));
        }

        [Fact]
        public void TransactionIdsCycleUpToTheBound()
        {
            var ids = new CyclicalTransactionIdGenerator(3);
            // With bound 3 the ids run 1, 2, 3 and then wrap back to 1, so 0 is never issued.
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
            Assert.Throws<InvalidOperationException>(() => WiFiScanResult.Deserialize<WiFiScanResult>("<not-a-result/>"));
        }
    }
}
