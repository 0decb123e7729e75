// Stand-in for Mono.Android: Android.Widget.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Text { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        internal Bitmap bitmap;
        internal string source;

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetImageBitmap(Bitmap bm) => bitmap = bm;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public interface IListAdapter : IJavaObject
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// The body is empty, so attached lists are not told to refresh; on Android every view
        /// using this adapter redraws from the new data.
        /// </summary>
        public void NotifyDataSetChanged()
        {
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public class ItemClickEventArgs : EventArgs
        {
            /// <summary>
            /// Only the position is kept; parent, view and id are dropped, while Android's event
            /// args expose all four.
            /// </summary>
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class AdapterContextMenuInfo : Java.Lang.Object, IContextMenuContextMenuInfo
        {
            public AdapterContextMenuInfo(View targetView, int position, long id)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IListAdapter Adapter { get; set; }

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }
    }

    public class SearchView : LinearLayout
    {
        internal string query = "";
        internal bool focused;

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
        public event EventHandler<FocusChangeEventArgs> QueryTextFocusChange;

        public void ClearFocus()
        {
            if (focused)
            {
                Focus(false);
            }
        }

        internal void Focus(bool on)
        {
            focused = on;
            if (Context is Activity activity)
            {
                activity.focus = on ? this : null;
            }
            QueryTextFocusChange?.Invoke(this, new FocusChangeEventArgs(on));
        }

        internal void Submit(string text)
        {
            query = text;
            QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, text));
        }

        public class QueryTextSubmitEventArgs : EventArgs
        {
            public QueryTextSubmitEventArgs(bool handled, string query)
            {
                Handled = handled;
                Query = query;
            }

            public bool Handled { get; set; }
            public string Query { get; }
        }
    }

    public class NumberPicker : LinearLayout
    {
        int value;

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int MinValue { get; set; }
        public int MaxValue { get; set; }

        public int Value
        {
            get { return value; }
            set { this.value = Math.Max(MinValue, Math.Min(MaxValue, value)); }
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        readonly Context context;
        readonly string text;

        Toast(Context context, string text)
        {
            this.context = context;
            this.text = text;
        }

        /// <summary>
        /// The duration is ignored, and Show only appends the text to the phone's Toasts list
        /// instead of putting a message on screen for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text);

        public void Show() => context.phone.Toasts.Add(text);
    }
}
