/*
 * Forwards an incoming VIEW intent on its custom data scheme to PaymentActivity and then closes
 * itself.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Presentation.Activities.Payment;

namespace Presentation.Activities.Base
{
    [Activity(Label = "MelveDexPisResponseActivity")]
    [IntentFilter(new[] { "android.intent.action.VIEW" },
    DataScheme = "DordaVia.MelveDexPisResponseActivity",
    Categories = new[] { "android.intent.category.DEFAULT" })]
    public class MelveDexPisResponseActivity : PosActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Copying the incoming Intent carries its data URI and extras on to PaymentActivity.
            var i = new Intent(Intent);
            i.SetClass(this, typeof(PaymentActivity));
            // ClearTop together with SingleTop reuses a running PaymentActivity, which then
            // receives this intent through OnNewIntent instead of a fresh instance being created.
            i.AddFlags(ActivityFlags.ClearTop);
            i.AddFlags(ActivityFlags.SingleTop);
            StartActivity(i);
            Finish();
        }
    }
}
