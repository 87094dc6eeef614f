// Stand-in for the Android support libraries (Android.Support.V4.*, V7.*, Design.Widget): fragments and their
// managers and transactions, view pagers with their adapters, tabs, recycler views that create and bind a holder
// for every item, drawers, swipe-to-refresh, search views, popup menus, app-compat activities and dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    /// <summary>
    /// Fragments are kept by per-host managers. Each manager runs add, replace and remove
    /// operations, records undo actions for the back stack, and drives each fragment's callbacks up
    /// and down as FragmentActivity dispatches its own lifecycle. Child managers follow their
    /// parent fragment's state. Options-menu calls go to the created, menu-visible fragments, and
    /// the pager adapter turns that visibility on only for the shown page. View pagers, recycler
    /// views, drawers, tabs and search views keep their state in fields and call their listeners
    /// directly.
    /// </summary>
    public class Fragment : Java.Lang.Object
    {
        private bool hasOptionsMenu;

        public Fragment() { }
        public Fragment(IntPtr javaReference, JniHandleOwnership transfer) { }

        internal enum FragmentState { Initial, Created, ActivityCreated, Started, Resumed }
        internal FragmentState State { get; set; }
        internal FragmentManager Manager { get; set; }
        private FragmentManager childManager;

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Resources Resources => Activity.Resources;
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public Android.Views.View View { get; internal set; }
        public Fragment ParentFragment { get; internal set; }
        public FragmentManager FragmentManager => Manager;
        public bool RetainInstance { get; set; }
        public bool IsAdded => Manager != null;
        public bool IsResumed => State == FragmentState.Resumed;
        public bool IsVisible => IsAdded && View != null && View.Visibility == ViewStates.Visible;

        /// <summary>Whether the fragment adds items to the options menu; a change rebuilds the activity's menu.</summary>
        public bool HasOptionsMenu
        {
            get => hasOptionsMenu;
            set
            {
                if (hasOptionsMenu == value) return;
                hasOptionsMenu = value;
                if (IsAdded && Activity != null && Activity.IsResumed) Activity.InvalidateOptionsMenu();
            }
        }

        public bool IsMenuVisible { get; private set; } = true;

        /// <summary>Whether the fragment's items show in the options menu (a pager shows only its current page's).</summary>
        public virtual void SetMenuVisibility(bool menuVisible)
        {
            if (IsMenuVisible == menuVisible) return;
            IsMenuVisible = menuVisible;
            if (HasOptionsMenu && IsAdded && Activity != null && Activity.IsResumed) Activity.InvalidateOptionsMenu();
        }

        public FragmentManager ChildFragmentManager => childManager ?? (childManager = new FragmentManager(Activity, this));

        internal FragmentManager ChildManagerIfAny => childManager;

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityFromFragment(this, intent, requestCode);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
    }

    /// <summary>Keeps an activity's (or a fragment's) fragments by container id and tag, and moves them through the
    /// lifecycle with their host.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity host;
        private readonly Fragment parent;
        private readonly List<Fragment> added = new List<Fragment>();
        private readonly Stack<List<Action>> backStack = new Stack<List<Action>>();
        internal Fragment.FragmentState State { get; private set; }

        internal FragmentManager(FragmentActivity host, Fragment parent)
        {
            this.host = host;
            this.parent = parent;
            if (parent != null) State = parent.State;
        }

        public IList<Fragment> Fragments => added.ToList();
        public int BackStackEntryCount => backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) =>
            added.LastOrDefault(f => f.Tag == tag) ?? added.Select(f => f.ChildManagerIfAny?.FindFragmentByTag(tag)).FirstOrDefault(f => f != null);

        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id);

        /// <summary>
        /// Does nothing and returns false. In the library this runs committed transactions at once,
        /// so work posted by Commit is not flushed by this call.
        /// </summary>
        public bool ExecutePendingTransactions() => false;

        /// <summary>Undoes the last transaction that was added to the back stack.</summary>
        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0) return false;
            foreach (Action undo in backStack.Pop().AsEnumerable().Reverse()) undo();
            return true;
        }

        public void PopBackStack() => DeviceState.Post(() => PopBackStackImmediate());

        internal void Execute(List<(char op, int containerId, Fragment fragment, string tag)> ops, bool addToBackStack)
        {
            var undo = new List<Action>();
            foreach (var (op, containerId, fragment, tag) in ops)
            {
                if (op == 'r')
                    foreach (Fragment old in added.Where(f => f.Id == containerId && f != fragment).ToList())
                    {
                        RemoveFragment(old);
                        Fragment o = old;
                        undo.Add(() => AddFragment(o, o.Id, o.Tag));
                    }
                if (op == 'a' || op == 'r')
                {
                    AddFragment(fragment, containerId, tag);
                    undo.Add(() => RemoveFragment(fragment));
                }
                else if (op == 'd')
                {
                    RemoveFragment(fragment);
                    int id = fragment.Id;
                    string t = fragment.Tag;
                    undo.Add(() => AddFragment(fragment, id, t));
                }
            }
            if (addToBackStack) backStack.Push(undo);
        }

        private void AddFragment(Fragment f, int containerId, string tag)
        {
            if (added.Contains(f)) return;
            f.Id = containerId;
            f.Tag = tag ?? f.Tag;
            f.Manager = this;
            f.Activity = host;
            f.ParentFragment = parent;
            added.Add(f);
            f.OnAttach(host);
            if (parent == null) host.OnAttachFragment(f);
            MoveTo(f, State);
        }

        private void RemoveFragment(Fragment f)
        {
            if (!added.Remove(f)) return;
            MoveDown(f, Fragment.FragmentState.Initial);
            f.OnDestroy();
            f.OnDetach();
            f.Manager = null;
        }

        private ViewGroup Container(int id)
        {
            if (id == 0) return null;
            Android.Views.View found = parent != null ? parent.View?.FindViewById(id) : host.FindViewById(id);
            return found as ViewGroup ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + id.ToString("x") + " for fragment");
        }

        /// <summary>Brings a fragment up to the given state.</summary>
        private void MoveTo(Fragment f, Fragment.FragmentState target)
        {
            if (f.State < Fragment.FragmentState.Created && target >= Fragment.FragmentState.Created)
            {
                // Saved state is never passed: OnCreate, OnCreateView, OnViewCreated and
                // OnActivityCreated get null here. The library hands them the state saved before
                // the fragment was recreated.
                f.OnCreate(null);
                f.State = Fragment.FragmentState.Created;
            }
            if (f.State < Fragment.FragmentState.ActivityCreated && target >= Fragment.FragmentState.ActivityCreated)
            {
                ViewGroup container = Container(f.Id);
                f.View = f.OnCreateView(LayoutInflater.From(host), container, null);
                if (f.View != null)
                {
                    container?.AddView(f.View);
                    f.OnViewCreated(f.View, null);
                }
                f.OnActivityCreated(null);
                f.State = Fragment.FragmentState.ActivityCreated;
                f.ChildManagerIfAny?.Dispatch(Fragment.FragmentState.ActivityCreated);
            }
            if (f.State < Fragment.FragmentState.Started && target >= Fragment.FragmentState.Started)
            {
                f.OnStart();
                f.State = Fragment.FragmentState.Started;
                f.ChildManagerIfAny?.Dispatch(Fragment.FragmentState.Started);
            }
            if (f.State < Fragment.FragmentState.Resumed && target >= Fragment.FragmentState.Resumed && !host.IsFinishing)
            {
                f.OnResume();
                f.State = Fragment.FragmentState.Resumed;
                f.ChildManagerIfAny?.Dispatch(Fragment.FragmentState.Resumed);
            }
            if (target < f.State) MoveDown(f, target);
        }

        private void MoveDown(Fragment f, Fragment.FragmentState target)
        {
            if (f.State == Fragment.FragmentState.Resumed && target < Fragment.FragmentState.Resumed)
            {
                f.ChildManagerIfAny?.Dispatch(Fragment.FragmentState.Started);
                f.OnPause();
                f.State = Fragment.FragmentState.Started;
            }
            if (f.State == Fragment.FragmentState.Started && target < Fragment.FragmentState.Started)
            {
                f.ChildManagerIfAny?.Dispatch(Fragment.FragmentState.ActivityCreated);
                f.OnStop();
                f.State = Fragment.FragmentState.ActivityCreated;
            }
            if (f.State == Fragment.FragmentState.ActivityCreated && target < Fragment.FragmentState.ActivityCreated)
            {
                f.ChildManagerIfAny?.Dispatch(Fragment.FragmentState.Created);
                f.OnDestroyView();
                f.View?.Parent?.RemoveView(f.View);
                f.View = null;
                f.State = Fragment.FragmentState.Created;
            }
        }

        /// <summary>The host moved to a new state: every fragment follows.</summary>
        internal void Dispatch(Fragment.FragmentState state)
        {
            State = state;
            foreach (Fragment f in added.ToList()) MoveTo(f, state);
        }

        private IEnumerable<Fragment> MenuFragments => added.Where(f => f.State >= Fragment.FragmentState.Created && f.IsMenuVisible).ToList();

        internal bool DispatchCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            bool show = false;
            foreach (Fragment f in MenuFragments)
            {
                if (f.HasOptionsMenu) { f.OnCreateOptionsMenu(menu, inflater); show = true; }
                show |= f.ChildManagerIfAny?.DispatchCreateOptionsMenu(menu, inflater) ?? false;
            }
            return show;
        }

        internal bool DispatchPrepareOptionsMenu(IMenu menu)
        {
            bool show = false;
            foreach (Fragment f in MenuFragments)
            {
                if (f.HasOptionsMenu) { f.OnPrepareOptionsMenu(menu); show = true; }
                show |= f.ChildManagerIfAny?.DispatchPrepareOptionsMenu(menu) ?? false;
            }
            return show;
        }

        internal bool DispatchOptionsItemSelected(IMenuItem item) =>
            MenuFragments.Any(f => (f.HasOptionsMenu && f.OnOptionsItemSelected(item)) || (f.ChildManagerIfAny?.DispatchOptionsItemSelected(item) ?? false));
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<(char op, int containerId, Fragment fragment, string tag)> ops = new List<(char, int, Fragment, string)>();
        private bool addToBackStack, committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op('a', containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op('a', containerViewId, fragment, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Op('a', 0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op('r', containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op('r', containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op('d', fragment.Id, fragment, null);
        public FragmentTransaction AddToBackStack(string name) { addToBackStack = true; return this; }

        private FragmentTransaction Op(char op, int containerId, Fragment fragment, string tag)
        {
            ops.Add((op, containerId, fragment, tag));
            return this;
        }

        /// <summary>Runs the transaction on the UI thread's next turn (now, without a UI loop).</summary>
        public int Commit()
        {
            if (committed) throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            DeviceState.Post(() => manager.Execute(ops, addToBackStack));
            // Returns the back stack count even when AddToBackStack was not called, where the
            // library returns a negative number.
            return manager.BackStackEntryCount;
        }

        public int CommitAllowingStateLoss() => Commit();

        /// <summary>
        /// AddToBackStack is honoured here, while the library's commitNow throws
        /// IllegalStateException for a transaction added to the back stack.
        /// </summary>
        public void CommitNow()
        {
            committed = true;
            manager.Execute(ops, addToBackStack);
        }
    }

    public class FragmentActivity : Activity
    {
        private FragmentManager fragments;
        private readonly Dictionary<int, (Fragment fragment, int requestCode)> fragmentRequests = new Dictionary<int, (Fragment, int)>();
        private int nextRequest;

        public FragmentManager SupportFragmentManager => fragments ?? (fragments = new FragmentManager(this, null));

        public virtual void OnAttachFragment(Fragment fragment) { }

        internal void StartActivityFromFragment(Fragment fragment, Intent intent, int requestCode)
        {
            int key = ++nextRequest;
            fragmentRequests[key] = (fragment, requestCode);
            // Request code bits above the lower 16 are masked off silently. The library's
            // FragmentActivity throws IllegalArgumentException for such a code.
            StartActivityForResult(intent, (key << 16) | (requestCode & 0xffff));
        }

        /// <summary>A result for a request a fragment made (its code carries the request's key in the upper bits)
        /// goes to that fragment.</summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            int key = requestCode >> 16;
            if (key != 0 && fragmentRequests.TryGetValue(key, out var request))
            {
                fragmentRequests.Remove(key);
                request.fragment.OnActivityResult(request.requestCode, (int)resultCode, data);
            }
        }

        public override bool OnCreatePanelMenu(int featureId, IMenu menu) =>
            base.OnCreatePanelMenu(featureId, menu) | SupportFragmentManager.DispatchCreateOptionsMenu(menu, MenuInflater);

        protected override bool OnPrepareOptionsPanel(Android.Views.View view, IMenu menu) =>
            base.OnPrepareOptionsPanel(view, menu) | SupportFragmentManager.DispatchPrepareOptionsMenu(menu);

        public override bool OnMenuItemSelected(int featureId, IMenuItem item) =>
            base.OnMenuItemSelected(featureId, item) || SupportFragmentManager.DispatchOptionsItemSelected(item);

        internal override void PerformCreate(Bundle savedInstanceState)
        {
            base.PerformCreate(savedInstanceState);
            SupportFragmentManager.Dispatch(Fragment.FragmentState.Created);
        }

        internal override void PerformStart()
        {
            SupportFragmentManager.Dispatch(Fragment.FragmentState.ActivityCreated);
            base.PerformStart();
            SupportFragmentManager.Dispatch(Fragment.FragmentState.Started);
        }

        internal override void AfterResume()
        {
            base.AfterResume();
            SupportFragmentManager.Dispatch(Fragment.FragmentState.Resumed);
        }

        internal override void PerformPause()
        {
            SupportFragmentManager.Dispatch(Fragment.FragmentState.Started);
            base.PerformPause();
        }

        internal override void PerformStop()
        {
            SupportFragmentManager.Dispatch(Fragment.FragmentState.ActivityCreated);
            base.PerformStop();
        }

        internal override void PerformDestroy()
        {
            SupportFragmentManager.Dispatch(Fragment.FragmentState.Initial);
            base.PerformDestroy();
        }
    }

    /// <summary>A pager adapter whose pages are fragments, added to the pager through the fragment manager.</summary>
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        private readonly FragmentManager manager;
        private FragmentTransaction current;

        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }
        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) { }

        public abstract Fragment GetItem(int position);

        /// <summary>
        /// InstantiateItem asks GetItem for a new fragment each time, and destroyed pages keep no
        /// saved state. The library's adapter saves each removed fragment's state and restores it
        /// when the page returns.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            Fragment fragment = GetItem(position);
            fragment.SetMenuVisibility(false);
            (current ?? (current = manager.BeginTransaction())).Add(container.Id, fragment);
            return fragment;
        }

        /// <summary>Only the page shown adds its items to the options menu.</summary>
        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object == primary) return;
            primary?.SetMenuVisibility(false);
            primary = (Fragment)@object;
            primary.SetMenuVisibility(true);
        }

        private Fragment primary;

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            (current ?? (current = manager.BeginTransaction())).Remove((Fragment)@object);

        public override void FinishUpdate(ViewGroup container)
        {
            current?.CommitNow();
            current = null;
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public static class ActivityCompat
    {
        private static readonly HashSet<string> asked = new HashSet<string>();

        /// <summary>The device grants what the app asks for; the answer comes back on the UI thread.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            lock (DeviceState.GrantedPermissions)
                foreach (string p in permissions) { DeviceState.GrantedPermissions.Add(p); asked.Add(p); }
            var results = permissions.Select(p => Permission.Granted).ToArray();
            DeviceState.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>True when the permission was asked for before and is still not granted.</summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            lock (DeviceState.GrantedPermissions) return asked.Contains(permission) && !DeviceState.GrantedPermissions.Contains(permission);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);

        public static Permission CheckSelfPermission(Context context, string permission)
        {
            lock (DeviceState.GrantedPermissions)
                return DeviceState.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }
    }

    /// <summary>Serves the app's files as content://AUTHORITY/root/PATH URIs to other apps.</summary>
    public class FileProvider : ContentProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            lock (DeviceState.ContentProviders)
                if (!DeviceState.ContentProviders.ContainsKey(authority)) DeviceState.ContentProviders[authority] = new FileProvider();
            // Any file gets a URI under /root, with no configured paths checked. The library's
            // FileProvider throws IllegalArgumentException for a file outside its configured
            // roots.
            return new Android.Net.Uri.Builder().Scheme("content").Authority(authority).Path("/root" + file.AbsolutePath.Replace('\\', '/')).Build();
        }

        public override ParcelFileDescriptor OpenFile(Android.Net.Uri uri, string mode) =>
            ParcelFileDescriptor.Open(new Java.IO.File(uri.Path.Substring("/root".Length)), mode == "r" ? ParcelFileMode.ReadOnly : ParcelFileMode.ReadWrite);
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.SetTint(tint);
    }
}

