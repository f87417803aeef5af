/*
 * Process-wide static settings and session state read by the request constructors: the service
 * root and authentication choice, user credentials, location, merchant, session, store, pump and
 * display options. The static constructor fills in defaults before first use. SetDefaultRootUrl
 * picks the root for a service version, and BaseUrl combines that root with the authentication
 * segment. Requests copy these values when constructed, so the app must store the token, session,
 * store and pump here before building the matching request.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.Utilities;


namespace VALVALIX.MobilePayment.Core.WebServices
{
    //--------------------------------------------------------------------------------------------------------------------------------
    public class ServiceConfiguration
    {
        //--------------------------------------------------------------------------------------------------------------------------------
        public enum AuthenticationTypeEnum  { Basic = 1, WindowsNTLM = 2 }
        public enum TransactionTypeEnum     { Inside = 1, Outside = 2 }
        /// <summary>
        /// SetDefaultRootUrl maps each ServiceVersion to one of the four root constants.
        /// </summary>
        public enum ServiceVersion          { Version1 = 0, Version2 = 1, Version3 = 2, PumaProduction = 3 }
        public enum BrowserModeType         { None = 0, TermsOfService = 1, Help = 2 }
        public enum DisplayCardType         { None = 0, PseudoCard = 1, LoyaltyCard = 2 }
        /// <summary>
        /// Sent to the service as its integer value in Customer.SiteAuthorizationType.
        /// </summary>
        public enum SiteAuthorizationType
        {
            NotSpecified = 0,
            AboveSiteAuthorization = 1,
            SiteLevelAuthorizationTokenizedCard = 2,
            SiteLevelAuthorizationCardPAN = 3
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public const string PRODUCTION_SERVICE_V1_ROOT_URL = "https://mobile.service-host.example/MPayAutoActivate/AuthService/";
        public const string PRODUCTION_SERVICE_V2_ROOT_URL = "https://mobile.service-host.example/MPayAutoActivate2/AuthService/";
        public const string PRODUCTION_SERVICE_V3_ROOT_URL = "https://mobile.service-host.example/MpayAutoActivate3/AuthService/";
        public const string PRODUCTION_SERVICE_PUMA_ROOT_URL = "https://mobile.service-host.example/MPayPumaFuel/AuthService/";

        /// <summary>
        /// BaseUrl appends this segment for Basic authentication. The NTLM segment is empty, so
        /// NTLM uses the root unchanged.
        /// </summary>
        protected static string URL_SEGMENT_BASIC_AUTHENTICATION = "AuthTypeBasic/";
        protected static string URL_SEGMENT_WINDOWS_NTLM_AUTHENTICATION = "";

        /// <summary>
        /// Marks a pump not yet chosen. PumpID starts at this value, 0, and Store copies it.
        /// </summary>
        public static uint UNINITIALIZED = 0;

        //--------------------------------------------------------------------------------------------------------------------------------
        public static string RootUrl { get; set; }
        public static AuthenticationTypeEnum AuthenticationType { get; set; }
        public static string BaseUrl
        {
            get
            {
                // With RootUrl set for Version2 and Basic authentication, BaseUrl is the V2 root
                // followed by "AuthTypeBasic/", while WindowsNTLM gives the root unchanged. Any
                // value other than WindowsNTLM, including undefined ones, takes the Basic segment.
                return RootUrl + (AuthenticationType == AuthenticationTypeEnum.WindowsNTLM ? URL_SEGMENT_WINDOWS_NTLM_AUTHENTICATION : URL_SEGMENT_BASIC_AUTHENTICATION);
            }
        }
        public static TransactionTypeEnum TransactionType { get; set; }
        public static string Username { get; set; }
        public static string Password { get; set; }
        public static float UserLocationLatitude { get; set; }
        public static float UserLocationLongitude { get; set; }
        public static DateTime UserLocationTimestamp { get; set; }
        public static string MerchantID { get; set; }
        /// <summary>
        /// The static constructor does not set SessionID, DisplayCardResponse or MPayStoreLocation,
        /// so they start at 0, null and null.
        /// </summary>
        public static long SessionID { get; set; }
        public static string Token { get; set; }
        public static DisplayCard DisplayCardResponse { get; set; }
        public static string StoreCodeGeolocated { get; set; }
        public static string StoreCode { get; set; }
        public static uint PumpID { get; set; }
        public static MPayStoreLocation MPayStoreLocation { get; set; }
        public static string Email { get; set; }
        public static string PIN { get; set; }
        public static long UserID { get; set; }
        public static BrowserModeType BrowserMode { get; set; }
        public static SiteAuthorizationType SiteAuthorization { get; set; }
        public static DisplayCardType DisplayCardRequest { get; set; }
        /// <summary>
        /// When this is non-null, TransactionQuery uses this result's session and token instead of
        /// SessionID and Token. It starts null.
        /// </summary>
        public static TransactionResult SelectedHistoryTransactionResult { get; set; }
        public static bool AppEventEnabled { get; set; }

        //--------------------------------------------------------------------------------------------------------------------------------
        static ServiceConfiguration()
        {
            // Runs once, before any static member is first used, so every request sees these
            // defaults until the app overwrites them.
            SetDefaultRootUrl(ServiceConfiguration.ServiceVersion.Version1);
            ServiceConfiguration.AuthenticationType = AuthenticationTypeEnum.Basic;
            ServiceConfiguration.TransactionType = TransactionTypeEnum.Outside;
            ServiceConfiguration.Username = "";
            ServiceConfiguration.Password = "";
            ServiceConfiguration.UserLocationLatitude = 0.0f;
            ServiceConfiguration.UserLocationLongitude = 0.0f;
            ServiceConfiguration.UserLocationTimestamp = DateTime.MinValue;
            ServiceConfiguration.MerchantID = "";
            ServiceConfiguration.Token = "";
            ServiceConfiguration.StoreCodeGeolocated = "";
            ServiceConfiguration.StoreCode = "";
            // Pump and user start at 0, through UNINITIALIZED, and at -1, not at real identifiers.
            ServiceConfiguration.PumpID = ServiceConfiguration.UNINITIALIZED;
            ServiceConfiguration.Email = "";
            ServiceConfiguration.PIN = "";
            ServiceConfiguration.UserID = -1L;
            ServiceConfiguration.BrowserMode = BrowserModeType.None;
            ServiceConfiguration.SiteAuthorization = SiteAuthorizationType.NotSpecified;
            ServiceConfiguration.DisplayCardRequest = DisplayCardType.None;
            ServiceConfiguration.SelectedHistoryTransactionResult = null;
            ServiceConfiguration.AppEventEnabled = false;
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public static void SetDefaultRootUrl(ServiceVersion eServiceVersion)
        {
            // Version1 and any value outside the enum both fall through to the V1 root. The switch
            // only sets RootUrl and leaves AuthenticationType as it is.
            switch (eServiceVersion)
            {
                case ServiceVersion.Version2:
                    RootUrl = PRODUCTION_SERVICE_V2_ROOT_URL;
                    break;

                case ServiceVersion.Version3:
                    RootUrl = PRODUCTION_SERVICE_V3_ROOT_URL;
                    break;

                case ServiceVersion.PumaProduction:
                    RootUrl = PRODUCTION_SERVICE_PUMA_ROOT_URL;
                    break;

                case ServiceVersion.Version1:
                default:
                    RootUrl = PRODUCTION_SERVICE_V1_ROOT_URL;
                    break;
            }
        }

        //--------------------------------------------------------------------------------------------------------------------------------
        public static new string ToString()
        {
            // Declared static with new, so it hides object.ToString and is reached as
            // ServiceConfiguration.ToString(). It passes the type itself, not an instance, to
            // StringUtilities.GetProperties.
            return StringUtilities.GetProperties(typeof(ServiceConfiguration));
        }
    }
}
