/*
 * Fetches the store address and an auth token through two web service wrappers, then copies
 * selected response fields into the static ServiceConfiguration, which is the state shared with
 * the rest of the app. Each public ExecuteService overload calls a protected Execute* helper that
 * builds the request, runs the service and logs the response. The overload's own callback then
 * updates ServiceConfiguration and passes the same response, possibly null, to the caller's
 * callback. The two overloads differ only in the callback's parameter type, so the caller picks
 * one by the response type its lambda takes.
 */
using BririDex.Shared.Core.Models;
using System;

namespace VALVALIX.MobilePayment.Core.Models {
    public class LocationModel : BaseModel {
        public LocationModel() {
            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:LocationModel]" );
        }

        /// <summary>
        /// MPayStoreLocation is cleared first and set only when the response is non-null, has a
        /// non-null Error, and that Error's ValidatedID is Success; every other outcome leaves it
        /// null. The caller's callback receives the response in every case, null included, so the
        /// caller must inspect it; bServiceSuccess only feeds the log.
        /// </summary>
        public bool ExecuteService<T>( Action<VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressResponse> oCallback ) where T : new() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteService]" );

            // Reset store location, and only store it if it is valid
            VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.MPayStoreLocation = null;

            this.ExecuteGetStoreAddress<VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressResponse>( (VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressResponse oGetStoreAddressResponse) => {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteService:anonymous] GET STORE ADDRESS Complete" );

                bool bServiceSuccess = false;

                if( oGetStoreAddressResponse != null ) {
                    VALVALIX.MobilePayment.Core.WebServices.Error oError = oGetStoreAddressResponse.Error;

                    if( oError != null ) {
                        // Only an explicit Success ID counts, so a response whose Error object is
                        // missing is handled like a failure even if Store is filled.
                        if( oError.ValidatedID == VALVALIX.MobilePayment.Core.WebServices.Error.ErrorIDEnum.Success ) {
                            VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.MPayStoreLocation = oGetStoreAddressResponse.Store;

                            bServiceSuccess = true;
                        }
                    }
                }

                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LoginModel:ExecuteService:anonymous] bServiceSuccess=" + bServiceSuccess );
                oCallback( oGetStoreAddressResponse );
            } );

            return bSuccess;
        }

        /// <summary>
        /// Sends a GetStoreAddressRequest with no fields set here, and forwards whatever the
        /// service returns to oCallback after logging it when non-null.
        /// </summary>
        protected void ExecuteGetStoreAddress<T>( Action<VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressResponse> oCallback ) where T : new() {
            VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressRequest oGetStoreAddressRequest = new VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressRequest();

            VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressService oGetStoreAddressService = new VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressService( oGetStoreAddressRequest );

            oGetStoreAddressService.Execute<VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressResponse>( (VALVALIX.MobilePayment.Core.WebServices.GetStoreAddressResponse oGetStoreAddressResponse) => {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteGetStoreAddress] GET STORE ADDRESS" );

                if( oGetStoreAddressResponse != null ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteGetStoreAddress] oGetStoreAddressResponse=" + oGetStoreAddressResponse.ToString() );
                }

                oCallback( oGetStoreAddressResponse );
            } );
        }

        /// <summary>
        /// Token and SessionID are copied for any non-null response before Error is examined, so a
        /// response that reports an error still overwrites them. A null response leaves
        /// ServiceConfiguration untouched. The success check only feeds the log.
        /// </summary>
        public bool ExecuteService<T>( Action<VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenResponse> oCallback ) where T : new() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteService]" );

            this.ExecuteGetAuthToken<VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenResponse>( (VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenResponse oGetAuthTokenResponse) => {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:DoGetAuthToken] GET AUTH TOKEN Complete" );

                bool bServiceSuccess = false;

                if( oGetAuthTokenResponse != null ) {
                    VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.Token = oGetAuthTokenResponse.Token;
                    VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.SessionID = oGetAuthTokenResponse.SessionID;

                    // Prefers the pseudo card number and falls back to the loyalty number: with
                    // PseudoCardNumber null and LoyaltyCardNumber set, the loyalty number is
                    // stored; with both null the value is cleared, so nothing from an earlier call
                    // survives.
                    if( oGetAuthTokenResponse.PseudoCardNumber != null ) {
                        VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.DisplayCardResponse = oGetAuthTokenResponse.PseudoCardNumber;
                    } else if( oGetAuthTokenResponse.LoyaltyCardNumber != null ) {
                        VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.DisplayCardResponse = oGetAuthTokenResponse.LoyaltyCardNumber;
                    } else {
                        VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.DisplayCardResponse = null;
                    }

                    VALVALIX.MobilePayment.Core.WebServices.Error oError = oGetAuthTokenResponse.Error;

                    if( oError != null ) {
                        if( oError.ValidatedID == VALVALIX.MobilePayment.Core.WebServices.Error.ErrorIDEnum.Success ) {
                            bServiceSuccess = true;
                        }
                    }
                }

                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:DoGetAuthToken] bServiceSuccess=" + bServiceSuccess );
                oCallback( oGetAuthTokenResponse );
            } );

            return bSuccess;
        }

        /// <summary>
        /// The request is built from ServiceConfiguration.StoreCode, so that value must be set
        /// before this runs; the location is flagged as not chosen by GPS.
        /// </summary>
        protected void ExecuteGetAuthToken<T>( Action<VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenResponse> oCallback ) where T : new() {
            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteGetAuthToken]" );

            VALVALIX.MobilePayment.Core.WebServices.Customer oCustomerRequest = new VALVALIX.MobilePayment.Core.WebServices.Customer();
            {
                // CustomerLocation is dereferenced directly, so the Customer constructor must
                // leave it non-null or this line throws NullReferenceException.
                oCustomerRequest.CustomerLocation.StoreCode = VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration.StoreCode;
                oCustomerRequest.CustomerLocation.IsStoreIDSetByGPS = false;
            }

            VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenService oAuthTokenService = new VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenService( oCustomerRequest );

            oAuthTokenService.Execute<VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenResponse>( (VALVALIX.MobilePayment.Core.WebServices.GetAuthTokenResponse oAuthTokenResponse) => {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteGetAuthToken:anonymous] GET AUTH TOKEN" );

                if( oAuthTokenResponse != null ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[LocationModel:ExecuteGetAuthToken:anonymous] oAuthTokenResponse=" + oAuthTokenResponse.ToString() );
                }

                oCallback( oAuthTokenResponse );
            } );
        }
    }
}
