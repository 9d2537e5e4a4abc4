using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Lays the coaster's track: each piece bought is put on the end of the track, PieceLength further along.
    /// </summary>
    public class MazelCoasterTrackManager : MonoBehaviour, ITrackManager
    {
        public Transform Track;
        public float PieceLength = 4f;

        private readonly List<ITrackPiece> _pieces = new List<ITrackPiece>();

        public void TrackPiecePurchased(ITrackPiece trackPiece)
        {
            trackPiece.transform.SetParent(Track, false);
            trackPiece.transform.localPosition = Vector3.forward * (PieceLength * _pieces.Count);
            _pieces.Add(trackPiece);
        }
    }
}
