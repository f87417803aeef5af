using VALVALIX.MobilePayment.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.Utilities;
using BririDex.Shared.Core.Models;
using System;

namespace VALVALIX.MobilePayment.Core.Models.Login
{
	/// <summary>
	/// Builds one login request. It writes user, location and store state into the static
	/// ServiceConfiguration, then runs FindStores (optional) and GetAuthToken, then the credit card
	/// validation check when needed. Any service that reads ServiceConfiguration sees these values
	/// once a LoginModel is constructed.
	/// </summary>
	public class LoginModel : BaseModel
	{
		protected Action<string> m_oMerchantIDChangedCallback;

		protected Action<GetAuthTokenResponse> m_oCallback;

		protected ServiceConfiguration.TransactionTypeEnum m_eTransactionType;

		protected string m_sEmail;

		protected string m_sPIN;

		protected float m_fLocationLatitude;

		protected float m_fLocationLongitude;

		protected DateTime m_dLocationTimestampUTC;

		protected int m_iPositionExpirationTimeoutInSeconds;

		protected bool m_bStoreRequiredForInside;

		protected int m_iSiteAuthorizationType;

		/// <summary>
		/// Initializes a new instance of the <see cref="VALVALIX.MobilePayment.Core.Models.Login.LoginModel"/> class.
		/// Called for each new login request.
		/// </summary>
		/// <param name="eTransactionType">E transaction type.</param>
		/// <param name="sEmail">S email.</param>
		/// <param name="sPIN">S PI.</param>
		/// <param name="fLocationLatitude">F location latitude.</param>
		/// <param name="fLocationLongitude">F location longitude.</param>
		/// <param name="dLocationTimestampUTC">D location timestamp UTC.</param>
		/// <param name="iPositionExpirationTimeoutInSeconds">I position expiration timeout in seconds.</param>
		/// <param name="bStoreRequiredForInside">If set to <c>true</c> b store required for inside.</param>
		/// <param name="iSiteAuthorizationType">I site authorization type.</param>
		public LoginModel(ServiceConfiguration.TransactionTypeEnum eTransactionType,
		                  string sEmail,
		                  string sPIN,
		                  float fLocationLatitude,
		                  float fLocationLongitude,
		                  DateTime dLocationTimestampUTC,
		                  int iPositionExpirationTimeoutInSeconds,
		                  bool bStoreRequiredForInside,
		                  int iSiteAuthorizationType)
		{
			Logger.Trace ("[LoginModel:LoginModel]");
			Logger.Trace ("[LoginModel:LoginModel] eTransactionType=" + eTransactionType);
			Logger.Trace ("[LoginModel:LoginModel] sEmail=" + sEmail);
			// Logs whether a PIN was given, never its value.
			Logger.Trace ("[LoginModel:LoginModel] sPIN=" + (string.IsNullOrEmpty (sPIN) ? "" : "****"));
			Logger.Trace ("[LoginModel:LoginModel] fLocationLatitude=" + fLocationLatitude);
			Logger.Trace ("[LoginModel:LoginModel] fLocationLongitude=" + fLocationLongitude);
			Logger.Trace ("[LoginModel:LoginModel] dLocationTimestampUTC=" + dLocationTimestampUTC);
			Logger.Trace ("[LoginModel:LoginModel] iPositionExpirationTimeoutInSeconds=" + iPositionExpirationTimeoutInSeconds);
			Logger.Trace ("[LoginModel:LoginModel] bStoreRequiredForInside=" + bStoreRequiredForInside);
			Logger.Trace ("[LoginModel:LoginModel] iSiteAuthorizationType=" + iSiteAuthorizationType);


			m_eTransactionType = eTransactionType;
			m_sEmail = sEmail;
			m_sPIN = sPIN;
			m_fLocationLatitude = fLocationLatitude;
			m_fLocationLongitude = fLocationLongitude;
			m_dLocationTimestampUTC = dLocationTimestampUTC;
			m_iPositionExpirationTimeoutInSeconds = iPositionExpirationTimeoutInSeconds;
			m_bStoreRequiredForInside = bStoreRequiredForInside;
			m_iSiteAuthorizationType = iSiteAuthorizationType;

			// Must run before IsLoginNecessary or ExecuteService. Both read the
			// UserLocationTimestamp that Initialize sets.
			Initialize ();
		}

