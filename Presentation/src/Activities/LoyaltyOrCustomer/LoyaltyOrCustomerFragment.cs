/*
 * Shows two tabs, member card search and customer search, through LoyaltyOrCustomerPagerAdapter,
 * and styles the tab bar the same way as the loyalty contact screen.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Utils.Utils;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    public class LoyaltyOrCustomerFragment : PosFragment
    {
        private ViewPager pager;
        private TabLayout tabLayout;

        public static LoyaltyOrCustomerFragment NewInstance()
        {
            return new LoyaltyOrCustomerFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyOrCustomerFragment, null);

            pager = view.FindViewById<ViewPager>(Resource.Id.loyaltyOrCustomerPager);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.loyaltyOrCustomerTabLayout);
            tabLayout.SetBackgroundResource(Resource.Color.colorPrimary);
            tabLayout.SetTabTextColors(
                new Color(ContextCompat.GetColor(Activity, Resource.Color.White)),
                new Color(ContextCompat.GetColor(Activity, Resource.Color.WhiteSmoke))
            );
            tabLayout.TabMode = TabLayout.ModeScrollable;
            tabLayout.TabGravity = TabLayout.GravityCenter;

            // View elevation exists only from Lollipop on. The tab bar takes over the action bar's
            // elevation, and the bar drops to zero so the shadow falls below the tabs.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                tabLayout.Elevation = ((PosActivity)Activity).SupportActionBar.Elevation;
                ((PosActivity)Activity).SupportActionBar.Elevation = 0f;
            }

            // The pages are nested inside this fragment, so they use ChildFragmentManager. They
            // are then owned by this fragment and go away with it.
            pager.Adapter = new LoyaltyOrCustomerPagerAdapter(Activity, ChildFragmentManager);
            tabLayout.SetupWithViewPager(pager);

            return view;
        }
    }
}
