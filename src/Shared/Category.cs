/*
 * A data holder with only a short name string.
 */
namespace Shared
{
    public class Category
    {
        public Category()
        {
        }

        public string shortName { get; set; }
    }
}
