/*
 * Pause state that only stores its start options. The cast accepts a PauseStateStartParameter or
 * null, and any other type throws.
 */
using Common.Managers.States;

namespace States
{
    public class PauseStateStartParameter : StartParameter
    {
        public bool canSave, allowTimeChange, allowMoveModeChange;
        public string categoryToOpen;
    }

    public class PauseState : State
    {
        public PauseStateStartParameter parameter;

        public override void StartState(StartParameter parameter) => this.parameter = (PauseStateStartParameter)parameter;
    }
}
