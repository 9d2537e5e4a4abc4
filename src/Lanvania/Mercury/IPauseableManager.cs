namespace Lanvania.Mercury
{
    /// <summary>
    /// Pauses and resumes the game and the objects registered with it.
    /// </summary>
    public interface IPauseableManager
    {
        void Register(IPauseable pauseable);
        void Pause();
        void Unpause();
    }
}
