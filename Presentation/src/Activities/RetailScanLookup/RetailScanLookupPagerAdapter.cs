/*
 * Supplies the two pages of the scan lookup pager: item lookup at position 0 and loyalty contact
 * search at position 1, with titles read from resources in the same order.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Java.Lang;
using Android.Support.V4.App;
using Presentation.Activities.LoyaltyContactSearch;
using Presentation.Activities.RetailItemSearch;

namespace Presentation.Activities.RetailScanLookup
{
	public class RetailScanLookupPagerAdapter:FragmentStatePagerAdapter
	{
		/// <summary>
		/// Used when the runtime wraps an existing Java instance; titles stays null on this path.
		/// </summary>
		public RetailScanLookupPagerAdapter(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		private List<string> titles;

		public RetailScanLookupPagerAdapter(Context context, FragmentManager fm) : base(fm)
		{
			titles = new List<string>(new string[] { context.Resources.GetString(Resource.String.OmniItemLookup), context.Resources.GetString(Resource.String.OmniLoyaltyContacts) });
		}

		/// <summary>
		/// Fixed at 2; it must match both the titles list and the positions GetItem handles.
		/// </summary>
		public override int Count
		{
			get { return 2; }
		}

		public override ICharSequence GetPageTitleFormatted(int position)
		{
			return new String(titles[position]);
		}

		public override Fragment GetItem(int position)
		{
			if (position == 0)
			{
				return RetailItemSearchFragment.NewInstance(true, RetailItemSearchFragment.RetailItemSearchMode.ItemLookup);
			}
			else if (position == 1)
			{
				return LoyaltyContactSearchFragment.NewInstance();
			}

			// Any position other than 0 or 1 yields null.
			return null;
		}
	}
}
