using System.Net.Http;

namespace Shared
{
    public class Checkin
    {
        public Checkin()
        {
        }

        public string name { get; set; }
        public int createdAt { get; set; }
        public int timeZoneOffset { get; set; }
    }
}
