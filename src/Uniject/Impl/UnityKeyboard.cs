using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
    /// <summary>
    /// The device's keyboard.
    /// </summary>
    public class UnityKeyboard : IKeyboard
    {
    }
}
