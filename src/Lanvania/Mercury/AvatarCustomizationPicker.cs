using System;
using Lanvania.Common.Extensions;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A control the player picks a part of the avatar with; Selected carries the pick.
    /// </summary>
    public abstract class AvatarCustomizationPicker : MonoBehaviour
    {
        public event EventHandler Selected;

        public abstract void Select(int id);

        public abstract void Select(Color color);

        public abstract void Select(float value);

        protected void RaiseSelected(object sender, EventArgs e)
        {
            Selected.RaiseEvent(sender, e);
        }
    }
}
