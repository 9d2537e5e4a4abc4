/*
 * Creates image controllers for plain, drawable and page images, and creates pointer controllers.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IImageControllerFactory
    {
        IImageController Create();
        IImageController CreateDrawable();
        IPointerController CreatePointer();
        IImageController CreatePage();
    }
}
