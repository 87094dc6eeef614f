/*
 * Shows the settings as two tabs in a ViewPager: General at position 0 and External Accessory at
 * any other position. SettingsPagerAdapter creates each tab's fragment on first request and keeps
 * it in a property. That property lets GoBack reach the general fragment and run its leave check.
 * The tab strip is styled here and, on Lollipop and later, takes over the action bar's elevation.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Utils.Utils;
using Object = Java.Lang.Object;

namespace Presentation.Activities.Settings
{
    public class SettingsFragment : PosFragment
    {
        ViewPager viewpager;
        TabLayout tabLayout;
        SettingsPagerAdapter adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = ViewUtils.Inflate(inflater, Resource.Layout.view_settings_fragment, null, true);

            viewpager = view.FindViewById<ViewPager>(Resource.Id.settingsViewpager);
            // ChildFragmentManager is used because the page fragments live inside this fragment.
            adapter = new SettingsPagerAdapter(Activity, ChildFragmentManager);
            viewpager.Adapter = adapter;

            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            tabLayout.SetBackgroundResource(Resource.Color.primaryDark);
            tabLayout.SetTabTextColors(new Color(ContextCompat.GetColor(Activity, Resource.Color.primaryText)),
                                       new Color(ContextCompat.GetColor(Activity, Resource.Color.secondaryText)));
            
            tabLayout.TabMode = TabLayout.ModeScrollable;
            tabLayout.TabGravity = TabLayout.GravityCenter;

            // Elevation exists from Lollipop on. The tab strip takes the action bar's elevation
            // and the bar's is set to 0, so the shadow falls below the tabs rather than between
            // the bar and the tabs.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                tabLayout.Elevation = (Activity as PosActivity).SupportActionBar.Elevation;
                (Activity as PosActivity).SupportActionBar.Elevation = 0;
            }
            return view;
        }

        private class SettingsPagerAdapter : FragmentStatePagerAdapter
        {
            private readonly Context context;
            public GeneralSettingsFragment GeneralSettingsFragment { get; private set; }
            public ExternalAccessorySettingsFragment ExternalAccessorySettingsFragment { get; private set; }

            /// <summary>
            /// The Xamarin runtime uses this constructor to wrap an existing Java instance; context
            /// stays null on that path.
            /// </summary>
            public SettingsPagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public SettingsPagerAdapter(Context context, FragmentManager fm) : base(fm)
            {
                this.context = context;
            }

            /// <summary>
            /// Any position other than 0 returns the accessory fragment. Each instance is created
            /// once and reused on later calls.
            /// </summary>
            public override Fragment GetItem(int position)
            {
                switch (position)
                {
                    case 0:
                        if (GeneralSettingsFragment == null)
                        {
                            GeneralSettingsFragment = new GeneralSettingsFragment();
                        }
                        return GeneralSettingsFragment;
                    default:
                        if (ExternalAccessorySettingsFragment == null)
                        {
                            ExternalAccessorySettingsFragment = new ExternalAccessorySettingsFragment();
                        }
                        return ExternalAccessorySettingsFragment;
                }
            }

            /// <summary>
            /// Titles follow the same split as GetItem: position 0 is General and any other
            /// position is External Accessory.
            /// </summary>
            public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
            {
                if (position == 0)
                {
                    return new Java.Lang.String(context.GetString(Resource.String.General));
                }
                return new Java.Lang.String(context.GetString(Resource.String.ExternalAccessory));
            }

            /// <summary>
            /// Two pages, matching the two cases in GetItem and GetPageTitleFormatted.
            /// </summary>
            public override int Count
            {
                get
                {
                    return 2;
                }
            }
        }

        /// <summary>
        /// If the general tab's fragment was never created, there is nothing to check, so the
        /// activity finishes directly.
        /// </summary>
        public void GoBack()
        {
            if(adapter.GeneralSettingsFragment != null)
            {
                adapter.GeneralSettingsFragment.GoBack();
            }
            else
            {
                Activity.Finish();
            }
        }

    }
}
