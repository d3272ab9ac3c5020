/*
 * The focuser configuration window's layout: a nickname, backlash and start-up options, a
 * temperature offset and a button for the compensation dialog. Checking backlash compensation
 * enables the step box, and OK first passes both number boxes through NumberBoxes.TakeTypedValues
 * so the closed dialog carries the typed values.
 */
namespace ASCOM.DalroTix.UI
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// The focuser configuration window; FocuserConfigurationController fills it and applies it.
    /// </summary>
    public class FocuserConfigurationForm : Form
    {
        /// <summary>
        /// Owns the ErrorProvider, so Dispose frees it with the form.
        /// </summary>
        private IContainer components;
        internal TextBox Nickname;
        internal ErrorProvider ErrorProvider;
        internal CheckBox BaclashCompensationEnabled;
        internal NumericUpDown BaclashCompensationSteps;
        internal CheckBox HomeOnStart;
        internal CheckBox TemperatureCompensationAtStart;
        /// <summary>
        /// Holds whole degrees from -50 to 50.
        /// </summary>
        internal NumericUpDown TemperatureOffset;
        internal Button TemperatureCompensation;
        internal Button OK;
        internal Button Cancel;
        private Label nicknameLabel;
        private Label backlashStepsLabel;
        private Label temperatureOffsetLabel;

        public FocuserConfigurationForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nicknameLabel = new System.Windows.Forms.Label();
            this.Nickname = new System.Windows.Forms.TextBox();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.BaclashCompensationEnabled = new System.Windows.Forms.CheckBox();
            this.backlashStepsLabel = new System.Windows.Forms.Label();
            this.BaclashCompensationSteps = new System.Windows.Forms.NumericUpDown();
            this.HomeOnStart = new System.Windows.Forms.CheckBox();
            this.TemperatureCompensationAtStart = new System.Windows.Forms.CheckBox();
            this.temperatureOffsetLabel = new System.Windows.Forms.Label();
            this.TemperatureOffset = new System.Windows.Forms.NumericUpDown();
            this.TemperatureCompensation = new System.Windows.Forms.Button();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nicknameLabel
            // 
            this.nicknameLabel.Location = new System.Drawing.Point(12, 15);
            this.nicknameLabel.Size = new System.Drawing.Size(120, 20);
            this.nicknameLabel.Text = "Nickname:";
            // 
            // Nickname
            // 
            this.Nickname.Location = new System.Drawing.Point(140, 12);
            this.Nickname.Name = "Nickname";
            this.Nickname.Size = new System.Drawing.Size(160, 20);
            // 
            // BaclashCompensationEnabled
            // 
            this.BaclashCompensationEnabled.Location = new System.Drawing.Point(12, 42);
            this.BaclashCompensationEnabled.Name = "BaclashCompensationEnabled";
            this.BaclashCompensationEnabled.Size = new System.Drawing.Size(250, 20);
            this.BaclashCompensationEnabled.Text = "Backlash compensation";
            this.BaclashCompensationEnabled.CheckedChanged += (sender, e) => this.BaclashCompensationSteps.Enabled = this.BaclashCompensationEnabled.Checked;
            // 
            // backlashStepsLabel
            // 
            this.backlashStepsLabel.Location = new System.Drawing.Point(12, 72);
            this.backlashStepsLabel.Size = new System.Drawing.Size(120, 20);
            this.backlashStepsLabel.Text = "Backlash steps:";
            // 
            // BaclashCompensationSteps
            // 
            this.BaclashCompensationSteps.Location = new System.Drawing.Point(140, 70);
            this.BaclashCompensationSteps.Name = "BaclashCompensationSteps";
            this.BaclashCompensationSteps.Size = new System.Drawing.Size(80, 20);
            // 
            // HomeOnStart
            // 
            this.HomeOnStart.Location = new System.Drawing.Point(12, 100);
            this.HomeOnStart.Name = "HomeOnStart";
            this.HomeOnStart.Size = new System.Drawing.Size(250, 20);
            this.HomeOnStart.Text = "Home on start";
            // 
            // TemperatureCompensationAtStart
            // 
            this.TemperatureCompensationAtStart.Location = new System.Drawing.Point(12, 126);
            this.TemperatureCompensationAtStart.Name = "TemperatureCompensationAtStart";
            this.TemperatureCompensationAtStart.Size = new System.Drawing.Size(250, 20);
            this.TemperatureCompensationAtStart.Text = "Temperature compensation on start";
            // 
            // temperatureOffsetLabel
            // 
            this.temperatureOffsetLabel.Location = new System.Drawing.Point(12, 156);
            this.temperatureOffsetLabel.Size = new System.Drawing.Size(120, 20);
            this.temperatureOffsetLabel.Text = "Temperature offset:";
            // 
            // TemperatureOffset
            // 
            this.TemperatureOffset.Location = new System.Drawing.Point(140, 154);
            this.TemperatureOffset.Maximum = new decimal(50);
            this.TemperatureOffset.Minimum = new decimal(-50);
            this.TemperatureOffset.Name = "TemperatureOffset";
            this.TemperatureOffset.Size = new System.Drawing.Size(80, 20);
            // 
            // TemperatureCompensation
            // 
            this.TemperatureCompensation.Location = new System.Drawing.Point(12, 188);
            this.TemperatureCompensation.Name = "TemperatureCompensation";
            this.TemperatureCompensation.Size = new System.Drawing.Size(200, 23);
            this.TemperatureCompensation.Text = "Temperature compensation...";
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(144, 225);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.Text = "OK";
            this.OK.Click += (sender, e) => NumberBoxes.TakeTypedValues(this.BaclashCompensationSteps, this.TemperatureOffset);
            // 
            // Cancel
            // 
            this.Cancel.CausesValidation = false;
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(225, 225);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.Text = "Cancel";
            // 
            // FocuserConfigurationForm
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(320, 260);
            this.Controls.Add(this.nicknameLabel);
            this.Controls.Add(this.Nickname);
            this.Controls.Add(this.BaclashCompensationEnabled);
            this.Controls.Add(this.backlashStepsLabel);
            this.Controls.Add(this.BaclashCompensationSteps);
            this.Controls.Add(this.HomeOnStart);
            this.Controls.Add(this.TemperatureCompensationAtStart);
            this.Controls.Add(this.temperatureOffsetLabel);
            this.Controls.Add(this.TemperatureOffset);
            this.Controls.Add(this.TemperatureCompensation);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FocuserConfigurationForm";
            this.Text = "Focuser Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
