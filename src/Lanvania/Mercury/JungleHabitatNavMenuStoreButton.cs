/*
 * Disables this object's nav menu button when the "Sellback" action activates, and re-enables it
 * when the "Sellback" confirm menu reports Yes or No.
 */
using Lanvania.Automation;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    public class JungleHabitatNavMenuStoreButton : MonoBehaviour
    {
        uNavMenuButton _navMenuButton;

        [Inject("Sellback")]
        IConfirmMenu _confirmMenu;

        [Inject("Sellback")]
        ActivatableAction _sellBackButtonAction;

        public void Start()
        {
            _navMenuButton = GetComponent<uNavMenuButton>();
            // Yes and No both re-enable control, so either answer undoes the disable done in the
            // Activated handler below.
            _confirmMenu.YesPressed += _navMenuButton.EnableControl;
            _confirmMenu.NoPressed += _navMenuButton.EnableControl;
            _sellBackButtonAction.Activated += () =>
                {
                    _navMenuButton.DisableControl(false, true);
                };
        }
    }
}
