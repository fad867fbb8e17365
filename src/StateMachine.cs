using System;
using System.Collections.Generic;

namespace Basic.StateMachine
{
    /// <summary>
    /// A state machine over the values of an enum. The allowed moves are declared per state:
    /// machine[from].To(a).To(b) allows from -> a and from -> b. The machine then moves only along
    /// declared moves, through the current state's TransTo.
    /// </summary>
    public class StateMachine<T> : IDisposable where T : struct, Enum
    {
        public delegate void StateChanged(T fromState, T toState);

        /// <summary>
        /// Raised after each move, including a declared move from a state to itself.
        /// </summary>
        public event StateChanged OnStateChanged;

        private Dictionary<T, StatePrimitive<T>> mStates = new Dictionary<T, StatePrimitive<T>>();

        /// <summary>
        /// The state the machine is in; null once disposed.
        /// </summary>
        public StatePrimitive<T> CurrentStatePrimitive { get; private set; }

        private StateMachine()
        {
        }

        /// <summary>
        /// One state per value of T, no moves declared yet, starting in initialState.
        /// </summary>
        public static StateMachine<T> CreateStateMachineFromEnum(T initialState)
        {
            StateMachine<T> machine = new StateMachine<T>();
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                machine.mStates[value] = new StatePrimitive<T>(machine, value);
            }
            machine.CurrentStatePrimitive = machine.mStates[initialState];
            return machine;
        }

        public StatePrimitive<T> this[T state]
        {
            get { return mStates[state]; }
        }

        internal void MoveTo(T toState)
        {
            T fromState = CurrentStatePrimitive.State;
            CurrentStatePrimitive = mStates[toState];
            if (OnStateChanged != null)
            {
                OnStateChanged(fromState, toState);
            }
        }

        /// <summary>
        /// Drops the handlers, the states and their moves; the machine is unusable afterwards.
        /// </summary>
        public void Dispose()
        {
            OnStateChanged = null;
            mStates.Clear();
            CurrentStatePrimitive = null;
        }
    }

    /// <summary>
    /// One state of a StateMachine with the states it may move to.
    /// </summary>
    public class StatePrimitive<T> where T : struct, Enum
    {
        private StateMachine<T> mMachine;
        private HashSet<T> mNextStates = new HashSet<T>();

        public T State { get; private set; }

        internal StatePrimitive(StateMachine<T> machine, T state)
        {
            mMachine = machine;
            State = state;
        }

        /// <summary>
        /// Allows the move from this state to toState; declaring a move twice changes nothing.
        /// Returns this state, so declarations chain.
        /// </summary>
        public StatePrimitive<T> To(T toState)
        {
            mNextStates.Add(toState);
            return this;
        }

        public bool Can(T toState)
        {
            return mNextStates.Contains(toState);
        }

        /// <summary>
        /// Moves the machine to toState and raises OnStateChanged; an undeclared move does nothing.
        /// </summary>
        public void TransTo(T toState)
        {
            if (Can(toState))
            {
                mMachine.MoveTo(toState);
            }
        }
    }
}
