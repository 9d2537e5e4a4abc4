/*
 * A pause panel tied to the pause button from Start onward. Open pauses through the pauseable
 * manager and then activates the panel's tree node. Continue reverses this: it deactivates the
 * node, unpauses, and raises ContinuePressed.
 */
using System;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Manager;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The panel the pause button opens: it pauses the game until Continue is pressed.
    /// </summary>
    [RequireComponent(typeof(uUITreeNode))]
    public class uPauseScreen : MonoBehaviour, IPauseScreen
    {
        [Inject] private IPauseButton _pauseButton;
        [Inject] private IPauseableManager _pauseableManager;

        public event EventHandler<PauseScreenClickedEventArgs> ContinuePressed;
        public event EventHandler<PauseScreenClickedEventArgs> ExitPressed;

        public void Start()
        {
            // Subscribing in Start relies on injection having already filled _pauseButton.
            _pauseButton.PauseButtonPressed += Open;
        }

        private void Open()
        {
            _pauseableManager.Pause();
            GetComponent<uUITreeNode>().Activate();
        }

        public void Continue()
        {
            // Unpause is called even if Open never ran, so every Continue reaches the manager.
            GetComponent<uUITreeNode>().Deactivate();
            _pauseableManager.Unpause();
            ContinuePressed.RaiseEvent(this, new PauseScreenClickedEventArgs());
        }
    }
}
