// Stand-in for Android.Views: the view tree (views keep their state, groups hold children and find views
// by id), click listeners, menus, layout inflation (through the host's layout factory), windows.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17,
        Top = 48, Bottom = 80, Start = 8388611, End = 8388613
    }

    public enum Keycode { Back = 4, VolumeUp = 24, VolumeDown = 25, Enter = 66 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    [Flags]
    public enum MetaKeyStates { None = 0 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public class MotionEvent : Java.Lang.Object
    {
        private MotionEvent() { }
        public MotionEventActions Action { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        /// <summary>
        /// downTime, eventTime and metaState are dropped, and x and y become RawX and RawY, whereas
        /// Android's MotionEvent keeps the times and meta state for its getters.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState) =>
            new MotionEvent { Action = action, RawX = x, RawY = y };
    }

    public class View : Java.Lang.Object, Drawable.ICallback
    {
        private IOnClickListener clickListener;
        private IOnLongClickListener longClickListener;

        public View(Context context) { Context = context; }
        /// <summary>
        /// attrs and defStyleAttr are ignored, so an id or visibility set in a layout is not
        /// applied here, unlike Android's View.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public virtual int Width { get; set; }
        public virtual int Height { get; set; }
        public float Alpha { get; set; } = 1;
        public float TranslationX { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float Elevation { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int BackgroundResource { get; private set; }
        public Drawable Background { get; set; }
        public bool Clickable { get; set; }
        public bool Focusable { get; set; } = true;
        public ViewGroup Parent { get; internal set; }

        /// <summary>The window's token while the view is in a window, else null.</summary>
        public IBinder WindowToken => RootView.windowToken;
        internal IBinder windowToken;

        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent != null) v = v.Parent;
                return v;
            }
        }

        public bool IsFocused => RootView.focused == this;
        internal View focused;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;

        public void SetOnClickListener(IOnClickListener l) { clickListener = l; Clickable = true; }
        public void SetOnLongClickListener(IOnLongClickListener l) => longClickListener = l;

        /// <summary>A tap: the click listener and the Click event, when the view is enabled.</summary>
        public virtual bool PerformClick()
        {
            // A disabled view does nothing and returns false here, whereas Android's performClick
            // runs the click listener even when the view is disabled.
            if (!Enabled || (clickListener == null && Click == null)) return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            if (!Enabled) return false;
            bool handled = longClickListener?.OnLongClick(this) ?? false;
            if (LongClick != null)
            {
                var args = new LongClickEventArgs(true);
                LongClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;

        public void SetBackgroundResource(int resid) => BackgroundResource = resid;
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        /// <summary>
        /// No drawing happens in this stub, so these calls do nothing, whereas Android's invalidate
        /// schedules a redraw.
        /// </summary>
        public void Invalidate() { }
        public virtual void InvalidateDrawable(Drawable who) { }
        public void DestroyDrawingCache() { }

        public bool RequestFocus()
        {
            // Enabled is not checked here, whereas Android also refuses focus to a disabled view.
            if (!Focusable || Visibility != ViewStates.Visible) return false;
            RootView.focused = this;
            return true;
        }

        public void ClearFocus()
        {
            if (IsFocused) RootView.focused = null;
        }

        /// <summary>The window's visible area: the whole display.</summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect) => outRect.Set(0, 0, DeviceState.DisplayWidth, DeviceState.DisplayHeight);
    }

    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
            }
        }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, -1); }

        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent.");
            child.Parent = this;
            if (index < 0) children.Add(child); else children.Insert(index, child);
        }

        public virtual void RemoveView(View child)
        {
            if (children.Remove(child)) child.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (View child in children) child.Parent = null;
            children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id) return this;
            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }
    }

    /// <summary>Builds views from layout resources through the host's layout factory.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = DeviceState.LayoutFactory?.Invoke(Context, resource, root);
            if (view == null) throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }

    /// <summary>Adds the items of a menu resource through the host's menu factory.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context context;

        public MenuInflater(Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu)
        {
            if (DeviceState.MenuFactory == null) throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x"));
            DeviceState.MenuFactory(context, menuRes, menu);
        }
    }

    public interface IMenu
    {
        IMenuItem Add(string title);
        IMenuItem Add(int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        void RemoveItem(int id);
        void Clear();
        int Size();
        bool HasVisibleItems { get; }
        /// <summary>Selects the item with that id: its menu's owner handles it.</summary>
        bool PerformIdentifierAction(int id, int flags);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        Drawable Icon { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        bool IsCheckable { get; }
        bool IsChecked { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetTitle(int title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
    }

    [Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

    /// <summary>A menu: its items in order; a selected item goes to the owner's handler.</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        private readonly Context context;
        private readonly Func<IMenuItem, bool> onSelected;
        private readonly List<MenuItem> items = new List<MenuItem>();

        public Menu(Context context, Func<IMenuItem, bool> onSelected)
        {
            this.context = context;
            this.onSelected = onSelected;
        }

        public IList<IMenuItem> Items => items.Cast<IMenuItem>().ToList();

        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int titleRes) => Add(context.Resources.GetString(titleRes));

        /// <summary>
        /// order is ignored, so items stay in the order they were added, whereas Android sorts menu
        /// items by their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(context, groupId, itemId, title);
            items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        public IMenuItem GetItem(int index) => items[index];
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
        public void Clear() => items.Clear();
        public int Size() => items.Count;
        public bool HasVisibleItems => items.Any(i => i.IsVisible);

        /// <summary>
        /// flags are ignored here, whereas Android uses them to decide, for one, whether the menu
        /// closes after the action.
        /// </summary>
        public bool PerformIdentifierAction(int id, int flags) => PerformItemAction(FindItem(id));

        /// <summary>A tap on an item (the host's way to pick an item that has no id).</summary>
        public bool PerformItemAction(IMenuItem item) => item != null && item.IsEnabled && onSelected(item);
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        private readonly Context context;
        private string title;

        public MenuItem(Context context, int groupId, int itemId, string title)
        {
            this.context = context;
            GroupId = groupId;
            ItemId = itemId;
            this.title = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public Java.Lang.ICharSequence TitleFormatted => title == null ? null : new Java.Lang.String(title);
        public override string ToString() => title;
        public Drawable Icon { get; private set; }
        public bool IsEnabled { get; private set; } = true;
        public bool IsVisible { get; private set; } = true;
        public bool IsCheckable { get; private set; }
        public bool IsChecked { get; private set; }
        public ShowAsAction ShowAsAction { get; private set; }

        public IMenuItem SetTitle(string value) { title = value; return this; }
        public IMenuItem SetTitle(int value) { title = context.Resources.GetString(value); return this; }
        public IMenuItem SetIcon(int iconRes) { Icon = new ResourceDrawable(iconRes); return this; }
        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
        public IMenuItem SetShowAsAction(ShowAsAction actionEnum) { ShowAsAction = actionEnum; return this; }

    }

    /// <summary>An activity's window: its decor view holds the content; flags and background are kept.</summary>
    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            Context = context;
            var decor = new Android.Widget.FrameLayout(context);
            decor.windowToken = new Binder();
            DecorView = decor;
        }

        public Context Context { get; }
        public View DecorView { get; }
        public WindowManagerFlags Flags { get; private set; }
        public int BackgroundResource { get; private set; }

        public View CurrentFocus => DecorView.focused;

        /// <summary>The window's content: a layout inflated into the decor view, or a view, in place of what was there.</summary>
        public void SetContentView(int layoutResId)
        {
            ((ViewGroup)DecorView).RemoveAllViews();
            // The layout goes straight into the decor view and replaces all its children, whereas
            // Android puts content in a content frame inside the decor and the decor keeps its
            // other views.
            LayoutInflater.From(Context).Inflate(layoutResId, (ViewGroup)DecorView, true);
        }

        public void SetContentView(View view)
        {
            ((ViewGroup)DecorView).RemoveAllViews();
            ((ViewGroup)DecorView).AddView(view);
        }

        public void SetBackgroundDrawableResource(int resId) => BackgroundResource = resId;
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void RemoveViewImmediate(View view);
    }

    /// <summary>The views added on top of the app's windows (panels, overlays), in order.</summary>
    public class WindowManager : Java.Lang.Object, IWindowManager
    {
        public static WindowManager Current { get; } = new WindowManager();

        public List<View> Views { get; } = new List<View>();
        public Display DefaultDisplay { get; } = new Display();

        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
            if (view.windowToken != null) throw new Java.Lang.IllegalStateException("View already added to window manager");
            view.LayoutParameters = @params;
            view.windowToken = new Binder();
            Views.Add(view);
        }

        /// <summary>
        /// Same as RemoveViewImmediate here, whereas Android's removeView lets the view be torn
        /// down later and only removeViewImmediate removes it before returning.
        /// </summary>
        public void RemoveView(View view) => RemoveViewImmediate(view);

        public void RemoveViewImmediate(View view)
        {
            if (!Views.Remove(view)) throw new Java.Lang.IllegalArgumentException("View not attached to window manager");
            view.windowToken = null;
        }
    }

    public class Display : Java.Lang.Object
    {
        public int Width => DeviceState.DisplayWidth;
        public int Height => DeviceState.DisplayHeight;

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = DeviceState.DisplayWidth;
            outMetrics.HeightPixels = DeviceState.DisplayHeight;
            outMetrics.Density = DeviceState.Density;
        }
    }

    public enum WindowManagerTypes { BaseApplication = 1, Application = 2, ApplicationPanel = 1000 }

    [Flags]
    public enum WindowManagerFlags
    {
        NotFocusable = 0x8, NotTouchable = 0x10, KeepScreenOn = 0x80, Fullscreen = 0x400, Secure = 0x2000,
        ShowWhenLocked = 0x80000, DismissKeyguard = 0x400000, TurnScreenOn = 0x200000
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base(w, h)
        {
            Type = type;
            Flags = flags;
            Format = format;
        }

        public WindowManagerTypes Type { get; set; }
        public WindowManagerFlags Flags { get; set; }
        public Format Format { get; set; }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int WindowAnimations { get; set; }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }
}
