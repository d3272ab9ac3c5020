namespace ASCOM.DalroTix.UI
{
    /// <summary>
    /// Shows the focuser configuration dialog, then returns to the connected state.
    /// </summary>
    class SetupDialogRotatorConfigurationState : SetupDialogState
    {
        public SetupDialogRotatorConfigurationState(SetupDialogController controller, SetupDialogForm view) : base(controller, view)
        {
        }

        public override string Name => "Configuring Rotator";

        public override void OnEnter()
        {
            base.OnEnter();
            new RotatorConfigurationController().ShowDialog();
            Controller.TransitionToState(new SetupDialogConnectedState(Controller, View));
        }
    }
}
