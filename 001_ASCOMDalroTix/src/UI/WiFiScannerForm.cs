/*
 * Asks the hub to scan for networks while the form is being built and lists each result by its
 * IndexedNetworkSSID. OK is enabled only while an entry is selected.
 */
namespace ASCOM.DalroTix.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// Asks the hub's WiFi module to scan and lists the networks it found; OK returns the one picked.
    /// </summary>
    public class WiFiScannerForm : Form
    {
        internal ListBox Networks;
        internal Button OK;
        internal Button Cancel;

        public WiFiScannerForm()
        {
            this.InitializeComponent();

            // The scan is synchronous, so constructing the form blocks until ScanWiFiNetworks
            // returns.
            foreach (var network in SharedResources.Gemini.HubController.ScanWiFiNetworks())
            {
                this.Networks.Items.Add(network);
            }
        }

        /// <summary>
        /// Null when nothing is selected, which OK being disabled rules out after an OK result.
        /// </summary>
        public WiFiScanResult SelectedNetwork => (WiFiScanResult)this.Networks.SelectedItem;

        private void InitializeComponent()
        {
            this.Networks = new System.Windows.Forms.ListBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Networks
            // 
            this.Networks.DisplayMember = "IndexedNetworkSSID";
            this.Networks.Location = new System.Drawing.Point(12, 12);
            this.Networks.Name = "Networks";
            this.Networks.Size = new System.Drawing.Size(260, 160);
            this.Networks.SelectedIndexChanged += (sender, e) => this.OK.Enabled = this.Networks.SelectedItem != null;
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Enabled = false;
            this.OK.Location = new System.Drawing.Point(116, 185);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.Text = "OK";
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(197, 185);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.Text = "Cancel";
            // 
            // WiFiScannerForm
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(284, 220);
            this.Controls.Add(this.Networks);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WiFiScannerForm";
            this.Text = "WiFi Networks";
            this.ResumeLayout(false);
        }
    }
}
