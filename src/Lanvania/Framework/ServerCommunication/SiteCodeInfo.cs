/*
 * Splits a site code written as "code@prefix" into its code and environment prefix, and joins them
 * back. For example, "abc" parses to code "abc" with an empty prefix, and "abc@dev" parses to
 * "abc" and "dev".
 */
using System;
using System.Text;

namespace Lanvania.Framework.ServerCommunication
{
    public class SiteCodeInfo
    {
        public string SiteCode { get; set; }
        public string EnvironmentPrefix { get; set; }

        public static SiteCodeInfo Parse(string siteCodeString)
        {
            string[] items = siteCodeString.Split('@');
            // Two or more '@' characters throw; for example, "a@b@c" splits into 3 items.
            if (items.Length > 2)
            {
                throw new ArgumentException(string.Format("SiteCode '{0}' has more than one @",
                                            siteCodeString), "siteCodeString");
            }

            return new SiteCodeInfo { SiteCode = items[0], EnvironmentPrefix = items.Length > 1 ? items[1] : string.Empty };
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(SiteCode);
            // The "@" is written only with a non-empty prefix, so Parse("abc@") gives an empty
            // prefix and then prints as "abc".
            if (!string.IsNullOrEmpty(EnvironmentPrefix))
            {
                sb.Append("@");
                sb.Append(EnvironmentPrefix);
            }
            return sb.ToString();
        }
    }
}
