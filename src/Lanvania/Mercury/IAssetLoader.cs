using UnityEngine;
namespace Lanvania.Mercury
{
    /// <summary>
    /// The assets of a reward scene.
    /// </summary>
    public interface IAssetLoader
    {
        AudioClip PianoChopsticks { get; }
        AudioClip PianoScales { get; }
        AudioClip PianoSlam { get; }
        AudioClip Bongos { get; }
        AudioClip TireSwingAudioClip { get; }
    }
}
