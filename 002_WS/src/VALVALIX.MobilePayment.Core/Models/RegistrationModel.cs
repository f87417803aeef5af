/*
 * Follows a browser-based enrollment flow by classifying each page URL the host reports and
 * driving a Stateless state machine from the result. The constructor stores the URL tokens and
 * builds a machine in Ready. HandleNavigation matches a URL against the tokens in a fixed order,
 * fires one trigger and maps the resulting state to a NavigationAction. Triggers a state does not
 * permit are rerouted to Error, so out-of-order pages end in Failed. The user id read from the
 * hosted page URL is kept in UserID, appended by GetRegistrationUrl, and survives
 * ResetStateMachine.
 */
using BririDex.Shared.Core.Models;
using System;
using System.Threading.Tasks;
using Stateless;


using VALVALIX.MobilePayment.Core.Utilities;


namespace VALVALIX.MobilePayment.Core.Models {
    public class RegistrationModel : BaseModel {
        /// <summary>
        /// Restart is returned when the machine is in Failed, Complete when it is in Successful,
        /// and Continue for every other state.
        /// </summary>
        public enum NavigationAction {
            Continue,
            Restart,
            Complete,
        }

        protected enum RegistrationState {
            Ready,
            EnrollRequest,
            HostedRequest,
            ResultSubmit,
            Successful,
            Failed,
            Complete
        }

        /// <summary>
        /// The four Url triggers come from token matches in HandleNavigation. Error is fired for a
        /// null URL, a failed load, an unmatched URL, a hosted page lacking its token or user id,
        /// or any trigger the current state does not permit.
        /// </summary>
        protected enum RegistrationTrigger {
            EnrollRequestUrl,
            HostedRequestUrl,
            ResultSubmitUrl,
            CompleteUrl,
            Error,
            AutomatedDone
        }

        public string EnrollmentUrl { get; protected set; }
        /// <summary>
        /// Each token is matched as a case-insensitive substring of the whole URL, so it must be
        /// non-null or ToLower throws; an empty token matches every URL.
        /// </summary>
        public string EnrollmentUrlToken { get; protected set; }
        public string HostedPageUrlToken { get; protected set; }
        public string ResultUrlToken { get; protected set; }
        public string CompleteUrlToken { get; protected set; }
        /// <summary>
        /// Starts empty, so GetRegistrationUrl adds no query parameter until a hosted page URL
        /// supplies a user id.
        /// </summary>
        public string UserID { get; protected set; }

        /// <summary>
        /// Used both when appending the user id in GetRegistrationUrl and when reading it back from
        /// the hosted page URL.
        /// </summary>
        protected string HTTP_GET_PARAMETER_USERID = "user";

        protected StateMachine<RegistrationState, RegistrationTrigger> m_oStateMachine;

        public RegistrationModel( string sEnrollmentUrl, string sEnrollmentUrlToken, string sHostedPageUrlToken, string sResultUrlToken, string sCompleteUrlToken ) {
            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:RegistrationModel]" );
            this.EnrollmentUrl = sEnrollmentUrl;

            this.EnrollmentUrlToken = sEnrollmentUrlToken;
            this.HostedPageUrlToken = sHostedPageUrlToken;
            this.ResultUrlToken = sResultUrlToken;
            this.CompleteUrlToken = sCompleteUrlToken;

            this.UserID = "";

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:RegistrationModel] this=" + this.ToString() );

