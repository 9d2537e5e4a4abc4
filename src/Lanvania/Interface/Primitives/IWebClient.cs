using System;
using System.Collections.Generic;
using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Primitives
{
	/// <summary>
	/// One download of one URL (http, https or file), started when the client is created. Its
	/// state is polled: IsDone, Progress and Error; the payload is read in the form wanted.
	/// </summary>
	public interface IWebClient : IDisposable
	{
		event EventHandler<WebClientArgs> OnStart;
		event EventHandler<WebClientArgs> OnSuccess;
		event EventHandler<WebClientArgs> OnFailure;

		bool IsDone { get; }
		/// <summary>Null while running and after a success.</summary>
		string Error { get; }
		ITexture2D Texture { get; }
		ITexture2D NonReadableTexture { get; }
		IAudioClip AudioClip { get; }
		string Text { get; }
		IMovieTexture Movie { get; }
		IAssetBundle AssetBundle { get; }
		byte[] Bytes { get; }
		float Progress { get; }
		Dictionary<string, string> ResponseHeaders { get; }
		/// <summary>Completes with this client when the download ends, whether it failed or not.</summary>
		Task<IWebClient> CompletionTask { get; }
	}
}
