using UnityEngine;
using UnityEngine.UI;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A nav control that is a button.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class uNavMenuButton : NavMenuControl
    {
        protected Button _button;

        public override void Start()
        {
            base.Start();
            _button = GetComponent<Button>();
        }
    }
}
