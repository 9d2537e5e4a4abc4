/*
 * Picks the next activity, records it with its data set and extra settings in the static
 * Persistent store, and loads the Unity scene that runs it. When no activity is named, it asks the
 * server and loads the answer in a continuation. A failed or unsuccessful answer is only logged,
 * and nothing loads.
 */
using System.Collections.Generic;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Static;
using UnityEngine.SceneManagement;

namespace Lanvania.Activities.Framework
{
    /// <summary>
    /// Loads the next activity: the one named, or the one the server chooses when none is named.
    /// The activity is kept in Persistent and its scene is loaded; the rewards have scenes of
    /// their own, every other activity runs in the activity scene.
    /// </summary>
    public class ActivityLoader : IActivityLoader
    {
        public const string ActivityScene = "Activity";

        private readonly IServerCommunication _serverCommunication;
        private readonly ILogger _logger;

        public ActivityLoader(IServerCommunication serverCommunication, ILogger logger)
        {
            _serverCommunication = serverCommunication;
            _logger = logger;
        }

        public void GetNextActivity(string activity = null, int dataSet = 0, Dictionary<string, string> activitySpecific = null)
        {
            if (activity != null)
            {
                Load(activity, dataSet, activitySpecific);
                return;
            }
            _serverCommunication.RequestActivityFromEngine().ContinueWith(task =>
            {
                // A faulted task, or a result of any other type, is handled the same way as an
                // unsuccessful answer.
                var result = task.IsFaulted ? null : task.Result as ActivityRequestResult;
                if (result == null || !result.Success)
                {
                    _logger.Error("The server named no next activity.");
                    return;
                }
                Load(result.Activity, result.DataSet, result.ActivitySpecific);
            });
        }

        private void Load(string activity, int dataSet, Dictionary<string, string> activitySpecific)
        {
            _logger.InfoFormat("Loading activity {0} ({1})", activity, dataSet);
            // Counts repeats. Loading the same activity with the same data set adds one, and any
            // other choice resets the count to zero. For example, Game1 set 2 after Game1 set 2 at
            // count 1 gives 2, while Game1 set 3 gives 0. This must run before NextActivity and
            // DataSet are overwritten.
            Persistent.TimesThrough = activity == Persistent.NextActivity && dataSet == Persistent.DataSet ? Persistent.TimesThrough + 1 : 0;
            Persistent.NextActivity = activity;
            Persistent.DataSet = dataSet;
            Persistent.ActivitySpecific = activitySpecific ?? new Dictionary<string, string>();
            // All Persistent values are set before the scene load starts.
            SceneManager.LoadScene(SceneOf(activity));
        }

        private static string SceneOf(string activity)
        {
            // Any name not listed, including an unknown one, falls back to the shared activity
            // scene.
            switch (activity)
            {
                case "Avatar": return UnityScene.AvatarCustomization.ToString();
                case "Game1": return UnityScene.MazelCannon.ToString();
                case "Game2": return UnityScene.MazelCoaster.ToString();
                case "Game3": return UnityScene.JungleHabitat.ToString();
                default: return ActivityScene;
            }
        }
    }
}
