using Lanvania.Common.Tasks;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Uniject;

namespace Lanvania.Activities.Media
{
	public class AnimationElement : MediaElement
	{
		private bool _disposed;
		private bool _stubTexture;

		public AnimationElement(ITarAnimationParser tarAnimationParser, byte[] bytes, IStub stub)

		{
			// The fields are filled when parsing completes, and IsReady is set last. If parsing
			// faults or is cancelled, the element is the stub's, as for a failed download.
			tarAnimationParser.Parse(bytes, IMLFile.AudioCompressionType.ToString()).ContinueWith(task =>
			{
				if (task.Status == TaskStatus.RanToCompletion)
				{
					JsonText = task.Result.JSON;
					Texture = task.Result.Atlas;
					AudioClip = task.Result.Sound;
				}
				// A missing JSON or atlas is taken from the stub's animation element, whose texture
				// is left to the stub. A missing sound stays null.
				if (string.IsNullOrEmpty(JsonText))
				{
					JsonText = ((AnimationElement) stub.AnimationElementLoader.MediaElement).JsonText;
				}
				if (Texture == null)
				{
					Texture = ((AnimationElement) stub.AnimationElementLoader.MediaElement).Texture;
					_stubTexture = true;
				}
				IsReady = true;
			});
		}

		public AnimationElement(string jsonText, ITexture2D texture, IAudioClip audioClip)
		{
			JsonText = jsonText;
			Texture = texture;
			AudioClip = audioClip;
		}

		public string JsonText { get; protected set; }
		public ITexture2D Texture { get; protected set; }
		public IAudioClip AudioClip { get; protected set; }
		public bool IsReady { get; protected set; }

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			// _disposed is set only on explicit disposal, so a non-disposing call does not block a
			// later Dispose(true).
			if (disposing)
			{
				if (Texture != null && !_stubTexture)
				{
					Texture.Dispose();
					Texture = null;
				}
				if (AudioClip != null)
				{
					AudioClip.Dispose();
					AudioClip = null;
				}
				JsonText = null;
				_disposed = true;
			}
		}
	}
}
