using UnityEngine;

namespace Lanvania.Mercury.JungleHabitat
{
    /// <summary>
    /// Where and how a placeable item stands.
    /// </summary>
    public interface IPlacement
    {
        Vector3 Position { get; }

        Quaternion Rotation { get; }

        Vector3 Scale { get; }

        Vector3 GroundPosition { get; }
    }
}
