/*
 * Polls the server for the result of a transaction and shows one of three screen states: progress,
 * success or failure. OnCreate inflates the layout and calls InitializeForm. InitializeForm
 * registers the three view groups with the view manager, wires the buttons, shows the progress
 * group and then starts ExecuteService. ExecuteService builds a fresh TransactionResultModel from
 * preference values and gives it ProgressUpdate as its progress callback, plus a completion
 * lambda. That lambda sorts the response into success or failure and posts every view change
 * through RunOnUiThread. The cancel button and the retry menu item both act on
 * m_oTransactionResultModel, and the action bar menu depends on which group is currently shown.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using VALVALIX.MobilePayment.Android.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.Types;

using BririDex.Shared.Core.Diagnostics;

using ViewGroup = VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI
{
    /// <summary>
    /// Several members used below (m_oViewManager, m_oEventLimiter, m_oPreferences, NavigateUp,
    /// NavigateDown, NavigateUpType) are not declared in this class, so they come from
    /// BaseActivity.
    /// </summary>
    [Activity(Label = "TransactionResultActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class TransactionResultActivity : BaseActivity
    {
        #region Member Variables

        /// <summary>
        /// Model for the current polling run. It stays null until ExecuteService first runs, and
        /// each later call (retry) replaces it, so cancel only ever stops the latest run.
        /// </summary>
        protected TransactionResultModel m_oTransactionResultModel;

        #endregion

        #region Methods

        /// <summary>
        /// SetContentView must run before InitializeForm, because FindViewById only finds views
        /// once the layout has been inflated.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Log
            Logger.Trace("[TransactionResultActivity:OnCreate]");

            // SupportActionBar
            SupportActionBar.SetTitle(Resource.String.txresult_actionbar_title);

            // SetContentView
            SetContentView(Resource.Layout.TransactionResult);

            // Initialize Form
            InitializeForm();
        }

        /// <summary>
        /// Builds the view groups and button handlers, then ends by calling ExecuteService, so
        /// polling starts as soon as the form exists.
        /// </summary>
        protected override void InitializeForm()
        {
            // Initialize Form
            bool bShowReceiptButton = false;

            // MPayStoreLocation
            MPayStoreLocation oMPayStoreLocation = ServiceConfiguration.MPayStoreLocation;

            // ShowReceiptButton
            if (oMPayStoreLocation != null)
            {
                // The receipt option is offered only when a store location is configured and its
                // POS type supports receipts. A null location leaves it false.
                bShowReceiptButton = oMPayStoreLocation.PosType.IsReceiptSupported();
            }

            // Log
            Logger.Trace("[TransactionResultActivity:InitializeForm] bShowReceiptButton=" + bShowReceiptButton.ToString());

            // Set and Hide and Show
            if (bShowReceiptButton == true)
            {
                // Control
                View oSuccessWithoutReceiptButtonsLayout = FindViewById(Resource.Id.txresult_success_without_receipt_buttons_layout);
                // Two alternative button layouts exist for the success state. Only one of them
                // should be visible at a time.
                View oSuccessWithReceiptButtonsLayout = FindViewById(Resource.Id.txresult_success_with_receipt_buttons_layout);
                // The swap happens only when both layouts are found. Otherwise their visibility
                // stays as the layout file defines it.
                if (oSuccessWithoutReceiptButtonsLayout != null && oSuccessWithReceiptButtonsLayout != null)
                {
                    // Value-Based
                    oSuccessWithoutReceiptButtonsLayout.Visibility = ViewStates.Gone;
                    oSuccessWithReceiptButtonsLayout.Visibility = ViewStates.Visible;
                }
            }

            // Create Platform Views
            AndroidView oProgressBarGroup = new AndroidView { View = FindViewById(Resource.Id.common_progress_bar_group) };
            // The same three wrapper instances are shared by all three groups. Each group lists
            // the views to show and the views to hide, so showing one group hides the other two.
            AndroidView oSuccessGroup     = new AndroidView { View = FindViewById(Resource.Id.txresult_success_group) };
            // The Activity group shows only the progress bar and hides both result groups. Success
            // and Failure each show their own view and hide the progress bar and the other result.
            AndroidView oFailureGroup     = new AndroidView { View = FindViewById(Resource.Id.txresult_failure_group) };

            // Add View Group
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Activity, 
                new System.Collections.Generic.List<IPlatformView> { oProgressBarGroup },
                new System.Collections.Generic.List<IPlatformView> { oSuccessGroup, oFailureGroup }, false));

            // Add View Group
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Success, new System.Collections.Generic.List<IPlatformView> { oSuccessGroup },
                new System.Collections.Generic.List<IPlatformView> { oProgressBarGroup, oFailureGroup }, true));

            // Add View Group
            m_oViewManager.Add(ViewGroup.Create(PlatformViewIdType.Failure, new System.Collections.Generic.List<IPlatformView> { oFailureGroup },
                new System.Collections.Generic.List<IPlatformView> { oProgressBarGroup, oSuccessGroup }, true));

            // Show Cancel Button
            Button oCancelButton = FindViewById<Button>(Resource.Id.common_progress_bar_cancel_button);
            // The cancel button sits inside the shared progress bar layout and is made visible
            // here, because this screen lets the user stop polling.
            oCancelButton.Visibility = ViewStates.Visible;

            // Cancel Button
            oCancelButton.Click += (sender, args) =>
            {
                // Check EventTooSoon
                if (m_oEventLimiter.EventTooSoon(oCancelButton) == false)
                {
                    // Log
                    Logger.Trace("[TransactionResultActivity:InitializeForm:anonymous] common_progress_bar_cancel_button clicked");

                    // PleaseStop
                    if (m_oTransactionResultModel != null)
                    {
                        // Asks the current model to stop. The null check covers a click that
                        // arrives before any model has been created.
                        m_oTransactionResultModel.PleaseStop();
                    }
                }
            };

            // Show StatusTextViewId
            m_oViewManager.ShowGroup(PlatformViewIdType.Activity);

            // FindViewById
            Button btnSuccessDoneWithReceipt = FindViewById<Button>(Resource.Id.txresult_success_with_receipt_done_button);
            // Clicks that m_oEventLimiter reports as too soon after a previous one are ignored.
            // The same rule applies to every button on this screen.
            btnSuccessDoneWithReceipt.Click += (sender, args) =>
            {
                // Check EventTooSoon
                if (m_oEventLimiter.EventTooSoon(btnSuccessDoneWithReceipt) == false)
                {
                    // Log
                    Logger.Trace("[TransactionResultActivity:InitializeForm:anonymous] txresult_success_with_receipt_done_button clicked");

                    // Navigate
                    NavigateUp(NavigateUpTypeEnum.Start);
                }
            };

            // FindViewById
            Button btnSuccessDoneWithoutReceipt = FindViewById<Button>(Resource.Id.txresult_success_without_receipt_done_button);
            // Both success "done" buttons do the same thing: they navigate up to the Start screen,
            // whichever receipt layout is showing.
            btnSuccessDoneWithoutReceipt.Click += (sender, args) =>
            {
                // Check EventTooSoon
                if (m_oEventLimiter.EventTooSoon(btnSuccessDoneWithoutReceipt) == false)
                {
                    // Log
                    Logger.Trace("[TransactionResultActivity:InitializeForm:anonymous] txresult_success_without_receipt_done_button clicked");

                    // Navigate
                    NavigateUp(NavigateUpTypeEnum.Start);
                }
            };

            // FindViewById
            Button btnSuccessReceipt = FindViewById<Button>(Resource.Id.txresult_success_receipt_button);
            // Clears SelectedHistoryTransactionResult before navigating down to
            // TransactionReceiptActivity, so that screen does not receive a history entry selected
            // earlier.
            btnSuccessReceipt.Click += (sender, args) =>
            {
                // Check EventTooSoon
                if (m_oEventLimiter.EventTooSoon(btnSuccessReceipt) == false)
                {
                    // Log
                    Logger.Trace("[TransactionResultActivity:InitializeForm:anonymous] txresult_success_receipt_button clicked");

                    // Clear the selected history result
                    ServiceConfiguration.SelectedHistoryTransactionResult = null;

                    // Navigate
                    NavigateDown(typeof(TransactionReceiptActivity));
                }
            };

            // FindViewById
            Button btnFailureDone = FindViewById<Button>(Resource.Id.txresult_failure_done_button);
            // The failure "done" button also returns to the Start screen.
            btnFailureDone.Click += (sender, args) =>
            {
                // Check EventTooSoon
                if (m_oEventLimiter.EventTooSoon(btnFailureDone) == false)
                {
                    // Log
                    Logger.Trace("[TransactionResultActivity:InitializeForm:anonymous] txresult_failure_done_button clicked");

                    // Navigate
                    NavigateUp(NavigateUpTypeEnum.Start);
                }
            };

            // NavigateUpType
            NavigateUpType = NavigateUpTypeEnum.Start;

            // ExecuteService
            ExecuteService();
        }

        /// <summary>
        /// Only logs. The result fields are filled in later by the completion callback in
        /// ExecuteService.
        /// </summary>
        protected override void PopulateForm()
        {
            // Log
            Logger.Trace("[TransactionResultActivity:PopulateForm]");
        }

        /// <summary>
        /// Picks the menu from the group currently shown. While the progress group is showing,
        /// neither branch matches and 0 is returned.
        /// </summary>
        protected override int ShowActionBarMenu()
        {
            // Initialize Form
            int iMenu = 0;
            
            // CurrentPlatformViewId Success
            if (m_oViewManager.CurrentPlatformViewId == PlatformViewIdType.Success)
            {
                // A successful result shows the success menu.
                iMenu = Resource.Menu.menu_txresult_success_actionbar;
            }
            // CurrentPlatformViewId Failure
            else if (m_oViewManager.CurrentPlatformViewId == PlatformViewIdType.Failure)
            {
                // A failed result shows the failure menu, which carries the history and retry
                // items handled in HandleActionBarMenu.
                iMenu = Resource.Menu.menu_txresult_failure_actionbar;
            }

            // Log
            Logger.Trace("[TransactionResultActivity:ShowActionBarMenu] iMenu=" + iMenu);

            return (iMenu);
        }

        /// <summary>
        /// Handles the two failure-menu items. Any other item id returns false.
        /// </summary>
        override protected bool HandleActionBarMenu(int iItemId)
        {
            // Initialize Form
            bool bHandled = false;

            // history
            if (iItemId == Resource.Id.txresult_failure_action_history)
            {
                // Navigate
                NavigateDown(typeof(TransactionHistoryActivity));

                // Opens the transaction history screen on top of this one.
                bHandled = true;
            }
            // retry
            else if (iItemId == Resource.Id.txresult_failure_action_retry)
            {
                // Log
                Logger.Trace("[TransactionResultActivity:HandleActionBarMenu] Retry");

                // Show the progress view again
                m_oViewManager.ShowGroup(PlatformViewIdType.Activity);

                // ExecuteService
                ExecuteService();

                // Retry shows the progress group again and calls ExecuteService, which creates a
                // new model and starts polling over.
                bHandled = true;
            }
            
            // Log
            Logger.Trace("[TransactionResultActivity:HandleActionBarMenu] bHandled=" + bHandled.ToString());

            return (bHandled);
        }

        /// <summary>
        /// Always returns false, since bSuccess is never changed. The real outcome arrives
        /// asynchronously through the completion callback.
        /// </summary>
        protected override bool ExecuteService()
        {
            // Initialize Form
            bool bSuccess = false;

            // Log
            Logger.Trace("[TransactionResultActivity:ExecuteService]");

            // ProgressUpdate
            ProgressUpdate(0);

            // Overall timeout and poll interval
            int iOverallTimeout = 2;
            // Both settings are stored as strings. A value that Convert.ToInt32 rejects keeps the
            // hard-coded default.
            try
            {
                // If the preference is absent, the default "2" is read. A stored "30" gives 30,
                // while a stored "abc" throws a FormatException, is logged, and leaves 2.
                iOverallTimeout = Convert.ToInt32(m_oPreferences.GetString(Resources.GetString(Resource.String.preferences_key_OVERALL_TIMEOUT_30_20150119_VAIBHAV), "2"));
            }
            catch (Exception oException)
            {
                // Log
                Logger.Trace("[TransactionResultActivity:ExecuteService] NO TIMEOUT EXCEPTION E=" + oException);
            }
            // The poll interval falls back to 15 by the same rule as the timeout.
            int iPollInterval = 15;
            try
            {
                // Default "15" when unset. A non-numeric or out-of-range stored value is caught
                // and leaves 15.
                iPollInterval = Convert.ToInt32(m_oPreferences.GetString(Resources.GetString(Resource.String.preferences_key_POLL_INTERVAL_20_20150119_VAIBHAV), "15"));
            }
            catch (Exception oException)
            {
                // Log
                Logger.Trace("[TransactionResultActivity:ExecuteService] NO INTERVAL EXCEPTION E=" + oException);
            }

            // Log
            Logger.Trace("[TransactionResultActivity:ExecuteService] iOverallTimeout=" + iOverallTimeout);
            // Both values go to the TransactionResultModel constructor. That model's code, not
            // shown in this file, decides how they are used.
            Logger.Trace("[TransactionResultActivity:ExecuteService] iPollInterval=" + iPollInterval);

            // Create Model
            m_oTransactionResultModel = new TransactionResultModel(
                iOverallTimeout, iPollInterval);

            // Execute Service
            m_oTransactionResultModel.ExecuteService<GetTransactionResultResponse>(
            ProgressUpdate, // Updated
            (oGetTransactionResultResponse) => // Completed
            {
                // Log
                Logger.Trace("[TransactionResultActivity:ExecuteService:oGetTransactionResultResponse] GET TRANSACTION RESULT Complete");

                // ServiceSuccess
                bool bServiceSuccess = false;

                // Required to get access in RunOnUiThread
                Error oError = null;

                // Set
                if (oGetTransactionResultResponse != null)
                {
                    // Get Error
                    oError = oGetTransactionResultResponse.Error;

                    // Validate
                    if (oError != null && oError.ValidatedID == Error.ErrorIDEnum.Success)
                    {
                        // Set
                        bServiceSuccess = true;
                    }
                }

                // Log
                Logger.Trace("[TransactionResultActivity:ExecuteService:oGetTransactionResultResponse] oError=" + StringUtilities.ForceString(oError));
                // bServiceSuccess is true only when a response arrived, it has an Error object,
                // and that object's ValidatedID is Success. A response with a null Error counts as
                // failure.
                Logger.Trace("[TransactionResultActivity:ExecuteService:oGetTransactionResultResponse] bServiceSuccess=" + bServiceSuccess.ToString());

                // bInProgress
                bool bInProgress = false;

                // Test
                if (oGetTransactionResultResponse != null && oGetTransactionResultResponse.TransactionResult != null)
                {
                    // An InProgress status keeps the success display from running even when Error
                    // reports Success, so such a response ends on the failure group.
                    bInProgress = (oGetTransactionResultResponse.TransactionResult.TransactionStatus == TransactionResult.eTransactionStatusType.InProgress);
                }

                // Log
                Logger.Trace("[TransactionResultActivity:ExecuteService:oGetTransactionResultResponse] bInProgress=" + bInProgress.ToString());

                // TransactionResult
                string sResultAmount        = "";
                // All result strings start empty. PopulateResultField hides any field whose value
                // is still empty, so values a result type lacks simply disappear.
                string sResultUnitPrice     = "";
                string sResultQuantity      = "";
                string sResultTransactionId = "";
                string sResultApprovalCode  = "";

                // Set
                if (oGetTransactionResultResponse != null)
                {
                    // TransactionResult
                    TransactionResult oTransactionResult = oGetTransactionResultResponse.TransactionResult;

                    // Test
                    if (oTransactionResult != null)
                    {
                        // Switch
                        switch (oTransactionResult.TransactionStatus)
                        {
                            // A completed fuel transaction fills all five fields. For example, an
                            // Amount of 1234.5 formats as "$1,234.50".
                            case TransactionResult.eTransactionStatusType.FuelTransactionComplete:
                                {
                                    FuelTransactionDetail oFuelTransactionResult = oTransactionResult.FuelTransactionResult;
                                    if (oFuelTransactionResult != null)
                                    {
                                        // Set
                                        sResultAmount        = "$" + oFuelTransactionResult.Amount.ToString("#,##0.00");
                                        // The price uses three decimals: a FuelPrice of 3.4567
                                        // with units "L" gives "$3.457/L".
                                        sResultUnitPrice     = "$" + oFuelTransactionResult.FuelPrice.ToString("#,##0.000") + "/" + oFuelTransactionResult.UnitsOfMeasure;
                                        // Quantity uses Convert.ToString, so 12.5 with units "L"
                                        // gives "12.5 L(s)".
                                        sResultQuantity      = Convert.ToString(oFuelTransactionResult.Quantity) + " " + oFuelTransactionResult.UnitsOfMeasure + "(s)";
                                        sResultTransactionId = Convert.ToString(oFuelTransactionResult.TransactionID);
                                        sResultApprovalCode  = oFuelTransactionResult.NpcApprovalCode;
                                    }
                                }
                                break;

                            // An inside-store transaction has no unit price or quantity. Those two
                            // stay empty, and their text views are hidden.
                            case TransactionResult.eTransactionStatusType.InsideStoreTransactionComplete:
                                {
                                    InsideStoreTransactionDetail oInsideStoreTransactionResult = oTransactionResult.InsideStoreTransactionResult;
                                    if (oInsideStoreTransactionResult != null)
                                    {
                                        // Set
                                        sResultAmount        = "$" + oInsideStoreTransactionResult.Amount.ToString("#,##0.00");
                                        sResultTransactionId = Convert.ToString(oInsideStoreTransactionResult.TransactionID);
                                        sResultApprovalCode  = oInsideStoreTransactionResult.NpcApprovalCode;
                                    }
                                }
                                break;

                            // TransactionNotFound forces failure even if Error reported Success.
                            // Statuses with no case here change nothing, because there is no
                            // default branch.
                            case TransactionResult.eTransactionStatusType.TransactionNotFound:
                                {
                                    // A transaction that was not found is a failure
                                    bServiceSuccess = false;
                                }
                                break;
                        }
                    }

                    // Results are shown only for a successful, finished transaction. Every other
                    // response goes to the failure group. View changes are posted with
                    // RunOnUiThread so they run on the UI thread.
                    if (bServiceSuccess == true && bInProgress == false)
                    {
                        // Display the Results
                        RunOnUiThread(() =>
                        {
                            // Populate
                            PopulateResultField(Resource.Id.txresult_success_amount_textview,      Resource.String.txresult_amount,       sResultAmount);
                            // Each call shows "label: value" in its text view, or hides the view
                            // when the value is empty.
                            PopulateResultField(Resource.Id.txresult_success_unitprice_textview,   Resource.String.txresult_unit_price,   sResultUnitPrice);
                            PopulateResultField(Resource.Id.txresult_success_quantity_textview,    Resource.String.txresult_quantity,      sResultQuantity);
                            PopulateResultField(Resource.Id.txresult_success_transactionid_textview, Resource.String.txresult_trans_id,     sResultTransactionId);
                            // The approval code uses the same label resource for both fuel and
                            // inside-store results.
                            PopulateResultField(Resource.Id.txresult_success_approvalcode_textview, Resource.String.txresult_approval_code_inside, sResultApprovalCode);

                            // Show StatusTextView
                            m_oViewManager.ShowGroup(PlatformViewIdType.Success);
                        });
                    }
                    else
                    {
                        // Display the Error
                        RunOnUiThread(() =>
                        {
                            // Initialize Form
                            string sGetTransactionResultResponseErrorMessage = null;

                            // Will Populate Error
                            if (bServiceSuccess == false && oError != null && oError.Message != null && oError.Message.Length > 0)
                            {
                                // Set
                                sGetTransactionResultResponseErrorMessage = oError.Message;
                            }

                            // Find
                            TextView oErrorTextView = (TextView)FindViewById(Resource.Id.txresult_failure_error_textview);
                            // The error text is replaced only when the response failed and carries
                            // a non-empty message. Otherwise the text view keeps its current text,
                            // which can come from the layout or an earlier run.
                            if (oErrorTextView != null && sGetTransactionResultResponseErrorMessage != null)
                            {
                                // Set
                                oErrorTextView.Text = sGetTransactionResultResponseErrorMessage;
                            }

                            // Global
                            m_oViewManager.ShowGroup(PlatformViewIdType.Failure);
                        });
                    }
                }
                else
                {
                    // No response: Display the Failure
                    RunOnUiThread(() => m_oViewManager.ShowGroup(PlatformViewIdType.Failure));
                }
            });

            // Return
            return (bSuccess);
        }

        #region View Population

        /// <summary>
        /// Sets the Text of the TextView specified by the Id to the String specified
        /// </summary>
        /// <param name="iTextViewFieldResourceId"></param>
        /// <param name="iLabelStringResourceId"></param>
        /// <param name="sValue">The value to set the Text of the TextView to</param>
        public void PopulateResultField(int iTextViewFieldResourceId, int iLabelStringResourceId, string sValue)
        {
            // Get
            TextView oFieldTextView = (TextView)FindViewById(iTextViewFieldResourceId);
            // A missing text view is skipped. A null or empty value hides the view instead of
            // showing an empty label.
            if (oFieldTextView != null)
            {
                // Test
                if (sValue != null && sValue.Length > 0)
                {
                    // Value-Based
                    oFieldTextView.Visibility = ViewStates.Visible;
                    // With a label resource reading "Amount" and the value "$12.00", the text
                    // becomes "Amount: $12.00".
                    oFieldTextView.Text = Resources.GetText(iLabelStringResourceId) + ": " + sValue;
                }
                else
                {
                    // Value-Based
                    oFieldTextView.Visibility = ViewStates.Gone;
                }
            }
        }

        #endregion

        #endregion

        #region Methods - Progress

        /// <summary>
        /// Used both as the model's progress callback and directly from ExecuteService with 0,
        /// which resets the counter shown at the start of every run and retry.
        /// </summary>
        protected void ProgressUpdate(int iCount)
        {
            // The callback may be invoked from outside the UI thread, so the view update is posted
            // to it.
            RunOnUiThread(() =>
            {
                // Get TextView
                TextView oStatusTextView = (TextView) FindViewById(Resource.Id.common_progress_bar_status_textview);
                if (oStatusTextView != null)
                {
                    // Set visibility
                    if (oStatusTextView.Visibility != ViewStates.Visible)
                    {
                        // The status text view is made visible on the first update and then left
                        // visible.
                        oStatusTextView.Visibility = ViewStates.Visible;
                    }

                    // Set
                    oStatusTextView.Text = Resources.GetText(Resource.String.txresult_progress_bar_header) + ": " + iCount;
                }
            });
        }

        #endregion
    }
}
