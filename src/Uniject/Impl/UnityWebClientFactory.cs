using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
	public class UnityWebClientFactory : IWebClientFactory
	{
		public IWebClient Create(string url)
		{
			return new UnityWebClient(url, CallFlags.None);
		}

		public IWebClient Create(string url, CallFlags flags)
		{
			return new UnityWebClient(url, flags);
		}

		public IWebClient CreateBundleClient(string url)
		{
			return new UnityWebClient(url, CallFlags.None, true);
		}
	}
}
