// Stands in for the Unity engine's Animator: integer parameters, triggers, and a controller of
// named states with state behaviours and trigger transitions, which the host fills.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, StateMachineBehaviour> states = new Dictionary<string, StateMachineBehaviour>();
        readonly List<(string from, string to, string trigger)> transitions = new List<(string, string, string)>();

        /// <summary>Stand-in only: the controller's current state, the first one added at the start.</summary>
        public string CurrentState { get; private set; }

        public void SetInteger(string parameter, int value)
        {
            integers[parameter] = value;
        }

        public int GetInteger(string parameter)
        {
            return integers.TryGetValue(parameter, out var value) ? value : 0;
        }

        public void SetTrigger(string parameter)
        {
            triggers.Add(parameter);
        }

        /// <summary>Stand-in only: adds a state to the controller; the first one added is the entry.</summary>
        public void AddState(string state, StateMachineBehaviour behaviour = null)
        {
            states[state] = behaviour;
            CurrentState ??= state;
        }

        /// <summary>Stand-in only: a transition on a trigger; a null from is any state.</summary>
        public void AddTransition(string from, string to, string trigger)
        {
            transitions.Add((from, to, trigger));
        }

        /// <summary>
        /// One frame: the current state updates, then at most one transition whose trigger was
        /// already set is taken and consumes it; the new state enters, then the old one exits.
        /// </summary>
        internal void Step()
        {
            if (CurrentState == null)
                return;
            var waiting = triggers.ToList();
            states[CurrentState]?.OnStateUpdate(this, default, 0);
            var taken = transitions.FirstOrDefault(t =>
                (t.from == null || t.from == CurrentState) && waiting.Contains(t.trigger));
            if (taken.to == null)
                return;
            triggers.Remove(taken.trigger);
            var old = CurrentState;
            CurrentState = taken.to;
            states[taken.to]?.OnStateEnter(this, default, 0);
            states[old]?.OnStateExit(this, default, 0);
        }

        public override string ToString()
        {
            var state = CurrentState == null ? "" : " state " + CurrentState;
            return "Animator" + state + " State " + GetInteger("State");
        }
    }
}
