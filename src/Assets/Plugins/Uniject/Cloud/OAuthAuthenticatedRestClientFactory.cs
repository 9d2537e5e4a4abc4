/*
 * Wraps another client factory so every request it creates carries the current access token in an
 * Authorization bearer header.
 */
using System.Collections.Generic;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// Makes calls that carry the logged-in user's OAuth access token as a bearer token.
    /// </summary>
    public class OAuthAuthenticatedRestClientFactory : IRestClientFactory
    {
        private readonly IRestClientFactory _restClientFactory;
        private readonly IOAuthTokenInfo _oAuthTokenInfo;

        public OAuthAuthenticatedRestClientFactory(IRestClientFactory restClientFactory, IOAuthTokenInfo oAuthTokenInfo)
        {
            _restClientFactory = restClientFactory;
            _oAuthTokenInfo = oAuthTokenInfo;
        }

        public IRestClient Create(HttpVerb httpVerb, string uri, byte[] requestBody = null, Dictionary<string, string> headers = null)
        {
            // The caller's headers are copied, so adding Authorization never changes the
            // dictionary passed in.
            headers = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            // The token is read at each call, so a later login applies to new requests; an
            // Authorization header passed in is replaced.
            headers["Authorization"] = "Bearer " + _oAuthTokenInfo.AccessToken;
            return _restClientFactory.Create(httpVerb, uri, requestBody, headers);
        }
    }
}
