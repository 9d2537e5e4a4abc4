/*
 * Creates plain rectangle controllers, and drawing controllers for drawable rectangles.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IRectangleControllerFactory
    {
        IRectangleController Create();
        IRectangleDrawingController CreateDrawable();
    }
}
