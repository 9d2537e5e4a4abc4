namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Reads the media list files every activity shares.
	/// </summary>
	public class CommonFileReader
	{
	}
}
