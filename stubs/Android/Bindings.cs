// Stand-in for the Android-only bindings the app uses: ZXing.Mobile (camera barcode scanner), SignaturePad,
// ShowcaseView (Com.Github.Amlcurran.Showcaseview) and Xamarin.ViewPagerIndicator.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }

    /// <summary>The camera scanner: reads the next code put in front of the camera (Camera queue, the host fills it);
    /// with nothing to read, or a code of a format not asked for, the user backs out and the result is null.</summary>
    public class MobileBarcodeScanner
    {
        public static Queue<ZXing.Result> Camera { get; } = new Queue<ZXing.Result>();
        public static Context Context { get; private set; }

        public static void Initialize(Application application) => Context = application;

        public Task<ZXing.Result> Scan(MobileBarcodeScanningOptions options)
        {
            ZXing.Result next;
            lock (Camera) next = Camera.Count > 0 ? Camera.Dequeue() : null;
            if (next != null && options?.PossibleFormats?.Count > 0 && !options.PossibleFormats.Contains(next.BarcodeFormat)) next = null;
            return Task.FromResult(next);
        }
    }
}

namespace SignaturePad
{
    /// <summary>A signature pad: a caption and a prompt, and the strokes drawn on it.</summary>
    public class SignaturePadView : RelativeLayout
    {
        private readonly List<PointF[]> strokes = new List<PointF[]>();

        public SignaturePadView(Context context) : this(context, null) { }

        public SignaturePadView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Caption = new TextView(context);
            SignaturePrompt = new TextView(context) { Text = "X" };
            AddView(Caption);
            AddView(SignaturePrompt);
        }

        public TextView Caption { get; }
        public TextView SignaturePrompt { get; }
        public Color BackgroundColor { get; set; }
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; } = 2;

        public PointF[][] Strokes => strokes.ToArray();
        public bool IsBlank => strokes.Count == 0;

        public void LoadStrokes(PointF[][] loaded)
        {
            strokes.Clear();
            strokes.AddRange(loaded.Where(s => s.Length > 0));
        }

        public void Clear() => strokes.Clear();
    }
}

namespace Com.Github.Amlcurran.Showcaseview.Targets
{
    public interface ITarget
    {
        View View { get; }
    }

    public class ViewTarget : Java.Lang.Object, ITarget
    {
        public ViewTarget(View view) { View = view; }
        public View View { get; }
    }
}

namespace Com.Github.Amlcurran.Showcaseview
{
    using Com.Github.Amlcurran.Showcaseview.Targets;

    /// <summary>A hint laid over the activity, pointing at a view; added to the activity's window when built.</summary>
    public class ShowcaseView : RelativeLayout
    {
        private ShowcaseView(Context context) : base(context) { }

        public ITarget Target { get; private set; }
        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public int Style { get; private set; }
        public bool NewStyle { get; private set; }
        public RelativeLayout.LayoutParams ButtonPosition { get; private set; }
        public bool IsShowing => Parent != null;

        public void SetButtonPosition(RelativeLayout.LayoutParams layoutParams) => ButtonPosition = layoutParams;

        public void Hide() => Parent?.RemoveView(this);

        public class Builder : Java.Lang.Object
        {
            private readonly Activity activity;
            private readonly ShowcaseView view;

            public Builder(Activity activity)
            {
                this.activity = activity;
                view = new ShowcaseView(activity);
            }

            public Builder SetTarget(ITarget target) { view.Target = target; return this; }
            public Builder SetContentTitle(int resId) { view.ContentTitle = activity.GetString(resId); return this; }
            public Builder SetContentTitle(string title) { view.ContentTitle = title; return this; }
            public Builder SetContentText(int resId) { view.ContentText = activity.GetString(resId); return this; }
            public Builder SetContentText(string text) { view.ContentText = text; return this; }
            public Builder WithNewStyleShowcase() { view.NewStyle = true; return this; }
            public Builder SetStyle(int theme) { view.Style = theme; return this; }

            public ShowcaseView Build()
            {
                ((ViewGroup)activity.Window.DecorView).AddView(view);
                return view;
            }
        }
    }
}

namespace Xamarin.ViewPagerIndicator
{
    /// <summary>Dots for the pages of a view pager: as many as its pages, the current one filled.</summary>
    public class CirclePageIndicator : View
    {
        public CirclePageIndicator(Context context) : base(context) { }
        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ViewPager ViewPager { get; private set; }
        public int PageCount => ViewPager?.Adapter?.Count ?? 0;
        public int CurrentPage => ViewPager?.CurrentItem ?? 0;

        public void SetViewPager(ViewPager view) => ViewPager = view;
    }
}
