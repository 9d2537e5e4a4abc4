namespace Lanvania.Mercury
{
    public interface ITrackManager
    {
        /// <summary>A piece the student bought joins the track.</summary>
        void TrackPiecePurchased(ITrackPiece trackPiece);
    }
}
