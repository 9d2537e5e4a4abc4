namespace Lanvania.Interface.Framework
{
    public static class PausableExtensions
    {
        /// <summary>Marks the pausable started; it starts playing now unless paused, else when resumed.</summary>
        public static void _internal_Start(this IPausable pausable)
        {
            pausable.HasStartBeenCalled = true;
            if (!pausable.IsPaused)
            {
                pausable.HasOnStartedBeenCalled = true;
                pausable.OnStart();
            }
        }

        public static void _internal_Pause(this IPausable pausable)
        {
            pausable.PauseCount++;
            if (pausable.PauseCount == 1 && pausable.HasOnStartedBeenCalled)
            {
                pausable.OnPause();
            }
        }

        /// <summary>Resumes once every pause is undone; a start asked for while paused happens now.</summary>
        public static void _internal_Resume(this IPausable pausable)
        {
            if (pausable.PauseCount == 0) return;
            pausable.PauseCount--;
            if (pausable.PauseCount > 0 || !pausable.HasStartBeenCalled) return;
            if (pausable.HasOnStartedBeenCalled)
            {
                pausable.OnResume();
            }
            else
            {
                pausable.HasOnStartedBeenCalled = true;
                pausable.OnStart();
            }
        }

        /// <summary>The pausable has finished: it counts as not started again.</summary>
        public static void Completed(this IPausable pausable)
        {
            pausable.HasStartBeenCalled = false;
            pausable.HasOnStartedBeenCalled = false;
        }
    }
}
