using System;
using Lanvania.Interface.Framework;
using Newtonsoft.Json.Linq;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// The token of the cloud login, taken from an OAuth token response
    /// ({"access_token", "refresh_token", "expires_in" in seconds, "userName"}); it counts as issued
    /// when it is read.
    /// </summary>
    public class OAuthTokenInfo : IOAuthTokenInfo
    {
        public string AccessToken { get; private set; }
        public string RefreshToken { get; private set; }
        public string UserName { get; private set; }
        public DateTime IssueTime { get; private set; }
        public TimeSpan ExpiresIn { get; private set; }

        public void ParseJson(string json)
        {
            var token = JObject.Parse(json);
            AccessToken = (string) token["access_token"];
            RefreshToken = (string) token["refresh_token"] ?? RefreshToken;
            UserName = (string) token["userName"] ?? UserName;
            ExpiresIn = TimeSpan.FromSeconds((double) token["expires_in"]);
            IssueTime = DateTime.Now;
        }
    }
}
