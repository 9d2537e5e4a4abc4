// Stand-in for the Unity engine's legacy Animation: named clips of a length; it keeps the clip playing and its time.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AnimationClip : Object
    {
        public float length;
    }

    public partial class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();

        /// <summary>The clip playing, or null when stopped.</summary>
        public string playing { get; private set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            _clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip clip;
            return _clips.TryGetValue(name, out clip) ? clip : null;
        }

        public bool Play(string animation)
        {
            if (GetClip(animation) == null) return false;
            playing = animation;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Stop()
        {
            playing = null;
        }
    }
}
