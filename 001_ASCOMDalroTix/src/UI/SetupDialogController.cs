/*
 * Runs the hub setup dialog: it shows the saved endpoint, picks the first state from whether the
 * hub is connected and whether the saved endpoint parses, then routes each view event to whichever
 * state is current. The endpoint is one string, "host:port" or a serial port name, and a colon
 * decides which.
 */
namespace ASCOM.DalroTix.UI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Drives the setup dialog: it passes each view event to the current state, and connects to the
    /// hub as one client, the same for every setup dialog of the process, so that a later dialog
    /// leaves what an earlier one joined.
    /// </summary>
    internal class SetupDialogController : UiControllerStateMachine
    {
        private readonly SetupDialogForm view = new SetupDialogForm();
        /// <summary>
        /// Static readonly, so the ID is made on first use of the type and never changes;
        /// ConnectToHub and DisconnectFromHub both pass it.
        /// </summary>
        private static readonly Guid clientId = SharedResources.GetNewClientId();

        public bool HubIsConnected => SharedResources.IsConnected();

        public void ShowDialog()
        {
            var saved = Properties.Settings.Default.HubConnectionString;
            // Filled before the events are subscribed, so setting the fields' text reaches no
            // state before the first one is chosen.
            ShowConnectionString(saved);
            SubscribeToViewEvents();

            // For example, a saved "COM3" with the hub closed gives the disconnected-valid state,
            // and an empty setting the disconnected-invalid one.
            if (HubIsConnected)
            {
                TransitionToState(new SetupDialogConnectedState(this, view));
            }
            else if (IsConnectionStringValid(saved))
            {
                TransitionToState(new SetupDialogDisconnectedValidState(this, view));
            }
            else
            {
                TransitionToState(new SetupDialogDisconnectedInvalidState(this, view));
            }

            try
            {
                view.ShowDialog();
            }
            finally
            {
                view.Dispose();
            }
        }

        private void ShowConnectionString(string connectionString)
        {
            // The split is at the final colon: "localhost:4000" gives address "localhost" and port
            // "4000". Text without a colon is a serial port name; empty text leaves the network
            // fields blank and Network selected.
            var separator = connectionString.LastIndexOf(':');
            if (separator >= 0)
            {
                view.Address.Text = connectionString.Substring(0, separator);
                view.Port.Text = connectionString.Substring(separator + 1);
            }
            else if (connectionString.Length > 0)
            {
                // Checking this radio button clears NetworkEndpoint, since both sit in the same
                // group box.
                view.SerialEndpoint.Checked = true;
                view.SerialPortName.Text = connectionString;
            }
        }

        private void SubscribeToViewEvents()
        {
            EventHandler connectionStringChanged = (sender, e) => CurrentState.HandleConnectionStringChanged();
            view.Address.TextChanged += connectionStringChanged;
            view.Port.TextChanged += connectionStringChanged;
            view.SerialPortName.TextChanged += connectionStringChanged;
            view.NetworkEndpoint.CheckedChanged += connectionStringChanged;
            // Closing the window saves a valid, changed endpoint even if Connect was never
            // pressed.
            view.FormClosing += (sender, e) => SaveEditedConnectionString();
            view.Connect.Click += (sender, e) => CurrentState.HandleConnectRequested();
            view.Disconnect.Click += (sender, e) => CurrentState.HandleDisconnectRequested();
            view.LedBrightness.ValueChanged += (sender, e) => CurrentState.HandleLedBrightnessChange();
            view.ConfigureFocuser.Click += (sender, e) => CurrentState.HandleConfigureFocuserRequested();
            view.ConfigureRotator.Click += (sender, e) => CurrentState.HandleConfigureRotatorRequested();
            view.Network.Click += Network_Click;
        }

        private void Network_Click(object sender, EventArgs e)
        {
            using (var form = new NetworkConfigForm())
            {
                form.ShowDialog();
            }

            // Applying or restoring WiFi settings disconnects every client.
            if (!HubIsConnected)
            {
                TransitionToState(new SetupDialogDisconnectedValidState(this, view));
            }
        }

        /// <summary>"address:port" for a network endpoint, else the serial port name.</summary>
        public string CreateCandidateConnectionString()
        {
            return view.NetworkEndpoint.Checked
                ? view.Address.Text.Trim() + ":" + view.Port.Text.Trim()
                : view.SerialPortName.Text.Trim();
        }

        /// <summary>
        /// Empty or blank text is invalid; text without a colon passes as a serial port name
        /// whatever it holds. With a colon, the host must be a recognizable name or IP address and
        /// the port 1 to 65535: "localhost:4000" passes, "localhost:0" and ":4000" fail.
        /// </summary>
        public bool IsConnectionStringValid(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return false;
            }

            var separator = connectionString.LastIndexOf(':');
            if (separator < 0)
            {
                return true;
            }

            return Uri.CheckHostName(connectionString.Substring(0, separator)) != UriHostNameType.Unknown
                && int.TryParse(connectionString.Substring(separator + 1), out var port)
                && port > 0 && port <= 65535;
        }

        public void SaveConnectionString(string connectionString)
        {
            Properties.Settings.Default.HubConnectionString = connectionString;
            // Only a serial endpoint updates HubComPortName, so after switching to a network
            // endpoint it still holds the last serial port.
            if (connectionString.IndexOf(':') < 0)
            {
                Properties.Settings.Default.HubComPortName = connectionString;
            }
            Properties.Settings.Default.Save();
            SharedResources.SetHubConnection(connectionString);
        }

        /// <summary>Saves the endpoint typed, on Connect or close, when it is valid and new.</summary>
        public void SaveEditedConnectionString()
        {
            var candidate = CreateCandidateConnectionString();
            if (IsConnectionStringValid(candidate) && candidate != Properties.Settings.Default.HubConnectionString)
            {
                SaveConnectionString(candidate);
            }
        }

        public void ConnectToHub()
        {
            try
            {
                // Saving first hands over a valid endpoint typed since the last save before the
                // connection is attempted.
                SaveEditedConnectionString();
                SharedResources.ConnectClient(clientId);
            }
            catch (Exception ex)
            {
                // A failure is only shown, not rethrown, so callers must check HubIsConnected to
                // learn the outcome.
                MessageBox.Show("Could not connect to the hub:\n" + ex.Message, "Connection failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void DisconnectFromHub()
        {
            try
            {
                SharedResources.DisconnectClient(clientId);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not disconnect from the hub:\n" + ex.Message, "Connection failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void DataBindHubControllerSettings()
        {
            // The TrackBar accepts 0 to 100 and throws outside it; a changed value raises
            // ValueChanged, which reaches the current state's LED brightness handler.
            view.LedBrightness.Value = SharedResources.Gemini.HubController.HubConfiguration.LedBrightness;
        }
    }
}
