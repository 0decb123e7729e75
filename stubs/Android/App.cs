// Stand-in for Mono.Android: Android.App (activities, their lifecycle on the phone, dialogs).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        internal View content;
        internal View focus;
        internal readonly List<Dialog> dialogs = new List<Dialog>();
        internal readonly List<View> menuViews = new List<View>();

        public Intent Intent { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public FragmentManager FragmentManager => new FragmentManager();
        /// <summary>
        /// With nothing focused this gives the content view, where Android gives null.
        /// </summary>
        public View CurrentFocus => focus ?? content;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
        }

        public virtual bool OnContextItemSelected(IMenuItem item) => false;

        public void SetContentView(int layoutResID) => content = LayoutInflater.Inflate(layoutResID, null);

        public View FindViewById(int id) => content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RegisterForContextMenu(View view) => menuViews.Add(view);

        /// <summary>
        /// This always queues the action, even when called on the UI thread, where Android runs it
        /// at once.
        /// </summary>
        public void RunOnUiThread(Action action) => phone.Post(action);

        public void StartActivity(Intent intent) => phone.Request(() => Launch(phone, intent));

        public void Finish() => phone.Request(() => Close(phone, this));

        internal static void Launch(Phone phone, Intent intent)
        {
            var below = phone.Top;
            // An intent with an action opens a bare Activity here, where Android would hand the
            // action to another app.
            var activity = intent.Action != null ? new Activity() : (Activity)Activator.CreateInstance(intent.type);
            below?.OnPause();
            phone.Stack.Add(activity);
            activity.Intent = intent;
            activity.OnCreate(null);
            activity.OnResume();
            below?.OnStop();
        }

        static void Close(Phone phone, Activity activity)
        {
            bool top = phone.Top == activity;
            if (!phone.Stack.Remove(activity))
            {
                return;
            }
            if (phone.Menu?.owner == activity)
            {
                phone.Menu = null;
            }
            if (top)
            {
                activity.OnPause();
                phone.Top?.OnResume();
                activity.OnStop();
            }
            activity.OnDestroy();
        }
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly Activity owner;
        internal bool cancelable = true;

        public Dialog(Context context)
        {
            owner = (Activity)context;
        }

        public void Show()
        {
            if (!owner.dialogs.Contains(this))
            {
                owner.dialogs.Add(this);
            }
        }

        public void Dismiss() => owner.dialogs.Remove(this);
    }

    public class AlertDialog : Dialog
    {
        internal string title;
        internal string message;
        internal View view;
        internal string[] items;
        internal int checkedItem;
        internal EventHandler<DialogClickEventArgs> itemHandler;
        internal readonly string[] labels = new string[2];
        internal readonly EventHandler<DialogClickEventArgs>[] handlers = new EventHandler<DialogClickEventArgs>[2];

        internal AlertDialog(Context context) : base(context)
        {
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                this.context = context;
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.title = title;
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(context.Resources.GetString(titleId));

            public Builder SetMessage(string message)
            {
                dialog.message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                dialog.cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetButton(0, textId, handler);

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetButton(1, textId, handler);

            Builder SetButton(int index, int textId, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.labels[index] = context.Resources.GetString(textId);
                dialog.handlers[index] = handler;
                return this;
            }

            public Builder SetSingleChoiceItems(int itemsId, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.items = context.Resources.GetStringArray(itemsId);
                dialog.checkedItem = checkedItem;
                dialog.itemHandler = handler;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.view = view;
                return this;
            }

            /// <summary>
            /// This returns the builder's one dialog on every call, where Android builds a new
            /// dialog on each Create.
            /// </summary>
            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager()
        {
        }
    }

    public class DialogFragment : Java.Lang.Object
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => null;

        /// <summary>
        /// The dialog shows at once and the manager and tag are ignored, where Android commits a
        /// fragment transaction. The default OnCreateDialog gives null here, not Android's plain
        /// Dialog, so without an override this throws NullReferenceException.
        /// </summary>
        public void Show(FragmentManager manager, string tag) => OnCreateDialog(null).Show();
    }
}
