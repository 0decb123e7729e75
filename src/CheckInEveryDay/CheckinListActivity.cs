/*
 * Shows the user's check-ins in a list. The screen sets its title and menu marker, fetches
 * check-ins through the shared view model, and binds them to the list once the request returns OK.
 * AfterRequest runs as the fetch callback to hide the progress bar and toggle the empty-results
 * label.
 */
using Android.App;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Shared;
using System.Net;

namespace CheckInEveryDay
{
    [Activity(Theme = "@android:style/Theme.Holo.Light.NoActionBar",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CheckinListActivity : BaseActivity
    {
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _webView.LoadUrl("https://backend.example/analytics/checkins");
            ActivityTitle = _res.GetString(Resource.String.checkintTextView);
            SetRight(MenuItemsEnumeration.Checkins);
            _searchView.Visibility = ViewStates.Gone;

            var result = await CheckinViewModel
                .Instance
                .GetCheckins(UrlHelper.GetUrl("checkins", false),
                    () => AfterRequest());

            // Only OK and BadRequest are handled; any other status leaves the list without an
            // adapter and shows nothing extra.
            if (result == HttpStatusCode.OK)
            {
                _listView.Adapter = new CheckinListAdapter(CheckinViewModel.Instance.ListViewItems, this);
            }
            if (result == HttpStatusCode.BadRequest)
            {
                DialogHelper.ErrorDialog(string.Empty, _res.GetString(Resource.String.IncorrectRequestErrorDialogMessage), this, () => CloseActivity());
            }
        }

        protected void AfterRequest()
        {
            base.AfterRequest();
            _progressBar.Visibility = ViewStates.Gone;
            // The no-results label is visible only when the fetched list has zero items.
            _noResults.Visibility = CheckinViewModel.Instance.ListViewItems.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
