/*
 * Makes web clients that all share the delay handler given at construction; Create passes no call
 * flags unless some are given, and CreateBundleClient passes true as the third argument, where
 * both Create methods pass false.
 */
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
	public class UnityWebClientFactory : IWebClientFactory
	{
		private readonly IDelayHandler _delayHandler;

		public UnityWebClientFactory(IDelayHandler delayHandler)
		{
			_delayHandler = delayHandler;
		}

		public IWebClient Create(string url)
		{
			return new UnityWebClient(url, CallFlags.None, false, _delayHandler);
		}

		public IWebClient Create(string url, CallFlags flags)
		{
			return new UnityWebClient(url, flags, false, _delayHandler);
		}

		public IWebClient CreateBundleClient(string url)
		{
			return new UnityWebClient(url, CallFlags.None, true, _delayHandler);
		}
	}
}
