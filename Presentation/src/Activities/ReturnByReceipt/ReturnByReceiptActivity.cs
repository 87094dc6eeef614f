/*
 * Hosts the return-by-receipt screen, adding its fragment only on first creation, with a
 * connection banner but no activity-level barcode scanner.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Presentation.Activities.Base;

namespace Presentation.Activities.ReturnByReceipt
{
	[Activity(Label = "@string/ReturnByReceiptTitle")]
	public class ReturnByReceiptActivity : PosActivity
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
			base.OnCreate(bundle);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			if (bundle == null)
			{
				var transaction = SupportFragmentManager.BeginTransaction();
				transaction.Replace(ContentId, new ReturnByReceiptFragment());
				transaction.Commit();
			}
		}

		#region Menu Item Listeners

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;

			// Up simply finishes this activity and returns to whatever started it.
			if (id == Android.Resource.Id.Home) {
				Finish();
			}

			return base.OnOptionsItemSelected(item);
		}
		#endregion
	}
}
