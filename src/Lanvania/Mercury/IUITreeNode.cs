/*
 * A node that can be activated and deactivated, with the same two calls as IActivatableUIElement.
 */
namespace Lanvania.Mercury
{
    public interface IUITreeNode
    {
        void Activate();
        void Deactivate();
    }
}
