using System;
using System.Collections.Generic;

namespace Lanvania.Common.Web
{
    public static class HttpUtility
    {
        /// <summary>
        /// Splits an escaped query ("?a=1&amp;b=x%2By", the leading '?' optional) into decoded
        /// values by key; keys match in any case, a key without '=' has the value "", and '+'
        /// decodes to a space.
        /// </summary>
        public static Dictionary<string, string> ParseQueryString(string query)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = pair.IndexOf('=');
                var key = equals < 0 ? pair : pair.Substring(0, equals);
                values[Decode(key)] = equals < 0 ? string.Empty : Decode(pair.Substring(equals + 1));
            }
            return values;
        }

        private static string Decode(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }
    }
}
