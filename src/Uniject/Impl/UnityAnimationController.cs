/*
 * Keeps its own clock, which Update advances every frame, and derives the current frame from
 * elapsed time. The frame count and rate come from the JSON passed to Initialize, and playback
 * advances only while Update is called each frame.
 */
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// Shows the frames of an animation one after another at its rate, once through.
    /// </summary>
    public class UnityAnimationController : UnitySpriteController, IAnimationController
    {
        private int _frameCount;
        private float _fps = 12;
        private float _time;
        private bool _paused;

        public ITexture2D Texture { get; private set; }
        public bool IsPlaying { get; private set; }

        public int Frame
        {
            // Elapsed seconds times the rate, capped at the last frame: at 12 fps and 0.5 s this
            // gives frame 6, and with 10 frames at 2 s it stays at 9.
            get { return System.Math.Min(_frameCount - 1, (int)(_time * _fps)); }
        }

        public void Initialize(string json, ITexture2D texture)
        {
            var description = JObject.Parse(json);
            var frames = description["frames"] as JArray;
            // A description without a frames array counts as one frame, and the rate stays at 12
            // fps unless "fps" is given.
            _frameCount = frames == null ? 1 : frames.Count;
            _fps = description["fps"] == null ? _fps : (float)description["fps"];
            Texture = texture;
        }

        public void Play()
        {
            _time = 0;
            _paused = false;
            // An empty frames array makes the count 0, so Play never starts.
            IsPlaying = _frameCount > 0;
        }

        public void Stop()
        {
            IsPlaying = false;
        }

        public void Pause()
        {
            _paused = true;
        }

        public void Resume()
        {
            _paused = false;
        }

        public void Update()
        {
            if (!IsPlaying || _paused) return;
            _time += Time.deltaTime;
            // Playback ends once the time has covered every frame; for example, 10 frames at 12
            // fps stop after about 0.83 s, and Frame then stays on the last frame.
            if (_time * _fps >= _frameCount) IsPlaying = false;
        }
    }
}
