using Lanvania.Interface.Framework;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Before the activity starts, downloads the device's media in bulk.
	/// </summary>
	public class DeviceDownloadMediaAction : IPreGameAction
	{
	}
}
