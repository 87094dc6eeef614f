/*
 * Hosts the item lookup detail fragment and passes it the launching intent's extras (RetailItemId
 * and, optionally, RetailItemVariantId) as arguments. It finishes when the action-bar home button
 * is tapped.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Views;
using Android.Content;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using Presentation.Activities.RetailHome;
using Presentation.Activities.RetailItemStock;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailItemLookupDetail
{
    [Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class RetailItemLookupDetailActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
			
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // This runs only on first creation, because after a recreation the fragment manager
            // restores the fragment together with its arguments.
            if (bundle == null)
            {
				var fragment = RetailItemLookupDetailFragment.NewInstance();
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
                // Up finishes without setting a result, returning to whichever screen opened the
                // lookup.
                case Android.Resource.Id.Home:
					Finish();
					break;
			}
            return base.OnOptionsItemSelected(item);
        }
    }
}
