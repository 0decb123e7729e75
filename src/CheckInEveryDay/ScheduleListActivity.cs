/*
 * Lists scheduled check-ins and lets the user repeat or delete one from a long-press menu. After
 * fetching and binding the schedule, the screen registers the list for a context menu. Choosing
 * the first entry runs two chained number pickers, interval then days, and the final confirmation
 * restarts the chosen check-in by id; the second entry deletes it. Both actions refetch the
 * schedule on success, and the bound adapter redraws when the shared item collection changes.
 */
using Android.App;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Shared;
using System;
using System.Net;
using System.Net.Http;

namespace CheckInEveryDay
{
    [Activity(Theme = "@android:style/Theme.Holo.Light.NoActionBar",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ScheduleListActivity : BaseActivity
    {
        string[] _menuOptions;
        string _scheduleId;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _webView.LoadUrl("https://backend.example/analytics/schedule");
            ActivityTitle = _res.GetString(Resource.String.scheduleTextView);
            SetRight(MenuItemsEnumeration.Schedule);
            _searchView.Visibility = ViewStates.Gone;

            var result = await ScheduleViewModel
                .Instance
                .GetSchedule(UrlHelper.GetUrl("schedule", false),
                    () => AfterRequest());

            if (result == HttpStatusCode.OK)
            {
                _listView.Adapter = new ScheduleListAdapter(ScheduleViewModel.Instance.ListViewItems, this);
            }
            if (result == HttpStatusCode.BadRequest)
            {
                // A BadRequest result shows an error whose dismissal closes the screen.
                DialogHelper.ErrorDialog(string.Empty, _res.GetString(Resource.String.IncorrectRequestErrorDialogMessage), this, () => CloseActivity());
            }

            // Keeps a sorted copy of the menu strings in a field; the context menu itself reads
            // the array fresh and unsorted, so item ids follow the resource order.
            _menuOptions = Resources.GetStringArray(Resource.Array.country_arrays);
            Array.Sort(_menuOptions);
            RegisterForContextMenu(_listView);
            // The long-press hint appears only when the fetch produced at least one item.
            if (ScheduleViewModel.Instance.ListViewItems.Count > 0) Toast.MakeText(this, _res.GetString(Resource.String.longClickForOptions), ToastLength.Long).Show();
        }

        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
            // Only the list with id listData gets a menu. Its header is the venue of the pressed
            // row, and each string becomes an item whose id equals its index, which
            // OnContextItemSelected switches on.
            if (v.Id == Resource.Id.listData)
            {
                AdapterView.AdapterContextMenuInfo info = (AdapterView.AdapterContextMenuInfo)menuInfo;
                menu.SetHeaderTitle(ScheduleViewModel.Instance.ListViewItems[info.Position].venue);
                var menuItems = Resources.GetStringArray(Resource.Array.country_arrays);
                for (var i = 0; i < menuItems.Length; i++)
                    menu.Add(0, i, i, menuItems[i]);
            }
        }

        public override bool OnContextItemSelected(IMenuItem item)
        {
            AdapterView.AdapterContextMenuInfo info = (AdapterView.AdapterContextMenuInfo)item.MenuInfo;
            switch (item.ItemId)
            {
                case 0:
                    // A check-in with count 0 goes straight to the pickers; otherwise the user
                    // must confirm the repeat first.
                    if (ScheduleViewModel.Instance.ListViewItems[info.Position].count == 0)
                    {
                        SetIntervalForCurrentCheckin();
                        // Setting the id after showing the picker still works, because the id is
                        // first read only when the days picker is built, after the interval dialog
                        // is confirmed.
                        _scheduleId = ScheduleViewModel.Instance.ListViewItems[info.Position].id;
                    }
                    else
                    {
                        DialogHelper.YesNo(_res.GetString(Resource.String.repeatCheckinDialogTitle), _res.GetString(Resource.String.repeatCheckinDialogMessage), this, () =>
                        {
                            _scheduleId = ScheduleViewModel.Instance.ListViewItems[info.Position].id;
                            SetIntervalForCurrentCheckin();
                        });
                    }
                    return true;

                case 1:
                    DeleteCheckin(ScheduleViewModel.Instance.ListViewItems[info.Position].id);
                    return true;
            }
            // Item ids above 1 are consumed with no action.
            return true;
        }

        private void SetIntervalForCurrentCheckin()
        {
            // The interval defaults to 24 when unset, and the picker range is 3 to 24; confirming
            // saves "interval" and opens the days picker.
            var interval = SettingsHelper.Settings["interval"] ?? "24";
            NumberPickerDialogFragment numberPicker = new NumberPickerDialogFragment(this, 3,
                24, int.Parse(interval), "interval",
                Resource.String.checkinIntervalTextView,
                () => SetDaysForCurrentCheckin());
            numberPicker.Show(FragmentManager, "Interval");
        }

        private void SetDaysForCurrentCheckin()
        {
            // Days default to 4 in a range of 1 to 7; confirming saves "days" and calls
            // ReloadCheckin with the remembered schedule id.
            var days = SettingsHelper.Settings["days"] ?? "4";
            NumberPickerDialogFragment numberPicker = new NumberPickerDialogFragment(this, 1,
                7, int.Parse(days), "days",
                Resource.String.daysTextView,
                ReloadCheckin, _scheduleId);
            numberPicker.Show(FragmentManager, "Days");
        }

        protected void AfterRequest()
        {
            base.AfterRequest();
            _progressBar.Visibility = ViewStates.Gone;
            _noResults.Visibility = ScheduleViewModel.Instance.ListViewItems.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        public async void ReloadCheckin(string id)
        {
            var result = await ScheduleViewModel.Instance.RestartCheckin(id);
            // On OK the schedule is refetched with no callback, so the progress bar and empty
            // label stay as they are; any other status shows the check-in time error.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                await ScheduleViewModel.Instance.GetSchedule(UrlHelper.GetUrl("schedule", false), null);
            }
            else
            {
                DialogHelper.ErrorDialog(string.Empty, _res.GetString(Resource.String.checkinTimeErrorDialogMessage), this);
            }
        }

        public async void DeleteCheckin(string id)
        {
            var result = await ScheduleViewModel.Instance.DeleteCheckinFromSchedule(id);
            if (result.StatusCode == HttpStatusCode.OK)
            {
                var message = _res.GetString(Resource.String.checkInDeletedToastMessage);
                Toast.MakeText(this, message, ToastLength.Short).Show();
                // Unlike the reload path, this refetch passes AfterRequest, so the empty label
                // updates if the last item was deleted.
                await ScheduleViewModel.Instance.GetSchedule(UrlHelper.GetUrl("schedule", false), () => AfterRequest());
            }
            else
            {
                DialogHelper.ErrorDialog(string.Empty, _res.GetString(Resource.String.checkinTimeErrorDialogMessage), this);
            }
        }
    }
}
