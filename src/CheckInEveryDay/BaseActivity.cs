/*
 * Provides the shared screen frame for the signed-in screens: it inflates one common layout,
 * applies the saved language, shows the current user, and wires the fly-out menu entries to the
 * other screens. Subclasses call OnCreate first, then SetRight to mark their own menu entry, and
 * pass AfterRequest as the callback of their first load so the menu button starts toggling the
 * menu. The menu container and its content panel are held in static fields, so
 * EnabledFlyOutContent always acts on the most recently created screen. Sign-out clears the token,
 * the user, the login hand-off counter and the web cookies before returning to MainActivity.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Core;
using Android.Views.InputMethods;
using CheckInEveryDay.Resources;
using UrlImageViewHelper;
using Android.Content.Res;
using Android.Locations;

namespace CheckInEveryDay
{
    public abstract class BaseActivity : Activity
    {
        /// <summary>
        /// Static, so every instance and the static EnabledFlyOutContent share the menu of
        /// whichever screen ran OnCreate last.
        /// </summary>
        protected static FlyOutContainer _menu;
        protected static LinearLayout _flyOutContent;

        protected ListView _listView;
        protected Android.Content.Res.Resources _res;

        protected ProgressBar _progressBar;
        protected TextView _noResults;
        protected TextView _userName;
        protected TextView _titleText;
        /// <summary>
        /// The marker image of the current screen's menu entry; SetRight sets it, and the menu
        /// handlers and SignOut hide it when leaving.
        /// </summary>
        protected ImageView _currentRight;
        protected ImageView _userLogo;
        protected SearchView _searchView;

        protected View _view;
        protected View _menuView;
        protected WebView _webView;

        protected MenuItemsEnumeration RightVisibility;

        protected string ActivityTitle
        {
            set
            {
                if (_titleText != null)
                {
                    _titleText.Text = value;
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.BaseActivity);

            // The locale comes from the "lang" setting and is pushed with UpdateConfiguration, so
            // later _res.GetString calls return text in that language.
            this.Resources.Configuration.Locale = new Java.Util.Locale(Share.LocalHelper.Local(SettingsHelper.Settings["lang"]));
            Resources.UpdateConfiguration(this.Resources.Configuration,
                                                Resources.DisplayMetrics);

            _res = this.Resources;
            _webView = FindViewById<WebView>(Resource.Id.analyticsWebView);
            _webView.Settings.JavaScriptEnabled = true;

            _noResults = FindViewById<TextView>(Resource.Id.searchNoResults);
            _progressBar = FindViewById<ProgressBar>(Resource.Id.progressBarSecondActivity);

            _userLogo = FindViewById<ImageView>(Resource.Id.userAvatar);
            _userLogo.SetUrlDrawable(UserHelper.user.getPhotoUrl());
            _userName = FindViewById<TextView>(Resource.Id.userName);
            _userName.Text = UserHelper.user.ToString();

            _listView = FindViewById<ListView>(Resource.Id.listData);

            _searchView = FindViewById<SearchView>(Resource.Id.searchView);

            _menu = FindViewById<FlyOutContainer>(Resource.Id.flyout_container);

            _titleText = FindViewById<TextView>(Resource.Id.titleText);

            _menuView = FindViewById(Resource.Id.buttonshowmenu);

            _flyOutContent = FindViewById<LinearLayout>(Resource.Id.content);

            LinearLayout venues = FindViewById<LinearLayout>(Resource.Id.venues);
            // Each menu entry reacts only while the menu is open, so taps on the hidden menu do
            // nothing; it then opens its screen and finishes this one, which keeps one menu screen
            // on the back stack.
            venues.Click += (object sender, EventArgs e) =>
            {
                if (_menu.AnimatedOpened)
                {
                    Intent intent = new Intent(this, typeof(VenueListActivity));
                    this.StartActivity(intent);
                    // Depends on SetRight having been called earlier in the subclass's OnCreate.
                    _currentRight.Visibility = ViewStates.Gone;
                    Finish();
                }
            };

            LinearLayout schedule = FindViewById<LinearLayout>(Resource.Id.schedule);
            schedule.Click += (object sender, EventArgs e) =>
            {
                if (_menu.AnimatedOpened)
                {
                    Intent intent = new Intent(this, typeof(ScheduleListActivity));
                    this.StartActivity(intent);
                    _currentRight.Visibility = ViewStates.Gone;
                    Finish();
                }
            };

            LinearLayout checkins = FindViewById<LinearLayout>(Resource.Id.history);
            checkins.Click += (object sender, EventArgs e) =>
            {
                if (_menu.AnimatedOpened)
                {
                    Intent intent = new Intent(this, typeof(CheckinListActivity));
                    this.StartActivity(intent);
                    _currentRight.Visibility = ViewStates.Gone;
                    Finish();
                }
            };

            LinearLayout settings = FindViewById<LinearLayout>(Resource.Id.settings);
            settings.Click += (object sender, EventArgs e) =>
            {
                if (_menu.AnimatedOpened)
                {
                    Intent intent = new Intent(this, typeof(SettingsActivity));
                    this.StartActivity(intent);
                    _currentRight.Visibility = ViewStates.Gone;
                    Finish();
                }
            };

            LinearLayout signOut = FindViewById<LinearLayout>(Resource.Id.signOut);
            signOut.Click += (object sender, EventArgs e) => 
            {
                if (_menu.AnimatedOpened)
                {
                    // Sign-out needs a confirmation first; SignOut runs only on the positive
                    // answer.
                    DialogHelper.YesNo(_res.GetString(Resource.String.SignOutTitle),
                        _res.GetString(Resource.String.SignOutMessage), this, SignOut);
                }
            };
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The list's adapter stops listening to its view model's shared collection.
            if (_listView.Adapter != null)
            {
                _listView.Adapter.Dispose();
            }
        }

        /// <summary>
        /// Picks the marker image that belongs to the given menu entry and shows it; a value not
        /// listed here keeps the earlier marker.
        /// </summary>
        protected void SetRight(MenuItemsEnumeration item)
        {
            switch (item)
            {
                case MenuItemsEnumeration.Checkins:
                    _currentRight = FindViewById<ImageView>(Resource.Id.historyRight);
                    break;
                case MenuItemsEnumeration.Schedule:
                    _currentRight = FindViewById<ImageView>(Resource.Id.scheduleRight);
                    break;
                case MenuItemsEnumeration.Settings:
                    _currentRight = FindViewById<ImageView>(Resource.Id.settingsRight);
                    break;
                case MenuItemsEnumeration.Venues:
                    _currentRight = FindViewById<ImageView>(Resource.Id.venuesRight);
                    break;
            }

            _currentRight.Visibility = ViewStates.Visible;
        }

        protected void AfterRequest()
        {
            // Removing before adding keeps exactly one ToggleMenu handler, however many requests
            // finish.
            _menuView.Click -= ToggleMenu;
            _menuView.Click += ToggleMenu;
        }

        void ToggleMenu(object sender, EventArgs e)
        {
            _menu.AnimatedOpened = !_menu.AnimatedOpened;
        }

        /// <summary>
        /// The steps reset every piece of login state: the saved token, the cached user, the
        /// counter that allows the next authorization code to be handed on, and the web cookies, so
        /// the next login starts fresh.
        /// </summary>
        protected void SignOut()
        {
            SettingsHelper.Settings["token"] = null;
            UserHelper.user = null;
            Intent intent = new Intent(this, typeof(MainActivity));
            this.StartActivity(intent);
            _currentRight.Visibility = ViewStates.Gone;
            LogInWebViewClient.tokensHandedOn = 0;
            LogInActivity.ClearCookie();
            this.Finish();
        }

        /// <summary>
        /// Shows the generic network error; closing the dialog finishes the screen through
        /// CloseActivity.
        /// </summary>
        protected void Crash()
        {
            DialogHelper.ErrorDialog(string.Empty,
                     _res.GetString(Resource.String.WebExceptionMessage),
                     this, CloseActivity);
        }

        protected void CloseActivity()
        {
            this.Finish();
            // Detaches Crash from the UIHelper.BadRequest event so a finished screen no longer
            // shows dialogs.
            UIHelper.BadRequest -= Crash;
        }

        protected void GoToLocationSettings()
        {
            this.StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
        }

        /// <summary>
        /// Each item in the menu panel is enabled only while the menu is open, so a closed menu
        /// takes no input.
        /// </summary>
        public static void EnabledFlyOutContent()
        {
            for (int i = 0; i < _flyOutContent.ChildCount; i++)
            {
                View v = _flyOutContent.GetChildAt(i);
                v.Enabled = _menu.AnimatedOpened;
            }
        }
    }
}
