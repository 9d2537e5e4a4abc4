namespace Lanvania.Interface.Framework
{
	/// <summary>
	/// Receives the client's network events (the aggregate hands them to its consumers).
	/// </summary>
	public interface INetworkEvents
	{
		void RequestStarted(string url);

		/// <summary>The request has ended; error is null when it succeeded.</summary>
		void RequestCompleted(string url, string error);
	}
}
