/*
 * Lists a member contact's transactions in date order and opens a detail screen when one is
 * tapped. The contact comes from the field set by NewInstance, or from the JSON in Arguments when
 * that field is empty. On a tap, the transaction is serialised to JSON on a background task while
 * a progress dialog shows. The JSON is then passed to LoyaltyContactTransactionDetailActivity as
 * the "LoyaltyContactTransaction" extra.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Java.Lang;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using Presentation.Activities.Base;
using Presentation.Activities.LoyaltyContactTransactionDetail;
using Presentation.Adapters;
using Presentation.Dialogs;
using Presentation.Utils;
using System.Threading.Tasks;
using ViewUtils = Presentation.Utils.Utils.ViewUtils;

namespace Presentation.Activities.LoyaltyContact
{
	public class LoyaltyContactTransactionFragment : PosFragment
	{
		private MemberContact loyaltyContact;

		public static LoyaltyContactTransactionFragment NewInstance(MemberContact contact)
		{
			// Stores the contact both in the field and as JSON in Arguments, so OnCreateView can
			// restore it when the field is empty.
			var fragment = new LoyaltyContactTransactionFragment { loyaltyContact = contact, Arguments = new Bundle() };
			fragment.Arguments.PutString("LoyaltyContact", new GenericJsonConverter<MemberContact>().SerializeItem(contact));
			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (loyaltyContact == null)
				loyaltyContact = new GenericJsonConverter<MemberContact>().DeserializeItem(Arguments.GetString("LoyaltyContact"));
			var view = ViewUtils.Inflate(inflater, Resource.Layout.fragment_loyalty_contact_transactions, null, true);

			var loyaltyContactTransactionAdapter = new LoyaltyContactTransactionAdapter(
				async transactionForDisplay =>
				{
					PosProgressDialog posProgressDialog = new PosProgressDialog(Activity);
					posProgressDialog.SetMessage(Resources.GetString(Resource.String.LoadingData));
					posProgressDialog.Show();

					GenericJsonConverter<LoyTransaction> genericJsonConverter = new GenericJsonConverter<LoyTransaction>();

					//backgroundTask
					string transactionJson = string.Empty;
					// Serialisation runs on a thread-pool task so a large transaction does not
					// block the UI while the progress dialog is showing. transactionJson is set
					// inside the task and read only after the await completes.
					await Task.Run(() =>
						{
							transactionJson = genericJsonConverter.SerializeItem(transactionForDisplay);
						}
					);

					// The dialog is dismissed before the next activity starts, so it does not stay
					// behind when the user returns.
					posProgressDialog.Dismiss();

					var intent = new Intent();
					intent.SetClass(Activity, typeof(LoyaltyContactTransactionDetailActivity));
					intent.PutExtra("LoyaltyContactTransaction", transactionJson);
					StartActivity(intent);
				});
			
			// Items are set before the adapter is attached to the list.
			loyaltyContactTransactionAdapter.SetItems(loyaltyContact.TransactionOrderedByDate);

			var list = view.FindViewById<RecyclerView>(Resource.Id.rvLoyaltyContactTransactions);
			list.HasFixedSize = true;
			list.SetLayoutManager(new LinearLayoutManager(Activity));
			list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.post_spacing_medium)));
			list.SetAdapter(loyaltyContactTransactionAdapter);

			return view;
		}
	}
}
