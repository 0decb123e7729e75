/*
 * Plain data holder for a coordinate pair plus its city and country names.
 */
namespace Shared
{
    public class Location
    {
        public Location()
        {
        }

        public double lat { get; set; }
        public double lng { get; set; }
        public string city { get; set; }
        public string country { get; set; }
    }
}
