using Android.Content;
using Android.Util;
using Android.Widget;

namespace Presentation.Views
{
    /// <summary>The app's button; the colour is the theme's, so it behaves as a plain button.</summary>
    public class ColoredButton : Button
    {
        public ColoredButton(Context context) : base(context) { }
        public ColoredButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
