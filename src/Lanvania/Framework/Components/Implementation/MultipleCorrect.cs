/*
 * Builds a multiple-choice component in which any number of answers can be chosen and graded. Each
 * indexed answer from the base class is wrapped once in a selectable copy that carries an on/off
 * flag. The selection methods flip those flags, the count and boolean properties query them, and
 * grading shows or hides correct and incorrect mark graphics. The marks are made per answer box at
 * construction and kept in each box's Vars under two fixed keys, which is also how download state
 * and mark sprites are found later.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Lanvania.Activities;
using Lanvania.Interface;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Media;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;

using Lanvania.Common.Unity;

namespace Lanvania.Framework.Components.Implementation
{
    public class MultipleCorrect : MultipleChoice, Lanvania.Interface.Components.IMultipleCorrect
    {
		/// <summary>
		/// Keys under which each answer box's Vars holds its correct and incorrect mark graphic;
		/// grading, clearing and download checks all look marks up by these.
		/// </summary>
		private const string CORRECT_BOX_KEY = "correct";
		private const string INCORRECT_BOX_KEY = "incorrect";

        /// <summary>
        /// Materialized with ToList so the same wrapper objects are kept; a lazy Select would build
        /// fresh wrappers on every enumeration, each starting unselected, and every IsSelected
        /// change would be lost.
        /// </summary>
        private readonly IEnumerable<SelectableIndexedAnswer> _selectableAnswers;
		/// <summary>
		/// Media names for the mark graphics; when one is null, no mark of that kind is created and
		/// grading simply skips it.
		/// </summary>
		private string _correctBoxName;
		private string _incorrectBoxName;
        
        public MultipleCorrect(IRectangleFactory rectangleFactory, IGraphicFactory graphicFactory, ITextFactory textFactory, IAnimationFactory animationFactory, IAudioFactory audioFactory, IVideoFactory videoFactory, IButtonFactory buttonFactory, IRandomFactory randomFactory, IAudioManager audioManager, IMediaSet mediaSet, Question question, List<Answer> answers, Orientation orientation = Orientation.Up,
              uint textFontSize = 0, uint width = 0, uint height = 0, uint questionAreaWidth = 0, uint questionAreaHeight = 0, uint answerAreaWidth = 0, uint answerAreaHeight = 0,
              string questionBoxName = null, string questionBoxHighlightName = null, string questionBoxDim = null, string answerBoxName = null, string answerBoxHighlightName = null, string answerBoxDimName = null,
              string questionCustomBackground = null, string questionCustomForeground = null,
              bool randomize = true, string correctBoxName = null, string incorrectBoxName = null) :
            base(rectangleFactory, graphicFactory, textFactory, animationFactory, audioFactory, videoFactory, buttonFactory, randomFactory, audioManager, mediaSet, question, answers, orientation, textFontSize, width, height, questionAreaWidth, questionAreaHeight, answerAreaWidth, answerAreaHeight, questionBoxName, questionBoxHighlightName, questionBoxDim, answerBoxName, answerBoxHighlightName, answerBoxDimName, questionCustomBackground, questionCustomForeground, randomize)
		{
            _selectableAnswers = IndexedAnswers.Select(a => new SelectableIndexedAnswer(a)).ToList();
			// -1 turns off the selection cap; see SelectAnswer.
			MaxSelected = -1;
			_correctBoxName = correctBoxName;
			_incorrectBoxName = incorrectBoxName;

			// Runs after the base constructor, so marks are made for whatever answer boxes it set
			// up, and after the names are stored, since CreateGradeMarks reads them.
			CreateGradeMarks();
        }

        public MultipleCorrect(IRectangleFactory rectangleFactory, IGraphicFactory graphicFactory, ITextFactory textFactory, IAnimationFactory animationFactory, IAudioFactory audioFactory, IVideoFactory videoFactory, IButtonFactory buttonFactory, IRandomFactory randomFactory, IAudioManager audioManager, IMediaSet mediaSet, Dictionary<string, Question> questionParts, List<Answer> answers, Orientation orientation = Orientation.Up,
              uint textFontSize = 0, uint width = 0, uint height = 0, uint questionAreaWidth = 0, uint questionAreaHeight = 0, uint answerAreaWidth = 0, uint answerAreaHeight = 0,
              string questionBoxName = null, string questionBoxHighlightName = null, string questionBoxDim = null, string answerBoxName = null, string answerBoxHighlightName = null, string answerBoxDimName = null,
              string questionCustomBackground = null, string questionCustomForeground = null,
              bool randomize = true, string correctBoxName = null, string incorrectBoxName = null) :
            base(rectangleFactory, graphicFactory, textFactory, animationFactory, audioFactory, videoFactory, buttonFactory, randomFactory, audioManager, mediaSet, questionParts, answers, orientation, textFontSize, width, height, questionAreaWidth, questionAreaHeight, answerAreaWidth, answerAreaHeight, questionBoxName, questionBoxHighlightName, questionBoxDim, answerBoxName, answerBoxHighlightName, answerBoxDimName, questionCustomBackground, questionCustomForeground, randomize)
        {
            // Same steps as the single-question constructor; only the question argument passed to
            // the base differs.
            _selectableAnswers = IndexedAnswers.Select(a => new SelectableIndexedAnswer(a)).ToList();
            MaxSelected = -1;
            _correctBoxName = correctBoxName;
            _incorrectBoxName = incorrectBoxName;

            CreateGradeMarks();
        }
        
        public bool SomeCorrect
        {
            get
            {
                // With no correct answers this is false, because Any over an empty set is false.
                return _selectableAnswers.Where(a => a.IsCorrect).Any(a => a.IsSelected);
            }
        }

        public bool AllCorrect
        {
            get
            {
                // All over an empty set is true, so with no correct answers this reports true even
                // when nothing is selected.
                return  _selectableAnswers.Where(a => a.IsCorrect).All(a => a.IsSelected);
            }
        }

        public bool SomeIncorrect
        {
            get
            {
                return _selectableAnswers.Where(a => !a.IsCorrect).Any(a => a.IsSelected);
            }
        }

        public bool NoneIncorrect
        {
            get
            {
                // True when no incorrect answer is selected, including when there are no incorrect
                // answers at all; together with AllCorrect this means the selection matches
                // exactly.
                return _selectableAnswers.Where(a => !a.IsCorrect).All(a => !a.IsSelected);
            }
        }

        public int NumAnswers
        { 
            get
            {
                return _selectableAnswers.Count();
            }
        }
        
        public int NumCorrect
        {
            get
            {
                return _selectableAnswers.Count(a => a.IsCorrect);
            }
        }

        public int NumSelected
        {
            get
            {
                return _selectableAnswers.Count(a => a.IsSelected);
            }
        }

        public int NumCorrectSelected
        {
            get
            {
                return _selectableAnswers.Where(a => a.IsCorrect).Count(a => a.IsSelected);
            }
        }

        public int NumIncorrectSelected
        {
            get
            {
                return _selectableAnswers.Where(a => !a.IsCorrect).Count(a => a.IsSelected);
            }
        }

		/// <summary>
		/// A negative value means unlimited; zero or more caps how many answers SelectAnswer will
		/// leave selected.
		/// </summary>
		public int MaxSelected { get; set; }

		public override bool IsDownloaded
		{
			get
			{
				// Only boxes that actually received a mark are checked, so with a null mark name
				// that side counts as downloaded.
				var correct = _answerBoxes.Where(a => a.Vars.ContainsKey(CORRECT_BOX_KEY)).All(a => (a.Vars[CORRECT_BOX_KEY] as IDownloadable).IsDownloaded);
				var incorrect = _answerBoxes.Where(a => a.Vars.ContainsKey(INCORRECT_BOX_KEY)).All(a => (a.Vars[INCORRECT_BOX_KEY] as IDownloadable).IsDownloaded);
				
				return base.IsDownloaded && correct && incorrect;
			}
		}

		public IEnumerable<ISprite> CorrectSprites
		{
			get
			{
				// Yields one sprite per box that has a correct mark, in box order; it is empty
				// when no correct mark name was given.
				return _answerBoxes.Where(b => b.Vars.ContainsKey(CORRECT_BOX_KEY)).Select(b => b.Vars[CORRECT_BOX_KEY] as ISprite);
			}
		}

		public IEnumerable<ISprite> IncorrectSprites
		{
			get
			{
				return _answerBoxes.Where(b => b.Vars.ContainsKey(INCORRECT_BOX_KEY)).Select(b => b.Vars[INCORRECT_BOX_KEY] as ISprite);
			}
		}

		/// <summary>
		/// Each mark starts hidden and is shown only by GradeAnswer; ClearAnswerGrade hides it
		/// again.
		/// </summary>
		protected void CreateGradeMarks()
		{
			foreach (var box in _answerBoxes)
			{
				if (_correctBoxName != null)
				{
					var correctGraphic = GraphicFactory.Create(MediaSet, _correctBoxName, box, false);
					correctGraphic.Visible = false;

					box.Vars[CORRECT_BOX_KEY] = correctGraphic;
				}

				if (_incorrectBoxName != null)
				{
					var incorrectGraphic = GraphicFactory.Create(MediaSet, _incorrectBoxName, box, false);
					incorrectGraphic.Visible = false;
								
					box.Vars[INCORRECT_BOX_KEY] = incorrectGraphic;
				}
			}
		}
        public override int CorrectAnswer()
        {
            // Always throws, because several answers can be correct here; callers use
            // CorrectAnswers instead.
            throw new NotImplementedException("CorrectAnswer not implimented for MultipleCorrect; please use MultipleCorrect::CorrectAnswers instead.");
        }

		public IEnumerable<int> CorrectAnswers()
		{
			// Reads correctness from the base IndexedAnswers rather than from the selectable
			// wrappers; both carry the same Index values, since each wrapper copies its answer's
			// index.
			return IndexedAnswers.Where(a => a.IsCorrect).Select(a => a.Index);
		}

		public IEnumerable<int> SelectedAnswers()
		{
			return _selectableAnswers.Where(a => a.IsSelected).Select(a => a.Index);
		}

		public void SelectAnswer(int index)
		{
			// Example: with MaxSelected 2 and two answers already selected, a third call returns
			// quietly without selecting anything. Re-selecting an already selected answer is also
			// skipped once the cap is reached, which leaves it selected anyway.
			if (MaxSelected >= 0 && NumSelected >= MaxSelected)
			{
				return;
			}
			
			// First throws InvalidOperationException when no answer has this index.
			_selectableAnswers.First(a => a.Index == index).IsSelected = true;
		}

		public void DeselectAnswer(int index)
		{
			// Deselection ignores MaxSelected, so it always frees a slot.
			_selectableAnswers.First(a => a.Index == index).IsSelected = false;
		}

        public void DeselectAllAnswers()
        {
            foreach (var sa in _selectableAnswers)
                sa.IsSelected = false;
        }

		public void ToggleAnswer(int index)
		{
			// Toggling on goes through SelectAnswer, so the cap can turn a toggle into a no-op.
			if (_selectableAnswers.First(a => a.Index == index).IsSelected)
			{
				DeselectAnswer(index);
			}
			else
			{
				SelectAnswer(index);
			}
		}

        public void GradeAnswer(int index, bool correct, bool deselectIfIncorrect = true)
        {
            // index is used here as a position in _answerBoxes but in DeselectAnswer as an answer
            // Index, so the two must line up.
            UnhighlightAnswer(_answerBoxes[index]);

			// A box lacking a mark yields null, and that side of the grade is just not shown.
			var correctMark = _answerBoxes[index].Vars.ContainsKey(CORRECT_BOX_KEY) ? _answerBoxes[index].Vars[CORRECT_BOX_KEY] as IGraphic : null;
			var incorrectMark = _answerBoxes[index].Vars.ContainsKey(INCORRECT_BOX_KEY) ? _answerBoxes[index].Vars[INCORRECT_BOX_KEY] as IGraphic : null;

			if (correctMark != null)
			{
				// Exactly one of the two marks becomes visible, replacing any earlier grade on
				// this box.
				correctMark.Visible = correct;
			}

			if (incorrectMark != null)
			{
				incorrectMark.Visible = !correct;
			}

			// Only a wrong answer is deselected, so a correct one stays selected and still counts
			// toward NumCorrectSelected.
			if (!correct && deselectIfIncorrect)
			{
				DeselectAnswer(index);
			}
        }

		/// <summary>
		/// Hides both marks but leaves the selection state unchanged.
		/// </summary>
		public void ClearAnswerGrade(int index)
		{
			var correctMark = _answerBoxes[index].Vars.ContainsKey(CORRECT_BOX_KEY) ? _answerBoxes[index].Vars[CORRECT_BOX_KEY] as IGraphic : null;
			var incorrectMark = _answerBoxes[index].Vars.ContainsKey(INCORRECT_BOX_KEY) ? _answerBoxes[index].Vars[INCORRECT_BOX_KEY] as IGraphic : null;
			
			if (correctMark != null)
			{
				correctMark.Visible = false;
			}
			
			if (incorrectMark != null)
			{
				incorrectMark.Visible = false;
			}
		}

		public void ClearAllAnswerGrades()
		{
			// Walks positions 0 to NumAnswers-1 in the answer box list.
			for (int i = 0; i < _selectableAnswers.Count(); ++i)
			{
				ClearAnswerGrade(i);
			}
		}

        public void GradeSelectedAnswers(bool disableSelected = true)
        {
            // Deselecting a wrong answer inside the loop changes only a flag, not the list, so
            // each answer selected when the loop starts is still visited.
            foreach (var sa in _selectableAnswers.Where(a => a.IsSelected))
            {
                // deselectIfIncorrect keeps its default, so wrong selections are cleared as they
                // are graded.
                GradeAnswer(sa.Index, sa.IsCorrect);

                if (disableSelected)
                    DisableAnswer(sa.Index);
            }
        }

        public bool IsAnswerSelected(int index)
        {
            return _selectableAnswers.First(a => a.Index == index).IsSelected;
        }

        /// <summary>
        /// Adds a mutable selection flag to an indexed answer; the constructors create one instance
        /// per answer, and each starts unselected.
        /// </summary>
        public class SelectableIndexedAnswer : IndexedAnswer
        {
            public SelectableIndexedAnswer(IndexedAnswer indexedAnswer) : base(indexedAnswer.Index, indexedAnswer)
            {
                IsSelected = false;
            }
            
            public bool IsSelected { get; set; }
        }
    }
}
