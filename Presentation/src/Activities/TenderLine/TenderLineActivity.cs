/*
 * Hosts the tender-line screen. On first creation it puts a TenderLineFragment into the content
 * area and passes the launching intent's extras to it as the fragment's arguments; the Up button
 * closes the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;

namespace Presentation.Activities.TenderLine
{
    /// <summary>
    /// Orientation and screen-size changes do not recreate the activity, so the fragment and its
    /// state survive rotation.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class TenderLineActivity : PosActivity
    {
        protected override int  WindowBackgroundColor
        {
            get
            {
                return Resource.Color.WindowBackgroundColor;
            }
        }


        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A non-null bundle means the activity is being restored and the fragment manager
            // brings back the existing fragment, so adding one here would stack a duplicate.
            if (bundle == null)
            {
                var fragment = TenderLineFragment.NewInstance();
                fragment.Arguments = Intent.Extras;
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, fragment);
                transaction.Commit();
            }
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
