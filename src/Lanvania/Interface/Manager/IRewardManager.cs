namespace Lanvania.Interface.Manager
{
    /// <summary>
    /// Keeps the student's rewards.
    /// </summary>
    public interface IRewardManager
    {
    }
}
