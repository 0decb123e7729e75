/*
 * Plain data holder for a photo's prefix and suffix strings and its pixel width and height.
 */
namespace Shared
{
    public class PreviewPhoto
    {
        public PreviewPhoto()
        {
        }

        public string prefix { get; set; }
        public string suffix { get; set; }
        public int width { get; set; }
        public int height { get; set; }
    }
}
