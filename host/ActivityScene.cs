// The activity scene: its composition root holds the InjectionRoot installer and the analytics container; InjectionRoot binds the client's services
// and, on Start, reads the settings, downloads the global media, builds the nav bar, creates the activity named in
// Persistent and starts its orchestrator and the launch-URL handling; a stage that fails shows the error screen (its prefab).
using UnityEngine;

namespace Host
{
    public static class ActivityScene
    {
        public static void Build()
        {
            ErrorScreenScene.Build();
            var root = new GameObject("InjectionRoot");
            root.AddComponent<InjectionRoot>();
            root.AddComponent<AnalyticsContainer>();
        }
    }
}
