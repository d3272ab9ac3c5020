/*
 * Acts as the setup dialog's Connected state. On entry it locks the connection settings and
 * enables Disconnect, the configure buttons and LED brightness. It then shows the red power light
 * and has the controller bind the hub controller settings. On exit it disables those controls
 * again and shows the grey light. A disconnect request leaves this state only if the controller
 * then reports the hub disconnected. Rotator or focuser requests hand over to their configuration
 * states.
 */
namespace ASCOM.DalroTix.UI {
    class SetupDialogConnectedState : SetupDialogState {

        public SetupDialogConnectedState(SetupDialogController controller, SetupDialogForm view) : base(controller, view)
        {
        }

        public override string Name => "Connected";

        public override void OnEnter() {
            base.OnEnter();

            View.Connect.Enabled = false;
            View.Disconnect.Enabled = true;
            View.ConnectionSetupGroup.Enabled = false;
            View.ConfigureButtonsGroup.Enabled = true;
            View.LedBrightness.Enabled = true;

            View.PowerLight.Image = Properties.Resources.RedLight;

            Controller.DataBindHubControllerSettings();
        }

        public override void HandleLedBrightnessChange() {
            base.HandleLedBrightnessChange();
            // Each brightness change goes to the shared hub object at once, with the slider's
            // current value.
            SharedResources.Gemini.SetLedBrightness(View.LedBrightness.Value);
        }

        public override void OnExit() {
            base.OnExit();

            View.Disconnect.Enabled = false;
            View.ConfigureButtonsGroup.Enabled = false;
            View.LedBrightness.Enabled = false;

            View.PowerLight.Image = Properties.Resources.GreyLight;
        }

        public override void HandleDisconnectRequested() {
            base.HandleDisconnectRequested();
            Controller.DisconnectFromHub();

            // If the disconnect fails, the dialog stays Connected with all its controls unchanged.
            if (!Controller.HubIsConnected) {
                Controller.TransitionToState(new SetupDialogDisconnectedValidState(Controller, View));
            }
        }

        public override void HandleConfigureRotatorRequested() {
            base.HandleConfigureRotatorRequested();
            Controller.TransitionToState(new SetupDialogRotatorConfigurationState(Controller, View));
        }

        public override void HandleConfigureFocuserRequested() {
            base.HandleConfigureFocuserRequested();
            Controller.TransitionToState(new SetupDialogFocuserConfigurationState(Controller, View));
        }
    }
}
