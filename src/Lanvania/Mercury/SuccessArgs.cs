using System;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Whether something finished well.
    /// </summary>
    public class SuccessArgs : EventArgs
    {
        public SuccessArgs(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }
    }
}
