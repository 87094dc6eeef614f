/*
 * Shows the lines of one loyalty transaction in a list. The transaction arrives as JSON under
 * "LoyaltyContactTransaction" in the arguments. NewInstance sets no arguments, so the caller must
 * supply them before the view is created.
 */
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.LoyaltyContactTransactionDetail
{
    public class LoyaltyContactTransactionDetailFragment : PosFragment
    {
        private LoyaltyContactTransactionDetailAdapter adapter;
        private RecyclerView list;

        public static LoyaltyContactTransactionDetailFragment NewInstance()
        {
            return new LoyaltyContactTransactionDetailFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var loyaltyContactTransactionConverter = new GenericJsonConverter<LoyTransaction>();
            // Arguments must be set and hold this key before the view is created.
            var loyaltyContactTransaction = loyaltyContactTransactionConverter.DeserializeItem(Arguments.GetString("LoyaltyContactTransaction"));

            adapter = new LoyaltyContactTransactionDetailAdapter(Activity);
            adapter.SetItems(loyaltyContactTransaction);

            var view = ViewUtils.Inflate(inflater, Resource.Layout.LoyaltyContactTransactionDetailFragment, null);

            // The divider takes the action bar's elevation and the bar is flattened, so the shadow
            // appears under the divider. ViewCompat lets this run without the version check used
            // elsewhere.
            ViewCompat.SetElevation(view.FindViewById(Resource.Id.viewDivider), ((PosActivity)Activity).SupportActionBar.Elevation);
            ((PosActivity)Activity).SupportActionBar.Elevation = 0f;

            list = view.FindViewById<RecyclerView>(Resource.Id.loyaltyContactTransactionList);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            // Leaves the list free to change size as its content changes.
            list.HasFixedSize = false;
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.table_row_padding)));
            list.SetAdapter(adapter);

            return view;
        }
    }
}
