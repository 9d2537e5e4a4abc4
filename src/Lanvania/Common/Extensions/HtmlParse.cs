using System.Text.RegularExpressions;

namespace Lanvania.Common.Extensions
{
    public static class HtmlParse
    {
        /// <summary>Matches a bold tag, opening or closing.</summary>
        public static readonly Regex RgxBoldTag = new Regex("</?b>", RegexOptions.IgnoreCase);
    }
}
