/*
 * Shows the WiFi state of a focuser hub reached through SharedResources.Gemini.HubController, and
 * lets the user send new network settings or reset the WiFi settings to defaults. A 500 ms timer
 * runs UpdateWiFiInfo on the UI thread from the moment the form is shown until it closes, so the
 * labels keep following the hub's HubConfiguration and CachedWiFiIPSettings. The Leave handlers on
 * the input boxes only warn with a message box. Apply does its own completeness checks, turns the
 * chosen security type into a one-letter mode, calls ConfigureWiFi, then disconnects all clients
 * and closes the form. Scan and IP Config hide this form while a child dialog runs.
 */
namespace ASCOM.DalroTix.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Windows.Forms;

    /// <summary>
    /// Modeless settings dialog; every control, timer and event hookup is created in
    /// InitializeComponent, so the Load, Shown and FormClosing handlers run only because of that
    /// wiring.
    /// </summary>
    public class NetworkConfigForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private Label WiFiFirmwareLBL;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label currentConnectionMode;
        private Label label5;
        private Button RestoreButton;
        private Label label7;
        private Label label6;
        private Label label10;
        private Label label9;
        private Label label8;
        private Label CurrentWEPIndexLBL;
        private Label CurrentSecurityKeyLBL;
        private Label CurrentSecurityTypeLBL;
        private Label CurrentNetworkNameLBL;
        private Label CurrentIPAddressLBL;
        private Button ApplyButton;
        private TextBox KeyBox;
        private ComboBox TypeBox;
        private TextBox NameBox;
        private Label label19;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label11;
        private Label label12;
        private Button CloseBTN;
        /// <summary>
        /// Ticks every 500 ms, as set in InitializeComponent; it is enabled in the Shown handler
        /// and disabled again on Close or FormClosing.
        /// </summary>
        private Timer ConnectionMonitor;
        private BackgroundWorker NetworkSettingsBGWorker;
        /// <summary>
        /// Holds the strings "1" to "4"; it is enabled only while a WEP type is chosen, by a user
        /// selection or by a scan result.
        /// </summary>
        private DomainUpDown IndexBox;
        private Label ConnectionStatusLBL;
        /// <summary>
        /// UpdateWiFiInfo sets this label's text, colour and weight on each refresh.
        /// </summary>
        private Label WiFiModStatus;
        private Label FirmwareVersion;
        private ToolTip toolTip;
        private Button buttonScan;
        private Label label1;
        private Label label2;
        private Label labelNetworkStatus;
        private Button buttonIPConfig;

        /// <summary>
        /// This method contructs the <see cref="NetworkConfigForm"></see> instance.
        /// After initializing the form components with <see cref="InitializeComponent"/>
        /// and loading the form with <see cref="NetworkConfigForm_Load"></see>, the form
        /// is created and populated with the controller's internal state.
        /// <para>The <see cref=" NetworkConfigForm"/> class is defined in NetworkConfig.cs</para>
        /// </summary>
        public NetworkConfigForm()
        {
            // Creates the controls and wires their events; the labels are first filled later, in
            // the Load handler.
            this.InitializeComponent();
        }

        /// <summary>
        /// This event handler is called when the form is loaded.
        /// </summary>
        private void NetworkConfigForm_Load(object sender, EventArgs e)
        {
            // The type box starts on "Open (No Security)", and SelectionChangeCommitted fires only
            // on a user choice, so the index box has to be disabled here.
            this.IndexBox.Enabled = false;

            // Fills the labels once before the timer starts in Shown, so the form does not appear
            // blank.
            this.UpdateWiFiInfo();
        }

        /// <summary>
        /// Lets UpdateWiFiInfo be passed to Control.Invoke.
        /// </summary>
        private delegate void formUpdater();

        private void ConnectionMonitor_Tick(object sender, EventArgs e)
        {
            try
            {
                // A Windows Forms Timer raises Tick on the UI thread, so Invoke runs
                // UpdateWiFiInfo at once and any exception it throws comes back to this handler.
                this.Invoke(new formUpdater(this.UpdateWiFiInfo));
            }
            catch (Exception connectionErr)
            {
                // Stops the timer before rethrowing, so a lasting hub error does not raise a fresh
                // exception every 500 ms.
                this.ConnectionMonitor.Enabled = false;
                throw new ApplicationException("Connection Error During Network Configuration", connectionErr);
            }
        }

        /// <summary>
        /// Reads all values from HubController on each call. When the hub is open, it fills the
        /// status and current-settings labels and enables Apply and Restore. When the hub is
        /// closed, it blanks those labels and disables both buttons.
        /// </summary>
        private void UpdateWiFiInfo()
        {
            // Each status sets a new Font only when the style changes, not on every 500 ms tick.
            if (SharedResources.Gemini.HubController.IsOpen)
            {
                // The firmware version is shown whenever the hub is open, even when the checks
                // below find no module attached.
                this.FirmwareVersion.Text = SharedResources.Gemini.HubController.HubConfiguration.WiFiFirmwareVersion;

                this.ApplyButton.Enabled = true;
                this.RestoreButton.Enabled = true;

                // The checks run in order: not installed, then incompatible firmware, then not
                // connected, and only the first failing one is shown. For example, a module that
                // is installed but both incompatible and disconnected shows "Incompatible Firmware
                // Version".
                if (!SharedResources.Gemini.HubController.HubConfiguration.WiFiInstalled)
                {
                    this.WiFiModStatus.Text = "WiFi Module Not Attached";
                    this.WiFiModStatus.ForeColor = Color.Red;
                    this.WiFiModStatus.Font = this.WiFiModStatus.Font.Style == FontStyle.Bold ? this.WiFiModStatus.Font : new Font(this.WiFiModStatus.Font, FontStyle.Bold);
                }
                else if (!SharedResources.Gemini.HubController.HubConfiguration.WiFiFirmwareCompatible)
                {
                    this.WiFiModStatus.Text = "Incompatible Firmware Version";
                    this.WiFiModStatus.ForeColor = Color.Red;
                    this.WiFiModStatus.Font = this.WiFiModStatus.Font.Style == FontStyle.Bold ? this.WiFiModStatus.Font : new Font(this.WiFiModStatus.Font, FontStyle.Bold);
                }
                else if (!SharedResources.Gemini.HubController.HubConfiguration.WiFiConnected)
                {
                    this.WiFiModStatus.Text = "Communication Problem";
                    this.WiFiModStatus.ForeColor = Color.Red;
                    this.WiFiModStatus.Font = this.WiFiModStatus.Font.Style == FontStyle.Bold ? this.WiFiModStatus.Font : new Font(this.WiFiModStatus.Font, FontStyle.Bold);
                }
                else
                {
                    this.WiFiModStatus.Text = "Connected and Functioning Properly";
                    this.WiFiModStatus.ForeColor = SystemColors.ControlText;
                    this.WiFiModStatus.Font = this.WiFiModStatus.Font.Style == FontStyle.Regular ? this.WiFiModStatus.Font : new Font(this.WiFiModStatus.Font, FontStyle.Regular);
                }

                this.CurrentIPAddressLBL.Text = SharedResources.Gemini.HubController.HubConfiguration.WiFiEthernetAddress;
                this.CurrentNetworkNameLBL.Text = SharedResources.Gemini.HubController.HubConfiguration.WiFiServiceSetIdentifier;

                // A code outside "A" to "E" matches no case, so the label keeps whatever text it
                // had before.
                switch (SharedResources.Gemini.HubController.HubConfiguration.WiFiSecurityMode)
                {
                    case "A":
                        this.CurrentSecurityTypeLBL.Text = "Open (No Security)";
                        break;
                    case "B":
                        this.CurrentSecurityTypeLBL.Text = "WPA With Passphrase";
                        break;
                    case "C":
                        this.CurrentSecurityTypeLBL.Text = "WPA With Key";
                        break;
                    case "D":
                        this.CurrentSecurityTypeLBL.Text = "WEP-40";
                        break;
                    case "E":
                        this.CurrentSecurityTypeLBL.Text = "WEP-104";
                        break;
                }

                // In configuration mode, the status depends on InJalrobexConfigMode and DHCP. The
                // current key is shown only when DHCP is on, and "NA" is shown for static IP.
                if (SharedResources.Gemini.HubController.CachedWiFiIPSettings.InConfigurationMode)
                {
                    if (!this.InJalrobexConfigMode)
                    {
                        if (!SharedResources.Gemini.HubController.CachedWiFiIPSettings.CurrentDHCP)
                        {
                            this.labelNetworkStatus.Text = "Static IP Mode";
                        }
                        else
                        {
                            this.labelNetworkStatus.Text = "Connecting...";
                        }
                    }
                    else
                    {
                        this.labelNetworkStatus.Text = "Broadcasting";
                    }

                    if (!SharedResources.Gemini.HubController.CachedWiFiIPSettings.CurrentDHCP)
                    {
                        this.CurrentSecurityKeyLBL.Text = "NA";
                    }
                    else
                    {
                        this.CurrentSecurityKeyLBL.Text = SharedResources.Gemini.HubController.HubConfiguration.WiFiSecurityKey;
                    }
                }
                else
                {
                    // Outside configuration mode the key is never displayed: it shows "NA"
                    // normally and is left empty while on the fixed configuration network.
                    if (!this.InJalrobexConfigMode)
                    {
                        this.CurrentSecurityKeyLBL.Text = "NA";
                    }
                    else
                    {
                        this.CurrentSecurityKeyLBL.Text = string.Empty;
                    }

                    this.labelNetworkStatus.Text = "Connected";
                }

                // The key index is shown for every security type, not only WEP.
                this.CurrentWEPIndexLBL.Text = SharedResources.Gemini.HubController.HubConfiguration.WiFiKeyIndex.ToString();
            }
            else
            {
                // With Apply and Restore disabled, their handlers cannot reach a hub connection
                // that is closed.
                this.ApplyButton.Enabled = false;
                this.RestoreButton.Enabled = false;
                this.WiFiModStatus.Text = "Disabled";
                this.CurrentIPAddressLBL.Text = "";
                this.CurrentNetworkNameLBL.Text = "";
                this.CurrentSecurityTypeLBL.Text = "";
                this.CurrentSecurityKeyLBL.Text = "";
                this.CurrentWEPIndexLBL.Text = "";
                this.labelNetworkStatus.Text = "";
            }
        }

        private void NameBox_Leave(object sender, EventArgs e)
        {
            // Only a warning: the text stays and focus still moves on. ApplyButton_Click checks
            // only that the name is not empty.
            if ((this.NameBox.Text.Length < 1) || (this.NameBox.Text.Length > 32))
            {
                _ = MessageBox.Show("The network name must contain between 1 and 32 characters.", "Name Length Out Of Range");
            }
        }

        private void TypeBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Matches by display text, so these strings must stay identical to the TypeBox items;
            // both WEP entries enable the index box and every other entry disables it.
            if ((this.TypeBox.SelectedItem.ToString() == "WEP-40") ||
                (this.TypeBox.SelectedItem.ToString() == "WEP-104"))
            {
                this.IndexBox.Enabled = true;
            }
            else
            {
                this.IndexBox.Enabled = false;
            }
        }

        private void IndexBox_Leave(object sender, EventArgs e)
        {
            // Compares the raw text, so " 1" or "01" also warns; only the exact item strings pass.
            if ((this.IndexBox.Text != "1") && (this.IndexBox.Text != "2") && (this.IndexBox.Text != "3") && (this.IndexBox.Text != "4"))
            {
                _ = MessageBox.Show("You must input a number between 1 and 4.", "Index Out Of Range");
            }
        }

        private void KeyBox_Leave(object sender, EventArgs e)
        {
            // With no security type chosen, there is no rule to test the key against.
            if (this.TypeBox.SelectedItem == null)
            {
                return;
            }

            if (this.TypeBox.SelectedItem.ToString() == "WPA With Passphrase")
            {
                // Only the length is checked, not which characters are used; for example, a
                // 7-character passphrase warns, and so does a 64-character one.
                if ((this.KeyBox.Text.Length < 8) || (this.KeyBox.Text.Length > 63))
                {
                    _ = MessageBox.Show("The passphrase must contain between 8 and 63 ASCII characters.", "Passphrase Length Out Of Range");
                }
            }
            else if (this.TypeBox.SelectedItem.ToString() == "WPA With Key")
            {
                if (this.KeyBox.Text.Length != 64)
                {
                    _ = MessageBox.Show("The key must contain exactly 64 hexadecimal characters.", "Key Length Out Of Range");
                }
            }
            else if (this.TypeBox.SelectedItem.ToString() == "WEP-40")
            {
                // WEP-40 accepts lengths 5 or 10 and WEP-104 accepts 13 or 26; any other length,
                // such as 12, warns. As with the WPA checks, the user can still continue.
                if ((this.KeyBox.Text.Length != 10) && (this.KeyBox.Text.Length != 5))
                {
                    _ = MessageBox.Show("The key must contain either exactly 5 ASCII characters or exactly 10 hexadecimal characters.", "Key Length Out Of Range");
                }
            }
            else if (this.TypeBox.SelectedItem.ToString() == "WEP-104")
            {
                if ((this.KeyBox.Text.Length != 13) && (this.KeyBox.Text.Length != 26))
                {
                    _ = MessageBox.Show("The key must contain either exactly 13 ASCII characters or exactly 26 hexadecimal characters.", "Key Length Out Of Range");
                }
            }
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            // A type and a name are required in every case, and a key is required for every type
            // except open; an empty entry stops here, before anything is sent to the hub.
            if ((this.TypeBox.SelectedItem == null) || (this.NameBox.Text == ""))
            {
                _ = MessageBox.Show("You must input a Network Name and a Security Type before applying your changes.", "Input Not Complete");
                return;
            }
            else if ((this.TypeBox.SelectedItem.ToString() != "Open (No Security)") && (this.KeyBox.Text == ""))
            {
                _ = MessageBox.Show("If your wireless network has WPA or WEP security, you must input a Security Key before applying your changes.", "Key Not Found");
                return;
            }

            try
            {
                // Each if compares the display text, so exactly one of the five TypeBox items
                // matches; for example, "WEP-104" leaves mode as 'E'. These are the same letters
                // that UpdateWiFiInfo turns back into label text.
                char mode = 'A';
                if (this.TypeBox.SelectedItem.ToString() == "Open (No Security)")
                {
                    mode = 'A';
                }

                if (this.TypeBox.SelectedItem.ToString() == "WPA With Passphrase")
                {
                    mode = 'B';
                }

                if (this.TypeBox.SelectedItem.ToString() == "WPA With Key")
                {
                    mode = 'C';
                }

                if (this.TypeBox.SelectedItem.ToString() == "WEP-40")
                {
                    mode = 'D';
                }

                if (this.TypeBox.SelectedItem.ToString() == "WEP-104")
                {
                    mode = 'E';
                }

                // The Enabled state of the index box stands for "a WEP type is chosen", as set by
                // SelectionChangeCommitted or by the scan result.
                if (this.IndexBox.Enabled)
                {
                    // Convert.ToInt32 turns the selected string into its number; for example, "3"
                    // becomes 3.
                    if (this.IndexBox.SelectedItem != null)
                    {
                        SharedResources.Gemini.HubController.ConfigureWiFi(this.NameBox.Text, mode, this.KeyBox.Text, Convert.ToInt32(this.IndexBox.SelectedItem));
                        this.UpdateWiFiInfo();
                    }
                    else
                    {
                        _ = MessageBox.Show("You must input a WEP Index between 0 and 3.", "Invalid WEP Index");
                        return;
                    }
                }
                else
                {
                    // For non-WEP types the index sent is always 1.
                    SharedResources.Gemini.HubController.ConfigureWiFi(this.NameBox.Text, mode, this.KeyBox.Text, 1);
                }
            }
            catch (ApplicationException)
            {
                // After a failed configure, clients are disconnected before the original error is
                // rethrown. If this disconnect also fails, its wrapped error is thrown in place of
                // the original.
                try
                {
                    SharedResources.Gemini.DisconnectAllClients();
                }
                catch (Exception cleanupErr)
                {
                    throw new Exception("Error Disconnecting While Applying Changes", cleanupErr);
                }

                // A bare throw keeps the original stack trace. Exceptions of other types are not
                // caught by this handler and leave without the disconnect.
                throw;
            }

            try
            {
                // Runs only after ConfigureWiFi returned, because the hub now reconfigures itself
                // and the user has to reconnect, as the message below says.
                SharedResources.Gemini.DisconnectAllClients();
            }
            catch (Exception cleanupErr)
            {
                throw new Exception("Error Disconnecting While Applying Changes", cleanupErr);
            }

            _ = MessageBox.Show("WiFi network information updated. Wait approximately 30-60 seconds for the focuser hub to reconfigure itself, then use the setup dialog to reconnect to the hub.", "Network Reconfiguring In Progress");

            // Close raises FormClosing, which stops the status timer.
            this.Close();
        }

        private void RestoreButton_Click(object sender, EventArgs e)
        {
            // A failed reset is shown with its message after a best-effort disconnect; the reset
            // message is shown only when the reset went through. The disconnect below then runs a
            // second time.
            try
            {
                // The confirmation is shown only if the reset call returns without throwing.
                SharedResources.Gemini.HubController.ResetWiFiControllerToDefaults();
                _ = MessageBox.Show("WiFi network information reset. If you wish to connect to the default WiFi network, wait approximately 30 seconds for the focuser hub to reconfigure itself, then use the setup dialog to reconnect to the hub.", "Network Reset In Progress");
            }
            catch (Exception ex)
            {
                try
                {
                    // Errors from this disconnect are ignored, so the failure message below is
                    // still shown.
                    SharedResources.Gemini.DisconnectAllClients();
                }
                catch (Exception)
                {
                }

                _ = MessageBox.Show("Failure resetting the WiFi network information. The exception follows:" + Environment.NewLine + ex.Message);
            }

            try
            {
                // Runs after both success and failure; the finally block closes the form even if
                // the disconnect throws.
                SharedResources.Gemini.DisconnectAllClients();
            }
            catch (Exception)
            {
            }
            finally
            {
                this.Close();
            }
        }

        private void CloseBTN_Click(object sender, EventArgs e)
        {
            // Stops polling before closing; FormClosing does the same for other ways of closing,
            // such as the title-bar button.
            this.ConnectionMonitor.Enabled = false;
            this.Close();
        }

        private void NetworkConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disables the timer on every path that closes the form.
            this.ConnectionMonitor.Enabled = false;
        }

        private void NetworkConfigForm_Shown(object sender, EventArgs e)
        {
            // Polling starts only once the form is visible; Load has already filled the labels
            // once.
            this.ConnectionMonitor.Enabled = true;
        }

        private void ButtonScan_Click(object sender, EventArgs e)
        {
            // The guards run in order: a module is attached, its firmware is at least 1.1.0, and
            // it is not mid-configuration unless it is on the fixed configuration network.
            if (!SharedResources.Gemini.HubController.HubConfiguration.WiFiInstalled)
            {
                _ = MessageBox.Show("The WiFi module must be attached in order to use the WiFi scanner.");
                return;
            }
            else if ((new Version(SharedResources.Gemini.HubController.HubConfiguration.WiFiFirmwareVersion)) < (new Version("1.1.0")))
            {
                _ = MessageBox.Show("Your WiFi module firmware does not support the scanner feature. Please contact Jalrobex Support (support@vendor.example) for assistance upgrading.");
                return;
            }
            else if (SharedResources.Gemini.HubController.CachedWiFiIPSettings.InConfigurationMode && !this.InJalrobexConfigMode)
            {
                _ = MessageBox.Show("You cannot scan while the WiFi board is configuring or connecting to a network.");
                return;
            }

            // Records that a network was picked, so the finally block can move focus to the key
            // box after the form is shown again.
            bool value_added = false;

            try
            {
                // The form is hidden while the scanner dialog runs, and the finally block shows it
                // again on every path, including failures.
                this.Hide();

                using (WiFiScannerForm form = new WiFiScannerForm())
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        value_added = true;

                        // Only the network name is copied from the scan; the user must still type
                        // the key.
                        this.NameBox.Text = form.SelectedNetwork.IndexedNetworkSSID;

                        // Scanner security codes map to TypeBox positions, so these indexes depend
                        // on the item order set in InitializeComponent: 0 is Open, 1 is WPA With
                        // Passphrase, 3 is WEP-40. Any other code keeps the previous selection.
                        // Setting SelectedIndex in code does not raise SelectionChangeCommitted,
                        // so each case enables IndexBox itself, for WEP-40 only.
                        switch (form.SelectedNetwork.IndexedNetworkSecurityMode)
                        {
                            case 0:
                                this.TypeBox.SelectedIndex = 0;
                                this.IndexBox.Enabled = false;
                                break;
                            case 1:
                                this.TypeBox.SelectedIndex = 3;
                                this.IndexBox.Enabled = true;
                                break;
                            case 5:
                            case 9:
                            case 13:
                                this.TypeBox.SelectedIndex = 1;
                                this.IndexBox.Enabled = false;
                                break;
                        }

                        // The highlight prompts the user to enter a key; KeyBox_KeyDown restores
                        // the normal background on the first key press.
                        this.KeyBox.BackColor = Color.LightGoldenrodYellow;
                    }
                }
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show("Failure running the WiFi scanner. The exception follows:" + Environment.NewLine + ex.Message);
            }
            finally
            {
                // The form is shown again before focusing, because a hidden control cannot take
                // focus.
                this.Show();

                if (value_added)
                {
                    this.KeyBox.Focus();
                }
            }
        }

        private void KeyBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key pressed in the box clears the highlight set after a scan.
            this.KeyBox.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// True only when the module reports both the fixed address and the network name written
        /// here. An empty address, or text that is not an IP address, as a hub without a working
        /// WiFi module reports, gives false.
        /// </summary>
        private bool InJalrobexConfigMode => IPAddress.TryParse(SharedResources.Gemini.HubController.HubConfiguration.WiFiEthernetAddress, out IPAddress address) && address.Equals(IPAddress.Parse("192.168.199.3")) && SharedResources.Gemini.HubController.HubConfiguration.WiFiServiceSetIdentifier == "JalrobexConfig";

        /// <summary>
        /// Hides this form while WiFiIPSetup runs modally. The finally block then shows and closes
        /// this form on every path: after the dialog, after the missing-module message, and after
        /// an error message.
        /// </summary>
        private void ButtonIPConfig_Click(object sender, EventArgs e)
        {
            try
            {
                if (SharedResources.Gemini.HubController.HubConfiguration.WiFiInstalled)
                {
                    using (WiFiIPSetup form = new WiFiIPSetup())
                    {
                        // The form is hidden only after WiFiIPSetup has been constructed; if that
                        // constructor throws, the form stays visible and the finally block still
                        // closes it.
                        this.Hide();

                        _ = form.ShowDialog();
                    }
                }
                else
                {
                    _ = MessageBox.Show("The WiFi module must be installed in order to change the IP settings");
                }
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(ex.Message);
            }
            finally
            {
                this.Show();
                // Close raises FormClosing, which stops the status timer.
                this.Close();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer and the tooltip were created with this container, so disposing the
            // container disposes them as well.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.WiFiFirmwareLBL = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CurrentWEPIndexLBL = new System.Windows.Forms.Label();
            this.CurrentSecurityKeyLBL = new System.Windows.Forms.Label();
            this.CurrentSecurityTypeLBL = new System.Windows.Forms.Label();
            this.CurrentNetworkNameLBL = new System.Windows.Forms.Label();
            this.CurrentIPAddressLBL = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonScan = new System.Windows.Forms.Button();
            this.IndexBox = new System.Windows.Forms.DomainUpDown();
            this.ApplyButton = new System.Windows.Forms.Button();
            this.KeyBox = new System.Windows.Forms.TextBox();
            this.TypeBox = new System.Windows.Forms.ComboBox();
            this.NameBox = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.RestoreButton = new System.Windows.Forms.Button();
            this.currentConnectionMode = new System.Windows.Forms.Label();
            this.CloseBTN = new System.Windows.Forms.Button();
            this.ConnectionMonitor = new System.Windows.Forms.Timer(this.components);
            this.NetworkSettingsBGWorker = new System.ComponentModel.BackgroundWorker();
            this.ConnectionStatusLBL = new System.Windows.Forms.Label();
            this.WiFiModStatus = new System.Windows.Forms.Label();
            this.FirmwareVersion = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.labelNetworkStatus = new System.Windows.Forms.Label();
            this.buttonIPConfig = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // WiFiFirmwareLBL
            // 
            this.WiFiFirmwareLBL.AutoSize = true;
            this.WiFiFirmwareLBL.Location = new System.Drawing.Point(27, 9);
            this.WiFiFirmwareLBL.Name = "WiFiFirmwareLBL";
            this.WiFiFirmwareLBL.Size = new System.Drawing.Size(90, 13);
            this.WiFiFirmwareLBL.TabIndex = 0;
            this.WiFiFirmwareLBL.Text = "Firmware Version:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CurrentWEPIndexLBL);
            this.groupBox1.Controls.Add(this.CurrentSecurityKeyLBL);
            this.groupBox1.Controls.Add(this.CurrentSecurityTypeLBL);
            this.groupBox1.Controls.Add(this.CurrentNetworkNameLBL);
            this.groupBox1.Controls.Add(this.CurrentIPAddressLBL);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(19, 76);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(340, 146);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Current WiFi Settings";
            // 
            // CurrentWEPIndexLBL
            // 
            this.CurrentWEPIndexLBL.AutoSize = true;
            this.CurrentWEPIndexLBL.Location = new System.Drawing.Point(98, 119);
            this.CurrentWEPIndexLBL.Name = "CurrentWEPIndexLBL";
            this.CurrentWEPIndexLBL.Size = new System.Drawing.Size(0, 13);
            this.CurrentWEPIndexLBL.TabIndex = 10;
            // 
            // CurrentSecurityKeyLBL
            // 
            this.CurrentSecurityKeyLBL.AutoSize = true;
            this.CurrentSecurityKeyLBL.Location = new System.Drawing.Point(98, 96);
            this.CurrentSecurityKeyLBL.Name = "CurrentSecurityKeyLBL";
            this.CurrentSecurityKeyLBL.Size = new System.Drawing.Size(0, 13);
            this.CurrentSecurityKeyLBL.TabIndex = 9;
            // 
            // CurrentSecurityTypeLBL
            // 
            this.CurrentSecurityTypeLBL.AutoSize = true;
            this.CurrentSecurityTypeLBL.Location = new System.Drawing.Point(98, 73);
            this.CurrentSecurityTypeLBL.Name = "CurrentSecurityTypeLBL";
            this.CurrentSecurityTypeLBL.Size = new System.Drawing.Size(0, 13);
            this.CurrentSecurityTypeLBL.TabIndex = 8;
            // 
            // CurrentNetworkNameLBL
            // 
            this.CurrentNetworkNameLBL.AutoSize = true;
            this.CurrentNetworkNameLBL.Location = new System.Drawing.Point(98, 50);
            this.CurrentNetworkNameLBL.Name = "CurrentNetworkNameLBL";
            this.CurrentNetworkNameLBL.Size = new System.Drawing.Size(0, 13);
            this.CurrentNetworkNameLBL.TabIndex = 7;
            // 
            // CurrentIPAddressLBL
            // 
            this.CurrentIPAddressLBL.AutoSize = true;
            this.CurrentIPAddressLBL.Location = new System.Drawing.Point(98, 27);
            this.CurrentIPAddressLBL.Name = "CurrentIPAddressLBL";
            this.CurrentIPAddressLBL.Size = new System.Drawing.Size(0, 13);
            this.CurrentIPAddressLBL.TabIndex = 6;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 119);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(85, 13);
            this.label10.TabIndex = 5;
            this.label10.Text = "WEP Key Index:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(23, 96);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(69, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "Security Key:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(17, 73);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(75, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Security Type:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 50);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(81, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Network Name:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 27);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(76, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "     IP Address:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonIPConfig);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.buttonScan);
            this.groupBox2.Controls.Add(this.IndexBox);
            this.groupBox2.Controls.Add(this.ApplyButton);
            this.groupBox2.Controls.Add(this.KeyBox);
            this.groupBox2.Controls.Add(this.TypeBox);
            this.groupBox2.Controls.Add(this.NameBox);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Location = new System.Drawing.Point(19, 228);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(340, 235);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "New WiFi Settings";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 147);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(336, 52);
            this.label1.TabIndex = 11;
            this.label1.Text = "Note: Double check the security settings for scanned networks. \r\nSome routers may" +
    " not broadcast WEP40 vs 104 or WPA PW vs PSK.\r\nThe WPA modes are correct for bo" +
    "th WPA and WPA2.\r\n\r\n";
            // 
            // buttonScan
            // 
            this.buttonScan.Location = new System.Drawing.Point(6, 202);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new System.Drawing.Size(75, 23);
            this.buttonScan.TabIndex = 10;
            this.buttonScan.Text = "Scan";
            this.buttonScan.UseVisualStyleBackColor = true;
            this.buttonScan.Click += new System.EventHandler(this.ButtonScan_Click);
            // 
            // IndexBox
            // 
            this.IndexBox.Items.Add("1");
            this.IndexBox.Items.Add("2");
            this.IndexBox.Items.Add("3");
            this.IndexBox.Items.Add("4");
            this.IndexBox.Location = new System.Drawing.Point(101, 119);
            this.IndexBox.Name = "IndexBox";
            this.IndexBox.Size = new System.Drawing.Size(120, 20);
            this.IndexBox.TabIndex = 4;
            this.IndexBox.Text = "1";
            this.toolTip.SetToolTip(this.IndexBox, "The key index you are using if you have a WEP encrypted network");
            this.IndexBox.Leave += new System.EventHandler(this.IndexBox_Leave);
            // 
            // ApplyButton
            // 
            this.ApplyButton.AutoSize = true;
            this.ApplyButton.Location = new System.Drawing.Point(201, 202);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new System.Drawing.Size(133, 23);
            this.ApplyButton.TabIndex = 5;
            this.ApplyButton.Text = "Apply New Settings";
            this.toolTip.SetToolTip(this.ApplyButton, "Send your network information to the focuser hub");
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // KeyBox
            // 
            this.KeyBox.Location = new System.Drawing.Point(101, 92);
            this.KeyBox.Name = "KeyBox";
            this.KeyBox.Size = new System.Drawing.Size(224, 20);
            this.KeyBox.TabIndex = 3;
            this.toolTip.SetToolTip(this.KeyBox, "Security key must exactly match the key you use for this Wi-Fi network");
            this.KeyBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyBox_KeyDown);
            this.KeyBox.Leave += new System.EventHandler(this.KeyBox_Leave);
            // 
            // TypeBox
            // 
            this.TypeBox.FormattingEnabled = true;
            this.TypeBox.Items.AddRange(new object[] {
            "Open (No Security)",
            "WPA With Passphrase",
            "WPA With Key",
            "WEP-40",
            "WEP-104"});
            this.TypeBox.Location = new System.Drawing.Point(101, 69);
            this.TypeBox.Name = "TypeBox";
            this.TypeBox.Size = new System.Drawing.Size(224, 21);
            this.TypeBox.TabIndex = 2;
            this.TypeBox.Text = "Open (No Security)";
            this.toolTip.SetToolTip(this.TypeBox, "The security type used by your Wi-Fi network");
            this.TypeBox.SelectionChangeCommitted += new System.EventHandler(this.TypeBox_SelectionChangeCommitted);
            // 
            // NameBox
            // 
            this.NameBox.Location = new System.Drawing.Point(101, 46);
            this.NameBox.Name = "NameBox";
            this.NameBox.Size = new System.Drawing.Size(224, 20);
            this.NameBox.TabIndex = 1;
            this.toolTip.SetToolTip(this.NameBox, "The name of the Wi-Fi network you wish to use");
            this.NameBox.Leave += new System.EventHandler(this.NameBox_Leave);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(98, 26);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(145, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "Standard WiFi (Infrastructure)";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(7, 118);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(85, 13);
            this.label15.TabIndex = 5;
            this.label15.Text = "WEP Key Index:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(23, 95);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(69, 13);
            this.label14.TabIndex = 5;
            this.label14.Text = "Security Key:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(17, 72);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(75, 13);
            this.label13.TabIndex = 4;
            this.label13.Text = "Security Type:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(15, 26);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(77, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "Network Type:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(11, 49);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(81, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "Network Name:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(11, 466);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(107, 33);
            this.label5.TabIndex = 3;
            this.label5.Text = "Restore WiFi settings to factory defaults:";
            // 
            // RestoreButton
            // 
            this.RestoreButton.AutoSize = true;
            this.RestoreButton.Location = new System.Drawing.Point(12, 502);
            this.RestoreButton.Name = "RestoreButton";
            this.RestoreButton.Size = new System.Drawing.Size(78, 23);
            this.RestoreButton.TabIndex = 6;
            this.RestoreButton.Text = "Restore";
            this.toolTip.SetToolTip(this.RestoreButton, "Restore the focuser hub Wi-Fi settings to factory default");
            this.RestoreButton.UseVisualStyleBackColor = true;
            this.RestoreButton.Click += new System.EventHandler(this.RestoreButton_Click);
            // 
            // currentConnectionMode
            // 
            this.currentConnectionMode.AutoSize = true;
            this.currentConnectionMode.Location = new System.Drawing.Point(152, 9);
            this.currentConnectionMode.Name = "currentConnectionMode";
            this.currentConnectionMode.Size = new System.Drawing.Size(0, 13);
            this.currentConnectionMode.TabIndex = 2;
            // 
            // CloseBTN
            // 
            this.CloseBTN.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.CloseBTN.AutoSize = true;
            this.CloseBTN.Location = new System.Drawing.Point(293, 502);
            this.CloseBTN.Name = "CloseBTN";
            this.CloseBTN.Size = new System.Drawing.Size(75, 23);
            this.CloseBTN.TabIndex = 0;
            this.CloseBTN.Text = "Close";
            this.toolTip.SetToolTip(this.CloseBTN, "Close this form");
            this.CloseBTN.UseVisualStyleBackColor = true;
            this.CloseBTN.Click += new System.EventHandler(this.CloseBTN_Click);
            // 
            // ConnectionMonitor
            // 
            this.ConnectionMonitor.Interval = 500;
            this.ConnectionMonitor.Tick += new System.EventHandler(this.ConnectionMonitor_Tick);
            // 
            // ConnectionStatusLBL
            // 
            this.ConnectionStatusLBL.AutoSize = true;
            this.ConnectionStatusLBL.Location = new System.Drawing.Point(16, 31);
            this.ConnectionStatusLBL.Name = "ConnectionStatusLBL";
            this.ConnectionStatusLBL.Size = new System.Drawing.Size(105, 13);
            this.ConnectionStatusLBL.TabIndex = 5;
            this.ConnectionStatusLBL.Text = "WiFi Module Status: ";
            // 
            // WiFiModStatus
            // 
            this.WiFiModStatus.AutoSize = true;
            this.WiFiModStatus.Location = new System.Drawing.Point(127, 31);
            this.WiFiModStatus.Name = "WiFiModStatus";
            this.WiFiModStatus.Size = new System.Drawing.Size(0, 13);
            this.WiFiModStatus.TabIndex = 8;
            // 
            // FirmwareVersion
            // 
            this.FirmwareVersion.AutoSize = true;
            this.FirmwareVersion.Location = new System.Drawing.Point(127, 9);
            this.FirmwareVersion.Name = "FirmwareVersion";
            this.FirmwareVersion.Size = new System.Drawing.Size(0, 13);
            this.FirmwareVersion.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(34, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Network Status:";
            // 
            // labelNetworkStatus
            // 
            this.labelNetworkStatus.AutoSize = true;
            this.labelNetworkStatus.Location = new System.Drawing.Point(127, 54);
            this.labelNetworkStatus.Name = "labelNetworkStatus";
            this.labelNetworkStatus.Size = new System.Drawing.Size(46, 13);
            this.labelNetworkStatus.TabIndex = 11;
            this.labelNetworkStatus.Text = "Standby";
            // 
            // buttonIPConfig
            // 
            this.buttonIPConfig.Location = new System.Drawing.Point(101, 202);
            this.buttonIPConfig.Name = "buttonIPConfig";
            this.buttonIPConfig.Size = new System.Drawing.Size(75, 23);
            this.buttonIPConfig.TabIndex = 12;
            this.buttonIPConfig.Text = "IP Config";
            this.buttonIPConfig.UseVisualStyleBackColor = true;
            this.buttonIPConfig.Click += new System.EventHandler(this.ButtonIPConfig_Click);
            // 
            // NetworkConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 537);
            this.Controls.Add(this.labelNetworkStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.FirmwareVersion);
            this.Controls.Add(this.WiFiModStatus);
            this.Controls.Add(this.ConnectionStatusLBL);
            this.Controls.Add(this.CloseBTN);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.RestoreButton);
            this.Controls.Add(this.currentConnectionMode);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.WiFiFirmwareLBL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "NetworkConfigForm";
            this.Text = "Network Configuration Form";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NetworkConfigForm_FormClosing);
            this.Load += new System.EventHandler(this.NetworkConfigForm_Load);
            this.Shown += new System.EventHandler(this.NetworkConfigForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
