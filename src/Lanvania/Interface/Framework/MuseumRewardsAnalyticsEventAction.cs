/*
 * Actions logged in museum rewards analytics: store, customizer and museum menu interactions, plus
 * a menu timer.
 */
namespace Lanvania.Interface.Framework
{
    public enum MuseumRewardsAnalyticsEventAction
    {
        ItemMoved,
        ItemSold,
        StoreButtonPressed,
        MonkeyCustomizerButtonPressed,
        SkinColorSelected,
        FurColorSelected,
        MuseumMenuTimer,
        MuseumMenuButtonPressed
    }
}
