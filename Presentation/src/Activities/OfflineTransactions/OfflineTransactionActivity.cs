/*
 * Hosts the offline transaction list fragment in the shared POS activity shell. The fragment is
 * added only on first creation, and the Up arrow behaves like the back button.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Presentation.Activities.Base;

namespace Presentation.Activities.OfflineTransactions
{
    [Activity]
    public class OfflineTransactionActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            if (bundle == null)
            {
                Android.Support.V4.App.FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, new OfflineTransactionFragment());
                ft.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var itemId = item.ItemId;
            if (itemId == Android.Resource.Id.Home)
            {
                // Up is treated as back and reported as handled, so the base handler is not called
                // for it.
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
