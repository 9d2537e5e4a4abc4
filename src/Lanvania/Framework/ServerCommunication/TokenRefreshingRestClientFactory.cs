/*
 * Wraps each REST client from an inner factory in a client that checks the shared OAuth token's
 * age before sending. With no refresh token the request goes out unchanged. Once the token is past
 * its full lifetime, the wrapper refreshes first, re-sets the bearer header and then sends. Past
 * half its lifetime, it starts a refresh without waiting and sends at once. A refresh posts a
 * form-encoded refresh_token grant to the manager API and, on success, parses the reply into the
 * IOAuthTokenInfo that all wrappers share. A TaskCompletionSource hands the wrapped request's
 * response or fault back to the caller.
 */
using System;
using System.Collections.Generic;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;

namespace Lanvania.Framework.ServerCommunication
{
    public class TokenRefreshingRestClientFactory : IRestClientFactory
    {
        private readonly IOAuthTokenInfo _oAuthTokenInfo;
        private readonly IRestClientFactory _restClientFactory;
        private readonly ICloudUrlProvider _cloudUrlProvider;
        private readonly ICloudClientIdProvider _cloudClientIdProvider;

        public TokenRefreshingRestClientFactory(IOAuthTokenInfo oAuthTokenInfo, IRestClientFactory restClientFactory, ICloudUrlProvider cloudUrlProvider,
                                                ICloudClientIdProvider cloudClientIdProvider)
        {
            _oAuthTokenInfo = oAuthTokenInfo;
            _restClientFactory = restClientFactory;
            _cloudUrlProvider = cloudUrlProvider;
            _cloudClientIdProvider = cloudClientIdProvider;

        }

        public IRestClient Create(HttpVerb httpVerb, string uri, byte[] requestBody, Dictionary<string, string> headers)
        {
            // The inner client is built now with the caller's arguments, and the wrapper only
            // decides when it runs. The inner factory is also passed along, so refresh requests
            // come from it and are not wrapped by this class.
            return new TokenRefreshingRestClient(_restClientFactory.Create(httpVerb, uri, requestBody, headers), _oAuthTokenInfo, _restClientFactory, _cloudUrlProvider, _cloudClientIdProvider);
        }

        private class TokenRefreshingRestClient : IRestClient
        {
            private readonly IRestClient _restClient;
            private readonly IOAuthTokenInfo _oAuthTokenInfo;
            private readonly IRestClientFactory _restClientFactory;
            private readonly ICloudUrlProvider _cloudUrlProvider;
            private readonly ICloudClientIdProvider _cloudClientIdProvider;

            public TokenRefreshingRestClient(IRestClient restClient, IOAuthTokenInfo oAuthTokenInfo, IRestClientFactory restClientFactory, ICloudUrlProvider cloudUrlProvider,
                                             ICloudClientIdProvider cloudClientIdProvider)
            {
                _restClient = restClient;
                _oAuthTokenInfo = oAuthTokenInfo;
                _restClientFactory = restClientFactory;
               this._cloudUrlProvider = cloudUrlProvider;
                _cloudClientIdProvider = cloudClientIdProvider;
            }
            public string Url
            {
                get { return _restClient.Url; }
                set { _restClient.Url = value; }
            }

            public HttpVerb HttpVerb
            {
                get { return _restClient.HttpVerb; }
                set { _restClient.HttpVerb = value; }
            }

            public byte[] RequestBody
            {
                get { return _restClient.RequestBody; }
                set { _restClient.RequestBody = value; }
            }

            public void AddHeader(string name, string value)
            {
                _restClient.AddHeader(name,value);
            }

