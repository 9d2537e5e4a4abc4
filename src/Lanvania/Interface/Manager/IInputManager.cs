using Lanvania.Common;

namespace Lanvania.Interface.Manager
{
    /// <summary>
    /// Hands the player's pointer to the sprite under it.
    /// </summary>
    public interface IInputManager
    {
        Point PointerLocation { get; }
        bool IsPressed { get; }
        void PressBegan(Point point);
        void PressMoved(Point point);
        void PressEnded(Point point);
    }
}
