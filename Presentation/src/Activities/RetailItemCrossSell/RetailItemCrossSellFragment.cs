/*
 * Shows the items offered as cross-sell for one retail item and lets the user add one of them to
 * the current transaction. The item id and the screen title come from the fragment arguments, and
 * the list is loaded asynchronously for the terminal's store. Tapping an entry adds one unit but
 * does not close the screen. Closing happens when the RetailItemAddedToTransaction broadcast
 * arrives: it returns the last sale line's number as the activity result and finishes. Broadcasts
 * reach this fragment only between OnResume and OnPause, while it is registered as an observer.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;

namespace Presentation.Activities.RetailItemCrossSell
{
    public class RetailItemCrossSellFragment : PosFragment
    {
        private RecyclerView items;
        private RetailItemCrossSellAdapter adapter;
        private TransactionModel transactionModel;
        private RetailItemModel retailItemModel;
        private RetailItemModel itemModel;

        public override Color TabletBackgroundColor
        {
            get { return new Color(ContextCompat.GetColor(Activity, Resource.Color.pos_background_gray)); }
        }

        public static RetailItemCrossSellFragment NewInstance()
        {
            return new RetailItemCrossSellFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            var itemId = Arguments.GetString("RetailItemId");
            Activity.Title = Arguments.GetString("RetailItemDescription");

            var view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.RetailItemCrossSell, null);
            itemModel = new RetailItemModel(Activity);
            transactionModel = new TransactionModel(Activity);
            retailItemModel = new RetailItemModel(Activity);
            items = view.FindViewById<RecyclerView>(Resource.Id.items);
            // Quantity is fixed at 1. The outcome is reported through the broadcast handled in
            // BroadcastReceived, not here.
            adapter = new RetailItemCrossSellAdapter(async item =>
            {
                await transactionModel.AddItemToRetailTransaction(item, 1);
            });
            items.SetLayoutManager(new LinearLayoutManager(Activity));
            items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.posmobile_margin_normal)));
            // Tells the RecyclerView that changes to its content do not change its own size, so it
            // can skip relayout.
            items.HasFixedSize = true;
            items.SetAdapter(adapter);
            // Loading starts before the view is returned. The adapter is already attached, so
            // results fill the list whenever they arrive.
            LoadCrossSell(AppData.TerminalGetCurrent(Activity).Store.Id, itemId);
            
            return view;
        }
        
        private async void LoadCrossSell(string storeId, string itemId)
        {
            var crossSellItems = await itemModel.GetCrossSellItems(storeId, itemId);
            // A null result leaves the list empty and shows no message.
            if (crossSellItems != null)
            {
                adapter.SetItems(crossSellItems);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // The fragment is registered only while resumed, so a broadcast that arrives while it
            // is paused is not handled here.
            if (Activity is PosActivity)
            {
                (Activity as PosActivity).AddObserver(this); 
            }
        }

        public override void OnPause()
        {
            if (Activity is PosActivity)
            {
                (Activity as PosActivity).RemoveObserver(this); 
            }
            base.OnPause();
        }

        public override void BroadcastReceived(Intent intent)
        {
            base.BroadcastReceived(intent);
            switch (intent.Action)
            {
                case BroadcastUtils.RetailItemAddedToTransaction:
                    var resultIntent = new Intent();
                    // The added item is taken to be the last sale line: with 3 sale lines this
                    // reads the LineNumber at index 2.
                    resultIntent.PutExtra("SaleLineId", AppData.Transaction.SaleLines[AppData.Transaction.NumberOfSaleLines - 1].LineNumber);
                    Activity.SetResult(Result.Ok, resultIntent);
                    Activity.Finish();
                    break;
            }
        }
    }
}
