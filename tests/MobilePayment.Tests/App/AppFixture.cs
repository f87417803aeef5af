using System;
using System.Threading.Tasks;
using MobilePayment.Tests.Core;
using VALVALIX.MobilePayment.Core.Models.Login;
using VALVALIX.MobilePayment.Core.WebServices;
using Xunit;

namespace MobilePayment.Tests.App
{
    // The app-core tests share the static ServiceConfiguration, the container's settings and database, and one PaymentServer,
    // so their collection runs alone, after the collections that run side by side
    [CollectionDefinition(AppFixture.Collection, DisableParallelization = true)]
    public class AppCollection : ICollectionFixture<PaymentServerFixture>, ICollectionFixture<CoreFixture> { }

    public static class AppFixture
    {
        public const string Collection = "ServiceConfiguration, container and PaymentServer";

        // As the app's settings would: UseV2 off, the Host URL to the server, the service user, and the merchant
        public static void PointAt(PaymentServerFixture oServer)
        {
            // Resetting first clears whatever an earlier test left behind, such as a token, a user
            // ID or AppEventEnabled, so only the connection fields below differ from the start
            // values.
            Reset();
            ServiceConfiguration.RootUrl = oServer.RootUrl;
            ServiceConfiguration.Username = PaymentServerFixture.Username;
            ServiceConfiguration.Password = PaymentServerFixture.Password;
            ServiceConfiguration.MerchantID = "M-1001";
        }

        // Back to the values ServiceConfiguration starts with
        public static void Reset()
        {
            ServiceConfiguration.SetDefaultRootUrl(ServiceConfiguration.ServiceVersion.Version1);
            ServiceConfiguration.AuthenticationType = ServiceConfiguration.AuthenticationTypeEnum.Basic;
            ServiceConfiguration.TransactionType = ServiceConfiguration.TransactionTypeEnum.Outside;
            ServiceConfiguration.Username = ServiceConfiguration.Password = ServiceConfiguration.Email = ServiceConfiguration.PIN = "";
            ServiceConfiguration.MerchantID = ServiceConfiguration.Token = ServiceConfiguration.StoreCode = ServiceConfiguration.StoreCodeGeolocated = "";
            ServiceConfiguration.UserLocationLatitude = ServiceConfiguration.UserLocationLongitude = 0.0f;
            ServiceConfiguration.UserLocationTimestamp = DateTime.MinValue;
            ServiceConfiguration.PumpID = 0;
            ServiceConfiguration.SessionID = 0;
            ServiceConfiguration.UserID = -1L;
            ServiceConfiguration.MPayStoreLocation = null;
            ServiceConfiguration.DisplayCardResponse = null;
            ServiceConfiguration.SiteAuthorization = ServiceConfiguration.SiteAuthorizationType.NotSpecified;
            ServiceConfiguration.DisplayCardRequest = ServiceConfiguration.DisplayCardType.None;
            ServiceConfiguration.SelectedHistoryTransactionResult = null;
            ServiceConfiguration.AppEventEnabled = false;
        }

        // A model's callback as a task
        public static Task<T> Call<T>(Action<Action<T>> oStart)
        {
            // Continuations run off the thread that calls back, so the awaiting test does not run
            // inside the model's callback.
            TaskCompletionSource<T> oDone = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // TrySetResult ignores a second callback instead of throwing.
            oStart(oResult => oDone.TrySetResult(oResult));
            // A model that never calls back fails the test with a TimeoutException after 30
            // seconds instead of hanging the whole collection.
            return oDone.Task.WaitAsync(TimeSpan.FromSeconds(30));
        }

        // Logs in as LoginActivity does, without a position
        public static Task<GetAuthTokenResponse> Login(string sEmail, string sPIN)
        {
            LoginModel oModel = new LoginModel(ServiceConfiguration.TransactionTypeEnum.Outside, sEmail, sPIN, 0f, 0f, DateTime.MinValue, 300, true, 1);
            return Call<GetAuthTokenResponse>(c => oModel.ExecuteService<GetAuthTokenResponse>(null, c));
        }
    }
}
