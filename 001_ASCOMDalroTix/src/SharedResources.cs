namespace ASCOM.DalroTix
{
    using Optec;
    using global::DalroTix;
    using System;
    using System.Diagnostics;

    /// <summary>
    ///     Wraps various object constructions required by the main driver code </summary> <seealso
    ///     cref="ASCOM.DalroTix.ReferenceCountedObjectBase"/>
    
    public static class SharedResources
    {
        /// <summary>
        ///     ASCOM Device id (COM ProgID) for this driver.
        ///     The DeviceID is used by ASCOM applications to load the driver at runtime.
        /// </summary>
        public const string SharedProfileDriverID = "ASCOM.DalroTix.Focuser";

        /// <summary>
        ///     ASCOM rotator Device id (COM ProgID) for this driver.
        ///     The DeviceID is used by ASCOM applications to load the driver at runtime.
        /// </summary>
        public const string RotatorDriverId = "ASCOM.DalroTix.Rotator";

        /// <summary> ASCOM focuser Device id (COM ProgID) for this driver.
        ///     The DeviceID is used by ASCOM applications to load the driver at runtime.
        /// </summary>
        public const string FocuserDriverId = "ASCOM.DalroTix.Focuser";

        // Private members
        private static readonly global::DalroTix.Focuser FocusControllerInstance;
        /// <summary>
        /// The rotator and focuser controllers are built once in the static constructor and share a
        /// single hub, so every client of either device talks over the same channel.
        /// </summary>
        private static readonly global::DalroTix.Rotator RotatorControllerInstance;
        private static readonly IConnectionManager gemini;

        /// <summary>
        /// Runs the first time any member of this class is touched; an exception here leaves the
        /// type unusable for the life of the process.
        /// </summary>
        static SharedResources()
        {
            EventLogger.LogMessage("Creating Gemini Shared Resources", TraceLevel.Info);

            EventLogger.LogMessage("Creating hub controller, focus controller and rotator controller", TraceLevel.Info);

            // The connection string is resolved before anything else because the channel, hub and
            // both controllers all depend on it.
            var channel = CommunicationsChannelFactory.FromConnectionString(GetConnectionString());
            // The generator takes 99 as its bound; transaction ids are shared across focuser and
            // rotator traffic since both use this one hub.
            var ider = new CyclicalTransactionIdGenerator(99);
            var new_hub = new HubController(channel, ider);
            // The connection manager wraps the same hub the controllers use, so opening or closing
            // it through client registration affects both devices.
            SharedResources.gemini = new HubConnectionManager(new_hub);

            // Both controllers are given 1 and a one-letter code, "F" for the focuser and "R" for
            // the rotator, on the shared hub.
            FocusControllerInstance = new global::DalroTix.Focuser(new_hub, 1, "F");
            RotatorControllerInstance = new global::DalroTix.Rotator(new_hub, 1, "R");

            EventLogger.LogMessage("Controllers created successfully!", TraceLevel.Info);

        }

        /// <summary>
        /// Access the connection manager that can handle multiple clients.
        /// </summary>
        /// <remarks>
        /// Only use this to handle a client registration or connection for the driver claimants
        /// (DalroTix.Focuser and DalroTix.Rotator). All other use should be done through
        /// the Gemini, RotatorController or FocusController properties.
        /// </remarks>
        internal static IConnectionManager Gemini { get { return SharedResources.gemini; } }

        /// <summary> Get the controller firmware version. </summary>
        public static string FirmwareVersion { get { return SharedResources.gemini.HubController.HubConfiguration.FirmwareVersion; } }

        /// <summary> Gets the COM port name we are using for the communications with the controller. </summary>
        public static string ComPort { get { return Properties.Settings.Default.HubComPortName; } }

        /// <summary> Gets the number of clients currently connected. </summary> <value> The number of
        ///     connected clients. </value>
        public static int ConnectedClientCount { get { return SharedResources.gemini.ConnectedClientCount; } }

        /// <summary> Gets the rotator controller. </summary> <value> The rotator controller. </value>
        public static global::DalroTix.Rotator RotatorController { get { return SharedResources.RotatorControllerInstance; } }

        /// <summary> Gets the focuser controller. </summary> <value> The focuser controller. </value>
        public static global::DalroTix.Focuser FocuserController { get { return SharedResources.FocusControllerInstance; } }

        /// <summary> Query if clientId is an (unique) client of this connection manager. </summary> <param
        ///     name="clientId"> Identifier for the client. </param> <returns> true if client connected,
        ///     false if not. </returns>
        public static bool IsClientConnected(Guid clientId)
        {
            // Only clients registered through this manager count; an id from GetNewClientId that
            // never called ConnectClient is not connected.
            return SharedResources.gemini.IsClientConnected(clientId);
        }

        // Public access to shared resources

        /// <summary> Query if the controller is connected. </summary> <returns> true
        ///     if the hub controller is open, false if not. </returns>
        public static bool IsConnected()
        {
            // Reports the hub's open state, which is independent of whether this particular caller
            // has registered as a client.
            return SharedResources.gemini.HubController.IsOpen;
        }

        /// <summary> Registers a new client and connects the hub when its the first one (useful for
        ///     testing). Use the method <see cref="HubLink.RegisterNewInstanceWithHub"/> in the consumer
        ///     code instead. </summary> <remarks> This is useful for testing (see integration tests).
        ///     Clients should use the <see cref="HubLink.RegisterNewInstanceWithHub"/> method instead to
        ///     retrieve new client ids.</remarks>
        public static void ConnectClient(Guid clientId)
        {
            SharedResources.gemini.ConnectClient(clientId);
        }

        /// <summary> Disconnect the hub if the last client disconnects (useful for testing) <para>Use
        ///     <see cref="HubLink.DeRegisterInstanceWithHub"></see> in the consumer code
        ///     instead.</para> </summary> <remarks> This is useful for testing (see integration test)
        ///     using the same client GUIDs to test different clients.</remarks>
        public static void DisconnectClient(Guid clientId)
        {
            SharedResources.gemini.DisconnectClient(clientId);
        }

        /// <summary> Returns a unique new client id. Clients must use this to be able to intialize
        ///     connection to the controller (an open channel to communicate with it). </summary> <returns>
        ///     The new client identifier. </returns>
        public static Guid GetNewClientId()
        {
            return SharedResources.gemini.GetNewClientId();
        }

        /// <summary>   Get the connection string. </summary> <returns>   The connection string. </returns>

        private static string GetConnectionString()
        {
            // Order of precedence is the saved setting, then the integration test environment
            // variable, then the local default endpoint.
            try
            {
                var connectionString = Properties.Settings.Default.HubConnectionString;
                if (string.IsNullOrEmpty(connectionString))
                {
                    // An unset variable returns null, which falls through to the default on the
                    // next check.
                    connectionString = Environment.GetEnvironmentVariable("GeminiIntegrationTestEndpoint");
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    // Default used when neither the setting nor the environment variable supplies
                    // a value.
                    connectionString = "127.0.0.1:9670";
                }

                EventLogger.LogMessage("Using connection string " + connectionString, TraceLevel.Info);

                return connectionString;
            }
            catch
            {
                EventLogger.LogMessage("Problem getting connection string, returning empty string", TraceLevel.Error);

                // Any failure reading settings or the environment still yields the default
                // endpoint rather than an empty string, so the static constructor can proceed.
                return "127.0.0.1:9670";
            }
        }

        /// <summary>
        /// Set the Connection String for the Hub connection.
        /// </summary>
        public static void SetHubConnection(string connectionString)
        {
            // Changes the endpoint on the existing manager; the controllers keep using the same
            // hub instance.
            gemini.SetHubConnectionEndpoint(connectionString);
        }
    }
}
