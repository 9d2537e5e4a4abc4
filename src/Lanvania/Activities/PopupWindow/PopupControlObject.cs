using System;
using UnityEngine;

namespace Lanvania.Activities.PopupWindow
{
    /// <summary>The scene object of a popup window control: it hands the click on it to the window manager.</summary>
    public class PopupControlObject : MonoBehaviour
    {
        public Action Clicked;

        public void OnMouseUpAsButton()
        {
            Clicked();
        }
    }
}
