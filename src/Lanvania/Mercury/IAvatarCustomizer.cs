using System;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Applies the pickers' choices to the avatar, with undo, reset and random.
    /// </summary>
    public interface IAvatarCustomizer
    {
        /// <summary>A new subscriber is called at once.</summary>
        event Action HistoryChanged;
        int HistoryCount { get; }
        void ClearHistory();
        void Undo();
        void Reset();
        void Random();
    }
}
