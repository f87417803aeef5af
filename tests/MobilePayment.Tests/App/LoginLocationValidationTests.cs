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
        private readonly PaymentServerFixture m_oServer;

        public LoginLocationValidationTests(PaymentServerFixture oServer)
        {
            m_oServer = oServer;
            AppFixture.PointAt(oServer);
        }

        public void Dispose() => AppFixture.Reset();

        [Fact]
        public async Task LoginWithAFreshFixFindsTheStoreFirstAndRetriesAParentMerchantAsItsChild()
        {
            AppFixture.PointAt(m_oServer, "M-1000");
            LoginModel oModel = new LoginModel(ServiceConfiguration.TransactionTypeEnum.Outside, "pat@example.com", "1234", 38.52f, -97.49f, DateTime.UtcNow, 300, true, 1);
            string sChangedMerchantID = null;

            GetAuthTokenResponse oResponse = await AppFixture.Call<GetAuthTokenResponse>(c => oModel.ExecuteService<GetAuthTokenResponse>(s => sChangedMerchantID = s, c));

            Assert.Equal(Error.ErrorIDEnum.Success, oResponse.Error.ValidatedID);
            Assert.Equal("1001", ServiceConfiguration.StoreCodeGeolocated);
            Assert.Equal("M-1001", sChangedMerchantID);
            Assert.Equal("M-1001", ServiceConfiguration.MerchantID);
            Assert.Equal(oResponse.Token, ServiceConfiguration.Token);
            Assert.Equal(7, ServiceConfiguration.Token.Length);
            Assert.Equal(ServiceConfiguration.SiteAuthorizationType.AboveSiteAuthorization, ServiceConfiguration.SiteAuthorization);
        }

        [Fact]
        public async Task LoginWithAWrongPinGivesError101WithoutLookingForStores()
        {
            GetAuthTokenResponse oResponse = await AppFixture.Login("pat@example.com", "9999");

            Assert.Equal(Error.ErrorIDEnum.InvalidEmailOrPin, oResponse.Error.ValidatedID);
            Assert.Equal("Invalid e-mail or PIN.", oResponse.Error.Message);
            Assert.Equal("", ServiceConfiguration.StoreCodeGeolocated);
        }

        [Fact]
        public void LoginIsNotNecessaryInsideWhenAStoreIsRequiredAndTheFixIsStale()
        {
            bool Necessary(ServiceConfiguration.TransactionTypeEnum eType, bool bStoreRequired, int iFixAgeSeconds, int iExpirationSeconds) =>
                new LoginModel(eType, "pat@example.com", "1234", 38.5f, -97.5f, DateTime.UtcNow.AddSeconds(-iFixAgeSeconds), iExpirationSeconds, bStoreRequired, 1).IsLoginNecessary();

            Assert.False(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, true, 600, 300));
            Assert.Equal(DateTime.MinValue, ServiceConfiguration.UserLocationTimestamp);
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, true, 10, 300));
            Assert.Equal(38.5f, ServiceConfiguration.UserLocationLatitude);
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, true, 600, 0));
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Inside, false, 600, 300));
            Assert.True(Necessary(ServiceConfiguration.TransactionTypeEnum.Outside, true, 600, 300));
        }

        [Fact]
        public async Task LocationGetsATokenForAStoreAndAStoresAddress()
        {
            string sLoginToken = (await AppFixture.Login("pat@example.com", "1234")).Token;
            LocationModel oModel = new LocationModel();

            ServiceConfiguration.StoreCode = "1002";
            GetAuthTokenResponse oToken = await AppFixture.Call<GetAuthTokenResponse>(c => oModel.ExecuteService<GetAuthTokenResponse>(c));
            Assert.Equal(Error.ErrorIDEnum.Success, oToken.Error.ValidatedID);
            Assert.Equal(oToken.Token, ServiceConfiguration.Token);
            Assert.NotEqual(sLoginToken, oToken.Token);

            ServiceConfiguration.StoreCode = "1003";
            GetStoreAddressResponse oAddress = await AppFixture.Call<GetStoreAddressResponse>(c => oModel.ExecuteService<GetStoreAddressResponse>(c));
            Assert.Equal(Error.ErrorIDEnum.Success, oAddress.Error.ValidatedID);
            Assert.Equal("Prairie Fuel Lakeside", ServiceConfiguration.MPayStoreLocation.StoreName);
            Assert.Equal("8 Shore Drive", ServiceConfiguration.MPayStoreLocation.Street);
            Assert.Equal(eStorePosType.Verifone_Commander_SiteLevel, ServiceConfiguration.MPayStoreLocation.PosType);

            ServiceConfiguration.StoreCode = "4040";
            oAddress = await AppFixture.Call<GetStoreAddressResponse>(c => oModel.ExecuteService<GetStoreAddressResponse>(c));
            Assert.Equal(Error.ErrorIDEnum.StoreNotConfigured, oAddress.Error.ValidatedID);
            Assert.Null(ServiceConfiguration.MPayStoreLocation);
        }

        [Fact]
        public async Task LoginAndValidationNavigatesToValidationUntilTheAmountIsVerified()
        {
            Task<LoginWithValidationExecuteResult> LoginAndValidation(string sPIN) => AppFixture.Call<LoginWithValidationExecuteResult>(c =>
                new LoginModel(ServiceConfiguration.TransactionTypeEnum.Outside, "lee@example.com", sPIN, 0f, 0f, DateTime.MinValue, 300, true, 1).ExecuteLoginAndValidation(null, c));

            LoginWithValidationExecuteResult oResult = await LoginAndValidation("0000");
            Assert.False(oResult.Success);
            Assert.Equal(101, oResult.ErrorCode);

            oResult = await LoginAndValidation("4321");
            Assert.True(oResult.Success);
            Assert.Equal(LoginWithValidationExecuteResult.NavigationType.Validation, oResult.Navigation);
            Assert.Equal(502L, ServiceConfiguration.UserID);

            ValidationModel oModel = new ValidationModel();
            GetCreditCardValidationStateByTokenResponse oState = await AppFixture.Call<GetCreditCardValidationStateByTokenResponse>(c => oModel.DoGetCreditCardValidationStateByToken(c));
            Assert.Equal(eCreditCardValidationStateType.InitialChargeIssued, oState.CreditCardValidationState);

            VerifyCreditCardValidationAmountResponse oWrong = await AppFixture.Call<VerifyCreditCardValidationAmountResponse>(c => oModel.ExecuteValidateAmount(0.25m, c));
            Assert.Equal(Error.ErrorIDEnum.CreditCardNotValidated, oWrong.Error.ValidatedID);
            Assert.Equal(eCreditCardValidationStateType.VerificationAttemptFailed, oWrong.CreditCardValidationState);

            VerifyCreditCardValidationAmountResponse oRight = await AppFixture.Call<VerifyCreditCardValidationAmountResponse>(c => oModel.ExecuteValidateAmount(0.52m, c));
            Assert.Equal(Error.ErrorIDEnum.Success, oRight.Error.ValidatedID);
            Assert.Equal(eCreditCardValidationStateType.InitialChargeVerified, oRight.CreditCardValidationState);

            oResult = await LoginAndValidation("4321");
            Assert.True(oResult.Success);
            Assert.Equal(LoginWithValidationExecuteResult.NavigationType.Normal, oResult.Navigation);
            Assert.Equal(0, oResult.ErrorCode);
        }
    }
}
