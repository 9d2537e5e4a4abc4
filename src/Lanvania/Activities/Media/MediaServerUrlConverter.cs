using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Lanvania.Activities.Media
{
    /// <summary>
    /// Rewrites http media server URLs to https hostnames; IP and dotted hosts are mapped by
    /// turning dots into dashes.
    /// </summary>
    public class MediaServerUrlConverter
    {
        public readonly Regex IpBasedMediaServer = new Regex(@"^(http://)?(\d\d?\d?)\.(\d\d?\d?)\.(\d\d?\d?)\.(\d\d?\d?)(?:\:(\d+))?((?:/[\w\.-]+)*/?)");
        public readonly Regex GeneralUrlRegex = new Regex(@"^(https?://)?([\da-z\.-]+)(?:\.([a-z\.]{2,6}))?(?:\:(\d+))?([/\w\.-]*)?/?$");

        /// <exception cref="ArgumentException">Thrown when the httpUrl argument does not match any of the known http media server configurations</exception>
        public string ConvertHttpMediaServerToHttps(string httpUrl)
        {
            if (httpUrl.StartsWith("https://"))// At this point I feel fine just returning the httpsUrl
            {
                return httpUrl;
            }

            // The IP pattern is anchored at the start, so an address in a named host's path is
            // not taken for the host.
            var ipBasedMatch = IpBasedMediaServer.Match(httpUrl);
            if (ipBasedMatch.Success)
            {
                return string.Format("https://{0}-{1}-{2}-{3}.contosomedia.example:443{4}", ipBasedMatch.Groups[2].Value, ipBasedMatch.Groups[3].Value, ipBasedMatch.Groups[4].Value, ipBasedMatch.Groups[5].Value, ipBasedMatch.Groups[7].Value);
            }

            var urlMatch = GeneralUrlRegex.Match(httpUrl);
            if(urlMatch.Success)
            {
                // Replace the '.' with '-' in the main url
                var convertedHost = new StringBuilder();
                convertedHost.Append("https://").Append(urlMatch.Groups[2].Value.Replace(".", "-"));

                if(!string.IsNullOrEmpty(urlMatch.Groups[3].Value))
                {
                    // When a separate suffix was captured it is joined to the host with a dash
                    // before the fixed domain.
                    convertedHost.Append("-").Append(urlMatch.Groups[3].Value);
                }

                convertedHost.Append(".contosomedia.example:443").Append(urlMatch.Groups[5].Value);
                return convertedHost.ToString();
            }

            // Any leftover string without spaces is upgraded by scheme alone, keeping its host and
            // port.
            if (!httpUrl.Contains(" "))
            {
                // If it doesn't contain a space then we can assume this is a url
                if (httpUrl.StartsWith("http://"))
                {
                    return httpUrl.Replace("http://", "https://");
                }

                return "https://" + httpUrl;
            }
            
            throw new ArgumentException(string.Format("Argument {0} does not look like a url. Can't convert it.", httpUrl));
        }
    }
}
