using System.Globalization;

namespace LSRetail.Omni.GUIExtensions
{
    public static class StringExtensions
    {
        /// <summary>Whether the text is a number in the current culture.</summary>
        public static bool IsNumeric(this string text) => decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out _);

        public static decimal ParseDecimal(this string text) => decimal.Parse(text, NumberStyles.Number, CultureInfo.CurrentCulture);
    }
}
