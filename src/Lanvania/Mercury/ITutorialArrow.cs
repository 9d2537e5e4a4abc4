namespace Lanvania.Mercury
{
    /// <summary>
    /// An arrow that points the student at the next step of a tutorial.
    /// </summary>
    public interface ITutorialArrow
    {
        void Play();
        void Stop();
    }
}
