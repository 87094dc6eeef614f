/*
 * Shows the current transaction's tender lines in a list and lets the user reprint or void a line
 * from a popup menu. Tapping a row records the line in selectedTenderLine and opens the menu, and
 * OnMenuItemClick dispatches on that field and then clears it. Deposit lines are voided through
 * the void service with the current terminal, while other tenders are voided directly on the
 * transaction. When the transaction has no tender lines left on resume, the user is told and the
 * activity closes.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using PaymentService;
using System;
using System.Linq;

namespace Presentation.Activities.TenderLine
{
    public class TenderLineFragment : PosFragment, PopupMenu.IOnMenuItemClickListener
    {
        public override Color TabletBackgroundColor => new Color(ContextCompat.GetColor(Activity, Resource.Color.colorPrimaryShade));

        TransactionModel transactionModel;
        PrintModel printModel;
        VoidService voidService;
        /// <summary>
        /// Set by a row tap and cleared after a menu choice; a null value means there is no pending
        /// choice.
        /// </summary>
        PaymentLine selectedTenderLine;

        RecyclerView items;
        TenderLineAdapter adapter;

        public static TenderLineFragment NewInstance()
        {
            return new TenderLineFragment();
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);
            printModel = new PrintModel(Activity);
            voidService = new VoidService(Activity, AppData.SettingsService);

            var view = ViewUtils.Inflate(inflater, Resource.Layout.tenderlines_fragment, null);

            items = view.FindViewById<RecyclerView>(Resource.Id.items);
            adapter = new TenderLineAdapter(TenderLineClickedListener);
            items.SetLayoutManager(new LinearLayoutManager(Activity));
            // Puts item_little_spacing pixels below each row.
            items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.item_little_spacing)));
            items.HasFixedSize = true;
            items.SetAdapter(adapter);

            // && binds tighter than ||, so a line is kept when it is not a deposit, or when it is
            // a deposit payment whose authorization succeeded; a deposit refund or a failed
            // deposit authorization is hidden.
            var transLines = AppData.Transaction.TenderLines.Where(x => x.Payment.TenderType.Function != TenderTypeFunction.Deposit ||
                                                                         x.Payment.TenderType.Function == TenderTypeFunction.Deposit &&
                                                                         x.Payment.TransactionType == PaymentTransactionType.Payment &&
                                                                         x.Payment.AuthorizationStatus == AuthorizationStatus.Success).ToList();
            // The list is filtered once here, so rows refresh only for lines already in it.
            adapter.SetItems(transLines);

            return view;
        }

        private void TenderLineClickedListener(PaymentLine tenderLine, View clickedView)
        {
            selectedTenderLine = tenderLine;

            var popupMenu = new PopupMenu(Activity, clickedView, (int)GravityFlags.Right);
            popupMenu.MenuInflater.Inflate(Resource.Menu.TenderLineActionMenu, popupMenu.Menu);
            // Reprint applies only to deposit lines.
            if (tenderLine.Payment.TenderType.Function != TenderTypeFunction.Deposit)
            {
                popupMenu.Menu.RemoveItem(Resource.Id.action_reprint);
            }

            // A line that is already voided cannot be voided again.
            if (tenderLine.Voided)
            {
                popupMenu.Menu.RemoveItem(Resource.Id.action_void);
            }

            popupMenu.SetOnMenuItemClickListener(this);
            popupMenu.Show();
        }

        public bool OnMenuItemClick(IMenuItem item)
        {
            // Returning false leaves the click unhandled when no row was tapped first.
            if (selectedTenderLine == null)
            {
                return false;
            }

            switch (item.ItemId)
            {
                case Resource.Id.action_reprint:
                    ReprintCustomerReceipt(selectedTenderLine);
                    break;
                case Resource.Id.action_void:
                    VoidTenderLine(selectedTenderLine);
                    break;
            }
            // The async handlers above received the line as an argument, so clearing the field
            // does not affect them.
            selectedTenderLine = null;
            return true;
        }

        private async void ReprintCustomerReceipt(PaymentLine tenderLine)
        {
            // Checked again because this method can be reached without the menu filter.
            if (tenderLine.Payment.TenderType.Function != TenderTypeFunction.Deposit)
            {
                return;
            }

            AsyncDialog dialog = new AsyncDialog(Activity);
            dialog.SetMessage(Resource.String.reprint_customer_receipt_question).SetPositiveButton(Resource.String.yes).SetNegativeButton(Resource.String.no);
            if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
            {
                if (tenderLine.Voided)
                {
                    // For a voided deposit, every deposit line that shares its EFT transaction id
                    // is printed together.
                    var transLines = AppData.Transaction.TenderLines.Where(line =>
                                     line.Payment.TenderType.Function == TenderTypeFunction.Deposit &&
                                     line.Payment.EFTTransactionId == tenderLine.Payment.EFTTransactionId).ToList();

                    await printModel.PrintTenderLineReceipts(transLines, false, PrintModel.ReceiptType.Customer);
                }
                else
                {
                    await printModel.PrintTenderLineReceipt(tenderLine, false, PrintModel.ReceiptType.Customer);
                }
            }
        }

        private async void VoidTenderLine(PaymentLine tenderLine)
        {
            AsyncDialog dialog = new AsyncDialog(Activity);
            dialog.SetMessage(Resource.String.void_line_question).SetPositiveButton(Resource.String.yes).SetNegativeButton(Resource.String.no);
            if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
            {
                var progressDialog = new PosProgressDialog(Activity);
                progressDialog.SetMessage(GetString(Resource.String.please_wait));
                progressDialog.Show();

                // Deposits are voided through the void service with the current terminal; any
                // other tender is voided on the transaction by line number.
                if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Deposit)
                {
                    await voidService.Void(AppData.Transaction, AppData.TerminalGetCurrent(Activity), tenderLine, true);
                }
                else
                {
                    AppData.Transaction.VoidTenderLine(tenderLine.LineNumber);
                }

                progressDialog.Dismiss();
                // Redraws the rows so a line's changed voided state shows.
                adapter.NotifyDataSetChanged();
            }
        }

        public async override void OnResume()
        {
            base.OnResume();
            // With no tender lines left there is nothing to show; after the user confirms, the
            // activity is finished.
            if (AppData.Transaction.TenderLines.Count == 0)
            {
                AsyncDialog dialog = new AsyncDialog(Activity);
                dialog.SetMessage(Resource.String.voided_deposit_transaction_question);
                dialog.SetPositiveButton(Resource.String.ok);

                await dialog.Show();

                Activity.Finish();
            }
        }
    }
}
