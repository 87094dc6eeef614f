/*
 * Lists a member contact's published offers and coupons and lets the user select or deselect
 * coupons. The contact comes from the field set by NewInstance, or from the JSON copy in Arguments
 * when that field is empty. Offers already on the contact are shown directly; otherwise they are
 * fetched by card id through OfferAndCouponModel and stored back on the contact. Tapping an item
 * opens a dialog whose buttons depend on the offer type.
 */
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Java.Lang;
using LSRetail.Omni.Domain.DataModel.Base.Loyalty;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using System.Collections.Generic;
using ViewUtils = Presentation.Utils.Utils.ViewUtils;

namespace Presentation.Activities.LoyaltyContact
{
	public class LoyaltyContactOfferAndCouponFragment : PosFragment
	{
		private MemberContact loyaltyContact;
		private OfferAndCouponModel offerAndCouponModel;

		private RecyclerView list;
		private LoyaltyContactOfferAndCouponAdapter adapter;

		public static LoyaltyContactOfferAndCouponFragment NewInstance(MemberContact contact)
		{
			// The field is the quick path. The JSON argument can still restore the contact when
			// the fragment is rebuilt without NewInstance and the field is empty.
			var fragment = new LoyaltyContactOfferAndCouponFragment { loyaltyContact = contact, Arguments = new Bundle() };
			fragment.Arguments.PutString("LoyaltyContact", new GenericJsonConverter<MemberContact>().SerializeItem(contact));
			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			offerAndCouponModel = new OfferAndCouponModel(Activity);
			// Null when the fragment was created without NewInstance, for example when it is
			// rebuilt from saved state.
			if (loyaltyContact == null)
				loyaltyContact = new GenericJsonConverter<MemberContact>().DeserializeItem(Arguments.GetString("LoyaltyContact"));

			var view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_loyalty_contact_taboffers, null, true);

			adapter = new LoyaltyContactOfferAndCouponAdapter(
				publishedOffer =>
				{
					var builder = new AlertDialog.Builder(Activity);
					builder.SetTitle(publishedOffer.Description);
					builder.SetMessage(publishedOffer.Details);

					// Coupons get Close plus a select or deselect button, while every other offer
					// type gets only OK.
					if (publishedOffer.Type == OfferType.Coupon)
					{
						builder.SetNegativeButton(Resource.String.DialogButtonClose, (sender, args) => { });
						// The label reflects the coupon's state at the moment the dialog opens.
						var buttonText = publishedOffer.Selected ? Resource.String.DialogDeselect : Resource.String.DialogSelect;
						builder.SetPositiveButton(buttonText, (sender, args) =>
						{
							 // Flips the flag on the offer passed to this callback, then redraws
							 // every row so the new state shows.
							 publishedOffer.Selected = !publishedOffer.Selected;
							 adapter.NotifyDataSetChanged();
						});
					}
					else
						builder.SetPositiveButton(Resource.String.DialogButtonOk, (sender, args) => { });

					builder.Show();
				});

			list = view.FindViewById<RecyclerView>(Resource.Id.rvLoyaltyContactTransactionOffer);
			list.SetLayoutManager(new LinearLayoutManager(Activity));
			list.HasFixedSize = true;
			list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.post_spacing_medium)));
			list.SetAdapter(adapter);

			// Called after the adapter is created, because SetItems passes the result to it.
			LoadPublishedOffers();

			return view;
		}

		private async void LoadPublishedOffers()
		{
			// A null or empty offer list triggers a fetch. A null result leaves the list unset and
			// the screen empty.
			if (loyaltyContact.PublishedOffers == null || loyaltyContact.PublishedOffers.Count == 0)
			{
				var tempPublishedOffers = await offerAndCouponModel.GetOfferAndCoupon(loyaltyContact.Card.Id);
				if (tempPublishedOffers != null)
				{
					// Storing the fetched offers on the contact lets later loads for the same
					// contact object skip the fetch.
					loyaltyContact.PublishedOffers = tempPublishedOffers;
					SetItems(tempPublishedOffers);
				}
			}
			else
				SetItems(loyaltyContact.PublishedOffers);
		}
		
		private void SetItems(List<PublishedOffer> publishedOffers)
		{
			adapter.SetItems(Activity, publishedOffers);
		}
	}
}
