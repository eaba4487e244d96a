/*
 * Tracks game state names on a stack: PushState adds one on top, PopAllState empties it, and the
 * current state is the name pushed last.
 */
using System.Collections.Generic;

namespace Assets.Core
{
    /// <summary>
    /// The stack of game states by name; the top one is the current state.
    /// </summary>
    public class StateManager
    {
        private static StateManager _instance;
        private Stack<string> _states = new Stack<string>();

        public static StateManager Instance
        {
            get { return _instance ?? (_instance = new StateManager()); }
        }

        public class State
        {
            public string Name;

            public bool IsState(string name)
            {
                return Name == name;
            }
        }

        public State CurrentState()
        {
            // Each call wraps the top name in a new State, and an empty stack gives null.
            return _states.Count > 0 ? new State { Name = _states.Peek() } : null;
        }

        public string CurrentStateName
        {
            get { return _states.Count > 0 ? _states.Peek() : null; }
        }

        public void PushState(string name)
        {
            // The same name may be pushed more than once.
            _states.Push(name);
        }

        public void PopAllState()
        {
            _states.Clear();
        }
    }
}
