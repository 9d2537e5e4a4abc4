namespace Lanvania.Mercury
{
    /// <summary>
    /// The coaster's background music, lowered while a voice plays.
    /// </summary>
    public class MazelCoasterAudioManager : AvatarCustomizationAudioManager
    {
    }
}
