namespace Lanvania.Interface.Manager
{
    /// <summary>
    /// The screen where the student picks a reward.
    /// </summary>
    public interface IRewardScreen
    {
        void Show();
    }
}
