/*
 * Hosts CashBackFragment with an up button and reports Result.Ok to the calling screen when the
 * user navigates up.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;
using System;
using Result = Android.App.Result;

namespace Presentation.Activities.CashBack
{
    [Activity(ConfigurationChanges = 
        ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class CashBackActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Set ahead of base.OnCreate so the value is already in place when the base setup
            // runs.
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A non-null bundle means the activity is being recreated and the FragmentManager
            // restores the fragment itself, so it is added only on first launch to avoid a
            // duplicate.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, CashBackFragment.NewInstance());
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                // Up is reported as Ok, whereas a plain back press leaves the default canceled
                // result. The base handler still runs afterwards.
                SetResult(Result.Ok);
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }

    }
}
