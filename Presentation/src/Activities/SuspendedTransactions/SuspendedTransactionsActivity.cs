/*
 * Lists the suspended transactions of the current terminal's store and lets the user resume one in
 * the POS screen. The activity only hosts the fragment and handles the up arrow. The fragment
 * builds a TransactionModel with itself as the refresh listener, loads the list when its view is
 * created and again on each pull-to-refresh, and passes each result to the adapter. Tapping an
 * item fetches that saved transaction remotely by its search key. On success the fragment opens
 * RetailPosActivity and closes this screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using Presentation.Activities.Base;
using Presentation.Activities.RetailPos;
using Presentation.Utils.Utils;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;

namespace Presentation.Activities.SuspendedTransactions
{
    [Activity(Label = "SuspendedTransactionsActivity", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SuspendedTransactionsActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Assigned before base.OnCreate runs, so the flag is already set during the base class
            // setup.
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            Title = GetString(Resource.String.suspended_transactions_title);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The fragment is added only on first creation, because a restored fragment manager
            // brings back the existing fragment.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, SuspendedTransactionsFragment.NewInstance());
                transaction.Commit();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The up arrow closes the screen, and the item is still passed on to the base
                // handler afterwards.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }

    public class SuspendedTransactionsFragment : PosFragment, IRefreshListener, SwipeRefreshLayout.IOnRefreshListener
    {
        public override Android.Graphics.Color TabletBackgroundColor => new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.colorPrimaryShade));

        RecyclerView recyclerView;
        SwipeRefreshLayout swipeRefreshLayout;

        TransactionModel transactionModel;
        SuspendedTransactionAdapter adapter;

        public static SuspendedTransactionsFragment NewInstance()
        {
            return new SuspendedTransactionsFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // The model is created again with every new view and receives this fragment as its
            // IRefreshListener, whose ShowIndicator drives the swipe spinner.
            transactionModel = new TransactionModel(Activity, this);

            var view = ViewUtils.Inflate(inflater, Resource.Layout.suspendedTransaction_list, null);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.suspendedTransactionList);
            swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshSuspendedTransaction);
            swipeRefreshLayout.SetColorSchemeResources(new[] { Resource.Color.color_accent });

            swipeRefreshLayout.SetOnRefreshListener(this);

            // The adapter calls back with the tapped SuspendedTransaction, which the click
            // listener then resolves by its search key.
            adapter = new SuspendedTransactionAdapter(SuspendedTransactionClickedListener);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            recyclerView.HasFixedSize = true;
            recyclerView.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.item_little_spacing)));
            recyclerView.SetAdapter(adapter);

            LoadSuspendedTransactions();

            return view;
        }

        /// <summary>
        /// Uses async void because it is a click callback, so exceptions are not returned to the
        /// adapter. When the fetch reports failure, nothing happens and the list stays open.
        /// </summary>
        private async void SuspendedTransactionClickedListener(SuspendedTransaction suspendedTransaction)
        {
            bool success = await transactionModel.GetSavedRetailTransactionRemotely(suspendedTransaction.SearchKey);
            if (success)
            {
                Intent intent = new Intent();
                intent.SetClass(Activity, typeof(RetailPosActivity));
                StartActivity(intent);
                // This activity is finished after RetailPosActivity starts, so going back from the
                // POS screen skips this list.
                Activity.Finish();
            }
        }

        /// <summary>
        /// Queries by the store id of the current terminal. A null result keeps the items already
        /// shown, so a failed refresh does not clear the list.
        /// </summary>
        private async void LoadSuspendedTransactions()
        {
            var result = await transactionModel.GetAllSuspendedTransactions(AppData.TerminalGetCurrent(Activity).Store.Id);

            if (result != null)
            {
                adapter.SetItems(result);
            }
        }

        /// <summary>
        /// This method only starts the reload. The spinner is switched on and off through
        /// ShowIndicator, not here.
        /// </summary>
        public void OnRefresh()
        {
            LoadSuspendedTransactions();
        }

        public void ShowIndicator(bool show)
        {
            swipeRefreshLayout.Refreshing = show;
        }
    }
}
