/*
 * Location block embedded in Customer. When constructed, it copies the last known coordinates, the
 * fix time and the geolocated store code from ServiceConfiguration.
 */
using System;
using VALVALIX.MobilePayment.Core.Utilities;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class CustomerLocation
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public string GPSTimestamp { get; set; }
        public string IP { get; set; }
        public string StoreCode { get; set; }
        public bool IsStoreIDSetByGPS { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public CustomerLocation()
        {
            this.Latitude = ServiceConfiguration.UserLocationLatitude;
            this.Longitude = ServiceConfiguration.UserLocationLongitude;

            // DateTime.MinValue, the static default, means no fix was recorded, so it is sent as
            // an empty timestamp instead of being formatted.
            if (ServiceConfiguration.UserLocationTimestamp != DateTime.MinValue)
            {
                this.GPSTimestamp = ServiceConfiguration.UserLocationTimestamp.ToOTADate();
            }
            else
            {
                this.GPSTimestamp = "";
            }

            // The address is never filled here and is always sent empty.
            this.IP = "";
            this.StoreCode = ServiceConfiguration.StoreCodeGeolocated;
            // True only when a geolocated store code is present, so the default "" gives false.
            this.IsStoreIDSetByGPS = (this.StoreCode.Length > 0);
        }
    }
}
