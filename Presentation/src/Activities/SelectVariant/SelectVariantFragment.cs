/*
 * Lists the variants of one retail item and acts on the one the user taps, in one of two modes.
 * The mode comes from the optional "VariantMode" argument. In AddToBasket the variant is added to
 * the current transaction with the passed quantity and the screen closes. In ReturnVariantId the
 * item id and variant id go back to the caller as an Ok result instead.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils.Utils;

namespace Presentation.Activities.SelectVariant
{
    public class SelectVariantFragment : PosFragment
    {
        public enum SelectVariantMode
        {
            AddToBasket = 0, // Default 
            ReturnVariantId = 1 //Basket is returning the selected variant id to whe the mode had been triggered from.
        }

        public override Color TabletBackgroundColor
        {
            get { return new Color(ContextCompat.GetColor(Activity, Resource.Color.primaryDark)); }
        }

        RecyclerView items;
        SelectVariantAdapter adapter;
        RetailItemModel itemModel;
        TransactionModel transactionModel;
        SelectVariantMode mode;

        public static SelectVariantFragment NewInstance()
        {
            return new SelectVariantFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var itemId = Arguments.GetString("RetailItemId");
            // Bundle.GetInt yields 0 when "RetailItemQty" is absent, so a caller that leaves it
            // out adds a quantity of 0.
            var qty = Arguments.GetInt("RetailItemQty");
            if (Arguments.ContainsKey("VariantMode"))
            {
                // The stored int is cast straight to the enum, so callers pass 0 for AddToBasket
                // or 1 for ReturnVariantId.
                mode = (SelectVariantMode)Arguments.GetInt("VariantMode");
            }
            else
            {
                mode = SelectVariantMode.AddToBasket; // Default if not exists
            }

            itemModel = new RetailItemModel(Activity);
            transactionModel = new TransactionModel(Activity);

            var view = ViewUtils.Inflate(inflater, Resource.Layout.view_select_variant, null, true);

            items = view.FindViewById<RecyclerView>(Resource.Id.selectVariant);
            adapter = new SelectVariantAdapter(async variant =>
            {
                if (mode == SelectVariantMode.AddToBasket)
                {
                    // Finish runs only after the add completes, so the basket already holds the
                    // new line when the previous screen resumes.
                    await transactionModel.AddItemToRetailTransaction(new RetailItem(itemId), variant, qty); // Add to basket and goto Product Touch View
                    Activity.Finish();
                }
                else
                {
                    // The caller receives both ids and must have started this screen for a result
                    // to get them.
                    var data = new Intent();
                    data.PutExtra("RetailItemId", itemId);
                    data.PutExtra("RetailItemVariantId", variant.Id);
                    Activity.SetResult(Android.App.Result.Ok, data);
                    Activity.Finish(); // Return values to calling activity
                }

            });
            items.SetLayoutManager(new LinearLayoutManager(Activity));
            items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.basket_divider_size)));
            items.HasFixedSize = true;
            items.SetAdapter(adapter);

            // Variants are loaded synchronously on the creating thread before the view is
            // returned.
            var variants = itemModel.GetVariantsByItemId(itemId);
            adapter.SetItems(variants);
            return view;
        }
    }
}
