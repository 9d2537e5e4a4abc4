namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The rewards of the museum menu; each name is the activity that runs the reward.
    /// </summary>
    public enum RewardSelection
    {
        Avatar,
        Game1,
        Game2,
        Game3,
        Booster
    }
}
