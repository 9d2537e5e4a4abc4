using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A tutorial arrow in the scene: shown while it plays.
    /// </summary>
    public class TutorialArrow : MonoBehaviour, ITutorialArrow
    {
        public void Play()
        {
            gameObject.SetActive(true);
        }

        public void Stop()
        {
            gameObject.SetActive(false);
        }
    }
}
