namespace Lanvania.Mercury
{
    /// <summary>
    /// The question put before a track piece is sold back.
    /// </summary>
    public class MazelCoasterSellbackConfirmMenu : uConfirmMenu
    {
    }
}
