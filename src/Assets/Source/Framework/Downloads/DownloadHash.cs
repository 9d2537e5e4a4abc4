namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// The hash a bulk media download is checked against.
	/// </summary>
	public class DownloadHash
	{
	}
}
