/*
 * Holds the shared list of schedules and sends schedule changes to the web service. GetSchedule
 * fetches a top-level JSON array, maps each object to a Schedule in ListViewItems, then runs the
 * caller's action. DeleteCheckinFromSchedule and RestartCheckin each post a small JSON body to the
 * same ScheduleAPI endpoint, differing only in the keys they send.
 */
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
    public class ScheduleViewModel
    {
        /// <summary>
        /// Lazily created by Instance and shared by all callers.
        /// </summary>
        private static ScheduleViewModel instance;

        private ScheduleViewModel ()
        {
            this.ListViewItems = new ObservableCollection<Schedule> ();					
        }

        public ObservableCollection<Schedule> ListViewItems { get; set; }

        public static ScheduleViewModel Instance {
            get {
                if (instance == null) {
                    instance = new ScheduleViewModel ();
                }

                return instance;
            }
        }

        /// <summary>
        /// The response root must be an array; otherwise the cast throws and the exception leaves
        /// the method. The list is cleared once the response has arrived, so it shows what this call
        /// returned. When the method completes, it always returns OK.
        /// </summary>
        public async Task<HttpStatusCode> GetSchedule (string url, Action action)
        {
            using (var httpClient = new HttpClient ()) {
			
                var response = await httpClient.GetStringAsync (new Uri (url));			
                var data = JsonArray.Parse (response);
                var items = (JsonArray)data;
                ListViewItems.Clear ();
				
                foreach (var item in items) {
					
                    try {
						
                        var week = item ["week"];
                        var weeks = "";
						
                        // Each week entry is written as text followed by a semicolon, so [1,3]
                        // becomes "1;3;". A null week leaves weeks empty.
                        if (week != null)
                            foreach (var jValue in (JsonArray)item["week"])
                                weeks = weeks + jValue.ToString () + ";";
						
                        var schedule = new Schedule ();
                        // Numbers may arrive as JSON strings, so the quotes are trimmed before
                        // parsing. A value that does not parse throws, and the catch below skips
                        // the whole item after logging its stack trace.
                        schedule.count = Int32.Parse (item ["count"].ToString ().Trim ('"'));
                        schedule.id = item ["CronId"].ToString ().Trim ('"');
                        schedule.interval = (int)Double.Parse(item ["delay"].ToString ().Trim ('"'));
                        schedule.weeks = weeks;
                        schedule.venueId = item ["venueId"].ToString ().Trim ('"');
                        schedule.ll = item ["venueLL"].ToString ().Trim ('"');
                        schedule.venueLM = item ["venueLM"].ToString ().Trim ('"');
                        schedule.venue = item ["venueName"].ToString ().Trim ('"');
                        schedule.checkinDate = item ["ScheduledDate"].ToString ().Trim ('"');
						
                        ListViewItems.Add (schedule);
						
                    } catch (Exception ex) {
                        Log.Debug ("Schedule", "Exception - action");
                        Log.Debug ("Schedule", ex.StackTrace);					
                    }
                }
				
                if (action != null)
                    action ();

                return HttpStatusCode.OK;
            }
        }
		
        public async Task<HttpResponseMessage> DeleteCheckinFromSchedule (string id)
        {
            var url = Values.API_URL + "/ScheduleAPI";
			
            using (var httpClient = new HttpClient ()) {
				
                // Only the cron id is sent. AddVenueToSchedule and RestartCheckin post to this
                // same URL with other keys.
                var json = "{'cronId':'" + id + "'}";
                var stringContent = new StringContent (json, Encoding.UTF8, "application/json");

                return await httpClient.PostAsync (new Uri (url), stringContent);
            }
        }
		
        public async Task<HttpResponseMessage> RestartCheckin (string id)
        {
            var url = Values.API_URL + "/ScheduleAPI";
			
            using (var httpClient = new HttpClient ()) {

                var json = "{'action':'restart','id':'" + id + "','interval':'" + SettingsHelper.Settings ["interval"]
                    + "','days':'" + SettingsHelper.Settings ["days"] + "'}";
                var stringContent = new StringContent (json, Encoding.UTF8, "application/json");

                return await httpClient.PostAsync (new Uri (url), stringContent);
            }
        }
		
    }
}
