/*
 * Supplies the three pages of the loyalty contact screen. Tab titles are read from resources once,
 * in the constructor, and every page fragment is built from the same contact handed in.
 * FragmentStatePagerAdapter can destroy pages that are off screen and call GetItem again, so each
 * call builds a new fragment.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Java.Lang;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;

namespace Presentation.Activities.LoyaltyContact
{
    public class LoyaltyContactPagerAdapter : FragmentStatePagerAdapter
    {
        private MemberContact loyaltyContact;
        private List<string> titles;

        /// <summary>
        /// Constructor used by the Xamarin runtime to wrap an existing Java object. It leaves the
        /// contact and the titles unset.
        /// </summary>
        public LoyaltyContactPagerAdapter(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public LoyaltyContactPagerAdapter(Context context, FragmentManager fm, MemberContact loyaltyContact) : base(fm)
        {
            this.loyaltyContact = loyaltyContact;
            titles = new List<string>
            {
                context.Resources.GetString(Resource.String.LoyaltyContactTabDetail),
                context.Resources.GetString(Resource.String.LoyaltyContactTabOfferAndCoupons),
                context.Resources.GetString(Resource.String.LoyaltyContactTabTransactions)
            };
        }

        /// <summary>
        /// The count is fixed at 3 and must stay in step with the three titles and the three
        /// GetItem branches.
        /// </summary>
        public override int Count => 3;

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(titles[position]);
        }

        public override Fragment GetItem(int position)
        {
            if (position == 0)
            {
                return LoyaltyContactDetailFragment.NewInstance(loyaltyContact);
            }
            if (position == 1)
            {
                return LoyaltyContactOfferAndCouponFragment.NewInstance(loyaltyContact);
            }
            if (position == 2)
            {
                return LoyaltyContactTransactionFragment.NewInstance(loyaltyContact);
            }
            // Positions outside 0 to 2 return null; the pager only asks for positions below Count.
            return null;
        }
    }
}
