/*
 * An empty MonoBehaviour that implements ICameraManager, declaring nothing itself.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    public class MazelCoasterCameraManager : MonoBehaviour, ICameraManager
    {
    }
}
