using UnityEngine;

namespace Lanvania.Mercury.JungleHabitat
{
    public interface IJungleHabitatPlacementIndicator : IPlacementIndicator
    {
        /// <summary>
        /// The object shown at the spot while an item stands there.
        /// </summary>
        GameObject StaticObject { get; }

        void EnableCollider();

        /// <summary>Names the spot by where its static object stands.</summary>
        string PositionKey { get; }
    }
}
