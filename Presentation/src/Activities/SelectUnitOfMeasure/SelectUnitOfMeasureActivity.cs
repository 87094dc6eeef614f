/*
 * Shows the units of measure of one retail item in a list and hands the chosen one back to the
 * calling screen. SelectUnitOfMeasureActivity passes its launch Intent extras to
 * SelectUnitOfMeasureFragment as arguments. The fragment reads "RetailItemId", loads that item's
 * units through RetailItemModel and fills the adapter. Tapping a unit sets an Ok result carrying
 * the item id and the unit id, then finishes the activity, so the caller has to start it for a
 * result to receive them.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils.Utils;

namespace Presentation.Activities.SelectUnitOfMeasure
{
    [Android.App.Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class SelectUnitOfMeasureActivity : PosActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);

            // A non-null bundle means the activity is being restored and the fragment manager has
            // already brought the fragment back, so a new fragment is created only on a fresh
            // start.
            if (bundle == null)
            {
                var frag = SelectUnitOfMeasureFragment.NewInstance();
                frag.Arguments = Intent.Extras;
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Replace(ContentId, frag);
                transaction.Commit();
            }
        }
    }

    public class SelectUnitOfMeasureFragment : PosFragment
    {
        public override Android.Graphics.Color TabletBackgroundColor
        {
            get { return new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.primaryDark)); }
        }

        RecyclerView items;
        SelectUnitOfMeasureAdapter adapter;
        RetailItemModel itemModel;

        public static SelectUnitOfMeasureFragment NewInstance()
        {
            return new SelectUnitOfMeasureFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The item id comes from the launch extras forwarded by the activity. It is sent back
            // in the result so the caller knows which item the chosen unit belongs to.
            var itemId = Arguments.GetString("RetailItemId");
            itemModel = new RetailItemModel(Activity);

            var view = ViewUtils.Inflate(inflater, Resource.Layout.view_select_uom, null, true);

            items = view.FindViewById<RecyclerView>(Resource.Id.selectUOMList);
            // The callback runs when a unit row is tapped and closes the screen with that unit as
            // the result.
            adapter = new SelectUnitOfMeasureAdapter(itemUom =>
            {
                var data = new Intent();
                data.PutExtra("RetailItemId", itemId);
                data.PutExtra("RetailItemUomId", itemUom.Id);
                Activity.SetResult(Android.App.Result.Ok, data);
                Activity.Finish(); // Return values to calling activity
            });
            items.SetLayoutManager(new LinearLayoutManager(Activity));
            items.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.basket_divider_size)));
            items.HasFixedSize = true;
            items.SetAdapter(adapter);

            // Units are loaded synchronously while the view is built, before it is returned.
            var itemUomList = itemModel.ItemUnitOfMeasuresGetByItemId(itemId);
            adapter.SetItems(itemUomList);

            return view;
        }
    }

}
