using System;
using Lanvania.Common.Extensions;
using UnityEngine;

namespace Assets.Source
{
    /// <summary>
    /// An object the player clicks: a click released on it raises OnClick.
    /// </summary>
    public class ClickableItem : MonoBehaviour
    {
        public event Action OnClick;

        public void OnMouseUpAsButton()
        {
            OnClick.RaiseAction();
        }
    }
}
