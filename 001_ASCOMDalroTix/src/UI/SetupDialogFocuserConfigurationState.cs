namespace ASCOM.DalroTix.UI
{
    /// <summary>
    /// Shows the focuser configuration dialog, then returns to the connected state.
    /// </summary>
    class SetupDialogFocuserConfigurationState : SetupDialogState
    {
        public SetupDialogFocuserConfigurationState(SetupDialogController controller, SetupDialogForm view) : base(controller, view)
        {
        }

        public override string Name => "Configuring Focuser";

        public override void OnEnter()
        {
            base.OnEnter();
            new FocuserConfigurationController().ShowDialog();
            Controller.TransitionToState(new SetupDialogConnectedState(Controller, View));
        }
    }
}
