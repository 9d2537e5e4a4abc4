/*
 * Categories for museum rewards analytics: store, monkey customizer and museum menu.
 */
namespace Lanvania.Interface.Framework
{
    public enum MuseumRewardsAnalyticsEventCategory
    {
        JungleHabitatStore,
        MonkeyCustomizer,
        MuseumMenu
    }
}
