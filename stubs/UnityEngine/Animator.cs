// Stand-in of Unity's engine: Animator playing one layer of a state machine that the host builds in code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<string> triggers = new List<string>();
        RuntimeAnimatorController controller;
        AnimatorStateDef state;
        float stateTime;
        int nextEvent, entries;
        bool announced;

        public float speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                controller = value;
                Restart();
            }
        }

        // Not Unity's: the current state's name, for the host to print.
        public string CurrentStateName => state == null ? null : state.name;

        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name))
            {
                triggers.Add(name);
            }
        }

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        // Only the one layer exists: layers other than 0 (or -1, any) are ignored.
        public void Play(string stateName, int layer = -1)
        {
            AnimatorStateDef target = layer == 0 || layer == -1 ? Find(stateName) : null;
            if (target != null)
            {
                Enter(target, false);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        internal override void OnEngineEnable() => Restart();

        AnimatorStateDef Find(string stateName)
        {
            AnimatorStateDef found = null;
            if (controller != null && stateName != null)
            {
                controller.states.TryGetValue(stateName, out found);
            }
            return found;
        }

        void Restart()
        {
            triggers.Clear();
            state = null;
            AnimatorStateDef start = Find(controller == null ? null : controller.DefaultState);
            if (start != null)
            {
                Enter(start, false);
            }
        }

        void Enter(AnimatorStateDef target, bool announce)
        {
            state = target;
            stateTime = 0;
            nextEvent = 0;
            entries++;
            announced = false;
            if (announce)
            {
                Announce();
            }
        }

        void Announce()
        {
            announced = true;
            foreach (StateMachineBehaviour behaviour in controller.Behaviours.ToArray())
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(state), 0);
            }
        }

        // One frame: announce a state entered by Play or enabling, take one trigger, advance the
        // state's time and send its due events, then move on to the next state at the clip's end.
        internal void Tick(float deltaTime)
        {
            if (state == null)
            {
                return;
            }
            if (!announced)
            {
                Announce();
            }
            while (triggers.Count > 0)
            {
                string target;
                AnimatorStateDef triggered = controller.triggers.TryGetValue(triggers[0], out target) ? Find(target) : null;
                triggers.RemoveAt(0);
                if (triggered != null)
                {
                    Enter(triggered, true);
                    break;
                }
            }
            AnimatorStateDef current = state;
            if (current == null)
            {
                return;
            }
            int entry = entries;
            stateTime += deltaTime * speed;
            while (on && entry == entries && nextEvent < current.events.Length && current.events[nextEvent].time <= stateTime)
            {
                string functionName = current.events[nextEvent++].functionName;
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour && !component.destroyed)
                    {
                        EngineHost.Send(component, functionName);
                    }
                }
            }
            AnimatorStateDef next = Find(current.next);
            if (on && entry == entries && stateTime >= current.length && next != null)
            {
                Enter(next, true);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly AnimatorStateDef state;

        internal AnimatorStateInfo(AnimatorStateDef state)
        {
            this.state = state;
        }

        public bool IsTag(string tag) => state != null && state.tag == tag;
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, AnimatorStateDef> states = new Dictionary<string, AnimatorStateDef>();
        internal readonly Dictionary<string, string> triggers = new Dictionary<string, string>();

        // Not Unity's (there the controller is an asset): the host builds the state machine with
        // DefaultState, AddState, AddTrigger and Behaviours.
        public string DefaultState;

        // OnStateEnter is called on these for every state entered.
        public List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();

        // The first state added becomes DefaultState if none is set. At the clip's end (length) the
        // animator moves to next, or stays at the end when next is null.
        public AnimatorStateDef AddState(string name, string tag, float length, string next = null, params AnimationEvent[] events)
        {
            AnimatorStateDef state = new AnimatorStateDef(name, tag, length, next, (events ?? new AnimationEvent[0]).OrderBy(e => e.time).ToArray());
            states[name] = state;
            if (DefaultState == null)
            {
                DefaultState = name;
            }
            return state;
        }

        // The trigger enters the state from any state.
        public void AddTrigger(string trigger, string state) => triggers[trigger] = state;
    }

    // Not Unity's: one state of a RuntimeAnimatorController built by the host.
    public class AnimatorStateDef
    {
        public readonly string name, tag, next;
        public readonly float length;
        public readonly AnimationEvent[] events;

        internal AnimatorStateDef(string name, string tag, float length, string next, AnimationEvent[] events)
        {
            this.name = name;
            this.tag = tag;
            this.length = length;
            this.next = next;
            this.events = events;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;

        public AnimationEvent(float time, string functionName)
        {
            this.time = time;
            this.functionName = functionName;
        }
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
