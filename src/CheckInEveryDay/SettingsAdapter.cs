/*
 * Adapts the shared settings collection to list rows of title, description and value, redrawing
 * whenever the collection raises a change event. Because the activity binds it once, later changes
 * to that same collection appear without rebinding.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Shared;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CheckInEveryDay
{
    public class SettingsAdapter : BaseAdapter<Settings>
    {
        ObservableCollection<Settings> _settings;
        Activity _context;

        TextView _titleText;
        TextView _descriptionText;
        TextView _valueText;

        public SettingsAdapter(ObservableCollection<Settings> settings, Activity context)
        {
            _settings = settings;
            _context = context;

            _settings.CollectionChanged += CollectionChanged;
        }

        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.NotifyDataSetChanged();
        }

        // Disposed when its activity is destroyed, it stops listening to the shared collection.
        protected override void Dispose(bool disposing)
        {
            _settings.CollectionChanged -= CollectionChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row ids are positions, not setting identifiers.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _settings.Count; }
        }

        public override Settings this[int index]
        {
            get { return _settings[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses the recycled row when possible and inflates SettingsItem only when none is
            // given.
            View view = convertView;
            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.SettingsItem, null);
            }

            // The title and description use the same view ids as the schedule item layout, so
            // SettingsItem must define scheduleTitle, scheduleDiscription and settingValue for
            // these lookups to find views.
            _titleText = view.FindViewById<TextView>(Resource.Id.scheduleTitle);
            _descriptionText = view.FindViewById<TextView>(Resource.Id.scheduleDiscription);
            _valueText = view.FindViewById<TextView>(Resource.Id.settingValue);

            // Every text is written on each call, so a recycled row never keeps the previous
            // item's text.
            _titleText.Text = _settings[position].Title;
            _descriptionText.Text = _settings[position].Description;
            _valueText.Text = _settings[position].Value;

            return view;
        }
    }
}
