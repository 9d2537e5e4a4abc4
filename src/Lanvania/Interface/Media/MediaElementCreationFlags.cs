using System;

namespace Lanvania.Interface.Media
{
	[Flags]
	public enum MediaElementCreationFlags
	{
		None = 0,
		/// <summary>Load the media shipped with the application instead of downloading it.</summary>
		Embedded = 1,
		/// <summary>Keep a texture whose pixels can be read back.</summary>
		ReadableTexture = 2
	}
}
