/*
 * Builds a row of progress dots inside a container rectangle. Each dot's graphics are parented to
 * an inner pane that is shifted to keep the shown dots centred. Initialize must run after
 * construction and before any placement: it lays the dots out left to right and sizes the
 * container to fit all of them. Setting NumDots shows the first N dots, hides the rest and moves
 * the pane right by half the hidden span. The container is then placed on a parent, on a nav bar,
 * or at a given y using a fixed width of 800, and every graphic created is recorded for download
 * tracking.
 */
using System;
using System.Collections.Generic;
using Lanvania.Common;
using Lanvania.Interface.Event;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.UI;
using Lanvania.Activities.Media;

namespace Lanvania.Activities.Sprites {
	public class ProgressDots : IProgressDots, ISpritesUsed {
		/// <summary>
		/// Also the default dot count; asking NumDots for more than this hides the whole row.
		/// </summary>
		public const int MAX_DOTS = 12;
		/// <summary>
		/// Space between dots; half of it pads each end of the row.
		/// </summary>
		private readonly int _dotGap;
		protected ProgressDot[] _dots;

		private readonly IRectangleSprite _container;
		private readonly IRectangleSprite _centerPane;

		/// <summary>
		/// Flat list of all four graphics of every dot, in creation order, handed out by
		/// GetSpritesUsed.
		/// </summary>
		private readonly List<IDownloadable> _spritesUsed;

		private INavBar _navBar;
		private int _numDots;
		private ISprite _parent;

		public ProgressDots(GlobalMediaContainer globalMediaContainer, IGraphicFactory graphicFactory, IRectangleFactory rectangleFactory, INavBar navBar, int numberDots = MAX_DOTS, int dotGap = 0) {
			_dotGap = dotGap;
			_dots = new ProgressDot[numberDots];

			_container = rectangleFactory.Create(null);
			_container.ZIndex = 100;
			_centerPane = rectangleFactory.Create(_container);
			// The pane's size is nominal: dots are positioned relative to it, so moving it shifts
			// them all at once.
			_centerPane.Width = 1;
			_centerPane.Height = 1;
			_navBar = navBar;
			var mediaSet = globalMediaContainer.MediaSet;

			_spritesUsed = new List<IDownloadable>();
			for (var i = 0; i < numberDots; i++) {
				var neutral = graphicFactory.Create(mediaSet, "ProgressDot_Neutral", _centerPane, false);
				var correct = graphicFactory.Create(mediaSet, "ProgressDot_Correct", _centerPane, false);
				var incorrect = graphicFactory.Create(mediaSet, "ProgressDot_Incorrect", _centerPane, false);
				var correctOn2ndAttempt = graphicFactory.Create(mediaSet, "ProgressDot_CorrectOn2ndAttempt", _centerPane, false);
				_dots[i] = new ProgressDot(neutral, correct, incorrect, correctOn2ndAttempt);

				_spritesUsed.Add(neutral);
				_spritesUsed.Add(correct);
				_spritesUsed.Add(incorrect);
				_spritesUsed.Add(correctOn2ndAttempt);
			}
		}

		/// <summary>
		/// Leaves _dots, _container and the other fields null, which is the case the Width getter
		/// reports.
		/// </summary>
		protected ProgressDots() {
		}

		#region IProgressDots Members

		public int NumDots {
			get { return _numDots; }
			set {
				// A count above MAX_DOTS hides the container and keeps the previous count; asking
				// for 13 leaves _numDots unchanged.
				if (value > MAX_DOTS) {
					Hide();
					return;
				}

				// Order matters: the dots are shown or hidden first, then the pane is centred for
				// the new hidden count, and only then is the container made visible.
				_numDots = value;
				SetDotsNumber();
				CenterDots();
				Show();
			}
		}

		public ProgressDotStatus GetStatus(int index) {
			return _dots[index].Status;
		}

		/// <summary>
		/// With 12 dots and NumDots 8, four dots are hidden.
		/// </summary>
		private int NumHidden {
			get { return _dots.Length - NumDots; }
		}

