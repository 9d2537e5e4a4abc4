using System.Collections.Generic;

namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// Makes REST calls; factories wrap one another to add headers or token handling.
    /// </summary>
    public interface IRestClientFactory
    {
        IRestClient Create(HttpVerb httpVerb, string uri, byte[] requestBody = null, Dictionary<string, string> headers = null);
    }
}
