/*
 * Holds one venue's id, name, address, location, category, preview photo, rating and rating color
 * as plain settable properties, with no behavior of its own.
 */
using Android.Content.Res;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Json;

namespace Shared
{
    public class Venue
    {
        public string id { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public Location location { get; set; }
        /// <summary>
        /// Holds one Category object, even though the name is plural.
        /// </summary>
        public Category categories { get; set; }
        public PreviewPhoto previewPhoto { get; set; }
        public float rating { get; set; }
        public string ratingColor { get; set; }
    }
}
