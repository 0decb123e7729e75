// Stand-in for Mono.Android: Android.Views and Android.Views.InputMethods.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler Click;

        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Every view reports the full screen width here; Android gives the view's own laid-out
        /// width, which is 0 before layout.
        /// </summary>
        public int Width => Phone.ScreenWidth;
        /// <summary>
        /// A new token comes back on every read, even for a view that is not in any window; Android
        /// returns null for a view that is not attached.
        /// </summary>
        public IBinder WindowToken => new Binder();
        internal bool Clickable => Click != null;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public View FindViewById(int id)
        {
            if (Id == id)
            {
                return this;
            }
            if (this is ViewGroup group)
            {
                foreach (var child in group.children)
                {
                    var found = child.FindViewById(id);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public abstract class ViewGroup : View
    {
        internal readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child) => children.Add(child);
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            var view = context.Resources.Inflate(context, resource);
            if (root == null)
            {
                return view;
            }
            root.AddView(view);
            return root;
        }
    }

    public interface IContextMenuContextMenuInfo : IJavaObject
    {
    }

    public interface IContextMenu : IJavaObject
    {
        IContextMenu SetHeaderTitle(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        IContextMenuContextMenuInfo MenuInfo { get; }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        internal Display()
        {
        }

        /// <summary>
        /// Only Density is filled in; the pixel sizes and other fields keep their old values,
        /// unlike Android, which fills them all.
        /// </summary>
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.Density = Phone.Density;
    }

    class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay => new Display();
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        NotAlways = 2
    }

    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
