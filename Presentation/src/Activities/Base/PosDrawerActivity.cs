/*
 * Adds a navigation drawer to PosActivity. Subclasses supply the entries through CreateItems and
 * handle taps through ItemSelected, which the adapter calls with an action type. The layout comes
 * from the SetContentView override that base.OnCreate calls, so the drawer views exist when
 * OnCreate looks them up. UpdateDrawer rebuilds the items on every resume.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Presentation.Adapters;
using Android.Views;
using Android.Util;

namespace Presentation.Activities.Base
{
    public abstract class PosDrawerActivity : PosActivity
    {
        private ActionBarDrawerToggle actionBarDrawerToggle;
        private DrawerLayout drawerLayout;
        private RecyclerView recyclerView;
        private RetailPosDrawerAdapter adapter;

        #region Abstract methods

        protected abstract List<RetailPosDrawerAdapter.DrawerMenuItem> CreateItems();

        protected abstract void ItemSelected(int actionType);

        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.drawerRecyclerView);
            int maxDrawerWidth = Resources.GetDimensionPixelSize(Resource.Dimension.padding_smaller_than_drawer_width);
            DisplayMetrics displayMetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            // The drawer leaves room for the drawer_background_width strip and is capped at the
            // maximum: a 1080 px screen with a 200 px strip and a 600 px cap gives min(880, 600) =
            // 600 px.
            int drawerWidth = Math.Min(displayMetrics.WidthPixels - Resources.GetDimensionPixelSize(Resource.Dimension.drawer_background_width), maxDrawerWidth);
            recyclerView.LayoutParameters.Width = drawerWidth;
            // SyncState here and again in OnPostCreate aligns the home-button indicator with the
            // drawer's current state.
            actionBarDrawerToggle = new ActionBarDrawerToggle(this, drawerLayout, 0, 0);
            adapter = new RetailPosDrawerAdapter(ItemSelected);
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            recyclerView.HasFixedSize = true;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            actionBarDrawerToggle.SyncState();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The toggle follows drawer slides only while the activity is resumed; OnPause removes
            // it.
            drawerLayout.AddDrawerListener(actionBarDrawerToggle);
            UpdateDrawer();
        }

        protected override void OnPause()
        {
            drawerLayout.RemoveDrawerListener(actionBarDrawerToggle);
            base.OnPause();
        }

        // Override to set custom content view
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.PosActivityWithNavigation);
        }

        protected void UpdateDrawer()
        {
            adapter.SetItems(CreateItems());
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            actionBarDrawerToggle.OnConfigurationChanged(newConfig);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            actionBarDrawerToggle.SyncState();
        }

        protected void OpenDrawer()
        {
            drawerLayout.OpenDrawer((int) GravityFlags.Start);
        }

        protected void CloseDrawer()
        {
            drawerLayout.CloseDrawer((int) GravityFlags.Start);
        }

        /// <summary>
        /// The toggle claims home-button presses to open or close the drawer; other items go to the
        /// base handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (actionBarDrawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
