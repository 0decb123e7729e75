/*
 * The addresses of the services the app calls: its backend, the sign-in service's API and the
 * error-report service. CHECKIN_SERVER, when set (for example http://127.0.0.1:5080), points all
 * three at that one server; unset, they stay as the code names them.
 */
using System;

namespace Shared
{
    public static class Values
    {
        static readonly string Server = Environment.GetEnvironmentVariable("CHECKIN_SERVER");

        public static readonly string API_URL = (Server ?? "https://backend.example") + "/mobile-api";

        public static readonly string USER_URL = (Server ?? "https://api.foursquare.com") + "/v2/users/self";

        public static readonly string ERROR_URL = (Server ?? "https://api.parse.com") + "/1/classes/CheckInError";
    }
}
