namespace Lanvania.Interface.Framework
{
	/// <summary>
	/// Receives the client's network events (the aggregate hands them to its consumers).
	/// </summary>
	public interface INetworkEvents
	{
	}
}
