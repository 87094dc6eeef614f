/*
 * A drawer activity whose layout has a separate detail panel, chosen by the same
 * tablet-and-landscape rule as PosActivity. Detail fragments go into DetailContentId, and on
 * landscape tablets that panel's card, rather than the main content panel, takes the fragment's
 * tablet background color.
 */
using System;
using Android.Support.V7.Widget;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.Base
{
    public abstract class PosDrawerMasterDetailActivity : PosDrawerActivity
    {
        protected int DetailContentId = Resource.Id.flcontentPanel;

        protected override void SetContentView()
        {
            if (IsTablet && PreferenceUtils.GetBool(this, PreferenceUtils.UseLandscape))
            {
                SetContentView(Resource.Layout.PosActivityWithNavigationMasterDetailHorizontal);
            }
            else
            {
                SetContentView(Resource.Layout.PosActivityWithNavigationMasterDetail);
            }
        }

        protected void ReplaceDetailFragment(PosFragment fragment)
        {
            Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            transaction.Replace(DetailContentId, fragment);
            // Commit schedules the transaction, so the new fragment is attached after this returns
            // and OnAttachFragment then tints the panel.
            transaction.Commit();
        }

        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            // Skips PosActivity's tinting of the content panel; the detail card is tinted instead,
            // and the landscape tablet layout must contain a CardView with that id.
            OnAttachFragmentSkipContent(fragment);
            if (IsTablet && fragment is PosFragment && PreferenceUtils.GetBool(this, PreferenceUtils.UseLandscape))
            {
                FindViewById<CardView>(DetailContentId).SetCardBackgroundColor((int)(fragment as PosFragment).TabletBackgroundColor);
            }
        }
    }
}
