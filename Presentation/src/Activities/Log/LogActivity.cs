/*
 * Shows server and application log lists as two tabs in a pager, inside a styled tab strip.
 * LogPagerAdapter builds a fresh LogFragment for each page. It passes the page's log type through
 * the fragment's Arguments bundle under the "LogType" key, and LogFragment reads that key back
 * when it creates its view.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Java.Lang;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using Presentation.Activities.Base;
using Presentation.Utils;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Presentation.Activities.Log
{
	[Activity]
	public class LogActivity : PosActivity
	{
		private ViewPager viewpager;
		private TabLayout tabLayout;
		private LogPagerAdapter adapter;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			viewpager = FindViewById<ViewPager>(Resource.Id.pager);
			adapter = new LogPagerAdapter(SupportFragmentManager, this);
			viewpager.Adapter = adapter;

			tabLayout = FindViewById<TabLayout>(Resource.Id.tabLayout);
			tabLayout.SetBackgroundResource(Resource.Color.background_material_dark);
			// The first colour is used for unselected tab labels and the second for the selected
			// label, so the active tab shows in the primary colour.
			tabLayout.SetTabTextColors((int)new Color(ContextCompat.GetColor(this, Resource.Color.white)), (int)new Color(ContextCompat.GetColor(this, Resource.Color.primary)));
			tabLayout.TabMode = TabLayout.ModeScrollable;
			tabLayout.TabGravity = TabLayout.GravityCenter;

			// Elevation exists only from API 21. The action bar's shadow moves to the tab strip so
			// the bar and the tabs read as one raised surface.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				tabLayout.Elevation = SupportActionBar.Elevation;
				SupportActionBar.Elevation = 0;
			}
		}
		
		/// <summary>
		/// OnCreate looks up the ids pager and tabLayout, so this layout must contain both.
		/// </summary>
		protected override void SetContentView()
		{
			SetContentView(Resource.Layout.fragment_pager);
		}

		private class LogPagerAdapter : FragmentStatePagerAdapter
		{
			private readonly Context context;

			public LogPagerAdapter(FragmentManager fm, Context context) : base(fm)
			{
				this.context = context;
			}

			/// <summary>
			/// Position 0 maps to Server and position 1 to Application. Any other position also
			/// falls back to Server, though Count limits pages to 0 and 1.
			/// </summary>
			public override Fragment GetItem(int position)
			{
				var logType = LogType.Server;
				if (position == 1)
					logType = LogType.Application;

				var fragment = new LogFragment { Arguments = new Bundle() };
				fragment.Arguments.PutInt("LogType", (int)logType);
				return fragment;
			}

			/// <summary>
			/// Titles must stay in step with GetItem: page 0 is the server tab and every other page
			/// gets the client label.
			/// </summary>
			public override ICharSequence GetPageTitleFormatted(int position)
			{
				if (position == 0)
					return new String(context.GetString(Resource.String.LogTabServer));
				return new String(context.GetString(Resource.String.LogTabClient));
			}

			/// <summary>
			/// The fixed count of 2 ties this adapter to the two cases in GetItem and
			/// GetPageTitleFormatted, so adding a tab means changing all three.
			/// </summary>
			public override int Count
			{
				get { return 2; }
			}
		}
	}
}
