/*
 * Hosts the payment screen. On first creation it puts a PaymentFragment, built from the launching
 * intent, into the content container under a fixed tag, and that tag lets OnNewIntent later find
 * the fragment and pass it each new intent. The Back key and the action-bar up button both go
 * through GoBack. GoBack returns to the return activity or the POS activity depending on the
 * current transaction, reuses an existing instance of that activity and finishes this one.
 * KeepAppOpen is true only while the activity is resumed.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Activities.RetailPosReturn;
using Presentation.Utils;

namespace Presentation.Activities.Payment
{
    /// <summary>
    /// Rotation and screen-size changes do not recreate the activity, so the hosted fragment and
    /// its state stay in place.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class PaymentActivity : PosActivity
    {
        /// <summary>
        /// The same tag is used to add the fragment and to find it in OnNewIntent, so the two uses
        /// must match.
        /// </summary>
        private const string PaymentFragmentTag = "PaymentFragmentTag";

        protected override int WindowBackgroundColor => Resource.Color.app_background;

        protected override void OnCreate(Bundle bundle)
        {
            // These flags are set before base.OnCreate so they are already in place while the base
            // class sets itself up.
            AllowAutoLogoff = false;
            HasConnectionBanner = true;
            HasPED = true;

            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The bundle is null only on first creation; on recreation the fragment manager
            // restores the fragment itself, and adding it again would stack a duplicate.
            if (bundle == null)
            {
                var fragment = PaymentFragment.NewInstance(Intent);
                var fragmentTransaction = SupportFragmentManager.BeginTransaction();

                fragmentTransaction.Replace(ContentId, fragment, PaymentFragmentTag);
                fragmentTransaction.Commit();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Raised after the base resume and cleared in OnPause before the base pause, so the
            // flag covers exactly the resumed period.
            KeepAppOpen = true;
        }

        protected override void OnPause()
        {
            KeepAppOpen = false;
            base.OnPause();
        }

        /// <summary>
        /// Home is routed to GoBack, and the call still falls through to the base handler
        /// afterwards.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    GoBack();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            GoBack();
        }

        private void GoBack()
        {
            // Copying the launching intent carries its extras back to the target activity.
            var intent = new Intent(Intent);

            if (AppData.Transaction.IsRefundByReceiptTransaction)
                intent.SetClass(this, typeof(RetailPosReturnActivity));
            else
                intent.SetClass(this, typeof(RetailPosActivity));

            // With ClearTop and SingleTop, an existing instance of the target in the back stack is
            // brought forward and gets the intent through OnNewIntent, and activities above it are
            // cleared.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);

            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// A new intent delivered to this running instance is handed to the tagged fragment; if the
        /// fragment is not found, only a message dialog is shown.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            if (SupportFragmentManager.FindFragmentByTag(PaymentFragmentTag) is PaymentFragment fragment)
            {
                fragment.HandlePisResponse(intent);
            }
            else
            {
                var dialog = new AsyncDialog(this);
                dialog.SetMessage("Fragment not here yet");
                dialog.Show();
            }
        }
    }
}
