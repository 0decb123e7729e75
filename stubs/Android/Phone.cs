// Stand-in for the phone: the UI loop, the activity stack, the screen it prints and the touches it reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Locations;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace StandIn
{
    public class Phone
    {
        /// <summary>
        /// The screen is a fixed 1080 pixels wide at density 3, where a device reports its own.
        /// </summary>
        internal const int ScreenWidth = 1080;
        internal const float Density = 3f;
        internal static Phone Current;

        internal readonly List<Activity> Stack = new List<Activity>();
        internal readonly List<string> Toasts = new List<string>();
        internal readonly Resources Resources;
        internal readonly LocationManager Locations;
        internal readonly string DataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("PHONE_DATA") ?? "phone-data");
        internal readonly bool Offline = Environment.GetEnvironmentVariable("PHONE_OFFLINE") == "1";
        internal ContextMenu Menu;

        readonly object gate = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<Action> requests = new List<Action>();
        readonly TextWriter output;
        int operations;
        bool busy;
        bool done;
        int exitCode;
        string lastScreen;

        Phone(Type launcher, TextWriter output)
        {
            Current = this;
            this.output = output;
            AndroidEnvironment.Reset();
            Resources = new Resources(launcher.Assembly);
            Locations = new LocationManager(this);
            Locations.SetFix(ParseFix(Environment.GetEnvironmentVariable("PHONE_FIX")));
            Application.Context = new Application();
            new Thread(Loop) { IsBackground = true }.Start();
            Request(() => Activity.Launch(this, new Intent(Application.Context, launcher)));
        }

        internal Activity Top => Stack.Count > 0 ? Stack[Stack.Count - 1] : null;

        public static int Run(Type launcherActivity, TextReader input, TextWriter output)
        {
            var phone = new Phone(launcherActivity, output);
            new Thread(() => phone.Read(input)) { IsBackground = true }.Start();
            lock (phone.gate)
            {
                while (!phone.done)
                {
                    Monitor.Wait(phone.gate);
                }
                return phone.exitCode;
            }
        }

        internal void Post(Action action)
        {
            lock (gate)
            {
                if (!done)
                {
                    queue.Enqueue(action);
                    Monitor.PulseAll(gate);
                }
            }
        }

        internal void Request(Action request)
        {
            lock (gate)
            {
                requests.Add(request);
            }
            Post(DoRequests);
        }

        void DoRequests()
        {
            while (true)
            {
                Action request;
                lock (gate)
                {
                    if (requests.Count == 0)
                    {
                        break;
                    }
                    request = requests[0];
                    requests.RemoveAt(0);
                }
                request();
            }
            // Finishing the last activity ends the whole run with exit code 0.
            if (Stack.Count == 0)
            {
                Print("*** app ended");
                Stop(0);
            }
        }

        void Stop(int code)
        {
            lock (gate)
            {
                if (!done)
                {
                    done = true;
                    exitCode = code;
                    Monitor.PulseAll(gate);
                }
            }
        }

        void Operation(int change)
        {
            lock (gate)
            {
                operations += change;
                Monitor.PulseAll(gate);
            }
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            while (true)
            {
                Action action;
                lock (gate)
                {
                    while (queue.Count == 0 && !done)
                    {
                        Monitor.Wait(gate);
                    }
                    if (done)
                    {
                        return;
                    }
                    action = queue.Dequeue();
                    busy = true;
                }
                try
                {
                    action();
                    if (!done && Idle())
                    {
                        Show();
                    }
                }
                catch (Exception e)
                {
                    Crash(e);
                }
                lock (gate)
                {
                    busy = false;
                    Monitor.PulseAll(gate);
                }
            }
        }

        bool Idle()
        {
            lock (gate)
            {
                return queue.Count == 0;
            }
        }

        void Crash(Exception e)
        {
            if (done)
            {
                return;
            }
            try
            {
                // Any exception that reaches the loop ends the app with code 1 once
                // UnhandledExceptionRaiser has run, whatever its handlers do. Exceptions the
                // handlers throw are dropped.
                AndroidEnvironment.Raise(e);
            }
            catch (Exception)
            {
            }
            Print("*** app stopped: " + e.GetType().FullName + ": " + e.Message);
            Stop(1);
        }

        void Read(TextReader input)
        {
            while (true)
            {
                // Unlike a real phone, the next input line is read only when the UI loop is idle,
                // its queue is empty and every operation counted through UiContext, such as a
                // pending async void method, has completed.
                WaitSettled();
                string line = done ? null : input.ReadLine();
                if (line == null)
                {
                    WaitSettled();
                    Stop(0);
                    return;
                }
                if (line.Trim().Length > 0)
                {
                    Post(() => Touch(line.Trim()));
                }
            }
        }

        void WaitSettled()
        {
            lock (gate)
            {
                while (!done && (busy || queue.Count > 0 || operations > 0))
                {
                    Monitor.Wait(gate);
                }
            }
        }

        void Print(string text)
        {
            output.WriteLine(text);
            output.Flush();
        }

        static Location ParseFix(string text)
        {
            var parts = (text ?? "").Split(',');
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
            {
                return new Location("gps") { Latitude = lat, Longitude = lng };
            }
            return null;
        }

        void Show()
        {
            var top = Top;
            if (top == null)
            {
                return;
            }
            var lines = new List<string> { "--- " + (top.Intent?.Action ?? top.GetType().Name) + " ---" };
            Lines(top.content, lines);
            if (top.dialogs.LastOrDefault() is AlertDialog dialog)
            {
                lines.Add("+ dialog: " + dialog.title);
                if (!string.IsNullOrEmpty(dialog.message))
                {
                    lines.Add("| " + dialog.message);
                }
                var custom = new List<string>();
                Lines(dialog.view, custom);
                lines.AddRange(custom.Select(l => "| " + l));
                for (int i = 0; dialog.items != null && i < dialog.items.Length; i++)
                {
                    lines.Add("| " + i + (i == dialog.checkedItem ? " (*) " : " ( ) ") + dialog.items[i]);
                }
                var buttons = dialog.labels.Where(l => l != null).Select(l => "[" + l + "]").ToList();
                if (buttons.Count > 0)
                {
                    lines.Add("| buttons: " + string.Join(" ", buttons));
                }
            }
            if (Menu != null)
            {
                lines.Add("+ menu: " + Menu.header);
                lines.AddRange(Menu.items.Select((item, i) => "| " + i + " " + item.title));
            }
            lines.AddRange(Toasts.Select(t => "toast: " + t));
            string screen = string.Join("\n", lines.Select(l => l.TrimEnd()));
            if (screen != lastScreen)
            {
                lastScreen = screen;
                Print(screen);
            }
        }

        void Lines(View view, List<string> lines)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (view.Id != 0 && view.Clickable)
            {
                var texts = new List<string>();
                Texts(view, texts);
                lines.Add("[" + Resources.IdName(view.Id) + "] " + string.Join(" | ", texts));
                return;
            }
            Texts(view, lines);
        }

        void Texts(View view, List<string> lines)
        {
            switch (view)
            {
                case TextView text when !string.IsNullOrEmpty(text.Text):
                    lines.Add(text.Text);
                    break;
                case ImageView image when image.bitmap != null:
                    lines.Add("(image " + image.bitmap.Width + "x" + image.bitmap.Height + ")");
                    break;
                case ImageView image when image.source != null:
                    lines.Add("(image " + image.source + ")");
                    break;
                case ProgressBar _:
                    lines.Add("(loading)");
                    break;
                case SearchView search:
                    lines.Add("(search: " + search.query + ")");
                    break;
                case WebView web when Resources.IdName(web.Id) == "webView":
                    lines.Add("(web: " + web.url + ")");
                    break;
                case NumberPicker picker:
                    lines.Add("(picker " + picker.MinValue + "-" + picker.MaxValue + ": " + picker.Value + ")");
                    break;
                case ListView list when list.Adapter != null:
                    for (int i = 0; i < list.Adapter.Count; i++)
                    {
                        var row = new List<string>();
                        Lines(list.Adapter.GetView(i, null, list), row);
                        lines.Add("#" + i + " " + string.Join(" | ", row));
                    }
                    break;
            }
            if (view is ViewGroup group)
            {
                foreach (var child in group.children)
                {
                    Lines(child, lines);
                }
            }
        }

        static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return view;
            if (view is ViewGroup group)
            {
                foreach (var child in group.children.ToList())
                {
                    foreach (var v in Visible(child))
                    {
                        yield return v;
                    }
                }
            }
        }

        void Touch(string line)
        {
            // Toasts last until the next input line here, not for a set time.
            Toasts.Clear();
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            string error = Apply(verb, arg);
            if (error != null)
            {
                Print("? " + error);
            }
        }

        string Apply(string verb, string arg)
        {
            var top = Top;
            var dialog = top.dialogs.LastOrDefault() as AlertDialog;
            bool number = int.TryParse(arg, out int n);
            switch (verb)
            {
                case "quit":
                    Stop(0);
                    return null;
                case "back":
                    return Back(top, dialog);
                case "fix":
                    var fix = ParseFix(arg);
                    if (fix == null && arg != "none")
                    {
                        return "a fix is <lat>,<lng> or none";
                    }
                    Locations.SetFix(fix);
                    return null;
                case "press":
                    return Press(dialog, arg);
                case "choose":
                    return number ? Choose(dialog, n) : "choose what?";
                case "pick":
                    var picker = Visible(dialog?.view).OfType<NumberPicker>().FirstOrDefault();
                    if (picker == null)
                    {
                        return "no number picker";
                    }
                    if (!number || n < picker.MinValue || n > picker.MaxValue)
                    {
                        return arg + " is not in " + picker.MinValue + "-" + picker.MaxValue;
                    }
                    picker.Value = n;
                    return null;
                case "tap":
                case "row":
                case "hold":
                case "search":
                case "leave":
                case "open":
                    if (Menu != null || dialog != null)
                    {
                        return (Menu != null ? "a menu" : "a dialog") + " is open";
                    }
                    return Touch(top, verb, arg, number ? n : -1);
            }
            return "unknown touch: " + verb;
        }

        string Touch(Activity top, string verb, string arg, int n)
        {
            var views = Visible(top.content).ToList();
            var list = views.OfType<ListView>().FirstOrDefault();
            var search = views.OfType<SearchView>().FirstOrDefault();
            switch (verb)
            {
                case "tap":
                    // A tap clicks the first enabled visible view with that id name, not a point
                    // on the screen.
                    var named = views.Where(v => v.Id != 0 && Resources.IdName(v.Id) == arg).ToList();
                    var view = named.FirstOrDefault(v => v.Enabled);
                    if (view == null)
                    {
                        return named.Count > 0 ? arg + " is disabled" : "no view " + arg;
                    }
                    view.PerformClick();
                    return null;
                case "row":
                case "hold":
                    if (list?.Adapter == null || n < 0 || n >= list.Adapter.Count)
                    {
                        return "no row " + arg;
                    }
                    long id = list.Adapter.GetItemId(n);
                    if (verb == "row")
                    {
                        // The row view passed is null, where Android passes the tapped row's view.
                        list.PerformItemClick(null, n, id);
                        return null;
                    }
                    // The menu info's target view is null here, where Android gives the held row's
                    // view.
                    var menu = new ContextMenu(top, new AdapterView.AdapterContextMenuInfo(null, n, id));
                    if (top.menuViews.Contains(list))
                    {
                        top.OnCreateContextMenu(menu, list, menu.info);
                    }
                    if (menu.items.Count == 0)
                    {
                        return "row " + n + " has no menu";
                    }
                    Menu = menu;
                    return null;
                case "search":
                    if (search == null || arg.Length == 0)
                    {
                        return search == null ? "no search view" : "search what?";
                    }
                    if (!search.focused)
                    {
                        search.Focus(true);
                    }
                    search.Submit(arg);
                    return null;
                case "leave":
                    if (search == null || !search.focused)
                    {
                        return "not searching";
                    }
                    search.ClearFocus();
                    return null;
                default:
                    var web = views.OfType<WebView>().FirstOrDefault(w => Resources.IdName(w.Id) == "webView");
                    if (web == null || arg.Length == 0)
                    {
                        return web == null ? "no web view" : "open what?";
                    }
                    web.LoadUrl(arg);
                    return null;
            }
        }

        string Back(Activity top, AlertDialog dialog)
        {
            if (Menu != null)
            {
                Menu = null;
            }
            else if (dialog != null)
            {
                if (!dialog.cancelable)
                {
                    return "the dialog can't be cancelled";
                }
                dialog.Dismiss();
            }
            else
            {
                // Back finishes the top activity directly, with no OnBackPressed for the app to
                // override as Android has.
                top.Finish();
            }
            return null;
        }

        string Press(AlertDialog dialog, string label)
        {
            if (dialog == null)
            {
                return "no dialog";
            }
            int i = Array.FindIndex(dialog.labels, l => string.Equals(l, label, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                return "no button " + label;
            }
            dialog.handlers[i]?.Invoke(dialog, new DialogClickEventArgs(-1 - i));
            dialog.Dismiss();
            return null;
        }

        string Choose(AlertDialog dialog, int n)
        {
            if (Menu != null)
            {
                if (n < 0 || n >= Menu.items.Count)
                {
                    return "no item " + n;
                }
                var menu = Menu;
                menu.items[n].MenuInfo = menu.info;
                menu.owner.OnContextItemSelected(menu.items[n]);
                if (Menu == menu)
                {
                    Menu = null;
                }
                return null;
            }
            if (dialog?.items == null || n < 0 || n >= dialog.items.Length)
            {
                return dialog?.items == null ? "nothing to choose" : "no item " + n;
            }
            dialog.checkedItem = n;
            dialog.itemHandler?.Invoke(dialog, new DialogClickEventArgs(n));
            return null;
        }

        class UiContext : SynchronizationContext
        {
            readonly Phone phone;

            public UiContext(Phone phone)
            {
                this.phone = phone;
            }

            public override void Post(SendOrPostCallback d, object state) => phone.Post(() => d(state));

            public override void OperationStarted() => phone.Operation(1);

            public override void OperationCompleted() => phone.Operation(-1);

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    class ContextMenu : Java.Lang.Object, IContextMenu
    {
        internal readonly Activity owner;
        internal readonly IContextMenuContextMenuInfo info;
        internal readonly List<MenuItem> items = new List<MenuItem>();
        internal string header;

        public ContextMenu(Activity owner, IContextMenuContextMenuInfo info)
        {
            this.owner = owner;
            this.info = info;
        }

        public IContextMenu SetHeaderTitle(string title)
        {
            header = title;
            return this;
        }

        /// <summary>
        /// The groupId and order are ignored, so items keep the order they were added in, where
        /// Android sorts them by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title);
            items.Add(item);
            return item;
        }
    }

    class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal readonly string title;

        public MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            this.title = title;
        }

        public int ItemId { get; }
        public IContextMenuContextMenuInfo MenuInfo { get; internal set; }
    }
}
