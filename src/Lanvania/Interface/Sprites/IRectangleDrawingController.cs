using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    /// <summary>
    /// A rectangle that is painted on: strokes go into a texture that can be saved and reverted.
    /// </summary>
    public interface IRectangleDrawingController : IRectangleController
    {
        int Width { get; }
        int Height { get; }
        void PrepareForDrawing(int width, int height);
        void Draw(Point begin, Point end, Color color, int radius);
        void SaveCheckpoint();
        void RevertToCheckPoint();
        void ResetToOriginal();
    }
}
