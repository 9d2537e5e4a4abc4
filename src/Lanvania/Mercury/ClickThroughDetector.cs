/*
 * A MonoBehaviour that implements the member-free detector interface and adds nothing.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    public class ClickThroughDetector : MonoBehaviour, IClickThroughDetector
    {
    }
}
