/*
 * Hosts the item search screen. The connection banner and barcode scanner flags are set before
 * base.OnCreate runs. On first creation the activity adds a RetailItemSearchFragment in
 * item-search mode that carries the launching intent's extras. After recreation the fragment
 * manager restores that fragment instead. The Home button finishes the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Activities.RetailItemSearch;
using Android.Support.V4.App;

namespace Presentation.Activities.RetailItemSearch
{
    /// <summary>
    /// Declaring the orientation and screen-size changes keeps rotation from recreating the
    /// activity.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class RetailItemSearchActivity : PosActivity
    {
        protected override int WindowBackgroundColor
        {
            get { return Resource.Color.ls_light_gray; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            HasBarcodeScanner = true;
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            if (bundle == null)
            {
                var fragment = RetailItemSearchFragment.NewInstance(true, RetailItemSearchFragment.RetailItemSearchMode.ItemSearch);
                fragment.Arguments = Intent.Extras;
                Android.Support.V4.App.FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, fragment);
                ft.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
