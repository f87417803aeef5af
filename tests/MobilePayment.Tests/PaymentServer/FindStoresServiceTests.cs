using System.Linq;
using System.Threading.Tasks;
using ServiceConfiguration = VALVALIX.MobilePayment.Core.WebServices.ServiceConfiguration;
using VALVALIX.MobilePayment.Core.WebServicesV2.FindStores;
using Xunit;

namespace MobilePayment.Tests
{
    [Collection(PaymentServerFixture.Collection)]
    public class FindStoresServiceTests
    {
        private readonly PaymentServerFixture m_oServer;

        public FindStoresServiceTests(PaymentServerFixture oServer)
        {
            m_oServer = oServer;
        }

        [Fact]
        public async Task FindStoresGivesTheMerchantsStoresInRangeNearestFirst()
        {
            ServiceConfiguration.RootUrl = m_oServer.RootUrl;
            ServiceConfiguration.AuthenticationType = ServiceConfiguration.AuthenticationTypeEnum.Basic;
            ServiceConfiguration.Username = PaymentServerFixture.Username;
            ServiceConfiguration.Password = PaymentServerFixture.Password;

            FindStoresRequest oRequest = new FindStoresRequest { SourceLatitude = 38.5f, SourceLongitude = -97.5f, RangeMiles = 30f, MerchantID = "M-1000" };
            FindStoresResponse oResponse = await new FindStoresService(oRequest).ExecuteAsync<FindStoresResponse>();

            Assert.Equal(0, oResponse.Error.ID);
            Assert.Equal(new[] { "1001", "1002" }, oResponse.Stores.Select(s => s.StoreCode));
            Assert.InRange(oResponse.Stores[1].DistanceMiles, 5.9f, 6.1f);
            Assert.Equal("Prairie Fuel Route 9", oResponse.Stores[1].StoreName);
        }
    }
}
