// Stand-in for Mono.Android: Android.Content, Android.Content.PM and Android.Content.Res (app resources read from the Resources folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Locations;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";

        internal readonly Phone phone = Phone.Current;

        public Android.Content.Res.Resources Resources => phone.Resources;

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService:
                    return new ConnectivityManager(phone.Offline);
                case LocationService:
                    return phone.Locations;
                case WindowService:
                    return new WindowManager();
                case LayoutInflaterService:
                    return new LayoutInflater(this);
                case InputMethodService:
                    return new InputMethodManager();
            }
            return null;
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode is ignored, and each call makes a new object that rereads the XML file on
            // every GetString, where Android keeps preferences in memory.
            return new SharedPreferences(Path.Combine(phone.DataFolder, "shared_prefs", name + ".xml"));
        }
    }

    public class Intent : Java.Lang.Object
    {
        internal readonly Type type;

        public Intent(Context packageContext, Type type)
        {
            this.type = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface ISharedPreferences : IJavaObject
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly object gate = new object();
        readonly string path;
        readonly List<KeyValuePair<string, string>> changes = new List<KeyValuePair<string, string>>();

        public SharedPreferences(string path)
        {
            this.path = path;
        }

        public string GetString(string key, string defValue)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out string value) ? value : defValue;
            }
        }

        public ISharedPreferencesEditor Edit() => new SharedPreferences(path);

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            changes.Add(new KeyValuePair<string, string>(key, value));
            return this;
        }

        /// <summary>
        /// This returns true or throws on a failed write, where Android's Commit returns false.
        /// </summary>
        public bool Commit()
        {
            lock (gate)
            {
                var map = Load();
                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        map.Remove(change.Key);
                    }
                    else
                    {
                        map[change.Key] = change.Value;
                    }
                }
                changes.Clear();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XElement("map", map.Select(p => new XElement("string", new XAttribute("name", p.Key), p.Value))).Save(path);
                return true;
            }
        }

        Dictionary<string, string> Load()
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return XElement.Load(path).Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    public class Resources : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Assembly app;
        readonly Type resource;
        readonly string folder;
        readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        readonly Dictionary<string, string[]> arrays = new Dictionary<string, string[]>();
        readonly Dictionary<string, XElement> layouts = new Dictionary<string, XElement>();
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        readonly Dictionary<int, string> idNames = new Dictionary<int, string>();

        internal Resources(Assembly app)
        {
            this.app = app;
            resource = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
            folder = Path.Combine(Path.GetDirectoryName(app.Location), "Resources");
            foreach (var field in resource.GetNestedType("Id").GetFields())
            {
                ids[field.Name] = (int)field.GetValue(null);
                idNames[(int)field.GetValue(null)] = field.Name;
            }
            foreach (var file in Directory.GetFiles(Path.Combine(folder, "values"), "*.xml"))
            {
                foreach (var e in XElement.Load(file).Elements())
                {
                    if (e.Name == "string")
                    {
                        strings[(string)e.Attribute("name")] = e.Value;
                    }
                    else if (e.Name == "string-array")
                    {
                        arrays[(string)e.Attribute("name")] = e.Elements("item").Select(i => i.Value).ToArray();
                    }
                }
            }
        }

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>
        /// Density is always 3 here, not the device's own.
        /// </summary>
        public DisplayMetrics DisplayMetrics => new DisplayMetrics { Density = Phone.Density };

        public string GetString(int id) => Text("@string/" + Name("String", id));

        public string[] GetStringArray(int id)
        {
            if (!arrays.TryGetValue(Name("Array", id), out string[] items))
            {
                throw new NotFoundException("String array resource ID #0x" + id.ToString("x"));
            }
            return items.Select(Text).ToArray();
        }

        /// <summary>
        /// This does nothing, and only the values folder is read, so a changed Configuration.Locale
        /// never changes the strings returned.
        /// </summary>
        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
        }

        string Name(string kind, int id)
        {
            var field = resource.GetNestedType(kind)?.GetFields().FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id);
            return field?.Name ?? throw new NotFoundException(kind + " resource ID #0x" + id.ToString("x"));
        }

        string Text(string raw)
        {
            if (raw.StartsWith("@string/"))
            {
                return strings.TryGetValue(raw.Substring(8), out string value) ? Text(value) : throw new NotFoundException(raw);
            }
            raw = raw.Trim();
            if (raw.Length > 1 && raw[0] == '"' && raw[raw.Length - 1] == '"')
            {
                raw = raw.Substring(1, raw.Length - 2);
            }
            // Only these three escapes are undone and inner whitespace is kept, a smaller set of
            // rules than Android's.
            return raw.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        internal int Id(string name)
        {
            if (!ids.TryGetValue(name, out int id))
            {
                // An id named in a layout but absent from Resource.Id gets a new number here,
                // where Android fixes all ids when building. With 40 known ids, the first new one
                // is 0x7f7f0028.
                id = 0x7f7f0000 + ids.Count;
                ids[name] = id;
                idNames[id] = name;
            }
            return id;
        }

        internal string IdName(int id) => idNames.TryGetValue(id, out string name) ? name : id.ToString();

        internal View Inflate(Context context, int id)
        {
            string name = Name("Layout", id);
            if (!layouts.TryGetValue(name, out XElement root))
            {
                root = layouts[name] = XElement.Load(Path.Combine(folder, "layout", name + ".axml"));
            }
            return Build(context, root);
        }

        View Build(Context context, XElement e)
        {
            string tag = e.Name.LocalName;
            Type type = tag.Contains('.')
                ? app.GetType(tag, false, true)
                : new[] { "Android.Widget.", "Android.Webkit.", "Android.Views." }.Select(n => typeof(View).Assembly.GetType(n + tag)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new InvalidOperationException("unknown view in a layout: " + tag);
            }
            // Views are made with a null attribute set, so a view's constructor sees none of the
            // layout's attributes. Only id, text, src and visibility are applied below.
            var view = (View)Activator.CreateInstance(type, BindingFlags.DoNotWrapExceptions, null, new object[] { context, null }, null);
            string id = (string)e.Attribute(android + "id");
            if (id != null)
            {
                view.Id = Id(id.Substring(id.IndexOf('/') + 1));
            }
            string text = (string)e.Attribute(android + "text");
            if (text != null && view is TextView textView)
            {
                textView.Text = Text(text);
            }
            string src = (string)e.Attribute(android + "src");
            if (src != null && view is ImageView image)
            {
                image.source = src.Substring(src.IndexOf('/') + 1);
            }
            switch ((string)e.Attribute(android + "visibility"))
            {
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
            }
            foreach (var child in e.Elements())
            {
                ((ViewGroup)view).AddView(Build(context, child));
            }
            return view;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
