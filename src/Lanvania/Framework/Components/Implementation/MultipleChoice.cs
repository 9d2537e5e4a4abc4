/*
 * Lays out a multiple-choice screen: a question box at the top with one text line per question
 * part, and one box per answer side by side beneath it. Answers are numbered in list order before
 * any shuffling, and only the horizontal slot of each box is shuffled, so every box list and index
 * stays tied to the answer's place in the given list. Each graphic it creates is recorded, so
 * IsDownloaded can report when all of them are ready.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Common;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Framework.Components.Implementation
{
    /// <summary>
    /// A multiple-choice question: the question's parts in the question area (Up: above the
    /// answers) and one box for each answer across the answer area, in random order when asked.
    /// Box i always belongs to the answer with Index i. A box is the named graphic, else a plain
    /// rectangle; it holds the answer's graphic (when named) and text.
    /// </summary>
    public abstract class MultipleChoice
    {
        /// <summary>
        /// Filled in IndexedAnswers order, so entry i is the box of the answer with Index i,
        /// whatever slot that box was drawn in.
        /// </summary>
        protected readonly List<ISprite> _answerBoxes = new List<ISprite>();
        /// <summary>
        /// Holds every graphic created here, box graphics and answer graphics alike; IsDownloaded
        /// checks them all.
        /// </summary>
        private readonly List<IGraphic> _downloads = new List<IGraphic>();

        /// <summary>
        /// A single question is wrapped as the only part, under the key "Question", and laid out by
        /// the other constructor.
        /// </summary>
        protected MultipleChoice(IRectangleFactory rectangleFactory, IGraphicFactory graphicFactory, ITextFactory textFactory, IAnimationFactory animationFactory, IAudioFactory audioFactory, IVideoFactory videoFactory, IButtonFactory buttonFactory, IRandomFactory randomFactory, IAudioManager audioManager, IMediaSet mediaSet, Question question, List<Answer> answers, Orientation orientation,
            uint textFontSize, uint width, uint height, uint questionAreaWidth, uint questionAreaHeight, uint answerAreaWidth, uint answerAreaHeight,
            string questionBoxName, string questionBoxHighlightName, string questionBoxDim, string answerBoxName, string answerBoxHighlightName, string answerBoxDimName,
            string questionCustomBackground, string questionCustomForeground, bool randomize)
            : this(rectangleFactory, graphicFactory, textFactory, animationFactory, audioFactory, videoFactory, buttonFactory, randomFactory, audioManager, mediaSet, new Dictionary<string, Question> { { "Question", question } }, answers, orientation,
                   textFontSize, width, height, questionAreaWidth, questionAreaHeight, answerAreaWidth, answerAreaHeight, questionBoxName, questionBoxHighlightName, questionBoxDim,
                   answerBoxName, answerBoxHighlightName, answerBoxDimName, questionCustomBackground, questionCustomForeground, randomize)
        {
        }

        protected MultipleChoice(IRectangleFactory rectangleFactory, IGraphicFactory graphicFactory, ITextFactory textFactory, IAnimationFactory animationFactory, IAudioFactory audioFactory, IVideoFactory videoFactory, IButtonFactory buttonFactory, IRandomFactory randomFactory, IAudioManager audioManager, IMediaSet mediaSet, Dictionary<string, Question> questionParts, List<Answer> answers, Orientation orientation,
            uint textFontSize, uint width, uint height, uint questionAreaWidth, uint questionAreaHeight, uint answerAreaWidth, uint answerAreaHeight,
            string questionBoxName, string questionBoxHighlightName, string questionBoxDim, string answerBoxName, string answerBoxHighlightName, string answerBoxDimName,
            string questionCustomBackground, string questionCustomForeground, bool randomize)
        {
            GraphicFactory = graphicFactory;
            MediaSet = mediaSet;
            // Indices come from the list order before the shuffle below, so randomize never
            // changes an answer's Index.
            IndexedAnswers = answers.Select((a, i) => new IndexedAnswer(i, a)).ToList();
            // Zero means use the default. With everything zero the screen is 800 by 600, the
            // question area 800 by 200 (a third, in integer division), the answer area 800 by 400
            // and the font 24.
            width = width == 0 ? 800 : width;
            height = height == 0 ? 600 : height;
            questionAreaWidth = questionAreaWidth == 0 ? width : questionAreaWidth;
            questionAreaHeight = questionAreaHeight == 0 ? height / 3 : questionAreaHeight;
            answerAreaWidth = answerAreaWidth == 0 ? width : answerAreaWidth;
            // Uses the question height already defaulted above, so the answer area takes whatever
            // the question area leaves.
            answerAreaHeight = answerAreaHeight == 0 ? height - questionAreaHeight : answerAreaHeight;
            int fontSize = textFontSize == 0 ? 24 : (int)textFontSize;

            var questionBox = Box(rectangleFactory, questionBoxName, new Point(0, 0), questionAreaWidth, questionAreaHeight);
            int line = 0;
            foreach (var part in questionParts.Values)
            {
                // Parts go in the dictionary's enumeration order, each line fontSize + 6 lower:
                // with font 24 the lines sit at y 10, 40, 70.
                Text(textFactory, part.Text, questionBox, fontSize, new Point(10, 10 + line++ * (fontSize + 6)));
            }

            // Slot k of the answer area; the answers take the slots in random order when asked.
            var slots = Enumerable.Range(0, answers.Count).ToList();
            // Walks from the last slot down to 1, swapping each with the slot Next(i + 1) picks.
            // With randomize false, or with a single answer, the loop never runs and answer i
            // keeps slot i.
            for (int i = slots.Count - 1; randomize && i > 0; i--)
            {
                int j = randomFactory.Next(i + 1);
                var slot = slots[i];
                slots[i] = slots[j];
                slots[j] = slot;
            }
            // Example: an 800-wide area with 4 answers gives slots 200 wide; the box in slot 2
            // starts at x 400 and is drawn 190 wide, leaving 10 before the next slot.
            double boxWidth = (double)answerAreaWidth / answers.Count;
            foreach (var answer in IndexedAnswers)
            {
                var box = Box(rectangleFactory, answerBoxName, new Point(boxWidth * slots[answer.Index], questionAreaHeight), boxWidth - 10, answerAreaHeight);
                // Only answer boxes are enabled; the question box is left as created.
                box.Enable();
                if (answer.GraphicMediaName != null)
                {
                    // The answer graphic is created with the box as its parent.
                    _downloads.Add(graphicFactory.Create(mediaSet, answer.GraphicMediaName, box, false));
                }
                if (answer.Text != null)
                {
                    // An answer with both a graphic and text gets both, with the text at (10, 10)
                    // inside the box.
                    Text(textFactory, answer.Text, box, fontSize, new Point(10, 10));
                }
                _answerBoxes.Add(box);
            }
        }

        protected IEnumerable<IndexedAnswer> IndexedAnswers { get; private set; }
        protected IGraphicFactory GraphicFactory { get; private set; }
        protected IMediaSet MediaSet { get; private set; }

        /// <summary>
        /// A named graphic keeps its own size and gets no parent; width and height only size the
        /// fallback rectangle.
        /// </summary>
        private ISprite Box(IRectangleFactory rectangleFactory, string graphicName, Point location, double width, double height)
        {
            ISprite box;
            if (graphicName != null)
            {
                var graphic = GraphicFactory.Create(MediaSet, graphicName, null, false);
                _downloads.Add(graphic);
                box = graphic;
            }
            else
            {
                box = rectangleFactory.Create(new Rect(0, 0, (float)width, (float)height));
            }
            box.Location = location;
            return box;
        }

        private static void Text(ITextFactory textFactory, string text, ISprite parent, int fontSize, Point location)
        {
            // The sprite is not kept here; it is reached only through its parent.
            var sprite = textFactory.Create(text, parent);
            sprite.FontSize = fontSize;
            sprite.Location = location;
        }

        protected void UnhighlightAnswer(ISprite box)
        {
            box._Unhighlight();
        }

        /// <summary>
        /// index is the answer's Index, not its on-screen slot.
        /// </summary>
        public void DisableAnswer(int index)
        {
            _answerBoxes[index].Disable();
        }

        public virtual bool IsDownloaded
        {
            // When no graphic is named anywhere, the list is empty and this is true at once.
            get { return _downloads.All(d => d.IsDownloaded); }
        }

        public virtual int CorrectAnswer()
        {
            // Returns the lowest Index among the correct answers; First throws
            // InvalidOperationException when none is marked correct.
            return IndexedAnswers.First(a => a.IsCorrect).Index;
        }
    }
}
