/*
 * Opens filled from the hub controller's cached WiFi IP settings. The address boxes can be edited
 * only while DHCP is off. On OK the form calls SetWiFiIPSettings only if something really changed.
 * A rejected value keeps the window open so it can be corrected.
 */
namespace ASCOM.DalroTix.UI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the WiFi module's IP settings, DHCP or a static address, mask and gateway, and sends
    /// the changes to the hub on OK.
    /// </summary>
    public class WiFiIPSetup : Form
    {
        internal CheckBox Dhcp;
        internal TextBox IPAddress;
        internal TextBox SubnetMask;
        internal TextBox Gateway;
        internal Button OK;
        internal Button Cancel;
        private Label ipAddressLabel;
        private Label subnetMaskLabel;
        private Label gatewayLabel;

        public WiFiIPSetup()
        {
            this.InitializeComponent();

            // The cached settings are used, so no request goes to the hub when the form opens.
            var settings = SharedResources.Gemini.HubController.CachedWiFiIPSettings;
            this.Dhcp.Checked = settings.CurrentDHCP;
            this.IPAddress.Text = settings.CurrentIPAddress;
            this.SubnetMask.Text = settings.CurrentSubnetMask;
            this.Gateway.Text = settings.CurrentGateway;
            this.ShowStaticFields();
        }

        /// <summary>
        /// This runs once at load and again on each CheckedChanged of Dhcp, so the boxes follow the
        /// check box.
        /// </summary>
        private void ShowStaticFields()
        {
            this.IPAddress.Enabled = this.SubnetMask.Enabled = this.Gateway.Enabled = !this.Dhcp.Checked;
        }

        /// <summary>
        /// OK has no DialogResult of its own, so the window closes only when this handler sets one.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            var settings = SharedResources.Gemini.HubController.CachedWiFiIPSettings;
            try
            {
                // Toggling DHCP always counts as a change. With DHCP left off, any address field
                // that differs counts. With DHCP left on, edits in the greyed boxes are ignored.
                // For example, DHCP on and unchanged sends nothing and simply closes.
                if (this.Dhcp.Checked != settings.CurrentDHCP || (!this.Dhcp.Checked
                    && (this.IPAddress.Text != settings.CurrentIPAddress || this.SubnetMask.Text != settings.CurrentSubnetMask || this.Gateway.Text != settings.CurrentGateway)))
                {
                    SharedResources.Gemini.HubController.SetWiFiIPSettings(this.Dhcp.Checked, this.IPAddress.Text, this.SubnetMask.Text, this.Gateway.Text);
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught here, and DialogResult is left unset so the
                // user stays in the form. Any other exception propagates.
                MessageBox.Show(ex.Message, "Invalid IP Settings");
            }
        }

        private void InitializeComponent()
        {
            this.Dhcp = new System.Windows.Forms.CheckBox();
            this.ipAddressLabel = new System.Windows.Forms.Label();
            this.IPAddress = new System.Windows.Forms.TextBox();
            this.subnetMaskLabel = new System.Windows.Forms.Label();
            this.SubnetMask = new System.Windows.Forms.TextBox();
            this.gatewayLabel = new System.Windows.Forms.Label();
            this.Gateway = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Dhcp
            // 
            this.Dhcp.Location = new System.Drawing.Point(12, 12);
            this.Dhcp.Name = "Dhcp";
            this.Dhcp.Size = new System.Drawing.Size(250, 20);
            this.Dhcp.Text = "Obtain an address by DHCP";
            this.Dhcp.CheckedChanged += (sender, e) => this.ShowStaticFields();
            // 
            // ipAddressLabel, IPAddress
            // 
            this.ipAddressLabel.Location = new System.Drawing.Point(12, 45);
            this.ipAddressLabel.Size = new System.Drawing.Size(90, 18);
            this.ipAddressLabel.Text = "IP address:";
            this.IPAddress.Location = new System.Drawing.Point(110, 42);
            this.IPAddress.Name = "IPAddress";
            this.IPAddress.Size = new System.Drawing.Size(150, 20);
            // 
            // subnetMaskLabel, SubnetMask
            // 
            this.subnetMaskLabel.Location = new System.Drawing.Point(12, 73);
            this.subnetMaskLabel.Size = new System.Drawing.Size(90, 18);
            this.subnetMaskLabel.Text = "Subnet mask:";
            this.SubnetMask.Location = new System.Drawing.Point(110, 70);
            this.SubnetMask.Name = "SubnetMask";
            this.SubnetMask.Size = new System.Drawing.Size(150, 20);
            // 
            // gatewayLabel, Gateway
            // 
            this.gatewayLabel.Location = new System.Drawing.Point(12, 101);
            this.gatewayLabel.Size = new System.Drawing.Size(90, 18);
            this.gatewayLabel.Text = "Gateway:";
            this.Gateway.Location = new System.Drawing.Point(110, 98);
            this.Gateway.Name = "Gateway";
            this.Gateway.Size = new System.Drawing.Size(150, 20);
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(104, 135);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.Text = "OK";
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(185, 135);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.Text = "Cancel";
            // 
            // WiFiIPSetup
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(274, 170);
            this.Controls.Add(this.Dhcp);
            this.Controls.Add(this.ipAddressLabel);
            this.Controls.Add(this.IPAddress);
            this.Controls.Add(this.subnetMaskLabel);
            this.Controls.Add(this.SubnetMask);
            this.Controls.Add(this.gatewayLabel);
            this.Controls.Add(this.Gateway);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WiFiIPSetup";
            this.Text = "WiFi IP Settings";
            this.ResumeLayout(false);
        }
    }
}
