/*
 * Holds one answer as fixed data, because every property is set once by the constructor and has a
 * private setter. Graphic, animation and video each come as a media name plus a loaded object,
 * while audio has only a name.
 */
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// One answer of a question: whether it is correct, and its text and media.
    /// </summary>
    public class Answer
    {
        /// <summary>
        /// Arguments are stored exactly as given, with no check for null and no check that a name
        /// matches its object.
        /// </summary>
        public Answer(bool isCorrect, string text, string audioMediaName, string graphicMediaName, IGraphic graphicMedia, string animationMediaName, IAnimation animationMedia, string videoMediaName, IVideo videoMedia, string additionalText)
        {
            IsCorrect = isCorrect;
            Text = text;
            AudioMediaName = audioMediaName;
            GraphicMediaName = graphicMediaName;
            GraphicMedia = graphicMedia;
            AnimationMediaName = animationMediaName;
            AnimationMedia = animationMedia;
            VideoMediaName = videoMediaName;
            VideoMedia = videoMedia;
            AdditionalText = additionalText;
        }

        public bool IsCorrect { get; private set; }
        public string Text { get; private set; }
        public string AudioMediaName { get; private set; }
        public string GraphicMediaName { get; private set; }
        public IGraphic GraphicMedia { get; private set; }
        public string AnimationMediaName { get; private set; }
        public IAnimation AnimationMedia { get; private set; }
        public string VideoMediaName { get; private set; }
        public IVideo VideoMedia { get; private set; }
        public string AdditionalText { get; private set; }
    }
}
