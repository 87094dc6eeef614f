/*
 * Lets the user search for members by a chosen search type and a typed query, lists the results,
 * and opens LoyaltyContactActivity by card id when a result is tapped. A search runs only when the
 * query is submitted. The spinner's selected position indexes availableContactSearchTypes, which
 * is kept in the same order as contactSearchTypeNames. The options menu offers to create a contact
 * (disabled while offline) and to scan a barcode. A scanned QR code also opens the contact, using
 * the card id taken from it.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyContact;
using Presentation.Activities.LoyaltyContactCreate;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using ZXing.Mobile;

namespace Presentation.Activities.LoyaltyContactSearch
{
    public class LoyaltyContactSearchFragment : PosFragment, SearchView.IOnQueryTextListener
    {
        private LoyaltyContactModel contactModel;
        public override Color TabletBackgroundColor => new Color(ContextCompat.GetColor(Activity, Resource.Color.BackgroundMedium));
        private LoyaltyContactModel loyaltyContactModel;
        public static LoyaltyContactSearchFragment NewInstance()
        {
            return new LoyaltyContactSearchFragment();
        }

        private LoyaltyContactSearchAdapter adapter;
        /// <summary>
        /// Must stay in the same order as contactSearchTypeNames, because the spinner position
        /// indexes both lists.
        /// </summary>
        private List<ContactSearchType> availableContactSearchTypes;
        private List<string> contactSearchTypeNames;
        private SearchView searchKey;
        private RecyclerView list;
        private Spinner searchType;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // HasOptionsMenu makes Android call this fragment's OnCreateOptionsMenu and
            // OnPrepareOptionsMenu.
            HasOptionsMenu = true;
            HasBarcodeScanner = true;
            contactModel = new LoyaltyContactModel(Activity);
            loyaltyContactModel = new LoyaltyContactModel(Activity);
            // Passes the tapped contact's card id as "LoyaltyContactCardId", which
            // LoyaltyContactFragment uses to look the contact up again.
            adapter = new LoyaltyContactSearchAdapter(contact =>
            {
                var loyaltyContactIntent = new Intent();
                loyaltyContactIntent.SetClass(Activity, typeof(LoyaltyContactActivity));
                loyaltyContactIntent.PutExtra("LoyaltyContactCardId", contact.Card.Id);
                StartActivity(loyaltyContactIntent);
            });
            var view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactSearchFragment, null);
            list = view.FindViewById<RecyclerView>(Resource.Id.loyaltyContactSearchList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.table_row_padding)));
            list.HasFixedSize = true;
            list.SetAdapter(adapter);
            searchKey = view.FindViewById<SearchView>(Resource.Id.loyaltyContactSearchKey);
            // Keeps the search field expanded instead of collapsing it to an icon.
            searchKey.SetIconifiedByDefault(false);
            searchKey.SetOnQueryTextListener(this);
            availableContactSearchTypes = new List<ContactSearchType>
            {
                ContactSearchType.Default,
                ContactSearchType.Phone,
                ContactSearchType.Email,
                ContactSearchType.Card
            };
            contactSearchTypeNames = new List<string>
            {
                GetString(Resource.String.LoyaltyContactSearchTypeDefault),
                GetString(Resource.String.LoyaltyContactSearchTypePhone),
                GetString(Resource.String.LoyaltyContactSearchTypeEmail),
                GetString(Resource.String.LoyaltyContactSearchTypeCard),
            };
            searchType = view.FindViewById<Spinner>(Resource.Id.loyaltyContactSearchType);
            var searchTypeAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, contactSearchTypeNames);
            searchTypeAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            searchType.Adapter = searchTypeAdapter;
            // Default is first in the list, so this selects position 0.
            searchType.SetSelection(availableContactSearchTypes.IndexOf(ContactSearchType.Default));

            return view;
        }

        /// <summary>
        /// Typing alone triggers no search; only submitting does.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            return false;
        }

        public bool OnQueryTextSubmit(string query)
        {
            searchKey.ClearFocus();
            ContactSearch(query);
            return false;
        }

        /// <summary>
        /// Maps the spinner position to a search type. For example, position 1 selects
        /// ContactSearchType.Phone, while the names list holds the Phone label at the same index.
        /// The results replace the adapter's contents.
        /// </summary>
        private async void ContactSearch(string query)
        {
            var results = await contactModel.ContactSearch(availableContactSearchTypes[searchType.SelectedItemPosition], query);
            adapter.SetItems(results);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            inflater.Inflate(Resource.Menu.menu_add, menu);
            inflater.Inflate(Resource.Menu.menu_barcode, menu);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);

            // The item comes from menu_add, which OnCreateOptionsMenu inflates.
            var item = menu.FindItem(Resource.Id.menu_add);

            // Connectivity is checked each time the menu is prepared. While offline the icon is
            // half transparent (alpha 127 of 255) and the item cannot be chosen.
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

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;  

            if (id == Resource.Id.menu_add)
            {
                var contactCreateIntent = new Intent();
                contactCreateIntent.SetClass(Activity, typeof(LoyaltyContactCreateActivity));
                StartActivity(contactCreateIntent);
                return true;
            }

            if (id == Resource.Id.menu_barcode)
            {
                ScanBarcode();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Limits scanning to the supported formats and initializes the scanner with the
        /// application before scanning. A null or empty result, such as a cancelled scan, is
        /// ignored; anything else is passed to HandleBarcodeScanned along with its converted
        /// barcode type.
        /// </summary>
        private async void ScanBarcode()
        {
            var scanningOptions = new MobileBarcodeScanningOptions
            {
                PossibleFormats = CameraBarcodeScannerUtils.GetSupportedBarcodeFormats()
            };
            MobileBarcodeScanner.Initialize(Activity.Application);
            var result = await new MobileBarcodeScanner().Scan(scanningOptions);

            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                HandleBarcodeScanned(result.Text, CameraBarcodeScannerUtils.BarcodeFormatToBarcodeType(result.BarcodeFormat));
            }
        }

        /// <summary>
        /// Opens the contact by card id, the same way a tapped search result does.
        /// </summary>
        protected override void QrCodeScanned(string qrCode)
        {
            var cardId = loyaltyContactModel.CardIdGetFromQrCode(qrCode);
            var contactIntent = new Intent();
            contactIntent.SetClass(Activity, typeof(LoyaltyContactActivity));
            contactIntent.PutExtra("LoyaltyContactCardId", cardId);
            StartActivity(contactIntent);
        }
    }
}
