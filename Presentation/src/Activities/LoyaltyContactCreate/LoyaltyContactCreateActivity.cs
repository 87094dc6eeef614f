/*
 * Hosts LoyaltyContactCreateFragment with an up button and a connection banner. The fragment is
 * added only when there is no saved state, and the launching intent's extras become its arguments.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Presentation.Activities.Base;

namespace Presentation.Activities.LoyaltyContactCreate
{
	[Activity(Label = "@string/LoyaltyContactCreateTitle")]
	public class LoyaltyContactCreateActivity : PosActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			HasConnectionBanner = true;
			base.OnCreate(bundle);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			// With saved state, the fragment manager restores the existing fragment, so adding
			// another would stack a duplicate.
			if (bundle == null)
			{
				var fragment = LoyaltyContactCreateFragment.NewInstance();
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
				// The up arrow behaves like the back button.
				case Android.Resource.Id.Home:
					OnBackPressed();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
