/*
 * Opens the rotator configuration window filled from SharedResources.RotatorController, and on OK
 * compares each field with the value read when the controller was built, sending a separate
 * command for each field that changed.
 */
namespace ASCOM.DalroTix.UI
{
    using global::DalroTix;

    /// <summary>
    /// Edits the rotator's settings, sending to the device only the values the user changed.
    /// </summary>
    internal class RotatorConfigurationController : ConfigurationControllerBase
    {
        private readonly Rotator rotator;
        private readonly RotatorConfigurationForm view;
        private readonly string initialNickname;
        private readonly bool initialBacklashEnabled;
        private readonly int initialBacklashSteps;
        private readonly bool initialReverse;

        public RotatorConfigurationController()
        {
            rotator = SharedResources.RotatorController;
            view = new RotatorConfigurationForm();

            // These snapshots are what the view is compared against after OK, so edits are
            // measured from the opening values, not from whatever the device holds later.
            initialNickname = rotator.Nickname;
            initialBacklashEnabled = rotator.BacklashCompensationEnabled;
            initialBacklashSteps = rotator.BacklashCompensationSteps;
            initialReverse = rotator.DirectionReversed;

            view.Nickname.Text = initialNickname;
            view.BacklashCompensationEnabled.Checked = initialBacklashEnabled;
            // Value throws ArgumentOutOfRangeException if the rotator reports a count outside the
            // box's range of 0 to 2048.
            view.BacklashCompensationSteps.Value = initialBacklashSteps;
            // Set directly because assigning Checked the value it already has raises no
            // CheckedChanged, so the form's handler would leave the step box enabled.
            view.BacklashCompensationSteps.Enabled = initialBacklashEnabled;
            view.Reverse.Checked = initialReverse;
        }

        internal void ShowDialog()
        {
            try
            {
                if (view.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetRotatorConfigurationFromView();
                }
            }
            finally
            {
                // Disposed even when applying the settings throws, so each controller shows its
                // window only once.
                view.Dispose();
            }
        }

        /// <summary>
        /// Runs in field order; an unchanged field sends nothing, so pressing OK without edits
        /// leaves the device untouched.
        /// </summary>
        private void SetRotatorConfigurationFromView()
        {
            if (view.Nickname.Text != initialNickname)
            {
                SafeCommand(() => rotator.SetNickname(view.Nickname.Text), "Set Nickname");
            }
            if (view.BacklashCompensationEnabled.Checked != initialBacklashEnabled)
            {
                SafeCommand(() => rotator.SetBacklashCompensationMode(view.BacklashCompensationEnabled.Checked), "Enable backlash compensation");
            }
            if (view.BacklashCompensationSteps.Value != initialBacklashSteps)
            {
                SafeCommand(() => rotator.SetBacklashCompensationSteps((int)view.BacklashCompensationSteps.Value), "Set Backlash Amount");
            }
            if (view.Reverse.Checked != initialReverse)
            {
                SafeCommand(() => rotator.SetDirectionReversed(view.Reverse.Checked), "Set Reverse");
            }
        }
    }
}
