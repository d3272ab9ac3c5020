namespace ASCOM.DalroTix.UI
{
    /// <summary>
    /// Dialog state while disconnected with an endpoint that fails validation; Connect stays off
    /// until the address is valid.
    /// </summary>
    class SetupDialogDisconnectedInvalidState : SetupDialogState
    {
        public SetupDialogDisconnectedInvalidState(SetupDialogController controller, SetupDialogForm view) : base(controller, view)
        {
        }

        public override void HandleConnectionStringChanged() {
            var connectionString = Controller.CreateCandidateConnectionString();
            if (Controller.IsConnectionStringValid(connectionString))
            {
                // Only a valid connection string is saved, so an invalid candidate never
                // overwrites the stored one; the controller saves it on Connect or close, once
                // it is typed whole.
                Controller.TransitionToState(new SetupDialogDisconnectedValidState(Controller, View));
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();

            View.Connect.Enabled = false;
            View.ConnectionSetupGroup.Enabled = true;
            View.ConfigureButtonsGroup.Enabled = false;
        }

        public override void OnExit()
        {
            base.OnExit();
            // Leaving the invalid state disables the setup group, and the next state's OnEnter
            // re-enables it as needed.
            View.ConnectionSetupGroup.Enabled = false;
        }

        public override string Name => "Disconnected Invalid Endpoint";
    }
}
