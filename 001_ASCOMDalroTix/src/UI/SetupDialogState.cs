/*
 * Base for the setup dialog's states: each one keeps the controller and form it was built with,
 * and a subclass overrides only the handlers and hooks it reacts to, so any other event is ignored
 * in that state.
 */
namespace ASCOM.DalroTix.UI
{
    /// <summary>
    /// A state of the setup dialog. Each handler does nothing unless the state overrides it.
    /// </summary>
    internal abstract class SetupDialogState
    {
        protected SetupDialogState(SetupDialogController controller, SetupDialogForm view)
        {
            Controller = controller;
            View = view;
        }

        public SetupDialogController Controller { get; }

        public SetupDialogForm View { get; }

        public abstract string Name { get; }

        /// <summary>
        /// OnEnter may itself call Controller.TransitionToState, as the rotator configuration state
        /// does once its dialog closes.
        /// </summary>
        public virtual void OnEnter() { }

        public virtual void OnExit() { }

        public virtual void HandleConnectionStringChanged() { }

        public virtual void HandleConnectRequested() { }

        public virtual void HandleDisconnectRequested() { }

        public virtual void HandleLedBrightnessChange() { }

        public virtual void HandleConfigureFocuserRequested() { }

        public virtual void HandleConfigureRotatorRequested() { }
    }
}
