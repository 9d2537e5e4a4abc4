namespace Lanvania.Interface.UI
{
    /// <summary>
    /// How far something is done, from 0 to 1.
    /// </summary>
    public interface IProgress
    {
        double Progress { get; }
    }
}
