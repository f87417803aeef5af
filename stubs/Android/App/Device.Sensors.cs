// Stand-in for the Android device's sensors and outputs: the GPS fix, the ringer mode, the camera's frame, the sounds played and vibrations made, and the installed app's manifest.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.Locations;
using Android.Media;

namespace Android.App
{
    public static partial class Device
    {
        static readonly List<ILocationListener> s_oLocationListeners = new List<ILocationListener>();
        static bool s_bGpsEnabled = true;

        // The installed app's AndroidManifest.xml, which PackageManager reads (label and version).
        public static string ManifestPath { get; set; }

        public static Location Location { get; private set; }
        public static RingerMode RingerMode { get; set; } = RingerMode.Normal;

        // The camera's frame: an image file (PNG) that a scan reads.
        public static string CameraImage { get; set; }

        public static ConcurrentQueue<string> Sounds { get; } = new ConcurrentQueue<string>();
        public static ConcurrentQueue<long> Vibrations { get; } = new ConcurrentQueue<long>();

        // GPS on or off: the listeners hear of it, as the location settings switch tells them.
        public static bool GpsEnabled
        {
            get { return s_bGpsEnabled; }
            set
            {
                s_bGpsEnabled = value;
                foreach (ILocationListener oListener in LocationListeners())
                {
                    if (value) oListener.OnProviderEnabled(LocationManager.GpsProvider); else oListener.OnProviderDisabled(LocationManager.GpsProvider);
                }
            }
        }

        // A new GPS fix, taken now, reaches the listeners while the GPS is on.
        public static void SetLocation(double dLatitude, double dLongitude, float fAccuracy = 10)
        {
            if (!s_bGpsEnabled) return;
            Location = new Location(LocationManager.GpsProvider) { Latitude = dLatitude, Longitude = dLongitude, Accuracy = fAccuracy, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            foreach (ILocationListener oListener in LocationListeners()) oListener.OnLocationChanged(Location);
        }

        // The sensors as a new device has them.
        public static void ResetSensors()
        {
            lock (s_oLocationListeners) s_oLocationListeners.Clear();
            s_bGpsEnabled = true; Location = null; RingerMode = RingerMode.Normal; CameraImage = null; ManifestPath = null;
            Sounds.Clear(); Vibrations.Clear();
        }

        internal static void AddLocationListener(ILocationListener oListener) { lock (s_oLocationListeners) s_oLocationListeners.Add(oListener); }
        internal static void RemoveLocationListener(ILocationListener oListener) { lock (s_oLocationListeners) s_oLocationListeners.Remove(oListener); }
        static ILocationListener[] LocationListeners() { lock (s_oLocationListeners) return s_oLocationListeners.ToArray(); }
    }
}
