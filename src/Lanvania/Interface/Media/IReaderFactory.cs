namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Creates readers of downloaded media archives.
	/// </summary>
	public interface IReaderFactory
	{
	}
}
