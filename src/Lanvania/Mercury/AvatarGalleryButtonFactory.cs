using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The gallery's button list.
    /// </summary>
    public class AvatarGalleryButtonFactory : MonoBehaviour, IGalleryButtonFactory
    {
    }
}
