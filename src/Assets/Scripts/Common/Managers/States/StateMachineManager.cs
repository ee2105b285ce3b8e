/*
 * Keeps a stack of states: the top one is updated each frame, a state pushed over it freezes it,
 * and popping unfreezes the state beneath.
 */
using System.Collections.Generic;

namespace Common.Managers.States
{
    public class StartParameter { }

    public class State : UnityEngine.MonoBehaviour
    {
        public virtual void StartState(StartParameter parameter) { }
        public virtual void UpdateState() { }
        public virtual void FreezeState() { }
        public virtual void UnfreezeState() { }
    }

    public class StateMachineManager : Manager
    {
        private readonly Stack<State> states = new();

        public State currentState => states.Count > 0 ? states.Peek() : null;

        public void PushState<T>(StartParameter parameter) where T : State
        {
            // Takes the state component already in the scene instead of creating one, so each
            // state type must exist before it is pushed.
            var state = FindObjectOfType<T>();
            currentState?.FreezeState();
            states.Push(state);
            state.StartState(parameter);
        }

        public void PopState()
        {
            states.Pop();
            currentState?.UnfreezeState();
        }

        void Update() => currentState?.UpdateState();
    }
}
