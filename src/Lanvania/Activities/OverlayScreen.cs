using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.UI;
using Uniject.Impl;

namespace Lanvania.Activities
{
    /// <summary>
    /// A see-through cover showing how far the network loading is, in percent, updated every frame while shown.
    /// </summary>
    public class OverlayScreen : ScreenWindow
    {
        private readonly IProgress _progress;
        private readonly IText _percent;

        public OverlayScreen(IRectangleFactory rectangleFactory, ITextFactory textFactory, IProgress progress)
            : base(rectangleFactory, "OverlayScreen", new Rect(0, 0, 800, 600), new Color(0, 0, 0, 128), 1940)
        {
            _progress = progress;
            _percent = textFactory.Create(string.Empty, Window);
            _percent.Location = new Point(380, 290);
            FrameUpdater.Create("OverlayScreenProgress", () =>
            {
                if (IsShowing) _percent.SetText((int)(_progress.Progress * 100) + "%");
            });
        }
    }
}
