using Lanvania.Business.Model;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Builds the completed-activity message from what the sequence collected.
    /// </summary>
    public interface ICompletedActivityDataBuilder
    {
        CompletedActivityData Build();
    }
}
