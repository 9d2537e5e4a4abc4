/*
 * Creates a video controller. CreateVideo takes no arguments.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IVideoControllerFactory
    {
        IVideoController CreateVideo();
    }
}
