// Stand-in for Mono.Android: Java.Lang, Java.Util, Android.Runtime, Android.OS, Android.Util and Android.Provider.
using System;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        /// <summary>
        /// The language is ignored.
        /// </summary>
        public Locale(string language)
        {
        }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }

    /// <summary>
    /// These arguments have no Handled property, unlike Xamarin.Android's, so a handler can't keep
    /// the app running.
    /// </summary>
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static void Reset() => UnhandledExceptionRaiser = null;

        internal static void Raise(Exception e) => UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(e));
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// This writes to standard error and always returns 0, where Android's Log returns the
        /// bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) => Write("D/", tag, msg);

        public static int Info(string tag, string msg) => Write("I/", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + tag + ": " + msg);
            return 0;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
    }

    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}

namespace Android.Provider
{
    public class Settings : Java.Lang.Object
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}
