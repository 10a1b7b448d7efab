using System;
using System.Globalization;

namespace torneTec.Veos.Libraries.VeosCore.Tools
{
    /// <summary>
    /// Provides extensions for <see cref="String"/> class.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Formats a string using the invariant culture.
        /// </summary>
        /// <param name="format">Culture invariant formatting string.</param>
        /// <param name="args">Arguments to be  formatted into the output.</param>
        /// <example>120.ToString().FormatInvariant()</example>
        /// <example>"{0}".FormatInvariant(2000)</example>
        /// <example>string.Empty.FormatInvariant(nameof(testVariable), testVariable)</example>
        public static string FormatInvariant(this string format, params object[] args)
        {
            // A null or empty args array is passed through unchanged. A format with placeholders
            // but too few args throws FormatException.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
