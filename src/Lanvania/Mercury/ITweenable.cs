namespace Lanvania.Mercury
{
    /// <summary>
    /// A UI element that tweens in when shown and out when hidden.
    /// </summary>
    public interface ITweenable
    {
        void TweenIn();
        void TweenOut();
    }
}
