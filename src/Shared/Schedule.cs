/*
 * Data for one schedule row: ScheduleListAdapter shows venue, checkinDate, interval and count, and
 * ScheduleListActivity uses count and id to restart or delete.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace Shared
{
    public class Schedule
    {
        public Schedule()
        {
        }

        public string id { get; set; }
        public string venue { get; set; }
        public string ll { get; set; }
        public string checkinDate { get; set; }
        public int interval { get; set; }
        public int count { get; set; }
        public string venueId { get; set; }
        public string venueLM { get; set; }
        public string weeks { get; set; }
    }
}
