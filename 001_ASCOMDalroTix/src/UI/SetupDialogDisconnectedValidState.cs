/*
 * Acts as the disconnected state for a connection string that passes the controller's validity
 * check. Connect and the connection settings are enabled, and the configure buttons are not. Each
 * edit rebuilds the candidate string and drops to the invalid state if it fails validation. A
 * Connect request moves to Connected only when the controller then reports the hub connected.
 */
namespace ASCOM.DalroTix.UI
{
    class SetupDialogDisconnectedValidState : SetupDialogState
    {
        public SetupDialogDisconnectedValidState(SetupDialogController controller, SetupDialogForm view) : base(controller, view)
        {
        }

        public override void HandleConnectionStringChanged() {
            var connectionString = Controller.CreateCandidateConnectionString();
            // No save happens in this state's change handler; the controller saves the string
            // on Connect or close.
            if (!Controller.IsConnectionStringValid(connectionString))
            {
                Controller.TransitionToState(new SetupDialogDisconnectedInvalidState(Controller, View));
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();

            View.Connect.Enabled = true;
            View.ConnectionSetupGroup.Enabled = true;
            View.ConfigureButtonsGroup.Enabled = false;
        }

        public override void OnExit()
        {
            base.OnExit();

            View.Connect.Enabled = false;
        }

        public override void HandleConnectRequested() {
            base.HandleConnectRequested();
            Controller.ConnectToHub();

            // A failed connection attempt leaves the dialog here, with Connect still enabled for
            // another try.
            if (Controller.HubIsConnected) {
                Controller.TransitionToState(new SetupDialogConnectedState(Controller, View));
            }
        }

        public override string Name => "Disconnected Valid Endpoint";
    }
}
