using System.Collections.Generic;

namespace Lanvania.Framework
{
    /// <summary>
    /// The activities a sequence can hand this client and report as completed: the activity's
    /// name in the client (as its media list names it) and in the sequence.
    /// </summary>
    public static class ActivityNameMap
    {
        public class Entry
        {
            public string ClassName { get; set; }
            public string SequenceName { get; set; }
        }

        public static readonly IEnumerable<Entry> CompletedSequenceActivities = new[]
        {
            new Entry { ClassName = "Avatar", SequenceName = "Avatar" },
            new Entry { ClassName = "Booster", SequenceName = "Booster" },
            new Entry { ClassName = "Game1", SequenceName = "Game1" },
            new Entry { ClassName = "Game2", SequenceName = "Game2" },
            new Entry { ClassName = "Game3", SequenceName = "Game3" }
        };
    }
}
