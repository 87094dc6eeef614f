/*
 * Shows the lines of the shared sale held in AppData.Transaction in a pull-to-refresh list and
 * keeps that list in step with the transaction. OnCreateView builds the models and the adapter.
 * OnResume waits for the retail transaction to be created, registers with the host PosActivity as
 * an observer and redraws; OnPause undoes the registration. Items reach the sale from toolbar
 * actions, ZXing camera scans, scanner input through BarcodeScanned, and QR codes that hold either
 * several barcodes or a loyalty card. A pull gesture starts a remote recalculation, and
 * ShowIndicator later ends the spinner and the loading message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using MelveDex.Engine.Domain.BarcodeReader;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Plugin.Settings;
using Presentation.Activities.Base;
using Presentation.Activities.Customer;
using Presentation.Activities.LoyaltyContact;
using Presentation.Activities.LoyaltyOrCustomer;
using Presentation.Activities.PluMenu;
using Presentation.Activities.RetailItemDetail;
using Presentation.Activities.RetailItemSearch;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members.SpecialCase;
using Android.Support.V4.Widget;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Retail.SpecialCase;
using Presentation.Activities.TenderLine;
using Presentation.Activities.RetailHome;
using LSRetail.Omni.Domain.DataModel.Pos.Barcodes;
using QRReader.Enum;
using QRReader.Objects.ParseResult;
using ZXing.Mobile;

namespace Presentation.Activities.RetailPos
{
    /// <summary>
    /// The fragment passes itself to TransactionModel and to the host activity's observer list, so
    /// both can call back into it.
    /// </summary>
    public class RetailPosFragment : PosFragment, SwipeRefreshLayout.IOnRefreshListener, IRefreshListener
    {
        /// <summary>
        /// The models are built in OnCreateView and are used only after it.
        /// </summary>
        private TransactionModel transactionModel;
        private RetailItemModel retailItemModel;
        private LoyaltyContactModel loyaltyContactModel;
        private CustomerModel customerModel;

        private RetailPosAdapter adapter;
        private RecyclerView list;
        private SwipeRefreshLayout swipeRefreshLayout;
        /// <summary>
        /// A banner that is visible while AppData.Transaction.ReturnNextSaleLine is true, so the
        /// next line added will be a return.
        /// </summary>
        private View returnModeOn;

        public static RetailPosFragment NewInstance()
        {
            return new RetailPosFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasBarcodeScanner = true;         // to allow activity to send scans here

            View v = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.RetailPosFragment, null, true);

            // After recreation the child fragment manager restores PosTotalFragment itself, so the
            // totals fragment is only added on first creation.
            if (savedInstanceState == null)
            {
                var trans = ChildFragmentManager.BeginTransaction();                
                trans.Replace(Resource.Id.totalLinearLayout, PosTotalFragment.NewInstance());
                trans.Commit();
            }
            
            retailItemModel = new RetailItemModel(Activity);
            // This fragment is passed as the second argument, while the return activity passes
            // null there.
            transactionModel = new TransactionModel(Activity, this);
            loyaltyContactModel = new LoyaltyContactModel(Activity);
            customerModel = new CustomerModel(Activity);

            returnModeOn = v.FindViewById(Resource.Id.returnSaleLayout);
            swipeRefreshLayout = v.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeCustomer);
            swipeRefreshLayout.SetColorSchemeResources(Resource.Color.ActionBarColor);
            swipeRefreshLayout.SetOnRefreshListener(this);

            list = v.FindViewById<RecyclerView>(Resource.Id.retailPosRecycler);
            // HasFixedSize is false because lines are added and removed while the sale runs.
            list.HasFixedSize = false;
            list.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.default_list_divider_height)));
            // The adapter reports a sale line tap as a line id and a tap on the contact header as
            // a parameterless call.
            adapter = new RetailPosAdapter(Activity, ItemClicked, LoyaltyContactClicked);
            list.SetAdapter(adapter);

            return v;
        }

        /// <summary>
        /// Opens the detail screen for one sale line, passing its id as "SaleLineId". It only
        /// launches when the host is RetailPosActivity, through that activity's overload taking the
        /// fragment and the target type; with any other host the tap does nothing.
        /// </summary>
        private void ItemClicked(int lineId)
        {
            Intent intent = new Intent();
            intent.SetClass(Activity, typeof(RetailItemActivity));
            intent.PutExtra("SaleLineId", lineId);
            if (Activity is RetailPosActivity)
            {
                (Activity as RetailPosActivity).StartActivity(this, intent, typeof(RetailItemActivity));
            }
        }

        public override async void OnResume()
        {
            base.OnResume();

            // The method is async void, so the base OnResume has already run and everything below
            // waits for the transaction to exist.
            await transactionModel.CreateRetailTransaction();

            HasOptionsMenu = true;
            list.GetAdapter().NotifyDataSetChanged();

            // IsResumed is checked again because the fragment may have been paused during the
            // await. Registering after OnPause had run would leave an observer that nothing
            // removes.
            if (Activity is PosActivity && IsResumed)
            {
                (Activity as PosActivity).AddObserver(this);
            }

            SetReturnMode();
            Activity.InvalidateOptionsMenu();
        }

        public override void OnPause()
        {
            // This pairs with AddObserver in OnResume so broadcasts stop reaching a paused
            // fragment.
            if (Activity is PosActivity)
            {
                (Activity as PosActivity).RemoveObserver(this);
            }
            base.OnPause();
        }

        /// <summary>
        /// A loyalty contact takes precedence over a customer. A placeholder (UnknownMemberContact
        /// or UnknownCustomer) is replaced by the full record fetched by its id, and a null fetch
        /// leaves the transaction as it was. A real contact or customer opens its detail screen
        /// instead.
        /// </summary>
        private async void LoyaltyContactClicked()
        {
            if (AppData.Transaction.LoyaltyContact != null)
            {
                if (AppData.Transaction.LoyaltyContact is UnknownMemberContact)
                {
                    var contact = await loyaltyContactModel.GetLoyaltyContactByContactId(AppData.Transaction.LoyaltyContact.Id);
                    if (contact != null)
                    {
                        transactionModel.AddLoyaltyContactToTransaction(contact);
                        adapter.NotifyDataSetChanged();
                    }
                }
                else
                {
                    Intent intent = new Intent();
                    intent.SetClass(Activity, typeof(LoyaltyContactActivity));
                    if (AppData.Transaction.LoyaltyContact.PublishedOffers != null)
                    {
                        // Counts selected published offers. The "ShowCoupons" extra is only added
                        // when at least one offer is selected, for example two selected of five.
                        int count = AppData.Transaction.LoyaltyContact.PublishedOffers.Where(x => x.Selected).Count();
                        if (count > 0)
                        {
                            intent.PutExtra("ShowCoupons", true);
                        }
                    }

                    StartActivity(intent);
                }
            }
            else if (AppData.Transaction.Customer != null)
            {
                if (AppData.Transaction.Customer is UnknownCustomer)
                {
                    var customer = await customerModel.CustomerGetById(AppData.Transaction.Customer.Id);
                    if (customer != null)
                    {
                        transactionModel.AddCustomerToTransaction(customer);
                        adapter.NotifyDataSetChanged();
                    }
                }
                else
                {
                    Intent intent = new Intent();
                    intent.SetClass(Activity, typeof(CustomerActivity));
                    StartActivity(intent);
                }
            }
        }

        public override void BroadcastReceived(Intent intent)
        {
            base.BroadcastReceived(intent);
            string action = intent.Action;
            // Only these two actions redraw the list and banner; all other broadcasts are handled
            // by the base alone.
            if (action == "Com.Lsretail.Omni.Pos.TransactionUpdated" || action == "Com.Lsretail.Omni.Pos.RetailItemAddedToTransaction")
            {
                list.GetAdapter().NotifyDataSetChanged();
                SetReturnMode();
            }
        }

        private void SetReturnMode()
        {
            if (AppData.Transaction.ReturnNextSaleLine)
            {
                returnModeOn.Visibility = ViewStates.Visible;
            }
            else
            {
                returnModeOn.Visibility = ViewStates.Gone;
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.RetailPosFragmentMenu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            var item = menu.FindItem(Resource.Id.toolbarCustomer);
            // With nobody attached the white icon is enabled at full alpha 255 when connected, and
            // disabled at alpha 127 (about half) when offline. Once a contact or customer is
            // attached the icon turns green and its enabled state is left as it is.
            if (AppData.Transaction.LoyaltyContact == null && AppData.Transaction.Customer == null) // grey or black
            {
                item.SetIcon(Resource.Drawable.ic_person_white);
                if (AppData.NetworkManagerGetCurrent(Activity).IsConnected)
                {
                    item.Icon.Alpha = 255;
                    item.SetEnabled(true);
                }
                else
                {
                    item.Icon.Alpha = 127;
                    item.SetEnabled(false);
                }
            }
            else                                                                        // green
                item.SetIcon(Resource.Drawable.ic_person_green);

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            switch (id)
            {
                // Item search opens directly, while the PLU menu, like line details, only opens
                // through RetailPosActivity.
                case Resource.Id.toolbarItemSearch:
                    {
                        Intent intent = new Intent();
                        intent.SetClass(Activity, typeof(RetailItemSearchActivity));
                        StartActivity(intent);
                        return true;
                    }                

                case Resource.Id.toolbarMenu:
                    {
                        Intent intent = new Intent();
                        intent.SetClass(Activity, typeof(PluMenuActivity));
                        if (Activity is RetailPosActivity)
                        {
                            (Activity as RetailPosActivity).StartActivity(this, intent, typeof(PluMenuActivity));
                        }
                        return true;
                    }

                // The same precedence as the contact header applies: loyalty contact, then
                // customer, and with neither the chooser activity.
                case Resource.Id.toolbarCustomer:
                    {
                        if (AppData.Transaction.LoyaltyContact != null)
                        {
                            Intent intent = new Intent();
                            intent.SetClass(Activity, typeof(LoyaltyContactActivity));
                            StartActivity(intent);
                            return true;
                        }
                        else if (AppData.Transaction.Customer != null)
                        {
                            Intent intent = new Intent();
                            intent.SetClass(Activity, typeof(CustomerActivity));
                            StartActivity(intent);
                        }
                        else
                        {
                            Intent intent = new Intent();
                            intent.SetClass(Activity, typeof(LoyaltyOrCustomerActivity));
                            StartActivity(intent);
                            return true;
                        }                        
                        break;
                    }

                case Resource.Id.toolbarBarcode:
                    {
                        ScanBarcode();
                        return true;
                    }
            }
            
            return base.OnOptionsItemSelected(item);
        }

        protected override async void BarcodeScanned(string code, BarcodeType type)
        {
            // Null or empty scanner input is ignored; a valid code adds quantity 1 of the matching
            // item.
            if (!string.IsNullOrEmpty(code))
            {
                await retailItemModel.AddItemToTransactionByItemBarcode(code, 1);
            }
        }

        /// <summary>
        /// Limits the camera scan to the formats the app supports and initialises the scanner with
        /// the Application before creating it. A cancelled scan (null result) or an empty text is
        /// dropped. Otherwise the ZXing format is converted to the app's BarcodeType and both are
        /// handed to HandleBarcodeScanned.
        /// </summary>
        private async void ScanBarcode()
        {
            MobileBarcodeScanningOptions opts = new MobileBarcodeScanningOptions();
            opts.PossibleFormats = CameraBarcodeScannerUtils.GetSupportedBarcodeFormats();
            MobileBarcodeScanner.Initialize(Activity.Application);
            MobileBarcodeScanner scanner = new MobileBarcodeScanner();
            ZXing.Result result = await scanner.Scan(opts);
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                HandleBarcodeScanned(result.Text, CameraBarcodeScannerUtils.BarcodeFormatToBarcodeType(result.BarcodeFormat));
            }
        }

        /// <summary>
        /// Starts the remote recalculation without awaiting it and shows a loading message. The
        /// spinner stays until ShowIndicator(false) is called.
        /// </summary>
        public void OnRefresh()
        {
            transactionModel.CalculateRetailTransactionRemotely(false);
            if (Activity is PosActivity)
            {
                (Activity as PosActivity).ShowLoadingMessage(GetString(Resource.String.fetching_info_msg));
            }
        }

        public void ShowIndicator(bool show)
        {
            // True shows the pull-to-refresh spinner; false hides it and also removes the loading
            // message.
            swipeRefreshLayout.Refreshing = show;
            if (!show && Activity is PosActivity)
            {
                (Activity as PosActivity).RemoveLoadingMessage();
            }
        }

        protected override void QrCodeScanned(string qrCode)
        {
            // The casts below rely on Function matching the concrete parse result type. QR codes
            // with any other function are ignored.
            var barcode = QRReader.Reader.ParseQRCode(qrCode);

            switch (barcode.Function)
            {
                case QRCodeFunctions.MultipleBarcodes:
                    var multipleBarcodeResult = (MultipleBarcodesParseResult)barcode;
                    AddMultipleBarcodes(multipleBarcodeResult);
                    break;
                case QRCodeFunctions.LoyaltyContact:
                    var loyaltyContactResult = (LoyaltyContactParseResult)barcode;
                    AddLoyaltyContact(loyaltyContactResult);
                    break;
            }
        }

        protected override void NetworkChangedAsync(bool isConnected)
        {
            base.NetworkChangedAsync(isConnected);
            ((PosActivity)Activity).InvalidateOptionsMenu();
        }

        /// <summary>
        /// The return flag is read before any line is added and restored after each add, so every
        /// barcode from one QR code gets the same mode. For example, with return mode on and three
        /// barcodes, all three lines are added as returns. The flag is cleared at the end, also
        /// when the lookup returned null.
        /// </summary>
        private async void AddMultipleBarcodes(MultipleBarcodesParseResult result)
        {
            List<BarcodeLookupResult> retailItems = await retailItemModel.GetRetailItemsByBarcodes(result.barcodes);
            var returnMode = AppData.Transaction.ReturnNextSaleLine;

            if (retailItems != null)
            {
                foreach (BarcodeLookupResult retailItem in retailItems)
                {
                    // Quantity comes from the lookup result and the selected variant from the
                    // looked-up item.
                    await transactionModel.AddItemToRetailTransaction(retailItem.RetailItem, retailItem.RetailItem.SelectedVariant, retailItem.Qty, 0);
                    AppData.Transaction.ReturnNextSaleLine = returnMode;
                }            
            }                        
            AppData.Transaction.ReturnNextSaleLine = false;
        }

        /// <summary>
        /// Opens the loyalty contact screen for the scanned card, passing its id as
        /// "LoyaltyContactCardId".
        /// </summary>
        private void AddLoyaltyContact(LoyaltyContactParseResult result)
        {
            Intent intent = new Intent();
            intent.SetClass(Activity, typeof(LoyaltyContactActivity));
            intent.PutExtra("LoyaltyContactCardId", result.CardId);
            
            StartActivity(intent);
        }
    }
}
