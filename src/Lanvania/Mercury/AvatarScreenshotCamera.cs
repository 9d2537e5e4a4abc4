using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The photo booth camera of the avatar gallery.
    /// </summary>
    public class AvatarScreenshotCamera : MonoBehaviour, IScreenshotCamera
    {
    }
}
