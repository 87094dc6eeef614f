/*
 * Hosts a landscape-only signature screen whose single fragment styles a SignaturePadView and
 * waits for its OK button. The activity adds the fragment only on first creation and ignores the
 * back key. Pressing OK sets the activity result to Ok and finishes, which makes OK the only way
 * this screen closes itself.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Utils.Utils;
using Presentation.Views;
using SignaturePad;

namespace Presentation.Activities.SignaturePad
{
    /// <summary>
    /// Orientation and size changes are declared as handled here, so rotating the device does not
    /// recreate the activity.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SignaturePadActivity : PosActivity
    {
        /// <summary>
        /// Reports false to the base class on every device, whatever the screen size.
        /// </summary>
        public override bool IsTablet => false;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // A non-null bundle means the fragment manager is restoring the existing fragment, and
            // replacing again would build a second one.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, SignaturePadFragment.NewInstance());
                transaction.Commit();
            }
        }

        /// <summary>
        /// Empty on purpose: the back key does nothing, so the caller never receives a cancelled
        /// result from the back button.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        protected override void SetStartingOrientation()
        {
            RequestedOrientation = ScreenOrientation.Landscape;
        }
    }

    /// <summary>
    /// Builds the pad view and finishes the host activity with Result.Ok when the OK button is
    /// clicked.
    /// </summary>
    public class SignaturePadFragment : PosFragment, View.IOnClickListener
    {
        public static SignaturePadFragment NewInstance()
        {
            return new SignaturePadFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = ViewUtils.Inflate(inflater, Resource.Layout.signaturepad_view, null);

            var signaturePadView = view.FindViewById<SignaturePadView>(Resource.Id.signaturePad);
            signaturePadView.Caption.Text = GetString(Resource.String.please_sign);
            signaturePadView.Caption.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            signaturePadView.SignaturePrompt.SetTextSize(Android.Util.ComplexUnitType.Sp, 32);
            // Both colors are resolved against the host activity, so this must run while the
            // fragment is attached.
            signaturePadView.BackgroundColor = new Color(ContextCompat.GetColor(Activity, Resource.Color.pos_button));
            signaturePadView.StrokeColor = new Color(ContextCompat.GetColor(Activity, Resource.Color.pos_button_shine));

            var button = view.FindViewById<ColoredButton>(Resource.Id.buttonSignatureOk);
            button.SetOnClickListener(this);

            return view;
        }

        public void OnClick(View v)
        {
            // Only the OK button is wired to this listener, but the id check keeps other views
            // from closing the screen.
            if (v.Id == Resource.Id.buttonSignatureOk)
            {
                Activity.SetResult(Result.Ok);
                Activity.Finish();
            }
        }
    }
}
