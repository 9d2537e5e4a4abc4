using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The scene object of the manager container that stands for the ticking of the scene's timers.
    /// </summary>
    public class TimerTicker : MonoBehaviour, ITimerTicker
    {
    }
}