namespace Android.Support.V4.View
{
    public static class ViewCompat
    {
        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event EventHandler DataSetChanged;

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) =>
            throw new Java.Lang.IllegalStateException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            throw new Java.Lang.IllegalStateException("Required method destroyItem was not overridden");
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();

        public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Pages from an adapter: the current page and OffscreenPageLimit pages on each side are instantiated.</summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter adapter;
        private int offscreenPageLimit = 1;
        private readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        private readonly List<IOnPageChangeListener> pageChangeListeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public interface IPageTransformer
        {
            void TransformPage(Android.Views.View page, float position);
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
            void OnPageScrollStateChanged(int state);
        }

        public IPageTransformer PageTransformer { get; private set; }
        public int CurrentItem { get; private set; }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.DataSetChanged -= OnDataSetChanged;
                    adapter.StartUpdate(this);
                    foreach (var page in pages) adapter.DestroyItem(this, page.Key, page.Value);
                    adapter.FinishUpdate(this);
                    pages.Clear();
                }
                adapter = value;
                CurrentItem = 0;
                if (adapter != null) adapter.DataSetChanged += OnDataSetChanged;
                Populate();
                // A TabLayout placed inside the pager is its decor: it follows the pager's pages.
                for (int i = 0; i < ChildCount; i++)
                    (GetChildAt(i) as Android.Support.Design.Widget.TabLayout)?.SetupWithViewPager(this);
            }
        }

        public int OffscreenPageLimit
        {
            get => offscreenPageLimit;
            set { offscreenPageLimit = Math.Max(1, value); Populate(); }
        }

        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) => PageTransformer = transformer;

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => pageChangeListeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => pageChangeListeners.Remove(listener);

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            bool changed = item != CurrentItem;
            CurrentItem = item;
            Populate();
            // Only OnPageSelected is raised, and smoothScroll is ignored. The scroll offset and
            // scroll state callbacks, which the library reports while paging, never reach these
            // listeners.
            if (changed) foreach (IOnPageChangeListener l in pageChangeListeners.ToList()) l.OnPageSelected(item);
        }

        /// <summary>The page object at a position, when it is instantiated.</summary>
        public Java.Lang.Object GetPage(int position) => pages.TryGetValue(position, out Java.Lang.Object page) ? page : null;

        private void OnDataSetChanged(object sender, EventArgs e)
        {
            if (CurrentItem >= adapter.Count) CurrentItem = Math.Max(0, adapter.Count - 1);
            Populate();
        }

        private void Populate()
        {
            if (adapter == null) return;
            int count = adapter.Count;
            adapter.StartUpdate(this);
            foreach (int position in pages.Keys.ToList())
                if (position >= count || Math.Abs(position - CurrentItem) > offscreenPageLimit)
                {
                    adapter.DestroyItem(this, position, pages[position]);
                    pages.Remove(position);
                }
            for (int position = Math.Max(0, CurrentItem - offscreenPageLimit); position <= Math.Min(count - 1, CurrentItem + offscreenPageLimit); position++)
                if (!pages.ContainsKey(position)) pages[position] = adapter.InstantiateItem(this, position);
            if (pages.TryGetValue(CurrentItem, out Java.Lang.Object primary)) adapter.SetPrimaryItem(this, CurrentItem, primary);
            adapter.FinishUpdate(this);
        }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>A layout with drawers at its edges, opened and closed by gravity.</summary>
    public class DrawerLayout : ViewGroup
    {
        private readonly List<IDrawerListener> listeners = new List<IDrawerListener>();
        private readonly HashSet<int> open = new HashSet<int>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public interface IDrawerListener
        {
            void OnDrawerClosed(Android.Views.View drawerView);
            void OnDrawerOpened(Android.Views.View drawerView);
            void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);
        public void RemoveDrawerListener(IDrawerListener listener) => listeners.Remove(listener);

        /// <summary>
        /// Start and every gravity that is not right or end map to the left edge whatever the
        /// layout direction, where the library resolves Start and End by that direction.
        /// </summary>
        private static int Edge(int gravity) => (gravity & (int)GravityFlags.End) == (int)GravityFlags.End || (gravity & 7) == (int)GravityFlags.Right ? 5 : 3;

        public bool IsDrawerOpen(int gravity) => open.Contains(Edge(gravity));

        /// <summary>
        /// No drawer view has to exist for the edge, and listeners get the layout itself with no
        /// slide or state callbacks. The library throws IllegalArgumentException when no drawer has
        /// that gravity, and it passes the drawer's own view.
        /// </summary>
        public void OpenDrawer(int gravity)
        {
            if (!open.Add(Edge(gravity))) return;
            foreach (IDrawerListener l in listeners.ToList()) l.OnDrawerOpened(this);
        }

        public void CloseDrawer(int gravity)
        {
            if (!open.Remove(Edge(gravity))) return;
            foreach (IDrawerListener l in listeners.ToList()) l.OnDrawerClosed(this);
        }

        public void CloseDrawers()
        {
            foreach (int edge in open.ToList()) CloseDrawer(edge);
        }
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        private IOnRefreshListener refreshListener;

        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public interface IOnRefreshListener
        {
            void OnRefresh();
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }
        public int[] ColorSchemeResources { get; private set; }

        public void SetColorSchemeResources(params int[] colorResIds) => ColorSchemeResources = colorResIds;
        public void SetOnRefreshListener(IOnRefreshListener listener) => refreshListener = listener;

        /// <summary>The user's pull-down: shows the spinner and tells the listener and the Refresh event.</summary>
        public void PerformRefresh()
        {
            if (!Enabled || Refreshing) return;
            Refreshing = true;
            refreshListener?.OnRefresh();
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Android.Support.V7.App
{
    public static class AppCompatDelegate
    {
        public static bool CompatVectorFromResourcesEnabled { get; set; }
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public float Elevation { get; set; }
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public bool HomeButtonEnabled { get; private set; }
        public int HomeAsUpIndicator { get; private set; }
        public bool IsShowing { get; private set; } = true;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
        public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;
        public void SetHomeAsUpIndicator(int resId) => HomeAsUpIndicator = resId;
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
    }

    public class AppCompatActivity : FragmentActivity
    {
        public ActionBar SupportActionBar { get; } = new ActionBar();

        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();
    }

    /// <summary>The drawer's toggle in the action bar: the home item opens and closes the drawer.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.drawerLayout = drawerLayout;
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;
        public bool ShowsOpen { get; private set; }

        public void SyncState() => ShowsOpen = drawerLayout.IsDrawerOpen((int)GravityFlags.Start);

        public void OnConfigurationChanged(Configuration newConfig) => SyncState();

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled) return false;
            if (drawerLayout.IsDrawerOpen((int)GravityFlags.Start)) drawerLayout.CloseDrawer((int)GravityFlags.Start);
            else drawerLayout.OpenDrawer((int)GravityFlags.Start);
            return true;
        }

        public virtual void OnDrawerOpened(Android.Views.View drawerView) => ShowsOpen = true;
        public virtual void OnDrawerClosed(Android.Views.View drawerView) => ShowsOpen = false;
        public virtual void OnDrawerSlide(Android.Views.View drawerView, float slideOffset) => ShowsOpen = slideOffset > 0.5f;
        public virtual void OnDrawerStateChanged(int newState) { }
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        public AlertDialog(Context context) : base(context) { }
        public AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        /// <summary>The framework builder, making this library's dialog.</summary>
        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }
            public Builder(Context context, int themeResId) : base(context, themeResId) { }

            protected override Android.App.AlertDialog NewDialog() => new AlertDialog(Context);
        }
    }
}

