// Stand-in for Google Maps (Android.Gms.Maps and .Model): a map fragment whose map records its markers and camera, which the device shows.
using System.Collections.Generic;
using Android.App;
using Android.Gms.Maps.Model;
using Android.Runtime;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class GoogleMapOptions : Java.Lang.Object
    {
        internal int MapType = GoogleMap.MapTypeNormal;
        internal bool ZoomControls, Compass = true;

        public GoogleMapOptions InvokeMapType(int mapType) { MapType = mapType; return this; }
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) { ZoomControls = enabled; return this; }
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) { Compass = enabled; return this; }
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;

        internal GoogleMap(GoogleMapOptions oOptions) { MapType = oOptions.MapType; }

        internal readonly List<Marker> Markers = new List<Marker>();
        public int MapType { get; }
        public CameraPosition CameraPosition { get; private set; }

        public Marker AddMarker(MarkerOptions options)
        {
            Marker oMarker = new Marker(options.Position);
            Markers.Add(oMarker);
            return oMarker;
        }

        /// <summary>
        /// The camera takes the new position at once, so CameraPosition already holds the target
        /// when the call returns; the real map moves there over an animation.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) { CameraPosition = update.Position; }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition oPosition) { Position = oPosition; }

        internal CameraPosition Position { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(cameraPosition);
    }

    // The map is ready once the UI thread is free.
    public class MapFragment : Fragment
    {
        GoogleMap m_oMap;

        public static MapFragment NewInstance(GoogleMapOptions options) => new MapFragment { m_oMap = new GoogleMap(options) };

        internal GoogleMap Map => m_oMap;

        public void GetMapAsync(IOnMapReadyCallback callback) => Device.Post(() => callback.OnMapReady(m_oMap));
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Both values are stored as given, whereas the real LatLng clamps latitude to -90..90 and
        /// wraps longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }

        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => $"({Latitude}, {Longitude})";
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;

        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        internal Marker(LatLng oPosition) { Position = oPosition; }

        public LatLng Position { get; }
    }

    public class CameraPosition : Java.Lang.Object
    {
        CameraPosition(LatLng oTarget, float fZoom) { Target = oTarget; Zoom = fZoom; }

        public LatLng Target { get; }
        public float Zoom { get; }

        public class Builder : Java.Lang.Object
        {
            LatLng m_oTarget;
            float m_fZoom;

            public Builder Target(LatLng location) { m_oTarget = location; return this; }
            public Builder Zoom(float zoom) { m_fZoom = zoom; return this; }
            public CameraPosition Build() => new CameraPosition(m_oTarget, m_fZoom);
        }
    }
}
