/*
 * Store record returned by FindStores as a list and by GetStoreAddress as a single item.
 * ServiceConfiguration can also hold one as its MPayStoreLocation. The constructor sets nothing,
 * so strings start null and numbers, flags and PosType start at their zero values.
 */
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices.Types;

namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class MPayStoreLocation
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public string MerchantName { get; set; }
        public string MerchantID { get; set; }
        public string StoreName { get; set; }
        public string StoreCode { get; set; }
        public eStorePosType PosType { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        /// <summary>
        /// DistanceMiles, Latitude and Longitude are float, matching the float coordinates and
        /// range of FindStoresRequest.
        /// </summary>
        public float DistanceMiles { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public bool RequireAuthValidationCode { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        public MPayStoreLocation()
        {
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public override string ToString()
        {
            // Returns whatever the GetProperties extension from Utilities builds for this
            // instance.
            return this.GetProperties();
        }

    }
}