namespace Android.Support.V7.Content.Res
{
    public static class AppCompatResources
    {
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int resId) => context.Resources.GetDrawable(resId);
    }
}

namespace Android.Support.V7.Widget
{
    /// <summary>A list whose adapter creates and binds a view holder for every item (no recycling: all rows exist).</summary>
    public class RecyclerView : ViewGroup
    {
        private Adapter adapter;
        private readonly List<ViewHolder> holders = new List<ViewHolder>();
        private readonly List<ItemDecoration> decorations = new List<ItemDecoration>();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool HasFixedSize { get; set; }
        public IList<ItemDecoration> ItemDecorations => decorations.ToList();

        public abstract class Adapter : Java.Lang.Object
        {
            internal event EventHandler DataSetChanged;

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;

            public void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
            /// <summary>
            /// Each change notice recreates and rebinds all holders, where the library updates only
            /// the items named.
            /// </summary>
            public void NotifyItemChanged(int position) => NotifyDataSetChanged();
            public void NotifyItemInserted(int position) => NotifyDataSetChanged();
            public void NotifyItemRemoved(int position) => NotifyDataSetChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(Android.Views.View itemView) { ItemView = itemView; }

            public Android.Views.View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
            public int LayoutPosition => AdapterPosition;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object { }

        public class State : Java.Lang.Object
        {
            internal State(int itemCount) { ItemCount = itemCount; }
            public int ItemCount { get; }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, Android.Views.View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
        }

