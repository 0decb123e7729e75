/*
 * Feeds an Android list from an observable collection of check-ins, reusing or inflating one row
 * view per position and filling it with the check-in's name and its creation time, converted from
 * Unix seconds to local time. Changes to the collection trigger the list refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.Widget;
using Shared;
using Android.App;
using Android.Views;

namespace CheckInEveryDay
{
	public class CheckinListAdapter : BaseAdapter<Checkin>
	{
		private ObservableCollection<Shared.Checkin>
			_checkins;

		private Activity _context;
		private TextView _titleText;
		private TextView _descriptionText;

		public CheckinListAdapter (ObservableCollection<Checkin> checkins, Activity context)
		{
			_checkins = checkins;
			_context = context;

			// Because the adapter listens to the collection itself, code elsewhere only has to add
			// or remove check-ins and never needs to tell the adapter.
			_checkins.CollectionChanged += CollectionChanged;
		}

		void CollectionChanged (object sender, NotifyCollectionChangedEventArgs e)
		{
			NotifyDataSetChanged ();
		}

		// Disposed when its activity is destroyed, it stops listening to the shared collection.
		protected override void Dispose (bool disposing)
		{
			_checkins.CollectionChanged -= CollectionChanged;
			base.Dispose (disposing);
		}

		public override long GetItemId (int position)
		{
			// Position doubles as the id, so an item's id shifts when an earlier item is removed.
			return position;
		}

		public override int Count { get { return _checkins.Count; } }

		public override Checkin this [int index] {
			get{ return _checkins [index]; }
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			View view = convertView; // re-use an existing view, if one is available
			if (view == null) // otherwise create a new one
				view = _context.LayoutInflater.Inflate (Resource.Layout.CheckinListItem, null);

			_titleText = view.FindViewById<TextView> (Resource.Id.titleText);
			_descriptionText = view.FindViewById<TextView> (Resource.Id.descriptionText);

			_titleText.Text = _checkins [position].name;

			// createdAt is in Unix seconds; for example, 86400 becomes 2 Jan 1970 00:00 UTC.
			DateTime dt = UnixTimeStampToDateTime (_checkins [position].createdAt);

			_descriptionText.Text = dt.ToLongDateString () + " " + dt.ToShortTimeString ();
			return view;
		}

		private static DateTime UnixTimeStampToDateTime (double unixTimeStamp)
		{
			// Unix timestamp is seconds past epoch
			DateTime dtDateTime = new DateTime (1970,1,1,0,0,0,0, System.DateTimeKind.Utc);
			// ToLocalTime shifts the UTC result into the device's time zone, so the same check-in
			// can show different times on different devices.
			dtDateTime = dtDateTime.AddSeconds (unixTimeStamp).ToLocalTime();
			return dtDateTime;
		}
	}
}
