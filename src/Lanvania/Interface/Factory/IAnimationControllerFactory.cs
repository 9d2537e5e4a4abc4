/*
 * Creates a new animation controller and takes no arguments.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IAnimationControllerFactory
    {
        IAnimationController Create();
    }
}
