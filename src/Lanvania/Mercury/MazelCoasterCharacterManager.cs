namespace Lanvania.Mercury
{
    /// <summary>
    /// The coaster's rider, which the player spins to look at.
    /// </summary>
    public class MazelCoasterCharacterManager : Spinnable, ICharacterManager
    {
    }
}
