/*
 * Shows retail item search results as rows of description, item id and a circular thumbnail, and
 * reports tapped items to the listener given to the constructor. Text is bound at once, while the
 * image is fetched through a RetailItemModel without waiting for it. The image view's Tag records
 * which item id a pending fetch belongs to, so a result that arrives after the row was rebound is
 * dropped. RetailItemViewHolder, shared with the cross-sell list, forwards row taps as adapter
 * positions.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Presentation.Models;
using Presentation.Utils.Utils;
using Android.Widget;
using Android.Content;

namespace Presentation.Adapters
{
    public class RetailItemSearchAdapter : RecyclerView.Adapter
    {
        private Action<RetailItem> itemClickedListener;
        private List<RetailItem> items;
        private RetailItemModel itemModel;

        public RetailItemSearchAdapter(Context context, Action<RetailItem> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
            itemModel = new RetailItemModel(context);
        }

        public void SetItems(List<RetailItem> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override async void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RetailItem item = items[position];
            RetailItemViewHolder typeHolder = holder as RetailItemViewHolder;
            if (item != null && typeHolder != null)
            {
                typeHolder.ItemName.Text = item.Description;
                typeHolder.ItemNumber.Text = item.Id;

                // Sets the requested thumbnail size, passed on as both width and height.
                int size = 100;
                // Loading image async to not block the UI
                LoadImageAsync(typeHolder, size, size, item);
            }
        }

        /// <summary>
        /// Runs as async void: the caller does not wait for it, and the row's text is already bound
        /// when the image arrives.
        /// </summary>
        private async void LoadImageAsync(RetailItemViewHolder retailItemViewHolder, int width, int height, RetailItem item)
        {
            retailItemViewHolder.Image.Tag = string.Empty;
            ImageUtils.ClearImageView(retailItemViewHolder.Image);
            // The Tag marks which item owns the view: a later bind of the same holder overwrites
            // it, so after the await only the most recent request for this view passes the check.
            retailItemViewHolder.Image.Tag = item.Id;

            // A null SelectedVariant passes a null variant id.
            LSRetail.Omni.Domain.DataModel.Base.Retail.ImageView imageView = await itemModel.ImageGetByRetailItemId(item.Id, item.SelectedVariant?.Id, new LSRetail.Omni.Domain.DataModel.Base.Retail.ImageSize(width, height));
            if (imageView == null)
            {
                // If the holder still belongs to this item, the mark is cleared even though no
                // image came back, and the view stays cleared as it was before the request.
                if (retailItemViewHolder?.Image != null && retailItemViewHolder.Image.Tag.ToString() == item.Id)
                {
                    retailItemViewHolder.Image.Tag = string.Empty;
                }
            }
            else
            {
                // A Tag still equal to item.Id means no other bind happened during the fetch;
                // clearing it here ends this request's claim on the view.
                if (retailItemViewHolder?.Image != null && retailItemViewHolder.Image.Tag.ToString() == item.Id)
                {
                    retailItemViewHolder.Image.Tag = string.Empty;

                    // Decodes the fetched image data and wraps it in a circular drawable.
                    retailItemViewHolder.Image.SetImageDrawable(new ImageUtils.CircleDrawable(ImageUtils.DecodeImage(imageView.Image, true)));
                }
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

    /// <summary>
    /// Used by both item adapters; it listens for clicks on the whole row and passes the current
    /// adapter position to the callback, which each adapter maps to an item.
    /// </summary>
    public class RetailItemViewHolder : RecyclerView.ViewHolder, View.IOnClickListener, IDisposable
    {
        private Action<int> itemClicked;
        public TextView ItemName { get; private set; }
        public TextView ItemNumber { get; private set; }
        public ImageView Image { get; private set; }
        public RetailItemViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.nameTextView);
            ItemNumber = itemView.FindViewById<TextView>(Resource.Id.numberTextView);
            Image = itemView.FindViewById<ImageView>(Resource.Id.imageImageView);

            this.itemClicked = itemClicked;
            itemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            itemClicked(AdapterPosition);
        }
    }
}
