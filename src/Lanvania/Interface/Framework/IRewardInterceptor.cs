namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Decides when a reward comes before the next activity, and which.
    /// </summary>
    public interface IRewardInterceptor
    {
        int LevelRequirement(RewardSelection reward);
        bool TimeForRewards();
        RewardSelection SelectedReward();
        void Select(RewardSelection reward);
    }
}
