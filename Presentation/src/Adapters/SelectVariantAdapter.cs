/*
 * Lists variant registrations and returns the tapped VariantRegistration through the click
 * listener. SetItems replaces the list and redraws; until it is called the list is null and the
 * adapter reports no rows.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    internal class SelectVariantAdapter : RecyclerView.Adapter
    {
        private Action<VariantRegistration> itemClickedListener;
        private List<VariantRegistration> items;

        public SelectVariantAdapter(Action<VariantRegistration> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<VariantRegistration> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Builds the label from Dimension1 followed by each non-empty value of Dimension2 to
        /// Dimension6, joined by " - ". For example, Dimension1 "Red", an empty Dimension2 and
        /// Dimension3 "L" give "Red - L". Dimension1 is used as it is, even when empty.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            VariantRegistration item = items[position];
            SelectVariantViewHolder viewHolder = holder as SelectVariantViewHolder;
            if (item != null && viewHolder != null)
            {
                viewHolder.ItemName.Text = item.Dimension1;
                if (!string.IsNullOrEmpty(item.Dimension2))
                {
                    viewHolder.ItemName.Text += " - " + item.Dimension2;
                }
                if (!string.IsNullOrEmpty(item.Dimension3))
                {
                    viewHolder.ItemName.Text += " - " + item.Dimension3;
                }
                if (!string.IsNullOrEmpty(item.Dimension4))
                {
                    viewHolder.ItemName.Text += " - " + item.Dimension4;
                }
                if (!string.IsNullOrEmpty(item.Dimension5))
                {
                    viewHolder.ItemName.Text += " - " + item.Dimension5;
                }
                if (!string.IsNullOrEmpty(item.Dimension6))
                {
                    viewHolder.ItemName.Text += " - " + item.Dimension6;
                }

            }
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The click lambda looks up items at tap time, so it returns the entry from the
            // current list.
            return new SelectVariantViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ListItemSelectVariant, parent, true), (position) =>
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


    /// <summary>
    /// Holds the label view and reports each tap by AdapterPosition.
    /// </summary>
    public class SelectVariantViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Action<int> itemClicked;

        public TextView ItemName { get; private set; }


        public SelectVariantViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.itemTextView);

            this.itemClicked = itemClicked;

            itemView.SetOnClickListener(this);
        }


        public void OnClick(View v)
        {
            itemClicked.Invoke(AdapterPosition);
        }
    }
}
