using System;
using System.Diagnostics;
using System.Threading.Tasks;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.CancelCardTransaction;
using Xunit;

namespace MobilePayment.Tests.App
{
    [Collection(AppFixture.Collection)]
    public class PumpTransactionTests : IDisposable
    {
        private readonly PaymentServerFixture m_oServer;

        public PumpTransactionTests(PaymentServerFixture oServer)
        {
            m_oServer = oServer;
            AppFixture.PointAt(oServer);
        }

        public void Dispose() => AppFixture.Reset();

        // Logs in and activates a pump of a store, as Location, Confirmation and Activation do
        private async Task<AutoActivateResponse> Activate(string sStoreCode, uint uPumpID)
        {
            await AppFixture.Login("pat@example.com", "1234");
            ServiceConfiguration.StoreCode = sStoreCode;
            ServiceConfiguration.PumpID = uPumpID;
            return await AppFixture.Call<AutoActivateResponse>(c => new ActivationModel().ExecuteService<AutoActivateResponse>(c));
        }

        private static Task<CancelCardTransactionResponse> Cancel() =>
            AppFixture.Call<CancelCardTransactionResponse>(c => new ActivationModel().ExecuteCancelActivationService<CancelCardTransactionResponse>(c));

        [Fact]
        public async Task ActivationActivatesThePumpAndCancelsIt()
        {
            AutoActivateResponse oWrongPump = await Activate("1002", 9);
            Assert.Equal(Error.ErrorIDEnum.InvalidPumpId, oWrongPump.Error.ValidatedID);

            AutoActivateResponse oActivated = await Activate("1002", 5);
            Assert.Equal(Error.ErrorIDEnum.Success, oActivated.Error.ValidatedID);
            Assert.Equal("Pump 5 at store #1002 is activated. You may begin fueling.", oActivated.DisplayMessage);

            CancelCardTransactionResponse oCancelled = await Cancel();
            Assert.Equal(Error.ErrorIDEnum.Success, oCancelled.Error.ValidatedID);
            Assert.Equal("Pump 5 at store #1002 is cancelled.", oCancelled.DisplayMessage);
            Assert.Equal(Error.ErrorIDEnum.Success, (await Activate("1002", 5)).Error.ValidatedID);
            await Cancel();
        }

        [Fact]
        public async Task TransactionResultPollsUntilThePumpReportsItsSaleThenGetsTheReceipt()
        {
            await Activate("1001", 3);
            TaskCompletionSource oFirstPoll = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            int iAttempts = 0;
            TransactionResultModel oModel = new TransactionResultModel(1, 1);

            Task<GetTransactionResultResponse> tResult = AppFixture.Call<GetTransactionResultResponse>(c =>
                oModel.ExecuteService<GetTransactionResultResponse>(i => { iAttempts = i; oFirstPoll.TrySetResult(); }, c));
            await oFirstPoll.Task.WaitAsync(TimeSpan.FromSeconds(10));
            await m_oServer.Dispense("1001", 3, 10.5m);
            TransactionResult oResult = (await tResult).TransactionResult;

            Assert.True(iAttempts >= 1);
            Assert.Equal(TransactionResult.eTransactionStatusType.FuelTransactionComplete, oResult.TransactionStatus);
            Assert.Equal("$33.59", oResult.ResultAmount);
            Assert.Equal("$3.199/Gallon", oResult.ResultUnitPrice);
            Assert.Equal("10.5 Gallon(s)", oResult.ResultQuantity);
            Assert.Equal(oResult.FuelTransactionResult.TransactionID.ToString(), oResult.ResultTransactionID);
            Assert.Equal(6, oResult.ResultApprovalCode.Length);

            GetTransactionReceiptResponse oReceipt = await AppFixture.Call<GetTransactionReceiptResponse>(c => oModel.ExecuteGetTransactionReceipt<GetTransactionReceiptResponse>(c));
            Assert.Equal(ServiceConfiguration.SessionID, oReceipt.TransactionReceipt.SessionID);
            Assert.Contains("Pump 3  Regular\n10.5 Gallon @ $3.199\nTotal $33.59\nTransaction " + oResult.ResultTransactionID, oReceipt.TransactionReceipt.Receipt);
        }

        [Fact]
        public async Task TransactionResultEndsAtTheOverallTimeoutOrWhenAskedToStop()
        {
            await Activate("1001", 4);
            int iAttempts = 0;
            GetTransactionResultResponse oTimedOut = await AppFixture.Call<GetTransactionResultResponse>(c =>
                new TransactionResultModel(0, 1).ExecuteService<GetTransactionResultResponse>(i => iAttempts = i, c));
            Assert.Equal(TransactionResult.eTransactionStatusType.InProgress, oTimedOut.TransactionResult.TransactionStatus);
            Assert.Equal(0, iAttempts);

            TransactionResultModel oModel = new TransactionResultModel(1, 30);
            Stopwatch oWatch = Stopwatch.StartNew();
            GetTransactionResultResponse oStopped = await AppFixture.Call<GetTransactionResultResponse>(c =>
                oModel.ExecuteService<GetTransactionResultResponse>(i => oModel.PleaseStop(), c));
            Assert.Equal(TransactionResult.eTransactionStatusType.InProgress, oStopped.TransactionResult.TransactionStatus);
            Assert.True(oWatch.Elapsed < TimeSpan.FromSeconds(10));
            await Cancel();
        }

        [Fact]
        public async Task TransactionHistoryGivesTheReportsRowsNewestFirst()
        {
            await Activate("1002", 6);
            await m_oServer.Dispense("1002", 6, 4m);
            ServiceConfiguration.MPayStoreLocation = new MPayStoreLocation();

            GetTransactionResultsResponse oResponse = await AppFixture.Call<GetTransactionResultsResponse>(c => new TransactionHistoryModel().ExecuteService<GetTransactionResultsResponse>(c));
            TransactionHistoryModel.HistoryListItemFormatter oRow = new TransactionHistoryModel.HistoryListItemFormatter(oResponse.TransactionResults[0]);

            Assert.Null(ServiceConfiguration.MPayStoreLocation);
            Assert.Matches(@"^\$12\.40 on [A-Z][a-z]{2} \d+ at \d+:\d\d[ap]$", oRow.FormatLineOne());
            Assert.Equal("   Pump #6 at Store #1002", oRow.FormatLineTwo());
            Assert.Equal("   4 Gallon(s) at $3.099/Gallon", oRow.FormatLineThree());
            Assert.Equal("   Transaction ID: " + oResponse.TransactionResults[0].FuelTransactionResult.TransactionID, oRow.FormatLineFour());
            Assert.Equal("   Approval Code: " + oResponse.TransactionResults[0].FuelTransactionResult.NpcApprovalCode, oRow.FormatLineFive());
        }
    }
}