		/// <summary>
		/// Called from constructor and methods that need to reset 
		/// the login dependent ServiceConfiguration properties for a specific user.
		/// </summary>
		protected void Initialize()
		{
			//
			// We set the static properties of ServiceConfiguration.
			// These values are used by various services.
			//
			ServiceConfiguration.Email = m_sEmail;
			ServiceConfiguration.PIN = m_sPIN;

			// Check geolocation expiration.
			TimeSpan tsAge = DateTime.UtcNow - m_dLocationTimestampUTC;
			bool bExpired = false;

			// A timeout of zero or less means the position never expires. With a timeout of 60, a
			// fix taken 90 seconds ago counts as expired, and one taken 30 seconds ago does not.
			if (m_iPositionExpirationTimeoutInSeconds > 0) 
			{
				bExpired = tsAge.TotalSeconds > m_iPositionExpirationTimeoutInSeconds;
			}

			Logger.Trace ("[LoginModel:Initialize] tsAge.TotalSeconds=" + tsAge.TotalSeconds);
			Logger.Trace ("[LoginModel:Initialize] tsAge.TotalMinutes=" + tsAge.TotalMinutes);
			Logger.Trace ("[LoginModel:Initialize] m_iPositionExpirationTimeoutInSeconds=" + m_iPositionExpirationTimeoutInSeconds);
			Logger.Trace ("[LoginModel:Initialize] bExpired=" + bExpired);
			
			if (bExpired == false)
			{
				ServiceConfiguration.UserLocationLatitude = m_fLocationLatitude;
				ServiceConfiguration.UserLocationLongitude = m_fLocationLongitude;
				ServiceConfiguration.UserLocationTimestamp = m_dLocationTimestampUTC;
			}
			else
			{
				// DateTime.MinValue is the marker that IsLoginNecessary and ExecuteService read as
				// "no valid geolocation". The zero coordinates are not checked anywhere. Keep the
				// marker in step if this changes.
				ServiceConfiguration.UserLocationLatitude = 0.0f;
				ServiceConfiguration.UserLocationLongitude = 0.0f;
				ServiceConfiguration.UserLocationTimestamp = DateTime.MinValue;
			}

			// These are cleared on every login so a store or pump picked in an earlier session is
			// not carried into this one.
			ServiceConfiguration.StoreCode = "";
			ServiceConfiguration.PumpID = ServiceConfiguration.UNINITIALIZED;
			ServiceConfiguration.StoreCodeGeolocated = "";

			// Only a value defined in SiteAuthorizationType is stored. An undefined value leaves
			// SiteAuthorization as it was and only logs a warning.
			if (Enum.IsDefined (typeof(ServiceConfiguration.SiteAuthorizationType), m_iSiteAuthorizationType)) 
			{
				ServiceConfiguration.SiteAuthorization = (ServiceConfiguration.SiteAuthorizationType)m_iSiteAuthorizationType;
			} 
			else 
			{
				Logger.Trace ("[LoginModel:Initialize] WARNING - Could not set SiteAuthorization");
			}

		} // END Initialize

		/// <summary>
		/// This the right time to check whether the GeoCoords we have are "good enough" to proceed to login, 
		/// or we need to first do a CheckStores call first and then Login.
		/// </summary>
		/// <returns><c>true</c>, if login necessary, <c>false</c> otherwise.</returns>
		public bool IsLoginNecessary()
		{
			bool bNecessary = true;

			Logger.Trace ("[LoginModel:IsLoginNecessary]");

			// The timestamp, not the coordinates, decides validity. A real fix at 0,0 still counts
			// as valid.
			bool bValidGeolocation = ServiceConfiguration.UserLocationTimestamp != DateTime.MinValue;

			Logger.Trace ("[LoginModel:IsLoginNecessary] m_eTransactionType=" + m_eTransactionType);
			Logger.Trace ("[LoginModel:IsLoginNecessary] m_bStoreRequiredForInside=" + m_bStoreRequiredForInside);
			Logger.Trace ("[LoginModel:IsLoginNecessary] bValidGeolocation=" + bValidGeolocation);

			// Returns false only for an Inside transaction that requires a store and has no valid
			// geolocation. Every other combination logs in.
			if (
				(m_eTransactionType
				== ServiceConfiguration.TransactionTypeEnum.Inside)
				&&
				m_bStoreRequiredForInside
				&&
				bValidGeolocation == false
				) 
			{
				// Not necessary to login (pops message)...
				bNecessary = false;
			}
			// else, login (with or without FindStores).
			Logger.Trace ("[LoginModel:IsLoginNecessary] bNecessary=" + bNecessary);

			return bNecessary;
		}

