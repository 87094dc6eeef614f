/*
 * Hosts the scan-and-lookup screen, with a barcode scanner and connection banner enabled before
 * base setup. It adds a RetailScanLookupFragment only on first creation, not when restored from a
 * saved state.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Presentation.Activities.Base;

namespace Presentation.Activities.RetailScanLookup
{
	[Activity(Label = "@string/RetailScanLookupTitle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class RetailScanLookupActivity : PosActivity
	{
		protected override int WindowBackgroundColor
		{
			get
			{
				return Resource.Color.PosBackground;
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			HasConnectionBanner = true;
			HasBarcodeScanner = true;
			base.OnCreate(bundle);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			if (bundle == null)
			{
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, RetailScanLookupFragment.NewInstance());
				transaction.Commit();
			}
		}
		#region Menu Item Listeners

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;

			// The action bar Up arrow behaves exactly like the back button.
			if (id == Android.Resource.Id.Home)
			{
				OnBackPressed();
			}

			return base.OnOptionsItemSelected(item);
		}
		#endregion
	}
}
