using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The script of a track piece's prefab.
    /// </summary>
    public class MazelCoasterTrackPiece : MonoBehaviour, ITrackPiece
    {
    }
}
