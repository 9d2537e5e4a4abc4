/*
 * Plays the injected UI sound each time the pointer clicks this object.
 */
namespace Lanvania.Mercury
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using Zenject;
    
    public class UISoundTrigger : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Zenject must inject this before the first click, since the click handler uses it without
        /// a null check.
        /// </summary>
        [Inject] private IUISoundSource _soundSource;

        public void OnPointerClick(PointerEventData eventData)
        {
            _soundSource.PlaySound();
        }
    }
}
