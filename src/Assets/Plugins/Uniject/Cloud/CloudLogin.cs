/*
 * Logs a user in with an OAuth password grant. The credentials, site code and client id, plus the
 * client secret when there is one, are form-encoded and posted to /token, resolved against the
 * host root of ManagerApi. On success the answer is parsed into the injected token info, which the
 * authenticated client factory reads for its bearer header. The task's bool reports the outcome.
 */
using System;
using System.Collections.Generic;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// Logs a user in to the cloud: an OAuth password grant to &lt;ManagerApi root&gt;/token for
    /// this client and site; the token answered is kept in IOAuthTokenInfo.
    /// </summary>
    public class CloudLogin : IServerLogin
    {
        private readonly IRestClientFactory _restClientFactory;
        private readonly ICloudUrlProvider _cloudUrlProvider;
        private readonly ICloudClientIdProvider _cloudClientIdProvider;
        private readonly ICloudSiteCodeProvider _cloudSiteCodeProvider;
        private readonly IOAuthTokenInfo _oAuthTokenInfo;

        public CloudLogin(IRestClientFactory restClientFactory, ICloudUrlProvider cloudUrlProvider, ICloudClientIdProvider cloudClientIdProvider,
                          ICloudSiteCodeProvider cloudSiteCodeProvider, IOAuthTokenInfo oAuthTokenInfo)
        {
            _restClientFactory = restClientFactory;
            _cloudUrlProvider = cloudUrlProvider;
            _cloudClientIdProvider = cloudClientIdProvider;
            _cloudSiteCodeProvider = cloudSiteCodeProvider;
            _oAuthTokenInfo = oAuthTokenInfo;
        }

        /// <summary>
        /// Completes with true once the user is logged in, false when the cloud refused.
        /// </summary>
        public Task<bool> Login(string userName, string password)
        {
            // Each value is percent-escaped, so characters such as & or = in a password can't
            // break the form fields.
            var body = String.Format("grant_type=password&username={0}&password={1}&site_code={2}&client_id={3}", Uri.EscapeDataString(userName),
                                     Uri.EscapeDataString(password), Uri.EscapeDataString(_cloudSiteCodeProvider.SiteCode),
                                     Uri.EscapeDataString(_cloudClientIdProvider.Id));
            // An empty secret is still sent; only null leaves the field out.
            if (_cloudClientIdProvider.Secret != null)
            {
                body += "&client_secret=" + Uri.EscapeDataString(_cloudClientIdProvider.Secret);
            }
            var headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
            // The leading slash resolves /token against the host root, dropping any path
            // ManagerApi has.
            var url = new Uri(_cloudUrlProvider.ManagerApi, "/token").ToString();
            return _restClientFactory.Create(HttpVerb.Post, url, body, headers).Execute().ContinueWith(response =>
                {
                    if (response.Result.IsSuccess)
                    {
                        // A failed login leaves the token info as it was, so an earlier token
                        // stays in place.
                        _oAuthTokenInfo.ParseJson(response.Result.Content);
                    }
                    return response.Result.IsSuccess;
                });
        }
    }
}
