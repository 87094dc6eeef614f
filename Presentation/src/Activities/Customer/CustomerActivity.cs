/*
 * Hosts CustomerFragment and gives it an up button that behaves exactly like the back key.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;
using System;



namespace Presentation.Activities.Customer
{
    [Activity(Label = "@string/CustomerTitle", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class CustomerActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Set ahead of base.OnCreate so the value is in place while the base setup runs.
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment is added only on first launch; when the activity is recreated, the
            // FragmentManager restores it.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, CustomerFragment.NewInstance());
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                // Returning true marks the up press as handled, so the base handler is skipped.
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

    }
}
