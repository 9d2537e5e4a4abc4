namespace Lanvania.Mercury
{
    /// <summary>
    /// The track pieces of the coaster's store.
    /// </summary>
    public class MazelCoasterTrackItemManager : ItemManager
    {
    }
}
