/*
 * Hosts the numeric keypad fragment and returns its result to the caller. The caller's intent
 * extras set the title and are passed to the fragment as arguments, which it reads to pick its
 * mode and limits. The fragment sets the activity result and finishes the activity itself; the Up
 * arrow finishes without setting one.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Presentation.Activities.Base;

namespace Presentation.Activities.Numpad
{
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class NumpadActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);

            // The title is replaced only when the caller sent a NumpadTitle; otherwise the
            // activity keeps its default title.
            if (Intent.Extras != null && Intent.Extras.ContainsKey("NumpadTitle"))
            {
                Title = Intent.Extras.GetString("NumpadTitle");
            }
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment is added only on first creation, because on recreation the fragment
            // manager restores the existing one.
            if (bundle == null)
            {
                var fragment = NumpadFragment.NewInstance();
                fragment.Arguments = Intent.Extras;
                Android.Support.V4.App.FragmentTransaction fragmentTransaction = SupportFragmentManager.BeginTransaction();
                fragmentTransaction.Replace(ContentId, fragment);
                fragmentTransaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var itemId = item.ItemId;
            if (itemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
