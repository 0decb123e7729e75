/*
 * Runs the app's start screen. It first checks the network and applies the stored language, then
 * checks the saved token with Core.NetworkHelper.GetUser and goes either to location lookup or to
 * the login screen. Once the token is accepted, LocationHelper registers this activity for
 * location updates, and a ten-second timer acts as a fallback: it reads the last known fix or
 * shows the no-location dialog. Static delegates and the LocationHelper statics carry shared
 * state, so OnCreate sets them before anything uses them. Unhandled exceptions from both the
 * managed and the Java side are passed to Core.NetworkHelper.PutException.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using System.Net.Http;
using Core;
using Android.Net;
using System.IO.IsolatedStorage;
using Android.Util;
using Java.Lang;
using Android.Locations;
using System.Net;

namespace CheckInEveryDay
{
    /// <summary>
    /// Portrait-only launcher activity. It implements ILocationListener so that
    /// LocationHelper.UpdateLocation can register it as the listener through LocationHelper.Listener.
    /// </summary>
    [Activity(Label = "Check-in Every Day", MainLauncher = true,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
    public class MainActivity : Activity, ILocationListener
    {    
        public static Action CloseActivity;
        /// <summary>
        /// OnCreate subscribes Message here, and GoToLocationSettings, Close and OnDestroy remove it again.
        /// Removing Message works because delegate equality compares both the target and the
        /// method.
        /// </summary>
        public static Action NoLocationMessage;
        /// <summary>
        /// Holds the resources used to fetch localized dialog strings. It is set before the
        /// connectivity check so that the no-internet branch can read it.
        /// </summary>
        public static Android.Content.Res.Resources _res;

        /// <summary>
        /// Becomes true once the user is sent to location settings. OnResume then restarts this
        /// activity so the whole start flow runs again with the new setting.
        /// </summary>
        bool _noLocation;
        System.Timers.Timer _timer;

        private string tag = "MainActivity";
 
        /// <summary>
        /// True only when an active network exists and reports itself connected. A null
        /// ActiveNetworkInfo, for example with no network at all, gives false.
        /// </summary>
        public bool IsInternetConnected
        {
            get
            {
                ConnectivityManager cm =
                (ConnectivityManager)GetSystemService(Context.ConnectivityService);

                NetworkInfo netInfo = cm.ActiveNetworkInfo;
                if (netInfo != null && netInfo.IsConnected)
                {
                    return true;
                }

                return false;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The timer is created on every path so that Message and OnLocationChanged can call
            // Stop even when it was never started.
            _timer = new System.Timers.Timer();
            _noLocation = false;

            // The handlers are static and removed before they are added, so however often the
            // activity is created, each exception is reported once.
            AppDomain.CurrentDomain.UnhandledException -= AppDomain_CurrentDomain_UnhandledException;
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;
            AppDomain.CurrentDomain.UnhandledException += AppDomain_CurrentDomain_UnhandledException;
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

            _res = this.Resources;

            if (IsInternetConnected)
            {
                SetContentView(Resource.Layout.Main);

                // LocationManager and Listener must be set before ChooseTheActivity runs, because
                // UpdateLocation uses both.
                LocationHelper.Context = this;

                CloseActivity += Close;
                NoLocationMessage += Message;

                LocationHelper.Listener = this;
                _res = this.Resources;


                LocationHelper.LocationManager = GetSystemService(Context.LocationService) as LocationManager;
                // This must be subscribed before the token check, because
                // UIHelper.BadRequestInvoke raises the event without a null check.
                UIHelper.BadRequest += Crash;

                //set language
                this.Resources.Configuration.Locale = new Java.Util.Locale(Share.LocalHelper.Local(SettingsHelper.Settings["lang"]));
                // The Locale line above only changes the configuration object. UpdateConfiguration
                // applies it, so later GetString calls return text in the language stored under
                // "lang".
                this.Resources.UpdateConfiguration(this.Resources.Configuration, this.Resources.DisplayMetrics);
                // This is async void, so OnCreate continues at its first await. Any exception it
                // throws reaches the unhandled-exception handlers.
                ChooseTheActivity();
            }
            else
            {
                // Close runs when OK is pressed, so the activity finishes.
                DialogHelper.ErrorDialog(string.Empty, _res.GetString(Resource.String.need_internet_connection), this, Close);
            }
        }

        /// <summary>
        /// The three-second sleep follows PutException and blocks the thread that raised the
        /// exception before the message is logged.
        /// </summary>
        static void AndroidEnvironment_UnhandledExceptionRaiser(object sender, Android.Runtime.RaiseThrowableEventArgs e)
        {
            var ex = e.Exception;

            Core.NetworkHelper.PutException(ex);
            System.Threading.Thread.Sleep(3000);
            Android.Util.Log.Info("AndroidEnvironment Exception Message", ex.Message);
        }

        static void AppDomain_CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = (System.Exception)e.ExceptionObject;
            Core.NetworkHelper.PutException(ex);
            System.Threading.Thread.Sleep(3000);
            Android.Util.Log.Info("CurrentDomain Exception", ex.Message);
            Android.Util.Log.Info("CurrentDomain Exception", ex.StackTrace);
        }

        /// <summary>
        /// Only an OK status stays on this screen and waits for a location. An empty token,
        /// Unauthorized or any other status goes on to the login screen. BadRequest raises
        /// UIHelper.BadRequest and stays here, so its dialog is seen and its OK closes the activity.
        /// </summary>
        async void ChooseTheActivity()
        {
            string token = SettingsHelper.Settings["token"];
            if (!string.IsNullOrEmpty(token))
            {
                var statusCode = await Core.NetworkHelper.GetUser(token);
                switch (statusCode)
                {
                    case System.Net.HttpStatusCode.Unauthorized:
                        // Writing null makes the getter return null, so the next start goes
                        // straight to login.
                        SettingsHelper.Settings["token"] = null;
                        break;
                    case System.Net.HttpStatusCode.BadRequest:
                        UIHelper.BadRequestInvoke();
                        return;
                    case System.Net.HttpStatusCode.OK:

                        // Elapsed fires once on a thread-pool thread after ten seconds, unless a
                        // location callback stops the timer first.
                        _timer.Interval = 10000;
                        _timer.Elapsed += _timer_Elapsed;
                        _timer.Start();

                        // Whichever comes first, a LocationManager callback or the timer, leads on
                        // to the venue list or the dialog.
                        LocationHelper.UpdateLocation();
                        return;
                }
            }

            Intent activityLogIn = new Intent(this, typeof(LogInActivity));
            StartActivity(activityLogIn);
            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (_noLocation)
            {
                Intent intent = new Intent(this, typeof(MainActivity));
                StartActivity(intent);
                Finish();
            }
        }

        /// <summary>
        /// The timer thread must not touch the UI, so Stop and Message are posted through
        /// RunOnUiThread. OnLocationChanged, by contrast, is called directly on this thread.
        /// </summary>
        void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            RunOnUiThread(_timer.Stop);

            // Provider is null here when UpdateLocation found no enabled provider.
            if (!string.IsNullOrEmpty(LocationHelper.Provider))
            {
                var location = LocationHelper.LocationManager.GetLastKnownLocation(LocationHelper.Provider);

                if (location == null)
                {
                    RunOnUiThread(Message);
                }
                else
                {
                    OnLocationChanged(location);
                }
            }
            else
            {
                RunOnUiThread(Message);
            }
        }

        /// <summary>
        /// The dialog appears only while no location string is stored. Cancel closes the activity
        /// and Settings opens the location settings.
        /// </summary>
        void Message()
        {
            _timer.Stop();
            if (string.IsNullOrEmpty(LocationHelper.LocationString))
            {
                DialogHelper.NoLocationDialog(_res.GetString(Resource.String.no_location_title), _res.GetString(Resource.String.no_location), this, Close, GoToLocationSettings);
            }
        }

        protected void GoToLocationSettings()
        {
            StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
            _noLocation = true;
            NoLocationMessage -= Message;
        }

        private void ToVenueList()
        {
            Intent activityVenueList = new Intent(this, typeof(VenueListActivity));
            StartActivity(activityVenueList);
            Finish();
        }

        void Crash()
        {
            DialogHelper.ErrorDialog(string.Empty, _res.GetString(Resource.String.server_unavailable), this, Close);
           
        }

        public Activity Get()
        {
            return this;
        }

        /// <summary>
        /// Unsubscribing from the static events stops them from calling into a finished activity.
        /// </summary>
        void Close()
        {
            Finish();
            UIHelper.BadRequest -= Crash;
            NoLocationMessage -= Message;
        }

        /// <summary>
        /// However the activity finished, it leaves the static events, so they never call into it.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            UIHelper.BadRequest -= Crash;
            CloseActivity -= Close;
            NoLocationMessage -= Message;
        }

        /// <summary>
        /// Updates are not requested again in OnResume. A restart happens only through the
        /// _noLocation path.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            // Check for Null just to be safe
            if (LocationHelper.LocationManager != null)
            {
                LocationHelper.LocationManager.RemoveUpdates(this);
            }

            Android.Util.Log.Debug(tag, "Location updates paused because application is entering the background");
        }

        protected override void OnStop()
        {
            base.OnStop();

            Android.Util.Log.Debug(tag, "OnStop called");
        }

        /// <summary>
        /// Example: latitude 50.45 and longitude 30.52 become "50.45,30.52". The activity then
        /// opens the venue list and finishes.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            _timer.Stop();
            Android.Util.Log.Debug(tag, "Location changed");
            LocationHelper.LocationString = string.Format("{0},{1}", location.Latitude.ToGBString(), location.Longitude.ToGBString());
            ToVenueList();
        }

        public void OnProviderDisabled(string provider)
        {
            Android.Util.Log.Debug(tag, provider + " disabled by user");
        }

        public void OnProviderEnabled(string provider)
        {
            Android.Util.Log.Debug(tag, provider + " enabled by user");
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            Android.Util.Log.Debug(tag, provider + " availability has changed to " + status.ToString());
        }
    }

    static class DensityExtensions
    {
        /// <summary>
        /// One shared instance is refilled by GetMetrics on each call.
        /// </summary>
        static readonly DisplayMetrics displayMetrics = new DisplayMetrics();

        public static int ToPixels(this Context ctx, int dp)
        {
            var wm = ctx.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            wm.DefaultDisplay.GetMetrics(displayMetrics);
            float density = displayMetrics.Density;
            // The 0.5 rounds to the nearest pixel before the cast truncates. For example, dp 3 at
            // density 1.5 gives 4.5 + 0.5 = 5.
            return (int)((dp * density) + 0.5f);
        }
    }

    /// <summary>
    /// Static state shared by MainActivity and the screens it opens. LocationString holds the last
    /// fix as "lat,long".
    /// </summary>
    public static class LocationHelper
    {
        public static LocationManager LocationManager;
        public static string Provider;
        private static string _locationString;

        public static string LocationString
        {
            get { return _locationString; }
            set 
            {
                _locationString = value;
            } 
        }

        public static ILocationListener Listener;
        public static Context Context;

        /// <summary>
        /// Picks the best enabled provider for fine accuracy at medium power. If that provider has
        /// no last known fix, it scans the enabled providers and switches to the first one that has
        /// a fix. It then requests updates at most every 2000 ms or 1 metre. The returned
        /// LocationString is whatever was stored before, because this method never sets it.
        /// </summary>
        public static string UpdateLocation()
        {
            Criteria criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Fine,
                PowerRequirement = Power.Medium
            };

            Provider = LocationManager.GetBestProvider(criteriaForLocationService, true);

            if (Provider != null)
            {
                var location = LocationManager.GetLastKnownLocation(Provider);
                if (location == null)
                {
                    var providers = LocationManager.GetProviders(true);
                    if (providers != null)
                    {
                        foreach (var p in providers)
                        {
                            location = LocationManager.GetLastKnownLocation(p);
                            if (location != null)
                            {
                                Provider = p;
                                break;
                            }
                        }
                    }
                }
            }

            if (Provider != null)
            {
                LocationManager.RequestLocationUpdates(Provider, 2000, 1, Listener);
            }

            return LocationString;
        }
    }

    public static class UIHelper
    {
        public static event Action BadRequest;

        /// <summary>
        /// This needs at least one subscriber, since the event field is invoked directly.
        /// </summary>
        public static void BadRequestInvoke()
        {
            BadRequest();
        }
    }

    public static class DialogHelper
    {
        static EventHandler<DialogClickEventArgs> ok;
        static EventHandler<DialogClickEventArgs> cancel;

        #region YesNo
        public static void YesNo(string title, string message, Context context)
        {
            YesNo(title, message, context, null);
        }

        /// <summary>
        /// A null yes action is allowed. No only dismisses the dialog.
        /// </summary>
        public static void YesNo(string title, string message, Context context, Action yes)
        {
            var dialog = new AlertDialog.Builder(context);
            dialog.SetMessage(message);
            dialog.SetTitle(title);

            dialog.SetPositiveButton(Resource.String.yes, delegate { if (yes != null) { yes(); } });
            dialog.SetNegativeButton(Resource.String.no, delegate { });
            dialog.Show();
        }

        /// <summary>
        /// Passes index to the yes callback, so one handler can serve several items.
        /// </summary>
        public static void YesNo(string title, string message, Context context, Action<string> yes, string index)
        {
            var dialog = new AlertDialog.Builder(context);
            dialog.SetMessage(message);
            dialog.SetTitle(title);

            dialog.SetPositiveButton(Resource.String.yes, delegate { if (yes != null) { yes(index); } });
            dialog.SetNegativeButton(Resource.String.no, delegate { });
            dialog.Show();
        }
        #endregion

        public static void ErrorDialog(string title, string message, Context context)
        {
            ErrorDialog(title, message, context, null);
        }

        /// <summary>
        /// The dialog cannot be cancelled, so Back does not dismiss it. Only OK closes it, and that
        /// runs ok when one is given.
        /// </summary>
        public static void ErrorDialog(string title, string message, Context context, Action ok)
        {
            var dialog = new AlertDialog.Builder(context);
            dialog.SetMessage(message);
            dialog.SetTitle(title); 
            dialog.SetCancelable(false);
            dialog.SetPositiveButton(Resource.String.dialog_ok, delegate { if (ok != null) { ok(); } });

            dialog.Show();
        }

        /// <summary>
        /// The dialog cannot be cancelled. The negative button runs cancel and the Settings button
        /// runs ok.
        /// </summary>
        public static void NoLocationDialog(string title, string message, Context context, Action cancel, Action ok)
        {
            var dialog = new AlertDialog.Builder(context);
            dialog.SetMessage(message);
            dialog.SetTitle(title);
            dialog.SetCancelable(false);
            dialog.SetNegativeButton(Resource.String.dialog_cancel, delegate { if (cancel != null) { cancel(); } });
            dialog.SetPositiveButton(Resource.String.settings, delegate { if (ok != null) { ok(); } });

            dialog.Show();
        }
    }

    /// <summary>
    /// A lazily created singleton. Each indexer access opens the "Check-InEveryday" private
    /// preferences, and a missing key returns null.
    /// </summary>
    public class SettingsHelper
    {
        public const string USER_ID = "userId";

        private static SettingsHelper userSettings;

        private SettingsHelper()
        {
        }

        public static SettingsHelper Settings
        {
            get
            {
                if (userSettings == null)
                {
                    userSettings = new SettingsHelper();
                }
                return userSettings;
            }
        }

        public string this[string key]
        {
            get
            {
                ISharedPreferences preferences = Application.Context.GetSharedPreferences("Check-InEveryday", FileCreationMode.Private);
                return preferences.GetString(key, null);
            }
            set
            {
                ISharedPreferences preferences = Application.Context.GetSharedPreferences("Check-InEveryday", FileCreationMode.Private);
                ISharedPreferencesEditor editor = preferences.Edit();
                editor.PutString(key, value);
                // Commit writes synchronously, so the new value is on disk before the setter
                // returns.
                editor.Commit();
            }
        }
    }

    public static class Extensions
    {
        public static string ToGBString(this double value)
        {
            // en-GB uses a period as the decimal separator, so the comma in LocationString only
            // ever separates latitude from longitude, whatever the device culture.
            return value.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-GB"));
        }
    }
}
