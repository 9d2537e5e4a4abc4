namespace Lanvania.Interface.Enum
{
	/// <summary>
	/// What an audio is; a spoken sentence is language the student hears.
	/// </summary>
	public enum AudioType
	{
		Sound,
		spoken_sentence
	}
}
