/*
 * Builds the temperature compensation dialog in code. The rows come from one loop, so
 * ModeNames[i], Coefficients[i] and the i-th Mode item all belong to the letter 'A' + i. Each
 * coefficient takes a whole number from -999 to 999. The OK Click handler calls
 * NumberBoxes.TakeTypedValues on the coefficients before ShowDialog returns OK.
 */
namespace ASCOM.DalroTix.UI.TemperatureCompensation
{
    using System.Windows.Forms;

    /// <summary>
    /// The temperature compensation window: a name and a coefficient for each mode A to E, the
    /// selected mode, and compensation on or off.
    /// </summary>
    public class TemperatureCompensationForm : Form
    {
        internal TextBox[] ModeNames;
        internal NumericUpDown[] Coefficients;
        internal ComboBox Mode;
        internal CheckBox CompensationEnabled;
        internal Button OK;
        internal Button Cancel;
        private Label nameHeader;
        private Label coefficientHeader;
        private Label modeLabel;

        public TemperatureCompensationForm()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.nameHeader = new System.Windows.Forms.Label();
            this.coefficientHeader = new System.Windows.Forms.Label();
            this.ModeNames = new System.Windows.Forms.TextBox[5];
            this.Coefficients = new System.Windows.Forms.NumericUpDown[5];
            this.modeLabel = new System.Windows.Forms.Label();
            this.Mode = new System.Windows.Forms.ComboBox();
            this.CompensationEnabled = new System.Windows.Forms.CheckBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameHeader, coefficientHeader
            // 
            this.nameHeader.Location = new System.Drawing.Point(40, 10);
            this.nameHeader.Size = new System.Drawing.Size(150, 18);
            this.nameHeader.Text = "Mode name";
            this.coefficientHeader.Location = new System.Drawing.Point(200, 10);
            this.coefficientHeader.Size = new System.Drawing.Size(100, 18);
            this.coefficientHeader.Text = "Coefficient";
            this.Controls.Add(this.nameHeader);
            this.Controls.Add(this.coefficientHeader);
            // 
            // one row per mode: its letter, ModeNames[i] and Coefficients[i]
            // 
            for (var i = 0; i < 5; i++)
            {
                var letter = ((char)('A' + i)).ToString();
                var top = 32 + (i * 28);
                this.Controls.Add(new System.Windows.Forms.Label { Location = new System.Drawing.Point(12, top + 3), Size = new System.Drawing.Size(25, 18), Text = letter + ":" });
                this.ModeNames[i] = new System.Windows.Forms.TextBox { Location = new System.Drawing.Point(40, top), Name = "ModeName" + letter, Size = new System.Drawing.Size(150, 20) };
                this.Coefficients[i] = new System.Windows.Forms.NumericUpDown { Location = new System.Drawing.Point(200, top), Maximum = 999, Minimum = -999, Name = "Coefficient" + letter, Size = new System.Drawing.Size(80, 20) };
                this.Controls.Add(this.ModeNames[i]);
                this.Controls.Add(this.Coefficients[i]);
                this.Mode.Items.Add(letter);
            }
            // 
            // modeLabel
            // 
            this.modeLabel.Location = new System.Drawing.Point(12, 178);
            this.modeLabel.Size = new System.Drawing.Size(100, 18);
            this.modeLabel.Text = "Selected mode:";
            // 
            // Mode
            // 
            this.Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Mode.Location = new System.Drawing.Point(120, 175);
            this.Mode.Name = "Mode";
            this.Mode.Size = new System.Drawing.Size(60, 21);
            // 
            // CompensationEnabled
            // 
            this.CompensationEnabled.Location = new System.Drawing.Point(12, 205);
            this.CompensationEnabled.Name = "CompensationEnabled";
            this.CompensationEnabled.Size = new System.Drawing.Size(250, 20);
            this.CompensationEnabled.Text = "Temperature compensation on";
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(124, 240);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.Text = "OK";
            this.OK.Click += (sender, e) => NumberBoxes.TakeTypedValues(this.Coefficients);
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(205, 240);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.Text = "Cancel";
            // 
            // TemperatureCompensationForm
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(300, 275);
            this.Controls.Add(this.modeLabel);
            this.Controls.Add(this.Mode);
            this.Controls.Add(this.CompensationEnabled);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TemperatureCompensationForm";
            this.Text = "Temperature Compensation";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
