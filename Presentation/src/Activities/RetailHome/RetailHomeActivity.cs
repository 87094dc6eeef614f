/*
 * Hosts the retail home fragment and handles logging off. The Back button and the action-bar home
 * button, which shows a logout icon, both ask for confirmation before logging off. An intent
 * carrying a "Logoff" extra logs off at once without asking. Logging off tears down the session
 * state and reopens the login activity. It can optionally pass the current staff credentials and
 * set them as this activity's result.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Activities.Login;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailHome
{
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class RetailHomeActivity : PosActivity
    {
        protected override int WindowBackgroundColor
        {
            get { return Resource.Color.pos_background_tablet; }
        }

        /// <summary>
        /// Tag under which the home fragment is added to the fragment manager.
        /// </summary>
        private const string RetailHomeFragmentTag = "RetailHomeFragmentTag";
        protected override void OnCreate(Bundle bundle)
        {
            // Set ahead of base.OnCreate so the flag is already in place when the base activity's
            // setup runs.
            HasConnectionBanner = true;
            base.OnCreate(bundle);
			
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_logout);

            // The fragment is added only on first creation. After a recreation the fragment
            // manager restores the existing fragment, so replacing it again would build a second
            // instance.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, RetailHomeFragment.NewInstance(), RetailHomeFragmentTag);
                transaction.Commit();
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            // When this activity is brought back with a "Logoff" extra, it logs off immediately:
            // there is no confirmation dialog and no credentials are handed back.
            if (intent.Extras != null && intent.Extras.ContainsKey("Logoff"))
            {
                Logoff(false, false);
            }
        }

        /// <summary>
        /// The method is async void, so callers cannot await it. With showConfirmation, nothing
        /// happens unless the user answers Ok in the dialog.
        /// </summary>
        public async void Logoff(bool returnUser = false, bool showConfirmation = true)
        {
            if (showConfirmation
            ) //we could just ask for logout when performed with the Back button. We don't need any confirmation to return to login
            {
                var dialog = new AsyncDialog(this);
                dialog.SetMessage(Resource.String.LogoutConfirm);
                dialog.SetPositiveButton(Resource.String.Confirm);
                dialog.SetNegativeButton(Resource.String.No);
                var result = await dialog.Show();
                if (result == AsyncDialog.PosDialogResult.Ok)
                {
                    LogoffUser(returnUser);
                }
            }
            else
            {
                LogoffUser(returnUser);
            }
        }
        
        /// <summary>
        /// Local state is marked logged off and the offline timer is stopped before the connection
        /// is terminated. AppData is cleared only after termination completes.
        /// </summary>
        private async void LogoffUser(bool returnUser = false)
        {
            LoggedOff();
            StopOfflineTimer();

            await AppData.SettingsService.TerminateConnection();
            AppData.Clear();

            // The new intent starts as a copy of this activity's launching intent, so its extras
            // travel on to the login screen.
            var intent = new Intent(Intent);
            // With returnUser, the staff id and password are attached so the login screen can sign
            // the same user in again. The same intent is also set as this activity's result.
            if (returnUser)
            {
                var staff = AppData.TerminalGetCurrent(this).Staff;
                intent.PutExtra("DoLogin", true);
                intent.PutExtra("StaffId", staff.Id);
                intent.PutExtra("Password", staff.Password);
                SetResult(Result.Ok, intent);
            }
            intent.SetClass(this, typeof(LoginActivity));
            // ClearTop together with SingleTop reuses a login activity already lower in the stack
            // and removes everything above it, instead of stacking a new login screen.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// Back never simply closes this screen; it always goes through the confirmed logoff.
        /// </summary>
        public override void OnBackPressed()
        {
            Logoff(false, true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Logoff(false, true);
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