		/// <summary>
		/// oCallback is invoked without a null check and exactly once on every path: after login
		/// only, or after login plus the validation query.
		/// </summary>
		public void ExecuteLoginAndValidation (Action<string> oMerchantIDChangedCallback, Action<LoginWithValidationExecuteResult> oCallback)
		{
			LoginWithValidationExecuteResult oResult = new LoginWithValidationExecuteResult ();

			Logger.Trace ("[LoginModel:ExecuteLoginAndValidation]");

			// Call Login service.
			ExecuteService<GetAuthTokenResponse> (oMerchantIDChangedCallback, (GetAuthTokenResponse oGetAuthTokenResponse) =>
				{
					Logger.Trace ("[LoginModel:ExecuteLoginAndValidation] Login Execution complete!");
					Logger.Trace ("[LoginModel:ExecuteLoginAndValidation] oGetAuthTokenResponse="+StringUtilities.ForceString(oGetAuthTokenResponse));
					bool bLoginServiceSuccess = false;
					bool bCheckValidationState = false;
					Error oError = null;

					bool bValidationServiceSuccess = false;
					Error oValidationError = null;

					if (oGetAuthTokenResponse != null)
					{
						// Cache these values for use by most services (not all though).

						// AuthToken specific.
						ServiceConfiguration.Token = oGetAuthTokenResponse.Token;
						ServiceConfiguration.SessionID = oGetAuthTokenResponse.SessionID;

						if (oGetAuthTokenResponse.PseudoCardNumber != null) 
						{
							ServiceConfiguration.DisplayCardResponse = oGetAuthTokenResponse.PseudoCardNumber; // We only got PseudoCardNumber.
						} 
						else if (oGetAuthTokenResponse.LoyaltyCardNumber != null) 
						{
							ServiceConfiguration.DisplayCardResponse = oGetAuthTokenResponse.LoyaltyCardNumber; // We got LoyaltyCardNumber (including v1 users in we are in FormB2.
						} 
						else 
						{
							// Icing on the cake...set the value to null, and FormMask doesn't appear for this login.
							ServiceConfiguration.DisplayCardResponse = null;
						}

						// Login status...
						oError = oGetAuthTokenResponse.Error;

						if(oError != null)
						{
							oResult.ErrorCode = oError.ID;
							oResult.ErrorMessage = oError.Message;

							// Success is set only when the login error object says Success. A null
							// response, a null Error or any other ID leaves Success unset.
							if (oError.ValidatedID == Error.ErrorIDEnum.Success) {
								// We MIGHT be done here...
								bLoginServiceSuccess = true;
								oResult.Success = true;
								oResult.Navigation = LoginWithValidationExecuteResult.NavigationType.Normal;
							} 
							else if (oError.ValidatedID == Error.ErrorIDEnum.CreditCardNotValidated) {
								bCheckValidationState = true;
							}
						}
					}

					Logger.Trace ("[LoginModel:ExecuteLoginAndValidation] bLoginServiceSuccess=" + bLoginServiceSuccess);
					Logger.Trace ("[LoginModel:ExecuteLoginAndValidation] bCheckValidationState=" + bCheckValidationState);

					if (bCheckValidationState) 
					{
						// We got a valid response, but premium validation status is not yet complete.
						ValidationModel oValidationModel = new ValidationModel ();

						oValidationModel.DoGetCreditCardValidationState ((WebServices.GetCreditCardValidationState.GetCreditCardValidationStateResponse oGetCreditCardValidationStateResponse) =>
							{
								Logger.Trace("[LoginModel:ExecuteLoginAndValidation] Validation Execution complete!");
								Logger.Trace("[LoginModel:ExecuteLoginAndValidation] oGetCreditCardValidationStateResponse="+StringUtilities.ForceString(oGetCreditCardValidationStateResponse));

								if(oGetCreditCardValidationStateResponse != null)
								{
									oValidationError = oGetCreditCardValidationStateResponse.Error;

									// A validation response whose Error is null is treated as a
									// failed query. The callback then gets the login's
									// CreditCardNotValidated code.
									if(oValidationError != null)
									{
										oResult.ErrorCode = oValidationError.ID;
										oResult.ErrorMessage = oValidationError.Message;

										if (oValidationError.ValidatedID == Error.ErrorIDEnum.Success) 
										{
											bValidationServiceSuccess = true;
										}
									}
								}

								Logger.Trace("[LoginModel:ExecuteLoginAndValidation] bValidationServiceSuccess=" + bValidationServiceSuccess);

								if (bValidationServiceSuccess) 
								{
									WebServices.Types.eCreditCardValidationStateType eValidationState = oGetCreditCardValidationStateResponse.CreditCardValidationState;

									Logger.Trace("[LoginModel:ExecuteLoginAndValidation] eValidationState=" + eValidationState);

									switch(eValidationState)
									{
									case WebServices.Types.eCreditCardValidationStateType.InitialChargeVerified:
										// This means a validation SUCCESS...
										oResult.Success = true;
										oResult.Navigation = LoginWithValidationExecuteResult.NavigationType.Normal;
										break;
									case WebServices.Types.eCreditCardValidationStateType.CardRegistered:
									case WebServices.Types.eCreditCardValidationStateType.InitialChargeIssued:
									case WebServices.Types.eCreditCardValidationStateType.VerificationAttemptFailed:
										// This MIGHT mean a continue SUCCESS...but we want to ask 
										// for the user to PROCEED to validation.
										oResult.Success = true;
										oResult.Navigation = LoginWithValidationExecuteResult.NavigationType.Validation;
										break;
									// Success stays unset here and in the default case. ErrorCode
									// then carries the validation state's numeric value, not a
									// service error ID.
									case WebServices.Types.eCreditCardValidationStateType.VerificationRetryLimitExceeded:
										oResult.ErrorCode = (int)eValidationState;
										oResult.ErrorMessage = "Validation retry limit exceeded.";
										break;
									case WebServices.Types.eCreditCardValidationStateType.Unknown:
									default:
										oResult.ErrorCode = (int)eValidationState;
										oResult.ErrorMessage = "Unknown validation error.";
										break;
									} // END SWITCH

									Logger.Trace ("[LoginModel:ExecuteLoginAndValidation] Validation success. oResult=" + oResult.ToString ());

									// ALL DONE...LOGIN AND THEN VALIDATION SUCCESS...
									oCallback.Invoke(oResult);
								}
								else 
								{
									// ALL DONE...LOGIN AND THEN VALIDATION ERROR...
									Logger.Trace ("[LoginModel:ExecuteLoginAndValidation] Validation error. oResult=" + oResult.ToString ());

									oCallback.Invoke(oResult);
								}
							});
					} 
					else 
					{
						// ALL DONE...LOGIN ONLY SUCCESS...
						Logger.Trace ("[LoginModel:ExecuteLoginAndValidation] Login only. oResult=" + oResult.ToString ());

						oCallback.Invoke (oResult);
					}
				});
		}

