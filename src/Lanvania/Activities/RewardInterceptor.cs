using System.Collections.Generic;
using Lanvania.Interface.Framework;

namespace Lanvania.Activities
{
    /// <summary>
    /// A reward chosen at the museum menu is run before the next activity, once. Each reward is
    /// unlocked at a student level, in the order of the menu's buttons.
    /// </summary>
    public class RewardInterceptor : IRewardInterceptor
    {
        private static readonly Dictionary<RewardSelection, int> Levels = new Dictionary<RewardSelection, int>
        {
            { RewardSelection.Avatar, 1 },
            { RewardSelection.Game3, 2 },
            { RewardSelection.Booster, 3 },
            { RewardSelection.Game1, 4 },
            { RewardSelection.Game2, 5 }
        };

        private RewardSelection? _selected;

        public int LevelRequirement(RewardSelection reward)
        {
            return Levels[reward];
        }

        public void Select(RewardSelection reward)
        {
            _selected = reward;
        }

        public bool TimeForRewards()
        {
            return _selected.HasValue;
        }

        /// <summary>The chosen reward; it is taken, so the next ending goes on to an activity.</summary>
        public RewardSelection SelectedReward()
        {
            var reward = _selected.Value;
            _selected = null;
            return reward;
        }
    }
}
