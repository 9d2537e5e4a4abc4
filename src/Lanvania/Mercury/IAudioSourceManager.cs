namespace Lanvania.Mercury
{
    public interface IAudioSourceManager
    {
        /// <summary>Lowers the music while the dialog source plays.</summary>
        void DuckingOn();
    }
}
