/*
 * Creates a new keyboard controller and takes no arguments.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IKeyboardControllerFactory
    {
        IKeyboardController Create();
    }
}
