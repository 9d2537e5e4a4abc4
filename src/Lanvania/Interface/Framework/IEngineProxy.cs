using System;
using Agatha.Common;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Sends Agatha requests to the local engine server named by ServerName.
    /// </summary>
    public interface IEngineProxy
    {
        string ServerName { get; set; }
        void StartInitialization();
        void ProcessRequest(Request request, Action<ReceivedResponses> responseReceived, Action<Exception> exceptionOccurred);
        void ProcessRequest(Request[] requests, Action<ReceivedResponses> responseReceived, Action<Exception> exceptionOccurred);
    }
}
