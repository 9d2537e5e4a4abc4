/*
 * Starts and stops blinking on a given sprite.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Manager
{
    public interface IBlinkManager
    {
        void StartBlinking(ISprite sprite);
        void StopBlinking(ISprite sprite);
    }
}