		/// <summary>
		/// Runs the login, with a FindStores call first when the geolocation is valid 
		/// and stores are not skipped.
		/// </summary>
		/// <param name="oMerchantIDChangedCallback">Invoke this Callback immediately from here, if not null, 
		/// as soon as a valid MerchantID is potentially available (even if other service aspects fail).</param>
		/// <param name="oCallback">Invoke this Callback immediately from the service, if not null, when completed.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public bool ExecuteService<T>(Action<string> oMerchantIDChangedCallback, Action<GetAuthTokenResponse> oCallback) where T : new()
		{
			bool bSuccess = false;

			Logger.Trace ("[LoginModel:ExecuteService]");

			// Kept in fields because DoFindStores takes no parameters and reads them when
			// FindStores completes. A second call before that completes replaces them.
			m_oMerchantIDChangedCallback = oMerchantIDChangedCallback;
			m_oCallback = oCallback;

			bool bValidGeolocation = ServiceConfiguration.UserLocationTimestamp != DateTime.MinValue;
			bool bSkipFindStores = false;

			// For an Inside transaction that does not require a store, FindStores is skipped even
			// with a valid position.
			if (m_eTransactionType == ServiceConfiguration.TransactionTypeEnum.Inside
			    &&
			    m_bStoreRequiredForInside == false
			    ) 
			{
				bSkipFindStores = true;
			}

			Logger.Trace ("[LoginModel:ExecuteService] bValidGeolocation=" + bValidGeolocation);
			Logger.Trace ("[LoginModel:ExecuteService] bSkipFindStores=" + bSkipFindStores);

			if (
				bValidGeolocation 
				&& 
				bSkipFindStores == false) {
				// FindStores always continues into DoGetAuthToken, whatever its outcome.
				DoFindStores ();
			} else {
				// For example...don't check stores but rather MOP only inside...  
				DoGetAuthToken (oMerchantIDChangedCallback, oCallback);
			}

			return bSuccess;
		}

