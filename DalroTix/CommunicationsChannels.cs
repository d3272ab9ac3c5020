/*
 * Defines the line-based request/reply link to the hub and two forms of it: a TCP socket, and a
 * serial port at 115200 baud. Both frame each message with a line feed and default to 2000 ms
 * timeouts. The factory picks one from a connection string. A caller opens the channel and then
 * calls SendAndReceive, which blocks until one full reply line arrives and strips a trailing
 * carriage return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;

namespace DalroTix
{
    /// <summary>
    /// A link to the hub that carries one command line and its one reply line at a time.
    /// </summary>
    public interface ICommunicationsChannel
    {
        bool IsOpen { get; }

        void Open();

        void Close();

        /// <summary>Sends one command and returns its reply; TimeoutException when none comes in time.</summary>
        string SendAndReceive(string command);
    }

    public static class CommunicationsChannelFactory
    {
        /// <summary>
        /// "host:port" gives a network channel; any other non-empty string names a serial port.
        /// </summary>
        public static ICommunicationsChannel FromConnectionString(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("The connection string is empty.", nameof(connectionString));
            }

            // The last colon splits host and port: "hub.local:23" gives host "hub.local" and port
            // 23. "COM3" has no colon and ":23" has it at index 0, so both become serial port
            // names. The port number is not range-checked here.
            var separator = connectionString.LastIndexOf(':');
            if (separator > 0 && int.TryParse(connectionString.Substring(separator + 1), out var port))
            {
                return new TcpCommunicationsChannel(connectionString.Substring(0, separator), port);
            }

            return new SerialCommunicationsChannel(connectionString);
        }
    }

    public class TcpCommunicationsChannel : ICommunicationsChannel
    {
        private readonly string host;
        private readonly int port;
        private readonly int timeoutMilliseconds;
        private TcpClient client;
        private NetworkStream stream;

        public TcpCommunicationsChannel(string host, int port, int timeoutMilliseconds = 2000)
        {
            this.host = host;
            this.port = port;
            this.timeoutMilliseconds = timeoutMilliseconds;
        }

        /// <summary>
        /// TcpClient.Connected reflects the last socket operation, so a hub that has dropped can
        /// still read as open until a read or write fails.
        /// </summary>
        public bool IsOpen => client != null && client.Connected;

        public void Open()
        {
            if (IsOpen)
            {
                return;
            }

            client = new TcpClient();
            try
            {
                client.Connect(host, port);
            }
            catch
            {
                // The half-made client is closed and nulled so a later Open starts again from
                // scratch, then the original exception is rethrown.
                Close();
                throw;
            }

            stream = client.GetStream();
            // These timeouts apply to each single read or write call, so a reply that trickles in
            // can take longer than timeoutMilliseconds overall.
            stream.ReadTimeout = timeoutMilliseconds;
            stream.WriteTimeout = timeoutMilliseconds;
        }

        public void Close()
        {
            client?.Close();
            client = null;
            stream = null;
        }

        public string SendAndReceive(string command)
        {
            var bytes = Encoding.UTF8.GetBytes(command + "\n");
            var reply = new List<byte>();
            try
            {
                stream.Write(bytes, 0, bytes.Length);
                int next;
                // Reads one byte at a time up to the line feed, which is not kept. ReadByte
                // returns -1 when the stream ends, which is reported as the hub closing the
                // connection.
                while ((next = stream.ReadByte()) != '\n')
                {
                    if (next < 0)
                    {
                        throw new IOException("The hub closed the connection.");
                    }
                    reply.Add((byte)next);
                }
            }
            catch (IOException ex) when (ex.InnerException is SocketException socketError
                && (socketError.SocketErrorCode == SocketError.TimedOut || socketError.SocketErrorCode == SocketError.WouldBlock))
            {
                throw new TimeoutException("The hub did not reply within " + timeoutMilliseconds + " ms.", ex);
            }

            // The bytes are decoded only after the whole line has arrived, so a multi-byte UTF-8
            // character is never split. A trailing '\r' from a CRLF reply is removed.
            return Encoding.UTF8.GetString(reply.ToArray()).TrimEnd('\r');
        }
    }

    public class SerialCommunicationsChannel : ICommunicationsChannel
    {
        private readonly SerialPort port;

        public SerialCommunicationsChannel(string portName, int timeoutMilliseconds = 2000)
        {
            // NewLine "\n" makes WriteLine append a line feed and ReadLine stop at one, the same
            // framing as the TCP channel.
            port = new SerialPort(portName, 115200)
            {
                NewLine = "\n",
                ReadTimeout = timeoutMilliseconds,
                WriteTimeout = timeoutMilliseconds,
            };
        }

        public bool IsOpen => port.IsOpen;

        public void Open()
        {
            if (!port.IsOpen)
            {
                port.Open();
            }
        }

        /// <summary>
        /// The SerialPort object is kept, so Open can reopen the same port. The TCP channel builds
        /// a new client on each Open instead.
        /// </summary>
        public void Close()
        {
            if (port.IsOpen)
            {
                port.Close();
            }
        }

        /// <summary>SerialPort.ReadLine throws TimeoutException itself when no reply comes.</summary>
        public string SendAndReceive(string command)
        {
            port.WriteLine(command);
            return port.ReadLine().TrimEnd('\r');
        }
    }
}
