/*
 * Hosts the stock screen: on first creation it places a RetailItemStockFragment in the content
 * area, passes the launching intent's extras as its arguments, and finishes when the up arrow is
 * pressed.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;

namespace Presentation.Activities.RetailItemStock
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class RetailItemStockActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;

            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment is added only on fresh creation; a restored activity keeps the fragment
            // rebuilt from saved state.
            if (bundle == null)
            {
                RetailItemStockFragment fragment = RetailItemStockFragment.NewInstance();
                fragment.Arguments = Intent.Extras;
                Android.Support.V4.App.FragmentTransaction ct = SupportFragmentManager.BeginTransaction();
                ct.Replace(ContentId, fragment);
                ct.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // After Finish, the base handler still receives the item.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
