/*
 * Collects a number from on-screen keys and returns it to the calling activity as an intent
 * result. Arguments from the caller set the mode, prompt, sign flag, default, original and maximum
 * amounts. The mode picks the allowed decimal places, the prefix and suffix, and the currency.
 * Each key press edits the typed text and then redraws through UpdateAmount, which reads the
 * parsed and clamped value from Amount. While nothing is typed, the default amount is shown greyed
 * and is the value returned. In foreign currency mode an options menu switches the currency and
 * recomputes the default from the base or original amount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Pos.Currencies;
using Presentation.Activities.Base;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using Currency = LSRetail.Omni.Domain.DataModel.Base.Setup.Currency;
using DecimalUtils = LSRetail.Omni.Domain.DataModel.Base.Utils.DecimalUtils;

namespace Presentation.Activities.Numpad
{
    public class NumpadFragment : PosFragment, View.IOnClickListener, PopupMenu.IOnMenuItemClickListener
    {
        public enum NumpadMode
        {
            CurrencyInput,
            /// <summary>
            /// Whole quantities: the decimal separator key is disabled and the decimal factor is 1,
            /// which allows no fraction digits.
            /// </summary>
            QtyNoDecimalPlacesInput,
            /// <summary>
            /// Quantities with up to three decimal places, from a factor of 0.001.
            /// </summary>
            QtyDecimalPlacesInput,
            PercentageInput,
            ForeignCurrencyInput,
            SpecificCurrencyInput
        }

        #region Views

        ColoredButton numberOne;
        ColoredButton numberTwo;
        ColoredButton numberThree;
        ColoredButton numberFour;
        ColoredButton numberFive;
        ColoredButton numberSix;
        ColoredButton numberSeven;
        ColoredButton numberEight;
        ColoredButton numberNine;
        ColoredButton numberZero;
        ColoredButton comma;
        ColoredButton delete;
        ColoredButton done;
        TextView promptTextView;
        TextView amountTextView;

        #endregion

        public static NumpadFragment NewInstance()
        {
            return new NumpadFragment();
        }

        public override Color TabletBackgroundColor
        {
            get { return new Color(ContextCompat.GetColor(Activity, Resource.Color.content_background_default)); }
        }

        /// <summary>
        /// Only the scale of this value is used, as the number of digits allowed after the
        /// separator: 0.01 allows two, 0.001 allows three, 1 allows none.
        /// </summary>
        private decimal decimalFactor;

        /// <summary>
        /// Raw text typed so far, made of digits and at most one separator; empty means the default
        /// amount is in use.
        /// </summary>
        private string amountText = string.Empty;
        private string amountPrefix = string.Empty;
        private string amountSuffix = string.Empty;
        private NumpadMode mode;
        /// <summary>
        /// Upper bound applied by Amount. A positive NumpadMax replaces it, and percentage mode
        /// then forces it to 100, because the mode switch runs after NumpadMax is read.
        /// </summary>
        private decimal maxValue = 100000000;


        ///<summary>Last amount displayed as string taking into account currency factor, prefix, suffix and mode.</summary>
        public decimal Amount
        {
            // Apart from the default case, the value comes from parsing the typed text in the
            // culture of the configured decimal format, with no sign allowed. The negative flag
            // only changes the display, so this value is never negative.
            get
            {
                if (UseDefaultAmount())
                {
                    return defaultAmount;
                }
                decimal amount = 0;
                try
                {
                    amount = decimal.Parse(amountText, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                        DecimalUtils.GetCultureInfo(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                }
                catch (OverflowException)
                {
                    // On overflow the getter also rewrites the typed text, so a getter call can
                    // change what later key presses append to.
                    amount = maxValue;
                    amountText = decimal.MaxValue.ToString();
                }
                catch (Exception)
                {
                    // Any other parse failure gives 0. For example, text that is only the
                    // separator fails to parse, so UpdateAmount shows "0" followed by the
                    // separator.
                    amount = 0;
                }
                // Clamping also rewrites the typed text, so further digits continue from the
                // limit. In percentage mode, for example, typing 1, 5, 0 gives "150", which
                // becomes 100 with the text "100".
                if (amount > maxValue)
                {
                    amount = maxValue;
                    amountText = maxValue.ToString();
                }
                
                return amount;
            }
        }
        /// <summary>
        /// If no specific amount is entered the default amount will be displayed.
        /// </summary>
        private decimal defaultAmount;
        /// <summary>
        /// Amount in the caller's terms. When a non-base currency is picked, it is divided by that
        /// currency's exchange factor to get the new default.
        /// </summary>
        private decimal originalAmount;
        /// <summary>
        /// Copy of the starting default, used again when the user switches back to the base
        /// currency.
        /// </summary>
        private decimal baseAmount;
        /// <summary>
        /// Only adds a minus sign to the display. Neither Amount nor the returned result carries
        /// it.
        /// </summary>
        private bool negative;

        private Currency currency;
        /// <summary>
        /// Store currency taken as the starting point in foreign currency mode. The currency menu
        /// lists it first and compares against it.
        /// </summary>
        private Currency baseCurrency;
        private CurrencyModel currencyModel;
        private List<StoreTenderTypeCurrency> foreignCurrencies;

        /// <summary>
        /// Reads the arguments right away, so the caller must supply an argument bundle.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            currencyModel = new CurrencyModel(Activity);
            var rootView = ViewUtils.Inflate(inflater, Resource.Layout.NumpadLayout, null);

            numberOne = rootView.FindViewById<ColoredButton>(Resource.Id.button_one);
            numberTwo = rootView.FindViewById<ColoredButton>(Resource.Id.button_two);
            numberThree = rootView.FindViewById<ColoredButton>(Resource.Id.button_three);
            numberFour = rootView.FindViewById<ColoredButton>(Resource.Id.button_four);
            numberFive = rootView.FindViewById<ColoredButton>(Resource.Id.button_five);
            numberSix = rootView.FindViewById<ColoredButton>(Resource.Id.button_six);
            numberSeven = rootView.FindViewById<ColoredButton>(Resource.Id.button_seven);
            numberEight = rootView.FindViewById<ColoredButton>(Resource.Id.button_eight);
            numberNine = rootView.FindViewById<ColoredButton>(Resource.Id.button_nine);
            numberZero = rootView.FindViewById<ColoredButton>(Resource.Id.button_zero);
            comma = rootView.FindViewById<ColoredButton>(Resource.Id.button_comma);
            delete = rootView.FindViewById<ColoredButton>(Resource.Id.button_delete);
            done = rootView.FindViewById<ColoredButton>(Resource.Id.button_done);
            // The separator key shows the same character that the parser and AddNumberInBack
            // expect, so typed text always parses in the configured format.
            comma.Text = DecimalUtils.GetDecimalSeperator(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));

            promptTextView = rootView.FindViewById<TextView>(Resource.Id.promptTextView);
            amountTextView = rootView.FindViewById<TextView>(Resource.Id.amountTextView);

            numberOne.SetOnClickListener(this);
            numberTwo.SetOnClickListener(this);
            numberThree.SetOnClickListener(this);
            numberFour.SetOnClickListener(this);
            numberFive.SetOnClickListener(this);
            numberSix.SetOnClickListener(this);
            numberSeven.SetOnClickListener(this);
            numberEight.SetOnClickListener(this);
            numberNine.SetOnClickListener(this);
            numberZero.SetOnClickListener(this);
            comma.SetOnClickListener(this);
            delete.SetOnClickListener(this);
            done.SetOnClickListener(this);

            // A missing NumpadMode key reads as 0, which is CurrencyInput.
            mode = (NumpadMode)Arguments.GetInt("NumpadMode");
            if (Arguments.ContainsKey("NumpadPrompt"))
            {
                promptTextView.Text = Arguments.GetString("NumpadPrompt");
            }
            if (Arguments.ContainsKey("NumpadNegative"))
            {
                negative = Arguments.GetBoolean("NumpadNegative");
            }
            if (Arguments.ContainsKey("NumpadDefaultAmount"))
            {
                // If the text does not parse, TryParse leaves the default at 0.
                decimal.TryParse(Arguments.GetString("NumpadDefaultAmount"), NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                        DecimalUtils.GetCultureInfo(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)), out defaultAmount);
                // The starting default is kept apart, because switching currency overwrites
                // defaultAmount.
                baseAmount = defaultAmount;
            }
            else
            {
                defaultAmount = 0;
            }
            if (Arguments.ContainsKey("NumpadOriginalAmount"))
            {
                decimal.TryParse(Arguments.GetString("NumpadOriginalAmount"), NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                        DecimalUtils.GetCultureInfo(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)), out originalAmount);
            }
            else
            {
                originalAmount = 0;
            }
            if (Arguments.ContainsKey("NumpadMax"))
            {
                decimal value = 0;
                decimal.TryParse(Arguments.GetString("NumpadMax"), NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands,
                        DecimalUtils.GetCultureInfo(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)), out value);
                // A missing, unparsable, zero or negative maximum leaves the built-in limit in
                // place.
                if (value > 0)
                {
                    maxValue = value;
                }
            }
            switch (mode)
            {
                case NumpadMode.SpecificCurrencyInput:
                    var currencyId = string.Empty;
                    // Without NumpadCurrency the lookup runs with an empty id.
                    if (Arguments.ContainsKey("NumpadCurrency"))
                    {
                        currencyId = Arguments.GetString("NumpadCurrency");
                    }

                    currency = currencyModel.GetCurrency(currencyId);
                    amountSuffix = currency.Postfix;
                    amountPrefix = currency.Prefix;
                    decimalFactor = currency.RoundOffAmount;
                    break;
                case NumpadMode.ForeignCurrencyInput:
                    foreignCurrencies = currencyModel.GetStoreTenderTypeCurrencies();
                    // Turns on the options menu, which holds the currency selector. No other mode
                    // sets it.
                    HasOptionsMenu = true;

                    // The null check keeps a currency already picked when the view is created
                    // again for the same fragment instance. Only the first pass sets the base
                    // currency, taken from the current terminal's store or a blank Currency.
                    if (currency == null)
                    {
                        if (AppData.TerminalGetCurrent(Activity) != null && AppData.TerminalGetCurrent(Activity).Store != null)
                        {
                            currency = AppData.TerminalGetCurrent(Activity).Store.Currency;
                            baseCurrency = currency;
                        }
                        else baseCurrency = currency = new Currency();
                    }

                    amountSuffix = currency.Postfix;
                    amountPrefix = currency.Prefix;
                    decimalFactor = currency.RoundOffAmount;
                    break;
                case NumpadMode.CurrencyInput:
                    // Falls back to the store currency, or a blank Currency when no terminal or
                    // store is available, and takes its prefix, suffix and rounding step for
                    // display.
                    if (currency == null)
                    {
                        if (AppData.TerminalGetCurrent(Activity) != null && AppData.TerminalGetCurrent(Activity).Store != null)
                        {
                            currency = AppData.TerminalGetCurrent(Activity).Store.Currency;
                        }
                        else currency = new Currency();
                    }
                    amountSuffix = currency.Postfix;
                    amountPrefix = currency.Prefix;
                    decimalFactor = currency.RoundOffAmount;
                    break;
                // Two decimal places, a percent sign and a fixed maximum of 100, which overrides
                // any NumpadMax.
                case NumpadMode.PercentageInput:
                    decimalFactor = (decimal)0.01;
                    amountSuffix = "%";
                    maxValue = 100;
                    break;
                case NumpadMode.QtyNoDecimalPlacesInput:
                    decimalFactor = 1;
                    comma.Enabled = false;
                    break;
                case NumpadMode.QtyDecimalPlacesInput:
                    decimalFactor = (decimal)0.001;
                    break;
            }

            return rootView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // OnCreateView only sets things up, so the first drawing of the default amount happens
            // here, and again after each resume.
            UpdateAmount();
        }

        private void AddCommaSeparator()
        {
            // Only one separator may be typed, so a second press does nothing.
            if (!amountText.Contains(DecimalUtils.GetDecimalSeperator(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity))))
            {
                amountText += DecimalUtils.GetDecimalSeperator(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
                UpdateAmount();
            }
        }
        private void AddNumberInBack(int number)
        {
            // Rejects a digit once the fraction already has as many digits as the scale of
            // decimalFactor, read from the scale byte of the decimal's flags. For example, with a
            // factor of 0.01 and text "12,34", the fraction "34" has length 2, so further digits
            // are ignored. Whole digits are not limited here; Amount clamps them.
            if (amountText.Contains(DecimalUtils.GetDecimalSeperator(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity))) &&
                amountText.Split(DecimalUtils.GetDecimalSeperator(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity))[0])[1].Length >= BitConverter.GetBytes(decimal.GetBits(decimalFactor)[3])[2])
            {
                return;
            }
            amountText += number.ToString();
            UpdateAmount();
        }
        private void RemoveNumberInBack()
        {
            // Deleting the last character empties the text, which brings back the greyed default
            // amount.
            if (amountText.Length > 0)
            {
                amountText = amountText.Remove(amountText.Length - 1);
            }
            UpdateAmount();
        }

        private void UpdateAmount()
        {
            string amountString = string.Empty;

            // A default amount in either currency mode is formatted through Money with currency
            // rounding. Every other case prints the parsed decimal, which keeps typed trailing
            // zeros: "1,50" shows as "1,50".
            if (UseDefaultAmount())
            {
                if (mode == NumpadMode.CurrencyInput ||
                    mode == NumpadMode.ForeignCurrencyInput)
                {
                    var money = new Money(Amount, currency);
                    amountString = money.RoundForDisplay(false, Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
                }
                else
                {
                    amountString = Amount.ToString(DecimalUtils.GetCultureInfo(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                }
            }
            else
            {
                amountString = Amount.ToString(DecimalUtils.GetCultureInfo(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
            }
            // Parsing drops a trailing separator ("12," parses to 12), so it is added back to show
            // that fraction digits are expected next.
            if (amountText.EndsWith(DecimalUtils.GetDecimalSeperator(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity))))
            {
                amountString += DecimalUtils.GetDecimalSeperator(Presentation.Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
            }


            var neg = string.Empty;
            if (negative) neg = "-";
            // The parts are always joined with spaces, even when the prefix or suffix is empty. A
            // negative percentage of 15, for example, shows as " -15 %".
            amountTextView.Text = amountPrefix + " " + neg + amountString + " " + amountSuffix;
            if (UseDefaultAmount())
            {
                amountTextView.SetTextColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.form_disable)));
            }
            else
            {
                amountTextView.SetTextColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.text_default)));
            }
        }

        private bool UseDefaultAmount()
        {
            return string.IsNullOrEmpty(amountText);
        }

        public void OnClick(View v)
        {
            int vId = v.Id;
            if (vId == Resource.Id.button_zero)
            {
                AddNumberInBack(0);
            }
            else
                if (vId == Resource.Id.button_one)
                {
                    AddNumberInBack(1);
                }
                else
                    if (vId == Resource.Id.button_two)
                    {
                        AddNumberInBack(2);
                    }
                    else
                        if (vId == Resource.Id.button_three)
                        {
                            AddNumberInBack(3);
                        }
                        else
                            if (vId == Resource.Id.button_four)
                            {
                                AddNumberInBack(4);
                            }
                            else
                                if (vId == Resource.Id.button_five)
                                {
                                    AddNumberInBack(5);
                                }
                                else
                                    if (vId == Resource.Id.button_six)
                                    {
                                        AddNumberInBack(6);
                                    }
                                    else
                                        if (vId == Resource.Id.button_seven)
                                        {
                                            AddNumberInBack(7);
                                        }
                                        else
                                            if (vId == Resource.Id.button_eight)
                                            {
                                                AddNumberInBack(8);
                                            }
                                            else
                                                if (vId == Resource.Id.button_nine)
                                                {
                                                    AddNumberInBack(9);
                                                }
                                                else
                                                    if (vId == Resource.Id.button_delete) //remove last number added
                                                    {
                                                        RemoveNumberInBack();
                                                    }
                                                    else
                                                        if (vId == Resource.Id.button_comma) //decimal separator
                                                        {
                                                            AddCommaSeparator();
                                                        }
                                                        else
                                                            if (vId == Resource.Id.button_done) //done, send num back to the calling activity
                                                            {
                                                                // Sends the parsed amount, or the default when
                                                                // nothing was typed, using the current culture's
                                                                // decimal.ToString. The currency id is added only in
                                                                // the currency modes, where a currency is set.
                                                                Intent returnIntent = new Intent();
                                                                returnIntent.PutExtra("NumpadResult", Amount.ToString());
                                                                if (currency != null)
                                                                {
                                                                    returnIntent.PutExtra("NumpadCurrency", currency.Id);
                                                                }
                                                                Activity.SetResult(Android.App.Result.Ok, returnIntent);
                                                                Activity.Finish();
                                                            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.select_currency, menu);
            // Runs only when HasOptionsMenu is set, which happens only in foreign currency mode.
            // The menu title shows the selected currency's id and is refreshed when
            // OnMenuItemClick invalidates the menu.
            menu.FindItem(Resource.Id.selectCurrency).SetTitle(currency.Id);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.selectCurrency)
            {
                // The popup is anchored to the selector item's view. The base currency is listed
                // first, and each store tender currency is added only when its id differs from the
                // base, so the base appears once.
                var popup = new PopupMenu(Activity, Activity.FindViewById(Resource.Id.selectCurrency), GravityFlags.Right);
                popup.SetOnMenuItemClickListener(this);

                popup.Menu.Add(baseCurrency.Id);
                foreach (var cur in foreignCurrencies)
                {
                    if (cur.Id != baseCurrency.Id)
                    {
                        popup.Menu.Add(cur.Id);
                    }
                }
                popup.Show();
            }
            return base.OnOptionsItemSelected(item);
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // Menu entries are created with the currency id as their title, so the item's text is
            // the id to look up.
            var curID = item.ToString();
            currency = currencyModel.GetCurrency(curID);
            amountSuffix = currency.Postfix;
            amountPrefix = currency.Prefix;
            decimalFactor = currency.RoundOffAmount;
            // Typed text is cleared so the newly computed default is shown and returned until the
            // user types again.
            amountText = string.Empty;

            var exchrate = currencyModel.GetCurrencyExchRate(curID);
            // The base currency gets back the starting default. Any other currency gets the
            // original amount divided by its exchange factor, rounded with that currency's sales
            // rounding; for example, 100 with a factor of 4 gives 25 before rounding.
            var money = new Money((currency.Id == baseCurrency.Id ? baseAmount : originalAmount / exchrate.CurrencyFactor), currency);
            defaultAmount = money.RoundToUnit(money.Value, currency.RoundOffSales, currency.SaleRoundingMethod);

            UpdateAmount();
            (Activity as Base.PosActivity).SupportInvalidateOptionsMenu();
            return false;
        }
    }
}
