/*
 * Runs two web calls: activating a store pump and cancelling a card transaction. Each method
 * builds its request with the parameterless constructor and wraps it in the matching service. It
 * then passes Execute a lambda that traces the response before handing it to the caller's
 * callback.
 */
using BririDex.Shared.Core.Models;
using System;

using VALVALIX.MobilePayment.Core.WebServices.CancelCardTransaction;

namespace VALVALIX.MobilePayment.Core.Models {
    public class ActivationModel : BaseModel {
        public ActivationModel() {
            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[ActivationModel:ActivationModel]" );
        }

        public bool ExecuteService<T>( Action<VALVALIX.MobilePayment.Core.WebServices.AutoActivateResponse> oCallback ) where T : new() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[ActivationModel:ExecuteService]" );

            VALVALIX.MobilePayment.Core.WebServices.ActivateStorePumpRequest oActivateStorePumpRequest = new VALVALIX.MobilePayment.Core.WebServices.ActivateStorePumpRequest();

            VALVALIX.MobilePayment.Core.WebServices.ActivateStorePumpService oActivateStorePumpService = new VALVALIX.MobilePayment.Core.WebServices.ActivateStorePumpService( oActivateStorePumpRequest );

            // Execute decides when this lambda runs; nothing in this method waits for it, so the
            // response arrives only through oCallback.
            oActivateStorePumpService.Execute<VALVALIX.MobilePayment.Core.WebServices.AutoActivateResponse>( (VALVALIX.MobilePayment.Core.WebServices.AutoActivateResponse oAutoActivateResponse) => {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[ActivationModel:ExecuteService:anonymous] ACTIVATE STORE PUMP" );

                if( oAutoActivateResponse != null ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[ActivationModel:ExecuteService:anonymous] oAutoActivateResponse=" + oAutoActivateResponse.ToString() );
                }

                // Reached for a null response too, so the callback must accept null; in that case
                // only the trace above is skipped.
                oCallback( oAutoActivateResponse );
            } );

            return bSuccess;
        }

        public bool ExecuteCancelActivationService<T>( Action<CancelCardTransactionResponse> oCallback ) where T : new() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[ActivationModel:ExecuteCancelActivationService]" );

            CancelCardTransactionRequest oCancelCardTransactionRequest = new CancelCardTransactionRequest();

            CancelCardTransactionService oCancelCardTransactionService = new CancelCardTransactionService( oCancelCardTransactionRequest );

            // Follows the same pattern as ExecuteService: an unfilled request, a traced response,
            // and oCallback called whether or not the response is null.
            oCancelCardTransactionService.Execute<CancelCardTransactionResponse>( (CancelCardTransactionResponse oCancelCardTransactionResponse) => {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[ActivationModel:ExecuteCancelActivationService:anonymous] CANCEL CARD TRANSACTION" );

                if( oCancelCardTransactionResponse != null ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[ActivationModel:ExecuteCancelActivationService:anonymous] oCancelCardTransactionResponse=" + oCancelCardTransactionResponse.ToString() );
                }

                oCallback( oCancelCardTransactionResponse );
            } );

            return bSuccess;
        }
    }
}
