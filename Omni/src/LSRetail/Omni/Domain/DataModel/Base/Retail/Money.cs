/*
 * Holds an amount with an optional currency and turns it into display text or a rounded value.
 * Display first rounds Value half away from zero to the currency's decimal count. It then formats
 * the number with group separators in the chosen decimal format, adding the currency prefix and
 * postfix when asked. RoundToUnit snaps an amount to a multiple of a rounding unit, such as a
 * tender type's RoundOff, by the given method.
 */
using System;
using Newtonsoft.Json;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Utils;

namespace LSRetail.Omni.Domain.DataModel.Base.Retail
{
    /// <summary>How an amount is rounded to a unit (a tender type's RoundOff, a currency's RoundOffSales).</summary>
    public enum RoundingMethod { Nearest, Up, Down }

    /// <summary>An amount in a currency.</summary>
    public class Money
    {
        public decimal Value { get; set; }
        public Currency Currency { get; set; }

        public Money()
        {
        }

        public Money(decimal value, Currency currency)
        {
            Value = value;
            Currency = currency;
        }

        [JsonIgnore]
        public string ValueFormattedForReceipt
        {
            // Receipt text always uses the US-English separators and never adds the currency
            // symbols.
            get { return Rounded().ToString("N" + Decimals(), DecimalUtils.GetCultureInfo(DecimalUtils.DecimalFormat.EnglishUS)); }
        }

        public string RoundForDisplay()
        {
            return RoundForDisplay(true);
        }

        public string RoundForDisplay(bool withCurrencySymbol)
        {
            return RoundForDisplay(withCurrencySymbol, DecimalUtils.DecimalFormat.EnglishUS);
        }

        public string RoundForDisplay(bool withCurrencySymbol, DecimalUtils.DecimalFormat decimalFormat)
        {
            var text = Rounded().ToString("N" + Decimals(), DecimalUtils.GetCultureInfo(decimalFormat));
            if (withCurrencySymbol && Currency != null)
            {
                // A null prefix or postfix counts as empty; e.g. Prefix "$" with Value 1234.5 and
                // two decimals gives "$1,234.50".
                text = (Currency.Prefix ?? "") + text + (Currency.Postfix ?? "");
            }
            return text;
        }

        public decimal RoundToUnit(decimal roundOff, RoundingMethod method)
        {
            return RoundToUnit(Value, roundOff, method);
        }

        public decimal RoundToUnit(decimal value, decimal roundOff, RoundingMethod method)
        {
            // A zero unit means no rounding, and this check also keeps the division below from
            // dividing by zero.
            if (roundOff == 0)
            {
                return value;
            }
            // Works in whole units of roundOff: value 12.37 with roundOff 0.05 is 247.4 units. Up
            // makes 248, giving 12.40, while Down and Nearest make 247, giving 12.35.
            var units = value / roundOff;
            switch (method)
            {
                case RoundingMethod.Up:
                    units = Math.Ceiling(units);
                    break;
                case RoundingMethod.Down:
                    units = Math.Floor(units);
                    break;
                default:
                    // Nearest rounds a half unit away from zero, so 2.5 units become 3 and -2.5
                    // become -3; any unlisted method also lands here.
                    units = Math.Round(units, MidpointRounding.AwayFromZero);
                    break;
            }
            return units * roundOff;
        }

        /// <summary>The number of decimals of the currency (the scale of its RoundOffAmount), 2 without one.</summary>
        private int Decimals()
        {
            if (Currency == null || Currency.RoundOffAmount <= 0)
            {
                return 2;
            }
            // Reads the scale from bits 16 to 23 of the decimal's flags word: 0.01m and 0.05m give
            // 2, and 1m gives 0. Trailing zeros count, so 0.10m also gives 2.
            return (decimal.GetBits(Currency.RoundOffAmount)[3] >> 16) & 0xFF;
        }

        private decimal Rounded()
        {
            return Math.Round(Value, Decimals(), MidpointRounding.AwayFromZero);
        }

        public override string ToString()
        {
            return RoundForDisplay(true);
        }
    }
}
