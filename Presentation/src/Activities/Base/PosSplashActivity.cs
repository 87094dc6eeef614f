using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Presentation.Utils.Utils;

namespace Presentation.Activities.Base
{
    [Activity(MainLauncher = true, Theme = "@style/ApplicationThemeNoActionBar")]
    public class PosSplashActivity : PosActivity
    {
        bool initialized = false;

        protected override void OnCreate(Bundle bundle)
        {
            AppCenter.Start("<app-center-secret>",
                   typeof(Analytics), typeof(Crashes));
            // Set the locale if it has not been set before, so that it won't blink later
            if (!LocaleUtils.IsLanguageSet(this)) 
                LocaleUtils.SetLocale(this, LocaleUtils.DefaultLanguage.Code);

            base.OnCreate(bundle);

            // Add the background view programmatically instead of using background in the layout
            var frameLayout = new FrameLayout(this);
            frameLayout.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            frameLayout.SetBackgroundResource(Resource.Drawable.splash_screen);

            // Add the logo
            var logo = new ImageView(this);
            var logoMargin = Resources.GetDimensionPixelSize(Resource.Dimension.splash_logo_margin);
            var lp = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { Gravity = GravityFlags.Center };
            lp.SetMargins(logoMargin, logoMargin, logoMargin, logoMargin * 8);
            logo.LayoutParameters = lp;
            logo.SetImageResource(Resource.Drawable.logo);
            frameLayout.AddView(logo);

            SetContentView(frameLayout);
        }

        protected override void OnResume()
        {
            base.OnResume();
            
            // Check for permissions and start
            if (!initialized)
            {
                initialized = true;

                if(CheckPermissions())
                    GoToLogin(true);
            }
        }

        protected override void SetStartingOrientation()
        {
        }

        private async void GoToLogin(bool delay)
        {
            try
            {
                // Run the create tables method
                DB.CreateTables(string.Empty);
            }
            catch (System.Exception ex)
            {
                Presentation.Utils.Logger.Log(LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel.Error, ex);
            }

            // Wait 2 seconds
            if (delay)
                await Task.Delay(2000);

            // Go to login
            var intent = new Intent();
            intent.SetClass(this, typeof(Activities.Login.LoginActivity));
            if (Intent.Extras != null)
            {
                intent.PutExtras(Intent.Extras);
            }
            StartActivity(intent);

            // Finish this one by removing it from tasks
            Finish();
        }

        private bool CheckPermissions()
        {
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted ||
               ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted ||
               ContextCompat.CheckSelfPermission(this, Manifest.Permission.ReadPhoneState) != Android.Content.PM.Permission.Granted ||
               ContextCompat.CheckSelfPermission(this, Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
            {
                ActivityCompat.RequestPermissions(this, new string[]{
                        Manifest.Permission.Camera,
                        Manifest.Permission.ReadExternalStorage,
                        Manifest.Permission.ReadPhoneState,
                        Manifest.Permission.WriteExternalStorage
                    }, 0);
                return false;
            }
            return true;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (grantResults.Length == 0)
                return;

            // Loop through the results and check if any not accepted
            for (int i = 0; i < grantResults.Length; i++)
            {
                if (grantResults[i] == Android.Content.PM.Permission.Denied)
                {
                    if (ActivityCompat.ShouldShowRequestPermissionRationale(this, permissions[i]))
                    {
                        // Not granted and RequestPermission should be shown, then print message that the App will not work
                        var builder = new AlertDialog.Builder(this);
                        builder.SetMessage(Resource.String.RequestPermisssionMessage);
                        builder.SetPositiveButton(Resource.String.ButtonOk, new System.EventHandler<DialogClickEventArgs>((sender, args) =>
                        {
                            Finish();
                        }));
                        builder.Show();
                        return;
                    }
                    else
                    {
                        // Not granted, but RequestPermission is NOT shown , then print message that the App will not work, and to open System Preferences
                        var builder = new AlertDialog.Builder(this);
                        builder.SetMessage(GetString(Resource.String.RequestPermisssionMessage) + System.Environment.NewLine + GetString(Resource.String.RequestPermisssionMessage2));
                        builder.SetPositiveButton(Resource.String.ButtonOk, new System.EventHandler<DialogClickEventArgs>((sender, args) =>
                        {
                            // Go to phone settings and look at permissions after the alert is shown, set initialize to false, so that the login screen didn't appear before the permissions in the system setting had time to open
                            var intent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS");
                            var uri = Uri.FromParts("package", PackageName, null);
                            intent.SetData(uri);
                            StartActivityForResult(intent,1);

                            initialized = false;
                        }));
                        builder.Show();
                        return;
                    }
                }
            }

            // If all permissions were granted, then show the login screen
            if (CheckPermissions())
                GoToLogin(true);
        }
    }
}
