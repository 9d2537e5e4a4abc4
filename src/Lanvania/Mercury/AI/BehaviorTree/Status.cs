namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// The result of ticking a behavior.
    /// </summary>
    public enum Status
    {
        Success,
        Failure,
        Running
    }
}
