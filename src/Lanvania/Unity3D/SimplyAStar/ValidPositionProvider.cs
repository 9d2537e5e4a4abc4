using System.Linq;
using UnityEngine;

namespace Lanvania.Unity3D.SimplyAStar
{
    /// <summary>
    /// A scene object whose children mark the positions a character may walk to.
    /// </summary>
    public class ValidPositionProvider : MonoBehaviour, IValidPositionProvider
    {
        public Vector3[] ValidPositions
        {
            get { return transform.Cast<Transform>().Select(t => t.position).ToArray(); }
        }
    }
}
