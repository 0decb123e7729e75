/*
 * Holds the current user in a static property that GetUser sets.
 */
using Shared;

namespace Core
{
    public static class UserHelper
    {
        public static User user { get; set; }
    }
}
