namespace Lanvania.Interface.Media
{
	/// <summary>
	/// The kind of a media record; the loader factory picks the loader by it.
	/// </summary>
	public enum MediaType
	{
		Audio,
		Graphic,
		Animation,
		Video,
		AssetBundle
	}
}
