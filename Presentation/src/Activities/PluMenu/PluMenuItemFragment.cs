/*
 * Shows one page of a PLU menu as a three-by-three grid of tappable cells, and adds the tapped
 * cell's item to the current retail transaction with quantity 1. The page is kept in a field and
 * also serialized to JSON in the fragment arguments, so it can be rebuilt when the fragment is
 * recreated and the field is empty. OnCreateView places each item in a cell by its PageIndex,
 * filling the cell's image and text and registering this fragment as its click listener. OnClick
 * maps the clicked cell id back to the same PageIndex to find the item. Items whose PageIndex is
 * outside 1 to 9 are not shown.
 */
using ImageView = Android.Widget.ImageView;
using System;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Android.OS;
using Android.Views;
using Android.Widget;
using Presentation.Activities.Base;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Graphics;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using System.Linq;

namespace Presentation.Activities.PluMenu
{
    public class PluMenuItemFragment : PosFragment, View.IOnClickListener
    {
        /// <summary>
        /// After the system recreates the fragment this field is null, because only Arguments are
        /// restored; OnCreateView then rebuilds the page from the JSON copy.
        /// </summary>
        private PluMenuPage pluMenuPage;

        /// <summary>
        /// Created in OnCreateView and used by OnClick to add items to the transaction.
        /// </summary>
        private TransactionModel transactionModel;

        /// <summary>
        /// Setting both the field and the argument lets the first view creation skip
        /// deserialization while still allowing recreation from the arguments.
        /// </summary>
        public static PluMenuItemFragment NewInstance(PluMenuPage page)
        {
            var fragment = new PluMenuItemFragment { Arguments = new Bundle() };
            fragment.pluMenuPage = page;
            fragment.Arguments.PutString("PluMenuPage", new GenericJsonConverter<PluMenuPage>().SerializeItem(page));
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A new model is made each time the view is created, so clicks always use the current
            // activity.
            transactionModel = new TransactionModel(Activity, null);
            // The field is empty only when the fragment was recreated rather than built through
            // NewInstance.
            if (pluMenuPage == null)
                pluMenuPage = new GenericJsonConverter<PluMenuPage>().DeserializeItem(Arguments.GetString("PluMenuPage"));

            View rootView = ViewUtils.Inflate(inflater, Resource.Layout.click_items_layout, null, true);

            // Each item is matched to a cell only by its PageIndex; the order of Items does not
            // matter.
            foreach (var plu in pluMenuPage.Items)
            {
                ImageView imageView = null;
                View viewClick = null;
                TextView textView = null;

                // PageIndex runs row by row, index = (row - 1) * 3 + column; for example, index 5
                // gives row 2, column 2, which is the c_2_2 cell, and index 7 gives row 3, column
                // 1.
                if (plu.PageIndex == 1)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_1_1_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_1_1);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_1_1_text);
                }
                else if (plu.PageIndex == 2)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_1_2_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_1_2);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_1_2_text);
                }
                else if (plu.PageIndex == 3)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_1_3_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_1_3);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_1_3_text);
                }
                else if (plu.PageIndex == 4)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_2_1_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_2_1);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_2_1_text);
                }
                else if (plu.PageIndex == 5)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_2_2_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_2_2);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_2_2_text);
                }
                else if (plu.PageIndex == 6)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_2_3_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_2_3);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_2_3_text);
                }
                else if (plu.PageIndex == 7)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_3_1_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_3_1);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_3_1_text);
                }
                else if (plu.PageIndex == 8)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_3_2_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_3_2);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_3_2_text);
                }
                else if (plu.PageIndex == 9)
                {
                    imageView = rootView.FindViewById<ImageView>(Resource.Id.in_3_3_img);
                    viewClick = rootView.FindViewById<View>(Resource.Id.c_3_3);
                    textView = rootView.FindViewById<TextView>(Resource.Id.in_3_3_text);
                }

                // An image is set only when the item has at least one image, and only the first
                // image is decoded; otherwise the cell keeps its layout default.
                if (imageView != null && plu.Item != null && plu.Item.Images != null && plu.Item.Images.Count > 0)
                {
                    imageView.SetImageBitmap(ImageUtils.DecodeImage(plu.Item.Images[0].Image, true));
                }
                // Cells without an item get no listener here and keep their layout text, so a tap
                // on them reaches no handler in this fragment.
                if (viewClick != null && plu.Item != null)
                {
                    viewClick.SetOnClickListener(this);
                    if (textView != null)
                        textView.Text = plu.Item.Description;
                }
            }

            return rootView;
        }

        /// <summary>
        /// This is the reverse of the mapping in OnCreateView, so the id-to-index pairs here must
        /// stay in step with that chain.
        /// </summary>
        public async void OnClick(View v)
        {
            PLUMenuRetailItem pluItem = null;
            // A view id not listed below leaves pluItem null.
            switch (v.Id)
            {
                case Resource.Id.c_1_1:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 1);
                    break;
                case Resource.Id.c_1_2:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 2);
                    break;
                case Resource.Id.c_1_3:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 3);
                    break;
                case Resource.Id.c_2_1:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 4);
                    break;
                case Resource.Id.c_2_2:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 5);
                    break;
                case Resource.Id.c_2_3:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 6);
                    break;
                case Resource.Id.c_3_1:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 7);
                    break;
                case Resource.Id.c_3_2:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 8);
                    break;
                case Resource.Id.c_3_3:
                    pluItem = pluMenuPage.Items.FirstOrDefault(x => x.PageIndex == 9);
                    break;
            }

            // pluItem is null when no item on the page has the matching index; nothing is added
            // then.
            if (pluItem != null)
            {
                // Each tap adds one unit of the cell's item; a second tap adds one more unit
                // through a separate call.
                await transactionModel.AddItemToRetailTransaction(pluItem.Item, 1);
            }
        }
    }
}
