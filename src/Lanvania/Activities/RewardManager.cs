using Lanvania.Interface.Manager;

namespace Lanvania.Activities
{
    /// <summary>
    /// Keeps the student's rewards.
    /// </summary>
    public class RewardManager : IRewardManager
    {
    }
}
