// Stand-in for the game engine's animator: parameters, and the states that an animator controller
// asset would hold (added by the host), each entered by a trigger or a bool and going on to the next
// state when its length has run. There is no animation, only the state machine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Motion : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string Name;

        public bool IsName(string name) => Name == name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        internal class State
        {
            public string Name;
            public string Parameter;
            public float Length;
            public string Next;
            public StateMachineBehaviour[] Behaviours;
        }

        [SerializeField] internal List<State> States = new List<State>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private State _current;
        private float _stateTime;

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) => _triggers.Add(name);
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var value) && value is bool flag && flag;
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;

        /// <summary>
        /// layerIndex is ignored because this stub has one state machine, while Unity reports the
        /// state of the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { Name = _current?.Name };

        internal void Tick()
        {
            if (speed == 0f || States.Count == 0)
                return;
            if (_current == null)
            {
                Enter(States[0]);
                return;
            }
            // Unlike Unity's transition conditions, only a trigger or a true bool matching a
            // state's Parameter enters it, first match in list order; integer and float parameters
            // are stored but never tested.
            var next = States.FirstOrDefault(s => s.Parameter != null && (_triggers.Contains(s.Parameter) || (s != _current && GetBool(s.Parameter))));
            if (next != null)
            {
                _triggers.Remove(next.Parameter);
                Enter(next);
                return;
            }
            _stateTime += Time.deltaTime * speed;
            if (_current.Next != null && _stateTime >= _current.Length)
                Enter(States.First(s => s.Name == _current.Next));
        }

        private void Enter(State state)
        {
            var previous = _current;
            _current = state;
            _stateTime = 0f;
            foreach (var behaviour in previous?.Behaviours ?? Array.Empty<StateMachineBehaviour>())
            {
                if (gameObject.activeInHierarchy)
                    behaviour.OnStateExit(this, new AnimatorStateInfo { Name = previous.Name }, 0);
            }
            foreach (var behaviour in state.Behaviours ?? Array.Empty<StateMachineBehaviour>())
            {
                if (gameObject.activeInHierarchy)
                    behaviour.OnStateEnter(this, new AnimatorStateInfo { Name = state.Name }, 0);
            }
        }
    }
}
