/*
 * Drives the payment screen for the transaction held in AppData.Transaction: it shows its totals,
 * takes cash, card or loyalty-point tenders, then posts the sale or refund, prints the receipt and
 * optionally emails it. OnCreateView builds the models and services and picks sale or refund mode,
 * then Init loads the cash and card tender types, runs recovery if payment data may have been
 * lost, recalculates a dirty transaction and handles any payment-terminal response it was created
 * with. Each pay button opens NumpadActivity, and OnActivityResult turns the entered amount into a
 * tender line or a card purchase or refund through the payment services. After a tender is added,
 * ValidateTransactionStatus decides whether to post, start cash back or just redisplay. The status
 * field records how far post, print and email have got, and is kept in the saved-instance bundle
 * so a recreated fragment resumes without redoing finished steps.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Factory;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members.SpecialCase;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Utils;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Activities.CashBack;
using Presentation.Activities.Numpad;
using Presentation.Activities.RetailHome;
using Presentation.Activities.SignaturePad;
using Presentation.Activities.TenderLine;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Util;
using PaymentService;
using static PaymentService.RecoveryService;
using DecimalUtils = LSRetail.Omni.Domain.DataModel.Base.Utils.DecimalUtils;
using TenderType = LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderType;
using AuthorizationStatus = LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus;

namespace Presentation.Activities.Payment
{
    /// <summary>
    /// Payment fragment that passes itself to the purchase, refund and recovery services as their
    /// controller, exposing receipt printing, signature capture, status checks, voiding and error
    /// handling through those interfaces.
    /// </summary>
    public class PaymentFragment : PosFragment, View.IOnClickListener, IPurchaseController, IRefundController, IRecoveryController
    {
        /// <summary>
        /// The intent is only stored here; Init processes it once loading is done, and only if it
        /// carries Data.
        /// </summary>
        public static PaymentFragment NewInstance(Intent intent)
        {
            return new PaymentFragment
            {
                paymentResponseIntent = intent
            };
        }

        #region Activity Codes

        /// <summary>
        /// Request codes given to StartActivityForResult; OnActivityResult compares requestCode
        /// against them to tell which screen returned.
        /// </summary>
        const int PayCashResultCode = 0;
        const int PayCardResultCode = 1;
        const int CashBackResultCode = 2;
        const int PayCardCashBackResultCode = 3;
        const int SignatureResultCode = 4;
        const int PayLoyaltyPointsResultCode = 5;
        /// <summary>
        /// Bundle key for the saved status; OnSaveInstanceState writes it and OnActivityCreated
        /// reads it back.
        /// </summary>
        const string StatusBundleCode = "StatusBundleCode";

        #endregion

        #region Fields

        /// <summary>
        /// Payment-terminal response handed in at creation; Init sets it to null after use so it is
        /// handled only once.
        /// </summary>
        private Intent paymentResponseIntent;

        /// <summary>
        /// Set as Init's last step; NetworkChangedAsync checks it so a reconnect during Init does
        /// not start a second recalculation alongside Init's own.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// True when the transaction has a negative gross or balance and the balance is not zero;
        /// it relabels cash and card as returns, negates entered amounts, and is passed to
        /// GetStatus and to posting.
        /// </summary>
        private bool refundMode;
        /// <summary>
        /// Progress through post, print and email; PostRetailTransactionAsync compares it with &lt;
        /// and skips any step already reached.
        /// </summary>
        private PaymentStatus status;

        #endregion
        #region Widgets

        TextView loyaltyContact;
        TextView subTotal;
        TextView discount;
        TextView tax;
        TextView payment;
        TextView balance;

        ColoredButton payPointsButton;
        ColoredButton payCashButton;
        ColoredButton payCardButton;
        ColoredButton sendToRegisterButton;

        #endregion
        #region App Data

        TransactionModel transactionModel;
        LoyaltyContactModel loyaltyContactModel;
        CurrencyModel currencyModel;
        PrintModel printModel;
        PurchaseService purchaseService;
        RefundService refundService;
        VoidService voidService;
        RecoveryService recoveryService;

        /// <summary>
        /// Loaded in Init; if a lookup fails or the tender is not valid on mobile POS, the matching
        /// button is disabled.
        /// </summary>
        TenderType cashTender;
        TenderType cardTender;

        #endregion
        #region Status

        /// <summary>
        /// Values rise in the order the steps finish, so PostRetailTransactionAsync's &lt;
        /// comparisons depend on this order being kept.
        /// </summary>
        public enum PaymentStatus
        {
            None = 0,
            Posted,
            PrintedTransactionReceipt,
            SentReceiptEmail
        }

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity);
            loyaltyContactModel = new LoyaltyContactModel(Activity);
            currencyModel = new CurrencyModel(Activity);
            // Purchase and refund services get this fragment as controller; the recovery service
            // is given the purchase, refund and void services, so those must exist before it is
            // built.
            purchaseService = new PurchaseService(Activity, this, AppData.SettingsService, AppData.TerminalGetCurrent(Context));
            refundService = new RefundService(Activity, this, AppData.SettingsService, AppData.TerminalGetCurrent(Context));
            voidService = new VoidService(Activity, AppData.SettingsService);
            recoveryService = new RecoveryService(Activity, this, AppData.SettingsService, purchaseService, refundService, voidService);
            printModel = new PrintModel(Activity);
            
            HasOptionsMenu = true;
            var rootView = ViewUtils.Inflate(inflater, Resource.Layout.fragment_payment, null);

            #region Widgets

            loyaltyContact = rootView.FindViewById<TextView>(Resource.Id.loyaltyContact);
            subTotal = rootView.FindViewById<TextView>(Resource.Id.subTotal);
            discount = rootView.FindViewById<TextView>(Resource.Id.discount);
            tax = rootView.FindViewById<TextView>(Resource.Id.tax);
            payment = rootView.FindViewById<TextView>(Resource.Id.payment);
            balance = rootView.FindViewById<TextView>(Resource.Id.balance);
            payPointsButton = rootView.FindViewById<ColoredButton>(Resource.Id.payPointsButton);
            payPointsButton.SetOnClickListener(this);
            payCashButton = rootView.FindViewById<ColoredButton>(Resource.Id.payCashButton);
            payCardButton = rootView.FindViewById<ColoredButton>(Resource.Id.payCardButton);
            sendToRegisterButton = rootView.FindViewById<ColoredButton>(Resource.Id.sendToRegisterButton);

            payCashButton.SetOnClickListener(this);
            payCardButton.SetOnClickListener(this);
            sendToRegisterButton.SetOnClickListener(this);

            #endregion
            #region GUI Setup

            // Zero balance is tested first, so a zero-balance transaction never enters refund
            // mode; only card and points are disabled then, and cash stays enabled.
            if (AppData.Transaction.BalanceAmount.Value == decimal.Zero)
            {
                payCardButton.Enabled = false;
                payPointsButton.Enabled = false;
            }
            else if (AppData.Transaction.GrossAmount.Value < decimal.Zero || AppData.Transaction.BalanceAmount.Value < decimal.Zero)
            {
                refundMode = true;
                payCashButton.Text = GetString(Resource.String.return_cash);
                payCardButton.Text = GetString(Resource.String.return_card);
                payPointsButton.Enabled = false;
            }

            #endregion

            // Init is async void, so the view is returned before the tender types load, and the
            // buttons keep their current state until Init's checks run.
            Init();

            return rootView;
        }

        #region Fragment Lifecycle Methods

        public override void OnResume()
        {
            base.OnResume();

            // The fragment is registered as the activity's observer only while resumed; OnPause
            // removes it again.
            if (Activity is PosActivity)
                (Activity as PosActivity).AddObserver(this);

            DisplayTransaction();
            if (status != PaymentStatus.None) // If we have already done something that requires posting, such as adding tender lines
                PostTransaction();
        }

        public override void OnPause()
        {
            if (Activity is PosActivity)
                (Activity as PosActivity).RemoveObserver(this);

            base.OnPause();
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            if (savedInstanceState != null)
            {
                // A bundle without the key gives 0, which is PaymentStatus.None.
                status = (PaymentStatus)savedInstanceState.GetInt(StatusBundleCode);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(StatusBundleCode, (int)status);
        }

        #endregion

        /// <summary>
        /// Async setup method, loads data and sets up the fragment.
        /// </summary>
        private async void Init()
        {
            // Lookup exceptions are swallowed; a tender that failed to load stays null and the
            // checks below disable its button.
            try
            {
                cashTender = await transactionModel.GetTenderTypeByNameAsync(TenderTypeName.Cash,AppData.TerminalGetCurrent(Activity).Store.Id);
                cardTender = await transactionModel.GetTenderTypeByNameAsync(TenderTypeName.Card, AppData.TerminalGetCurrent(Activity).Store.Id);
            }
            catch (Exception)
            {
            }
            if (cashTender == null || !cashTender.ValidOnMobilePOS)
                payCashButton.Enabled = false;
            if (cardTender == null || !cardTender.ValidOnMobilePOS)
                payCardButton.Enabled = false;

            // Recovery runs before recalculation and status validation, so both work on the
            // recovered transaction.
            if (AppData.Transaction.CouldHaveLostPaymentData)
            {
                var progressDialog = new PosProgressDialog(Activity);
                progressDialog.SetMessage(GetString(Resource.String.procesing_transaction));
                progressDialog.Show();
                await recoveryService.Recover(AppData.Transaction, AppData.TerminalGetCurrent(Activity), cardTender);
                progressDialog.Dismiss();
            }

            if (AppData.Transaction.IsDirty)
            {
                await CalculateRetailTransaction();
            }

            // Passes false so opening the screen does not post a transaction that is already
            // complete; a cash-back status still opens CashBackActivity.
            ValidateTransactionStatus(false);

            // Handled after the tender types have loaded, because cardTender is passed on to the
            // services that process the response.
            if (paymentResponseIntent != null)
            {
                if (paymentResponseIntent.Data != null)
                    HandlePisResponse(paymentResponseIntent);
                paymentResponseIntent = null;
            }

            isInitialized = true;
        }

        /// <summary>
        /// Recalculates through the refund path when RefundedReceiptNo is set, otherwise through
        /// the remote sale calculation. On failure it asks the user to retry and calls itself again
        /// until it succeeds; declining finishes the activity. The totals are redrawn even when the
        /// calculation failed.
        /// </summary>
        async Task CalculateRetailTransaction()
        {
            var calculated = false;
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.calculating_transaction));
            progressDialog.Show();
            if (string.IsNullOrEmpty(AppData.Transaction.RefundedReceiptNo))
            {
                calculated = await transactionModel.CalculateRetailTransactionRemotelyAsync();
            }
            else
            {
                calculated = await transactionModel.CalculateRefundTransaction();
            }

            DisplayTransaction();
            progressDialog.Dismiss();
            if (!calculated)
            {
                if (await new AsyncDialog(Activity).SetMessage(Resource.String.calculate_transaction).SetPositiveButton(Resource.String.popup_yes).SetNegativeButton(Resource.String.popup_no).Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    await CalculateRetailTransaction();
                }
                else
                {
                    Activity.Finish();
                }
            }
        }

        /// <summary>
        /// Tells the user recovery is needed, waits for OK, then runs recovery; only a successful
        /// recovery re-checks the status with posting allowed.
        /// </summary>
        async Task RecoverLostTransactionData()
        {
            var dialog = new AsyncDialog(Activity);
            dialog.SetMessage(Resource.String.recovery_required);
            dialog.SetPositiveButton(Resource.String.popup_ok);
            await dialog.Show();
            var progressDialog = new PosProgressDialog(Activity);
            progressDialog.SetMessage(GetString(Resource.String.procesing_transaction));
            progressDialog.Show();
            var recovered = await recoveryService.Recover(AppData.Transaction, AppData.TerminalGetCurrent(Activity), cardTender);
            progressDialog.Dismiss();
            if (recovered)
            {
                ValidateTransactionStatus(true);
            }
        }

        /// <summary>
        /// Fills the total fields with the activity's decimal format. A known member shows the name
        /// and points and the points button; no contact hides both; an UnknownMemberContact goes
        /// through neither branch, so visibility stays as it was.
        /// </summary>
        void DisplayTransaction()
        {
            if (AppData.Transaction.LoyaltyContact != null)
            {
                if (!(AppData.Transaction.LoyaltyContact is UnknownMemberContact))
                {
                    payPointsButton.Visibility = ViewStates.Visible;
                    loyaltyContact.Visibility = ViewStates.Visible;
                    loyaltyContact.Text = AppData.Transaction.LoyaltyContact.Name + " - " +
                                          string.Format(GetString(Resource.String.contact_points),
                                              AppData.Transaction.LoyaltyContact.FormatPoints(Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                }
            }
            else
            {
                payPointsButton.Visibility = ViewStates.Gone;
                loyaltyContact.Visibility = ViewStates.Gone;
            }

            subTotal.Text = AppData.Transaction.GrossAmount.RoundForDisplay(true, Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
            discount.Text = AppData.Transaction.TotalDiscount.RoundForDisplay(true, Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
            tax.Text = AppData.Transaction.TaxAmount.RoundForDisplay(true, Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
            payment.Text = AppData.Transaction.PaymentAmount.RoundForDisplay(true, Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
            balance.Text = AppData.Transaction.BalanceAmount.RoundForDisplay(true, Utils.Utils.DecimalUtils.GetDecimalFormat(Activity));
        }

        /// <summary>
        /// While payment data may be lost, every button runs recovery and nothing else. Each pay
        /// button first checks that staff may add payments and otherwise asks for a manager's
        /// permission, stopping if it is not granted.
        /// </summary>
        public async void OnClick(View v)
        {
            if (AppData.Transaction.CouldHaveLostPaymentData)
            {
                await RecoverLostTransactionData();
                return;
            }
            var viewId = v.Id;
            if (viewId == Resource.Id.payPointsButton)
            {
                if (!AppData.TerminalGetCurrent(Context).Staff.CanAddPayment())
                {
                    if (await new ManagerPermissionDialog(Context, PermissionEntry.AddPayment).Show() != AsyncDialog.PosDialogResult.Ok)
                        return;
                }
                // A member with zero points gets a message and the numpad is never opened.
                if (AppData.Transaction.LoyaltyContact.Account.PointBalance == 0)
                {
                    var dlg = new AsyncDialog(Activity);
                    dlg.SetMessage(Resource.String.zero_points);
                    dlg.SetPositiveButton(Resource.String.popup_ok);
                    await dlg.Show();
                    return;

                }
                // Converts the balance into loyalty points and caps it at the member's balance.
                // Example: balance 10.00 with CurrencyFactor 0.01 gives 1000 points; if the member
                // has 600, both the default and the maximum become 600.
                var srcCur = currencyModel.GetCurrency("LOY");
                var exchRate = currencyModel.GetCurrencyExchRate("LOY");
                var amt = new Money(AppData.Transaction.BalanceAmount.Value / exchRate.CurrencyFactor, srcCur);
                if (amt.Value > AppData.Transaction.LoyaltyContact.Account.PointBalance)
                {
                    amt = new Money(AppData.Transaction.LoyaltyContact.Account.PointBalance, srcCur);
                }
                var intent = new Intent();
                intent.SetClass(Activity, typeof(NumpadActivity));
                intent.PutExtra("NumpadDefaultAmount", amt.RoundForDisplay(false, Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                intent.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.SpecificCurrencyInput);
                intent.PutExtra("NumpadCurrency", "LOY");
                intent.PutExtra("NumpadMax", amt.RoundForDisplay(false, Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                intent.PutExtra("NumpadTitle", Resources.GetString(Resource.String.spend_points));
                intent.PutExtra("NumpadPrompt", GetString(Resource.String.amount_to_spend));
                StartActivityForResult(intent, PayLoyaltyPointsResultCode);
            }
            else if (viewId == Resource.Id.payCashButton)
            {
                if (!AppData.TerminalGetCurrent(Context).Staff.CanAddPayment())
                {
                    if (await new ManagerPermissionDialog(Context, PermissionEntry.AddPayment).Show() != AsyncDialog.PosDialogResult.Ok)
                        return;
                }
                // Absolute values are used because a refund balance is negative. The default
                // amount is the balance rounded to the cash tender's round-off under its
                // RoundOffType, while the unrounded amount is sent as well.
                var originalAmount = Math.Abs(AppData.Transaction.BalanceAmount.Value).ToString(DecimalUtils.GetCultureInfo(Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                var roundedAmount = Math.Abs(AppData.Transaction.BalanceAmount.RoundToUnit(cashTender.RoundOff, cashTender.RoundOffType)).ToString(DecimalUtils.GetCultureInfo(Utils.Utils.DecimalUtils.GetDecimalFormat(Activity)));
                var intent = new Intent();
                intent.SetClass(Activity, typeof(NumpadActivity));
                intent.PutExtra("NumpadOriginalAmount", originalAmount);
                intent.PutExtra("NumpadDefaultAmount", roundedAmount);
                intent.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.ForeignCurrencyInput);
                intent.PutExtra("NumpadTitle", Resources.GetString(Resource.String.cash));
                intent.PutExtra("NumpadPrompt", GetString(Resource.String.amount_to_pay));

                // In refund mode the numpad is capped at the rounded amount and flagged negative;
                // OnActivityResult puts the minus sign back.
                if (refundMode)
                {
                    intent.PutExtra("NumpadMax", roundedAmount);
                    intent.PutExtra("NumpadNegative", true);
                }

                StartActivityForResult(intent, PayCashResultCode);
            }
            else if (viewId == Resource.Id.payCardButton)
            {
                if (!AppData.TerminalGetCurrent(Context).Staff.CanAddPayment())
                {
                    if (await new ManagerPermissionDialog(Context, PermissionEntry.AddPayment).Show() != AsyncDialog.PosDialogResult.Ok)
                        return;
                }
                var intent = new Intent();
                intent.SetClass(Activity, typeof(NumpadActivity));
                intent.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.CurrencyInput);
                intent.PutExtra("NumpadTitle", Resources.GetString(Resource.String.card));
                intent.PutExtra("NumpadPrompt", GetString(Resource.String.amount_to_pay));

                // A refund defaults to and is capped at the absolute balance. A sale defaults to
                // the signed balance with no cap, so a larger amount can be entered; PayCard then
                // checks that the change rounds.
                if (refundMode)
                {
                    intent.PutExtra("NumpadDefaultAmount", Math.Abs(AppData.Transaction.BalanceAmount.Value).ToString(DecimalUtils.GetCultureInfo(Utils.Utils.DecimalUtils.GetDecimalFormat(Activity))));
                    intent.PutExtra("NumpadMax", Math.Abs(AppData.Transaction.BalanceAmount.Value).ToString(DecimalUtils.GetCultureInfo(Utils.Utils.DecimalUtils.GetDecimalFormat(Activity))));
                    intent.PutExtra("NumpadNegative", true);
                }
                else
                {
                    intent.PutExtra("NumpadDefaultAmount", AppData.Transaction.BalanceAmount.Value.ToString(DecimalUtils.GetCultureInfo(Utils.Utils.DecimalUtils.GetDecimalFormat(Activity))));
                }

                StartActivityForResult(intent, PayCardResultCode);
            }
            else if (viewId == Resource.Id.sendToRegisterButton)
            {
                SendToRegister();
            }
        }

        /// <summary>
        /// Only results returned with Result.Ok are processed; a cancelled numpad or sub-screen
        /// changes nothing.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == (int)Result.Ok)
            {
                if (requestCode == PayCashResultCode)
                {
                    // decimal.Parse throws on text it cannot parse, unlike the card branch below,
                    // where TryParse leaves 0.
                    var amount = decimal.Parse(data.Extras.GetString("NumpadResult"));
                    if (refundMode)
                    {
                        amount *= -1;
                    }
                    var currencyCode = data.Extras.GetString("NumpadCurrency");
                    var cur = new CurrencyModel(Activity);
                    var currency = cur.GetCurrency(currencyCode);
                    var exchangeRate = cur.GetCurrencyExchRate(currencyCode);
                    // Store currency is checked against the cash tender's round-off. Example:
                    // round-off 0.05 and 12.37 gives 12.37 % 0.05 = 0.02, so the message is shown
                    // and no tender is added, yet the break still leads on to save and validate.
                    // Other currencies are added through their exchange rate.
                    switch (AppData.Transaction.Terminal.Store.Currency.Id == currencyCode)
                    {
                        case true:
                            if (cashTender.RoundOff != 0 && amount % cashTender.RoundOff != 0)
                            {
                                var dialog = new AsyncDialog(Activity);
                                dialog.SetMessage(string.Format(GetString(Resource.String.amount_must_be),
                                    cashTender.RoundOff)).SetPositiveButton(Resource.String.popup_ok);
                                await dialog.Show();
                            }
                            else if (!transactionModel.AddCashTender(AppData.Transaction, new Money(amount, AppData.Transaction.Terminal.Store.Currency)))
                                return;
                            break;
                        default:
                            if (!transactionModel.AddCurrencyTender(AppData.Transaction, amount, currency, exchangeRate))
                                return;
                            break;
                    }
                    // The local copy is saved before validation, because validation may post and
                    // leave the screen.
                    await SaveTransaction();
                    ValidateTransactionStatus();
                }
                // This is a separate if rather than else-if, but the request codes differ, so at
                // most one branch runs.
                if (requestCode == PayLoyaltyPointsResultCode)
                {
                    var amount = decimal.Parse(data.Extras.GetString("NumpadResult"));
                    var currencyCode = data.Extras.GetString("NumpadCurrency");
                    var cur = new CurrencyModel(Activity);
                    var currency = cur.GetCurrency(currencyCode);
                    var exchangeRate = cur.GetCurrencyExchRate(currencyCode);
                    if (!transactionModel.AddPointTender(AppData.Transaction, new Money(amount, currency), exchangeRate))
                        return;
                    await SaveTransaction();
                    ValidateTransactionStatus();
                }
                else if (requestCode == PayCardResultCode)
                {
                    // An unparsable result leaves amount at 0, and PayCard goes on with that
                    // value.
                    decimal amount = default(decimal);
                    decimal.TryParse(data.Extras.GetString("NumpadResult"), out amount);
                    PayCard(amount);
                }
                else if (requestCode == CashBackResultCode)
                {
                    // Returning from the cash-back screen with OK posts the transaction directly.
                    PostTransaction();
                }
                else if (requestCode == SignatureResultCode)
                {
                    // After a signature is captured the status is checked again, which may post.
                    ValidateTransactionStatus();
                }
            }
        }

        /// <summary>
        /// Async void, so callers do not wait for the card operation. In refund mode the entered
        /// positive amount is negated before any check.
        /// </summary>
        private async void PayCard(decimal amount)
        {
            if (refundMode)
            {
                amount *= -1;
            }

            // Make sure change due can be rounded to the min units allowed in this terminal.
            // If change due cannot be rounded, don't allow the transaction and ask user to enter another amount.
            if (amount > AppData.Transaction.BalanceAmount.Value && cardTender.ChangeTenderType.RoundOff > 0 &&
                (amount - AppData.Transaction.BalanceAmount.Value) % cardTender.ChangeTenderType.RoundOff != 0)
            {
                // Example: balance 10.00, card amount 10.03, change round-off 0.05 gives change
                // 0.03, and 0.03 % 0.05 ≠ 0, so it is rejected; 10.05 would pass.
                var dialog = new AsyncDialog(Activity);
                dialog.SetMessage(string.Format(GetString(Resource.String.change_must_be),
                    cardTender.ChangeTenderType.RoundOff)).SetPositiveButton(Resource.String.popup_ok);
                await dialog.Show();
                return;
            }

            // The terminal is contacted only if the card tender passes the model's validation. A
            // refund sends the absolute amount to the refund service, a sale sends the signed
            // amount to the purchase service. The service's outcome is not checked here; the
            // progress dialog is only dismissed.
            if (await transactionModel.ValidateCardTenderCanBeAddedToTransaction(new Money(amount, AppData.Transaction.Terminal.Store.Currency)))
            {
                PosProgressDialog progressDialog;
                if (refundMode)
                {
                    progressDialog = new PosProgressDialog(Activity);
                    progressDialog.SetMessage(GetString(Resource.String.issuing_refund));
                    progressDialog.Show();
                    await refundService.RefundAsync(AppData.Transaction, cardTender, Math.Abs(amount));
                    progressDialog.Dismiss();
                }
                else
                {
                    progressDialog = new PosProgressDialog(Activity);
                    progressDialog.SetMessage(GetString(Resource.String.issuing_transaction));
                    progressDialog.Show();
                    await purchaseService.PurchaseAsync(AppData.Transaction, cardTender, amount);
                    progressDialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// A null parsed response is ignored. While payment data may be lost, the recovery service
        /// takes the response whatever its type; otherwise purchase, void and refund responses go
        /// to their own service and any other type is dropped.
        /// </summary>
        public async void HandlePisResponse(Intent intent)
        {
            var pisResponse = purchaseService.GetPisTransactionResponse(intent);
            if (pisResponse != null)
            {
                if (AppData.Transaction.CouldHaveLostPaymentData)
                {
                    await recoveryService.HandlePisResponse(pisResponse, AppData.TerminalGetCurrent(Activity), cardTender);
                }
                else
                {
                    if (pisResponse.TransactionType == TransactionType.Purchase) //Purchase
                    {
                        await purchaseService.HandlePisResponse(pisResponse, cardTender);
                    }
                    else if (pisResponse.TransactionType == TransactionType.Void) //Void
                    {
                        await voidService.HandlePisResponse(pisResponse);
                    }
                    else if (pisResponse.TransactionType == TransactionType.Refund) //Refund
                    {
                        await refundService.HandlePisResponse(pisResponse, cardTender);
                    }
                }
            }
        }

        /// <summary>
        /// Leaves for the home screen, clearing the current transaction, only if the remote suspend
        /// succeeds.
        /// </summary>
        private async void SendToRegister()
        {
            if (await transactionModel.SuspendTransactionRemotelyWithDialog())
            {
                ReturnHome();
            }
        }

        /// <summary>
        /// Acts on the status GetStatus computes for the current mode. Posted posts only when
        /// postIfPossible is true; CashBack opens the cash-back screen only for sales, and its OK
        /// result posts; Balanced redraws the totals; other statuses do nothing.
        /// </summary>
        private void ValidateTransactionStatus(bool postIfPossible = true)
        {
            var transactionStatus = AppData.Transaction.GetStatus(refundMode);
            switch (transactionStatus)
            {
                case TransactionStatus.Posted:
                    if (postIfPossible)
                        PostTransaction();
                    break;
                case TransactionStatus.CashBack:
                    if (!refundMode)
                    {
                        var intent = new Intent();
                        intent.SetClass(Activity, typeof(CashBackActivity));
                        StartActivityForResult(intent, CashBackResultCode);
                    }
                    break;
                case TransactionStatus.Balanced:
                    DisplayTransaction();
                    break;
            }
        }

        /// <summary>
        /// The app returns home only after posting, printing and email have all finished.
        /// </summary>
        private async void PostTransaction()
        {
            if (await PostRetailTransactionAsync())
            {
                ReturnHome();
            }
        }

        /// <summary>
        /// Can be resumed. It posts remotely only from None and advances status on success; any
        /// later status counts as posted, and only the print and email steps not yet done are run.
        /// Example: a fragment recreated with PrintedTransactionReceipt skips both posting and
        /// printing and goes straight to email. If posting fails, status stays None and false is
        /// returned.
        /// </summary>
        public async Task<bool> PostRetailTransactionAsync()
        {
            var success = false;
            if (status == PaymentStatus.None)
            {
                success = await transactionModel.PostRetailTransactionRemotelyAsync(refundMode);
                if (success)
                {
                    status = PaymentStatus.Posted;
                }
            }
            else
            {
                success = true;
            }

            if (success)
            {
                // When printing is optional the user is asked; otherwise the receipt prints
                // without asking.
                if (status < PaymentStatus.PrintedTransactionReceipt)
                {
                    if (MPOSFeatures.ReceiptPrintingOptional)
                    {
                        AsyncDialog receiptDialog = new AsyncDialog(Context);
                        receiptDialog.SetTitle(Resource.String.print_receipt);
                        receiptDialog.SetMessage(Resource.String.print_receipt_question);
                        receiptDialog.SetPositiveButton(Resource.String.popup_yes);
                        receiptDialog.SetNegativeButton(Resource.String.popup_no);
                        if (await receiptDialog.Show() == AsyncDialog.PosDialogResult.Ok)
                        {
                            await printModel.PrintTransactionReceipt(AppData.Transaction, AppData.Transaction.OfflinePosted);
                        }
                    }
                    else
                    {
                        await printModel.PrintTransactionReceipt(AppData.Transaction, AppData.Transaction.OfflinePosted);
                    }
                    // Set whether or not the user chose to print, so the question is not asked
                    // again on resume.
                    status = PaymentStatus.PrintedTransactionReceipt;
                }

                if (status < PaymentStatus.SentReceiptEmail)
                {
                    if (MPOSFeatures.EmailReceipt)
                    {
                        await transactionModel.EmailReceipt("");
                    }
                    // Set even when email receipts are turned off, so the step counts as done.
                    status = PaymentStatus.SentReceiptEmail;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// The transaction is cleared before leaving. ClearTop with SingleTop brings an existing
        /// home activity to the front and removes the activities above it.
        /// </summary>
        private void ReturnHome()
        {
            AppData.Transaction = null;

            Intent intent = new Intent();
            intent.SetClass(Activity, typeof(RetailHomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        /// <summary>
        /// The stored local copy is deleted before the new one is saved, so the saved copy is
        /// replaced.
        /// </summary>
        private async Task SaveTransaction()
        {
            await transactionModel.DeleteLocalRetailTransaction();
            await transactionModel.SaveLocalRetailTransaction();
        }

        /// <summary>
        /// Both broadcast actions just redraw the totals; other actions are left to the base class.
        /// </summary>
        public override void BroadcastReceived(Intent intent)
        {
            base.BroadcastReceived(intent);
            var action = intent.Action;

            switch (action)
            {
                case "Com.Lsretail.Omni.Pos.TransactionUpdated":
                    DisplayTransaction();
                    break;
                case "Com.Lsretail.Omni.Pos.RetailItemAddedToTransaction":
                    DisplayTransaction();
                    break;
            }
        }

        #region Options Menu Methods

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.payment_fragment_menu, menu);
        }

        /// <summary>
        /// The tender menu item opens the tender-line list, and the base result is still returned
        /// for every item.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var itemId = item.ItemId;

            if (itemId == Resource.Id.menu_tender)
            {
                Intent intent = new Intent();
                intent.SetClass(Activity, typeof(TenderLineActivity));
                StartActivity(intent);
            }
            return base.OnOptionsItemSelected(item);
        }
        #endregion

        /// <summary>
        /// Only the register and points buttons follow connectivity; cash and card are left as they
        /// are. Online, points are re-enabled only for a sale with a balance, and a dirty
        /// transaction is recalculated once Init has finished.
        /// </summary>
        protected override async void NetworkChangedAsync(bool isConnected)
        {
            base.NetworkChangedAsync(isConnected);
            if (isConnected)
            {
                this.sendToRegisterButton.Enabled = true;
                this.payPointsButton.Enabled = !refundMode && AppData.Transaction.BalanceAmount.Value != decimal.Zero;
                if (isInitialized && AppData.Transaction.IsDirty)
                {
                    await CalculateRetailTransaction();
                }
            }
            else
            {
                this.sendToRegisterButton.Enabled = false;
                this.payPointsButton.Enabled = false;
            }
        }

        /// <summary>
        /// Nothing prints when the preference says receipts go with the transaction receipt
        /// (default false). An approved card payment prints the merchant copy automatically and
        /// offers a customer copy; declined and failed payments only offer a customer copy. Each
        /// copy uses the last entry in TenderLines.
        /// </summary>
        public async Task PrintReceipts(AuthorizationStatus authorizationStatus)
        {
            if (!PreferenceUtils.GetBool(Context, "PrinterPrintReceiptsWithTransactionReceipt", false))
            {
                if (authorizationStatus == AuthorizationStatus.Success)
                {
                    await printModel.PrintTenderLineReceipt(AppData.Transaction.TenderLines.Last(), false, PrintModel.ReceiptType.Merchant);

                    var dialog = new AsyncDialog(Context);
                    dialog.SetTitle(Resource.String.transaction_approved).SetMessage(Context.GetString(Resource.String.pis_print_question))
                        .SetPositiveButton(Resource.String.popup_yes).SetNegativeButton(Resource.String.popup_no);
                    if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
                    {
                        await printModel.PrintTenderLineReceipt(AppData.Transaction.TenderLines.Last(), false, PrintModel.ReceiptType.Customer);
                    }
                }
                else if (authorizationStatus == AuthorizationStatus.Declined)
                {
                    var dialog = new AsyncDialog(Context);
                    dialog.SetTitle(Resource.String.transaction_declined).SetMessage(Context.GetString(Resource.String.pis_print_question))
                        .SetPositiveButton(Resource.String.popup_yes).SetNegativeButton(Resource.String.popup_no);
                    if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
                    {
                        await printModel.PrintTenderLineReceipt(AppData.Transaction.TenderLines.Last(), false, PrintModel.ReceiptType.Customer);
                    }
                }
                else if (authorizationStatus == AuthorizationStatus.Failed)
                {
                    var dialog = new AsyncDialog(Context);
                    dialog.SetTitle(Resource.String.transaction_failed).SetMessage(Context.GetString(Resource.String.pis_print_question))
                        .SetPositiveButton(Resource.String.popup_yes).SetNegativeButton(Resource.String.popup_no);
                    if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
                    {
                        await printModel.PrintTenderLineReceipt(AppData.Transaction.TenderLines.Last(), false, PrintModel.ReceiptType.Customer);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the same recovery-required prompt as a button press before recovering.
        /// </summary>
        public async Task RecoverTransaction()
        {
            await RecoverLostTransactionData();
        }

        /// <summary>
        /// Sends the void only when the configured EFT device is an IPED, with an empty amount
        /// breakdown; otherwise nothing happens.
        /// </summary>
        public async void Void(string eftTransactionId)
        {
            if (AppData.SettingsService.GetEaManagement()?.GetEFT() is IPED ped)
                await ped.VoidAsync(new VoidRequest { EFTTransactionId = eftTransactionId, AmountBreakdown = new AmountBreakdown() });
        }

        /// <summary>
        /// Error handling and its messages are left to the transaction model.
        /// </summary>
        public async Task HandleError(Exception exception)
        {
            await transactionModel.HandleUIExceptionAsync(exception);
        }

        /// <summary>
        /// The signature screen's OK result leads back to ValidateTransactionStatus through
        /// SignatureResultCode.
        /// </summary>
        public void SignatureScreen()
        {
            StartActivityForResult(new Intent(Activity, typeof(SignaturePadActivity)), SignatureResultCode);
        }

        /// <summary>
        /// Re-checks the status with posting allowed, so a fully paid transaction is posted.
        /// </summary>
        public void CheckTransactionStatus()
        {
            ValidateTransactionStatus();
        }
    }
}