        public LayoutManager GetLayoutManager() => layoutManager;
        private LayoutManager layoutManager;
        /// <summary>
        /// Items are created and bound whether or not a layout manager is set, while the library
        /// lays out nothing without one.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) => layoutManager = layout;

        public Adapter GetAdapter() => adapter;

        public void SetAdapter(Adapter value)
        {
            if (adapter != null) adapter.DataSetChanged -= OnDataSetChanged;
            adapter = value;
            if (adapter != null) adapter.DataSetChanged += OnDataSetChanged;
            Bind();
        }

        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);
        public void RemoveItemDecoration(ItemDecoration decor) => decorations.Remove(decor);

        public ViewHolder FindViewHolderForAdapterPosition(int position) => holders.FirstOrDefault(h => h.AdapterPosition == position);

        public ViewHolder GetChildViewHolder(Android.Views.View child) => holders.FirstOrDefault(h => h.ItemView == child);

        private void OnDataSetChanged(object sender, EventArgs e) => Bind();

        /// <summary>Creates a holder for every item and binds it; the item views become the children.</summary>
        private void Bind()
        {
            foreach (ViewHolder old in holders) old.AdapterPosition = -1;
            holders.Clear();
            RemoveAllViews();
            if (adapter == null) return;
            int count = adapter.ItemCount;
            var state = new State(count);
            for (int i = 0; i < count; i++)
            {
                int type = adapter.GetItemViewType(i);
                ViewHolder holder = adapter.OnCreateViewHolder(this, type);
                holder.ItemViewType = type;
                holder.AdapterPosition = i;
                holders.Add(holder);
                holder.ItemView.Parent?.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
                // The offsets each decoration writes are discarded, while the library insets each
                // child by them.
                foreach (ItemDecoration d in decorations) d.GetItemOffsets(new Rect(), holder.ItemView, this, state);
                adapter.OnBindViewHolder(holder, i);
            }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int CardBackgroundColor { get; private set; }

        public void SetCardBackgroundColor(int color) => CardBackgroundColor = color;
    }

