/*
 * Holds one settings entry as title, description and value text.
 */
namespace Shared
{
    public class Settings
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
    }
}
