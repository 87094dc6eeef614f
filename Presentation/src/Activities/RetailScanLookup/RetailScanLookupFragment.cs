/*
 * Shows two scrollable tabs, item lookup and loyalty contact search, over a ViewPager fed by
 * RetailScanLookupPagerAdapter. Activity results are forwarded to the child page fragments.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Content;
using Android.Graphics;
using Presentation.Activities.Base;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailScanLookup
{
	public class RetailScanLookupFragment : PosFragment
	{
		private ViewPager pager;
		private TabLayout tabLayout;
		
		public static RetailScanLookupFragment NewInstance()
		{
			return new RetailScanLookupFragment();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = ViewUtils.Inflate(inflater, Resource.Layout.RetailScanLookup, null, true);

			pager = view.FindViewById<ViewPager>(Resource.Id.pager);
			tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
			tabLayout.SetBackgroundResource(Resource.Color.accent);
			tabLayout.SetTabTextColors(new Color(ContextCompat.GetColor(Activity, Resource.Color.ColorTertiaryText)), new Color(ContextCompat.GetColor(Activity, Resource.Color.ColorSecondaryText)));
			tabLayout.TabMode = TabLayout.ModeScrollable;
			tabLayout.TabGravity = TabLayout.GravityCenter;
			// Elevation exists only from Lollipop on. The action bar's shadow is moved to the tab
			// strip and the bar's own elevation is cleared, so no shadow shows between them.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				tabLayout.Elevation = (Activity as PosActivity).SupportActionBar.Elevation;
				(Activity as PosActivity).SupportActionBar.Elevation = 0;
			}

			// Child fragment manager, because the pages are nested inside this fragment.
			pager.Adapter = new RetailScanLookupPagerAdapter(Activity, ChildFragmentManager);
			tabLayout.SetupWithViewPager(pager);

			return view;
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			// Passes every result to each child page before the base handling, so a page can see
			// the result of an activity it started.
			foreach (var fragment in ChildFragmentManager.Fragments)
			{
				fragment.OnActivityResult(requestCode, resultCode, data);
			}
			base.OnActivityResult(requestCode, resultCode, data);
		}
	}
}