    public class AppCompatImageButton : ImageButton
    {
        public AppCompatImageButton(Context context) : base(context) { }
        public AppCompatImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>A search field: typing tells the query listener; submitting tells it too; closing tells the close listener.</summary>
    public class SearchView : LinearLayout
    {
        private IOnQueryTextListener queryListener;
        private IOnCloseListener closeListener;
        private Android.Views.View.IOnClickListener searchClickListener;
        private bool iconified = true;

        public SearchView(Context context) : base(context) { }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public interface IOnQueryTextListener
        {
            bool OnQueryTextChange(string newText);
            bool OnQueryTextSubmit(string query);
        }

        public interface IOnCloseListener
        {
            bool OnClose();
        }

        public string Query { get; private set; } = string.Empty;
        public string QueryHint { get; set; }
        public bool IconifiedByDefault { get; private set; } = true;

        public bool Iconified
        {
            get => iconified;
            set
            {
                if (value == iconified) return;
                if (value)
                {
                    if (closeListener != null && closeListener.OnClose()) return;
                    SetQuery(string.Empty, false);
                    iconified = true;
                }
                else
                {
                    iconified = false;
                    searchClickListener?.OnClick(this);
                }
            }
        }

        public void SetIconifiedByDefault(bool iconify)
        {
            IconifiedByDefault = iconify;
            iconified = iconify;
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => queryListener = listener;
        public void SetOnCloseListener(IOnCloseListener listener) => closeListener = listener;
        public void SetOnSearchClickListener(Android.Views.View.IOnClickListener listener) => searchClickListener = listener;

        public void SetQuery(string query, bool submit)
        {
            query = query ?? string.Empty;
            if (query != Query)
            {
                Query = query;
                queryListener?.OnQueryTextChange(query);
            }
            // Submits even an empty query, where the library's SearchView calls OnQueryTextSubmit
            // only for a query that is not empty.
            if (submit) queryListener?.OnQueryTextSubmit(query);
        }
    }

