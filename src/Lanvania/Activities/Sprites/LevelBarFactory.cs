/*
 * Creates level bars from six dependencies captured once at construction. Every bar from one
 * factory therefore shares the same cloud detector, media container, graphic, rectangle and text
 * factories, and student data. It has no base class, so there is no pause or layout handling here.
 */
using Lanvania.Framework;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities.Sprites
{
    public class LevelBarFactory : ILevelBarFactory
    {
        private ICloudDetector CloudDetector;
        private GlobalMediaContainer MediaContainer;
        private GraphicFactory GraphicFactory;
        private RectangleFactory RectangleFactory;
        private TextFactory TextFactory;
        private IStudentData StudentData;

        public LevelBarFactory(ICloudDetector cloudDetector, GlobalMediaContainer mediaContainer, GraphicFactory graphicFactory, TextFactory textFactory,
            RectangleFactory rectangleFactory, IStudentData studentData)
        {
            CloudDetector = cloudDetector;
            MediaContainer = mediaContainer;
            GraphicFactory = graphicFactory;
            RectangleFactory = rectangleFactory;
            TextFactory = textFactory;
            StudentData = studentData;
        }

        public ILevelBar Create()
        {
            // LevelBar takes the rectangle factory before the text factory, the reverse of this
            // constructor's order.
            return new LevelBar(CloudDetector, MediaContainer, GraphicFactory, RectangleFactory, TextFactory, StudentData);
        }
    }
}
