/*
 * A data holder for a check-in's venue, timing, repeat and enabled fields, plus a parser that
 * fills the week-day list from delimited text.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Shared
{
    public class Checkin
    {
        public Checkin()
        {
        }

        public Checkin(string id)
        {
            this.id = id;
        }

        public string name { get; set; }
        public int createdAt { get; set; }
        public int timeZoneOffset { get; set; }
        public string id { get; set; }
        public string venueId { get; set; }
        public string venueLL { get; set; }
        public string venueLM { get; set; }
        public string userId { get; set; }
        public double delay { get; set; }
        public int count { get; set; }
        public DateTime ScheduledDate { get; set; }
        public bool isEnable { get; set; }
        public string CronId { get; set; }
        public List<int> week { get; set; }

        /// <summary>
        /// Reads the week days from text such as "2;5;".
        /// </summary>
        public void parseWeeks(string weeks)
        {
            // Each call replaces the list. For example, "2;\"5\";" splits into "2" and "\"5\"",
            // and trimming the quotes gives [2, 5]. Empty pieces are dropped, so "" yields an
            // empty list; a non-number throws FormatException, and null text throws
            // NullReferenceException.
            week = new List<int>();
            foreach (var day in weeks.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                week.Add(int.Parse(day.Trim('"')));
            }
        }
    }
}
