/*
 * Hosts the cross-sell fragment, handing it the launching intent's extras as its arguments, and
 * closes when the action-bar home button is tapped.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Views;
using Android.Content;
using Android.Content.PM;
using ImageSize = LSRetail.Omni.Domain.DataModel.Base.Retail.ImageSize;

namespace Presentation.Activities.RetailItemCrossSell
{
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class RetailItemCrossSellActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // This runs only on first creation; after a recreation the restored fragment keeps its
            // original arguments.
            if (bundle == null)
            {
                var fragment = RetailItemCrossSellFragment.NewInstance();
                // The fragment reads RetailItemId and RetailItemDescription from these extras.
                fragment.Arguments = Intent.Extras;

                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, fragment);
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Up just finishes, returning to the caller without setting a result.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
