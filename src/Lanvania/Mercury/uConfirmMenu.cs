using System;
using Lanvania.Common.Extensions;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A yes/no panel: its Yes and No buttons raise the answer and close the panel.
    /// </summary>
    public class uConfirmMenu : MonoBehaviour, IConfirmMenu
    {
        public event Action YesPressed;
        public event Action NoPressed;

        public void Yes()
        {
            GetComponent<uUITreeNode>().Deactivate();
            YesPressed.RaiseAction();
        }

        public void No()
        {
            GetComponent<uUITreeNode>().Deactivate();
            NoPressed.RaiseAction();
        }
    }
}
