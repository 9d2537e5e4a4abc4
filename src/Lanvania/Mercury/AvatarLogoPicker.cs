/*
 * Logo picker: an int selection is raised as IDEventArgs through RaiseSelected. Colour and float
 * selections throw NotImplementedException.
 */
using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class AvatarLogoPicker : AvatarCustomizationPicker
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
