// Stand-in for the Unity engine's Animator: keeps the current state's name and start time, and its normalized time
// advances with game time (each state's clip is a blank placeholder one second long). A cross-fade keeps the old
// state current until the fade is over, as the engine does. No poses are computed.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        internal string layer;
        internal float normalizedTimeValue;

        /// <summary>The time in loops of the state: 1.5 is half-way through its second play.</summary>
        public float normalizedTime
        {
            get { return normalizedTimeValue; }
        }

        /// <summary>True for the state's name alone or with its layer ("Base Layer.Idle").</summary>
        public bool IsName(string name)
        {
            return name == this.name || name == layer + "." + this.name;
        }
    }

    public partial class Animator : Behaviour
    {
        /// <summary>The length of every state's placeholder clip, in seconds.</summary>
        public const float StateLength = 1f;

        private string _state = "";
        private float _stateStart;
        private string _nextState;
        private float _nextStart;
        private float _fadeEnd;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Settle();
            return new AnimatorStateInfo
            {
                name = _state,
                layer = "Base Layer",
                normalizedTimeValue = (Time.time - _stateStart) / StateLength
            };
        }

        public void Play(string stateName)
        {
            Play(stateName, 0, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            _nextState = null;
            _state = stateName;
            _stateStart = Time.time - normalizedTime * StateLength;
        }

        /// <summary>Fades into the state; a fade to the state already playing is ignored.</summary>
        public void CrossFade(string stateName, float transitionDuration)
        {
            Settle();
            if (stateName == (_nextState ?? _state)) return;
            CrossFade(stateName, transitionDuration, 0, 0f);
        }

        /// <summary>Fades into the state, started at the given normalized time (also when it is the current one).</summary>
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
        {
            Settle();
            _nextState = stateName;
            _nextStart = Time.time - normalizedTime * StateLength;
            _fadeEnd = Time.time + transitionDuration * StateLength;
        }

        /// <summary>Leaves playback mode: the state machine runs on as it is.</summary>
        public void StopPlayback()
        {
            Settle();
        }

        /// <summary>The placeholder controller moves to the state named after the trigger.</summary>
        public void SetTrigger(string name)
        {
            CrossFade(name, 0.1f, 0, 0f);
        }

        private void Settle()
        {
            if (_nextState != null && Time.time >= _fadeEnd)
            {
                _state = _nextState;
                _stateStart = _nextStart;
                _nextState = null;
            }
        }
    }
}
