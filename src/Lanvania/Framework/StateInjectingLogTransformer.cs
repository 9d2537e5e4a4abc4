using Lanvania.Interface.Framework;
using Lanvania.Interface.Static;

namespace Lanvania.Framework
{
    /// <summary>
    /// Puts the activity and data set being run in front of each log message.
    /// </summary>
    public class StateInjectingLogTransformer : ILogTransformer
    {
        public string Transform(string message)
        {
            return string.Format("[{0} {1}] {2}", Persistent.NextActivity, Persistent.DataSet, message);
        }
    }
}
