namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Checks downloaded media against its hash.
	/// </summary>
	public class MediaDownloadVerifier
	{
	}
}
