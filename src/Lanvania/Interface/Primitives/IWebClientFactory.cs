namespace Lanvania.Interface.Primitives
{
	public interface IWebClientFactory
	{
		IWebClient Create(string url);
		IWebClient Create(string url, CallFlags flags);
		/// <summary>A client whose AssetBundle is loaded from the URL as a bundle.</summary>
		IWebClient CreateBundleClient(string url);
	}
}
