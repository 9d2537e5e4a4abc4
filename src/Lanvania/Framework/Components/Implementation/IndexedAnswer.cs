/*
 * Wraps an answer together with an integer position: the constructor passes every field of the
 * given answer to the base Answer constructor and stores the index alongside.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.Components.Implementation
{
    public class IndexedAnswer : Answer
    {
        public IndexedAnswer(int index, Answer answer) : base(answer.IsCorrect, answer.Text, answer.AudioMediaName, answer.GraphicMediaName, answer.GraphicMedia, answer.AnimationMediaName, answer.AnimationMedia, answer.VideoMediaName, answer.VideoMedia, answer.AdditionalText)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
