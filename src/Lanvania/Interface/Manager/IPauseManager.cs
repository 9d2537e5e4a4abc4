/*
 * Registers and removes pausables, and offers Pause and Resume with matching events and an
 * IsPaused flag.
 */
using System;
using Lanvania.Interface.Framework;

namespace Lanvania.Interface.Manager
{
    public interface IPauseManager
    {
        event EventHandler Paused;
        event EventHandler Resumed;
        bool IsPaused { get; }
        void Add(IPausable pausable);
        void Remove(IPausable pausable);
        void Pause();
        void Resume();
    }
}
