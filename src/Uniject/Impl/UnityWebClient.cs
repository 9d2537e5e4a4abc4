using System;
using System.Collections.Generic;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using UnityEngine;
using UnityEngine.Networking;

namespace Uniject.Impl
{
	/// <summary>
	/// An <see cref="IWebClient"/> over one engine web request, started at construction. The
	/// state is taken from the request when it is polled (IsDone, Error, Progress): the first poll
	/// that sees the request finished raises OnSuccess or OnFailure and completes CompletionTask.
	/// The delay handler polls it every frame until then, so the events and the task come on the
	/// main thread without anyone polling. The payloads are built from the bytes once, on first read.
	/// </summary>
	public class UnityWebClient : IWebClient
	{
		private readonly UnityWebRequest _request;
		private readonly TaskCompletionSource<IWebClient> _completion = new TaskCompletionSource<IWebClient>();
		private readonly bool _bundle;
		private readonly IDelayHandler _delayHandler;
		private bool _finished;
		private ITexture2D _texture;
		private ITexture2D _nonReadableTexture;
		private IAudioClip _audioClip;
		private IMovieTexture _movie;
		private IAssetBundle _assetBundle;

		public UnityWebClient(string url, CallFlags flags, bool bundle, IDelayHandler delayHandler)
		{
			_bundle = bundle;
			_delayHandler = delayHandler;
			_request = UnityWebRequest.Get(url);
			if ((flags & CallFlags.DoNotFollowRedirect) == CallFlags.DoNotFollowRedirect)
			{
				_request.redirectLimit = 0;
			}
			_request.SendWebRequest();
			_delayHandler.EnqueueAction(Poll, 0f);
		}

		private void Poll()
		{
			if (!IsDone)
			{
				_delayHandler.EnqueueAction(Poll, 0f);
			}
		}

		public event EventHandler<WebClientArgs> OnStart;
		public event EventHandler<WebClientArgs> OnSuccess;
		public event EventHandler<WebClientArgs> OnFailure;

		public bool IsDone
		{
			get
			{
				if (!_finished && _request.isDone)
				{
					_finished = true;
					if (OnStart != null) OnStart(this, new WebClientArgs());
					var handler = _request.error == null ? OnSuccess : OnFailure;
					if (handler != null) handler(this, new WebClientArgs());
					_completion.SetResult(this);
				}
				return _finished;
			}
		}

		public string Error
		{
			get { return IsDone ? _request.error : null; }
		}

		public float Progress
		{
			get { return IsDone && _request.error == null ? 1f : _request.downloadProgress; }
		}

		public byte[] Bytes
		{
			get { return IsDone ? _request.downloadHandler.data : null; }
		}

		public string Text
		{
			get { return IsDone ? _request.downloadHandler.text : null; }
		}

		public Dictionary<string, string> ResponseHeaders
		{
			get { return _request.GetResponseHeaders(); }
		}

		public Task<IWebClient> CompletionTask
		{
			get { return _completion.Task; }
		}

		public ITexture2D Texture
		{
			get { return _texture ?? (_texture = LoadTexture(false)); }
		}

		public ITexture2D NonReadableTexture
		{
			get { return _nonReadableTexture ?? (_nonReadableTexture = LoadTexture(true)); }
		}

		public IAudioClip AudioClip
		{
			get { return _audioClip ?? (Bytes == null ? null : _audioClip = new UnityAudioClip(DownloadHandlerAudioClip.GetContent(_request))); }
		}

		public IMovieTexture Movie
		{
			get { return _movie ?? (Bytes == null ? null : _movie = new UnityMovieTexture(DownloadHandlerMovieTexture.GetContent(_request))); }
		}

		public IAssetBundle AssetBundle
		{
			get
			{
				if (_assetBundle == null && _bundle && Bytes != null)
				{
					_assetBundle = new UnityAssetBundle(UnityEngine.AssetBundle.LoadFromMemory(Bytes));
				}
				return _assetBundle;
			}
		}

		private ITexture2D LoadTexture(bool nonReadable)
		{
			if (Bytes == null)
			{
				return null;
			}
			var texture = new Texture2D(2, 2);
			texture.LoadImage(Bytes, nonReadable);
			return new UnityTexture2D(texture);
		}

		public void Dispose()
		{
			_request.Dispose();
		}
	}
}
