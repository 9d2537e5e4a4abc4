using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.UI;

namespace Lanvania.Activities
{
    /// <summary>
    /// Covers the screen with "Loading..." while an activity loads; the cover takes the presses meanwhile.
    /// </summary>
    public class LoadingScreen : ScreenWindow, ILoadingScreen
    {
        public LoadingScreen(IRectangleFactory rectangleFactory, ITextFactory textFactory)
            : base(rectangleFactory, "LoadingScreen", new Rect(0, 0, 800, 600), Colors.White, 1950)
        {
            textFactory.Create("Loading...", Window).Location = new Point(360, 290);
        }
    }
}
