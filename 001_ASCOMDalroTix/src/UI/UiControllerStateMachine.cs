namespace ASCOM.DalroTix.UI
{
    /// <summary>
    /// Keeps a window controller's current state; a transition runs the old state's OnExit, then
    /// the new state's OnEnter.
    /// </summary>
    internal class UiControllerStateMachine
    {
        internal SetupDialogState CurrentState { get; private set; }

        public void TransitionToState(SetupDialogState state)
        {
            CurrentState?.OnExit();
            CurrentState = state;
            state.OnEnter();
        }
    }
}
