namespace Lanvania.Framework.Components.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Lanvania.Common;
    using Lanvania.Common.Effects;
    using Lanvania.Interface.Components;
    using Lanvania.Interface.Event;
    using Lanvania.Interface.Factory;
    using Lanvania.Interface.Media;
    using Lanvania.Interface.Sprites;

    /// <summary>
    /// The selectable table.
    /// </summary>
    public class SelectableTable : IDisposable, IDownloadable, ISelectableTable
    {
        #region Private fields

        // Factory
        private readonly IGraphicFactory _graphicFactory;
        private readonly IRectangleFactory _rectangleFactory;
        private readonly ITextFactory _textFactory;

        // Media set
        private readonly IMediaSet _mediaSet;

        // Default values
        private readonly double _cellWidth = 150;
        private readonly double _cellHeight = 65;
        private readonly double _fontSize = 24;
        private readonly double _feedbackGraphicSize = 45;
        private readonly double _checkboxGraphicSize = 20;
        private readonly Color _cellColor = Colors.LightGray;
        private readonly Color _cellHighlightColor = Colors.Tomato;
        private readonly IEffect _defaultGrayEffect = new TintEffect { TintColor = new Color(70, 70, 70, 90) };

        // Graphic media names
        private readonly string _checkboxMediaName = "Checkbox";
        private readonly string _checkboxSelectedMediaName = "CheckboxSelected";
        private readonly string _correctMarkMediaName = "CorrectMark";
        private readonly string _incorrectMarkMediaName = "IncorrectMark";

        // Table location
        private readonly Point _location;

        // List of graphics
        private readonly List<IGraphic> _checkboxGraphics = new List<IGraphic>();
        private readonly List<IGraphic> _checkboxSelectedGraphics = new List<IGraphic>();
        private readonly List<IGraphic> _correctMarkGraphics = new List<IGraphic>();
        private readonly List<IGraphic> _incorrectMarkGraphics = new List<IGraphic>();

        // Background
        private IRectangleSprite _background;

        // Number of rows and columns, from constructor parameters
        private readonly int _numberRowLabels;
        private readonly int _numberColumnLabels;

        // Rectangle counter, used in GetNextRectangle
        private int _rectangleCounter;
        private readonly List<IRectangleSprite> _rectangleSpritesList;

        // List of column and row labels, from constructor parameters
        private readonly List<string> _rowLabels;
        private readonly List<string> _columnLabels;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableTable"/> class.
        /// </summary>
        /// <param name="graphicFactory">
        ///    Needed to create checkbox graphics
        /// </param>
        /// <param name="rectangleFactory">
        ///    Needed to create cell backgrounds
        /// </param>
        /// <param name="textFactory">
        ///    Needed to create text for cells
        /// </param>
        /// <param name="mediaSet">
        ///    The media set used to create graphics
        /// </param>
        /// <param name="location">
        ///    The location of the table
        /// </param>
        /// <param name="rowLabels">
        ///    The list of row labels
        /// </param>
        /// <param name="columnLabels">
        ///    The list of column labels
        /// </param>
        /// <param name="cellWidth">
        ///    Cell background width
        /// </param>
        /// <param name="cellHeight">
        ///    Cell background height
        /// </param>
        /// <param name="fontSize">
        ///    Label font size
        /// </param>
        public SelectableTable(
            IGraphicFactory graphicFactory,
            IRectangleFactory rectangleFactory,
            ITextFactory textFactory,
            IMediaSet mediaSet,
            Point location,
            List<string> rowLabels,
            List<string> columnLabels,
            double cellWidth,
            double cellHeight,
            double fontSize)
        {
            _graphicFactory = graphicFactory;
            _rectangleFactory = rectangleFactory;
            _textFactory = textFactory;
            _mediaSet = mediaSet;
            _location = location;

            _rowLabels = rowLabels;
            _columnLabels = columnLabels;

            // The counts are taken once here. If the caller's label lists change later, the
            // graphics and cells made from these counts no longer match them.
            _numberRowLabels = rowLabels.Count;
            _numberColumnLabels = columnLabels.Count;

            _cellWidth = cellWidth;
            _cellHeight = cellHeight;
            _fontSize = fontSize;

            _rectangleSpritesList = new List<IRectangleSprite>();

            RowLabels = new List<LabelCell>();
            ColumnLabels = new List<LabelCell>();
            SelectableCells = new List<SelectableCell>();

            DownloadGraphics();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableTable"/> class.
        /// </summary>
        /// <param name="graphicFactory">
        ///    Needed to create checkbox graphics
        /// </param>
        /// <param name="rectangleFactory">
        ///    Needed to create cell backgrounds
        /// </param>
        /// <param name="textFactory">
        ///    Needed to create text for cells
        /// </param>
        /// <param name="mediaSet">
        ///    The media set used to create graphics
        /// </param>
        /// <param name="location">
        ///    The location of the table
        /// </param>
        /// <param name="rowLabels">
        ///    The list of row labels
        /// </param>
        /// <param name="columnLabels">
        ///    The list of column labels
        /// </param>
        /// <param name="cellColor">
        ///    Cell background color
        /// </param>
        /// <param name="cellHighlightColor">
        ///    Color to highlight cell background
        /// </param>
        /// <param name="cellWidth">
        ///    Cell background width
        /// </param>
        /// <param name="cellHeight">
        ///    Cell background height
        /// </param>
        /// <param name="fontSize">
        ///    Label font size
        /// </param>
        public SelectableTable(
            IGraphicFactory graphicFactory,
            IRectangleFactory rectangleFactory,
            ITextFactory textFactory,
            IMediaSet mediaSet,
            Point location,
            List<string> rowLabels,
            List<string> columnLabels,
            Color cellColor,
            Color cellHighlightColor,
            double cellWidth,
            double cellHeight,
            double fontSize)
        {
            _graphicFactory = graphicFactory;
            _rectangleFactory = rectangleFactory;
            _textFactory = textFactory;
            _mediaSet = mediaSet;
            _location = location;

            _rowLabels = rowLabels;
            _columnLabels = columnLabels;
            _numberRowLabels = rowLabels.Count;
            _numberColumnLabels = columnLabels.Count;

            _cellWidth = cellWidth;
            _cellHeight = cellHeight;
            _fontSize = fontSize;

            _cellColor = cellColor;
            _cellHighlightColor = cellHighlightColor;

            _rectangleSpritesList = new List<IRectangleSprite>();

            RowLabels = new List<LabelCell>();
            ColumnLabels = new List<LabelCell>();
            SelectableCells = new List<SelectableCell>();

            DownloadGraphics();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableTable"/> class.
        /// </summary>
        /// <param name="graphicFactory">
        ///    Needed to create checkbox graphics
        /// </param>
        /// <param name="rectangleFactory">
        ///    Needed to create cell backgrounds
        /// </param>
        /// <param name="textFactory">
        ///    Needed to create text for cells
        /// </param>
        /// <param name="mediaSet">
        ///    The media set used to create graphics
        /// </param>
        /// <param name="location">
        ///    The location of the table
        /// </param>
        /// <param name="rowLabels">
        ///    The list of row labels
        /// </param>
        /// <param name="columnLabels">
        ///    The list of column labels
        /// </param>
        /// <param name="checkbox">
        ///    The checkbox graphic name
        /// </param>
        /// <param name="checkboxSelected">
        ///    The selected checkbox graphic name
        /// </param>
        /// <param name="correctMark">
        ///    The correct answer graphic name
        /// </param>
        /// <param name="incorrectMark">
        ///    The incorrect answer graphic name
        /// </param>
        /// <param name="checkboxGraphicSize">
        ///    The checkbox width and height (pixels)
        /// </param>
        /// <param name="feedbackGraphicSize">
        ///    The feedback graphics width and height (pixels)
        /// </param>
        /// <param name="cellWidth">
        ///    Cell background width
        /// </param>
        /// <param name="cellHeight">
        ///    Cell background height
        /// </param>
        /// <param name="fontSize">
        ///    Label font size
        /// </param>
        public SelectableTable(
            IGraphicFactory graphicFactory,
            IRectangleFactory rectangleFactory,
            ITextFactory textFactory,
            IMediaSet mediaSet,
            Point location,
            List<string> rowLabels,
            List<string> columnLabels,
            string checkbox,
            string checkboxSelected,
            string correctMark,
            string incorrectMark,
            double checkboxGraphicSize,
            double feedbackGraphicSize,
            double cellWidth,
            double cellHeight,
            double fontSize)
        {
            _graphicFactory = graphicFactory;
            _rectangleFactory = rectangleFactory;
            _textFactory = textFactory;
            _mediaSet = mediaSet;
            _location = location;

            _rowLabels = rowLabels;
            _columnLabels = columnLabels;
            _numberRowLabels = rowLabels.Count;
            _numberColumnLabels = columnLabels.Count;

            _cellWidth = cellWidth;
            _cellHeight = cellHeight;
            _fontSize = fontSize;

            _checkboxMediaName = checkbox;
            _checkboxSelectedMediaName = checkboxSelected;
            _correctMarkMediaName = correctMark;
            _incorrectMarkMediaName = incorrectMark;
            _feedbackGraphicSize = feedbackGraphicSize;
            _checkboxGraphicSize = checkboxGraphicSize;

            _rectangleSpritesList = new List<IRectangleSprite>();
            
            RowLabels = new List<LabelCell>();
            ColumnLabels = new List<LabelCell>();
            SelectableCells = new List<SelectableCell>();

            DownloadGraphics();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableTable"/> class.
        /// </summary>
        /// <param name="graphicFactory">
        ///    Needed to create checkbox graphics
        /// </param>
        /// <param name="rectangleFactory">
        ///    Needed to create cell backgrounds
        /// </param>
        /// <param name="textFactory">
        ///    Needed to create text for cells
        /// </param>
        /// <param name="mediaSet">
        ///    The media set used to create graphics
        /// </param>
        /// <param name="location">
        ///    The location of the table
        /// </param>
        /// <param name="rowLabels">
        ///    The list of row labels
        /// </param>
        /// <param name="columnLabels">
        ///    The list of column labels
        /// </param>
        /// <param name="cellColor">
        ///    Cell background color
        /// </param>
        /// <param name="cellHighlightColor">
        ///    Color to highlight cell background
        /// </param>
        /// <param name="checkbox">
        ///    The checkbox graphic name
        /// </param>
        /// <param name="checkboxSelected">
        ///    The selected checkbox graphic name
        /// </param>
        /// <param name="correctMark">
        ///    The correct answer graphic name
        /// </param>
        /// <param name="incorrectMark">
        ///    The incorrect answer graphic name
        /// </param>
        /// <param name="checkboxGraphicSize">
        ///    The checkbox width and height (pixels)
        /// </param>
        /// <param name="feedbackGraphicSize">
        ///    The feedback graphics width and height (pixels)
        /// </param>
        /// <param name="cellWidth">
        ///    Cell background width
        /// </param>
        /// <param name="cellHeight">
        ///    Cell background height
        /// </param>
        /// <param name="fontSize">
        ///    Label font size
        /// </param>
        public SelectableTable(
            IGraphicFactory graphicFactory,
            IRectangleFactory rectangleFactory,
            ITextFactory textFactory,
            IMediaSet mediaSet,
            Point location,
            List<string> rowLabels,
            List<string> columnLabels,
            Color cellColor,
            Color cellHighlightColor,
            string checkbox,
            string checkboxSelected,
            string correctMark,
            string incorrectMark,
            double checkboxGraphicSize,
            double feedbackGraphicSize,
            double cellWidth,
            double cellHeight,
            double fontSize)
        {
            _graphicFactory = graphicFactory;
            _rectangleFactory = rectangleFactory;
            _textFactory = textFactory;
            _mediaSet = mediaSet;
            _location = location;

            _rowLabels = rowLabels;
            _columnLabels = columnLabels;
            _numberRowLabels = rowLabels.Count;
            _numberColumnLabels = columnLabels.Count;

            _cellWidth = cellWidth;
            _cellHeight = cellHeight;
            _fontSize = fontSize;

            _cellColor = cellColor;
            _cellHighlightColor = cellHighlightColor;
            _checkboxMediaName = checkbox;
            _checkboxSelectedMediaName = checkboxSelected;
            _correctMarkMediaName = correctMark;
            _incorrectMarkMediaName = incorrectMark;
            _feedbackGraphicSize = feedbackGraphicSize;
            _checkboxGraphicSize = checkboxGraphicSize;

            _rectangleSpritesList = new List<IRectangleSprite>();

            RowLabels = new List<LabelCell>();
            ColumnLabels = new List<LabelCell>();
            SelectableCells = new List<SelectableCell>();

            DownloadGraphics();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The labels on the left side of the table
        /// </summary>
        /// <seealso cref="Cell"/>
        /// <seealso cref="LabelCell"/>
        /// <seealso cref="SelectableCell"/>
        public List<LabelCell> RowLabels { get; private set; }

        /// <summary>
        /// The labels on the top of the table
        /// </summary>
        /// <seealso cref="Cell"/>
        /// <seealso cref="LabelCell"/>
        /// <seealso cref="SelectableCell"/>
        public List<LabelCell> ColumnLabels { get; private set; }

        /// <summary>
        /// The selectable checkbox cells
        /// </summary>
        /// <seealso cref="Cell"/>
        /// <seealso cref="LabelCell"/>
        /// <seealso cref="SelectableCell"/>
        public List<SelectableCell> SelectableCells { get; private set; }

        /// <summary>
        /// Gets the width of the cell.
        /// </summary>
        /// <value>
        /// The width of the cell.
        /// </value>
        public double CellWidth
        {
            get
            {
                return _cellWidth;
            }
        }

        /// <summary>
        /// Gets the height of the cell.
        /// </summary>
        /// <value>
        /// The height of the cell.
        /// </value>
        public double CellHeight
        {
            get
            {
                return _cellHeight;
            }
        }
        #endregion

        #region Initializing methods
        /// <summary>
        /// Creates the graphics and rectangles used by the table.
        /// </summary>
        private void DownloadGraphics()
        {
            // One set of the four graphics is made for each selectable cell, so list index i lines
            // up with SelectableCells[i] in CreateLabels.
            var graphicCount = _numberRowLabels * _numberColumnLabels;
            for (var i = 0; i < graphicCount; i++)
            {
                var checkbox = _graphicFactory.Create(_mediaSet, _checkboxMediaName, null, false);
                var checkboxSelected = _graphicFactory.Create(_mediaSet, _checkboxSelectedMediaName, null, false);
                var correctMark = _graphicFactory.Create(_mediaSet, _correctMarkMediaName, null, false);
                var incorrectMark = _graphicFactory.Create(_mediaSet, _incorrectMarkMediaName, null, false);

                // Only the selected checkbox gets the gray tint effect; the other three graphics
                // keep whatever the factory gave them.
                checkboxSelected.GrayEffect = _defaultGrayEffect;

                _checkboxGraphics.Add(checkbox);
                _checkboxSelectedGraphics.Add(checkboxSelected);
                _correctMarkGraphics.Add(correctMark);
                _incorrectMarkGraphics.Add(incorrectMark);
            }

            // The background has to exist before the cell rectangles are made, because
            // CreateRectangle passes it to the factory as their parent.
            CreateBackground();

            // One rectangle for each row label, each column label and each selectable cell, plus
            // one for the empty top-left corner. CreateLabels takes them in that same order
            // through GetNextRectangle. With 3 rows and 4 columns that makes 3 + 4 + 12 + 1 = 20.
            var rectangleCount = (_numberRowLabels) + (_numberColumnLabels) + (_numberRowLabels * _numberColumnLabels) + 1;
            for (var i = 0; i < rectangleCount; i++)
            {
                _rectangleSpritesList.Add(CreateRectangle());
            }
        }

        #region Rectangle stuff
        /// <summary>
        /// Creates a rectangle sprite (used for label and cell backgrounds).
        /// </summary>
        /// <returns>
        /// A rectangle sprite with default properties.
        /// </returns>
        private IRectangleSprite CreateRectangle()
        {
            var rectangle = _rectangleFactory.Create(_background);
            rectangle.Width = _cellWidth;
            rectangle.Height = _cellHeight;
            rectangle.SetColor(_cellColor);
            rectangle.HighlightEffect = new TintEffect { TintColor = _cellHighlightColor };
            return rectangle;
        }

        private void CreateBackground()
        {
            _background = _rectangleFactory.Create(null);
            // The black background is sized to hold every cell, the extra label column and label
            // row included, plus a 2-pixel gap for each, so the black shows through as grid lines.
            // With 150-wide cells and 3 columns the width is 150 * 4 + 2 * 4 = 608.
            _background.Width = (_cellWidth * (_numberColumnLabels + 1)) + (2 * (_numberColumnLabels + 1));
            _background.Height = (_cellHeight * (_numberRowLabels + 1)) + (2 * (_numberRowLabels + 1));
            _background.SetColor(Colors.Black);
            _background.Location = _location;
        }

        /// <summary>
        /// Gets the next rectangle sprite in the list.  Used for retrieval.
        /// </summary>
        /// <returns>The next rectangle in the list.</returns>
        private IRectangleSprite GetNextRectangle()
        {
            // Return a pre-created rectangle from the list, if one exists
            if (_rectangleCounter < _rectangleSpritesList.Count)
            {
                var sprite = _rectangleSpritesList[_rectangleCounter];
                _rectangleCounter++;
                return sprite;
            }

            // No rectangles available, so create a new one
            return _rectangleFactory.Create(_background);
        }
        #endregion

        #region Cell creation
        /// <summary>
        /// Creates all selectable cells and their labels.
        /// </summary>
        private void CreateLabels()
        {
            // Top-left rectangle
            var emptyRectangle = GetNextRectangle();
            // The top-left corner is stored as the first entry of RowLabels, so RowLabels.Count is
            // one more than the number of row labels.
            var filler = _textFactory.Create(string.Empty, null);
            var fillerCell = new LabelCell(emptyRectangle, filler, _fontSize);
            RowLabels.Add(fillerCell);

            // Row labels on the left
            foreach (var rowLabel in _rowLabels)
            {
                var rowRectangle = GetNextRectangle();
                var rowText = _textFactory.Create(rowLabel, null);
                var rowLabelCell = new LabelCell(rowRectangle, rowText, _fontSize);
                RowLabels.Add(rowLabelCell);
            }

            // Labels across top
            foreach (var columnLabel in _columnLabels)
            {
                var columnRectangle = GetNextRectangle();
                var columnText = _textFactory.Create(columnLabel, null);
                var columnLabelCell = new LabelCell(columnRectangle, columnText, _fontSize);
                ColumnLabels.Add(columnLabelCell);
            }

            // Selectable cells, read row by row, column by column
            var selectableCellCount = _numberRowLabels * _numberColumnLabels;
            for (var i = 0; i < selectableCellCount; i++)
            {
                var cellRectangle = GetNextRectangle();
                var checkbox = _checkboxGraphics[i];
                var checkboxSelected = _checkboxSelectedGraphics[i];
                var correctMark = _correctMarkGraphics[i];
                var incorrectMark = _incorrectMarkGraphics[i];
                var cell = new SelectableCell(
                    cellRectangle,
                    checkbox,
                    checkboxSelected,
                    correctMark,
                    incorrectMark,
                    _checkboxGraphicSize,
                    _feedbackGraphicSize);

                cell.CellPressed += SelectableCellOnCellPressed;

                SelectableCells.Add(cell);
            }
        }

        /// <summary>
        /// Registered for every selectable cell in CreateLabels. A sender that is not a
        /// SelectableCell is ignored.
        /// </summary>
        private void SelectableCellOnCellPressed(object sender, PressEventArgs pressEventArgs)
        {
            var selectableCell = sender as SelectableCell;
            if (selectableCell == null)
            {
                return;
            }
            selectableCell.ToggleCheckbox();
        }
        #endregion
        #endregion

        #region Cell locations
        /// <summary>
        /// Lays out the cells in a grid based on the cell background dimensions
        /// and number of rows and columns.  The left column is placed row by
        /// row, each row followed by its selectable cells, then the top row is
        /// placed column by column.
        /// </summary>
        public void LayoutCells()
        {
            // The labels and cells are built here, not in the constructor, on the first call only;
            // a later call lays out the same cells again.
            if (RowLabels.Count == 0)
            {
                CreateLabels();
            }
            // Starts one row-step above the table so the first pass through the loop lands the
            // filler cell at y = 1; each step is CellHeight plus a 2-pixel gap. With CellHeight 65
            // the start is y = -66, and rows land at 1, 68, 135 and so on.
            var rowStartPoint = new Point(1, 1 - CellHeight - 2);
            var index = 0;
            for (var i = 0; i < RowLabels.Count; i++)
            {
                RowLabels[i].SetCellLocation(new Point(rowStartPoint.X, rowStartPoint.Y + CellHeight + 2));
                rowStartPoint = new Point(rowStartPoint.X, rowStartPoint.Y + CellHeight + 2);

                // Row 0 is the empty top-left filler added first in CreateLabels, so it has no
                // selectable cells beside it; index only advances on real label rows.
                if (i == 0)
                {
                    continue;
                }

                for (var j = 0; j < ColumnLabels.Count; j++)
                {
                    // A selectable cell in column j sits one cell-plus-gap to the right for each
                    // column before it, counting the label column. With CellWidth 150 and j = 0
                    // that gives x = 1 + 152 = 153; j = 1 gives 305.
                    SelectableCells[index].SetCellLocation(new Point(rowStartPoint.X + (CellWidth * (j + 1)) + (2 * (j + 1)), rowStartPoint.Y));
                    index++;
                }
            }

            // Column labels share the top row with the filler cell at (1, 1), so each one steps
            // right by CellWidth plus the 2-pixel gap before it is placed. The first column label
            // lands at x = 153, matching the selectable cells below it.
            var columnStartPoint = new Point(1, 1);
            foreach (var columnLabel in ColumnLabels)
            {
                columnLabel.SetCellLocation(new Point(columnStartPoint.X + CellWidth + 2, columnStartPoint.Y));
                columnStartPoint = new Point(columnStartPoint.X + CellWidth + 2, columnStartPoint.Y);
            }
        }
        #endregion

        #region Cell enable / disable
        /// <summary>
        /// Enables all selectable cells.
        /// </summary>
        public void EnableSelectableCells()
        {
            foreach (var selectableCell in SelectableCells)
            {
                selectableCell.Enable(false);
            }
        }

        /// <summary>
        /// Disables all selectable cells.
        /// </summary>
        public void DisableSelectableCells()
        {
            foreach (var selectableCell in SelectableCells)
            {
                selectableCell.Disable(false);
            }
        }

        public void EnableCell(int row, int column)
        {
            // Row and column are counted from 1. With 4 columns, row 2 and column 3 give index (2
            // - 1) * 4 + 2 = 6. Values out of range make the list indexer throw.
            var index = (row - 1) * _numberColumnLabels;
            index += column - 1;
            SelectableCells[index].Enable(false);
        }

        public void DisableCell(int row, int column)
        {
            // Uses the same 1-based row-major index as EnableCell.
            var index = (row - 1) * _numberColumnLabels;
            index += column - 1;
            SelectableCells[index].Disable(false);
        }
        #endregion

        #region User feedback

        /// <summary>
        /// shouldBeChecked is read by cell index in the same row-major order and must hold at least
        /// one entry per selectable cell, or the indexer throws. The returned list records, for
        /// each cell, whether the learner ticked it, right or wrong. Only a correctly ticked cell
        /// is passed false when disabled; an incorrectly ticked one is passed true.
        /// </summary>
        public List<bool> ShowAnswerFeedback(List<bool> shouldBeChecked)
        {
            var userCheckedAnswer = new List<bool>();
            for (var i = 0; i < SelectableCells.Count; i++)
            {
                if (SelectableCells[i].IsSelected() && shouldBeChecked[i])
                {
                    SelectableCells[i].Disable(false);
                    SelectableCells[i].ShowCorrectFeedback();
                    userCheckedAnswer.Add(true);
                }
                else if (SelectableCells[i].IsSelected() && !shouldBeChecked[i])
                {
                    SelectableCells[i].Disable(true);
                    SelectableCells[i].ShowIncorrectFeedback();
                    userCheckedAnswer.Add(true);
                }
                else
                {
                    SelectableCells[i].HideFeedback();
                    userCheckedAnswer.Add(false);
                }
            }
            return userCheckedAnswer;
        }

        /// <summary>
        /// Hides the answer feedback.
        /// </summary>
        public void HideAnswerFeedback()
        {
            foreach (var selectableCell in SelectableCells)
            {
                selectableCell.HideFeedback();
            }
        }

        /// <summary>
        /// The result is true only where the learner ticked a cell that should be ticked. Ticked
        /// cells that should not be are reported through IsSelected, read before Unselect clears
        /// it, so that value is the learner's choice, not the revealed answer. Every cell that
        /// should be ticked is then selected and highlighted whether or not the learner ticked it.
        /// </summary>
        public List<bool> ShowCorrectAnswers(List<bool> shouldBeChecked)
        {
            var userCheckedAnswer = new List<bool>();
            for (var i = 0; i < SelectableCells.Count; i++)
            {
                if (shouldBeChecked[i])
                {
                    if (SelectableCells[i].IsSelected())
                    {
                        SelectableCells[i].ShowCorrectFeedback();
                        userCheckedAnswer.Add(true);
                    }
                    else
                    {
                        userCheckedAnswer.Add(false);
                    }
                    SelectableCells[i].Select();
                    SelectableCells[i].Highlight();
                }
                else
                {
                    userCheckedAnswer.Add(SelectableCells[i].IsSelected());
                    SelectableCells[i].Unselect();
                    SelectableCells[i].HideFeedback();
                    SelectableCells[i].LightenCheckbox();
                }
            }
            return userCheckedAnswer;
        }

        /// <summary>
        /// Reverses the highlight and selection set by ShowCorrectAnswers. This also clears the
        /// learner's own ticks, because Unselect runs on every cell.
        /// </summary>
        public void HideCorrectAnswers()
        {
            foreach (var selectableCell in SelectableCells)
            {
                selectableCell.Unhighlight();
                selectableCell.Unselect();
                selectableCell.HideFeedback();
            }
        }
        #endregion

        #region Hide / Show table

        /// <summary>
        /// Hide the table.
        /// </summary>
        public void HideTable()
        {
            foreach (var selectableCell in SelectableCells)
            {
                selectableCell.Hide();
            }
            foreach (var rowLabel in RowLabels)
            {
                rowLabel.Hide();
            }
            foreach (var columnLabel in ColumnLabels)
            {
                columnLabel.Hide();
            }
            // The background is the root sprite, so hiding it may also affect the cells parented
            // to it. The cells are still hidden one by one above.
            _background.Visible = false;
        }

        /// <summary>
        /// Clears feedback only on cells showing the incorrect mark, so correct marks stay visible.
        /// </summary>
        public void HideAllIncorrectFeedback()
        {
            foreach (var selectableCell in SelectableCells)
            {
                if (selectableCell.IsIncorrectGraphicVisible())
                {
                    selectableCell.HideFeedback();
                }
            }
        }

        /// <summary>
        /// Clears feedback only on cells showing the correct mark, so incorrect marks stay visible.
        /// </summary>
        public void HideAllCorrectFeedback()
        {
            foreach (var selectableCell in SelectableCells)
            {
                if (selectableCell.IsCorrectGraphicVisible())
                {
                    selectableCell.HideFeedback();
                }
            }
        }

        /// <summary>
        /// Shows the table.
        /// </summary>
        public void ShowTable()
        {
            foreach (var selectableCell in SelectableCells)
            {
                selectableCell.Show();
            }
            foreach (var rowLabel in RowLabels)
            {
                rowLabel.Show();
            }
            foreach (var columnLabel in ColumnLabels)
            {
                columnLabel.Show();
            }
            _background.Visible = true;
        }
        #endregion

        #region Get helper method
        public Color GetCellColor()
        {
            return _cellColor;
        }

        public Color GetCellHighlightColor()
        {
            return _cellHighlightColor;
        }
        #endregion

        /// <summary>
        /// The cells and labels are disposed before the rectangles they were built on. The
        /// background is disposed first even though it is the parent of those rectangles.
        /// </summary>
        public void Dispose()
        {
            _background.Dispose();
            foreach (var cell in SelectableCells)
            {
                cell.Dispose();
            }
            foreach (var rowLabel in RowLabels)
            {
                rowLabel.Dispose();
            }
            foreach (var columnLabel in ColumnLabels)
            {
                columnLabel.Dispose();
            }
            foreach (var rectangle in _rectangleSpritesList)
            {
                rectangle.Dispose();
            }
        }

        /// <summary>
        /// Gets the top grouping sprite of the class.
        /// </summary>
        /// <returns>
        /// The top grouping sprite
        /// </returns>
        public ISprite GetRootSprite()
        {
            return _background;
        }

        #region IDownloadable

        /// <summary>
        /// Gets a value indicating whether all the graphics required by the class have been downloaded or not.
        /// </summary>
        /// <value>
        /// True if downloaded, otherwise false
        /// </value>
        public bool IsDownloaded
        {
            // Only the four checkbox and feedback graphic lists are checked. The rectangles and
            // label text are not part of this test.
            get
            {
                var checkboxGraphicsDownloaded =
                    _checkboxGraphics.All(x => x.IsDownloaded);
                var checkboxSelectedGraphicsDownloaded =
                    _checkboxSelectedGraphics.All(x => x.IsDownloaded);
                var correctMarkGraphicsDownloaded =
                    _correctMarkGraphics.All(x => x.IsDownloaded);
                var incorrectMarkGraphicsDownloaded =
                    _incorrectMarkGraphics.All(x => x.IsDownloaded);

                return checkboxGraphicsDownloaded &&
                    checkboxSelectedGraphicsDownloaded &&
                    correctMarkGraphicsDownloaded &&
                    incorrectMarkGraphicsDownloaded;
            }
        }

        /// <summary>
        /// Downloads the graphics required by the class.
        /// </summary>
        /// <returns>
        /// A <see cref="DownloadWaitEvent"/> used to keep track of downloads.
        /// </returns>
        public DownloadWaitEvent Download()
        {
            return new DownloadWaitEvent(this);
        }

        /// <summary>
        /// Gets or sets a <see cref="MediaElementLoader" />.
        /// It should be added as a Child to the parent sprite when the element is created and removed upon disposal.
        /// When not loading, it will have no visual representation, however, it may change what other parent containing sprites consider their bounds to be.
        /// </summary>
        /// <value>
        /// The element loader.
        /// </value>
        public IMediaElementLoader MediaElementLoader { get; private set; }
        #endregion
    }
}
