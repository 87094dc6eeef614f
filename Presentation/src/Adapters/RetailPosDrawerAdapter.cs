/*
 * Feeds the navigation drawer from a list of DrawerMenuItem entries. Each entry is drawn either as
 * a plain header row or as a clickable action row with an icon, a title and an optional subtitle.
 * The owner replaces the whole list through SetItems, which redraws every row. Tapping an action
 * row reports that item's ActionType, not its position, to the itemSelected callback.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Presentation.Helpers;
using Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class RetailPosDrawerAdapter : RecyclerView.Adapter
    {
        private readonly Action<int> itemSelected;
        /// <summary>
        /// Starts empty, so ItemCount is 0 until SetItems is called.
        /// </summary>
        private List<DrawerMenuItem> items = new List<DrawerMenuItem>();


        public RetailPosDrawerAdapter(Action<int> itemSelected) : base()
        {
            this.itemSelected = itemSelected;
        }


        /// <summary>
        /// Replaces the list by reference and redraws every row.
        /// </summary>
        public void SetItems(List<DrawerMenuItem> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }


        /// <summary>
        /// The row type comes from IsHeader.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (items[position].IsHeader)
            {
                return (int)RetailPosDrawerRowType.Header;
            }
            return (int)RetailPosDrawerRowType.Action;
        }


        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            if (item == null)
            {
                return;
            }
            // Header rows show only the title and have no click handling.
            if ((int)RetailPosDrawerRowType.Header == holder.ItemViewType)
            {
                (holder as RetailPosHeaderViewHolder).Title.Text = item.Title;
            }
            else if ((int)RetailPosDrawerRowType.Action == holder.ItemViewType)
            {
                var viewHolder = holder as RetailPosDrawerViewHolder;
                viewHolder.Title.Text = item.Title;
                viewHolder.Image.SetImageResource(item.Image);

                // The subtitle is hidden and cleared when it is null or empty, so a recycled row
                // does not keep another item's subtitle.
                if (string.IsNullOrEmpty(item.Subtitle))
                {
                    viewHolder.Subtitle.Visibility = ViewStates.Gone;
                    viewHolder.Subtitle.Text = string.Empty;
                }
                else
                {
                    viewHolder.Subtitle.Visibility = ViewStates.Visible;
                    viewHolder.Subtitle.Text = item.Subtitle;
                }

                // A disabled item gets the disabled text color and a disabled item view.
                if (item.IsEnabled)
                {
                    viewHolder.Title.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.Title.Context, Resource.Color.blackColor)));
                    viewHolder.ItemView.Enabled = true;
                }
                else
                {
                    viewHolder.Title.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.Title.Context, Resource.Color.blackdisabledColor)));
                    viewHolder.ItemView.Enabled = false;
                }
            }
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;
            if (viewType == (int)RetailPosDrawerRowType.Header)
            {
                viewHolder = new RetailPosHeaderViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ListItemRetailPosHeader, parent, true));
            }
            else if (viewType == (int)RetailPosDrawerRowType.Action)
            {
                // The click lambda reads items at tap time, so it uses whatever list is current at
                // that moment.
                viewHolder = new RetailPosDrawerViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ListItemRetailPosDrawer, parent, true), (position) =>
                {
                    itemSelected.Invoke(items[position].ActionType);
                });
            }
            return viewHolder;
        }


        public override int ItemCount
        {
            get { return items.Count; }
        }


        public class RetailPosHeaderViewHolder : RecyclerView.ViewHolder
        {
            public TextView Title { get; private set; }


            public RetailPosHeaderViewHolder(View itemView) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.retailposheader_title);
            }
        }


        /// <summary>
        /// The icon is tinted with the primary dark color once, when the holder is created.
        /// </summary>
        public class RetailPosDrawerViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private Action<int> itemClicked;

            public ImageView Image { get; private set; }
            public TextView Title { get; private set; }
            public TextView Subtitle { get; private set; }


            public RetailPosDrawerViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                Image = itemView.FindViewById<ImageView>(Resource.Id.retailposheader_icon);
                Title = itemView.FindViewById<TextView>(Resource.Id.retailposheader_itemtitle);
                Subtitle = itemView.FindViewById<TextView>(Resource.Id.retailposheader_itemsubtitle);

                Image.SetColorFilter(ImageUtils.GetColorFilter(new Color(ContextCompat.GetColor(itemView.Context, Resource.Color.primaryDark))));

                this.itemClicked = itemClicked;

                itemView.SetOnClickListener(this);
            }


            public void OnClick(View v)
            {
                itemClicked.Invoke(AdapterPosition);
            }
        }


        /// <summary>
        /// Image holds a drawable resource id that is passed to SetImageResource, and ActionType is
        /// the value sent to itemSelected.
        /// </summary>
        public class DrawerMenuItem
        {
            public string Title { get; set; }
            public string Subtitle { get; set; }
            public int Image { get; set; }
            public int ActionType { get; set; }
            public bool IsEnabled { get; set; }
            public bool IsHeader { get; set; }


            /// <summary>
            /// Title and Subtitle default to empty strings, so a new item shows no subtitle.
            /// </summary>
            public DrawerMenuItem()
            {
                Title = string.Empty;
                Subtitle = string.Empty;
            }
        }

    }
}
