/*
 * Holds four graphics for one progress marker (neutral, correct, incorrect and correct on a second
 * attempt) and shows the one matching Status while the others stay hidden. All four share one
 * location, one scale and one lifetime, so moving, resizing and disposing act on the whole set.
 * Size and location are read from the neutral graphic. The dot counts as downloaded once all four
 * graphics are.
 */
using Lanvania.Common;
using Lanvania.Interface.Event;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Activities.Media;

namespace Lanvania.Activities.Sprites {
	public class ProgressDot : IDownloadable {
		private readonly IGraphic _neutral;
		private readonly IGraphic _correct;
		private readonly IGraphic _correctOn2ndAttempt;
		private readonly IGraphic _incorrect;

		public ProgressDot(IGraphic neutral, IGraphic correct, IGraphic incorrect, IGraphic correctOn2ndAttempt) {
			_neutral = neutral;
			_correct = correct;
			_incorrect = incorrect;
			_correctOn2ndAttempt = correctOn2ndAttempt;
			// Status starts as Neutral, but nothing is made visible until Initialize or SetStatus
			// runs.
			Status = ProgressDotStatus.Neutral;
		}

		#region ProgressDotStatus

		public ProgressDotStatus Status {
			get; set;
		}

		#endregion

		public virtual void Initialize(double offset) {
			SetStatus(Status);
			// All four graphics sit at the same x offset with y 0, so changing status never moves
			// the dot.
			_correctOn2ndAttempt.Location = _incorrect.Location = _correct.Location = _neutral.Location = new Point(offset, 0);
		}

		public virtual void Show() {
			// Only makes the matching graphic visible and hides nothing, so on its own it can
			// leave two graphics showing; a status outside these four cases shows nothing.
			switch (Status) {
				case ProgressDotStatus.Correct:
					_correct.Visible = true;
					break;
				case ProgressDotStatus.Incorrect:
					_incorrect.Visible = true;
					break;
				case ProgressDotStatus.Neutral:
					_neutral.Visible = true;
					break;
				case ProgressDotStatus.CorrectOn2ndAttempt:
					_correctOn2ndAttempt.Visible = true;
					break;
			}
		}

		public virtual void Hide() {
			_correctOn2ndAttempt.Visible = _incorrect.Visible = _correct.Visible = _neutral.Visible = false;
		}

		public void SetStatus(ProgressDotStatus status) {
			Status = status;
			// Hiding before showing leaves exactly one graphic visible: going from Correct to
			// Incorrect hides the correct graphic and then shows the incorrect one.
			Hide();
			Show();
		}

		public double Width {
			get { return _neutral.Width; }
		}

		public double NaturalWidth {
			get { return _neutral.NaturalWidth; }
		}

		public double Height {
			get { return _neutral.Height; }
		}

		public void Resize(double scaleFactor) {
			_neutral.Resize(scaleFactor, true);
			_correct.Resize(scaleFactor, true);
			_incorrect.Resize(scaleFactor, true);
			_correctOn2ndAttempt.Resize(scaleFactor, true);
		}

		public Point Location {
			get { return _neutral.Location; }
		}

		#region IDisposable Members

		public void Dispose() {
			_neutral.Dispose();
			_correct.Dispose();
			_incorrect.Dispose();
			_correctOn2ndAttempt.Dispose();
		}

		#endregion

		#region IDownloadable Members

		public bool IsDownloaded {
			get { return _neutral.IsDownloaded && _correct.IsDownloaded && _incorrect.IsDownloaded && _correctOn2ndAttempt.IsDownloaded; }
		}

		public DownloadWaitEvent Download() {
			return new DownloadWaitEvent(this);
		}

		public IMediaElementLoader MediaElementLoader { get; private set; }

		#endregion
	}
}
