/*
 * Reads the focuser's current coefficients, selected mode and enabled flag once, fills a
 * TemperatureCompensationForm from them and shows it modally. On OK each field is compared with
 * that first reading and only the differences go to the focuser through SafeCommand. Mode names
 * never reach the device: they are read from and written to the application settings under "Name"
 * plus the mode letter. The form is disposed however the dialog ends.
 */
namespace ASCOM.DalroTix.UI.TemperatureCompensation
{
    using global::DalroTix;

    /// <summary>
    /// Edits the focuser's temperature compensation: each mode's coefficient (on the device) and
    /// name (in the settings, where the SetTempCoeffName action keeps them), the selected mode and
    /// on or off. Only the values the user changed are sent.
    /// </summary>
    internal class TemperatureCompensationConfigurationController : ConfigurationControllerBase
    {
        /// <summary>
        /// Index i pairs Modes[i] with view.Coefficients[i], view.ModeNames[i] and
        /// TemperatureCoefficients[i], so the letters must stay in the same order as the form's
        /// rows.
        /// </summary>
        private const string Modes = "ABCDE";

        private readonly Focuser focuser;
        private readonly TemperatureCompensationForm view;
        /// <summary>
        /// This snapshot and the two below are what SetTemperatureCompensationFromView compares
        /// against, so a change made on the device while the dialog is open is not noticed.
        /// </summary>
        private readonly FocuserConfiguration initialConfiguration;
        private readonly char initialMode;
        private readonly bool initialEnabled;

        public TemperatureCompensationConfigurationController()
        {
            focuser = SharedResources.FocuserController;
            view = new TemperatureCompensationForm();

            initialConfiguration = focuser.CurrentConfiguration;
            initialMode = focuser.TemperatureCompensationMode;
            initialEnabled = focuser.TemperatureCompensationEnabled;

            for (var i = 0; i < Modes.Length; i++)
            {
                view.Coefficients[i].Value = initialConfiguration.TemperatureCoefficients[i];
                view.ModeNames[i].Text = ModeName(Modes[i]);
            }
            view.Mode.SelectedItem = initialMode.ToString();
            view.CompensationEnabled.Checked = initialEnabled;
        }

        /// <summary>
        /// Mode 'C' reads Settings.Default["NameC"]; the cast throws if that setting is not a
        /// string.
        /// </summary>
        private static string ModeName(char mode) => (string)Properties.Settings.Default["Name" + mode];

        internal void ShowDialog()
        {
            try
            {
                // Cancel or closing the window returns something other than OK, so neither the
                // device nor the settings are touched.
                if (view.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetTemperatureCompensationFromView();
                }
            }
            finally
            {
                view.Dispose();
            }
        }

        private void SetTemperatureCompensationFromView()
        {
            for (var i = 0; i < Modes.Length; i++)
            {
                var mode = Modes[i];
                var coefficient = (int)view.Coefficients[i].Value;
                if (coefficient != initialConfiguration.TemperatureCoefficients[i])
                {
                    // mode and coefficient are declared inside the loop body, so each lambda
                    // captures the values of its own row.
                    SafeCommand(() => focuser.SetTemperatureCompensationCoefficient(mode, coefficient), "Set coefficient " + mode);
                }
                // The stored name is read again here rather than taken from the snapshot, and a
                // changed row saves the settings straight away.
                if (view.ModeNames[i].Text != ModeName(mode))
                {
                    Properties.Settings.Default["Name" + mode] = view.ModeNames[i].Text;
                    Properties.Settings.Default.Save();
                }
            }

            // The combo box holds only the one-letter items "A" to "E", so the first character of
            // the selected item is the mode letter; "B" gives 'B'.
            var selectedMode = ((string)view.Mode.SelectedItem)[0];
            if (selectedMode != initialMode)
            {
                SafeCommand(() => focuser.SetTemperatureCompensationMode(selectedMode), "Set Temperature Compensation Mode");
            }
            // This runs after any mode change has been sent, and the new state is read from the
            // check box at send time.
            if (view.CompensationEnabled.Checked != initialEnabled)
            {
                SafeCommand(() => focuser.EnableTemperatureCompensation(view.CompensationEnabled.Checked), "Enable Temperature Compensation");
            }
        }
    }
}
