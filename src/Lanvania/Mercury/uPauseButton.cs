/*
 * Raises PauseButtonPressed whenever its Button is clicked. The listener is added in Start, so
 * clicks before Start are not reported.
 */
using System;
using Lanvania.Common.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The nav bar's pause button.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class uPauseButton : MonoBehaviour, IPauseButton
    {
        public event Action PauseButtonPressed;

        public void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => PauseButtonPressed.RaiseAction());
        }
    }
}
