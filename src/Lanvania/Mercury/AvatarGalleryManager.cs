using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The manager of the avatar gallery.
    /// </summary>
    public class AvatarGalleryManager : MonoBehaviour, IGalleryManager
    {
    }
}
