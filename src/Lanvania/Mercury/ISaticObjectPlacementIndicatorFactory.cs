using Lanvania.Mercury.JungleHabitat;
using UnityEngine;

namespace Lanvania.Mercury
{
    public interface ISaticObjectPlacementIndicatorFactory
    {
        /// <summary>The placement indicator of a placement spot, the static item being the child named after its type.</summary>
        IJungleHabitatPlacementIndicator Create(GameObject indicatorGameObject);
    }
}