            /// <summary>
            /// On a successful response the JSON updates the shared token info, which later calls
            /// and the bearer header read from. A failed response leaves it unchanged.
            /// </summary>
            private Task RefreshToken()
            {
                var body = String.Format("grant_type=refresh_token&refresh_token={0}&client_id={1}",
                                         _oAuthTokenInfo.RefreshToken, _cloudClientIdProvider.Id);
                if (_cloudClientIdProvider.Secret != null)
                {
                    body += String.Format("&client_secret={0}", _cloudClientIdProvider.Secret);
                }
                var url = new Uri(_cloudUrlProvider.ManagerApi, "/token").ToString();

                var headers = new Dictionary<string,string>
                    {
                        {"Content-Type", "application/x-www-form-urlencoded"}
                    };
                var restClient = _restClientFactory.Create(HttpVerb.Post, url, body, headers);
                // With NotOnFaulted, a faulted refresh request cancels this continuation, so the
                // returned task ends Canceled rather than Faulted. Callers in Execute continue
                // either way.
                return restClient.Execute().ContinueWith(response =>
                    {
                        if (response.Result.IsSuccess)
                        {
                            _oAuthTokenInfo.ParseJson(response.Result.Content);
                        }
                    }, TaskContinuationOptions.NotOnFaulted);
            }

            public Task<RestResponse> Execute(CallFlags callFlags = CallFlags.LowPriority | CallFlags.AddToQueue | CallFlags.RetryOnFailure)
            {
                // The caller gets this task rather than the inner one, so every branch below
                // completes it the same way through Complete.
                var tcs = new TaskCompletionSource<RestResponse>();

                // Without a refresh token there is nothing to refresh with, so no age check is
                // made.
                if (String.IsNullOrEmpty(_oAuthTokenInfo.RefreshToken))
                {
                    _restClient.Execute(callFlags).ContinueWith(originalResponse => Complete(tcs, originalResponse));
                    return tcs.Task;
                }

                // Measured by the local clock. Example: ExpiresIn is 60 minutes and the token was
                // issued 40 minutes ago; 40 is more than 30 but not more than 60, so the middle
                // branch runs. At 70 minutes the request waits for the refresh instead.
                var timePassed = DateTime.Now - _oAuthTokenInfo.IssueTime;

                if (timePassed > _oAuthTokenInfo.ExpiresIn)
                {
                    // Waits for the refresh, then sets the bearer header (set by the OAuth factory
                    // when the call was made) again, so the request goes out with the new token; the
                    // request runs whether or not the refresh succeeded.
                    RefreshToken().ContinueWith(refreshResponse =>
                        {
                            _restClient.AddHeader("Authorization", "Bearer " + _oAuthTokenInfo.AccessToken);
                            _restClient.Execute(callFlags).ContinueWith(originalResponse => Complete(tcs, originalResponse));
                        });
                }
                else if (timePassed > _oAuthTokenInfo.ExpiresIn.Half())
                {
                    // The refresh is not awaited, so this request still carries the current, not
                    // yet expired token. Every call made in this window starts its own refresh
                    // until the token info is updated.
                    RefreshToken();
                    _restClient.Execute(callFlags).ContinueWith(originalResponse => Complete(tcs, originalResponse));
                }
                else
                {
                    _restClient.Execute(callFlags).ContinueWith(originalResponse => Complete(tcs, originalResponse));
                }

                return tcs.Task;
            }

            /// <summary>
            /// Hands the wrapped request's answer, or its fault, to the caller's task.
            /// </summary>
            private static void Complete(TaskCompletionSource<RestResponse> tcs, Task<RestResponse> originalResponse)
            {
                if (originalResponse.IsFaulted)
                {
                    // Unwraps the AggregateException, so the caller's task faults with the
                    // request's own exception.
                    tcs.SetException(originalResponse.Exception.InnerException);
                    return;
                }
                tcs.SetResult(originalResponse.Result);
            }
        }
    }

    public static class TimespanExtensions
    {
        public static TimeSpan Half(this TimeSpan timespan)
        {
            // Integer tick division, so an odd tick count rounds down by one tick. Execute uses
            // the result as the early-refresh threshold.
            return new TimeSpan(timespan.Ticks/2);
        }
    }
}
