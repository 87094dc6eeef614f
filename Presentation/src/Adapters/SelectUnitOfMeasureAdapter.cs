/*
 * Lists units of measure by their Id and hands the tapped ItemUnitOfMeasure back through the click
 * listener. SetItems replaces the list and redraws; until it is called the list is null and the
 * adapter reports no rows.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    internal class SelectUnitOfMeasureAdapter : RecyclerView.Adapter
    {
        private Action<ItemUnitOfMeasure> itemClickedListener;
        private List<ItemUnitOfMeasure> items;

        public SelectUnitOfMeasureAdapter(Action<ItemUnitOfMeasure> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<ItemUnitOfMeasure> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ItemUnitOfMeasure item = items[position];
            SelectUnitOfMeasureViewHolder viewHolder = holder as SelectUnitOfMeasureViewHolder;
            // A row whose item is null, or whose holder is of another type, is left unbound.
            if (item != null && viewHolder != null)
            {
                viewHolder.ItemName.Text = item.Id;
            }
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Every row uses the same holder type, and the click lambda maps the tapped position
            // back to the item in the current list.
            return new SelectUnitOfMeasureViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ListItemSelectUnitOfMeasure, parent, true), (position) =>
            {
                itemClickedListener.Invoke(items[position]);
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


    public class SelectUnitOfMeasureViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Action<int> itemClicked;

        public TextView ItemName { get; private set; }


        public SelectUnitOfMeasureViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.itemTextView);

            this.itemClicked = itemClicked;

            itemView.SetOnClickListener(this);
        }


        /// <summary>
        /// Reports the holder's position at the moment of the tap.
        /// </summary>
        public void OnClick(View v)
        {
            itemClicked.Invoke(AdapterPosition);
        }
    }
}
