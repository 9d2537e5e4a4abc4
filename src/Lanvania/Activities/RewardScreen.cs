using Assets.Source.Framework.RewardScreen;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;

namespace Lanvania.Activities
{
    /// <summary>
    /// Shows the museum menu; the reward chosen there is handed to the reward interceptor and the
    /// activity ends, so the orchestrator runs the reward next.
    /// </summary>
    public class RewardScreen : IRewardScreen
    {
        private readonly MuseumMenu _menu;
        private readonly IRewardInterceptor _rewardInterceptor;
        private readonly Activity _activity;
        private bool _initialized;

        public RewardScreen(MuseumMenu menu, IRewardInterceptor rewardInterceptor, Activity activity)
        {
            _menu = menu;
            _rewardInterceptor = rewardInterceptor;
            _activity = activity;
        }

        public void Show()
        {
            if (!_initialized)
            {
                _initialized = true;
                _menu.InitializeGraphics();
                _menu.InitializeAudio();
                _menu.SelectionMade += (s, e) =>
                {
                    _menu.Hide();
                    _rewardInterceptor.Select(e.Selection);
                    _activity.End(new ActivityEndedEventArgs());
                };
            }
            _menu.Show();
        }
    }
}
