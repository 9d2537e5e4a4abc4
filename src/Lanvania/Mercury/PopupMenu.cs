using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The scene's popup menu panel.
    /// </summary>
    public class PopupMenu : MonoBehaviour, IPopupMenu
    {
    }
}
