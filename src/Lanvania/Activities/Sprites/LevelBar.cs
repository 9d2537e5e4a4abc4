using Lanvania.Common;
using Lanvania.Framework;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// The student's level, experience and booster bits, at the top of the screen; shown only when the student's
    /// data is kept in the cloud. It updates when the data downloads and when the booster bits change.
    /// </summary>
    public class LevelBar : ILevelBar
    {
        private readonly IStudentData _studentData;
        private readonly IText _level;
        private readonly IText _xp;
        private readonly IText _boosterBits;

        public LevelBar(ICloudDetector cloudDetector, GlobalMediaContainer globalMediaContainer, GraphicFactory graphicFactory,
                        RectangleFactory rectangleFactory, TextFactory textFactory, IStudentData studentData)
        {
            _studentData = studentData;
            var bar = rectangleFactory.Create(new Rect(0, 0, 800, 30));
            bar.SpriteController.Name = "LevelBar";
            bar.SetLayer(SpriteConstants.UILayer);
            graphicFactory.Create(globalMediaContainer.MediaSet, "LevelBar_Background", bar);
            _level = Label(textFactory, bar, 10);
            _xp = Label(textFactory, bar, 200);
            _boosterBits = Label(textFactory, bar, 600);
            bar.Visible = cloudDetector.UseCloud;
            studentData.OnDownloadComplete += (sender, e) => Show();
            studentData.OnBoosterBitsChanged += Show;
            Show();
        }

        private static IText Label(TextFactory textFactory, ISprite bar, int x)
        {
            var text = textFactory.Create(string.Empty, bar);
            text.Location = new Point(x, 5);
            text.FontSize = 16;
            text.FontFamily = FontFamily.Arial;
            return text;
        }

        private void Show()
        {
            _level.SetText("Level " + _studentData.Level);
            _xp.SetText(_studentData.XP + " XP");
            _boosterBits.SetText(_studentData.BoosterBits.ToString());
        }
    }
}
