/*
 * Picker that reports a chosen id by raising the base selected event, with itself as sender and an
 * IDEventArgs. Only the id overload reports anything.
 */
using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class AvatarHairPicker : AvatarCustomizationPicker
    {
        public override void Select(int id)
        {
            RaiseSelected(this, new IDEventArgs(id));
        }

        public override void Select(Color color)
        {
            throw new NotImplementedException();
        }

        public override void Select(float value)
        {
            throw new NotImplementedException();
        }
    }
}
