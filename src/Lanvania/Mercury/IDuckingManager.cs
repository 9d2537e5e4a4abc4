using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Lowers the background music while a voice plays.
    /// </summary>
    public interface IDuckingManager
    {
        void DuckingOn(AudioSource fullVolumeSource, float interval);
        void DuckingOff();
    }
}