            ResetStateMachine();
        }

        /// <summary>
        /// With EnrollmentUrl "E" and UserID "abc" the result is "E?user=abc"; an empty or null
        /// UserID returns EnrollmentUrl unchanged.
        /// </summary>
        public string GetRegistrationUrl() {
            // [25-May] Account Service started to require prefilled userid on URL to enroll...

            string sGetParameter = "";
            if( (this.UserID != null) && (this.UserID.Length > 0) ) {
                sGetParameter = "?" + HTTP_GET_PARAMETER_USERID + "=" + this.UserID;
            }

            string sRegistrationUrl = this.EnrollmentUrl + sGetParameter;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:GetRegistrationUrl] sRegistrationUrl=" + sRegistrationUrl );

            return sRegistrationUrl;
        }

        /// <summary>
        /// Fires one trigger per call, plus a rerouted Error when that trigger is not permitted,
        /// then reads the resulting state. Typical trace from Ready: the enrollment URL gives
        /// EnrollRequest and Continue, and a hosted URL with token and user gives HostedRequest and
        /// Continue. A result URL then gives ResultSubmit and Continue, and a complete URL gives
        /// Successful and Complete.
        /// </summary>
        public NavigationAction HandleNavigation( string sUrl, bool bSuccess ) {
            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] sUrl=" + StringUtilities.ForceString( sUrl ) );
            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] bSuccess=" + bSuccess );

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] START State=" + m_oStateMachine.State );

            // A null URL or a navigation reported as unsuccessful skips matching and fires Error,
            // which from any configured state leads to Failed and Restart.
            if( (sUrl != null) && bSuccess ) {
                BaseUriParser oParser = new BaseUriParser( sUrl );
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] oParser=" + oParser.ToString() );

                // The first match wins, in this order: enrollment, hosted page, result, complete.
                // A URL containing several tokens is classified by the earliest.
                if( sUrl.ToLower().Contains( this.EnrollmentUrlToken.ToLower() ) ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Enrollment Page Url Match" );

                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Fire EnrollRequestUrl" );
                    m_oStateMachine.Fire( RegistrationTrigger.EnrollRequestUrl );

                } else if( sUrl.ToLower().Contains( this.HostedPageUrlToken.ToLower() ) ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Hosted Page Url Match" );

                    // The token is the fourth path segment and counts as missing when the URL has
                    // fewer than four segments.
                    string sToken = StringUtilities.ForceString( (oParser.Segments.Count >= 4) ? oParser.Segments[3] : "" );
                    string sUserId = StringUtilities.ForceString( oParser.Parameters[HTTP_GET_PARAMETER_USERID] );

                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] sToken=" + sToken );
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] sUserId=" + sUserId );

                    // [25-May] ...However, Account Service started to require prefilled userid on URL to enroll...
                    // NOTE: we need a user id as well...

                    if( sUserId.Length > 0 ) {
                        // UserID is kept even when the token is missing and Error fires below, so
                        // a later GetRegistrationUrl still carries it.
                        UserID = sUserId;
                    }

                    // Both the token and the user id are required. HostedRequest has no permit for
                    // this trigger, so a second hosted page in a row is rerouted to Error and ends
                    // in Failed.
                    if( (sToken.Length > 0) && (sUserId.Length > 0) ) {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Fire HostedRequestUrl" );
                        m_oStateMachine.Fire( RegistrationTrigger.HostedRequestUrl );
                    } else {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Fire Error" );
                        m_oStateMachine.Fire( RegistrationTrigger.Error );
                    }
                } else if( sUrl.ToLower().Contains( this.ResultUrlToken.ToLower() ) ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Results Page Url Match" );

                    string sToken = oParser.Parameters["ID"];
                    string sReasonCode = oParser.Parameters["ReasonCode"];

                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] sToken=" + sToken );
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] sReasonCode=" + sReasonCode );

                    // Both branches fire ResultSubmitUrl, so ID and ReasonCode (accepted when
                    // ReasonCode is "1") affect only the log. ResultSubmitUrl is permitted only
                    // from HostedRequest and becomes Error from any other state.
                    if( ((sToken.Length > 0) && (sReasonCode.Length > 0)) && sReasonCode.Equals( "1" ) ) {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Fire FinalSubmitUrl" );
                        m_oStateMachine.Fire( RegistrationTrigger.ResultSubmitUrl );

                    } else {
                        BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Error, but fire FinalSubmitUrl so use can read the message ##### ##### ##### ##### ##### #####" );
                        m_oStateMachine.Fire( RegistrationTrigger.ResultSubmitUrl );
                    }
                } else if( sUrl.ToLower().Contains( this.CompleteUrlToken.ToLower() ) ) {
                    BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Complete Url Match" );
                    // CompleteUrl is permitted from every configured state, Failed included, so a
                    // complete page moves any of them to Successful and NavigationAction.Complete.
                    m_oStateMachine.Fire( RegistrationTrigger.CompleteUrl );

                } else {
                    // A URL matching none of the tokens is handled as an error even after
                    // Successful, which turns a finished flow into Restart.
                    m_oStateMachine.Fire( RegistrationTrigger.Error );
                }
            } else {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] Error. Fire Error" );
                m_oStateMachine.Fire( RegistrationTrigger.Error );
            }

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] FINAL State=" + m_oStateMachine.State );

            // Did we successfully Enroll?
            NavigationAction eNavigationAction = NavigationAction.Continue;

            // Only Failed and Successful are mapped; the intermediate states and Complete all
            // yield Continue.
            if( m_oStateMachine.IsInState( RegistrationState.Failed ) ) {
                eNavigationAction = NavigationAction.Restart;
            } else if( m_oStateMachine.IsInState( RegistrationState.Successful ) ) {
                eNavigationAction = NavigationAction.Complete;
            }

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleNavigation] eNavigationAction=" + eNavigationAction );

            return eNavigationAction;
        }

        /// <summary>
        /// Swaps in a new machine in Ready and drops the current state, while UserID and the tokens
        /// stay as they are. After a Restart this is the way back to Ready, since Failed can only
        /// be left by CompleteUrl or AutomatedDone.
        /// </summary>
        public bool ResetStateMachine() {
            bool bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:ResetStateMachine]" );

            if( m_oStateMachine != null ) {
                m_oStateMachine = null;
            }

            m_oStateMachine = this.CreateStateMachine();

            return bSuccess;
        }



        /// <summary>
        /// OnUnhandledTrigger catches any trigger the current state has no permit for and fires
        /// Error instead, so Stateless does not throw for out-of-order pages. Each OnEntry runs one
        /// Handle* method, which only logs and returns true, and that value is discarded.
        /// </summary>
        protected StateMachine<RegistrationState, RegistrationTrigger> CreateStateMachine() {
            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:CreateStateMachine]" );

            var oStateMachine = new StateMachine<RegistrationState, RegistrationTrigger>( RegistrationState.Ready );

            oStateMachine.OnUnhandledTrigger( delegate ( RegistrationState state, RegistrationTrigger trigger ) {
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:CreateStateMachine:OnUnhandledTrigger] state=" + state );
                BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:CreateStateMachine:OnUnhandledTrigger] trigger=" + trigger );

                // This should never happen...
                oStateMachine.Fire( RegistrationTrigger.Error );
            } );

            // A result page is not permitted from Ready and becomes Error.
            oStateMachine.Configure( RegistrationState.Ready )
                .OnEntry( async delegate ( StateMachine<RegistrationState, RegistrationTrigger>.Transition t ) {
                    await HandleReady();
                } )
                .Permit( RegistrationTrigger.EnrollRequestUrl, RegistrationState.EnrollRequest )
                .Permit( RegistrationTrigger.HostedRequestUrl, RegistrationState.HostedRequest )
                .Permit( RegistrationTrigger.CompleteUrl, RegistrationState.Successful )
                .Permit( RegistrationTrigger.Error, RegistrationState.Failed );

            // Reloading the enrollment page re-enters EnrollRequest and runs its entry handler
            // again; a result page directly after enrollment becomes Error.
            oStateMachine.Configure( RegistrationState.EnrollRequest )
                .OnEntry( async delegate ( StateMachine<RegistrationState, RegistrationTrigger>.Transition t ) {
                    await HandleEnrollRequest();
                } )
                .PermitReentry( RegistrationTrigger.EnrollRequestUrl )
                .Permit( RegistrationTrigger.HostedRequestUrl, RegistrationState.HostedRequest )
                .Permit( RegistrationTrigger.CompleteUrl, RegistrationState.Successful )
                .Permit( RegistrationTrigger.Error, RegistrationState.Failed );

            oStateMachine.Configure( RegistrationState.HostedRequest )
                .OnEntry( async delegate ( StateMachine<RegistrationState, RegistrationTrigger>.Transition t ) {
                    await HandleHostedRequest();
                } )
                .Permit( RegistrationTrigger.EnrollRequestUrl, RegistrationState.EnrollRequest )
                .Permit( RegistrationTrigger.ResultSubmitUrl, RegistrationState.ResultSubmit )
                .Permit( RegistrationTrigger.CompleteUrl, RegistrationState.Successful )
                .Permit( RegistrationTrigger.Error, RegistrationState.Failed );

            // From here the enrollment page starts over, while a complete page or AutomatedDone
            // leads to Successful.
            oStateMachine.Configure( RegistrationState.ResultSubmit )
                .OnEntry( async delegate ( StateMachine<RegistrationState, RegistrationTrigger>.Transition t ) {
                    await HandleFinalSubmit();
                } )
                .Permit( RegistrationTrigger.EnrollRequestUrl, RegistrationState.EnrollRequest )
                .Permit( RegistrationTrigger.AutomatedDone, RegistrationState.Successful )
                .Permit( RegistrationTrigger.CompleteUrl, RegistrationState.Successful )
                .Permit( RegistrationTrigger.Error, RegistrationState.Failed );

            // Enrollment, hosted or result pages after success are rerouted to Error and end in
            // Failed; a repeated complete page re-enters Successful.
            oStateMachine.Configure( RegistrationState.Successful )
                .OnEntry( async delegate ( StateMachine<RegistrationState, RegistrationTrigger>.Transition t ) {
                    await HandleSuccessful();
                } )
                .Permit( RegistrationTrigger.AutomatedDone, RegistrationState.Complete )
                .PermitReentry( RegistrationTrigger.CompleteUrl )
                .Permit( RegistrationTrigger.Error, RegistrationState.Failed );

            // Error re-enters Failed, and enrollment, hosted or result pages are rerouted to
            // Error, so only a complete page, AutomatedDone or ResetStateMachine leaves it.
            oStateMachine.Configure( RegistrationState.Failed )
                .OnEntry( async delegate ( StateMachine<RegistrationState, RegistrationTrigger>.Transition t ) {
                    await HandleFailed();
                } )
                .Permit( RegistrationTrigger.AutomatedDone, RegistrationState.Complete )
                .Permit( RegistrationTrigger.CompleteUrl, RegistrationState.Successful )
                .PermitReentry( RegistrationTrigger.Error );

            return oStateMachine;
        }

        /// <summary>
        /// Entry handler for Ready; like every Handle* method here, it only logs and returns true.
        /// </summary>
        protected async Task<bool> HandleReady() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleReady]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleReady] bSuccess=" + bSuccess );

            return bSuccess;
        }

        protected async Task<bool> HandleEnrollRequest() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleEnrollRequest]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleEnrollRequest] bSuccess=" + bSuccess );

            return bSuccess;
        }

        protected async Task<bool> HandleEnrollSubmit() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleEnrollSubmit]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleEnrollSubmit] bSuccess=" + bSuccess );

            return bSuccess;
        }


        protected async Task<bool> HandleHostedRequest() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleHostedRequest]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleHostedRequest] bSuccess=" + bSuccess );

            return bSuccess;
        }

        protected async Task<bool> HandleHostedSubmit() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleHostedSubmit]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleHostedSubmit] bSuccess=" + bSuccess );

            return bSuccess;
        }




        protected async Task<bool> HandleFinalSubmit() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleFinalSubmit]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleFinalSubmit] bSuccess=" + bSuccess );

            return bSuccess;
        }


        /// <summary>
        /// Runs on entry to Successful and again on each CompleteUrl reentry.
        /// </summary>
        protected async Task<bool> HandleSuccessful() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleSuccessful]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleSuccessful] bSuccess=" + bSuccess );

            return bSuccess;
        }


        /// <summary>
        /// Runs on every entry into Failed, including each Error reentry.
        /// </summary>
        protected async Task<bool> HandleFailed() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleFailed]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleFailed] bSuccess=" + bSuccess );

            return bSuccess;
        }


        protected async Task<bool> HandleComplete() {
            bool bSuccess = false;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleComplete]" );

            bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace( "[RegistrationModel:HandleComplete] bSuccess=" + bSuccess );

            return bSuccess;
        }
    }
}
