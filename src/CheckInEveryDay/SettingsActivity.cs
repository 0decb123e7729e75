/*
 * Shows the settings list and lets the user change the app language. The view model is given this
 * activity as context, the adapter is bound to its shared items, and settings are loaded with
 * AfterRequest as the callback. Tapping the first row opens a single-choice language dialog in
 * which langIndex tracks the radio choice. Confirming a different language restarts the activity,
 * saves the index and applies the matching locale.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Shared;
using Android.Views;
using Share;
using Java.Util;

namespace CheckInEveryDay
{
    [Activity(Theme = "@android:style/Theme.Holo.Light.NoActionBar",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SettingsActivity : BaseActivity
    {
        /// <summary>
        /// Holds the chosen language index, seeded from the stored "lang" setting so that an
        /// untouched dialog compares equal to it.
        /// </summary>
        int langIndex = 0;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (SettingsHelper.Settings["lang"] != null)
            {
                langIndex = int.Parse(SettingsHelper.Settings["lang"]);
            }
            _webView.LoadUrl("https://backend.example/analytics/settings");
            ActivityTitle = _res.GetString(Resource.String.settingsTextView);
            SetRight(MenuItemsEnumeration.Settings);
            // The progress bar is hidden at once here rather than in AfterRequest.
            _searchView.Visibility = _progressBar.Visibility = ViewStates.Gone;

            SettingsViewModel.Instance.Context = this;
            _listView.Adapter = new SettingsAdapter(SettingsViewModel.Instance.ListViewItems, this);
            SettingsViewModel.Instance.GetSettings(() => AfterRequest());

            _listView.ItemClick += (sender, e) =>
            {
                // Only the row at position 0 reacts to taps.
                switch (e.Position)
                {
                    case 0:
                        var builder = new AlertDialog.Builder(this);
                        builder.SetTitle(_res.GetString(Resource.String.language));
                        builder.SetSingleChoiceItems(Resource.Array.langauge_array, int.Parse(SettingsHelper.Settings["lang"]), ListClicked);
                        builder.SetPositiveButton(Resource.String.yes, (s, a) =>
                        {
                            // The comparison is between strings: index 2 against a stored "2"
                            // means no change, so nothing restarts.
                            if (langIndex.ToString() != SettingsHelper.Settings["lang"])
                            {
                                Finish();
                                StartActivity(Intent);
                                SettingsHelper.Settings["lang"] = langIndex.ToString();
                                this.Resources.Configuration.Locale = new Java.Util.Locale(LocalHelper.Local(SettingsHelper.Settings["lang"]));
                                this.Resources.UpdateConfiguration(this.Resources.Configuration, this.Resources.DisplayMetrics);
                            }
                        });
                        builder.Create().Show();
                        break;
                }
            };
        }

        protected void AfterRequest()
        {
            base.AfterRequest();
        }

        void ListClicked(object sender, DialogClickEventArgs args)
        {
            // Which is the index of the tapped option; it is only recorded here, and nothing is
            // saved until the positive button is pressed.
            langIndex = args.Which;
        }

        private void Reload()
        {
            SettingsViewModel.Instance.GetSettings(() => AfterRequest());
        }
    }
}
