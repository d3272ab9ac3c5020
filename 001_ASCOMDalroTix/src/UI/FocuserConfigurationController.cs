/*
 * Runs the focuser configuration dialog. The constructor loads the focuser's current configuration
 * into the form and wires nickname validation and the temperature compensation button. ShowDialog
 * shows the form and, only on OK, sends each setting that differs from that snapshot to the
 * focuser. Each device write goes through SafeCommand, so one failing setting shows a message and
 * the remaining settings are still attempted. The temperature offset is kept in application
 * settings rather than on the focuser.
 */
namespace ASCOM.DalroTix.UI
{
    using global::DalroTix;
    using Optec;
    using System;

    internal class FocuserConfigurationController : ConfigurationControllerBase
    {
        /// <summary>
        /// ValidateNickname accepts 1 to 32 characters; a 33-character nickname is rejected.
        /// </summary>
        private const int NicknameMaximumLength = 32;
        /// <summary>
        /// Applied as the steps control's Maximum before its value is assigned, so a stored value
        /// up to 2048 can load.
        /// </summary>
        private const int MaximumBacklashSteps = 2048;

        private readonly Focuser focuser;
        private readonly FocuserConfigurationForm view;

        /// <summary>
        /// Snapshot taken while filling the form; SetFocuserConfigurationFromView compares against
        /// it so only changed settings are written to the focuser.
        /// </summary>
        private FocuserConfiguration initialConfiguration;

        public FocuserConfigurationController()
        {
            focuser = SharedResources.FocuserController;
            view = new FocuserConfigurationForm();

            SetInitialControlStates();
            SubscribeToViewEvents();
        }

        internal void ShowDialog()
        {
            try
            {
                var result = this.view.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    this.SetFocuserConfigurationFromView();
                }
            }
            finally
            {
                // The form is disposed whether the dialog returns OK, is cancelled or throws, so a
                // controller instance can show its dialog only once.
                view.Dispose();
            }
        }

        private void SubscribeToViewEvents()
        {
            view.Nickname.Validating += ValidateNickname;
            view.TemperatureCompensation.Click += this.TemperatureCompensation_Click;
        }

        private void TemperatureCompensation_Click(object sender, EventArgs e)
        {
            var instance = new ASCOM.DalroTix.UI.TemperatureCompensation.TemperatureCompensationConfigurationController();
            instance.ShowDialog();
        }

        private void ValidateNickname(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancel starts true and is cleared only after both checks pass, so focus stays on the
            // nickname box while it is empty or too long.
            e.Cancel = true;

            var nickname = view.Nickname.Text;
            if (string.IsNullOrEmpty(nickname))
            {
                view.ErrorProvider.SetError(view.Nickname, "The nickname must not be empty.");
                return;
            }
            if (nickname.Length > NicknameMaximumLength)
            {
                var message = string.Format("The nickname can be at most {0} characters.", NicknameMaximumLength);
                view.ErrorProvider.SetError(view.Nickname, message);
                return;
            }

            view.ErrorProvider.SetError(view.Nickname, null);
            e.Cancel = false;
        }

        private void SetInitialControlStates()
        {
            var initial = this.focuser.CurrentConfiguration;

            this.view.BaclashCompensationEnabled.Checked = initial.BacklashCompensationEnabled;

            this.view.BaclashCompensationSteps.Maximum = MaximumBacklashSteps;
            // A value outside the control's Minimum to Maximum range throws; it is only logged,
            // the control keeps its previous value and the dialog still opens.
            try
            {
                this.view.BaclashCompensationSteps.Value = initial.BacklashCompensationSteps;
            }
            catch(Exception ex)
            {
                EventLogger.LogMessage(ex);
            }
            // The steps box is enabled or disabled from the loaded compensation flag.
            this.view.BaclashCompensationSteps.Enabled = initial.BacklashCompensationEnabled;
            this.view.HomeOnStart.Checked = initial.HomeAtStartup;
            this.view.TemperatureCompensationAtStart.Checked = initial.TemperatureCompensationEnabledAtStartup;
            this.view.Nickname.Text = initial.Nickname;
            this.view.TemperatureOffset.Value = Properties.Settings.Default.TemperatureOffset;

            this.initialConfiguration = initial;
        }

        private void SetFocuserConfigurationFromView()
        {
            if (view.BaclashCompensationEnabled.Checked != this.initialConfiguration.BacklashCompensationEnabled)
            {
                SafeCommand(
                    () => { this.focuser.SetBacklashCompensationMode(view.BaclashCompensationEnabled.Checked); },
                    "Enable backlash compensation");
            }
            // If the stored steps value failed to load, the control differs from the snapshot and
            // its displayed value is written on OK.
            if (view.BaclashCompensationSteps.Value != this.initialConfiguration.BacklashCompensationSteps)
            {
                SafeCommand(
                    () => { this.focuser.SetBacklashCompensationSteps(((int)view.BaclashCompensationSteps.Value)); },
                    "Set Backlash Amount");
            }
            if (this.initialConfiguration.Nickname != this.view.Nickname.Text)
            {
                SafeCommand(() => { this.focuser.SetNickname(view.Nickname.Text); }, "Set Nickname");
            }
            if (this.initialConfiguration.HomeAtStartup != this.view.HomeOnStart.Checked)
            {
                SafeCommand(() => { this.focuser.SetHomeAtStart(view.HomeOnStart.Checked); }, "Set Home on Start-up");
            }
            if (this.initialConfiguration.TemperatureCompensationEnabledAtStartup != this.view.TemperatureCompensationAtStart.Checked)
            {
                SafeCommand(
                    () =>
                        {
                            this.focuser.SetTemperatureCompensationModeAtStartup(
                                this.view.TemperatureCompensationAtStart.Checked);
                        },
                    "Set Temperature Compensation on Start-up");
            }

            // Convert.ToInt32 rounds a fractional decimal to the nearest even integer, so 2.5 is
            // saved as 2; the setting is persisted immediately with Save.
            if (Properties.Settings.Default.TemperatureOffset != view.TemperatureOffset.Value)
            {
                Properties.Settings.Default.TemperatureOffset = Convert.ToInt32(view.TemperatureOffset.Value);
                Properties.Settings.Default.Save();
            }
        }
    }
}
