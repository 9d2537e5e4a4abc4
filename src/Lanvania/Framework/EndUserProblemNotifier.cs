using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Tells the end user of a problem.
    /// </summary>
    public class EndUserProblemNotifier : IProblemNotifier
    {
    }
}
