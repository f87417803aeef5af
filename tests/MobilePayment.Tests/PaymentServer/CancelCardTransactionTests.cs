using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

namespace MobilePayment.Tests
{
    [Collection(PaymentServerFixture.Collection)]
    public class CancelCardTransactionTests
    {
        private readonly PaymentServerFixture m_oServer;

        public CancelCardTransactionTests(PaymentServerFixture oServer)
        {
            m_oServer = oServer;
        }

        private async Task<JsonNode> Call(string sMethod, string sJson)
        {
            using HttpClient oClient = new HttpClient();
            oClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.ASCII.GetBytes(PaymentServerFixture.Username + ":" + PaymentServerFixture.Password)));
            HttpResponseMessage oResponse = await oClient.PostAsync(m_oServer.RootUrl + "AuthTypeBasic/" + sMethod, new StringContent(sJson, Encoding.UTF8, "application/json"));
            return JsonNode.Parse(await oResponse.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task CancelCancelsTheStoreAndPumpTheRequestNames()
        {
            string sToken = (string)(await Call("GetAuthToken", "{\"Email\":\"pat@example.com\",\"PIN\":\"1234\",\"MerchantID\":\"M-1001\"}"))["Token"];
            string Pump(uint uPump) => "{\"Token\":\"" + sToken + "\",\"MerchantID\":\"M-1001\",\"Store\":{\"StoreCode\":\"1001\",\"PumpID\":" + uPump + "}}";
            await Call("ActivateStorePump", Pump(3));
            await Call("ActivateStorePump", Pump(1));

            Assert.Equal("Pump 3 at store #1001 is cancelled.", (string)(await Call("CancelCardTransaction", Pump(3)))["DisplayMessage"]);
            Assert.Equal(1101, (int)(await Call("CancelCardTransaction", Pump(3)))["Error"]["ID"]);
            Assert.Equal("Pump 1 at store #1001 is cancelled.", (string)(await Call("CancelCardTransaction", Pump(1)))["DisplayMessage"]);
        }
    }
}
