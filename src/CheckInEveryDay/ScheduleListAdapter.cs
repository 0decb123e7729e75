/*
 * Adapts the shared schedule collection to list rows. It subscribes to the collection's change
 * event so that any add, remove or replace makes the list redraw, and it maps each Schedule to a
 * row showing venue, formatted date, interval and count.
 */
using Android.App;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Shared;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CheckInEveryDay
{
    public class ScheduleListAdapter : BaseAdapter<Schedule>
    {
        ObservableCollection<Schedule> _schedule;
        Activity _context;

        TextView _titleText;
        TextView _descriptionText;
        TextView _intervalText;
        TextView _countText;

        public ScheduleListAdapter(ObservableCollection<Schedule> schedule, Activity context)
        {
            _schedule = schedule;
            _context = context;

            _schedule.CollectionChanged += CollectionChanged;
        }

        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.NotifyDataSetChanged();
        }

        // Disposed when its activity is destroyed, it stops listening to the shared collection.
        protected override void Dispose(bool disposing)
        {
            _schedule.CollectionChanged -= CollectionChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ids are row positions, so they shift when items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _schedule.Count; }
        }

        public override Schedule this[int index]
        {
            get { return _schedule[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses the recycled row when given one and inflates the item layout only when none
            // exists.
            View view = convertView;
            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.ScheduleItem, null);
            }

            // The TextView fields are scratch slots overwritten on every call; they hold no
            // per-row state.
            _titleText = view.FindViewById<TextView>(Resource.Id.scheduleTitle);
            _descriptionText = view.FindViewById<TextView>(Resource.Id.scheduleDiscription);
            _intervalText = view.FindViewById<TextView>(Resource.Id.checkinInterval);
            _countText = view.FindViewById<TextView>(Resource.Id.checkinCount);

            _titleText.Text = _schedule[position].venue;
            // checkinDate is parsed with DateTime.Parse under the current culture and shown as a
            // long date; text it cannot parse throws FormatException.
            _descriptionText.Text = DateTime.Parse(_schedule[position].checkinDate).ToLongDateString();
            _intervalText.Text = _schedule[position].interval.ToString();
            _countText.Text = _schedule[position].count.ToString();

            return view;
        }
    }
}
