using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A panel of the UI tree: activating it shows its contents (its children), activates the elements on it
    /// (actions, tweens) and deactivates the panels beside it; deactivating does the opposite.
    /// </summary>
    public class uUITreeNode : MonoBehaviour, IUITreeNode
    {
        public bool IsActive { get; private set; }

        public void Activate()
        {
            if (transform.parent != null)
            {
                foreach (Transform sibling in transform.parent)
                {
                    var node = sibling.GetComponent<uUITreeNode>();
                    if (node != null && node != this) node.Deactivate();
                }
            }
            Show(true);
        }

        public void Deactivate()
        {
            Show(false);
        }

        private void Show(bool active)
        {
            IsActive = active;
            foreach (Transform child in transform) child.gameObject.SetActive(active);
            foreach (var element in GetComponents<IActivatableUIElement>())
            {
                if (active) element.Activate();
                else element.Deactivate();
            }
        }
    }
}
