/*
 * Holds whether single sign-on is enabled, plus the dispatcher page URL and realm strings.
 */
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class SingleSignOnDetailsResponse : Response
    {
        public bool SsoEnabled { get; set; }
        public string DispatcherPageUrl { get; set; }
        public string Realm { get; set; }
    }
}
