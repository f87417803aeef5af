/*
 * Shows the result of a request to cancel a card transaction. OnCreate loads the layout and calls
 * InitializeForm, which registers three view groups (a spinner while waiting, a success panel and
 * a failure panel), shows the waiting group, wires both result buttons and then starts the request
 * through ExecuteService. When the cancel service answers, its callback decides between success
 * and failure. It puts the server's message, or a default text, into that panel and switches to it
 * on the UI thread. The view manager and event limiter are inherited from BaseActivity and are
 * used by all of these steps.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.CancelCardTransaction;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Android.UI.ViewManagement;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI
{
	/// <summary>
	/// Displays a Transaction Cancellation.
	/// </summary>
    [Activity(Label = "CancellationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CancellationActivity : BaseActivity
    {
        /// <summary>
        /// This function is called when the activity is first created.
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Logger.Trace("[CancellationActivity:OnCreate]");

            this.SupportActionBar.SetTitle(Resource.String.cardCancelTitle);
            // The layout must be set before InitializeForm runs, because every FindViewById there
            // looks up views inside this layout.
            this.SetContentView(Resource.Layout.TransactionCancellation);

            // Initialize UI
            InitializeForm();
        }
        
        /// <summary>
        /// This function is used to initialize the form
        /// </summary>
		protected override void InitializeForm()
        {
            // Build the views for each group
            AndroidView viewActivity = new AndroidView { View = FindViewById(Resource.Id.transactionCancellationActivity) };
            AndroidView viewSuccessGroup = new AndroidView { View = FindViewById(Resource.Id.transactionCancellationSuccessGroup) };
            AndroidView viewFailGroup = new AndroidView { View = FindViewById(Resource.Id.transactionCancellationFailureGroup) };

            // Each group names its own view in the first list and the other two views in the
            // second list, so the three groups cover the same three views in different roles.
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Activity, new List<IPlatformView> { viewActivity }, new List<IPlatformView> { viewSuccessGroup, viewFailGroup }, false));
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Success, new List<IPlatformView> { viewSuccessGroup }, new List<IPlatformView> { viewActivity, viewFailGroup }, true));
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Failure, new List<IPlatformView> { viewFailGroup }, new List<IPlatformView> { viewActivity, viewSuccessGroup }, true));

            // Kick off spinner activity on the designer.
            var animationSpinner = (AnimationDrawable)Resources.GetDrawable(Resource.Drawable.Spinner);
            var ivSpinner = FindViewById<ImageView>(Resource.Id.transactionCancellationSpinner);
            ivSpinner.SetImageDrawable(animationSpinner);
            // Starting the animation keeps the spinner moving in the waiting group while the
            // cancel request is in progress.
            animationSpinner.Start();

            // Set the intial view
            m_oViewManager.ShowGroup(PlatformViewIdType.Activity);

            // Add handlers for success / fail buttons.
            var btnSuccess = FindViewById<Button>(Resource.Id.transactionCancellationSuccess);
            btnSuccess.Click += (sender, args) =>
            {
                // Taps that m_oEventLimiter reports as too soon after an earlier one are dropped,
                // so a quick double tap does not navigate twice.
                if (m_oEventLimiter.EventTooSoon(btnSuccess))
                {
                    return;
                }

                Logger.Trace("[CancellationActivity:InitializeForm:anonymous] cancellation_success_button clicked");
                // Success and failure end the same way: both buttons navigate up with the Start
                // type.
                NavigateUp(NavigateUpTypeEnum.Start);
            };

            var btnFailure = FindViewById<Button>(Resource.Id.transactionCancellationFailure);
            btnFailure.Click += (sender, args) =>
            {
                if (m_oEventLimiter.EventTooSoon(btnFailure))
                {
                    return;
                }

                Logger.Trace("[CancellationActivity:InitializeForm:anonymous] cancellation_failure_button clicked");
                NavigateUp(NavigateUpTypeEnum.Start);
            };

			// NavigateUpType is also set to Start, matching the two buttons, and ExecuteService
			// runs last so the groups and handlers exist before any answer arrives.
			NavigateUpType = NavigateUpTypeEnum.Start;

            // Kick off web service request on the designer.
            ExecuteService();
        }

		/// <summary>
		/// This function is used to populate the form
		/// </summary>
		protected override void PopulateForm()
        {
            // PopulateForm only logs, because the form is filled in by the service callback
            // instead.
            Logger.Trace("[CancellationActivity:PopulateForm]");
        }

		/// <summary>
		/// This function executes the service for this activity
		/// </summary>
		/// <returns>True if the call was successful</returns>
        protected override bool ExecuteService()
        {
			var bIsSuccess = false;

            Logger.Trace("[CancellationActivity:ExecuteService]");
            var activationModel = new ActivationModel();
            // The request goes through ActivationModel, and the lambda below receives the
            // CancelCardTransactionResponse, so everything that reads the outcome lives in this
            // callback.
            activationModel.ExecuteCancelActivationService<CancelCardTransactionResponse>(oCancelCardTransactionResponse =>
            {
                Logger.Trace("[CancellationActivity:ExecuteService:oCancelCardTransactionResponse] CANCEL STORE PUMP Complete");

                bool bSuccess = false;

                Error oError = null;
                // Success needs all three of these: a response, an Error object on it and a
                // ValidatedID of Success. A null response or a null Error both count as failure.
                if (oCancelCardTransactionResponse != null)
                {
                    oError = oCancelCardTransactionResponse.Error;

                    if (oError != null)
                    {
                        if (oError.ValidatedID == Error.ErrorIDEnum.Success)
                        {
                            bSuccess = true;
                        }
                    }
                }

                Logger.Trace("[CancellationActivity:ExecuteService:oAutoActivateResponse] oError=" + StringUtilities.ForceString(oError));

                // The server's DisplayMessage is kept whichever way the result went and is shown
                // in the matching panel.
                string sMessage = null;
                if (oCancelCardTransactionResponse != null)
                {
                    sMessage = oCancelCardTransactionResponse.DisplayMessage;
                }

                Logger.Trace("[CancellationActivity:ExecuteService:oAutoActivateResponse] sMessage=" + StringUtilities.ForceString(sMessage));

                if (bSuccess == true)
                {
                    // View changes are posted through RunOnUiThread so they happen on the UI
                    // thread, whichever thread runs the callback.
                    RunOnUiThread(() =>
                        {
                            var tvTransactionCancellationSuccessMessage = (TextView)FindViewById(Resource.Id.transactionCancellationSuccessMessage);
                            if (tvTransactionCancellationSuccessMessage != null)
							{
								// A null or empty message falls back to the
								// cardCancelSuccessMessage string, so the panel is not left blank.
								if (sMessage == null || sMessage.Length == 0)
								{
									sMessage = Resources.GetText(Resource.String.cardCancelSuccessMessage);
								}

                                tvTransactionCancellationSuccessMessage.Text = sMessage;
							}

                            m_oViewManager.ShowGroup(PlatformViewIdType.Success);
                        });
                }
                else
                {
                    RunOnUiThread(() =>
                        {
                            var tvTransactionCancellationFailMessage = (TextView)FindViewById(Resource.Id.transactionCancellationFailMessage);
                            if (tvTransactionCancellationFailMessage != null)
							{
								// This is the same fallback as the success path, using the
								// cardCancelFailureMessage string.
								if (sMessage == null || sMessage.Length == 0)
								{
									sMessage = Resources.GetText(Resource.String.cardCancelFailureMessage);
								}

                                tvTransactionCancellationFailMessage.Text = sMessage;
							}

                            m_oViewManager.ShowGroup(PlatformViewIdType.Failure);
                        });
                }
            });

			return bIsSuccess;
        }
    }
}
