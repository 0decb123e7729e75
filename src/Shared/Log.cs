namespace Shared
{
    /// <summary>
    /// The view models' log, handed on to Android's.
    /// </summary>
    public static class Log
    {
        public static void Debug(string tag, string message)
        {
            Android.Util.Log.Debug(tag, message);
        }
    }
}
