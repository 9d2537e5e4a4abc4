using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// The preference keys that are protected.
    /// </summary>
    public class ProtectedKeysManager : IProtectedKeysManager
    {
    }
}
