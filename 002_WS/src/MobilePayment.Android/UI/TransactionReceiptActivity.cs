/*
 * Shows the receipt text for a transaction, either one just finished or one picked from history.
 * InitializeForm reads ServiceConfiguration.SelectedHistoryTransactionResult to set three
 * properties, registers the waiting, success and failure view groups, wires both Done buttons and
 * starts ExecuteService. The receipt request runs through TransactionResultModel. Its callback
 * either puts the receipt into the text view and shows the success group, or shows the failure
 * group, always on the UI thread. CompletionNavigation, chosen during setup, decides where both
 * Done buttons and NavigateUpType lead afterwards.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Android.UI.ViewManagement;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI
{
	/// <summary>
	/// Displays a Transaction Receipt.
	/// </summary>
    [Activity(Label = "TransactionReceiptActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TransactionReceiptActivity : BaseActivity
    {
        /// <summary>
        /// True when a history transaction is selected; InitializeForm sets it from
        /// ServiceConfiguration.SelectedHistoryTransactionResult.
        /// </summary>
        protected bool IsHistoryReceipt
        {
            get;
            set;
        }

        /// <summary>
        /// True only for a history receipt whose status is InsideStoreTransactionComplete; such
        /// receipts are shown at 10 sp.
        /// </summary>
        protected bool IsWideReceipt
        {
            get;
            set;
        }

        /// <summary>
        /// Where the Done buttons lead: Start after a new transaction, Normal when viewing a
        /// history entry.
        /// </summary>
        protected NavigateUpTypeEnum CompletionNavigation
        {
            get;
            set;
        }

        /// <summary>
        /// This function is called when the activity is first created.
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
              
            Logger.Trace("[TransactionReceiptActivity:OnCreate]");

            SupportActionBar.SetTitle(Resource.String.transactionReceiptTitle);
            // The layout must be set before InitializeForm runs, because every FindViewById there
            // searches this layout.
            SetContentView(Resource.Layout.TransactionReceipt);
               
            InitializeForm();
        }
           
        protected override void InitializeForm()
        {
            // A null selection means no history entry is being viewed, so the receipt belongs to a
            // new transaction: go back to Start and keep the normal text size. For example, a
            // selected entry with status InsideStoreTransactionComplete gives IsHistoryReceipt
            // true, Normal navigation and IsWideReceipt true, while any other status gives the
            // same first two values but IsWideReceipt false.
            if (ServiceConfiguration.SelectedHistoryTransactionResult == null)
            {
                IsHistoryReceipt = false;
                CompletionNavigation = NavigateUpTypeEnum.Start;
                IsWideReceipt = false;
            }
            else
            {
                IsHistoryReceipt = true;
                CompletionNavigation = NavigateUpTypeEnum.Normal;

                if (ServiceConfiguration.SelectedHistoryTransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete)
                {
                    IsWideReceipt = true;
                }
                else
                {
                    IsWideReceipt = false;
                }
            }

            Logger.Trace("[TransactionReceiptActivity:InitializeForm] IsHistoryReceipt=" + IsHistoryReceipt);
            Logger.Trace("[TransactionReceiptActivity:InitializeForm] CompletionNavigation=" + CompletionNavigation);
            Logger.Trace("[TransactionReceiptActivity:InitializeForm] IsWideReceipt=" + IsWideReceipt);

			// Build the views for each group
            AndroidView viewActivity = new AndroidView { View = FindViewById(Resource.Id.txReceiptActivity) };
            AndroidView viewSuccessGroup = new AndroidView { View = FindViewById(Resource.Id.txReceiptSuccessGroup) };
            AndroidView viewFailGroup = new AndroidView { View = FindViewById(Resource.Id.txReceiptFailureGroup) };

            // Each group lists its own view first and the other two views second.
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Activity, new List<IPlatformView> { viewActivity }, new List<IPlatformView> { viewSuccessGroup, viewFailGroup }, false));
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Success, new List<IPlatformView> { viewSuccessGroup }, new List<IPlatformView> { viewActivity, viewFailGroup }, true));
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Failure, new List<IPlatformView> { viewFailGroup }, new List<IPlatformView> { viewActivity, viewSuccessGroup }, true));

            // The waiting group stays visible until the receipt callback switches to success or
            // failure.
            m_oViewManager.ShowGroup(PlatformViewIdType.Activity);

            // Add handlers for done buttons.
            var btnSuccessDone = FindViewById<Button>(Resource.Id.txReceiptSuccessDone);
            btnSuccessDone.Click += (sender, args) =>
            {
                // Taps that m_oEventLimiter reports as too soon are ignored, so repeated taps do
                // not navigate more than once.
                if (m_oEventLimiter.EventTooSoon(btnSuccessDone))
                {
                    return;
                }

                Logger.Trace("[TransactionReceiptActivity:InitializeForm:anonymous] txreceipt_success_done_button clicked");
                // Both Done buttons use CompletionNavigation, so a history receipt navigates up
                // normally while a new one goes back to Start.
                NavigateUp(CompletionNavigation);
            };

            var btnFailureDone = FindViewById<Button>(Resource.Id.txReceiptFailureDone);
            btnFailureDone.Click += (sender, args) =>
            {
                if (m_oEventLimiter.EventTooSoon(btnFailureDone))
                {
                    return;
                }

                Logger.Trace("[TransactionReceiptActivity:InitializeForm:anonymous] txreceipt_failure_done_button clicked");
                NavigateUp(CompletionNavigation);
            };

            // NavigateUpType follows the same choice, and ExecuteService is started only after the
            // groups and handlers are in place.
            NavigateUpType = CompletionNavigation;

            // Kick off web service request on the designer.
            ExecuteService();
        }
        
        /// <summary>
        /// This function is used to populate the form
        /// </summary>
        protected override void PopulateForm()
        {
            // PopulateForm only logs, because the receipt text is filled in by the service
            // callback.
            Logger.Trace("[TransactionReceiptActivity:PopulateForm]");
        }

		/// <summary>
		/// This function executes the service for this activity
		/// </summary>
		/// <returns>True if the call was successful</returns>
        protected override bool ExecuteService()
        {
            var bIsSuccess = false;

            Logger.Trace("[TransactionReceiptActivity:ExecuteService]");
            // The model is built with two zero arguments, and the receipt arrives in the callback
            // below rather than through this method's return value.
            var transactionResultModel = new TransactionResultModel(0, 0); 
            transactionResultModel.ExecuteGetTransactionReceipt<GetTransactionReceiptResponse>(oGetTransactionReceiptResponse =>
            {
                Logger.Trace("[TransactionReceiptActivity:ExecuteService] GET RECEIPT Complete");
                // The token is logged only as "null" or a mask, never as its value.
                Logger.Trace("[TransactionReceiptActivity:ExecuteService] ServiceConfiguration.Token=" + (ServiceConfiguration.Token == null ? "null" : "****"));

                var isSuccessfulGettingTransactionReceipt = false;
                Error error = null;

                // Success needs a response, an Error whose ValidatedID is Success, and receipt
                // text that is not null, empty or whitespace. For example, a Success error with a
                // receipt made only of spaces still shows the failure group.
                if (oGetTransactionReceiptResponse != null)
				{
					error = oGetTransactionReceiptResponse.Error;

					if (error != null)
					{
						if (error.ValidatedID == Error.ErrorIDEnum.Success)
						{
                            if (!String.IsNullOrWhiteSpace(oGetTransactionReceiptResponse?.TransactionReceipt?.Receipt))
							{
                                isSuccessfulGettingTransactionReceipt = true;
							}
						}
					}
				}

                if (isSuccessfulGettingTransactionReceipt)
                {
                    // View updates are posted through RunOnUiThread so they happen on the UI
                    // thread, whichever thread runs the callback.
                    RunOnUiThread(() =>
                    {
                        Logger.Trace("[TransactionReceiptActivity:ExecuteService] oGetTransactionReceiptResponse=" + oGetTransactionReceiptResponse);

                        var tvReceipt = FindViewById<TextView>(Resource.Id.txReceiptText);
                        if (tvReceipt != null)
						{
                            tvReceipt.Text = oGetTransactionReceiptResponse.TransactionReceipt.Receipt;
                            if (IsWideReceipt)
                            {
                                // Wide receipts are drawn at 10 scaled pixels, while other
                                // receipts keep the text size from the layout.
                                tvReceipt.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 10);                                
                            }
						}

                        m_oViewManager.ShowGroup(PlatformViewIdType.Success);
                    });
                }
                else
                {
                    // The failure group takes no text from the response; only the response object
                    // is logged.
                    RunOnUiThread(() =>
                    {
                        Logger.Trace("[TransactionReceiptActivity:ExecuteService] oGetTransactionReceiptResponse=" + oGetTransactionReceiptResponse);

                        m_oViewManager.ShowGroup(PlatformViewIdType.Failure);
                    });
                }
            });
			return bIsSuccess;
        }
    }
}
