namespace MStateMachine
{
    /// <summary>
    /// Finite state machine for an owner of type T. Each update runs the global state (if any), then
    /// the current one. Init only sets the states; it does not call Enter.
    /// </summary>
    public class StateMachine<T>
    {
        private T owner;
        private State<T> currState;
        private State<T> preState;
        private State<T> globalState;

        public void Init(T owner)
        {
            Init(owner, null, null, null);
        }

        public void Init(T owner, State<T> currentState, State<T> previousState, State<T> globalState)
        {
            this.owner = owner;
            this.currState = currentState;
            this.preState = previousState;
            this.globalState = globalState;
        }

        public State<T> CurState
        {
            get { return currState; }
        }

        /// <summary>
        /// The state left by the last ChangeState (null when the machine was empty then).
        /// </summary>
        public State<T> PreState
        {
            get { return preState; }
        }

        public void Update()
        {
            if (globalState != null)
            {
                globalState.Execute(owner);
            }
            if (currState != null)
            {
                currState.Execute(owner);
            }
        }

        /// <summary>
        /// Exits the current state, keeps it as PreState and enters the new one. Null empties the
        /// machine: the current state exits and nothing is entered.
        /// </summary>
        public void ChangeState(State<T> newState)
        {
            preState = currState;
            if (currState != null)
            {
                currState.Exit(owner);
            }
            currState = newState;
            if (currState != null)
            {
                currState.Enter(owner);
            }
        }

        /// <summary>
        /// Offers the message to the current state, then to the global one; true once one of them
        /// handles it.
        /// </summary>
        public bool HandleMessage(Message msg)
        {
            if (currState != null && currState.OnMessage(owner, msg))
            {
                return true;
            }
            if (globalState != null && globalState.OnMessage(owner, msg))
            {
                return true;
            }
            return false;
        }
    }
}
