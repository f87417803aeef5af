/*
 * Checks that the display properties of TransactionResult and GetPOSType read the fuel detail or
 * the inside-store detail according to TransactionStatus. When the status does not match, or the
 * detail is absent, they yield empty text or Unknown. Dispose resets the shared
 * ServiceConfiguration.
 */
using System;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.Types;
using Xunit;

namespace MobilePayment.Tests.App
{
    [Collection(AppFixture.Collection)]
    public class WebServiceRuleTests : IDisposable
    {
        public void Dispose() => AppFixture.Reset();

        [Fact]
        public void TransactionResultFieldsFollowTheKindOfSale()
        {
            TransactionResult oFuel = new TransactionResult
            {
                TransactionStatus = TransactionResult.eTransactionStatusType.FuelTransactionComplete,
                FuelTransactionResult = new FuelTransactionDetail { Amount = 1234.5m, FuelPrice = 3.2f, Quantity = 385.8f, UnitsOfMeasure = "Liter", TransactionID = 880042, NpcApprovalCode = "A1", PosType = eStorePosType.Verifone_SFC }
            };
            // An amount of 1234.5 is shown as "$1,234.50" and a price of 3.2 with three decimals
            // plus its unit. The quantity is followed by "Liter(s)".
            Assert.Equal(new[] { "$1,234.50", "$3.200/Liter", "385.8 Liter(s)", "880042", "A1" },
                new[] { oFuel.ResultAmount, oFuel.ResultUnitPrice, oFuel.ResultQuantity, oFuel.ResultTransactionID, oFuel.ResultApprovalCode });
            Assert.Equal(eStorePosType.Verifone_SFC, oFuel.GetPOSType());

            TransactionResult oInside = new TransactionResult
            {
                TransactionStatus = TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete,
                InsideStoreTransactionResult = new InsideStoreTransactionDetail { Amount = 4.5m, TransactionID = 7, NpcApprovalCode = "B2", PosType = eStorePosType.Verifone_Commander_AboveSite }
            };
            // An inside-store sale has no unit price or quantity, so both are empty.
            Assert.Equal(new[] { "$4.50", "", "", "7", "B2" },
                new[] { oInside.ResultAmount, oInside.ResultUnitPrice, oInside.ResultQuantity, oInside.ResultTransactionID, oInside.ResultApprovalCode });
            Assert.Equal(eStorePosType.Verifone_Commander_AboveSite, oInside.GetPOSType());

            TransactionResult oMissingDetail = new TransactionResult { TransactionStatus = TransactionResult.eTransactionStatusType.FuelTransactionComplete };
            TransactionResult oInProgress = new TransactionResult { TransactionStatus = TransactionResult.eTransactionStatusType.InProgress, FuelTransactionResult = oFuel.FuelTransactionResult };
            // A fuel status with no fuel detail yields empty strings rather than throwing.
            Assert.Equal("", oMissingDetail.ResultAmount + oMissingDetail.ResultQuantity + oMissingDetail.ResultApprovalCode);
            // An in-progress status ignores the fuel detail that is attached, for the text fields
            // and for the POS type alike.
            Assert.Equal("", oInProgress.ResultAmount + oInProgress.ResultTransactionID);
            Assert.Equal(eStorePosType.Unknown, oInProgress.GetPOSType());
        }
    }
}
