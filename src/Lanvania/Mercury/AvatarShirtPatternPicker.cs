/*
 * Picker for shirt patterns: Select(int) raises the ID as IDEventArgs through RaiseSelected. The
 * colour and float overloads throw NotImplementedException.
 */
using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class AvatarShirtPatternPicker : AvatarCustomizationPicker {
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
