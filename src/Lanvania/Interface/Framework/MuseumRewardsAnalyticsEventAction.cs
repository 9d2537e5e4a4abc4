namespace Lanvania.Interface.Framework
{
    public enum MuseumRewardsAnalyticsEventAction
    {
        ItemMoved,
        ItemSold
    }
}
