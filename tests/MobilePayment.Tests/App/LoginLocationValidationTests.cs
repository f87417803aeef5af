/*
 * Checks when LoginModel decides that a login is needed, based on transaction type, store
 * requirement, the age of the location fix and its expiry. It then runs login with card validation
 * against the shared payment server through to a verified amount. The server keeps each user's
 * validation state between calls, so the steps of the second test depend on their order. The
 * constructor points ServiceConfiguration at the server, and Dispose resets it.
 */
using System;
using System.Threading.Tasks;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.Models.Login;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.GetCreditCardValidationStateByToken;
using VALVALIX.MobilePayment.Core.WebServices.Types;
using VALVALIX.MobilePayment.Core.WebServices.VerifyCreditCardValidationAmount;
using Xunit;

namespace MobilePayment.Tests.App
{
    [Collection(AppFixture.Collection)]
    public class LoginLocationValidationTests : IDisposable
    {
        public LoginLocationValidationTests(PaymentServerFixture oServer)
        {
            AppFixture.PointAt(oServer);
        }

        public void Dispose() => AppFixture.Reset();

        [Fact]
        public void LoginIsNotNecessaryInsideWhenAStoreIsRequiredAndTheFixIsStale()
        {
            // The fix time is set iFixAgeSeconds before now, in UTC, so each case controls how old
            // the fix is.
            bool Necessary(ServiceConfiguration.TransactionTypeEnum eType, bool bStoreRequired, int iFixAgeSeconds, int iExpirationSeconds) =>
                new LoginModel(eType, "pat@example.com", "1234", 38.5f, -97.5f, DateTime.UtcNow.AddSeconds(-iFixAgeSeconds), iExpirationSeconds, bStoreRequired, 1).IsLoginNecessary();

            // For an inside sale that needs a store, a fix 600 seconds old with a 300-second
            // expiry makes login unnecessary, and the fix is not stored.
            Assert.False(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, true, 600, 300));
            Assert.Equal(DateTime.MinValue, ServiceConfiguration.UserLocationTimestamp);
            // A 10-second-old fix is fresh, so login is needed and the position is copied into
            // ServiceConfiguration.
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, true, 10, 300));
            Assert.Equal(38.5f, ServiceConfiguration.UserLocationLatitude);
            // An expiry of 0 does not make the 600-second fix stale.
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, true, 600, 0));
            // Without the store requirement, or for an outside sale, login is needed whatever the
            // fix's age.
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, false, 600, 300));
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Outside, true, 600, 300));
        }

        [Fact]
        public async Task LoginAndValidationNavigatesToValidationUntilTheAmountIsVerified()
        {
            Task<LoginWithValidationExecuteResult> LoginAndValidation(string sPIN) => AppFixture.Call<LoginWithValidationExecuteResult>(c =>
                new LoginModel(ServiceConfiguration.TransactionTypeEnum.Outside, "lee@example.com", sPIN, 0f, 0f, DateTime.MinValue, 300, true, 1).ExecuteLoginAndValidation(null, c));

            LoginWithValidationExecuteResult oResult = await LoginAndValidation("0000");
            Assert.False(oResult.Success);
            // A wrong PIN fails with error code 101.
            Assert.Equal(101, oResult.ErrorCode);

            oResult = await LoginAndValidation("4321");
            Assert.True(oResult.Success);
            Assert.Equal(LoginWithValidationExecuteResult.NavigationType.Validation, oResult.Navigation);
            // The first valid login lands on the validation step and stores the server's user id.
            Assert.Equal(502L, ServiceConfiguration.UserID);

            ValidationModel oModel = new ValidationModel();
            GetCreditCardValidationStateByTokenResponse oState = await AppFixture.Call<GetCreditCardValidationStateByTokenResponse>(c => oModel.DoGetCreditCardValidationStateByToken(c));
            Assert.Equal(eCreditCardValidationStateType.InitialChargeIssued, oState.CreditCardValidationState);

            // A wrong amount leaves the card unvalidated and records a failed attempt. The right
            // amount, 0.52, verifies it.
            VerifyCreditCardValidationAmountResponse oWrong = await AppFixture.Call<VerifyCreditCardValidationAmountResponse>(c => oModel.ExecuteValidateAmount(0.25m, c));
            Assert.Equal(Error.ErrorIDEnum.CreditCardNotValidated, oWrong.Error.ValidatedID);
            Assert.Equal(eCreditCardValidationStateType.VerificationAttemptFailed, oWrong.CreditCardValidationState);

            VerifyCreditCardValidationAmountResponse oRight = await AppFixture.Call<VerifyCreditCardValidationAmountResponse>(c => oModel.ExecuteValidateAmount(0.52m, c));
            Assert.Equal(Error.ErrorIDEnum.Success, oRight.Error.ValidatedID);
            Assert.Equal(eCreditCardValidationStateType.InitialChargeVerified, oRight.CreditCardValidationState);

            // Once the card is verified, the same login navigates normally with error code 0.
            oResult = await LoginAndValidation("4321");
            Assert.True(oResult.Success);
            Assert.Equal(LoginWithValidationExecuteResult.NavigationType.Normal, oResult.Navigation);
            Assert.Equal(0, oResult.ErrorCode);
        }
    }
}