    /// <summary>The app-compat popup menu: the same as the platform's.</summary>
    public class PopupMenu : Android.Widget.PopupMenu
    {
        public PopupMenu(Context context, Android.Views.View anchor) : base(context, anchor) { }
        public PopupMenu(Context context, Android.Views.View anchor, int gravity) : base(context, anchor, (GravityFlags)gravity) { }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    /// <summary>Swipe and drag support for a recycler view: kept as one of its decorations.</summary>
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public RecyclerView RecyclerView { get; private set; }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            RecyclerView?.RemoveItemDecoration(this);
            RecyclerView = recyclerView;
            recyclerView?.AddItemDecoration(this);
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>Tabs; set up with a view pager, a tab per page titled by the adapter, kept in step with the pager.</summary>
    public class TabLayout : HorizontalScrollView, ViewPager.IOnPageChangeListener
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;
        public const int GravityFill = 0;
        public const int GravityCenter = 1;

        private readonly List<Tab> tabs = new List<Tab>();
        private ViewPager pager;

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class Tab : Java.Lang.Object
        {
            internal TabLayout Parent;
            public string Text { get; set; }
            public int Position { get; internal set; }
            public bool IsSelected => Parent?.SelectedTabPosition == Position;
            public void Select() => Parent?.SelectTab(this);
        }

