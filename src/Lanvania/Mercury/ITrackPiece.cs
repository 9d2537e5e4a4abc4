using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A piece of the coaster's track.
    /// </summary>
    public interface ITrackPiece
    {
        Transform transform { get; }
    }
}
