/*
 * A state manager that can be waited on and raises ExceptionCaught.
 */
using System;

namespace Lanvania.Interface.Manager
{
    public interface IStateManager : ICanWait
    {
        event EventHandler ExceptionCaught;
    }
}
