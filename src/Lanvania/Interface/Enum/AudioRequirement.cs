namespace Lanvania.Interface.Enum
{
	/// <summary>
	/// Which of an audio's recordings are wanted.
	/// </summary>
	public enum AudioRequirement
	{
		Best
	}
}
