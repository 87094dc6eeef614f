/*
 * Shows the current transaction's item count, discount, tax and balance, and offers a pay button.
 * OnCreateView builds the two models and finds the views. OnResume fills the totals and registers
 * the fragment with a hosting PosActivity, and OnPause unregisters it. Broadcasts that the
 * transaction changed, or that an item was added, refresh the totals. The pay button opens payment
 * while at least one line is not voided. If every line is voided, it offers to void the whole
 * transaction and then returns to the home screen.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Activities.Payment;
using Presentation.Activities.RetailHome;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using System.Linq;
using LSRetail.Omni.Domain.DataModel.Pos.Hints;
using Android.Content.PM;

namespace Presentation.Activities.RetailPos
{
	public class PosTotalFragment : PosFragment, View.IOnClickListener
	{
		private HintModel hintModel;
		private TransactionModel transactionModel;

		/// <summary>
		/// Filled by UpdateTotals; they are only valid after OnCreateView has run.
		/// </summary>
		Android.Widget.TextView items;
		Android.Widget.TextView discount;
		Android.Widget.TextView tax;
		Android.Widget.TextView total;
		/// <summary>
		/// Shown only while the transaction is flagged dirty; hidden otherwise.
		/// </summary>
		View approx;

		public static PosTotalFragment NewInstance()
		{
			return new PosTotalFragment();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			hintModel = new HintModel(Activity);
			transactionModel = new TransactionModel(Activity);
			View view = ViewUtils.Inflate(inflater, Resource.Layout.RetailPosTotal, null, true);

			items = view.FindViewById<TextView>(Resource.Id.items);
			discount = view.FindViewById<TextView>(Resource.Id.discount);
			tax = view.FindViewById<TextView>(Resource.Id.tax);
			total = view.FindViewById<TextView>(Resource.Id.total);
			approx = view.FindViewById(Resource.Id.approx);
			View payButton = view.FindViewById<View>(Resource.Id.payButton);

			payButton.SetOnClickListener(this);

			return view;
		}
		
		public override void OnResume()
		{
			base.OnResume();
			UpdateTotals();

			// Only a PosActivity host can register observers; other hosts get no broadcasts from
			// it.
			if (Activity is PosActivity)
				(Activity as PosActivity).AddObserver(this);

            // The empty-sale hint is anchored to the total view, so that view must already be set
            // by OnCreateView.
            hintModel.ShowHint(Activity, Hint.HintTypes.Pos_SaleLine_No_Sales_Lines, total, Resource.String.HintPosLineEmpty, Resource.String.HintPosLineEmptydetails);
		}

		public override void OnPause()
		{
			// Unregisters in OnPause to match the registration in OnResume, so a paused fragment
			// stops receiving broadcasts.
			if (Activity is PosActivity)
				(Activity as PosActivity).RemoveObserver(this);
			base.OnPause();
		}

		public override void BroadcastReceived(Intent intent)
		{
			base.BroadcastReceived(intent);

			var action = intent.Action;
			switch (action)
			{
				case "Com.Lsretail.Omni.Pos.TransactionUpdated":
				case "Com.Lsretail.Omni.Pos.RetailItemAddedToTransaction":
					UpdateTotals();
					break;
			}
		}

		private void UpdateTotals()
		{
            // With no transaction, the views keep whatever text they had before.
            if (AppData.Transaction == null)
                return;
			items.Text = string.Format(Resources.GetString(Resource.String.ReceiptItems), AppData.Transaction.NumberOfItems);
			// Money values go through RoundForDisplay with the activity's decimal format, so they
			// show the same precision as the rest of the POS screens.
			discount.Text = string.Format(Resources.GetString(Resource.String.ReceiptDiscount), AppData.Transaction.TotalDiscount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)));
			tax.Text = string.Format(Resources.GetString(Resource.String.ReceiptTax), AppData.Transaction.TaxAmount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)));
			total.Text = AppData.Transaction.BalanceAmount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity));

			if (AppData.Transaction.IsDirty)
				approx.Visibility = ViewStates.Visible;
			else
				approx.Visibility = ViewStates.Gone;
		}

		#region View.IOnClickListener

		public void OnClick(View v)
		{
			var id = v.Id;
			if (id == Resource.Id.payButton)
			{
                // Voided lines still count in NumberOfSaleLines. For example, 3 lines with all 3
                // voided gives a non-voided count of 0 but 3 sale lines, so the void prompt
                // appears instead of payment. With no lines at all, nothing happens.
                if (AppData.Transaction.SaleLines.Count(x => !x.Voided) > 0)
                {
                    Intent intent = new Intent();
                    intent.SetClass(Activity, typeof(PaymentActivity));
                    StartActivity(intent);
                }
                else if (AppData.Transaction.NumberOfSaleLines > 0)
                {
                    PostVoidTransaction();
                }
			}
		}
		#endregion

		/// <summary>
		/// async void: the click handler returns at once while the dialog and the void run in the
		/// background.
		/// </summary>
		private async void PostVoidTransaction()
		{
			AsyncDialog dialog = new AsyncDialog(Activity);
			dialog.SetMessage(Resource.String.RetailPosVoidWarning);
			dialog.SetPositiveButton(Resource.String.PosYes);
			dialog.SetNegativeButton(Resource.String.PosNo);
			var voidTransaction = await dialog.Show();

			// Any other dialog result, such as No or dismissal, leaves the transaction untouched.
			if (voidTransaction == AsyncDialog.PosDialogResult.Ok)
			{
				bool result = await transactionModel.VoidTransaction();
				if (result)
				{
					Intent intent = new Intent();
					intent.SetClass(Activity, typeof(RetailHomeActivity));
					// ClearTop with SingleTop brings back an existing home activity and drops the
					// activities above it.
					intent.AddFlags(ActivityFlags.ClearTop);
					intent.AddFlags(ActivityFlags.SingleTop);
					StartActivity(intent);
				}
			}
		}
	}
}
