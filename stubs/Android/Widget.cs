// Stand-in for Android.Widget: text views and edit fields (text, hint, watchers, editor actions),
// buttons, compound buttons, images, spinners and list views with their adapters, layouts, toasts, popup menus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = string.Empty;
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        private IOnEditorActionListener editorActionListener;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>The text; a change tells the watchers and the text-changed events.</summary>
        public virtual string Text
        {
            get => text;
            set
            {
                string old = text;
                string now = value ?? string.Empty;
                foreach (ITextWatcher w in watchers.ToList()) w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, now.Length);
                text = now;
                var seq = new Java.Lang.String(now);
                foreach (ITextWatcher w in watchers.ToList()) w.OnTextChanged(seq, 0, old.Length, now.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, now.Length));
                var editable = new SpannableStringBuilder(now);
                foreach (ITextWatcher w in watchers.ToList()) w.AfterTextChanged(editable);
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            }
        }

        /// <summary>
        /// A new copy on each read, so changes to it never reach the view, whereas Android returns
        /// null for a non-editable TextView and the view's live Editable for an EditText.
        /// </summary>
        public IEditable EditableText => new SpannableStringBuilder(text);
        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; }
        public ImeAction ImeOptions { get; set; }
        public Color TextColor { get; private set; }
        public float TextSize { get; set; }
        public string Error { get; set; }
        public Drawable[] CompoundDrawablesRelative { get; private set; } = new Drawable[4];

        public void SetText(int resid) => Text = Context.Resources.GetString(resid);
        public void SetTextColor(Color color) => TextColor = color;
        /// <summary>
        /// Only Sp and Dip are scaled, both by Density (14 sp at Density 2 gives 28), and Pt, In
        /// and Mm are taken as pixels, whereas Android converts those by the display's dpi and also
        /// scales Sp by the font scale.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = unit == ComplexUnitType.Sp || unit == ComplexUnitType.Dip ? size * DeviceState.Density : size;

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom) =>
            CompoundDrawablesRelative = new[] { start, top, end, bottom };

        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

        public void SetOnEditorActionListener(IOnEditorActionListener l) => editorActionListener = l;

        /// <summary>The keyboard's action key (Done...): the listener, then the EditorAction event.</summary>
        public void OnEditorAction(ImeAction actionCode)
        {
            // No default action follows an unhandled key here, whereas Android moves focus for
            // Next and hides the keyboard for Done.
            bool handled = editorActionListener?.OnEditorAction(this, actionCode, null) ?? false;
            if (!handled) EditorAction?.Invoke(this, new EditorActionEventArgs(true, actionCode, null));
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        /// <summary>
        /// No range check here, whereas Android throws IndexOutOfBoundsException when the index
        /// lies outside the text.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = SelectionEnd = index; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class CompoundButton : Button
    {
        private bool isChecked;
        private IOnCheckedChangeListener checkedChangeListener;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>Checked state; a change tells the listener and the CheckedChange event.</summary>
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                checkedChangeListener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => checkedChangeListener = l;

        public void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            // This stub skips a disabled button and otherwise returns true, whereas Android's
            // CompoundButton toggles without an Enabled check and returns the base performClick
            // result, which is false with no click listener.
            if (!Enabled) return false;
            Toggle();
            base.PerformClick();
            return true;
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public Drawable Drawable { get; private set; }
        public ColorFilter ColorFilter { get; private set; }

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
        public void SetImageResource(int resId) => Drawable = new ResourceDrawable(resId);
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
        }
    }

    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignParentLeft = 9, AlignParentTop = 10,
        AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            /// <summary>The rules, by verb: -1 (true) or the anchor view's id.</summary>
            public Dictionary<LayoutRules, int> Rules { get; } = new Dictionary<LayoutRules, int>();

            public void AddRule(LayoutRules verb) => Rules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => Rules[verb] = subject;
        }
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        /// <summary>Raised by NotifyDataSetChanged: the views showing the adapter rebind.</summary>
        public event EventHandler DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object ?? new Java.Lang.String(this[position]?.ToString());
    }

    /// <summary>An adapter over a list of objects: each row is a text view showing the object's text.</summary>
    public class ArrayAdapter : BaseAdapter
    {
        private readonly Context context;
        private readonly int resource;
        private int dropDownResource;
        protected readonly List<object> Items = new List<object>();

        public ArrayAdapter(Context context, int resource) { this.context = context; this.resource = dropDownResource = resource; }
        public ArrayAdapter(Context context, int resource, IList objects) : this(context, resource) { foreach (object o in objects) Items.Add(o); }

        public Context Context => context;
        public override int Count => Items.Count;
        public override long GetItemId(int position) => position;
        public override Java.Lang.Object GetItem(int position) => Items[position] as Java.Lang.Object ?? new Java.Lang.String(Items[position]?.ToString());

        public void SetDropDownViewResource(int resource) => dropDownResource = resource;

        public void Add(Java.Lang.Object item) { Items.Add(item); NotifyDataSetChanged(); }

        public void AddAll(ICollection collection)
        {
            foreach (object o in collection) Items.Add(o);
            NotifyDataSetChanged();
        }

        public void Clear() { Items.Clear(); NotifyDataSetChanged(); }

        /// <summary>
        /// Also matches an item whose ToString equals the argument's, so two different objects with
        /// the same text count as one, whereas Android's getPosition uses only equality.
        /// </summary>
        public int GetPosition(Java.Lang.Object item) => Items.FindIndex(o => Equals(o, item) || o?.ToString() == item?.ToString());

        public override View GetView(int position, View convertView, ViewGroup parent) => Bind(resource, position, convertView, parent);
        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Bind(dropDownResource, position, convertView, parent);

        private View Bind(int layout, int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? LayoutInflater.From(context).Inflate(layout, parent, false);
            // Falls back to the child with id Text1 when the row view is not a TextView, whereas
            // Android's ArrayAdapter, built without a text view id, throws IllegalStateException
            // in that case.
            TextView text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
            text.Text = Items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, objects) { }

        public new T GetItem(int position) => (T)Items[position];

        public void Add(T item) { Items.Add(item); NotifyDataSetChanged(); }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public interface IOnItemSelectedListener
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }

        public interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemClickEventArgs : ItemSelectedEventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }

        internal abstract IAdapter RawAdapter { get; }

        public IOnItemSelectedListener OnItemSelectedListener { get; set; }
        public IOnItemClickListener OnItemClickListener { get; set; }
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public int SelectedItemPosition { get; private set; } = InvalidPosition;
        public long SelectedItemId => SelectedItemPosition < 0 ? long.MinValue : RawAdapter.GetItemId(SelectedItemPosition);
        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : RawAdapter?.GetItem(SelectedItemPosition);
        public int Count => RawAdapter?.Count ?? 0;

        public Java.Lang.Object GetItemAtPosition(int position) => RawAdapter?.GetItem(position);

        private int reportedPosition = InvalidPosition;
        private bool layoutPending;

        /// <summary>Selects a row; as on Android, the listener hears of a changed selection at the next layout pass.</summary>
        public virtual void SetSelection(int position)
        {
            if (position >= Count) position = Count - 1;
            if (position < 0) position = InvalidPosition;
            SelectedItemPosition = position;
            RequestLayout();
        }

        private void RequestLayout()
        {
            if (layoutPending) return;
            layoutPending = true;
            DeviceState.Post(Layout);
        }

        /// <summary>The layout pass: tells the item-selected listener and event when the selection differs from the last one told.</summary>
        protected internal void Layout()
        {
            layoutPending = false;
            int position = SelectedItemPosition;
            if (position == reportedPosition) return;
            reportedPosition = position;
            if (position == InvalidPosition)
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
                return;
            }
            View view = RawAdapter.GetView(position, null, this);
            long id = RawAdapter.GetItemId(position);
            OnItemSelectedListener?.OnItemSelected(this, view, position, id);
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
        }

        /// <summary>Taps a row: the item-click listener and event; true when someone handled it.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            if (OnItemClickListener == null && ItemClick == null) return false;
            OnItemClickListener?.OnItemClick(this, view, position, id);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        /// <summary>A new adapter (or a data change): the selection is the first row when there are rows.</summary>
        protected void AdapterChanged()
        {
            if (SelectedItemPosition >= Count || (SelectedItemPosition < 0 && Count > 0))
                SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
            RequestLayout();
        }
    }

    public class Spinner : AdapterView
    {
        private ISpinnerAdapter adapter;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        internal override IAdapter RawAdapter => adapter;

        public ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.DataSetChanged -= OnDataSetChanged;
                adapter = value;
                if (adapter is BaseAdapter now) now.DataSetChanged += OnDataSetChanged;
                AdapterChanged();
            }
        }

        private void OnDataSetChanged(object sender, EventArgs e) => AdapterChanged();

        /// <summary>Selects a row at once: the listener set at that moment hears of it now, not at the next layout.</summary>
        public void SetSelection(int position, bool animate)
        {
            SetSelection(position);
            Layout();
        }
    }

    public class ListView : AdapterView
    {
        private IListAdapter adapter;

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        internal override IAdapter RawAdapter => adapter;

        public IListAdapter Adapter
        {
            get => adapter;
            // Unlike Spinner, the list view does not listen for DataSetChanged, so
            // NotifyDataSetChanged does not re-run AdapterChanged here, whereas Android's ListView
            // watches its adapter.
            set { adapter = value; AdapterChanged(); }
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A short message; shown toasts are listed in DeviceState.Toasts.</summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(Context context, string text, ToastLength duration) { Context = context; Text = text; Duration = duration; }

        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context, context.Resources.GetString(resId), duration);
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast(context, text?.ToString(), duration);

        public void SetText(string text) => Text = text;

        public void Show()
        {
            // Nothing is displayed here: the toast is only recorded in DeviceState.Toasts, whereas
            // Android would show it on screen.
            lock (DeviceState.Toasts) DeviceState.Toasts.Add(this);
        }

        public override string ToString() => Text;
    }

    /// <summary>A popup menu anchored on a view; a tapped item goes to the item-click listener.</summary>
    public class PopupMenu : Java.Lang.Object
    {
        private IOnMenuItemClickListener listener;

        public PopupMenu(Context context, View anchor) : this(context, anchor, GravityFlags.NoGravity) { }

        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            Anchor = anchor;
            Gravity = gravity;
            Menu = new Android.Views.Menu(context, OnItemSelected);
            MenuInflater = new MenuInflater(context);
        }

        public interface IOnMenuItemClickListener
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public View Anchor { get; }
        public GravityFlags Gravity { get; }
        public IMenu Menu { get; }
        public MenuInflater MenuInflater { get; }

        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener l) => listener = l;

        /// <summary>
        /// Show and Dismiss only add to and remove from DeviceState.Popups, and nothing appears on
        /// screen as it would with Android's popup.
        /// </summary>
        public void Show() { lock (DeviceState.Popups) DeviceState.Popups.Add(this); }
        public void Dismiss() { lock (DeviceState.Popups) DeviceState.Popups.Remove(this); }

        private bool OnItemSelected(IMenuItem item)
        {
            Dismiss();
            bool handled = listener?.OnMenuItemClick(item) ?? false;
            if (MenuItemClick != null)
            {
                var args = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }
    }
}
