using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Picks a colour, of the first or second tone of a two-tone part.
    /// </summary>
    public class uColorPicker : AvatarCustomizationPicker
    {
        public TwoToneColorType ColorType;

        public override void Select(Color color)
        {
            RaiseSelected(this, new ColorEventArgs(color, ColorType));
        }

        public override void Select(int id)
        {
            throw new NotImplementedException();
        }

        public override void Select(float value)
        {
            throw new NotImplementedException();
        }
    }
}
