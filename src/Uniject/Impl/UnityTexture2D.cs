using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
	/// <summary>
	/// The game's handle on an engine Texture2D; disposing destroys it.
	/// </summary>
	public class UnityTexture2D : ITexture2D
	{
		public UnityTexture2D(UnityEngine.Texture2D texture)
		{
			Texture = texture;
		}

		public UnityEngine.Texture2D Texture { get; private set; }

		public void Dispose()
		{
			UnityEngine.Object.Destroy(Texture);
		}
	}
}
