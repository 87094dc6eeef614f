/*
 * Hosts the settings screen and routes both the action-bar up arrow and the back button through
 * SettingsFragment.GoBack, so its checks run before the activity closes. The fragment is added
 * under a tag on first creation only, and back presses find it again by that tag.
 */
using Plugin.Settings;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Utils;
using Presentation.Activities.Base;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using Object = Java.Lang.Object;
using Android.Support.Design.Widget;
using Presentation.Dialogs;

namespace Presentation.Activities.Settings
{
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class SettingsActivity : PosActivity
    {
        /// <summary>
        /// This tag is used both when adding the fragment and when finding it in OnBackPressed, so
        /// the two must match.
        /// </summary>
        const string SettingsFragmentTag = "SettingsFragmentTag";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, new SettingsFragment(), SettingsFragmentTag);
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // Up is handled as back so that it goes through the same checks.
                    OnBackPressed();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            var fragment = SupportFragmentManager.FindFragmentByTag(SettingsFragmentTag);
            // GoBack decides whether and when to finish, so this returns without calling Finish.
            // Finish is called directly only when no SettingsFragment is found.
            if (fragment is SettingsFragment)
            {
                (fragment as SettingsFragment).GoBack();
                return;
            }
            Finish();
        }
    }
}
