namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Finds where a media file is, locally or on a media server.
	/// </summary>
	public interface IMediaLocator
	{
	}
}
