using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lanvania.Mercury
{
	// this controls what the nav buttons do in the avatar scene
	public class AvatarCustomizationNavMenuController : MonoBehaviour
    {
    }
}
