// Stand-in for the Unity engine's audio: AudioClip (length from the clip's data) and AudioSource (clip, play state
// and play position advancing with game time). No sound is decoded or mixed.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public partial class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>The length in seconds.</summary>
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public partial class AudioSource : Behaviour
    {
        private float _startedAt;
        private float _pausedAt = -1f;
        private bool _playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }

        /// <summary>The clip last given to PlayOneShot.</summary>
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying
        {
            get { return _playing && _pausedAt < 0 && clip != null && (loop || Elapsed < clip.length); }
        }

        private float Elapsed
        {
            get { return ((_pausedAt >= 0 ? _pausedAt : Time.time) - _startedAt) * pitch; }
        }

        /// <summary>The play position in seconds: it advances with game time while playing and wraps when looping.</summary>
        public float time
        {
            get
            {
                if (!_playing || clip == null || clip.length <= 0) return 0f;
                var t = Elapsed;
                if (loop) return t % clip.length;
                return t < clip.length ? t : 0f;
            }
            set
            {
                _startedAt = (_pausedAt >= 0 ? _pausedAt : Time.time) - value / pitch;
            }
        }

        public void Play()
        {
            _playing = true;
            _pausedAt = -1f;
            _startedAt = Time.time;
        }

        public void Stop()
        {
            _playing = false;
            _pausedAt = -1f;
        }

        public void Pause()
        {
            if (_playing && _pausedAt < 0) _pausedAt = Time.time;
        }

        public void UnPause()
        {
            if (_pausedAt >= 0)
            {
                _startedAt += Time.time - _pausedAt;
                _pausedAt = -1f;
            }
        }

        /// <summary>The samples being played; silence, as no sound is decoded.</summary>
        public void GetOutputData(float[] samples, int channel)
        {
            System.Array.Clear(samples, 0, samples.Length);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            lastOneShot = oneShot;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            lastOneShot = oneShot;
        }
    }
}
