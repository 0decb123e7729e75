/*
 * Holds a user's id, names and preview photo, and builds a display name and a fixed-size photo
 * URL.
 */
namespace Shared
{
    public class User
    {
        public string id { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public PreviewPhoto photo { get; set; }

        /// <summary>
        /// Puts "65x65" between prefix and suffix, so "a/" and ".jpg" give "a/65x65.jpg".
        /// </summary>
        public string getPhotoUrl()
        {
            return string.Format("{0}65x65{1}", photo.prefix, photo.suffix);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", firstName, lastName);
        }
    }
}
