/*
 * Hosts SelectVariantFragment for one retail item, forwarding its launch Intent extras (item id,
 * quantity and optional mode) as the fragment's arguments. The fragment is created only when there
 * is no saved state, since a restored activity already has it back.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Presentation.Activities.Base;

namespace Presentation.Activities.SelectVariant
{
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class SelectVariantActivity : PosActivity
    {
        protected override int WindowBackgroundColor => Resource.Color.secondaryDark;

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);

            if (bundle == null)
            {
                var frag = SelectVariantFragment.NewInstance();
                frag.Arguments = Intent.Extras;
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, frag);
                transaction.Commit();
            }
        }
    }
}
