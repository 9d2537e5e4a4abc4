using System;
using Lanvania.Interface.Manager;

namespace Uniject
{
    /// <summary>
    /// Reports the protected key combination that opens the admin password prompt.
    /// </summary>
    public interface IInputController
    {
        event EventHandler<ProtectedKeysEventArgs> ProtectedKeys;
    }
}
