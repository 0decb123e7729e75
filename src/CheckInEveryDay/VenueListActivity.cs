/*
 * Lists venues from the shared VenueViewModel and lets the user search them or schedule check-ins
 * at one. Tapping a venue starts a chain of dialogs: a yes/no confirmation, an interval picker,
 * then a days picker that passes the saved list position on to PostCheckin. PostCheckin posts the
 * venue's id, name and coordinates and opens the schedule screen on success. Search toggles the
 * title bar through focus changes, and the full list is loaded again after a search is closed.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Core;
using System.Net;
using System.Net.Http;
using Android.Views.InputMethods;
using Shared;
using Android.Views;

namespace CheckInEveryDay
{
    [Activity(Theme = "@android:style/Theme.Holo.Light.NoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class VenueListActivity : BaseActivity
    {
        private bool _search;
        private string _venuePosition;

        protected async override void OnCreate(Bundle bundle) 
        {
            base.OnCreate(bundle);
            _webView.LoadUrl("https://backend.example/analytics/venues");
            ActivityTitle = _res.GetString(Resource.String.VenuesTitle);
            SetRight(MenuItemsEnumeration.Venues);
            // AfterRequest here binds to this class's version, so the menu button, the progress
            // bar and the no-results label are all updated when loading ends.
            HttpStatusCode status = await VenueViewModel.Instance.GetVenues(UrlHelper.GetUrl("venues", true), AfterRequest);

            switch(status)
            {
                case HttpStatusCode.OK:
                    // Only an OK status sets the adapter; BadRequest shows the error and closes
                    // the screen, and any other status leaves the list empty.
                    _listView.Adapter = new VenueListAdapter(VenueViewModel.Instance.ListViewItems, this);
                    break;
                case HttpStatusCode.BadRequest:
                    DialogHelper.ErrorDialog(string.Empty,
                    _res.GetString(Resource.String.WebExceptionMessage),
                    this, CloseActivity);
                    break;
            }

            _listView.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) => 
            {
                DialogHelper.YesNo(VenueViewModel.Instance.ListViewItems[e.Position].name,
                    _res.GetString(Resource.String.StartCheckInsMessage), this, () =>
                    {
                        // Stored as a string because the days picker hands it back to PostCheckin
                        // in that form.
                        _venuePosition = e.Position.ToString();
                        SetIntervalForCurrentCheckin();
                    });
            };

            _searchView.QueryTextSubmit += async (object s, SearchView.QueryTextSubmitEventArgs e) =>
            {
                // Empty queries are ignored; after a search, _search marks that the list holds
                // search results and not the full list.
                if (!string.IsNullOrEmpty(e.Query))
                {
                    await VenueViewModel.Instance.GetVenues(UrlHelper.GetUrl("venues", e.Query), AfterRequest);
                    e.Handled = true;
                    _search = true;

                    InputMethodManager inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                    inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
            };

            // Runs both when the search box gains and when it loses focus; the branch is chosen by
            // the title's visibility, not by the focus state.
            _searchView.QueryTextFocusChange += async (object s, View.FocusChangeEventArgs e) => 
            {
                _progressBar.Visibility = ViewStates.Visible;
                int flyOutWidth = _flyOutContent.Width;

                bool wide = true;

                // Panel widths under 720 pixels count as narrow; on a 600-pixel panel the menu
                // button is hidden as well while searching.
                if (flyOutWidth < 720)
                {
                    wide = false;
                }

                switch (_titleText.Visibility)
                {
                    case ViewStates.Visible:
                        if (!wide)
                        {
                            _menuView.Visibility = ViewStates.Gone;
                        }
                        _titleText.Visibility = ViewStates.Gone;
                        break;
                    case ViewStates.Gone:
                        _searchView.ClearFocus();
                        _titleText.Visibility = ViewStates.Visible;
                        if (!wide)
                        {
                            _menuView.Visibility = ViewStates.Visible;
                        }

                        // Closing the search after results were shown reloads the full venue list
                        // and resets the flag.
                        if (_search)
                        {
                            if (_noResults.Visibility != ViewStates.Gone)
                            {
                                _noResults.Visibility = ViewStates.Gone;
                            }

                            _progressBar.Visibility = ViewStates.Visible;
                            _search = false;
                            await VenueViewModel.Instance.GetVenues(UrlHelper.GetUrl("venues", true), AfterRequest);
                        }
                        break;
                }
            };
        }

        /// <summary>
        /// Hides the base method instead of overriding it; it keeps the base menu wiring, then
        /// hides the progress bar and shows the no-results label when the list is empty.
        /// </summary>
        protected void AfterRequest()
        {
            base.AfterRequest();

            _progressBar.Visibility = ViewStates.Gone;

            _noResults.Visibility = VenueViewModel.Instance.ListViewItems.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        private void SetIntervalForCurrentCheckin()
        {
            // Without a saved value the interval picker starts at 24, within its range of 3 to 24;
            // choosing a value opens the days picker.
            string selectedInterval = SettingsHelper.Settings["interval"] ?? "24";

            NumberPickerDialogFragment interval = new NumberPickerDialogFragment(this, 3, 24, int.Parse(selectedInterval),
                "interval", Resource.String.ScheduleIntervalMessage, SetDaysForCurrentCheckin);

            interval.Show(this.FragmentManager, "Interval");
        }

        private void SetDaysForCurrentCheckin()
        {
            // Without a saved value the days picker starts at 4, within 1 to 7, and passes the
            // stored position on to PostCheckin.
            string selectedDay = SettingsHelper.Settings["days"] ?? "4";

            NumberPickerDialogFragment day = new NumberPickerDialogFragment(this, 1, 7,
                        int.Parse(selectedDay), "days", Resource.String.ScheduleDaysMessage, PostCheckin, _venuePosition);

            day.Show(this.FragmentManager, "Days");
        }

        /// <summary>
        /// The position indexes ListViewItems, and coordinates are sent as "lat,lng", e.g.
        /// "52.1,4.3". On success this screen stays on the back stack beneath the schedule; on
        /// failure only an error dialog is shown, with no close callback.
        /// </summary>
        public async void PostCheckin(string position)
        {
            int index = int.Parse(position);

            HttpResponseMessage response = await VenueViewModel.Instance.AddVenueToSchedule(VenueViewModel.Instance.ListViewItems[index].id,
                VenueViewModel.Instance.ListViewItems[index].name,
                string.Format("{0},{1}", VenueViewModel.Instance.ListViewItems[index].location.lat, VenueViewModel.Instance.ListViewItems[index].location.lng));

            if (response.StatusCode == HttpStatusCode.OK)
            {
                Intent toSchedule = new Intent(this, typeof(ScheduleListActivity));
                this.StartActivity(toSchedule);
            }
            else
            {
                DialogHelper.ErrorDialog(string.Empty, _res.GetString(Resource.String.ScheduleFailMessage), this);
            }
        }
    }
}
