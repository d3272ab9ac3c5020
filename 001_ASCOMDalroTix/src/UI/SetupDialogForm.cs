/*
 * Lays out the setup dialog: a network or serial endpoint, Connect and Disconnect with a power
 * light, an LED brightness slider and a group of configuration buttons.
 */
namespace ASCOM.DalroTix.UI
{
    using System.IO.Ports;
    using System.Windows.Forms;

    /// <summary>
    /// The setup dialog's view: the hub endpoint, connect and disconnect, the LED brightness and
    /// the buttons that open the configuration windows. SetupDialogController drives it.
    /// </summary>
    public class SetupDialogForm : Form
    {
        internal GroupBox ConnectionSetupGroup;
        internal RadioButton NetworkEndpoint;
        internal RadioButton SerialEndpoint;
        internal TextBox Address;
        internal TextBox Port;
        /// <summary>
        /// Listed with the serial ports present when the form is built; as an editable combo box it
        /// also takes a typed name.
        /// </summary>
        internal ComboBox SerialPortName;
        internal Button Connect;
        /// <summary>
        /// Disconnect, LedBrightness and ConfigureButtonsGroup start disabled.
        /// </summary>
        internal Button Disconnect;
        internal PictureBox PowerLight;
        internal TrackBar LedBrightness;
        internal GroupBox ConfigureButtonsGroup;
        internal Button ConfigureFocuser;
        internal Button ConfigureRotator;
        internal Button Network;
        internal Button CloseButton;
        private Label addressLabel;
        private Label portLabel;
        private Label ledLabel;