		protected void DoFindStores()
		{
			ExecuteFindStores<FindStoresResponse>((FindStoresResponse oFindStoresResponse) =>
				{
					Logger.Trace("[LoginModel:DoFindStores] FIND STORES Complete");
					bool bServiceSuccess = false;
					Error oError = null;
					
					if(oFindStoresResponse != null)
					{
						oError = oFindStoresResponse.Error;
						
						// A response with a null Error is treated as failure, the same as an error
						// ID.
						if(oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
						{
							bServiceSuccess = true;
						}
					}
					
					Logger.Trace("[LoginModel:DoFindStores] bServiceSuccess="+bServiceSuccess);
					
					if(bServiceSuccess)
					{
						// Cache/save these values for use by other services (not all though)...
						
						// FindStores specific (make sure location was used for FindStores)
						// Save off StoreCode if there was only 1 store...
						System.Collections.Generic.List<MPayStoreLocation> oSLs = oFindStoresResponse.Stores;
						
						if (oSLs != null && oSLs.Count > 0) 
						{
							// There can be more than 1 store returned...just save the 1st one here...
							ServiceConfiguration.StoreCodeGeolocated = oSLs [0].StoreCode;
						}
					}
					
					Logger.Trace("[LoginModel:DoFindStores] ServiceConfiguration.StoreCodeGeolocated=" + ServiceConfiguration.StoreCodeGeolocated);

					// Uses the callbacks kept by ExecuteService, not parameters.
					DoGetAuthToken (m_oMerchantIDChangedCallback, m_oCallback);
				});
		}

		protected void DoGetAuthToken(Action<string> oMerchantIDChangedCallback, Action<GetAuthTokenResponse> oCallback)
		{
			DoGetAuthTokenNoRetry((GetAuthTokenResponse oFirstGetAuthTokenResponse) =>
				{
					Logger.Trace("[LoginModel:DoGetAuthToken] FIRST ATTEMPT -- GET AUTH TOKEN Complete");
					bool bRetry = false;
					
					if(oFirstGetAuthTokenResponse != null)
					{
						Logger.Trace("[LoginModel:DoGetAuthToken] oFirstGetAuthTokenResponse="+oFirstGetAuthTokenResponse);
						// Retries only when the server reports a parent merchant and returns a
						// non-empty MerchantID.
						if (
							oFirstGetAuthTokenResponse.Error != null
							&& oFirstGetAuthTokenResponse.Error.ValidatedID == Error.ErrorIDEnum.RequestMerchantWasParentMerchant
							&& oFirstGetAuthTokenResponse.MerchantID != null
							&& oFirstGetAuthTokenResponse.MerchantID.Length > 0) 
						{
							// Save off MerchantID and make another call to get the rest of AuthToken
							bRetry = true;
						}
					}
					
					Logger.Trace("[LoginModel:DoGetAuthToken] bRetry=" + bRetry);
					
					if(bRetry)
					{
						// Set the actual MerchantID here vs. in the 1st try in ExecuteGetAuth...
						ServiceConfiguration.MerchantID = oFirstGetAuthTokenResponse.MerchantID;
						if (oMerchantIDChangedCallback != null) 
						{
							oMerchantIDChangedCallback (oFirstGetAuthTokenResponse.MerchantID);
						} 
						else 
						{
							Logger.Trace ("[LoginModel:DoGetAuthToken] WARNING");
							Logger.Trace ("[LoginModel:DoGetAuthToken] WARNING -- No callback to save MerchantID");
							Logger.Trace ("[LoginModel:DoGetAuthToken] WARNING");
						}

						// This is the only retry. The second response goes to oCallback as is,
						// even if it again reports a parent merchant.
						DoGetAuthTokenNoRetry((GetAuthTokenResponse oSecondGetAuthTokenResponse) =>
							{
								Logger.Trace("[LoginModel:DoGetAuthToken] SECOND ATTEMPT -- GET AUTH TOKEN Complete");
								Logger.Trace ("[LoginModel:DoGetAuthToken] CALLBACK with SECOND result");
								
								// Return second result when we retry.
								if(oCallback != null)
								{
									oCallback(oSecondGetAuthTokenResponse);
								}
							});
					}
					else
					{
						Logger.Trace ("[LoginModel:DoGetAuthToken] CALLBACK with FIRST result");
						// Return first result when a retry is NOT needed.
						
						if(oCallback != null) 
						{
							oCallback(oFirstGetAuthTokenResponse);
						}
					}
				});
		}

		protected void DoGetAuthTokenNoRetry(Action<GetAuthTokenResponse> oCallback)
		{
			ExecuteGetAuthToken<GetAuthTokenResponse>((GetAuthTokenResponse oGetAuthTokenResponse) =>
				{
					Logger.Trace("[LoginModel:DoGetAuthTokenNoRetry] GET AUTH TOKEN Complete");
					bool bServiceSuccess = false;
					Error oError = null;
					
					if(oGetAuthTokenResponse != null)
					{
						// Cache these values for use by most services (not all though).
						
						// AuthToken specific...
						ServiceConfiguration.Token = oGetAuthTokenResponse.Token;
						ServiceConfiguration.SessionID = oGetAuthTokenResponse.SessionID;
						
						// PseudoCardNumber takes precedence over LoyaltyCardNumber.
						if(oGetAuthTokenResponse.PseudoCardNumber != null)
						{
							ServiceConfiguration.DisplayCardResponse = oGetAuthTokenResponse.PseudoCardNumber; // We only got PseudoCardNumber...
						}
						else if (oGetAuthTokenResponse.LoyaltyCardNumber != null)
						{
							ServiceConfiguration.DisplayCardResponse = oGetAuthTokenResponse.LoyaltyCardNumber; // We got LoyaltyCardNumber (including v1 users in we are in FormB2...
						}
						else
						{
							// Icing on the cake...set the value to null, and FormMask doesn't appear for this login...
							ServiceConfiguration.DisplayCardResponse = null;
						}
						
						// Login status...
						oError = oGetAuthTokenResponse.Error;
						
						if(oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
						{
							// We MIGHT be done here...
							bServiceSuccess = true;
						}
					}
					
					// bServiceSuccess is only logged. The callback receives the response, possibly
					// null, either way.
					Logger.Trace("[LoginModel:DoGetAuthTokenNoRetry] bServiceSuccess="+bServiceSuccess);
					
					if(oCallback != null)
					{
						oCallback(oGetAuthTokenResponse);
					}
				});
		}

		protected void ExecuteFindStores<T>(Action<FindStoresResponse> oCallback) where T : new()
		{
			Logger.Trace ("[LoginModel:ExecuteFindStores]");
			FindStoresService oFindStoresService = new FindStoresService (new FindStoresRequest ());

			oFindStoresService.Execute<FindStoresResponse> ((FindStoresResponse oFindStoresResponse) =>
				{
					Logger.Trace("[LoginModel:ExecuteFindStores:anonymous] FIND STORES");
					
					if(oFindStoresResponse != null) {
						Logger.Trace("[LoginModel:ExecuteFindStores:anonymous] oFindStoresResponse=" + oFindStoresResponse.ToString());
					}
					oCallback(oFindStoresResponse);
				});
		}

		protected void ExecuteGetAuthToken<T>(Action<GetAuthTokenResponse> oCallback) where T : new()
		{
			Logger.Trace ("[LoginModel:ExecuteGetAuthToken]");
			GetAuthTokenService oGetAuthTokenService = new GetAuthTokenService (new Customer());

			oGetAuthTokenService.Execute<GetAuthTokenResponse> ((GetAuthTokenResponse oAuthTokenResponse) =>
				{
					Logger.Trace("[LoginModel:ExecuteGetAuthToken:anonymous] GET AUTH TOKEN");
					
					if(oAuthTokenResponse != null) {
						Logger.Trace("[LoginModel:ExecuteGetAuthToken:anonymous] oAuthTokenResponse=" + oAuthTokenResponse.ToString());
					}
					oCallback(oAuthTokenResponse);
				});
		}
	}
}
