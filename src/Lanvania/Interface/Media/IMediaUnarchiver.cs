namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Unpacks downloaded media archives into the local media folder.
	/// </summary>
	public interface IMediaUnarchiver
	{
	}
}
