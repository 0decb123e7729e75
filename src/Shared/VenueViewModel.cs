/*
 * Holds the shared list of venue search results and talks to the web service about venues.
 * GetVenues downloads a search response, turns each venue into a Venue appended to ListViewItems,
 * then runs the caller's action. AddVenueToSchedule posts one venue plus the stored user id to the
 * schedule endpoint. Each call opens and disposes its own HttpClient.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Json;
using CheckInEveryDay;

namespace Shared
{
    public class VenueViewModel
    {
        /// <summary>
        /// Created on the first read of Instance and then reused, so every screen sees the same
        /// ListViewItems.
        /// </summary>
        private static VenueViewModel instance;

        private VenueViewModel ()
        {
            this.ListViewItems = new ObservableCollection<Venue> ();					
        }

        public ObservableCollection<Venue> ListViewItems { get; set; }

        public static VenueViewModel Instance {
            get {
                if (instance == null) {
                    instance = new VenueViewModel ();
                }

                return instance;
            }
        }

        /// <summary>
        /// The list is cleared once the response has arrived, so it holds only what this call returned.
        /// A failed download or a top-level parse failure throws out of the method; only failures
        /// on a single venue are caught. When it completes, the status is always OK.
        /// </summary>
        public async Task<HttpStatusCode> GetVenues (string url, Action action)
        {
            using (var httpClient = new HttpClient ()) {
                var response = await httpClient.GetStringAsync (new Uri (url));
                var data = JsonArray.Parse (response);
                var items = (JsonArray)data ["response"] ["venues"];
                ListViewItems.Clear ();
				
                foreach (var item in items) {
                    try {
                        var vid = item ["id"].ToString ();
                        var name = item ["name"].ToString ();
                        var address = item ["location"].ContainsKey ("address") ? item ["location"] ["address"] : null;
												
                        // JSON string values print with their quotes, so each one is trimmed: a
                        // name "Cafe" becomes Cafe. A null address becomes an empty string instead
                        // of failing the item, and so does a missing one.
                        ListViewItems.Add (new Venue () { id = vid.Trim('"'), name = name.Trim('"'), address = address == null ? "" : address.ToString().Trim('"'),
                            location = new Location () { lat = (double)item ["location"] ["lat"], lng = (double)item ["location"] ["lng"] } });
                    } catch (Exception ex) {
                        Log.Debug ("Venue", "Exception - action");
                        Log.Debug ("Venue", ex.StackTrace);
                        Log.Debug ("Venue", ex.Message);
                    }
                }
				
                if (action != null)
                    action ();

                return HttpStatusCode.OK;
            }
        }
		
        public async Task<HttpResponseMessage> AddVenueToSchedule (string venueId, string venueName, string venuell="")
        {
            var url = Values.API_URL + "/ScheduleAPI";
			
            using (var httpClient = new HttpClient ()) {
			
                var userId = SettingsHelper.Settings [SettingsHelper.USER_ID];
                // The user id, interval and days come from SettingsHelper.Settings, and the body
                // uses single-quoted keys and values.
                var json = "{'venueId':'" + venueId + "','venueName':'" + venueName + "','userId':'" + userId
                    + "','interval':'" + SettingsHelper.Settings ["interval"] + "','days':'" + SettingsHelper.Settings ["days"] + "'}";

                var stringContent = new StringContent (json, Encoding.UTF8, "application/json");

                return await httpClient.PostAsync (new Uri (url), stringContent);
            }
        }
    }
}
