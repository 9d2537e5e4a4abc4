/*
 * Raises an argument-free OnLetsGo event.
 */
using System;

namespace Lanvania.Mercury
{
    public interface ILetsGoButton
    {
        event Action OnLetsGo;
    }
}
