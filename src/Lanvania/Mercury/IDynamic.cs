using Lanvania.Mercury.AI.BehaviorTree;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A behavior whose child node can be swapped at runtime.
    /// </summary>
    public interface IDynamic
    {
        void SetNode(IBehavior node);
    }
}
