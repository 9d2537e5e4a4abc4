/*
 * Event arguments carrying a chosen pattern texture, set only by the constructor.
 */
using System;
namespace Lanvania.Mercury
{
    public class MonkeyTextureSelectedArgs : EventArgs
    {
        public MonkeyTextureSelectedArgs(UnityEngine.Texture2D pattern)
        {
            Pattern = pattern;
        }

        public UnityEngine.Texture2D Pattern { get; private set; }
    }
}
