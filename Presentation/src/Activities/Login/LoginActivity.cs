/*
 * Hosts the login screen. On a fresh start it places a LoginFragment, tagged so it can be found
 * later, and passes it the launching intent's extras as arguments. When the activity receives a
 * new intent, it forwards that intent's extras to the fragment so the fragment can open the
 * inventory package. Orientation and screen-size changes are declared as handled, so rotating the
 * device does not recreate the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Presentation.Activities.Base;

namespace Presentation.Activities.Login
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoginActivity : PosActivity
    {
        private const string LoginFragmentTag = "LoginFragmentTag";

        protected override int WindowBackgroundColor { get { return Resource.Color.light_gray; } }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            if (bundle == null)
            {
                var frag = LoginFragment.NewInstance();
                // The fragment reads DoLogin, StaffId and Password from these arguments in its
                // OnResume to log in automatically.
                frag.Arguments = this.Intent.Extras;

                var ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, frag, LoginFragmentTag);
                ft.Commit();
            }
        }

        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);

            LoginFragment fragment = SupportFragmentManager.FindFragmentByTag(LoginFragmentTag) as LoginFragment;

            if (fragment != null)
            {
                fragment.OpenInventoryWithUser(intent.Extras);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

        }

        protected override void OnPause()
        {
            base.OnPause();
        }
    }
}
