/*
 * Shows the PLU menu as swipeable pages of retail items inside a POS activity. PluMenuActivity
 * hosts a single PluMenuFragment. That fragment builds its layout, may embed a PosTotalFragment
 * beside the pager, and then fetches the PLU items asynchronously through RetailItemModel. When
 * the items arrive, PluMenuPagerAdapter sorts them by PageId and groups them into one PluMenuPage
 * per distinct PageId. It hands each page to a PluMenuItemFragment when the pager asks for it, and
 * the circle indicator is bound only after the adapter is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using Presentation.Adapters;
using Xamarin.ViewPagerIndicator;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using LSRetail.Omni.Domain.DataModel.Pos;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using Presentation.Dialogs;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Presentation.Activities.PluMenu
{
    /// <summary>
    /// Orientation and screen-size changes are declared as handled here, so rotating the device
    /// does not recreate the activity or its fragments.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class PluMenuActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;

            base.OnCreate(bundle);

            Title = GetString(Resource.String.pos_plumenu);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // A null bundle means first creation; on recreation the support fragment manager
            // restores the fragment itself, so this avoids rebuilding it.
            if (bundle == null)
            {
                FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, PluMenuFragment.NewInstance());
                ft.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The action bar's up arrow closes the activity, and the call still falls through
                // to the base handler afterwards.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }

    public class PluMenuFragment : PosFragment
    {
        private RetailItemModel itemModel;
        private ViewPager pager;
        private CirclePageIndicator viewPagerIndicator;

        public override Android.Graphics.Color TabletBackgroundColor
        {
            get
            {
                return new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.abc_secondary_text_material_dark));
            }
        }

        public static PluMenuFragment NewInstance()
        {
            return new PluMenuFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            itemModel = new RetailItemModel(Activity);

            View view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.fragment_plu, null, true);

            // On a tablet with the UseLandscape preference set, the details panel is hidden and no
            // total fragment is added; in every other case PosTotalFragment fills that panel.
            if (Activity is PosActivity && (Activity as PosActivity).IsTablet && Utils.Utils.PreferenceUtils.GetBool(Activity, "UseLandscape", false))
            {
                view.FindViewById(Resource.Id.fragment_plumenu_details).Visibility = ViewStates.Gone;
            }
            else
            {
                // The total fragment is added only on first creation, because the child fragment
                // manager restores it from saved state.
                if (savedInstanceState == null)
                {
                    FragmentTransaction ft = ChildFragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.fragment_plumenu_details, PosTotalFragment.NewInstance());
                    ft.Commit();
                }
            }

            pager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            // Keeps one page on each side of the current one alive, so neighbouring pages are
            // ready when the user swipes.
            pager.OffscreenPageLimit = 1;
            pager.SetPageTransformer(true, new ViewPagerUtils.ZoomOutPageTransformer());

            viewPagerIndicator = view.FindViewById<CirclePageIndicator>(Resource.Id.indicator);

            LoadPluMenu();

            return view;
        }

        // Load data and, in case any items are found, set them as pager adapters
        private async void LoadPluMenu()
        {
            // The items arrive after OnCreateView has already returned the view. A null result
            // leaves the pager without an adapter and the indicator unbound, so the screen stays
            // empty.
            List<PLUMenuRetailItem> items = await itemModel.GetPluMenuRetailItems();
            if (items != null)
            {
                pager.Adapter = new PluMenuPagerAdapter(ChildFragmentManager, items);
                viewPagerIndicator.SetViewPager(pager);
            }
        }
    }

    // Fragment pager for PluMenu
    public class PluMenuPagerAdapter : FragmentStatePagerAdapter
    {
        private List<PluMenuPage> pages;

        /// <summary>
        /// This JNI handle constructor is what Xamarin.Android uses to wrap an existing Java
        /// object; it builds no pages.
        /// </summary>
        public PluMenuPagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public PluMenuPagerAdapter(FragmentManager fm, List<PLUMenuRetailItem> items) : base(fm)
        {
            // Items arrive in no particular order
            // This makes sure they are in the correct order for displaying
            pages = new List<PluMenuPage>();
            // Example: PageIds 2, 1, 2 sort to 1, 2, 2 and give two pages, [1] and [2, 2]. OrderBy
            // is stable, so items that share a PageId keep their incoming relative order.
            foreach (PLUMenuRetailItem item in items.OrderBy(x => x.PageId).ToList())
            {
                // A new page is opened when there is none yet or the PageId changes. Comparing
                // against the first item of the last page is enough, because every item on a page
                // shares one PageId.
                if (pages.Count == 0 || pages[pages.Count - 1].Items[0].PageId != item.PageId)
                {
                    pages.Add(new PluMenuPage());
                }

                pages[pages.Count - 1].Items.Add(item);
            }
        }

        /// <summary>
        /// An empty item list gives zero pages, so the pager shows nothing.
        /// </summary>
        public override int Count
        {
            get { return pages.Count; }
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Position runs from 0 to Count-1 and maps straight to the grouped page at that index.
            return PluMenuItemFragment.NewInstance(pages[position]);
        }
    }

    // Helper class holding the items of one pager page
    public class PluMenuPage
    {
        public List<PLUMenuRetailItem> Items { get; set; }

        public PluMenuPage()
        {
            Items = new List<PLUMenuRetailItem>();
        }
    }
}