        public int TabMode { get; set; } = ModeFixed;
        public int TabGravity { get; set; } = GravityFill;
        public int TabTextColor { get; private set; }
        public int SelectedTabTextColor { get; private set; }
        public int TabCount => tabs.Count;
        public int SelectedTabPosition { get; private set; } = -1;

        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

        public void SetTabTextColors(int normalColor, int selectedColor)
        {
            TabTextColor = normalColor;
            SelectedTabTextColor = selectedColor;
        }

        /// <summary>
        /// The tabs are built once and do not follow later adapter data changes. The library's
        /// TabLayout watches the adapter and rebuilds them.
        /// </summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            pager?.RemoveOnPageChangeListener(this);
            pager = viewPager;
            tabs.Clear();
            SelectedTabPosition = -1;
            if (pager?.Adapter == null) return;
            pager.AddOnPageChangeListener(this);
            for (int i = 0; i < pager.Adapter.Count; i++)
                tabs.Add(new Tab { Parent = this, Position = i, Text = pager.Adapter.GetPageTitle(i) });
            SelectedTabPosition = tabs.Count > 0 ? pager.CurrentItem : -1;
        }

        internal void SelectTab(Tab tab)
        {
            SelectedTabPosition = tab.Position;
            pager?.SetCurrentItem(tab.Position, true);
        }

        void ViewPager.IOnPageChangeListener.OnPageSelected(int position) => SelectedTabPosition = position;
        void ViewPager.IOnPageChangeListener.OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
        void ViewPager.IOnPageChangeListener.OnPageScrollStateChanged(int state) { }
    }

    /// <summary>A frame around an edit field that shows its hint and an error.</summary>
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Hint { get; set; }
        public bool ErrorEnabled { get; set; }

        private string error;

        /// <summary>The error shown under the field; setting one turns errors on.</summary>
        public string Error
        {
            get => error;
            set
            {
                error = value;
                if (!string.IsNullOrEmpty(value)) ErrorEnabled = true;
            }
        }
    }
}
