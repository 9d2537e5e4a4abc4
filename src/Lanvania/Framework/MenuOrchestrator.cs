/*
 * Sets up a menu-mode activity session. On construction it restores the student's first language
 * and language support options from stored preferences, picks the second language from the stored
 * product feature, hooks the activity's Ended event and the pause screen's exit button, then
 * starts processing. Constructing with no current activity throws. When an activity ends, the next
 * one is chosen in priority order: a reward if the interceptor says it is time, then a queued
 * activity, then whatever the ended event names, else the loader's default. Pressing exit on the
 * pause screen asks the loader for its default next activity.
 */
using System;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Common.Primitives;
using Lanvania.Common.Support;
using Lanvania.Interface;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Static;

namespace Lanvania.Framework
{
    public class MenuOrchestrator: ActivityOrchestrator
    {
        private readonly IPauseScreen _pauseScreen;
        private IRewardInterceptor _rewardInterceptor;

        public MenuOrchestrator(GameObjectBase gameObject, IActivity activity, ILogger logger, IPreferences preferences, IActivityLoader activityLoader, IPauseScreen pauseScreen, ISessionTimes sessionTimes, ApplicationGeneralEvents events, IRewardInterceptor rewardInterceptor)
            : base(gameObject, activity, logger, preferences, activityLoader, sessionTimes, events)
        {
            _rewardInterceptor = rewardInterceptor;
            _pauseScreen = pauseScreen;

            // Preferences are loaded and handlers subscribed only when the base constructor
            // produced a current activity; otherwise nothing is hooked before the throw.
            if (CurrentActivity != null)
            {
                // Each preference is applied only when the key exists and its string converts to
                // the enum; otherwise the Student value is left unchanged.
                if (Preferences.HasKey("MenuModeStudentL1"))
                {
                    var stuedntL1 = Preferences.GetString("MenuModeStudentL1");
                    Language enumStudentL1;
                    if (stuedntL1.ToEnum(out enumStudentL1))
                    {
                        Student.L1 = enumStudentL1;
                    }
                }

                if (Preferences.HasKey("MenuModeStudentLanguageSupportOptions"))
                {
                    var studentLanguageSupportOptions = Preferences.GetString("MenuModeStudentLanguageSupportOptions");
                    LanguageSupportOptions enumStudentLanguageSupportOptions;
                    if (studentLanguageSupportOptions.ToEnum(out enumStudentLanguageSupportOptions))
                    {
                        Student.LanguageSupportOptions = enumStudentLanguageSupportOptions;
                    }
                }

                Product degartoFeature;
                // A missing or unconvertible feature falls back to default(Product); any value
                // other than Product.English sets L2 to Español.
                if (!preferences.GetString("ProductFeature").ToEnum(out degartoFeature))
                    degartoFeature = default(Product);
                Student.L2 = degartoFeature == Product.English ? Language.English : Language.Español;

                CurrentActivity.Ended += HandleActivityEnding;
                _pauseScreen.ExitPressed += PauseScreenOnExitPressed;

                // Called last so both handlers are attached before processing begins.
                StartActivityProcessing();
            }
            else
            {
                throw new ArgumentException(String.Format("Activity {0} does not exist.", Persistent.NextActivity));
            }
        }

        void HandleActivityEnding(object sender, ActivityEndedEventArgs e)
        {
            if (_rewardInterceptor.TimeForRewards())
            {
                ActivityLoader.GetNextActivity(_rewardInterceptor.SelectedReward().ToString());
            }
            else if (Persistent.QueuedActivites != null && Persistent.QueuedActivites.Count > 0)
            {
                ActivityInstance nextActivity = Persistent.QueuedActivites.Dequeue();
                ActivityLoader.GetNextActivity(nextActivity.Activity, nextActivity.Dataset, nextActivity.ActivitySpecificData);
            }
            else
            {
                // An ended event that names no activity leaves the choice to the loader's
                // parameterless overload.
                if (e.Activity == null)
                {
                    ActivityLoader.GetNextActivity();
                    return;
                }
                ActivityLoader.GetNextActivity(e.Activity, e.DataSet, e.ActivitySpecific);
            }
        }

        private void PauseScreenOnExitPressed(object sender, PauseScreenClickedEventArgs pauseScreenClickedEventArgs)
        {
            ActivityLoader.GetNextActivity();
        }

        public override void Dispose()
        {
            // Unsubscribing stops a disposed orchestrator from reacting to exit presses.
            if (_pauseScreen != null)
                _pauseScreen.ExitPressed -= PauseScreenOnExitPressed;
            base.Dispose();
        }
    }
}
