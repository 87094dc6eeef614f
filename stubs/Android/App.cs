// Stand-in for Android.App: the application, activities on one back stack (started by explicit class or by
// [IntentFilter] match, finished with results), options menus, dialogs, the manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [Flags]
    public enum MoveTaskFlags { WithHome = 1, NoUserAction = 2 }

    /// <summary>
    /// Start reads only Label from this attribute. MainLauncher, NoHistory, LaunchMode,
    /// ScreenOrientation and ConfigurationChanges have no effect in this stub, whereas Android
    /// applies them from the manifest, for example keeping a NoHistory activity off the back stack.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    public class Application : ContextWrapper
    {
        private static Application current;

        public Application() { current = this; }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : this() { }

        /// <summary>The running app: its [Application] class once the host created it.</summary>
        public static Context Context => current ?? (current = new Application());

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public virtual void OnTrimMemory(TrimMemory level) { }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    /// <summary>The app's task: brought to the front on request.</summary>
    public class ActivityManager : Java.Lang.Object
    {
        public static int FrontTaskId { get; private set; }

        /// <summary>
        /// Only records the id in FrontTaskId, and no activity is restarted or resumed. Android
        /// brings the task forward and resumes its top activity.
        /// </summary>
        public void MoveTaskToFront(int taskId, MoveTaskFlags flags) => FrontTaskId = taskId;
    }

    public class Activity : ContextWrapper
    {
        private static readonly List<Activity> stack = new List<Activity>();
        private static int taskCounter = 1;

        private Activity caller;
        private int requestCode = -1;
        private Result resultCode = Result.Canceled;
        private Intent resultData;

        public Activity() { Window = new Window(this); }

        /// <summary>The back stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Stack { get { lock (stack) return stack.ToList(); } }

        public Intent Intent { get; set; }
        public Window Window { get; }
        public IWindowManager WindowManager => Android.Views.WindowManager.Current;
        public MenuInflater MenuInflater => new MenuInflater(this);
        public Application Application => (Application)ApplicationContext;
        public int TaskId { get; private set; }
        public View CurrentFocus => Window.CurrentFocus;
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public bool IsResumed { get; private set; }
        public bool HasWindowFocus { get; private set; }

        /// <summary>The options menu as last built by InvalidateOptionsMenu; null when none is shown.</summary>
        public IMenu OptionsMenu { get; private set; }

        public string Title { get; set; }

        public void SetTitle(int titleId) => Title = GetString(titleId);

        public void SetContentView(int layoutResId) => Window.SetContentView(layoutResId);

        public void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(attrs);

        public void RunOnUiThread(Action action) => DeviceState.RunOnUiThread(action);

        // Lifecycle callbacks: the stack calls them in Android's order.
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { IsResumed = true; }
        protected virtual void OnPause() { IsResumed = false; }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { IsDestroyed = true; }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) => HasWindowFocus = hasFocus;
        public virtual void OnConfigurationChanged(Configuration newConfig) => Resources.UpdateConfiguration(newConfig, Resources.DisplayMetrics);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Here Back calls OnBackPressed on key down. Android's default only starts tracking
            // Back on key down and calls OnBackPressed on key up.
            if (keyCode != Keycode.Back) return false;
            OnBackPressed();
            return true;
        }

        /// <summary>A touch on the screen: the window's views get it first (the host taps them); here it is the activity's.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => OnTouchEvent(ev);
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        // Options menu: built from OnCreateOptionsMenu/OnPrepareOptionsMenu; a selected item goes to OnMenuItemSelected.
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        protected virtual bool OnPrepareOptionsPanel(View view, IMenu menu) => OnPrepareOptionsMenu(menu);
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnCreatePanelMenu(int featureId, IMenu menu) => OnCreateOptionsMenu(menu);
        public virtual bool OnPreparePanel(int featureId, View view, IMenu menu) => OnPrepareOptionsPanel(view, menu) && menu.HasVisibleItems;
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);

        private bool menuPending;

        /// <summary>As on Android, the menu is built anew on the next pass of the UI thread, not inside the caller.</summary>
        public void InvalidateOptionsMenu()
        {
            if (menuPending) return;
            menuPending = true;
            DeviceState.Post(() =>
            {
                menuPending = false;
                if (IsDestroyed) return;
                var menu = new Android.Views.Menu(this, item => OnMenuItemSelected(0, item));
                OptionsMenu = OnCreatePanelMenu(0, menu) && OnPreparePanel(0, null, menu) ? menu : null;
            });
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            this.resultCode = resultCode;
            resultData = data;
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Start(this, intent, requestCode);

        /// <summary>Leaves the stack: the caller gets the result (OnActivityResult) and, if it is now on top, resumes.</summary>
        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            DeviceState.Post(() => Remove(this, true));
        }

        private static void Remove(Activity activity, bool deliverResult, bool resumeNext = true)
        {
            bool wasTop;
            lock (stack)
            {
                if (!stack.Contains(activity)) return;
                wasTop = stack.Last() == activity;
                stack.Remove(activity);
            }
            activity.IsFinishing = true;
            if (activity.IsResumed) activity.PerformPause();
            if (deliverResult && activity.requestCode >= 0 && activity.caller != null && !activity.caller.IsDestroyed)
                activity.caller.OnActivityResult(activity.requestCode, activity.resultCode, activity.resultData);
            Activity top = Top;
            if (resumeNext && wasTop && top != null && !top.IsResumed) top.PerformRestart();
            activity.PerformStop();
            activity.PerformDestroy();
            // A dialog the app left open goes with its activity's window (Android logs it as a leaked window).
            lock (DeviceState.Dialogs) DeviceState.Dialogs.RemoveAll(d => d.Context == activity);
        }

        private static Activity Top { get { lock (stack) return stack.LastOrDefault(); } }

        /// <summary>Starts the activity an intent names (its class, or the [IntentFilter] that matches its action and scheme).</summary>
        internal static void Start(Context from, Intent intent, int requestCode)
        {
            // The chooser: the device has one app for each kind of share, so it goes straight to it.
            if (intent.Action == "android.intent.action.CHOOSER")
                intent = (Intent)intent.GetParcelableExtra("android.intent.extra.INTENT");
            Type type = Resolve(intent);
            Activity caller = from as Activity;
            DeviceState.Post(() =>
            {
                ActivityFlags flags = intent.Flags;
                Activity top = Top;
                if ((flags & ActivityFlags.NewTask) != 0 && (flags & ActivityFlags.ClearTask) != 0)
                {
                    taskCounter++;
                    foreach (Activity a in Stack.Reverse()) Remove(a, false);
                    top = null;
                }
                Activity existing = (flags & ActivityFlags.ClearTop) != 0 ? Stack.LastOrDefault(a => a.GetType() == type) : null;
                if (existing != null)
                {
                    foreach (Activity a in Stack.SkipWhile(a => a != existing).Skip(1).Reverse()) Remove(a, false, false);
                    if ((flags & ActivityFlags.SingleTop) != 0)
                    {
                        // The existing instance gets the intent and comes back once: restarted when it was stopped.
                        bool wasResumed = existing.IsResumed;
                        if (wasResumed) existing.PerformPause();
                        // This stub replaces Intent before calling OnNewIntent. Android keeps the
                        // original Intent until the activity calls SetIntent itself.
                        existing.Intent = intent;
                        existing.OnNewIntent(intent);
                        if (wasResumed) existing.PerformResume();
                        else existing.PerformRestart();
                        return;
                    }
                    Remove(existing, false);
                    top = Top;
                }
                else if ((flags & ActivityFlags.SingleTop) != 0 && top != null && top.GetType() == type)
                {
                    top.PerformPause();
                    top.OnNewIntent(intent);
                    top.PerformResume();
                    return;
                }
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                string label = type.GetCustomAttribute<ActivityAttribute>()?.Label;
                activity.Title = label != null && label.StartsWith("@string/") ? activity.GetString(AppResources.Id("String", label.Substring(8))) : label;
                activity.caller = caller;
                activity.requestCode = requestCode;
                activity.TaskId = taskCounter;
                if (top != null && top.IsResumed) top.PerformPause();
                lock (stack) stack.Add(activity);
                // The saved state is always null because this stub never saves or restores
                // instance state. Android passes the saved Bundle when it recreates an activity.
                activity.PerformCreate(null);
                activity.PerformStart();
                activity.OnPostCreate(null);
                if (Top == activity && !activity.IsFinishing) activity.PerformResume();
                if (top != null && !top.IsFinishing) top.PerformStop();
            });
        }

        /// <summary>
        /// The first match found across the loaded assemblies wins, and only the action and data
        /// scheme are checked. Android also matches categories, host and MIME type, and asks the
        /// user when several activities match.
        /// </summary>
        private static Type Resolve(Intent intent)
        {
            if (intent.Component?.Type != null) return intent.Component.Type;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types.Where(t => typeof(Activity).IsAssignableFrom(t)))
                    foreach (IntentFilterAttribute f in t.GetCustomAttributes<IntentFilterAttribute>())
                        if (f.Actions.Contains(intent.Action) && (f.DataScheme == null || f.DataScheme == intent.Data?.Scheme))
                            return t;
            }
            throw new ActivityNotFoundException("No Activity found to handle " + intent.Action + " " + intent.Data);
        }

        internal virtual void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        internal virtual void PerformStart() => OnStart();

        internal void PerformResume()
        {
            OnResume();
            IsResumed = true;
            AfterResume();
            InvalidateOptionsMenu();
        }

        internal virtual void AfterResume() => OnPostResume();
        protected virtual void OnPostResume() { }

        internal virtual void PerformPause()
        {
            OnPause();
            IsResumed = false;
        }

        internal virtual void PerformStop() => OnStop();
        internal virtual void PerformDestroy() => OnDestroy();

        private void PerformRestart()
        {
            OnRestart();
            PerformStart();
            PerformResume();
        }
    }

    /// <summary>A window over the activity: shown dialogs are listed in DeviceState.Dialogs.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; Window = new Window(context); }
        /// <summary>
        /// The theme id is ignored here, as in Builder's two-argument constructor; Android applies
        /// it to the dialog.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        public Context Context { get; }
        public Window Window { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public virtual void SetTitle(string title) => Title = title;
        public virtual void SetTitle(int titleId) => SetTitle(Context.Resources.GetString(titleId));
        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetContentView(int layoutResId) => Window.SetContentView(layoutResId);

        public void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            lock (DeviceState.Dialogs) DeviceState.Dialogs.Add(this);
        }

        public void Hide()
        {
            IsShowing = false;
            lock (DeviceState.Dialogs) DeviceState.Dialogs.Remove(this);
        }

        public virtual void Dismiss()
        {
            bool wasShown;
            lock (DeviceState.Dialogs) wasShown = DeviceState.Dialogs.Remove(this);
            IsShowing = false;
            if (wasShown) DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>The back key: a cancelable dialog is cancelled.</summary>
        public virtual void OnBackPressed()
        {
            if (Cancelable) Cancel();
        }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    /// <summary>What an alert dialog holds: title, message, buttons with handlers, items, custom view.</summary>
    internal class AlertParams
    {
        public string Title, Message;
        public View View;
        public bool Cancelable = true;
        public string[] Items;
        public EventHandler<DialogClickEventArgs> ItemsHandler;
        public readonly Dictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> Buttons =
            new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

        public void Apply(AlertDialog dialog)
        {
            dialog.SetTitle(Title);
            dialog.SetMessage(Message);
            if (View != null) dialog.SetView(View);
            dialog.SetCancelable(Cancelable);
            foreach (var b in Buttons) dialog.SetButton((int)b.Key, b.Value.text, b.Value.handler);
            if (Items != null) dialog.SetItems(Items, ItemsHandler);
        }
    }

    public class AlertDialog : Dialog
    {
        private readonly Dictionary<DialogButtonType, Button> buttons = new Dictionary<DialogButtonType, Button>();
        private EventHandler<DialogClickEventArgs> itemsHandler;

        public AlertDialog(Context context) : base(context) { }
        public AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public string Message { get; private set; }
        public View View { get; private set; }

        /// <summary>The list of items, when the dialog has items: tapping row N calls the items handler with N.</summary>
        public ListView ListView { get; private set; }

        public void SetMessage(string message) => Message = message;
        public void SetView(View view) => View = view;

        /// <summary>A button: tapping it calls the handler with the button's type, then dismisses the dialog.</summary>
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text, Id = whichButton };
            button.Click += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(whichButton));
                Dismiss();
            };
            buttons[(DialogButtonType)whichButton] = button;
        }

        public Button GetButton(int whichButton) => buttons.TryGetValue((DialogButtonType)whichButton, out Button b) ? b : null;

        internal void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
        {
            itemsHandler = handler;
            ListView = new ListView(Context) { Adapter = new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItem1, items) };
            ListView.ItemClick += (s, e) =>
            {
                itemsHandler?.Invoke(this, new DialogClickEventArgs(e.Position));
                Dismiss();
            };
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertParams p = new AlertParams();

            public Builder(Context context) { Context = context; }
            public Builder(Context context, int themeResId) : this(context) { }

            public Context Context { get; }

            public Builder SetTitle(string title) { p.Title = title; return this; }
            public Builder SetTitle(int titleId) => SetTitle(Context.Resources.GetString(titleId));
            public Builder SetMessage(string message) { p.Message = message; return this; }
            public Builder SetMessage(int messageId) => SetMessage(Context.Resources.GetString(messageId));
            public Builder SetView(View view) { p.View = view; return this; }
            public Builder SetView(int layoutResId) => SetView(LayoutInflater.From(Context).Inflate(layoutResId, null));
            public Builder SetCancelable(bool cancelable) { p.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, Context.Resources.GetString(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, Context.Resources.GetString(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, Context.Resources.GetString(textId), handler);
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { p.Items = items; p.ItemsHandler = handler; return this; }
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) => SetItems(Context.Resources.GetStringArray(itemsId), handler);

            private Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                p.Buttons[which] = (text, handler);
                return this;
            }

            protected virtual AlertDialog NewDialog() => new AlertDialog(Context);

            public AlertDialog Create()
            {
                AlertDialog dialog = NewDialog();
                p.Apply(dialog);
                return dialog;
            }

            public AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>
    /// Adds nothing to AlertDialog, so there is no progress indicator, style or progress value,
    /// unlike Android's ProgressDialog.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context, theme) { }
    }
}
