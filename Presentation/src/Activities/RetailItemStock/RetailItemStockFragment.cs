/*
 * Shows one item's stock across the stores available to the terminal. The inventory list arrives
 * as a JSON string in the fragment arguments and is reduced to stores that TerminalModel returns.
 * The current terminal's store is then moved to the top, and the list goes to the adapter together
 * with the store list. The screen title comes from an optional item description argument.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Activities.RetailItemStock
{
    public class RetailItemStockFragment : PosFragment
    {

        #region Member variables

        private RecyclerView list;
        private RetailItemStockAdapter adapter;

        private TerminalModel terminalModel;

        #endregion

        #region Lifecycle methods

        public override Color TabletBackgroundColor
        {
            get
            {
                return new Color(ContextCompat.GetColor(Activity, Resource.Color.ls_white));
            }
        }

        public static RetailItemStockFragment NewInstance()
        {
            return new RetailItemStockFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            terminalModel = new TerminalModel(Activity);

            View view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.RetailItemStockLayout, null, true);

            list = view.FindViewById<RecyclerView>(Resource.Id.list);

            adapter = new RetailItemStockAdapter();

            list.SetLayoutManager(new LinearLayoutManager(Activity));
            // The list's size does not depend on its contents, which lets RecyclerView skip
            // relayout of the whole list when items change.
            list.HasFixedSize = true;
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.default_list_divider_height)));

            list.SetAdapter(adapter);

            GenericJsonConverter<List<InventoryResponse>> converter = new GenericJsonConverter<List<InventoryResponse>>();
            // The description is optional; without it the activity keeps whatever title it already
            // had.
            if (Arguments.ContainsKey("RetailItemDescription"))
            {
                string title = Arguments.GetString("RetailItemDescription");
                
                Activity.Title = title;
            }

            // get all stores
            var stores = terminalModel.GetStores();

            // get all stock
            var itemInventory = converter.DeserializeItem(Arguments.GetString("RetailItemInventory"));

            // remove stock if in non user stores
            itemInventory.RemoveAll(x => !stores.Exists(store => store.Id == x.StoreId));

            // put stock for current store first
            InventoryResponse currentStoreInventory = itemInventory.FirstOrDefault(x => x.StoreId == AppData.TerminalGetCurrent(Activity).Store.Id);
            // If the current store has stock, it is moved to the front and the other stores keep
            // their order: for example, [B, A, C] with current store A becomes [A, B, C]. If it
            // has no entry, the order is unchanged.
            if (currentStoreInventory != null)
            {
                itemInventory.Remove(currentStoreInventory);
                itemInventory.Insert(0, currentStoreInventory);
            }

            adapter.SetItems(itemInventory, stores);

            return view;
        }

        #endregion
    }
}
