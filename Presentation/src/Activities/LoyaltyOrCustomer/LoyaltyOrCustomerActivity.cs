/*
 * Hosts the screen for choosing between a member card and a customer. On first creation it places
 * a LoyaltyOrCustomerFragment, with a connection banner, barcode scanning and an Up arrow that
 * closes the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoyaltyOrCustomerActivity : PosActivity
    {
        protected override int WindowBackgroundColor => Resource.Color.Platinum;

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            HasBarcodeScanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Only on first creation; after re-creation the fragment manager restores the
            // fragment.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, LoyaltyOrCustomerFragment.NewInstance());
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;

            // The Up arrow closes the activity, and the item is still passed on to the base
            // handler afterwards.
            if (id == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
