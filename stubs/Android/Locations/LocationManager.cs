// Stand-in for Android.Locations: the location service over the device's GPS, its fixes and their listeners.
using Android.App;

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
        // UTC time of the fix, in milliseconds since 1970.
        public long Time { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        /// <summary>
        /// Only gps exists here; update requests also ignore minTime and minDistance, unlike
        /// Android.
        /// </summary>
        public bool IsProviderEnabled(string provider) => provider == GpsProvider && Device.GpsEnabled;

        // The device hands each new fix of the provider to the listener until it is removed.
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) { if (provider == GpsProvider) Device.AddLocationListener(listener); }
        public void RemoveUpdates(ILocationListener listener) => Device.RemoveLocationListener(listener);
    }
}
