namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Something that plays and that the pause manager pauses and resumes.
    /// </summary>
    public interface IPausable
    {
        bool HasStartBeenCalled { get; set; }
        bool HasOnStartedBeenCalled { get; set; }
        int PauseCount { get; set; }
        bool IsPaused { get; }
        bool IsPlaying { get; }
        void OnStart();
        void OnStop();
        void OnPause();
        void OnResume();
    }
}
