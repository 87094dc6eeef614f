/*
 * Builds a refund against an earlier receipt: it loads the original transaction by receipt number,
 * opens a new retail transaction linked to it, and lists the original lines for the user to choose
 * return quantities. Each increase adds or grows a return sale line tied to an original line
 * number, capped at that line's ReturnQuantity, and each decrease shrinks it. Barcode scans are
 * matched to an original line and count as an increase. Loading runs from OnResume only while no
 * receipt is held, and pull-to-refresh recalculates the refund.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Adapters;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using System;
using System.Linq;
using ZXing.Mobile;

namespace Presentation.Activities.RetailPosReturn
{
    /// <summary>
    /// The fragment is passed to TransactionModel, and ShowIndicator drives the swipe refresh
    /// spinner.
    /// </summary>
    public class RetailPosReturnFragment : PosFragment, SwipeRefreshLayout.IOnRefreshListener, IRefreshListener
    {
        private string transactionReceiptNumber;
        private LoyTransaction receiptTransaction;
        private TransactionModel transactionModel;
        private RetailItemModel retailItemModel;

        private SwipeRefreshLayout swipeRefreshLayout;
        private RecyclerView recyclerView;
        private RetailPosReturnAdapter adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            HasBarcodeScanner = true;
            transactionModel = new TransactionModel(Activity, this);
            retailItemModel = new RetailItemModel(Activity);

            View view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.RetailPosItemReturnLayout, null, true);

            // The totals child fragment is added only on fresh creation; on restore the child
            // fragment manager brings it back.
            if (savedInstanceState == null)
            {
                FragmentTransaction ct = ChildFragmentManager.BeginTransaction();
                ct.Replace(Resource.Id.fragment_pos_total, PosTotalFragment.NewInstance());
                ct.Commit();
            }

            // This argument holds the receipt number that LoadTransaction looks up.
            if (Arguments.ContainsKey("TransactionId"))
            {
                transactionReceiptNumber = Arguments.GetString("TransactionId");
            }

            adapter = new RetailPosReturnAdapter(Activity, ReturnItemClicked);

            swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
            swipeRefreshLayout.SetColorSchemeResources(Resource.Color.ls_green);
            swipeRefreshLayout.SetOnRefreshListener(this);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.list);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.default_list_divider_height)));
            recyclerView.HasFixedSize = true;
            recyclerView.SetAdapter(adapter);

            return view;
        }

        /// <summary>
        /// A return line is linked to its original line when its OriginalTransactionLineNo equals
        /// the original LineNo. For example, with ReturnQuantity 2, the first increase adds the
        /// item with quantity -1. The second finds an absolute quantity of 1, below 2, and
        /// increases the line. Once the absolute quantity reaches 2, further increases do nothing.
        /// A decrease acts only when a linked line exists with a nonzero quantity. The list is
        /// redrawn in every case.
        /// </summary>
        private async void ReturnItemClicked(LoySaleLine item, ItemClickType clickType)
        {
            // This is null when there is no current transaction or no line is linked yet.
            SaleLine existingReturnSaleLine = AppData.Transaction?.SaleLines.FirstOrDefault(x => x.OriginalTransactionLineNo == item.LineNo);

            if(clickType == ItemClickType.IncreaseQuantity && item.ReturnQuantity > 0)
            {
                if(existingReturnSaleLine == null)
                {
                    await transactionModel.AddItemToRetailTransaction(new RetailItem(item.Item.Id), item.VariantReg, -1, item.LineNo);
                }
                else if(Math.Abs(existingReturnSaleLine.Quantity) < item.ReturnQuantity)
                {
                    transactionModel.IncreaseSaleLineQty(existingReturnSaleLine);
                }
            }
            else if(clickType == ItemClickType.DecreaseQuantity && existingReturnSaleLine != null && Math.Abs(existingReturnSaleLine.Quantity) > 0)
            {
                transactionModel.DecreaseSaleLineQty(existingReturnSaleLine);
            }

            adapter.NotifyDataSetChanged();
        }

        public override void OnResume()
        {
            base.OnResume();
            // The receipt is loaded once; later resumes reuse the loaded transaction.
            if (receiptTransaction == null)
            {
                LoadTransaction();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        private async void LoadTransaction()
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Activity);
            progressDialog.SetMessage(GetString(Resource.String.wait_please));
            progressDialog.Show();

            receiptTransaction = await transactionModel.GetTransactionByReceiptNumber(transactionReceiptNumber);

            progressDialog.Dismiss();

            // With no receipt found, or no line that still has a return quantity, the user is told
            // a return is not possible and the activity closes.
            if (receiptTransaction == null || !receiptTransaction.SaleLines.Any(x => x.ReturnQuantity > 0))
            {
                AsyncDialog dialog = new AsyncDialog(Activity);
                dialog.SetMessage(Resource.String.return_not_possible);
                dialog.SetPositiveButton(Resource.String.err_info_ok);
                await dialog.Show();

                Activity.Finish();
                return;
            }

            // This is captured before CreateRetailTransaction runs, so the refund is recalculated
            // only when a transaction already existed.
            bool needsToCalculate = AppData.Transaction != null;

            await transactionModel.CreateRetailTransaction(receiptTransaction.ReceiptNumber, receiptTransaction.Store.Id, receiptTransaction.Terminal, receiptTransaction.Id);

            if(needsToCalculate)
            {
                progressDialog = new PosProgressDialog(Activity);
                progressDialog.SetMessage(GetString(Resource.String.calculating));
                progressDialog.Show();

                await transactionModel.CalculateRefundTransaction();

                progressDialog.Dismiss();
            }

            // The adapter lists the original receipt's lines, not the new transaction's lines.
            adapter.SetTransaction(receiptTransaction);
        }

        public void ShowIndicator(bool show)
        {
            swipeRefreshLayout.Refreshing = show;
        }

        /// <summary>
        /// Recalculates the refund, then redraws the list so the lines show the new values.
        /// </summary>
        public async void OnRefresh()
        {
            await transactionModel.CalculateRefundTransaction();
            adapter.NotifyDataSetChanged();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.retail_return_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_scan_barcode:
                    {
                        ScanBarcode();
                        return true;
                    }

                default:
                    return base.OnOptionsItemSelected(item);
            }

        }

        /// <summary>
        /// Unknown barcodes are ignored, as are scans that arrive before the receipt has loaded.
        /// </summary>
        protected override async void BarcodeScanned(string code, MelveDex.Engine.Domain.BarcodeReader.BarcodeType type)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var barcodeItem = await retailItemModel.GetRetailItemByBarcode(code);
                if (barcodeItem == null)
                {
                    return;
                }

                // The first original line with the same item is taken. Its variant and unit of
                // measure must also match, but only when the barcode specifies them.
                var returnSaleLine = receiptTransaction?.SaleLines.FirstOrDefault(x => x.Item.Id == barcodeItem.RetailItem.Id
                    && (barcodeItem.RetailItem.SelectedVariant == null || barcodeItem.RetailItem.SelectedVariant.Id == x.VariantReg?.Id)
                    && (barcodeItem.RetailItem.UnitOfMeasure == null || barcodeItem.RetailItem.UnitOfMeasure.Id == x.Uom.Id));

                if (returnSaleLine == null)
                {
                    return;
                }

                ReturnItemClicked(returnSaleLine, ItemClickType.IncreaseQuantity);
            }
        }

        /// <summary>
        /// The camera result goes through HandleBarcodeScanned, the same entry point the detail
        /// activity uses for its fragment, instead of calling BarcodeScanned directly.
        /// </summary>
        private async void ScanBarcode()
        {
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions();
            options.PossibleFormats = Utils.Utils.CameraBarcodeScannerUtils.GetSupportedBarcodeFormats();
            MobileBarcodeScanner.Initialize(Activity.Application);
            var results = await new MobileBarcodeScanner().Scan(options);

            if (results != null && !string.IsNullOrEmpty(results.Text))
            {
                HandleBarcodeScanned(results.Text, Utils.Utils.CameraBarcodeScannerUtils.BarcodeFormatToBarcodeType(results.BarcodeFormat));
            }
        }
    }
}
