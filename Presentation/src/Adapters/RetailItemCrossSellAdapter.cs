/*
 * Shows a list of retail items by description only and reports a tapped item to the listener
 * passed to the constructor. It reuses RetailItemViewHolder, whose click handling reports the
 * adapter position. The lambda given in OnCreateViewHolder turns that position into the item from
 * the list last set with SetItems. A null list shows no rows because ItemCount then returns 0.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Widget;

namespace Presentation.Adapters
{
    public class RetailItemCrossSellAdapter : RecyclerView.Adapter
    {
        private Action<RetailItem> itemClickedListener;
        private List<RetailItem> items;

        public RetailItemCrossSellAdapter(Action<RetailItem> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<RetailItem> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RetailItem item = items[position];
            RetailItemViewHolder typeHolder = holder as RetailItemViewHolder;
            if (item != null && typeHolder != null)
            {
                // Only the name view is filled; the holder's number and image views are not
                // touched here.
                typeHolder.ItemName.Text = item.Description;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.RetailItemCrossSellItem, parent, true);
            return new RetailItemViewHolder(view, (position) =>
            {
                itemClickedListener(items[position]);
            });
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
}
