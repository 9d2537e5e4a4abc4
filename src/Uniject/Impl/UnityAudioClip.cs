using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
	/// <summary>
	/// The game's handle on an engine AudioClip; disposing destroys it.
	/// </summary>
	public class UnityAudioClip : IAudioClip
	{
		public UnityAudioClip(UnityEngine.AudioClip clip)
		{
			Clip = clip;
		}

		public UnityEngine.AudioClip Clip { get; private set; }

		public void Dispose()
		{
			UnityEngine.Object.Destroy(Clip);
		}
	}
}
