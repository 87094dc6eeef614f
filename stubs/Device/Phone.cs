// The phone: boots the app as Android would (the [Application] class, then the launcher activity),
// takes a user's commands one at a time on the UI thread, and renders what is on screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Device
{
    public class Phone
    {
        private readonly string appDir = Path.Combine(AppContext.BaseDirectory, "app");
        private List<string> lastScreen = new List<string>();
        private int toastsSeen;

        public Phone(string dataDir)
        {
            DataDir = Path.GetFullPath(dataDir).TrimEnd(Path.DirectorySeparatorChar);
        }

        public string DataDir { get; }
        public UiLoop Loop { get; private set; }
        public List<string> Crashes { get; } = new List<string>();

        /// <summary>Creates the app's [Application], starts its launcher activity and waits for the first screen.</summary>
        public void Boot()
        {
            DeviceState.DataDir = DataDir;
            DeviceState.PackageName = (string)XDocument.Load(Path.Combine(appDir, "AndroidManifest.xml")).Root.Attribute("package");
            DeviceState.InstalledPackages[DeviceState.PackageName] = new PackageInfo(DeviceState.PackageName, "1.0", 1);
            DeviceState.AssetsDir = Path.Combine(appDir, "Assets");
            Printers.Install(DataDir);
            InventoryApp.Install();
            AppResources.Load(typeof(Presentation.Resource), Path.Combine(appDir, "Resources"));

            // The app blocks pool threads (web calls waited on inside Task.Run, polls that sleep), which a
            // phone's many cores absorb: give the pool threads at once rather than one a second.
            System.Threading.ThreadPool.SetMinThreads(32, 32);
            Loop = new UiLoop();
            Loop.Crashed += e => { lock (Crashes) Crashes.Add(e.ToString()); };
            DeviceState.UiContext = Loop;
            DeviceState.UiThread = Loop.Thread;

            Assembly app = typeof(Presentation.Resource).Assembly;
            Type application = app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            Type launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Loop.Invoke(() =>
            {
                var instance = (Application)Activator.CreateInstance(application);
                instance.OnCreate();
                instance.StartActivity(new Intent(instance, launcher).AddFlags(ActivityFlags.NewTask));
            });
            Loop.WaitIdle();
        }

        /// <summary>Runs one command, waits for the UI thread to settle and returns what changed on screen.</summary>
        public string Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return string.Empty;
            string error = null;
            if (words[0] == "wait")
                System.Threading.Thread.Sleep(int.Parse(words[1]));
            else if (words[0] != "screen")
                Loop.Invoke(() => error = Command(words));
            Loop.WaitIdle();

            List<string> screen = Screen();
            IEnumerable<string> shown = words[0] == "screen" ? screen : screen.Except(lastScreen);
            List<string> previous = lastScreen;
            lastScreen = screen;
            var output = new StringBuilder();
            if (error != null) output.AppendLine("! " + error);
            lock (Crashes)
            {
                foreach (string crash in Crashes) output.AppendLine("!! the app crashed: " + crash);
                Crashes.Clear();
            }
            lock (DeviceEvents.Lines)
            {
                foreach (string e in DeviceEvents.Lines) output.AppendLine("device: " + e);
                DeviceEvents.Lines.Clear();
            }
            foreach (string s in shown) output.AppendLine(s);
            if (words[0] != "screen")
                foreach (string s in previous.Except(screen)) output.AppendLine("- " + s.TrimStart());
            lock (DeviceState.Toasts)
            {
                foreach (Toast toast in DeviceState.Toasts.Skip(toastsSeen)) output.AppendLine("toast: " + toast.Text);
                toastsSeen = DeviceState.Toasts.Count;
            }
            return output.ToString();
        }

        /// <summary>The user leaves the app (home button): the app is told its screen is hidden.</summary>
        public void Hide()
        {
            Loop.Invoke(() => ((Application)Application.Context).OnTrimMemory(TrimMemory.UiHidden));
            Loop.WaitIdle();
        }

        public static Activity Top => Activity.Stack.LastOrDefault(a => !a.IsFinishing);

        private static Dialog TopDialog
        {
            get
            {
                Activity top = Top;
                lock (DeviceState.Dialogs)
                    return DeviceState.Dialogs.LastOrDefault(d => d.IsShowing && (d.Context == top || !(d.Context is Activity)));
            }
        }

        private string Command(string[] w)
        {
            // A user's command is a touch on the screen: the top activity sees it first, as on a phone.
            if (w[0] != "network" && w[0] != "server")
                Top?.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, 0, 0));
            string arg = w.Length > 1 ? w[1] : null;
            string rest = w.Length > 2 ? w[2] : string.Empty;
            switch (w[0])
            {
                case "type":
                    if (Find<View>(arg) is SearchView search) search.SetQuery(rest, false);
                    else { TextView field = Find<TextView>(arg); field.RequestFocus(); field.Text = rest; } // a tap focuses the field first
                    return null;
                case "click":
                    return Find<View>(arg).PerformClick() ? null : arg + " does nothing when clicked";
                case "longclick":
                    return Find<View>(arg).PerformLongClick() ? null : arg + " does nothing when long clicked";
                case "check":
                    Find<CompoundButton>(arg).Checked = rest == "on";
                    return null;
                case "select":
                    if (Find<View>(arg) is Android.Support.Design.Widget.TabLayout tabs)
                    {
                        int tab = int.TryParse(rest, out int t) ? t : Enumerable.Range(0, tabs.TabCount).First(i => tabs.GetTabAt(i).Text == rest);
                        tabs.GetTabAt(tab).Select();
                        return null;
                    }
                    if (Find<View>(arg) is Android.Support.V4.View.ViewPager pages)
                    {
                        pages.SetCurrentItem(int.Parse(rest), true);
                        return null;
                    }
                    var spinner = Find<Spinner>(arg);
                    int position = int.TryParse(rest, out int n) ? n
                        : Enumerable.Range(0, spinner.Count).First(i => Row(spinner, i) == rest);
                    spinner.SetSelection(position);
                    return null;
                case "pull":
                    Find<SwipeRefreshLayout>(arg).PerformRefresh();
                    return null;
                case "row":
                    return TapRow(Find<View>(arg), int.Parse(rest));
                case "menu":
                    return Menu(string.Join(" ", w.Skip(1)));
                case "dialog":
                    return Dialog(arg);
                case "dialogtype":
                    AllViews(DialogRoot(TopDialog)).OfType<EditText>().First().Text = string.Join(" ", w.Skip(1));
                    return null;
                case "ime":
                    if (Find<View>(arg) is SearchView query) query.SetQuery(query.Query, true);
                    else Find<TextView>(arg).OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
                    return null;
                case "back":
                    if (TopDialog != null) TopDialog.OnBackPressed();
                    else Top?.OnBackPressed();
                    return null;
                case "up":
                    Top.OnMenuItemSelected(0, new Android.Views.Menu(Top, item => false).Add(0, Android.Resource.Id.Home, 0, "up"));
                    return null;
                case "scan":
                    // The hardware scanner (DataWedge): a broadcast with the code and its label type.
                    var scanned = new Intent(Presentation.Utils.Utils.BroadcastUtils.Motorola_TC55_Scanner);
                    scanned.PutExtra("com.motorolasolutions.emdk.datawedge.data_string", arg);
                    scanned.PutExtra("com.motorolasolutions.emdk.datawedge.label_type", rest == "qr"
                        ? Presentation.Utils.Utils.MotorolaUtils.BarcodeTypeQrCode : Presentation.Utils.Utils.MotorolaUtils.BarcodeTypeEan13);
                    Top?.SendBroadcast(scanned);
                    return null;
                case "camera":
                    // What the camera reads the next time a screen opens it; "cancel": the user backs out.
                    lock (ZXing.Mobile.MobileBarcodeScanner.Camera)
                        ZXing.Mobile.MobileBarcodeScanner.Camera.Enqueue(arg == "cancel" ? null
                            : new ZXing.Result(arg, null, null, rest == "qr" ? ZXing.BarcodeFormat.QR_CODE : ZXing.BarcodeFormat.CODE_128));
                    return null;
                case "device":
                    // The Inventory app installed or not; a printer switched on or off.
                    if (arg == "inventory")
                        InventoryApp.Install(rest == "on");
                    else
                        return Printers.Switch(arg, rest == "on");
                    return null;
                case "inventory":
                    return InventoryApp.HandOver(arg, rest);
                case "sign":
                    // Two strokes of a finger on a signature pad.
                    Find<SignaturePad.SignaturePadView>(arg).LoadStrokes(new[]
                    {
                        new[] { new Android.Graphics.PointF(10, 40), new Android.Graphics.PointF(60, 10), new Android.Graphics.PointF(110, 40) },
                        new[] { new Android.Graphics.PointF(20, 50), new Android.Graphics.PointF(100, 50) }
                    });
                    return null;
                case "network":
                    DeviceState.NetworkConnected = arg == "on";
                    Top?.SendBroadcast(new Intent(Presentation.Utils.Utils.BroadcastUtils.ConnectivityChanged));
                    return null;
                case "server":
                    // The back-office server of the app's Settings stops (off) or starts (on) answering.
                    LSRetail.Omni.Infrastructure.Data.Omniservice.Base.WebService.Call<object>("Answering", new { on = arg == "on" });
                    return null;
                default:
                    return "unknown command " + w[0];
            }
        }

        private static T Find<T>(string idName) where T : View
        {
            int id = AppResources.Id("Id", idName);
            View view = (TopDialog != null ? AllViews(DialogRoot(TopDialog)).FirstOrDefault(v => v.Id == id) : null)
                        ?? AllViews(Top?.Window.DecorView).FirstOrDefault(v => v.Id == id && Visible(v));
            return view as T ?? throw new InvalidOperationException("no " + typeof(T).Name + " " + idName + " on screen");
        }

        private static string TapRow(View list, int row)
        {
            if (list is AdapterView adapterView)
                return adapterView.PerformItemClick(null, row, row) ? null : "row " + row + " does nothing";
            var recycler = (RecyclerView)list;
            View item = recycler.GetChildAt(row) ?? throw new InvalidOperationException("no row " + row);
            return item.PerformClick() || AllViews(item).Any(v => v != item && v.PerformClick()) ? null : "row " + row + " does nothing";
        }

        /// <summary>An item of the open popup menu (by id name, position or title), else of the options menu.</summary>
        private static string Menu(string item)
        {
            Android.Widget.PopupMenu popup;
            lock (DeviceState.Popups) popup = DeviceState.Popups.OfType<Android.Widget.PopupMenu>().LastOrDefault();
            if (popup != null)
            {
                var items = ((Android.Views.Menu)popup.Menu).Items.Where(i => i.IsVisible).ToList();
                IMenuItem chosen = int.TryParse(item, out int n) && n < items.Count ? items[n]
                    : items.FirstOrDefault(i => AppResources.IdName(i.ItemId) == item || i.ToString() == item);
                if (chosen != null)
                {
                    popup.Dismiss();
                    ((Android.Views.Menu)popup.Menu).PerformItemAction(chosen);
                    return null;
                }
            }
            var menu = (Android.Views.Menu)Top?.OptionsMenu;
            IMenuItem option = menu?.Items.FirstOrDefault(i => i.IsVisible && AppResources.IdName(i.ItemId) == item);
            if (option == null)
                return "no menu item " + item;
            menu.PerformItemAction(option);
            return null;
        }

        private static string Dialog(string which)
        {
            if (!(TopDialog is AlertDialog dialog))
                return "no dialog with buttons";
            if (int.TryParse(which, out int item))
                return dialog.ListView.PerformItemClick(null, item, item) ? null : "no item " + item;
            int button = which == "positive" ? -1 : which == "negative" ? -2 : -3;
            return dialog.GetButton(button)?.PerformClick() == true ? null : "no " + which + " button";
        }

        private static View DialogRoot(Dialog dialog) => (dialog as AlertDialog)?.View ?? dialog?.Window.DecorView;

        private static IEnumerable<View> AllViews(View root)
        {
            if (root == null) yield break;
            yield return root;
            if (root is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (View v in AllViews(group.GetChildAt(i)))
                        yield return v;
        }

        /// <summary>Shown: visible up to the window, and on the current page of a pager.</summary>
        private static bool Visible(View v)
        {
            for (; v != null; v = v.Parent)
            {
                if (v.Visibility != ViewStates.Visible) return false;
                if (v.Parent is Android.Support.V4.View.ViewPager pager && pager.Adapter != null && !(v is Android.Support.Design.Widget.TabLayout))
                {
                    Java.Lang.Object page = pager.GetPage(pager.CurrentItem);
                    if (page == null || !pager.Adapter.IsViewFromObject(v, page)) return false;
                }
            }
            return true;
        }

        /// <summary>The screen as lines: the top activity, its views by id, the open dialog, the menu.</summary>
        public List<string> Screen()
        {
            var lines = new List<string>();
            Loop.Invoke(() =>
            {
                Activity top = Top;
                if (top == null)
                {
                    lines.Add("(no activity: the app is closed)");
                    return;
                }
                lines.Add("== " + top.GetType().Name + (string.IsNullOrEmpty(top.Title) ? "" : " \"" + top.Title + "\""));
                Render(top.Window.DecorView, lines, "  ");
                Dialog dialog = TopDialog;
                if (dialog != null)
                {
                    lines.Add("dialog" + (dialog.Title != null ? " \"" + dialog.Title + "\"" : "") + (dialog is AlertDialog a && a.Message != null ? ": " + a.Message : ""));
                    if (dialog is AlertDialog alert)
                    {
                        foreach ((int id, string name) in new[] { (-1, "positive"), (-2, "negative"), (-3, "neutral") })
                            if (alert.GetButton(id) != null) lines.Add("  [" + name + ": " + alert.GetButton(id).Text + "]");
                        if (alert.ListView != null)
                            lines.AddRange(Rows(alert.ListView).Select((r, i) => "  item " + i + ": " + r));
                    }
                    Render(DialogRoot(dialog), lines, "  ");
                }
                if (top.OptionsMenu != null)
                    lines.Add("menu: " + string.Join(", ", ((Android.Views.Menu)top.OptionsMenu).Items.Where(i => i.IsVisible)
                        .Select(i => AppResources.IdName(i.ItemId) + " (" + i.TitleFormatted + ")" + (i.IsEnabled ? "" : " disabled"))));
                lock (DeviceState.Popups)
                    foreach (var popup in DeviceState.Popups.OfType<Android.Widget.PopupMenu>())
                        lines.Add("popup: " + string.Join(", ", ((Android.Views.Menu)popup.Menu).Items.Where(i => i.IsVisible)
                            .Select((i, n) => n + " " + (AppResources.IdName(i.ItemId) ?? "") + " (" + i.TitleFormatted + ")")));
            });
            return lines;
        }

        private static void Render(View view, List<string> lines, string indent)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            if (view is Com.Github.Amlcurran.Showcaseview.ShowcaseView hint)
                lines.Add(indent + "hint: " + hint.ContentTitle + " - " + hint.ContentText);
            string name = AppResources.IdName(view.Id);
            if (name != null)
            {
                string line = indent + name + " [" + view.GetType().Name + "]" + Describe(view);
                lines.Add(line);
                indent += "  ";
            }
            if (view is Android.Support.V4.View.ViewPager pager && pager.Adapter != null)
            {
                Java.Lang.Object page = pager.GetPage(pager.CurrentItem);
                for (int i = 0; i < pager.ChildCount; i++)
                    if (pager.GetChildAt(i) is Android.Support.Design.Widget.TabLayout || page != null && pager.Adapter.IsViewFromObject(pager.GetChildAt(i), page))
                        Render(pager.GetChildAt(i), lines, indent);
                return;
            }
            if (view is RecyclerView recycler)
            {
                for (int i = 0; i < recycler.ChildCount; i++)
                    lines.Add(indent + "row " + i + ": " + string.Join(" | ", Texts(recycler.GetChildAt(i))));
                return;
            }
            if (view is AdapterView adapterView && !(view is Spinner))
            {
                lines.AddRange(Rows(adapterView).Select((r, i) => indent + "row " + i + ": " + r));
                return;
            }
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    Render(group.GetChildAt(i), lines, indent);
        }

        private static string Describe(View view)
        {
            var s = new StringBuilder();
            if (view is Android.Support.Design.Widget.TabLayout tabs)
                s.Append(" " + string.Join(" ", Enumerable.Range(0, tabs.TabCount)
                    .Select(i => (tabs.SelectedTabPosition == i ? "[" : "") + tabs.GetTabAt(i).Text + (tabs.SelectedTabPosition == i ? "]" : ""))));
            else if (view is Spinner spinner)
                s.Append(" selected \"" + (spinner.SelectedItemPosition >= 0 ? Row(spinner, spinner.SelectedItemPosition) : "") + "\" of " + spinner.Count);
            else if (view is TextView text)
            {
                bool password = (text.InputType & Android.Text.InputTypes.TextVariationPassword) == Android.Text.InputTypes.TextVariationPassword;
                s.Append(" \"" + (password ? new string('*', (text.Text ?? "").Length) : text.Text) + "\"");
                if (!string.IsNullOrEmpty(text.Hint)) s.Append(" hint \"" + text.Hint + "\"");
            }
            else if (view is SearchView search)
                s.Append(" \"" + search.Query + "\"");
            else if (view is ImageView image && image.Drawable is Android.Graphics.Drawables.BitmapDrawable picture)
                s.Append(" picture " + picture.Bitmap.Width + "x" + picture.Bitmap.Height);
            else if (view is Android.Support.Design.Widget.TextInputLayout layout && layout.ErrorEnabled)
                s.Append(" error \"" + layout.Error + "\"");
            else if (view is SignaturePad.SignaturePadView pad)
                s.Append(pad.IsBlank ? " blank" : " " + pad.Strokes.Length + " strokes");
            if (view is CompoundButton check) s.Append(check.Checked ? " on" : " off");
            if (!view.Enabled) s.Append(" disabled");
            return s.ToString();
        }

        private static IEnumerable<string> Texts(View root) =>
            AllViews(root).Where(Visible).OfType<TextView>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t));

        private static IEnumerable<string> Rows(AdapterView list) => Enumerable.Range(0, list.Count).Select(i => Row(list, i));

        /// <summary>The texts of a list's row as its adapter draws it.</summary>
        private static string Row(AdapterView list, int position) =>
            string.Join(" | ", Texts(list is Spinner spinner ? spinner.Adapter.GetView(position, null, list) : ((ListView)list).Adapter.GetView(position, null, list)));
    }
}
