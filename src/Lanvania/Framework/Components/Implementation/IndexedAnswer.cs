using Lanvania.Interface.Framework;

namespace Lanvania.Framework.Components.Implementation
{
    /// <summary>
    /// An Answer that also carries its position, so selection and grading can refer to it by index.
    /// </summary>
    public class IndexedAnswer : Answer
    {
        /// <summary>
        /// Copies every field of the wrapped answer; the wrapped instance itself is not kept.
        /// </summary>
        public IndexedAnswer(int index, Answer indexedAnswer) : base(indexedAnswer.IsCorrect, indexedAnswer.Text, indexedAnswer.AudioMediaName, indexedAnswer.GraphicMediaName, indexedAnswer.GraphicMedia, indexedAnswer.AnimationMediaName, indexedAnswer.AnimationMedia, indexedAnswer.VideoMediaName, indexedAnswer.VideoMedia, indexedAnswer.AdditionalText)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
