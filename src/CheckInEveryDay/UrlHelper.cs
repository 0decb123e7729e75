/*
 * Builds API URLs by appending a path prefix, optionally the current location, the stored token
 * and an escaped key to the base API address.
 */
namespace CheckInEveryDay
{
    public static class UrlHelper
    {
        public static string GetUrl(string prefix, bool location)
        {
            if (location)
            {
                return string.Format(Shared.Values.API_URL + "/{0}/{1}/{2}", prefix, LocationHelper.LocationString, SettingsHelper.Settings["token"]);
            }
            return string.Format(Shared.Values.API_URL + "/{0}/{1}", prefix, SettingsHelper.Settings["token"]);
        }

        /// <summary>
        /// Calls that pass only a prefix resolve here, since key has a default and location does
        /// not; an empty key leaves a trailing slash.
        /// </summary>
        public static string GetUrl(string prefix, string key = "")
        {
            return string.Format(Shared.Values.API_URL + "/{0}/{1}/{2}/{3}", prefix, LocationHelper.LocationString, SettingsHelper.Settings["token"], System.Uri.EscapeDataString(key));
        }
    }
}
