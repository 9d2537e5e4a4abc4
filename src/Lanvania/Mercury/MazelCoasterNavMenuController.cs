/*
 * An empty MonoBehaviour that implements IPlayTrigger and ICameraTrigger, declaring nothing
 * itself.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    public class MazelCoasterNavMenuController : MonoBehaviour, IPlayTrigger, ICameraTrigger
    {
    }
}
