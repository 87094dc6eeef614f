/*
 * Lists offline transactions stored on the device and posts them to the server on request. The
 * list is reloaded from the transaction model each time the fragment resumes and again after each
 * posting run. The post button follows network connectivity, and a tapped row opens a dialog with
 * its posted status and email.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using System.Collections.Generic;
using Currency = LSRetail.Omni.Domain.DataModel.Base.Setup.Currency;

namespace Presentation.Activities.OfflineTransactions
{
    public class OfflineTransactionFragment : PosFragment, View.IOnClickListener
    {
        private TransactionModel transactionModel;
        private RecyclerView recyclerView;
        private OfflineTransactionAdapter adapter;
        private ColoredButton postTransactionButton;
        private List<OffLineTransaction> transactions;
        /// <summary>
        /// Tapping a row opens the dialog directly from the adapter's transaction, so this field is
        /// not read.
        /// </summary>
        private RetailTransaction selectedTransaction;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity);

            var rootView = ViewUtils.Inflate(inflater, Resource.Layout.OfflineTransactionLayout, null);

            postTransactionButton = rootView.FindViewById<ColoredButton>(Resource.Id.offlineTransactionPostButton);
            postTransactionButton.SetOnClickListener(this);

            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.offlineTransactionRecyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.HasFixedSize = true;
            recyclerView.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.defaultitemdecoration_size)));
            adapter = new OfflineTransactionAdapter(ItemClickedListener);
            recyclerView.SetAdapter(adapter);

            return rootView;
        }

        public override async void OnResume()
        {
            base.OnResume();

            // Because OnResume is async, the list fills in after the load finishes, and the
            // adapter shows no rows until then.
            transactions = await transactionModel.GetOffLineTransactions(false);
            adapter.SetItems(transactions);
        }

        public void OnClick(View v)
        {
            int vId = v.Id;
            if (vId == Resource.Id.offlineTransactionPostButton)
            {
                PostOfflineTransactions();
            }
        }

        protected override void NetworkChangedAsync(bool isConnected)
        {
            base.NetworkChangedAsync(isConnected);
            // Posting is only possible while connected, so the button follows each connectivity
            // change.
            if (isConnected)
            {
                postTransactionButton.Enabled = true;
            }
            else
            {
                postTransactionButton.Enabled = false;
            }
        }

        private async void PostOfflineTransactions()
        {
            var progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.general_posting_transactions));
            progressDialog.Show();
            // Posts one transaction at a time in list order and stops at the first failure,
            // leaving that transaction and the ones after it for a later attempt.
            foreach (var tr in transactions)
            {
                var success = await transactionModel.PostOfflineTransactionRemotely(tr.RetailTransaction.Id, false);
                if (!success)
                    break;
            }
            // The list is reloaded whatever the outcome, so rows reflect what the model now stores
            // before the progress dialog is closed.
            transactions = await transactionModel.GetOffLineTransactions(false);
            adapter.SetItems(transactions);

            progressDialog.Dismiss();
        }

        private async void ItemClickedListener(OffLineTransaction transaction, View view)
        {
            var dialogView = ViewUtils.Inflate(LayoutInflater.From(Activity), Resource.Layout.OfflineTransactionDialog, null, true);
            var offlineStatusTextView = dialogView.FindViewById<TextView>(Resource.Id.dialog_offline_status);
            var emailTextView = dialogView.FindViewById<TextView>(Resource.Id.dialog_email);
            if (transaction.Posted)
            {
                offlineStatusTextView.Text = GetString(Resource.String.offline_transaction_status_posted);
                offlineStatusTextView.SetTextColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.success_color_default)));
            }
            else
            {
                offlineStatusTextView.Text = GetString(Resource.String.offline_transaction_status_not_posted);
                offlineStatusTextView.SetTextColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.error_color_default)));
            }

            // The email line is hidden when the transaction has no email.
            if (string.IsNullOrEmpty(transaction.Email))
            {
                emailTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                emailTextView.Text = transaction.Email;
            }

            var dialog = new AsyncDialog(Activity);
            dialog.SetTitle(Resource.String.transaction_detail_title);
            dialog.SetView(dialogView);
            dialog.SetPositiveButton(Resource.String.generic_close);
            // Waits for the user to close the dialog, and no further work follows.
            await dialog.Show();
        }
    }
}
