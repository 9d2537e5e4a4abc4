using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Plays spoken instructions with their messages, one after the other.
    /// </summary>
    public interface IInstruction
    {
        void PlayInstruction(AudioClip[] clips, string[] messages, bool pauseable = true, Action callback = null);
        void PlayTutorialAudio(AudioClip[] clips, Action callback = null);
        void DisableTutorialMessage();
    }
}
