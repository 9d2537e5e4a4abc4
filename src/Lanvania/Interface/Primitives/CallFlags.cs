using System;

namespace Lanvania.Interface.Primitives
{
	/// <summary>
	/// How a web call is made.
	/// </summary>
	[Flags]
	public enum CallFlags
	{
		None = 0,
		LowPriority = 1,
		AddToQueue = 2,
		RetryOnFailure = 4,
		/// <summary>A redirect answer ends the call as a failure instead of being followed.</summary>
		DoNotFollowRedirect = 8,
		DefaultLongFlags = LowPriority | AddToQueue | RetryOnFailure
	}
}
