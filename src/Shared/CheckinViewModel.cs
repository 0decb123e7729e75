/*
 * Loads the user's check-ins into the shared ListViewItems collection. GetCheckins fetches a JSON
 * array and reads each object's fields, normalizing dates, the enable flag and week days. It
 * builds a Checkin from them and appends it, logging and skipping any item that fails. After the
 * loop the caller's action runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Json;

namespace Shared
{
    public class CheckinViewModel
    {
        /// <summary>
        /// Created on first use of Instance; all callers share it.
        /// </summary>
        private static CheckinViewModel instance;

        private CheckinViewModel ()
        {
            this.ListViewItems = new ObservableCollection<Checkin> ();					
        }

        public ObservableCollection<Checkin> ListViewItems { get; set; }

        public static CheckinViewModel Instance {
            get {
                if (instance == null) {
                    instance = new CheckinViewModel ();
                }

                return instance;
            }
        }

        /// <summary>
        /// Clears the list once the response has arrived. A failed download or a non-array root throws
        /// to the caller; otherwise the result is always OK.
        /// </summary>
        public async Task<HttpStatusCode> GetCheckins (string url, Action action)
        {
            using (var httpClient = new HttpClient()) {
			
                var response = await httpClient.GetStringAsync (new Uri (url));
                var data = JsonArray.Parse (response);
                var items = (JsonArray)data;
                ListViewItems.Clear ();
				
                foreach (var item in items) {
                    try {
                        var id = item ["id"].ToString ().Trim ('"');
                        var venueId = item ["venueId"].ToString ().Trim ('"');
                        var venueLL = item ["venueLL"].ToString ().Trim ('"');
                        var venueLM = item ["venueLM"].ToString ().Trim ('"');
                        var venueName = item ["venueName"].ToString ().Trim ('"');
                        var userId = item ["userId"].ToString ().Trim ('"');
                        var count = item ["count"].ToString ().Trim ('"');
                        var delay = item ["delay"].ToString ().Trim ('"');

                        var week = item ["week"];            		
                        
                        var weeks = "";

                        // Week entries are joined as text, each with a trailing semicolon. For
                        // example, [2,5] gives "2;5;", which is passed to parseWeeks.
                        if (week != null)
                        foreach (var jValue in (JsonArray)item["week"])
                            weeks = weeks + jValue.ToString () + ";";
						
                        Log.Debug ("Checkin", "ScheduledDate " + item ["ScheduledDate"]);
						
                        var scheduled = "";						            			
                        						
                        // The date comes as text and is parsed. If it is null or the text will
                        // not parse, the current local time is used, so ScheduledDate always has
                        // a value.
                        if (item ["ScheduledDate"] != null)
                            scheduled = (string)item ["ScheduledDate"];
						
                        DateTime scheduledDate;
						
                        if (!DateTime.TryParse (scheduled, out scheduledDate))
                            scheduledDate = DateTime.Now;
						
                        var created = "";
						
                        // Same rule as ScheduledDate: a null or unreadable CreatedDate falls back
                        // to now.
                        if (item ["CreatedDate"] != null)
                            created = (string)item ["CreatedDate"];
						
                        DateTime createdDate;
						
                        if (!DateTime.TryParse (created, out createdDate))
                            createdDate = DateTime.Now;
						
                        // isEnable must be a JSON primitive that reads as a Boolean; anything else
                        // throws and the item is skipped.
                        bool isEnable = (bool)(JsonPrimitive)item ["isEnable"];
						
                        var cron = item ["cronId"];
                        string cronId = null;
						
                        // cronId is optional here: a null value leaves CronId null instead of
                        // failing the item.
                        if (cron != null)
                            cronId = cron.ToString ().Trim ('"');

                        Log.Debug ("GetCheckins", "cronId" + cronId);
						
                        var checkin = new Checkin (id);
                        checkin.venueId = venueId;
                        checkin.venueLL = venueLL;
                        checkin.venueLM = venueLM;
                        checkin.name = venueName;
                        checkin.userId = userId;
                        // delay and count were kept as text above and are parsed only here, so a
                        // bad number also drops the item through the catch.
                        checkin.delay = Double.Parse (delay);
                        checkin.count = Int32.Parse (count);
                        checkin.ScheduledDate = scheduledDate;
                        checkin.createdAt = (int)new DateTimeOffset (createdDate).ToUnixTimeSeconds ();
                        checkin.isEnable = isEnable;
                        checkin.CronId = cronId;
                        checkin.parseWeeks (weeks);
						
                        Log.Debug ("GetCheckins", "updateTextFields, id: " + checkin.id);

                        ListViewItems.Add (checkin);
						
                    } catch (Exception ex) {
                        Log.Debug ("GetCheckins", "Exception => ");
                        Log.Debug ("GetCheckins", ex.StackTrace);						
                        Log.Debug ("GetCheckins", ex.Message);
                        Log.Debug ("GetCheckins", ex.ToString());
                    }
                }
						
                // Runs once, after every item has been tried, even if all of them failed.
                if (action != null)
                    action ();
				
                return HttpStatusCode.OK;
            }
        }
    }
}
