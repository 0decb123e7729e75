/*
 * Feeds the venue list from the shared collection of venues, one row a venue with its name and
 * address. Changes to the collection trigger the list refresh.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.App;
using Android.Views;
using Android.Widget;
using Shared;

namespace CheckInEveryDay
{
    public class VenueListAdapter : BaseAdapter<Venue>
    {
        ObservableCollection<Venue> _venues;
        Activity _context;

        public VenueListAdapter(ObservableCollection<Venue> venues, Activity context)
        {
            _venues = venues;
            _context = context;

            _venues.CollectionChanged += CollectionChanged;
        }

        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.NotifyDataSetChanged();
        }

        // Disposed when its activity is destroyed, it stops listening to the shared collection.
        protected override void Dispose(bool disposing)
        {
            _venues.CollectionChanged -= CollectionChanged;
            base.Dispose(disposing);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return _venues.Count; }
        }

        public override Venue this[int index]
        {
            get { return _venues[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.VenueListItem, null);
            }

            view.FindViewById<TextView>(Resource.Id.titleText).Text = _venues[position].name;
            view.FindViewById<TextView>(Resource.Id.descriptionText).Text = _venues[position].address;

            return view;
        }
    }
}
