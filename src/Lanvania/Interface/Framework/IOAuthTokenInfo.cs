using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The cloud login's OAuth token: what to send, how to renew it and when it was issued.
    /// </summary>
    public interface IOAuthTokenInfo
    {
        string AccessToken { get; }
        string RefreshToken { get; }
        string UserName { get; }
        DateTime IssueTime { get; }
        TimeSpan ExpiresIn { get; }

        /// <summary>Takes the token from an OAuth token response.</summary>
        void ParseJson(string json);
    }
}
