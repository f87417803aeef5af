/*
 * Loads transaction history and lets an entry be opened as a receipt. InitializeForm registers
 * three view groups (Activity, Success, Failure), wires two Done buttons and the list's item
 * click, shows the Activity group and then calls ExecuteService. ExecuteService runs
 * TransactionHistoryModel's request and, in its callback, binds a HistoryListAdapter over the
 * returned TransactionResult list and switches to the Success or Failure group on the UI thread.
 * Item clicks read the adapter's items, check receipt support for the entry's POS type, and pass
 * the selection to TransactionReceiptActivity through ServiceConfiguration.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;

using VALVALIX.MobilePayment.Android.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using VALVALIX.MobilePayment.Core.Utilities;
using VALVALIX.MobilePayment.Core.WebServices;
using VALVALIX.MobilePayment.Core.WebServices.Types;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI
{
    [Activity(Label = "TransactionHistoryActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class TransactionHistoryActivity : BaseActivity
    {
        #region Methods...

        #region Activity Events...

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Logger.Trace("[TransactionHistoryActivity:OnCreate]");

            // INITIALIZE ACTION BAR
            SupportActionBar.SetTitle(Resource.String.txnhistory_activity_title);

            // SET THE VIEW 
            SetContentView(Resource.Layout.TransactionHistoryLayout);

            // Runs after SetContentView so that FindViewById in InitializeForm searches
            // TransactionHistoryLayout; InitializeForm also starts the history request.
            InitializeForm();
        }

        #endregion

        #region BaseActivity Overrides...

        protected override void InitializeForm()
        {
            // Each group pairs one view with a list naming the other two views; Activity is
            // created with false as the last argument, and Success and Failure with true.
            AndroidView oActivityAndroidView, oSuccessAndroidView, oFailureAndroidView;

            // INITIALIZE THE PLATFORM VIEWS
            oActivityAndroidView = new AndroidView() { View = FindViewById<View>(Resource.Id.txnhistory_activity_view) };
            oSuccessAndroidView = new AndroidView() { View = FindViewById<View>(Resource.Id.txnhistory_success_view) };
            oFailureAndroidView = new AndroidView() { View = FindViewById<View>(Resource.Id.txnhistory_failure_view) };

            // BUILD THE VIEWS
            m_oViewManager.Add(VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup.Create(
                PlatformViewIdType.Activity,
                new List<IPlatformView>() { oActivityAndroidView },
                new List<IPlatformView>() { oSuccessAndroidView, oFailureAndroidView },
                false)
            );
            m_oViewManager.Add(VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup.Create(
                PlatformViewIdType.Success,
                new List<IPlatformView>() { oSuccessAndroidView },
                new List<IPlatformView>() { oActivityAndroidView, oFailureAndroidView },
                true)
            );
            m_oViewManager.Add(VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup.Create(
                PlatformViewIdType.Failure,
                new List<IPlatformView>() { oFailureAndroidView },
                new List<IPlatformView>() { oActivityAndroidView, oSuccessAndroidView },
                true)
            );

            // SHOW IT
            m_oViewManager.ShowGroup(PlatformViewIdType.Activity);

            // SUCCESSFUL DONE BUTTON CLICK...
            Button btnSuccessDone = FindViewById<Button>(Resource.Id.txnhistory_success_done_button);
            // Both Done buttons behave the same: taps that m_oEventLimiter.EventTooSoon flags for
            // that button are ignored, and the rest call NavigateUp with Start.
            btnSuccessDone.Click += (object sender, System.EventArgs e) =>
            {
                if (!m_oEventLimiter.EventTooSoon(btnSuccessDone))
                {
                    Logger.Trace("[TransactionHistoryActivity:InitializeForm:anonymous] txhistory_success_done_button clicked");
                    NavigateUp(NavigateUpTypeEnum.Start);
                }
            };

            // FAILURE DONE BUTTON CLICK...
            Button btnFailureDone = FindViewById<Button>(Resource.Id.txnhistory_failure_done_button);
            btnFailureDone.Click += (object sender, System.EventArgs e) =>
            {
                if (!m_oEventLimiter.EventTooSoon(btnFailureDone))
                {
                    Logger.Trace("[TransactionHistoryActivity:InitializeForm:anonymous] txhistory_failure_done_button clicked");
                    NavigateUp(NavigateUpTypeEnum.Start);
                }
            };

            // The click handler is attached here, before any adapter is bound; it reads whatever
            // adapter the ExecuteService callback later sets, so until then the cast yields null
            // and a click does nothing.
            ListView oListView = FindViewById<ListView>(Resource.Id.txnhistory_success_list);
            if (oListView != null)
            {
                oListView.ItemClick += async (sender, e) =>
                {
                    Logger.Trace("[TransactionHistoryActivity:InitializeForm:ItemClick] e.Position=" + e.Position);

                    HistoryListAdapter oHistoryListAdapter = oListView.Adapter as HistoryListAdapter;
                    if (oHistoryListAdapter != null)
                    {
                        TransactionResult oSelected = null;
                        // Bounds check against the adapter's item list: a position outside 0 to
                        // Count-1, or a null list, leaves oSelected null and leads to the
                        // not-available alert below.
                        if ((e.Position >= 0) && (oHistoryListAdapter.items != null) && (e.Position < oHistoryListAdapter.items.Count))
                        {
                            oSelected = oHistoryListAdapter.items[e.Position];
                        }
                        Logger.Trace("[TransactionHistoryActivity:InitializeForm:ItemClick] oSelected=" + oSelected.ForceString("NULL!!"));

                        // VALIDATE
                        if (oSelected == null)
                        {
                            Logger.Trace("[TransactionHistoryActivity:InitializeForm:ItemClick] No History");
                            ShowAlert("Receipt", "Receipt not available for this transaction.");
                        }
                        else if (!oSelected.GetPOSType().IsReceiptSupported())
                        {
                            // The entry exists but its POS type reports no receipt support; the
                            // alert names that POS type.
                            Logger.Trace("[TransactionHistoryActivity:InitializeForm:ItemClick] No Receipt");
                            ShowAlert("Receipt", "Receipt not available for this transaction.\n\nPOS Type is \"" + oSelected.GetPOSType() + "\"");
                        }
                        else
                        {
                            // The selection reaches the receipt screen through
                            // ServiceConfiguration, not through the navigation call, so it is
                            // stored before NavigateDown.
                            ServiceConfiguration.SelectedHistoryTransactionResult = oSelected;
                            NavigateDown(typeof(TransactionReceiptActivity));
                        }
                    }
                };
            }

            NavigateUpType = NavigateUpTypeEnum.Start;

            // Runs last, after the list's click handler and both Done buttons are wired, with the
            // Activity group already showing while the request runs.
            ExecuteService();
        }

        /// <summary>
        /// Only logs; the list and the result views are filled by the ExecuteService callback
        /// instead.
        /// </summary>
        protected override void PopulateForm()
        {
            Logger.Trace("[TransactionHistoryActivity:PopulateForm]");
        }

        /// <summary>
        /// Returns false whatever the request does; the outcome is delivered only through the
        /// callback passed to the model, so the return value says nothing about success.
        /// </summary>
        protected override bool ExecuteService()
        {
            bool bResult = false;
            Logger.Trace("[TransactionHistoryActivity:ExecuteService]");

            // INITIATE THE WEB SERVICE
            TransactionHistoryModel oTransactionHistoryModel = new TransactionHistoryModel();
            oTransactionHistoryModel.ExecuteService<GetTransactionResultsResponse>(
                delegate (GetTransactionResultsResponse oGetTransactionResultsResponse)
                {
                    Logger.Trace("[TransactionHistoryActivity:ExecuteService:oGetTransactionResultsResponse] GET TRANSACTION RESULTS Complete");

                    bool bServiceSuccess = false;
                    Error oError = null;
                    if (oGetTransactionResultsResponse != null)
                    {
                        oError = oGetTransactionResultsResponse.Error;
                        // Success requires a response whose Error object is present and has
                        // ValidatedID Success; a missing response and a missing Error both count
                        // as failure.
                        if ((oError != null) && (oError.ValidatedID == Error.ErrorIDEnum.Success))
                        {
                            bServiceSuccess = true;
                        }
                    }
                    Logger.Trace("[TransactionHistoryActivity:ExecuteService:oGetTransactionResultsResponse] oError=" + oError.ForceString());
                    Logger.Trace("[TransactionHistoryActivity:ExecuteService:oGetTransactionResultsResponse] bServiceSuccess=" + bServiceSuccess);
                    if (oGetTransactionResultsResponse != null)
                    {
                        List<TransactionResult> aoTransactionResults = oGetTransactionResultsResponse.TransactionResults;
                        // A null result list becomes empty, so an adapter is bound and Count works
                        // even on failure; the list is rebound for both outcomes.
                        if (aoTransactionResults == null) { aoTransactionResults = new List<TransactionResult>(); }

                        // PROCESS THROUGH RESULTS 
                        ListView oListView = FindViewById<ListView>(Resource.Id.txnhistory_success_list);
                        HistoryListAdapter oHistoryListAdapter = new HistoryListAdapter(this, aoTransactionResults);
                        // Setting the adapter and switching groups go through RunOnUiThread
                        // because Android views may be touched only on the UI thread, and the
                        // thread this callback runs on is decided by the model.
                        RunOnUiThread(() => oListView.Adapter = oHistoryListAdapter);
                        Logger.Trace("[TransactionHistoryActivity:ExecuteService:oGetTransactionResultsResponse] Set Size");

                        // SUCCESS OR FAILURE
                        if (bServiceSuccess)
                        {
                            // USE OWNER RESTRICTIONS ON SHOW
                            RunOnUiThread(() => m_oViewManager.ShowGroup(PlatformViewIdType.Success));
                        }
                        else
                        {
                            // The failure text is replaced only when the Error carries a non-empty
                            // Message; otherwise the text view keeps what it already shows.
                            RunOnUiThread(() =>
                            {
                                // SET THE MESSAGE TEXT
                                string sErrorMessage = null;
                                if ((!bServiceSuccess) && (oError != null) && (oError.Message != null) && (oError.Message.Length > 0))
                                {
                                    sErrorMessage = oError.Message;
                                }
                                TextView textView = (TextView)FindViewById(Resource.Id.txnhistory_failure_error_textview);
                                if ((textView != null) && (sErrorMessage != null))
                                {
                                    textView.Text = sErrorMessage;
                                }

                                // USE OWNER RESTRICTIONS ON SHOW
                                m_oViewManager.ShowGroup(PlatformViewIdType.Failure);
                            });
                        }
                    }
                    else
                    {
                        // NO RESPONSE: FAILURE
                        RunOnUiThread(() => m_oViewManager.ShowGroup(PlatformViewIdType.Failure));
                    }
                }
            );

            return bResult;
        }
        #endregion
        #endregion

        #region CustomAdapter Class...
        /// <summary>
        /// Adapts the TransactionResult list to rows built from HistoryListLayout; its element type
        /// is String, and the indexer returns a formatted summary rather than the TransactionResult
        /// itself. items is public so that the item-click handler can read the selected entry by
        /// position.
        /// </summary>
        protected class HistoryListAdapter : BaseAdapter<String>
        {
            protected const string INDENT = "   ";
            public List<TransactionResult> items;
            private Activity context;

            /// <summary>
            /// ExecuteService substitutes an empty list for a null one before constructing this,
            /// and Count and GetView index items without a null check.
            /// </summary>
            public HistoryListAdapter(Activity context, List<TransactionResult> items)
            {
                this.context = context;
                this.items = items;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            /// <summary>
            /// Joins the formatter's first two lines with a comma; for example, lines "A" and "B"
            /// give "A,B".
            /// </summary>
            public override String this[int position]
            {
                get
                {
                    TransactionHistoryModel.HistoryListItemFormatter oItemFormatter = new TransactionHistoryModel.HistoryListItemFormatter(items[position]);
                    return oItemFormatter.FormatLineOne() + "," + oItemFormatter.FormatLineTwo();
                }
            }

            public override int Count
            {
                get { return items.Count; }
            }

            /// <summary>
            /// Reuses convertView when the list recycles a row and inflates HistoryListLayout
            /// otherwise, passing null as the parent so no root layout params apply. It then fills
            /// five text views from the formatter, one per line.
            /// </summary>
            public override View GetView(int position, View convertView, global::Android.Views.ViewGroup parent)
            {
                Logger.Trace("[TransactionHistoryActivity:HistoryListAdapter:GetView] items[position]=" + items[position]);

                // REUSE THE CONVERTED VIEW IF DESIRED
                View v = convertView;

                // IF WE WANT TO WORK WITH A NEW VIEW ...
                if (v == null)
                {
                    // NEW PASS, CREATE THE CUSTOM VIEW.
                    Logger.Trace("[TransactionHistoryActivity:HistoryListAdapter:GetView] Create the view");
                    v = context.LayoutInflater.Inflate(Resource.Layout.HistoryListLayout, null);
                }

                // POPULATE THE VIEW
                Logger.Trace("[TransactionHistoryActivity:HistoryListAdapter:GetView] Populate");
                TransactionHistoryModel.HistoryListItemFormatter oItemFormatter = new TransactionHistoryModel.HistoryListItemFormatter(items[position]);
                // The loop index selects both the text view and the formatter line: 1 pairs
                // txnhistory_list_1stline_textview with FormatLineOne, and so on up to 5 with
                // FormatLineFive.
                for (int i = 1; i <= 5; i++)
                {
                    TextView textView = null;
                    string sFormattedText = null; 

                    switch (i)
                    {
                        case 1:
                            textView = v.FindViewById<TextView>(Resource.Id.txnhistory_list_1stline_textview);
                            sFormattedText = oItemFormatter.FormatLineOne();
                            break;
                        case 2:
                            textView = v.FindViewById<TextView>(Resource.Id.txnhistory_list_2ndline_textview);
                            sFormattedText = oItemFormatter.FormatLineTwo();
                            break;
                        case 3:
                            textView = v.FindViewById<TextView>(Resource.Id.txnhistory_list_3rdline_textview);
                            sFormattedText = oItemFormatter.FormatLineThree();
                            break;
                        case 4:
                            textView = v.FindViewById<TextView>(Resource.Id.txnhistory_list_4thline_textview);
                            sFormattedText = oItemFormatter.FormatLineFour();
                            break;
                        case 5:
                            textView = v.FindViewById<TextView>(Resource.Id.txnhistory_list_5thline_textview);
                            sFormattedText = oItemFormatter.FormatLineFive();
                            break;
                    }
                    // A missing text view is skipped. Visibility is set in both branches because a
                    // recycled row may still carry Gone or Visible from an earlier item; a null or
                    // empty line is set to Gone so it takes no space.
                    if (textView != null) 
                    {
                        // USE VIEW OR GONE
                        if ((sFormattedText != null) && (sFormattedText.Length > 0))
                        {
                            textView.Text = sFormattedText;
                            textView.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            textView.Visibility = ViewStates.Gone;
                        }
                    }
                }

                return v;
            }
        }
        #endregion
    }
}
