using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.UI;

namespace Lanvania.Activities
{
    /// <summary>
    /// The bar across the top of the screen that the level bar and other utilities sit on.
    /// </summary>
    public class UtilBar : ScreenWindow, IUtilBar
    {
        public UtilBar(IRectangleFactory rectangleFactory)
            : base(rectangleFactory, "UtilBar", new Rect(0, 0, 800, 30), new Color(0, 0, 0, 0), 1890)
        {
        }
    }
}
