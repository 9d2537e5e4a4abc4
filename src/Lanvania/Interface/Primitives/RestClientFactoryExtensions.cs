using System.Collections.Generic;
using System.Text;

namespace Lanvania.Interface.Primitives
{
    public static class RestClientFactoryExtensions
    {
        /// <summary>
        /// A call with a text body, sent as UTF-8.
        /// </summary>
        public static IRestClient Create(this IRestClientFactory factory, HttpVerb httpVerb, string uri, string requestBody, Dictionary<string, string> headers = null)
        {
            return factory.Create(httpVerb, uri, requestBody == null ? null : Encoding.UTF8.GetBytes(requestBody), headers);
        }
    }
}
