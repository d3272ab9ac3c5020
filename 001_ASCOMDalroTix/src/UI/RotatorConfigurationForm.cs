/*
 * Lays out the rotator window; checking backlash compensation enables the step box, and OK runs
 * NumberBoxes.TakeTypedValues on it before the dialog closes.
 */
namespace ASCOM.DalroTix.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// The rotator configuration window; RotatorConfigurationController fills it and applies it.
    /// </summary>
    public class RotatorConfigurationForm : Form
    {
        internal TextBox Nickname;
        internal CheckBox BacklashCompensationEnabled;
        /// <summary>
        /// Ranges from 0 to 2048 steps.
        /// </summary>
        internal NumericUpDown BacklashCompensationSteps;
        internal CheckBox Reverse;
        internal Button OK;
        internal Button Cancel;
        private Label nicknameLabel;
        private Label backlashStepsLabel;

        public RotatorConfigurationForm()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.nicknameLabel = new System.Windows.Forms.Label();
            this.Nickname = new System.Windows.Forms.TextBox();
            this.BacklashCompensationEnabled = new System.Windows.Forms.CheckBox();
            this.backlashStepsLabel = new System.Windows.Forms.Label();
            this.BacklashCompensationSteps = new System.Windows.Forms.NumericUpDown();
            this.Reverse = new System.Windows.Forms.CheckBox();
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
            // BacklashCompensationEnabled
            // 
            this.BacklashCompensationEnabled.Location = new System.Drawing.Point(12, 42);
            this.BacklashCompensationEnabled.Name = "BacklashCompensationEnabled";
            this.BacklashCompensationEnabled.Size = new System.Drawing.Size(250, 20);
            this.BacklashCompensationEnabled.Text = "Backlash compensation";
            this.BacklashCompensationEnabled.CheckedChanged += (sender, e) => this.BacklashCompensationSteps.Enabled = this.BacklashCompensationEnabled.Checked;
            // 
            // backlashStepsLabel
            // 
            this.backlashStepsLabel.Location = new System.Drawing.Point(12, 72);
            this.backlashStepsLabel.Size = new System.Drawing.Size(120, 20);
            this.backlashStepsLabel.Text = "Backlash steps:";
            // 
            // BacklashCompensationSteps
            // 
            this.BacklashCompensationSteps.Location = new System.Drawing.Point(140, 70);
            this.BacklashCompensationSteps.Maximum = new decimal(2048);
            this.BacklashCompensationSteps.Name = "BacklashCompensationSteps";
            this.BacklashCompensationSteps.Size = new System.Drawing.Size(80, 20);
            // 
            // Reverse
            // 
            this.Reverse.Location = new System.Drawing.Point(12, 100);
            this.Reverse.Name = "Reverse";
            this.Reverse.Size = new System.Drawing.Size(250, 20);
            this.Reverse.Text = "Reverse direction";
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(144, 135);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.Text = "OK";
            this.OK.Click += (sender, e) => NumberBoxes.TakeTypedValues(this.BacklashCompensationSteps);
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(225, 135);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.Text = "Cancel";
            // 
            // RotatorConfigurationForm
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(320, 170);
            this.Controls.Add(this.nicknameLabel);
            this.Controls.Add(this.Nickname);
            this.Controls.Add(this.BacklashCompensationEnabled);
            this.Controls.Add(this.backlashStepsLabel);
            this.Controls.Add(this.BacklashCompensationSteps);
            this.Controls.Add(this.Reverse);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RotatorConfigurationForm";
            this.Text = "Rotator Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
