// Stand-in for Xamarin.Mobile's Xamarin.Geolocation (Geolocator, Position and their event args), fed by the device's GPS through Android's location service.
using System;
using Android.Content;
using Android.Locations;

namespace Xamarin.Geolocation
{
    public enum GeolocationError { PositionUnavailable, Unauthorized }

    /// <summary>
    /// This stub carries only time, position and accuracy. Xamarin.Mobile's Position also has
    /// Altitude, AltitudeAccuracy, Heading and Speed.
    /// </summary>
    public class Position
    {
        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Accuracy { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position) { Position = position; }
        public Position Position { get; private set; }
    }

    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(GeolocationError error) { Error = error; }
        public GeolocationError Error { get; private set; }
    }

    public class Geolocator
    {
        readonly LocationManager m_oLocationManager;
        GpsListener m_oListener;

        public Geolocator(Context context)
        {
            m_oLocationManager = (LocationManager)context.GetSystemService(Context.LocationService);
        }

        public event EventHandler<PositionEventArgs> PositionChanged;
        public event EventHandler<PositionErrorEventArgs> PositionError;

        public double DesiredAccuracy { get; set; } = 100;
        public bool IsGeolocationAvailable => m_oLocationManager != null;
        public bool IsGeolocationEnabled => m_oLocationManager != null && m_oLocationManager.IsProviderEnabled(LocationManager.GpsProvider);
        public bool IsListening => m_oListener != null;

        // Each new fix of the device's GPS reaches PositionChanged until StopListening.
        public void StartListening(int minTime, double minDistance)
        {
            if (IsListening) throw new InvalidOperationException("This Geolocator is already listening");
            m_oListener = new GpsListener(this);
            m_oLocationManager.RequestLocationUpdates(LocationManager.GpsProvider, minTime, (float)minDistance, m_oListener);
        }

        public void StopListening()
        {
            if (m_oListener == null) return;
            m_oLocationManager.RemoveUpdates(m_oListener);
            m_oListener = null;
        }

        class GpsListener : ILocationListener
        {
            readonly Geolocator m_oGeolocator;
            public GpsListener(Geolocator oGeolocator) { m_oGeolocator = oGeolocator; }

            public void OnLocationChanged(Location location)
            {
                var oPosition = new Position
                {
                    Timestamp = DateTimeOffset.FromUnixTimeMilliseconds(location.Time),
                    Latitude = location.Latitude,
                    Longitude = location.Longitude,
                    Accuracy = location.Accuracy
                };
                m_oGeolocator.PositionChanged?.Invoke(m_oGeolocator, new PositionEventArgs(oPosition));
            }

            // The GPS turned off while listening: no position can come.
            public void OnProviderDisabled(string provider) => m_oGeolocator.PositionError?.Invoke(m_oGeolocator, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
            public void OnProviderEnabled(string provider) { }
        }
    }
}
