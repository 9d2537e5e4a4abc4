using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Unpacks an animation archive (a tar holding the animation's JSON, its atlas image and its sound).
	/// </summary>
	public interface ITarAnimationParser
	{
		Task<TarAnimation> Parse(byte[] tarBytes, string audioCompressionType);
	}
}
