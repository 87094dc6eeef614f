/*
 * Hosts the retail item detail screen, placing a RetailItemFragment in the content area on first
 * creation, with the intent extras as its arguments and under a fixed tag. The action bar opens
 * item search, the PLU menu, a loyalty or customer screen chosen from the current transaction, or
 * a camera barcode scan. A scanned code is not handled here; it is passed to the tagged fragment.
 * Network changes invalidate the menu, so OnPrepareOptionsPanel runs again and enables or dims the
 * profile item.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyContact;
using Presentation.Activities.PluMenu;
using Presentation.Activities.RetailItemSearch;
using Presentation.Activities.LoyaltyOrCustomer;
using Presentation.Models;
using Presentation.Utils;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using System;
using Android.Content;
using Presentation.Activities.Customer;
using ZXing.Mobile;

namespace Presentation.Activities.RetailItemDetail
{
    /// <summary>
    /// Rotation and screen size changes are handled in place, so the activity and its fragment are
    /// not recreated when they happen.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class RetailItemActivity : PosActivity
    {
        private RetailItemModel retailItemModel;
        /// <summary>
        /// The fragment is added under this tag and later found by it in ScanBarcode, so both uses
        /// must stay the same.
        /// </summary>
        private const string RetailItemFragmentTag = "RetailItemFragmentTag";

        protected override void OnCreate(Bundle bundle)
        {
            // These flags and the model are set before base.OnCreate; keep that order if the base
            // setup reads them.
            HasConnectionBanner = true;
            HasBarcodeScanner = true;
            retailItemModel = new RetailItemModel(this);

            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A bundle is present only when the activity is being restored, and then the fragment
            // manager brings back the existing fragment, so adding it again would stack a second
            // copy.
            if (bundle == null)
            {
                RetailItemFragment fragment = RetailItemFragment.NewInstance(true);
                // The fragment reads the same extras the activity was started with.
                fragment.Arguments = Intent.Extras;
                Android.Support.V4.App.FragmentTransaction ct = SupportFragmentManager.BeginTransaction();
                ct.Replace(ContentId, fragment, RetailItemFragmentTag);
                ct.Commit();
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.retail_item_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        protected override bool OnPrepareOptionsPanel(View view, IMenu menu)
        {
            IMenuItem menuItem = menu.FindItem(Resource.Id.menu_loyprofile);
            // The icon shows as checked when either a loyalty contact or a customer is attached to
            // the transaction.
            if (AppData.Transaction.LoyaltyContact == null && AppData.Transaction.Customer == null)
            {
                menuItem.SetIcon(Resource.Drawable.tab_lsclub);
            }
            else
            {
                menuItem.SetIcon(Resource.Drawable.tab_lsclub_checked);
            }

            // When offline, the profile item is disabled and its icon drawn at about half opacity
            // (127 of 255).
            if (AppData.NetworkManagerGetCurrent(this).IsConnected)
            {
                menuItem.Icon.Alpha = 255;
                menuItem.SetEnabled(true);
            }
            else
            {
                menuItem.Icon.Alpha = 127;
                menuItem.SetEnabled(false);
            }
            return base.OnPrepareOptionsPanel(view, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_search:
                    {
                        Intent intent = new Intent();
                        intent.SetClass(this, typeof(RetailItemSearchActivity));

                        StartActivity(intent);
                        return true;
                    }

                case Resource.Id.menu_plu_menu:
                    {
                        Intent intent = new Intent();
                        intent.SetClass(this, typeof(PluMenuActivity));

                        StartActivity(intent);
                        return true;
                    }

                // The loyalty contact takes priority over the customer, and the chooser screen
                // opens only when neither is set. The customer branch breaks instead of returning
                // true, so the base handler's result is returned after the activity starts.
                case Resource.Id.menu_loyprofile:
                    {
                        if(AppData.Transaction.LoyaltyContact != null)
                        {
                            Intent intent = new Intent();
                            intent.SetClass(this, typeof(LoyaltyContactActivity));

                            StartActivity(intent);
                            return true;
                        }
                        else if(AppData.Transaction.Customer != null)
                        {
                            Intent intent = new Intent();
                            intent.SetClass(this, typeof(CustomerActivity));

                            StartActivity(intent);
                        }
                        else
                        {
                            Intent intent = new Intent();
                            intent.SetClass(this, typeof(LoyaltyOrCustomerActivity));

                            StartActivity(intent);
                            return true;
                        }

                        break;
                    }

                case Resource.Id.menu_scan_barcode:
                    {
                        ScanBarcode();
                        return true;
                    }

                // After Finish, control still reaches the base handler below.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override void NetworkChanged(bool isConnected)
        {
            base.NetworkChanged(isConnected);

            // Invalidating the menu makes OnPrepareOptionsPanel run again with the new connection
            // state.
            SupportInvalidateOptionsMenu();
        }

        /// <summary>
        /// The scan is restricted to the supported formats, and the scanner is initialised with the
        /// application before each scan. A null result or empty text, such as from a cancelled
        /// scan, is ignored. If no fragment carries the tag, or it is not a PosFragment, the
        /// null-conditional call skips delivery.
        /// </summary>
        private async void ScanBarcode()
        {
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions();
            options.PossibleFormats = Utils.Utils.CameraBarcodeScannerUtils.GetSupportedBarcodeFormats();
            MobileBarcodeScanner.Initialize(this.Application);
            var results = await new MobileBarcodeScanner().Scan(options);

            if (results != null && !string.IsNullOrEmpty(results.Text))
            {
                (SupportFragmentManager.FindFragmentByTag(RetailItemFragmentTag) as PosFragment)?.HandleBarcodeScanned(results.Text, Utils.Utils.CameraBarcodeScannerUtils.BarcodeFormatToBarcodeType(results.BarcodeFormat));
            }
        }
    }
}
