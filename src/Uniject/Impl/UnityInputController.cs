/*
 * Registers a per-frame poll in the constructor, so checking starts as soon as the object exists
 * and needs no further call.
 */
using System;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Manager;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// Watches the keyboard each frame: Ctrl+Shift+A raises ProtectedKeys.
    /// </summary>
    public class UnityInputController : IInputController
    {
        public UnityInputController()
        {
            FrameUpdater.Create("InputController", Poll);
        }

        public event EventHandler<ProtectedKeysEventArgs> ProtectedKeys;

        private void Poll()
        {
            // Either Control key and either Shift key count. A must go down in this very frame, so
            // holding all three keys raises the event only once.
            bool control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
            bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
            if (control && shift && Input.GetKeyDown(KeyCode.A))
            {
                ProtectedKeys.RaiseEvent(this, new ProtectedKeysEventArgs());
            }
        }
    }
}
