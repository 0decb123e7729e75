/*
 * Runs the OAuth login inside a WebView and turns the authorization code into a signed-in session.
 * LogInWebViewClient watches each page load, cuts the code out of the redirect URL and calls back
 * through the static _receivedToken delegate, which OnCreate points at ToActivity. ToActivity
 * saves the code as the token, asks the backend for the user, and then either opens MainActivity,
 * drops the token, raises the bad-request event or shows an error dialog, depending on the status.
 * A static counter lets only one code be handed on for each visit to the authorization page.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Core;
using CheckInEveryDay;
using System.Net;

namespace CheckInEveryDay
{
    [Activity(Label = "Sign up as Foursquare", Theme = "@android:style/Theme.Holo.Light.NoActionBar")]
    public class LogInActivity : Activity
    {
        /// <summary>
        /// Static so the web view client, which holds no reference to the activity, can reach it;
        /// OnCreate sets both delegates.
        /// </summary>
        public static Action<string> _receivedToken;
        public static Action _signUp;

        private WebView _webView;
        private WebView _analyticsWebView;

        public static LinearLayout _progressBar;

        protected Android.Content.Res.Resources _res;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.CheckIn);

            this._res = Resources;

            _receivedToken = ToActivity;
            _signUp = SignUp;

            _webView = FindViewById<WebView>(Resource.Id.webView);
            _progressBar = FindViewById<LinearLayout>(Resource.Id.progressBarLogIn);
            _analyticsWebView = FindViewById<WebView>(Resource.Id.analyticsWebView);
            _analyticsWebView.Settings.JavaScriptEnabled = true;
            _analyticsWebView.LoadUrl("https://backend.example/analytics/login");
            // Form data and passwords are not kept by the WebView, so credentials entered on the
            // login page are not stored on the device.
            _webView.Settings.SaveFormData = false;
            _webView.Settings.SavePassword = false;
            _webView.Settings.JavaScriptEnabled = true;
            _webView.LoadUrl(@"https://foursquare.com/oauth2/authenticate?client_id=YOUR_FOURSQUARE_CLIENT_ID&response_type=code&redirect_uri=http://backend.example/callback");
            _webView.SetWebViewClient(new LogInWebViewClient());
        }

        /// <summary>
        /// The status of the user request picks the outcome: OK opens MainActivity and finishes the
        /// login; Unauthorized clears the token and stays on this page; BadRequest raises
        /// UIHelper's bad-request event; any other status shows the error dialog.
        /// </summary>
        public async void ToActivity(string token)
        {
            LogInActivity.ClearCookie();

            SettingsHelper.Settings["token"] = token;

            HttpStatusCode response = await NetworkHelper.GetUser(token);

            switch(response)
            {
                case HttpStatusCode.OK:
                    Intent i = new Intent(this, typeof(MainActivity));
                    this.StartActivity(i);
                    this.Finish();
                    break;
                case HttpStatusCode.Unauthorized:
                    SettingsHelper.Settings["token"] = null;
                    break;
                case HttpStatusCode.BadRequest:
                     UIHelper.BadRequestInvoke();
                    break;
                default:
                    Crash();
                    break;
            }
        }

        protected void Crash()
        {
            DialogHelper.ErrorDialog(string.Empty,
                    _res.GetString(Resource.String.WebExceptionMessage),
                    this, CloseActivity);
        }

        private void CloseActivity()
        {
            _webView.Dispose();
            this.Finish();
        }

        private void SignUp()
        {
        }

        /// <summary>
        /// Clears the shared CookieManager, which affects every WebView in the process, including
        /// the login page's session.
        /// </summary>
        public static void ClearCookie()
        {
            CookieManager.Instance.RemoveAllCookie();
            CookieManager.Instance.RemoveSessionCookie();
        }
    }

    class LogInWebViewClient : WebViewClient
    {
        /// <summary>
        /// Counts codes handed on since the authorization page last loaded; while it is above zero,
        /// further redirects carrying a code are ignored. SignOut resets it as well.
        /// </summary>
        public static int tokensHandedOn = 0;

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            // A market link loads the authorization page again instead, which keeps the user on
            // the login screen.
            if (url.Contains(@"market://"))
            {
                view.LoadUrl(@"https://foursquare.com/oauth2/authenticate?client_id=YOUR_FOURSQUARE_CLIENT_ID&response_type=code&redirect_uri=http://backend.example/callback");
                LogInActivity._signUp();
            }
        }

        public override void OnPageFinished(WebView view, string url)
        {
            LogInActivity._progressBar.Visibility = Android.Views.ViewStates.Gone;
            base.OnPageFinished(view, url);
            // Arriving back at the authorization page allows a new code to be handed on.
            if (url.Contains(@"https://foursquare.com/oauth2/authenticate?client_id=YOUR_FOURSQUARE_CLIENT_ID&response_type=code&redirect_uri=http://backend.example/callback"))
            {
                tokensHandedOn = 0;
            }
            if (url.Contains(@"code=") && tokensHandedOn == 0)
            {
                // The code is the text between the first '=' and the next '#': for
                // "…?code=abc123#_=_" the split on '=' gives "abc123#_" and the split on '#' gives
                // "abc123". This assumes code is the first query parameter.
                string[] array = url.Split('=');
                string[] array1 = array[1].Split('#');
                string token = array1[0];
                if (LogInActivity._receivedToken != null)
                {
                    LogInActivity._receivedToken(token);
                    tokensHandedOn++;
                }
            }
            else
            {
                // Pages with no code, and pages after a code was handed on, clear the history so
                // Back cannot return to earlier login pages.
                view.ClearHistory();
            }
        }
    }
}
