using System;

namespace Lanvania.Common.Error
{
    /// <summary>
    /// Asked for a kind of sprite that no factory builds from media.
    /// </summary>
    public class UnsupportedSpriteTypeException : Exception
    {
        public UnsupportedSpriteTypeException(Type type)
            : base("No sprite of type " + type.Name + " is built from media")
        {
        }
    }
}
