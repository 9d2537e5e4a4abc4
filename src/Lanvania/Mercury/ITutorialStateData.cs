namespace Lanvania.Mercury
{
    /// <summary>
    /// Which steps of the bananapult tutorial the student has done; saved with the student's data.
    /// </summary>
    public interface ITutorialStateData
    {
        bool BananapultTutorialStoreFinished { get; set; }
        bool BananapultTutorialPlacementFinished { get; set; }
        void SaveChanges();
        void Clear();
        void Debug();
    }
}
