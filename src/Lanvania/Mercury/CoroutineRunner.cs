using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The script a CoroutineManager runs its coroutines on: Unity adds no bare MonoBehaviour.
    /// </summary>
    public class CoroutineRunner : MonoBehaviour
    {
    }
}
