/*
 * Shows a loyalty contact's transaction detail by hosting its fragment in the shared POS activity
 * shell, and hands the launching intent's extras to that fragment as its arguments.
 */
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;

namespace Presentation.Activities.LoyaltyContactTransactionDetail
{
    [Android.App.Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoyaltyContactTransactionDetailActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A saved bundle means the fragment manager is restoring the earlier fragment, so the
            // fragment is added only on first creation; adding it again would put a second copy
            // over the restored one.
            if (bundle == null)
            {
                var fragment = LoyaltyContactTransactionDetailFragment.NewInstance();
                fragment.Arguments = Intent.Extras;
                FragmentTransaction fragmentTransaction = SupportFragmentManager.BeginTransaction();
                fragmentTransaction.Replace(ContentId, fragment);
                fragmentTransaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var itemId = item.ItemId;
            // The action bar's Up arrow closes this screen, and the item is still passed on to the
            // base handler.
            if (itemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
