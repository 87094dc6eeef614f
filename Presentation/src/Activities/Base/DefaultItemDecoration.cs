using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace Presentation.Activities.Base
{
    /// <summary>Spaces the rows of a list: the given number of pixels below each row.</summary>
    public class DefaultItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly int spacing;

        public DefaultItemDecoration(int spacing)
        {
            this.spacing = spacing;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            outRect.Set(0, 0, 0, spacing);
        }
    }
}
