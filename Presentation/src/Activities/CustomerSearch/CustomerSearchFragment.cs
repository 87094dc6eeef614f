/*
 * Searches customers by a query and a chosen field, lists the results, and attaches the tapped
 * customer to the current transaction. Submitting the search view runs an async lookup through
 * CustomerModel with the search type at the spinner's selected position, and non-null results
 * replace the adapter's items. Tapping a result adds that customer through TransactionModel,
 * returns to RetailPosActivity and finishes this activity. Closing the search view submits an
 * empty query.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace Presentation.Activities.CustomerSearch
{
    public class CustomerSearchFragment : PosFragment, SearchView.IOnQueryTextListener, SearchView.IOnCloseListener
    {
        private CustomerModel customerModel;
        private TransactionModel transactionModel;
        private CustomerSearchAdapter adapter;
        /// <summary>
        /// Parallel to contactSearchTypeNames. The spinner shows the names and its selected
        /// position indexes this list, so both lists must keep the same order and length.
        /// </summary>
        private List<CustomerSearchType> availableContactSearchTypes;
        private List<string> contactSearchTypeNames;
        private SearchView searchKey;
        private RecyclerView list;
        private Spinner searchType;

        public override Color TabletBackgroundColor
        {
            get { return new Color(ContextCompat.GetColor(Activity, Resource.Color.li_gray)); }
        }

        public static CustomerSearchFragment NewInstance()
        {
            return new CustomerSearchFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            customerModel = new CustomerModel(Activity);
            transactionModel = new TransactionModel(Activity, null);
            // Picking a customer attaches them to the transaction and goes straight back to
            // RetailPosActivity.
            adapter = new CustomerSearchAdapter(customer =>
            {
                transactionModel.AddCustomerToTransaction(customer);
                var intent = new Intent();
                intent.SetClass(Activity, typeof(Presentation.Activities.RetailPos.RetailPosActivity));
                // ClearTop with SingleTop reuses an existing RetailPosActivity and removes any
                // screens stacked above it.
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.SingleTop);
                StartActivity(intent);
                Activity.Finish();
            });

            var view = Presentation.Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.fragment_customer_search, null, true);
            list = view.FindViewById<RecyclerView>(Resource.Id.list);
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.social_space_largest)));
            // The fixed-size hint lets the RecyclerView skip a relayout of itself when only the
            // adapter contents change.
            list.HasFixedSize = true;
            list.SetAdapter(adapter);

            searchKey = view.FindViewById<SearchView>(Resource.Id.searchKey);
            // Keeps the search field expanded instead of collapsed to an icon.
            searchKey.SetIconifiedByDefault(false);
            searchKey.SetOnQueryTextListener(this);
            searchKey.SetOnCloseListener(this);

            availableContactSearchTypes = new List<CustomerSearchType>()
            {
                CustomerSearchType.All,
                CustomerSearchType.Phone,
                CustomerSearchType.Email,
                CustomerSearchType.Name
            };
            contactSearchTypeNames = new List<string>() {GetString(Resource.String.SearchByAll), GetString(Resource.String.SearchByMobile), GetString(Resource.String.SearchByEmail), GetString(Resource.String.SearchByName) };

            searchType = view.FindViewById<Spinner>(Resource.Id.searchType);
            var dataAdapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, contactSearchTypeNames);
            dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            searchType.Adapter = dataAdapter;
            // All is looked up by value, so the default still holds if the list is reordered. With
            // the current order it resolves to position 0.
            searchType.SetSelection(availableContactSearchTypes.IndexOf(CustomerSearchType.All));
            return view;
        }

        public bool OnQueryTextChange(string newText)
        {
            // Returning false leaves typing to the view's default behavior, and searches run only
            // on submit.
            return false;
        }

        public bool OnQueryTextSubmit(string query)
        {
            searchKey.ClearFocus();
            CustomerSearch(query);
            // Returning false lets the SearchView apply its default submit handling as well.
            return false;
        }

        async private void CustomerSearch(string query)
        {
            var customers = await customerModel.CustomerSearch(query, availableContactSearchTypes[searchType.SelectedItemPosition]);
            // A null result keeps the previous list on screen.
            if (customers != null)
            {
                adapter.SetItems(customers);
            }
        }

        public bool OnClose()
        {
            // Closing is treated as submitting an empty query, whose results are whatever the
            // model returns for it. Returning false lets the view clear itself as usual.
            OnQueryTextSubmit("");
            return false;
        }
    }
}
