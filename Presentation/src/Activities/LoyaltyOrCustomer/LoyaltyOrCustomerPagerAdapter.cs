/*
 * Supplies two pages, LoyaltyContactSearchFragment at position 0 and CustomerSearchFragment at
 * position 1. Their tab titles are read from resources in the same order.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Java.Lang;
using Presentation.Activities.CustomerSearch;
using Presentation.Activities.LoyaltyContactSearch;

namespace Presentation.Activities.LoyaltyOrCustomer
{
    public class LoyaltyOrCustomerPagerAdapter : FragmentStatePagerAdapter
    {
        private List<string> titles;

        /// <summary>
        /// Constructor used by the Xamarin runtime to wrap an existing Java object. It leaves the
        /// titles unset.
        /// </summary>
        public LoyaltyOrCustomerPagerAdapter(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public LoyaltyOrCustomerPagerAdapter(Context context, FragmentManager fm) : base(fm)
        {
            titles = new List<string>
            {
                context.Resources.GetString(Resource.String.LoyaltyOrCustomerMemberCard),
                context.Resources.GetString(Resource.String.LoyaltyOrCustomerCustomer)
            };
        }

        /// <summary>
        /// Must match the two titles and the two GetItem branches.
        /// </summary>
        public override int Count => 2;

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(titles[position]);
        }

        public override Fragment GetItem(int position)
        {
            if (position == 0)
            {
                return LoyaltyContactSearchFragment.NewInstance();
            }

            if (position == 1)
            {
                return CustomerSearchFragment.NewInstance();
            }
            // Positions other than 0 and 1 return null; the pager only asks for positions below
            // Count.
            return null;
        }
    }
}
