using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
    /// <summary>
    /// The device's microphone.
    /// </summary>
    public class UnityMicrophone : IMicrophone
    {
    }
}
