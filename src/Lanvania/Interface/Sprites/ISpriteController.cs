using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    /// <summary>
    /// The engine side of a sprite: the scene object that shows it.
    /// </summary>
    public interface ISpriteController
    {
        string Name { get; set; }
        void SetParent(ISpriteController parent);
        void SetLocation(Point location, int zIndex);
        void SetSize(double width, double height);
        void SetVisible(bool visible);
        void SetLayer(int layer);
        /// <summary>Draws the sprite tinted with the colour, or plain when null.</summary>
        void SetTint(Color? tint);
        void Destroy();
    }
}
