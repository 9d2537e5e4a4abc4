using System;

namespace Lanvania.Common.Extensions
{
    /// <summary>
    /// Conversions of strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>Parses an enum value by name (ignoring case); false for null or unknown names.</summary>
        public static bool ToEnum<T>(this string value, out T result) where T : struct
        {
            result = default(T);
            return !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result) && Enum.IsDefined(typeof(T), result);
        }
    }
}
