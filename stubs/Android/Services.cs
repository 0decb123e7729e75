// Stand-in for Mono.Android: Android.Locations (the phone's fix) and Android.Net (online unless the phone is set offline).
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using StandIn;

namespace Android.Locations
{
    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public enum Accuracy
    {
        Fine = 1
    }

    public enum Power
    {
        Medium = 2
    }

    public enum Availability
    {
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        readonly Phone phone;
        readonly List<ILocationListener> listeners = new List<ILocationListener>();
        Location fix;

        internal LocationManager(Phone phone)
        {
            this.phone = phone;
        }

        /// <summary>
        /// Gives "gps" only once a fix has been set and null before that, whatever the criteria or
        /// enabledOnly say; Android picks a provider from the criteria whether or not any fix
        /// exists yet.
        /// </summary>
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => fix != null ? "gps" : null;

        public IList<string> GetProviders(bool enabledOnly) => fix != null ? new List<string> { "gps" } : new List<string>();

        public Location GetLastKnownLocation(string provider) => provider == "gps" ? fix : null;

        /// <summary>
        /// minTime, minDistance and provider are ignored, and a fix that is already set is posted
        /// to the new listener at once; on Android a listener hears only the fixes that arrive
        /// after it registers.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (listeners)
            {
                listeners.Add(listener);
            }
            Deliver(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (listeners)
            {
                listeners.RemoveAll(l => l == listener);
            }
        }

        internal void SetFix(Location location)
        {
            fix = location;
            lock (listeners)
            {
                listeners.ForEach(Deliver);
            }
        }

        void Deliver(ILocationListener listener)
        {
            var location = fix;
            if (location == null)
            {
                return;
            }
            phone.Post(() =>
            {
                bool registered;
                lock (listeners)
                {
                    registered = listeners.Contains(listener);
                }
                if (registered)
                {
                    listener.OnLocationChanged(location);
                }
            });
        }
    }
}

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        readonly bool offline;

        internal ConnectivityManager(bool offline)
        {
            this.offline = offline;
        }

        public NetworkInfo ActiveNetworkInfo => offline ? null : new NetworkInfo();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo()
        {
        }

        public bool IsConnected => true;
    }
}
