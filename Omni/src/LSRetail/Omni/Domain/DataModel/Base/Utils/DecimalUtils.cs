/*
 * Maps a decimal-format choice to a culture that writes numbers that way, for use by Money and
 * MemberContact formatting.
 */
using System.Globalization;

namespace LSRetail.Omni.Domain.DataModel.Base.Utils
{
    /// <summary>The decimal formats a user can choose and the cultures that write them.</summary>
    public static class DecimalUtils
    {
        public enum DecimalFormat { Unknown = 0, EnglishUS, DecimalComma, DecimalPoint }

        public static CultureInfo GetCultureInfo(DecimalFormat decimalFormat)
        {
            // Clones the invariant culture because that culture is read-only; each call returns a
            // new copy whose separators can be changed.
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            // Only DecimalComma swaps the separators to "," for decimals and "." for grouping;
            // Unknown, EnglishUS and DecimalPoint all give "." and ",".
            if (decimalFormat == DecimalFormat.DecimalComma)
            {
                culture.NumberFormat.NumberDecimalSeparator = ",";
                culture.NumberFormat.NumberGroupSeparator = ".";
            }
            else
            {
                culture.NumberFormat.NumberDecimalSeparator = ".";
                culture.NumberFormat.NumberGroupSeparator = ",";
            }
            return culture;
        }

        public static string GetDecimalSeperator(DecimalFormat decimalFormat)
        {
            return GetCultureInfo(decimalFormat).NumberFormat.NumberDecimalSeparator;
        }
    }
}
