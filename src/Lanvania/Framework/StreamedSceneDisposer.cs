using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Framework
{
    /// <summary>
    /// Disposes streamed scenes: a scene object made from its prefab.
    /// </summary>
    public class StreamedSceneDisposer : MonoBehaviour, IStreamedSceneDisposer
    {
    }
}
