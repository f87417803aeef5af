using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;


namespace BririDex.Shared.Core.WebServices
{
	/// <summary>
	/// Base for one JSON-over-HTTP call. It serializes the request, sends GET or POST to FullUrl
	/// and deserializes the reply to T. Subclasses override the hooks for auth, headers, timeout,
	/// validation and logging.
	/// </summary>
	public abstract class BaseService
    {
        // PROPERTIES

        // Service's task-specific URL segment
        public string ServiceUrlSegment { get; set; }

        // Service's method-specific URL segment
        public string MethodUrlSegment { get; set; }

        // Service' full URL = ServiceURLSegment + MethodURLSegment
        public string FullUrl { get { return ServiceUrlSegment + MethodUrlSegment; } }

        // Request-Response operation to be vonducted with the URL
        public OperationType OperationType { get; set; }

        // Service' authentication type (if any)
        public AuthenticationType AuthenticationType { get; set; }

        // Username for Authentication (if needed)
        public string Username { get; set; }

        // Password for Authentication (if needed)
        public string Password { get; set; }

        // Command/Operation to be executed with the Host Service
        public BaseRequest Request { get; set; }


        // CONSTRUCTORS

        // Default constructor is hidden
        private BaseService()
        {
            Logger.Trace("[BaseService:BaseService:1]");

            ServiceUrlSegment = "";
            MethodUrlSegment = "";
            OperationType = OperationType.Post;
            AuthenticationType = AuthenticationType.None;
            Username = "";
            Password = "";
            Request = null;
        }

        public BaseService(string sServiceUrlSegment, string sMethodUrlSegment, BaseRequest oRequest)
            : this()
        {
            Logger.Trace("[BaseService:BaseService:2]");

            ServiceUrlSegment = sServiceUrlSegment;
            MethodUrlSegment = sMethodUrlSegment;

            Request = oRequest;
        }


        // METHODS

        // Executes the service - callback style
        public bool Execute<T>(Action<T> oCallback) where T : BaseResponse, new()
        {
            Logger.Trace("[BaseService:Execute<T>:2]");

            return Execute(Request, oCallback);
        }

        /// <summary>
        /// Returns true at once. The call runs on a pool thread, and the callback is invoked on
        /// that thread, with null when the call failed. UI work in the callback must be marshalled
        /// back by the caller.
        /// </summary>
        public bool Execute<T>(BaseRequest oRequest, Action<T> oCallback) where T : BaseResponse, new()
        {
            bool bResult = true;

            Logger.Trace("[BaseService:Execute<T>]");

            ThreadPool.QueueUserWorkItem(async cb =>
            {
                // Execution is done on the thread pool!
                Logger.Trace("[BaseService:Execute<T>] Execute the service on separate thread");
                T oResponse = await ExecuteAsync<T>(oRequest);

                // Pass the response to the callback
                if (oCallback != null)
                {
                    Logger.Trace("[BaseService:Execute<T>] Invoke the callback");
                    oCallback(oResponse);
                }
            });

            return bResult;
        }


		// Executes the service - async/await style
		public async virtual Task<T> ExecuteAsync<T>() where T : BaseResponse, new()
		{
			Logger.Trace("[BaseService:ExecuteAsync<T>:2]");

			return await ExecuteAsync<T>(Request);
		}

