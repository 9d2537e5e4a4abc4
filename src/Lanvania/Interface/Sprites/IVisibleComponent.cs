/*
 * Anything with a settable location and opacity that can also take a color.
 */
using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    public interface IVisibleComponent
    {
        Point Location { get; set; }
        double Opacity { get; set; }
        void SetColor(Color color);
    }
}