		public ISprite Parent {
			get { return _parent; }
			set {
				_parent = value;
				// Reparents the container and then centres it on the new parent, using the
				// container size set by Initialize.
				_container.ChangeParentTo(_parent, false);
				CenterOnParent();
			}
		}

		public void Initialize() {
			// Each dot starts half a gap past the previous dot's right edge plus half a gap: with
			// gap 4 and width 20, dots sit at x 2, 26 and 50.
			var offset = _dotGap / 2.0;
			foreach (var dot in _dots) {
				dot.Initialize(offset);
				offset += _dotGap + dot.Width;
			}
			// Width is count × (dot width + gap), for example 12 × 24 = 288, which covers the
			// half-gap margins at both ends; dot 0's size stands for every dot, so at least one
			// dot must exist.
			_container.Width = _dots.Length*(_dots[0].Width + _dotGap);
			_container.Height = _dots[0].Height;
		}

		private void SetDotsNumber() {
			for (int i = 0; i < NumDots; i++) {
				_dots[i].Show();
			}
			for (int i = NumDots; i < _dots.Length; i++) {
				_dots[i].Hide();
			}
		}

		private void CenterDots() {
			// Hidden dots are the rightmost ones, so the visible ones shift right by half the
			// hidden span; 4 hidden with width 20 and gap 4 gives 4*24/2=48.
			_centerPane.Location = new Point(NumHidden*(_dots[0].Width + _dotGap)/2.0, 0);
		}

		public virtual void SetStatus(ProgressDotStatus status, int index) {
			// An index at or past the array length is ignored rather than throwing.
			if (index >= _dots.Length) {
				return;
			}
			_dots[index].SetStatus(status);
		}

		public Point Location {
			get { return _container.Location; }
			set { _container.Location = value; }
		}

		public double Width {
			get {
				if (_container != null) {
					return _container.Width;
				}
				throw new NullReferenceException("_container is not initialized. Call Initialize() before getting Width.");
			}
		}

		public void Hide() {
			_container.Visible = false;
		}

		public void Show() {
			_container.Visible = true;
		}

		public bool AttachToNavBar(ISprite navbar) {
			// The container is reparented and the nav bar recorded before the checks, so it moves
			// even when it is then hidden; the checks look at the array length, not NumDots.
			_container.ChangeParentTo(navbar, false);
			_parent = navbar;

			if (_dots == null || _dots.Length == 0 || _dots.Length > MAX_DOTS) {
				_container.Visible = false;
				return false;
			}

			CenterOnParent();
			return true;
		}

		public void CenterOnScreenAtY(int y) {
			if (_dots == null || _dots.Length == 0) {
				return;
			}

			// A container 288 wide gets x (800 − 288) / 2 = 256.
			var xOffset = (800 - _container.Width)/2.0;

			_container.Location = new Point(xOffset, y);
		}

		public void CenterOnParent() {
			if (_parent == null) {
				return;
			}

			var parentWidth = _parent.Width;
			var containerWidth = _container.Width;
			// Centres on both axes in the parent's coordinates: a 400×60 parent and a 288×20
			// container give (56, 20).
			var xOffset = (parentWidth - containerWidth)/2.0;

			var parentHeight = _parent.Height;
			var containerHeight = _container.Height;
			var yOffset = (parentHeight - containerHeight)/2.0;

			_container.Location = new Point(xOffset, yOffset);
		}

		#endregion

		#region IDisposable Members

		public void Dispose() {
			foreach (var dot in _dots) {
				dot.Dispose();
			}
		}

		#endregion

		#region IDownloadable Members

		public bool IsDownloaded {
			get {
				var downloaded = true;
				foreach (var dot in _dots) {
					// The &= operator visits every dot instead of stopping at the first false one;
					// with no dots the result is true.
					downloaded &= dot.IsDownloaded;
				}
				return downloaded;
			}
		}

		public DownloadWaitEvent Download() {
			return new DownloadWaitEvent(this);
		}

		public IMediaElementLoader MediaElementLoader { get; private set; }

		#endregion

		public List<IDownloadable> GetSpritesUsed() {
			// Returns the live list, not a copy, so changes by callers affect this instance.
			return _spritesUsed;
		}
	}
}