		// This one is async await!
		public async virtual Task<T> ExecuteAsync<T>(BaseRequest oRequest) where T : BaseResponse, new()
        {
			// Returns null instead of throwing when sending, the status check or deserialization
			// fails. The exception is handed to LogTransaction.
			string sRequestJSON = null;
			string sResponseJSON = null;
			HttpResponseMessage oHttpResponseMessage = null;
			Exception oException = null;
			T oResponse = null;
			
			Logger.Trace("[BaseService:ExecuteAsync<T>] Execute");

			// Protect this external service request!
			try
            {
				Logger.Trace("[BaseService:ExecuteAsync<T>] FullUrl=" + StringUtilities.ForceString(FullUrl));

				// Serialize the request - if any
				if(oRequest != null)
                {
					sRequestJSON = JsonConvert.SerializeObject(oRequest, await SetRequestJsonSerializationSettings());
				}

				// Log the caller request (or at leat the JSON version of it)
				Logger.Trace("[BaseService:ExecuteAsync<T>] REQUEST JSON=" + StringUtilities.ForceString(sRequestJSON, "NULL!!"));

				HttpMessageHandler hmh = null;

				// Create an HTTP client
				using (HttpClient httpClient = hmh != null ? new HttpClient(hmh) : new HttpClient())
				{
					Logger.Trace("[BaseService:ExecuteAsync<T>] AuthenticationType=" + AuthenticationType);
					// No authentication gives a null header, which leaves Authorization unset.
					httpClient.DefaultRequestHeaders.Authorization = await SetRequestAuthenticationHeader();
                    // NOTE: Pass the headers - default are usually: Accept: json, Content-Type: json (for POST request)
					await SetRequestHeaders(httpClient.DefaultRequestHeaders);

					// Must be set before the first request; HttpClient throws
					// InvalidOperationException if Timeout changes after a send has started.
					httpClient.Timeout = await SetRequestTimeout();

                    // Execute (get the response) and log it!
					Logger.Trace("[BaseService:ExecuteAsync<T>] OperationType=" + OperationType);
					// The inner catch keeps the exception for LogTransaction and lets the
					// null-response branch below log the failure.
					try
					{
						if (OperationType == OperationType.Get)
						{
							oHttpResponseMessage = await httpClient.GetAsync(FullUrl);
						}
						else
						{
							// Every OperationType other than Get is sent as POST. A null request
							// body becomes empty content.
							oHttpResponseMessage = await httpClient.PostAsync(FullUrl, await SetRequestPostContent(sRequestJSON));
						}
					}
					catch (Exception e2)
					{
						Logger.Trace("[BaseService:ExecuteAsync<T>] EXCEPTION E2=" + e2.ToString());
						oException = e2;
					}

					// Get the JSON if the request was successful
					if (oHttpResponseMessage != null)
					{
						Logger.Trace("[BaseService:ExecuteAsync<T>] oHttpResponseMessage.StatusCode=" + oHttpResponseMessage.StatusCode);

						// A status the hook rejects leaves sResponseJSON null, so nothing is
						// deserialized and the result is null.
						if (await SetResponseIsValid(oHttpResponseMessage))
						{
							sResponseJSON = await oHttpResponseMessage.Content.ReadAsStringAsync();
						}
					}
					// Log here for now...
					else
					{
						Logger.Trace("[BaseService:ExecuteAsync<T>] oHttpResponseMessage is NULL");
					}
				}

				Logger.Trace("[BaseService:ExecuteAsync<T>] RESPONSE JSON=" + StringUtilities.ForceString(sResponseJSON));

				// If the JSON is > 500 characters - dump it maxed at 500 characters per write
				if ((sResponseJSON != null) && (sResponseJSON.Length > 500))
				{
					DumpJSON(sResponseJSON);
				}

				if (sResponseJSON != null)
				{
					oResponse = JsonConvert.DeserializeObject<T>(sResponseJSON, await SetResponseJsonDeserializationSettings());
				}
			}
			catch (Exception e)
            {
				Logger.Trace("[BaseService:ExecuteAsync<T>] EXCEPTION E=" + e.ToString());
				oException = e;
            }

			// Runs after both catch blocks, so every call is logged once, on success or failure,
			// even with no response message.
			await LogTransaction(StringUtilities.ForceString(MethodUrlSegment), StringUtilities.ForceString(FullUrl), sRequestJSON, sResponseJSON, oHttpResponseMessage, oException);

			Logger.Trace("[BaseService:ExecuteAsync<T>] oResult=" + StringUtilities.ForceString(oResponse, "NULL!!"));

			return oResponse;
        }

		protected virtual async Task<AuthenticationHeaderValue> SetRequestAuthenticationHeader()
		{
			AuthenticationHeaderValue oAuthenticationHeaderValue = null;

			if (AuthenticationType == AuthenticationType.Basic)
			{
				Logger.Trace("[BaseService:SetRequestAuthenticationHeader] HTTP Basic");

				// Sends Basic credentials as "Username:Password" in ASCII, then Base64. "a:b"
				// becomes "YTpi". Non-ASCII characters turn into '?'.
				oAuthenticationHeaderValue = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(string.Format("{0}:{1}", Username, Password))));
			}

			return oAuthenticationHeaderValue;
		}

		protected virtual async Task SetRequestHeaders(HttpRequestHeaders oRequestHeaders)
		{
			// DEFAULT DOES NOT NEED TO SET ANYTHING
		}

		protected virtual async Task<TimeSpan> SetRequestTimeout()
		{
			// DEFAULT IS 90 SECONDS
			// NOTE: Yes, we can set other timeouts for other requests/endpoints - within your own service layer implementation
			TimeSpan oTimeout = TimeSpan.FromSeconds(90);
			// The default is 90 seconds, logged as 90. Subclasses may override this per endpoint.
			Logger.Trace(string.Format("[BaseService:SetRequestTimeout] timeout={0}(s)", oTimeout.TotalSeconds));

            return oTimeout;
		}

		protected virtual async Task<StringContent> SetRequestPostContent(string sRequestJSON)
		{
			// Default (usually)...
			return new StringContent(sRequestJSON ?? "", Encoding.UTF8, "application/json");
		}

		/// <summary>
		/// Null lets Json.NET use its default settings.
		/// </summary>
		protected virtual async Task<JsonSerializerSettings> SetRequestJsonSerializationSettings()
		{
			// Null is OK - method is optional to override
			return null;
		}

		protected virtual async Task<JsonSerializerSettings> SetResponseJsonDeserializationSettings()
		{
			// Null is OK - method is optional to override
			return null;
		}

		/// <summary>
		/// By default only 2xx statuses count as valid, because IsSuccessStatusCode covers 200 to
		/// 299.
		/// </summary>
		protected virtual async Task<bool> SetResponseIsValid(HttpResponseMessage oHttpResponseMessage)
		{
			bool bValid = false;

			if (oHttpResponseMessage != null)
            {
				bValid = oHttpResponseMessage.IsSuccessStatusCode;
			}

			Logger.Trace("[BaseService:SetResponseIsValid] bValid=" + bValid.ToString());

			return bValid;
		}

		protected virtual async Task LogTransaction(string sMethodUrl, string sFullUrl, string sRequestJson, string sResponseJson, HttpResponseMessage oHttpResponseMessage, Exception oException)
		{
        }

        // Provided as a means to log the JSON in pieces - useful on the emulator because the JSON can be chunked off while logging
		public virtual void DumpJSON(string sJSON)
		{
			Logger.Trace("[BaseService:DumpJSON] Disabled");
		}

		public override string ToString()
		{
			return StringUtilities.GetProperties(this);
		}
	}
}
