/*
 * Lists stock per store for an item: each row shows a store's description and address, with the
 * actual inventory quantity coloured green when positive and red otherwise. SetItems takes the
 * inventory responses and the store list together and triggers a full rebind. Rows follow the
 * order of the inventory list, and each row's store is found by matching the response's StoreId
 * against the store list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using Presentation.Utils.Utils;
using Android.Widget;

namespace Presentation.Adapters
{
    public class RetailItemStockAdapter : RecyclerView.Adapter
    {
        private List<InventoryResponse> items;
        private List<Store> stores;

        public RetailItemStockAdapter()
        {
        }
        /// <summary>
        /// Both lists are kept by reference; the store list is only searched, so its order does not
        /// matter.
        /// </summary>
        public void SetItems(List<InventoryResponse> items, List<Store> stores)
        {
            this.items = items;
            this.stores = stores;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            InventoryResponse item = items[position];
            RetailItemStockViewHolder typeHolder = holder as RetailItemStockViewHolder;
            if (item != null && typeHolder != null)
            {
                // The pattern keeps up to 29 decimals and drops trailing zeros; for example, 12.50
                // shows as 12.5 and 3 as 3.
                string qty = item.QtyActualInventory.ToString("0.#############################");
                typeHolder.ItemStock.Text = qty;

                // Zero and negative quantities both take the red colour.
                if (item.QtyActualInventory > 0)
                {
                    typeHolder.ItemStock.SetTextColor(new Color(ContextCompat.GetColor(typeHolder.ItemStock.Context, Resource.Color.positiveGreen)));
                }
                else
                {
                    typeHolder.ItemStock.SetTextColor(new Color(ContextCompat.GetColor(typeHolder.ItemStock.Context, Resource.Color.negativeRed)));
                }

                // Uses the first store with a matching Id; when none matches, the title and
                // subtitle are not set in this bind.
                Store store = stores.FirstOrDefault(x => x.Id == item.StoreId);
                if (store != null)
                {
                    typeHolder.ItemTitle.Text = store.Description;
                    // The subtitle reads address line, postcode and city, separated by commas.
                    typeHolder.ItemSubtitle.Text = store.Address.Address1 + ", " + store.Address.PostCode + ", " + store.Address.City;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.RetailItemStockItem, parent, true);
            return new RetailItemStockViewHolder(view);
        }

        public override int ItemCount
        {
            get
            {
                if (items == null)
                {
                    return 0;
                }

                return items.Count;
            }
        }
    }

    /// <summary>
    /// Holds the store title, address subtitle and stock quantity views of one row.
    /// </summary>
    public class RetailItemStockViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemTitle { get; private set; }
        public TextView ItemSubtitle { get; private set; }
        public TextView ItemStock { get; private set; }
        public RetailItemStockViewHolder(View itemView) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.storeTitleTextView);
            ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.storeSubtitleTextView);
            ItemStock = itemView.FindViewById<TextView>(Resource.Id.stockTextView);
        }
    }
}
