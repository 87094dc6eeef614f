/*
 * Hosts CustomerSearchFragment and gives it an up button that behaves like the back key.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Models;

namespace Presentation.Activities.CustomerSearch
{

    [Activity(Label = "@string/CustomerSearchTitle", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class CustomerSearchActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Set ahead of base.OnCreate so the value is in place while the base setup runs.
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A saved bundle means the FragmentManager restores the fragment, so it is added only
            // on first launch.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, CustomerSearchFragment.NewInstance());
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                // The up press is handled here and returns true, so the base handling does not
                // run.
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
