using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Outcome of a request to the server.
    /// </summary>
    public class RequestResult : EventArgs
    {
        public RequestResult(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }
    }
}
