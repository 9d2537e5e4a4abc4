namespace Lanvania.Mercury.JungleHabitat
{
    /// <summary>
    /// A spot where an item of one type can be placed.
    /// </summary>
    public interface IPlacementIndicator
    {
        IPlacement Placement { get; }

        bool IsOccupied { get; }

        PlaceableType PlaceableType { get; }

        void Occupied();

        void UnOccupied();

        void Hide();

        /// <summary>Keeps the spot's collider on after placing ends.</summary>
        void PreserveCollider(bool preserveCollider);
    }
}
