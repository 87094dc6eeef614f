/*
 * Lists retail items that match a search text and acts on the chosen item according to mode. In
 * ItemSearch it adds one unit to the transaction and closes the activity. In ItemLookup it opens
 * the lookup detail screen, going through variant selection first when the item has variants. Any
 * search key is first tried as a barcode: a hit is handled as a scan, and otherwise a text search
 * fills the list. Camera scans and scanner input that ends in a newline are passed to
 * HandleBarcodeScanned, and BarcodeScanned applies the same mode split to a scanned code.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Activities.Base;
using MelveDex.Engine.Domain.BarcodeReader;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using Presentation.Activities.RetailItemLookupDetail;
using Presentation.Activities.SelectVariant;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using ZXing.Mobile;

namespace Presentation.Activities.RetailItemSearch
{
    public class RetailItemSearchFragment : PosFragment, SearchView.IOnQueryTextListener, View.IOnClickListener, SearchView.IOnCloseListener
    {
        /// <summary>
        /// Used to recognise the variant selection result in OnActivityResult.
        /// </summary>
        private const int SelectVariantRequestCode = 0; 
        
        private RecyclerView items;
        private RetailItemSearchAdapter adapter;
        private TransactionModel transactionModel;
        private RetailItemModel retailItemModel;
        private RetailItemModel itemModel;
        private SearchView searchKey; 

        /// <summary>
        /// Set by NewInstance; a SearchMode argument, when present, replaces it in OnCreateView.
        /// </summary>
        private RetailItemSearchMode mode;

        public enum RetailItemSearchMode
        {
            ItemSearch,
            ItemLookup
        }
        public override Color TabletBackgroundColor
        {
            get { return new Color(ContextCompat.GetColor(Activity, Resource.Color.pos_background_gray)); }
        }

        public static RetailItemSearchFragment NewInstance(bool hasBarcodeScanner, RetailItemSearchMode mode = RetailItemSearchMode.ItemSearch)
        {
            return new RetailItemSearchFragment {HasBarcodeScanner = hasBarcodeScanner, mode = mode};
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            HasBarcodeScanner = true;
            if (Arguments != null && Arguments.ContainsKey("SearchMode"))
            {
                // The argument holds the enum's integer value: 0 for ItemSearch, 1 for ItemLookup.
                mode = (RetailItemSearchMode) Arguments.GetInt("SearchMode");
            }
            if (mode == RetailItemSearchMode.ItemLookup)
            {
                Activity.SetTitle(Resource.String.SelectitemLookup);
            }
            else
            {
                Activity.SetTitle(Resource.String.SelectitemSearch);
            }
            var view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.RetailItemSearch, null);
            itemModel = new RetailItemModel(Activity);
            transactionModel = new TransactionModel(Activity);
            retailItemModel = new RetailItemModel(Activity);
            items = view.FindViewById<RecyclerView>(Resource.Id.items);
            // In ItemSearch, one unit is added and the activity closes only after the add
            // completes. In ItemLookup, the item id goes to variant handling.
            adapter = new RetailItemSearchAdapter(Activity, async item =>
            {
                if (mode == RetailItemSearchMode.ItemSearch)
                {
                    await transactionModel.AddItemToRetailTransaction(item, 1);
                    Activity.Finish();
                }
                else if (mode == RetailItemSearchMode.ItemLookup)
                {
                    LookupItemSelected(item.Id);
                }
            });
            items.SetLayoutManager(new LinearLayoutManager(Activity));
            items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.posmobile_margin_normal)));
            items.HasFixedSize = true;
            items.SetAdapter(adapter);
            // Starts with an empty key, which goes through the same barcode-first path as any
            // other search and then fills the list from the model's search.
            LoadSearch(string.Empty);
            searchKey = view.FindViewById<SearchView>(Resource.Id.searchKey); 
            searchKey.SetIconifiedByDefault(false);
            searchKey.SetOnQueryTextListener(this);
            searchKey.SetOnSearchClickListener(this);
            searchKey.SetOnCloseListener(this);
            return view;
        }

        private void LookupItemSelected(string itemId)
        {
            // Items with variants go through SelectVariantActivity in ReturnVariantId mode, and
            // its result comes back in OnActivityResult. Other items go straight to the detail
            // screen.
            if (retailItemModel.RetailItemHasVariant(itemId))
            {
                var intent = new Intent();
                intent.SetClass(Activity, typeof (SelectVariantActivity));
                intent.PutExtra("RetailItemId", itemId);
                intent.PutExtra("VariantMode", (int)SelectVariantFragment.SelectVariantMode.ReturnVariantId);
                StartActivityForResult(intent, SelectVariantRequestCode);
            }
            else
            {
                LookupVariantItemSelected(itemId, string.Empty);
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result for the variant request continues; a cancelled selection leaves
            // the search screen as it was.
            if (resultCode == (int) Result.Ok && requestCode == SelectVariantRequestCode)
            {
                // The variant screen returns both the item id and the chosen variant id in its
                // result extras.
                var itemId = data.Extras.GetString("RetailItemId");
                var itemVariantId = data.Extras.GetString("RetailItemVariantId");
                LookupVariantItemSelected(itemId, itemVariantId);
            }
        }

        private void LookupVariantItemSelected(string itemId, string variantId)
        {
            var intent = new Intent();
            intent.SetClass(Activity, typeof(RetailItemLookupDetailActivity));
            intent.PutExtra("RetailItemId", itemId);
            // Items without variants get an empty variant id here, and the detail screen then
            // finds no matching variant.
            intent.PutExtra("RetailItemVariantId", variantId); 
            StartActivity(intent);
        }

        private async void LoadSearch(string searchKey)
        {
            // A search key that resolves to a known item is handled as a Code128 scan, so the
            // mode's action runs instead of a listing.
            var barcodeLookup = await itemModel.GetRetailItemByBarcode(searchKey, false);
            if (barcodeLookup?.RetailItem != null && !(barcodeLookup.RetailItem is UnknownRetailItem))
            {
                HandleBarcodeScanned(searchKey, BarcodeType.Code128);                
            }
            else
            {
                // A null result keeps whatever list is already shown.
                var items = await itemModel.RetailItemSearch(searchKey);
                if (items != null)
                {
                    adapter.SetItems(items);
                }
            }
        }

        public bool OnQueryTextChange(string newText)
        {
            // Clearing the text reloads the full list. Hardware scanners typing into the field end
            // the code with a newline, so "12345\n" becomes "12345" and is handled as a Code128
            // scan. Returning true marks that change as consumed.
            if (string.IsNullOrEmpty(newText))
            {
                LoadSearch("");
            }
            if (newText.EndsWith("\n"))
            {
                var searchValue = newText.TrimEnd('\n');
                HandleBarcodeScanned(searchValue, BarcodeType.Code128);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears focus so the keyboard goes away, then runs the search. Returning false lets the
        /// SearchView carry out its default submit behaviour.
        /// </summary>
        public bool OnQueryTextSubmit(string query)
        {
            searchKey.ClearFocus();
            LoadSearch(query);
            return false;
        }

        public void OnClick(View v)
        {
           
        }

        /// <summary>
        /// Closing the search box reloads the unfiltered list. Returning false keeps the
        /// SearchView's default close handling.
        /// </summary>
        public bool OnClose()
        {
            LoadSearch("");
            return false;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.item_search, menu);
        }

        /// <summary>
        /// This is async void, so callers go on before it finishes. ItemSearch adds by barcode and
        /// then closes, whatever the add's outcome. ItemLookup resolves the code and opens the
        /// detail screen, with an empty variant id unless the barcode selected a variant.
        /// </summary>
        protected override async void BarcodeScanned(string code, BarcodeType type)
        {
            if (mode == RetailItemSearchMode.ItemSearch)
            {
                await retailItemModel.AddItemToTransactionByItemBarcode(code, 1);
                Activity.Finish();
            }
            else if (mode == RetailItemSearchMode.ItemLookup)
            {
                var lookup = await retailItemModel.GetRetailItemByBarcode(code);
                var variantId = string.Empty;
                if (lookup?.RetailItem?.SelectedVariant != null)
                {
                    variantId = lookup.RetailItem.SelectedVariant.Id;
                }
                LookupVariantItemSelected(lookup?.RetailItem?.Id, variantId);
            }
        }

        private async void ScanBarcode()
        {
            // Limits the camera scanner to the supported formats. The scanned format is later
            // mapped to the app's own barcode type.
            var options = new MobileBarcodeScanningOptions
            {
                PossibleFormats = Utils.Utils.CameraBarcodeScannerUtils.GetSupportedBarcodeFormats()
            };
            // ZXing.Mobile on Android needs Initialize with the application before a scanner is
            // created.
            MobileBarcodeScanner.Initialize(Activity.Application);
            var scanner = new MobileBarcodeScanner(); 
            var result = await scanner.Scan(options);            
            // A cancelled scan gives null or empty text and is ignored.
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                HandleBarcodeScanned(result.Text, Utils.Utils.CameraBarcodeScannerUtils.BarcodeFormatToBarcodeType(result.BarcodeFormat));
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The scan_barcode item comes from the item_search menu inflated in
                // OnCreateOptionsMenu.
                case Resource.Id.scan_barcode:
                    ScanBarcode();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
