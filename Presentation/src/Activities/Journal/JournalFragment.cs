/*
 * Lists journal transactions and prints their receipts again on request. OnResume reloads the list
 * every time the fragment is shown. Tapping a row stores that transaction in selectedTransaction
 * and opens a popup menu anchored to the row. The chosen entry then uses the stored id to load the
 * transaction again from the journal and prints either customer receipts or merchant receipts.
 * Customer receipts cover the Deposit-function tender lines plus the whole transaction, and
 * merchant receipts cover only those tender lines.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Models;

namespace Presentation.Activities.Journal
{
    public class JournalFragment : PosFragment, PopupMenu.IOnMenuItemClickListener
    {
        private TransactionModel transactionModel;
        private PrintModel printModel;
        private RecyclerView recyclerView;
        private JournalAdapter adapter;
        /// <summary>
        /// Shared between ItemClickedListener and OnMenuItemClick: it is set when a row is tapped
        /// and read when a menu entry is chosen.
        /// </summary>
        private RetailTransaction selectedTransaction;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);
            printModel = new PrintModel(Activity);
            var view = Presentation.Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.fragment_journal, null, true);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.HasFixedSize = true;
            recyclerView.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.social_space_largest)));
            adapter = new JournalAdapter(ItemClickedListener);
            recyclerView.SetAdapter(adapter);
            return view;
        }

        public override async void OnResume()
        {
            base.OnResume();
            // Loading here instead of in OnCreateView refreshes the list whenever the fragment
            // comes back into view.
            var transactions = await transactionModel.LoadTransactionsFromJournal();
            adapter.SetItems(transactions);
        }

        private void ItemClickedListener(RetailTransaction retailTransaction, View clickedView)
        {
            selectedTransaction = retailTransaction;
            // Right gravity aligns the popup with the right edge of the tapped row.
            PopupMenu popup = new PopupMenu(Activity, clickedView, (int)GravityFlags.Right);
            popup.MenuInflater.Inflate(Resource.Menu.journal_item, popup.Menu);
            popup.SetOnMenuItemClickListener(this);
            popup.Show();
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_customer:
                    PrintCustomerReceipts(selectedTransaction.Id);
                    // Returning true marks the click as handled, while unknown ids return false so
                    // default handling runs.
                    return true;
                case Resource.Id.action_merchant:
                    PrintMerchantReceipts(selectedTransaction.Id);
                    return true;
                default:
                    return false;
            }
        }

        async private void PrintCustomerReceipts(string transactionId)
        {
            var transaction = await transactionModel.LoadTransactionFromJournal(transactionId);
            // Only tender lines whose tender type function is Deposit get their own receipts.
            var cardPayments = transaction.TenderLines.Where(x => x.Payment.TenderType.Function == LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderTypeFunction.Deposit).ToList();
            await printModel.PrintTenderLineReceipts(cardPayments, false, PrintModel.ReceiptType.Customer);
            // The transaction receipt is printed after the tender line receipts have been awaited,
            // and OfflinePosted is passed through to the print model.
            await printModel.PrintTransactionReceipt(transaction, transaction.OfflinePosted);

        }

        async private void PrintMerchantReceipts(string transactionId)
        {
            var cardPayments = (await transactionModel.LoadTransactionFromJournal(transactionId)).TenderLines.Where(x => x.Payment.TenderType.Function == LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderTypeFunction.Deposit).ToList();

            // With no Deposit tender lines there is nothing to print for the merchant, so a
            // message dialog is shown and awaited instead.
            if (cardPayments.Count == 0)
            {
                var dialog = new AsyncDialog(Activity);
                dialog.SetMessage(Resource.String.no_card_transaction);
                dialog.SetPositiveButton(Resource.String.ok);
                await dialog.Show();
                return;
            }

            // Only merchant copies of the tender line receipts are printed, and no transaction
            // receipt follows.
            await printModel.PrintTenderLineReceipts(cardPayments, false, PrintModel.ReceiptType.Merchant);
        }
    }
}
