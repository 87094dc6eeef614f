/*
 * Hosts the loyalty contact screen and decides where Back leads. On first creation it puts a
 * LoyaltyContactFragment into the content area and passes the launching intent's extras to it as
 * arguments. When the user leaves, it simply closes if the shared transaction has no contact
 * attached, and otherwise returns to the point-of-sale screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Utils;

namespace Presentation.Activities.LoyaltyContact
{
    [Activity(Label = "@string/LoyaltyContactTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LoyaltyContactActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A null bundle means first creation. On re-creation the fragment manager restores the
            // existing fragment, so adding one again would stack a duplicate.
            if (bundle == null)
            {
                var fragment = LoyaltyContactFragment.NewInstance();
                // The extras become the fragment's arguments, which carry keys such as
                // "LoyaltyContactCardId", "LoyaltyContactPhoneNumber" and "ShowCoupons".
                fragment.Arguments = Intent.Extras;
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, fragment);
                transaction.Commit();
            }
        }

        public override void OnBackPressed()
        {
            if (AppData.Transaction == null)
            {
                Finish();
            }
            else
            {
                if (AppData.Transaction.LoyaltyContact == null)
                {
                    Finish();
                }
                else
                {
                    // A contact is attached, so control goes back to RetailPosActivity. ClearTop
                    // removes the activities above it, and SingleTop reuses the running instance
                    // instead of creating a new one.
                    var intent = new Intent();
                    intent.SetClass(this, typeof(RetailPosActivity));
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.AddFlags(ActivityFlags.SingleTop);
                    StartActivity(intent);
                    Finish();
                }            
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;

            // The Up arrow goes through the same back logic, so both ways out lead to the same
            // destination.
            if (id == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
