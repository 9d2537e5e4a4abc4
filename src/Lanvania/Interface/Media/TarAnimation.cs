using Lanvania.Interface.Primitives;

namespace Lanvania.Interface.Media
{
	/// <summary>
	/// The parts of an unpacked animation archive; a part the archive lacks is null.
	/// </summary>
	public class TarAnimation
	{
		public string JSON { get; set; }
		public ITexture2D Atlas { get; set; }
		public IAudioClip Sound { get; set; }
	}
}