        public SetupDialogForm()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ConnectionSetupGroup = new System.Windows.Forms.GroupBox();
            this.NetworkEndpoint = new System.Windows.Forms.RadioButton();
            this.SerialEndpoint = new System.Windows.Forms.RadioButton();
            this.addressLabel = new System.Windows.Forms.Label();
            this.Address = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.Port = new System.Windows.Forms.TextBox();
            this.SerialPortName = new System.Windows.Forms.ComboBox();
            this.Connect = new System.Windows.Forms.Button();
            this.Disconnect = new System.Windows.Forms.Button();
            this.PowerLight = new System.Windows.Forms.PictureBox();
            this.ledLabel = new System.Windows.Forms.Label();
            this.LedBrightness = new System.Windows.Forms.TrackBar();
            this.ConfigureButtonsGroup = new System.Windows.Forms.GroupBox();
            this.ConfigureFocuser = new System.Windows.Forms.Button();
            this.ConfigureRotator = new System.Windows.Forms.Button();
            this.Network = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.ConnectionSetupGroup.SuspendLayout();
            this.ConfigureButtonsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConnectionSetupGroup
            // 
            this.ConnectionSetupGroup.Controls.Add(this.NetworkEndpoint);
            this.ConnectionSetupGroup.Controls.Add(this.addressLabel);
            this.ConnectionSetupGroup.Controls.Add(this.Address);
            this.ConnectionSetupGroup.Controls.Add(this.portLabel);
            this.ConnectionSetupGroup.Controls.Add(this.Port);
            this.ConnectionSetupGroup.Controls.Add(this.SerialEndpoint);
            this.ConnectionSetupGroup.Controls.Add(this.SerialPortName);
            this.ConnectionSetupGroup.Location = new System.Drawing.Point(12, 12);
            this.ConnectionSetupGroup.Name = "ConnectionSetupGroup";
            this.ConnectionSetupGroup.Size = new System.Drawing.Size(360, 110);
            this.ConnectionSetupGroup.Text = "Hub Connection";
            // 
            // NetworkEndpoint
            // 
            this.NetworkEndpoint.Checked = true;
            this.NetworkEndpoint.Location = new System.Drawing.Point(10, 20);
            this.NetworkEndpoint.Name = "NetworkEndpoint";
            this.NetworkEndpoint.Size = new System.Drawing.Size(80, 20);
            this.NetworkEndpoint.Text = "Network";
            // 
            // addressLabel
            // 
            this.addressLabel.Location = new System.Drawing.Point(95, 22);
            this.addressLabel.Size = new System.Drawing.Size(50, 20);
            this.addressLabel.Text = "Address:";
            // 
            // Address
            // 
            this.Address.Location = new System.Drawing.Point(145, 20);
            this.Address.Name = "Address";
            this.Address.Size = new System.Drawing.Size(110, 20);
            // 
            // portLabel
            // 
            this.portLabel.Location = new System.Drawing.Point(262, 22);
            this.portLabel.Size = new System.Drawing.Size(30, 20);
            this.portLabel.Text = "Port:";
            // 
            // Port
            // 
            this.Port.Location = new System.Drawing.Point(295, 20);
            this.Port.Name = "Port";
            this.Port.Size = new System.Drawing.Size(55, 20);
            // 
            // SerialEndpoint
            // 
            this.SerialEndpoint.Location = new System.Drawing.Point(10, 60);
            this.SerialEndpoint.Name = "SerialEndpoint";
            this.SerialEndpoint.Size = new System.Drawing.Size(95, 20);
            this.SerialEndpoint.Text = "Serial port";
            // 
            // SerialPortName
            // 
            this.SerialPortName.Items.AddRange(SerialPort.GetPortNames());
            this.SerialPortName.Location = new System.Drawing.Point(145, 58);
            this.SerialPortName.Name = "SerialPortName";
            this.SerialPortName.Size = new System.Drawing.Size(110, 21);
            // 
            // Connect
            // 
            this.Connect.Location = new System.Drawing.Point(12, 132);
            this.Connect.Name = "Connect";
            this.Connect.Size = new System.Drawing.Size(90, 23);
            this.Connect.Text = "Connect";
            // 
            // Disconnect
            // 
            this.Disconnect.Enabled = false;
            this.Disconnect.Location = new System.Drawing.Point(108, 132);
            this.Disconnect.Name = "Disconnect";
            this.Disconnect.Size = new System.Drawing.Size(90, 23);
            this.Disconnect.Text = "Disconnect";
            // 
            // PowerLight
            // 
            this.PowerLight.Image = Properties.Resources.GreyLight;
            this.PowerLight.Location = new System.Drawing.Point(210, 135);
            this.PowerLight.Name = "PowerLight";
            this.PowerLight.Size = new System.Drawing.Size(16, 16);
            // 
            // ledLabel
            // 
            this.ledLabel.Location = new System.Drawing.Point(12, 172);
            this.ledLabel.Size = new System.Drawing.Size(90, 20);
            this.ledLabel.Text = "LED brightness:";
            // 
            // LedBrightness
            // 
            this.LedBrightness.Enabled = false;
            this.LedBrightness.Location = new System.Drawing.Point(108, 165);
            this.LedBrightness.Maximum = 100;
            this.LedBrightness.Name = "LedBrightness";
            this.LedBrightness.Size = new System.Drawing.Size(264, 45);
            this.LedBrightness.TickFrequency = 10;
            // 
            // ConfigureButtonsGroup
            // 
            this.ConfigureButtonsGroup.Controls.Add(this.ConfigureFocuser);
            this.ConfigureButtonsGroup.Controls.Add(this.ConfigureRotator);
            this.ConfigureButtonsGroup.Controls.Add(this.Network);
            this.ConfigureButtonsGroup.Enabled = false;
            this.ConfigureButtonsGroup.Location = new System.Drawing.Point(12, 215);
            this.ConfigureButtonsGroup.Name = "ConfigureButtonsGroup";
            this.ConfigureButtonsGroup.Size = new System.Drawing.Size(360, 55);
            this.ConfigureButtonsGroup.Text = "Configure";
            // 
            // ConfigureFocuser
            // 
            this.ConfigureFocuser.Location = new System.Drawing.Point(10, 20);
            this.ConfigureFocuser.Name = "ConfigureFocuser";
            this.ConfigureFocuser.Size = new System.Drawing.Size(110, 23);
            this.ConfigureFocuser.Text = "Focuser...";
            // 
            // ConfigureRotator
            // 
            this.ConfigureRotator.Location = new System.Drawing.Point(125, 20);
            this.ConfigureRotator.Name = "ConfigureRotator";
            this.ConfigureRotator.Size = new System.Drawing.Size(110, 23);
            this.ConfigureRotator.Text = "Rotator...";
            // 
            // Network
            // 
            this.Network.Location = new System.Drawing.Point(240, 20);
            this.Network.Name = "Network";
            this.Network.Size = new System.Drawing.Size(110, 23);
            this.Network.Text = "Network...";
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CloseButton.Location = new System.Drawing.Point(297, 280);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.Text = "Close";
            // 
            // SetupDialogForm
            // 
            this.AcceptButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(384, 315);
            this.Controls.Add(this.ConnectionSetupGroup);
            this.Controls.Add(this.Connect);
            this.Controls.Add(this.Disconnect);
            this.Controls.Add(this.PowerLight);
            this.Controls.Add(this.ledLabel);
            this.Controls.Add(this.LedBrightness);
            this.Controls.Add(this.ConfigureButtonsGroup);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SetupDialogForm";
            this.Text = "Gemini Setup";
            this.ConnectionSetupGroup.ResumeLayout(false);
            this.ConnectionSetupGroup.PerformLayout();
            this.ConfigureButtonsGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
