/*
 * Shows the cash-back amount for the current transaction and closes the hosting activity with
 * Result.Ok when the cash-back button is pressed.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using Presentation.Activities.Base;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.CashBack
{
    public class CashBackFragment : PosFragment, View.IOnClickListener
    {
        private TransactionModel transactionModel;

        public static CashBackFragment NewInstance()
        {
            return new CashBackFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);
            // The cash-back result can carry a signed amount. Math.Abs drops the sign, so -20.00
            // is displayed as 20.00 in the same currency.
            var paymentResult = transactionModel.CashBack(AppData.Transaction);
            var cashBackMoney = new Money(Math.Abs(paymentResult.Amount.Value), (paymentResult.Amount.Currency));

            var view = Presentation.Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.fragment_cashback, null, true);
            // Rounded using the decimal format that DecimalUtils returns for this activity.
            view.FindViewById<TextView>(Resource.Id.CashBackAmount).Text = cashBackMoney.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity));
            view.FindViewById(Resource.Id.CashBackButton).SetOnClickListener(this);
            return view;
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.CashBackButton)
            {
                // The result is set on the host activity before Finish, so its caller receives Ok.
                Activity.SetResult(Android.App.Result.Ok);
                Activity.Finish();
            }
        }
    }
}
