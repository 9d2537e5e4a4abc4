using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Loads the next activity: the one named, or the one the server chooses when none is named.
    /// </summary>
    public interface IActivityLoader
    {
        void GetNextActivity(string activity = null, int dataSet = 0, Dictionary<string, string> activitySpecific = null);
    }
}
