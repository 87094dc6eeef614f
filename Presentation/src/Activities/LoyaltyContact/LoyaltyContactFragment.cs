/*
 * Works out which member contact to show and presents it in three tabs through
 * LoyaltyContactPagerAdapter: detail, offers and coupons, and transactions. It tries each source
 * in turn: the contact already on the shared transaction, then a MemberContact left in
 * AppData.ActivityData, then a lookup by phone number or card id taken from the arguments. If a
 * lookup finds no usable contact, the activity closes. The tab bar takes over the action bar's
 * elevation, and the "ShowCoupons" argument opens the coupons tab.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members.SpecialCase;
using Presentation.Activities.Base;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactFragment : PosFragment
    {
        private TransactionModel transactionModel;
        private LoyaltyContactModel loyaltyContactModel;
        private ViewPager pager;
        private TabLayout tabLayout;
        /// <summary>
        /// Read from the "ShowCoupons" argument. When true, the pager opens on index 1, the offers
        /// and coupons tab.
        /// </summary>
        private bool showCoupons;

        public static LoyaltyContactFragment NewInstance()
        {
            return new LoyaltyContactFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            transactionModel = new TransactionModel(Activity, null);
            loyaltyContactModel = new LoyaltyContactModel(Activity);

            if (Arguments != null && Arguments.ContainsKey("ShowCoupons"))
            {
                showCoupons = Arguments.GetBoolean("ShowCoupons", false);
            }

            var view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactFragment, null);

            pager = view.FindViewById<ViewPager>(Resource.Id.loyaltyContactPager);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.loyaltyContactTabLayout);
            tabLayout.SetBackgroundResource(Resource.Color.colorPrimary);
            tabLayout.SetTabTextColors(
                new Color(ContextCompat.GetColor(Activity, Resource.Color.White)),
                new Color(ContextCompat.GetColor(Activity, Resource.Color.WhiteSmoke))
            );
            tabLayout.TabMode = TabLayout.ModeScrollable;
            tabLayout.TabGravity = TabLayout.GravityCenter;

            // View elevation exists only from Lollipop on. The tab bar copies the action bar's
            // elevation, and the bar drops to zero, so the shadow falls below the tabs instead of
            // between the bar and the tabs.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                tabLayout.Elevation = ((PosActivity)Activity).SupportActionBar.Elevation;
                ((PosActivity)Activity).SupportActionBar.Elevation = 0f;
            }

            // Loading is async void, so the view is returned before the contact is resolved. The
            // pager gets its adapter later, once a lookup completes.
            LoadLoyaltyContact();

            return view;
        }

        /// <summary>
        /// Chooses the contact source in a fixed order; the first source that matches wins, even if
        /// later ones are also present.
        /// </summary>
        private async void LoadLoyaltyContact()
        {
            if (AppData.Transaction != null && AppData.Transaction.LoyaltyContact != null)
            {
                // An UnknownMemberContact is refetched by its Id. The full contact then replaces
                // it on the transaction before it is shown.
                if (AppData.Transaction.LoyaltyContact is UnknownMemberContact)
                {
                    var contact = await loyaltyContactModel.GetLoyaltyContactByContactId(AppData.Transaction.LoyaltyContact.Id);
                    if (contact == null || contact is UnknownMemberContact)
                    {
                        // A failed lookup, whether null or still unknown, closes the activity
                        // instead of showing empty tabs.
                        Activity.Finish();
                    }
                    else
                    {
                        transactionModel.AddLoyaltyContactToTransaction(contact);
                        LoadLoyaltyContact(contact);
                    }
                }
                else
                {
                    LoadLoyaltyContact(AppData.Transaction.LoyaltyContact);
                }
            }
            else if (AppData.ActivityData is MemberContact)
            {
                LoadLoyaltyContact(AppData.ActivityData as MemberContact);
                // Cleared after reading so that a later screen does not pick up the same contact
                // again.
                AppData.ActivityData = null;
            }
            else if (Arguments != null && Arguments.ContainsKey("LoyaltyContactPhoneNumber"))
            {
                var contact = await loyaltyContactModel.GetLoyaltyContactByPhoneNumber(Arguments.GetString("LoyaltyContactPhoneNumber"));
                if (contact == null || contact is UnknownMemberContact)
                {
                    Activity.Finish();
                }
                else
                {
                    LoadLoyaltyContact(contact);
                }
            }
            else if (Arguments != null && Arguments.ContainsKey("LoyaltyContactCardId"))
            {
                var contact = await loyaltyContactModel.GetLoyaltyContactByCardId(Arguments.GetString("LoyaltyContactCardId"));
                if (contact == null || contact is UnknownMemberContact)
                {
                    Activity.Finish();
                }
                else
                {
                    LoadLoyaltyContact(contact);
                }
            }
        }

        /// <summary>
        /// Builds a new adapter for the given contact each time it is called, then links the tabs
        /// to the pager so they take their titles from it.
        /// </summary>
        private void LoadLoyaltyContact(MemberContact contact)
        {
            pager.Adapter = new LoyaltyContactPagerAdapter(Activity, ChildFragmentManager, contact);
            tabLayout.SetupWithViewPager(pager);

            if (showCoupons)
            {
                // Index 1 is the offers and coupons page in LoyaltyContactPagerAdapter. Passing
                // false jumps there without the scroll animation.
                pager.SetCurrentItem(1, false);
            }
        }
    }
}
