using System.Collections.Generic;
using Lanvania.Interface.Primitives;
using Uniject.Impl;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// Makes calls that speak JSON: unless the caller says otherwise, the body is sent and the
    /// answer asked for as application/json.
    /// </summary>
    public class JsonWrappingRestClientFactory : IRestClientFactory
    {
        private readonly UnityRestClientFactory _restClientFactory;

        public JsonWrappingRestClientFactory(UnityRestClientFactory restClientFactory)
        {
            _restClientFactory = restClientFactory;
        }

        public IRestClient Create(HttpVerb httpVerb, string uri, byte[] requestBody = null, Dictionary<string, string> headers = null)
        {
            headers = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            if (!headers.ContainsKey("Content-Type"))
            {
                headers["Content-Type"] = "application/json";
            }
            if (!headers.ContainsKey("Accept"))
            {
                headers["Accept"] = "application/json";
            }
            return _restClientFactory.Create(httpVerb, uri, requestBody, headers);
        }
    }
}
