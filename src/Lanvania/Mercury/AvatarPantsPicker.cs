/*
 * Pants picker: each int selection is raised to listeners as IDEventArgs through RaiseSelected.
 * Colour or float selections throw NotImplementedException.
 */
using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class AvatarPantsPicker : AvatarCustomizationPicker {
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
