using UnityEngine;

namespace Lanvania.Unity3D.SimplyAStar
{
    /// <summary>
    /// Positions a character may walk to.
    /// </summary>
    public interface IValidPositionProvider
    {
        Vector3[] ValidPositions { get; }
    }
}
