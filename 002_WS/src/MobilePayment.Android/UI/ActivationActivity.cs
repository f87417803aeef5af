/*
 * Runs the store activation screen. On creation it takes a three-character validation code from
 * the end of the service token. When the store location requires that code, it switches to a
 * layout that shows it as digit images. It registers three view groups (activation, success,
 * failure) with the shared view manager, starts an animated image, wires the result buttons and
 * then calls the activation service. The service callback picks success or failure from the
 * response's error entry and switches groups on the UI thread, and the action-bar menu with its
 * cancel item exists only in the success state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZXing.Mobile;
using ZXing.Net.Mobile.Android;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Hardware;
using Android.Graphics.Drawables;

using Android.Support.V4.App;

using VALVALIX.MobilePayment.Android.UI.ViewManagement;
using VALVALIX.MobilePayment.Android.Utilities;

using BririDex.Shared.Core.Diagnostics;

using VALVALIX.MobilePayment.Core.UI.ViewManagement;
using ViewGroup = VALVALIX.MobilePayment.Core.UI.ViewManagement.ViewGroup;
using VALVALIX.MobilePayment.Core.Models;
using VALVALIX.MobilePayment.Core.Utilities;

using VALVALIX.MobilePayment.Core.WebServices;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace VALVALIX.MobilePayment.Android.UI
{
   [Activity(Label = "ActivationActivity", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ActivationActivity : BaseActivity
	{
        /// <summary>
        /// Last three characters of the service token, or null when no token is set; InitializeForm
        /// reads it to draw the digit images.
        /// </summary>
        protected String ValidationCode { get; set; }
        /// <summary>
        /// True only when a validation code exists and the store location demands one. It chooses
        /// the layout, the animated image and whether digits are drawn, so it must be set before
        /// InitializeForm runs.
        /// </summary>
        protected bool ValidationCodeMode { get; set; }
 
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle); Logger.Trace("[ActivationActivity:OnCreate]");

            // Set Tool Bar
            SupportActionBar.SetTitle(Resource.String.Activation);

            ValidationCode = null;
            if (!String.IsNullOrEmpty(ServiceConfiguration.Token))
            {
                // Math.Max guards short tokens: for a token "ab" the start index is 0 and the
                // whole token is kept, while a token ending in 94821 gives 821.
                ValidationCode 
                    = ServiceConfiguration.Token.Substring(
                        Math.Max(0, ServiceConfiguration.Token.Length - 3)
                    );
            }
            // Logs only whether a token exists, never its value.
            Logger.Trace(String.Format("[ActivationActivity:OnCreate] ServiceConfiguration.Token set={0}",
                                        !String.IsNullOrEmpty(ServiceConfiguration.Token)));
            Logger.Trace(String.Format("[ActivationActivity:OnCreate] ValidationCode={0}", 
                                        ValidationCode));

            // Set our view from the "Activation" layout resource
            SetContentView(Resource.Layout.Activation);

            // Both conditions must hold; otherwise ValidationCodeMode keeps its default false and
            // the plain activation layout is used.
            if (   ValidationCode != null 
                && ServiceConfiguration.MPayStoreLocation != null)
            {
                ValidationCodeMode 
                    = ServiceConfiguration.MPayStoreLocation.RequireAuthValidationCode;
                   
            }
            Logger.Trace(String.Format("[ActivationActivity:OnCreate] ValidationCodeMode={0}", 
                                        ValidationCodeMode));

            // Must follow SetContentView and the mode decision, since InitializeForm looks views
            // up by id and branches on ValidationCodeMode.
            InitializeForm();
		}

        /// <summary>
        /// Builds the view groups, image animation, button handlers and digit display, then starts
        /// the activation call; called once from OnCreate.
        /// </summary>
        protected override void InitializeForm()
		{
            AndroidView oViewActivation = null;
            // The two activation layouts are alternatives; only the one matching the mode becomes
            // the activation panel.
            if (ValidationCodeMode)
            {
                oViewActivation = new AndroidView()
                    { View = FindViewById(Resource.Id.activation_authcode_layout) };
            }
            else
            {
                oViewActivation = new AndroidView()
                    { View = FindViewById(Resource.Id.activation_layout) };
            }

            AndroidView oViewSuccess = new AndroidView() 
                { View = FindViewById(Resource.Id.activation_success_layout) };

            AndroidView oViewFailure = new AndroidView() 
                { View = FindViewById(Resource.Id.activation_failure_layout) };

            // Each group pairs the panel for one state with the other two panels, and ShowGroup
            // later selects among Activity, Success and Failure by these ids.
            m_oViewManager.Add(
                ViewGroup.Create(PlatformViewIdType.Activity, 
                    new List<IPlatformView>() { oViewActivation }, 
                    new List<IPlatformView>() { oViewSuccess, oViewFailure },
                    false
                )
            );

            m_oViewManager.Add(
                ViewGroup.Create(PlatformViewIdType.Success, 
                    new List<IPlatformView>() { oViewSuccess }, 
                    new List<IPlatformView>() { oViewActivation, oViewFailure },
                    true
                )
            );


            m_oViewManager.Add(
                ViewGroup.Create(PlatformViewIdType.Failure, 
                    new List<IPlatformView>() { oViewFailure }, 
                    new List<IPlatformView>() { oViewActivation, oViewSuccess },
                    true
                )
            );

            // Initialize Animated Image
            AnimationDrawable oAnimatedImageDrawable 
                = (AnimationDrawable)Resources.GetDrawable(Resource.Drawable.pen_animation);

            // The animation goes on the image inside whichever layout is active; if that view is
            // missing the animation is skipped rather than failing.
            ImageView oImageView= null;
            if (ValidationCodeMode)
            {
                oImageView = FindViewById<ImageView>(Resource.Id.activation_barker_image);
            }
            else
            {
                oImageView = FindViewById<ImageView>(Resource.Id.activation_logo_image);
            }

            if (oImageView != null)
            {
                oImageView.SetImageDrawable(oAnimatedImageDrawable);
                // Started only after the drawable is attached to the view.
                oAnimatedImageDrawable.Start();
            }

            // The activation panel is the one shown while the service call is pending.
            m_oViewManager.ShowGroup(PlatformViewIdType.Activity);

            // Initialize Other Activity Widgetry
            Button btnSuccess = FindViewById<Button>(Resource.Id.activation_success_button);
            // Clicks that m_oEventLimiter reports as too soon are dropped, so a quick double tap
            // does not navigate twice.
            btnSuccess.Click
                += delegate 
                {
                    if (!m_oEventLimiter.EventTooSoon(btnSuccess))
                    {
                        Logger.Trace(
                            "[ActivationActivity:InitializeForm:anonymous] activation_success_button clicked"); 
                        // Finish removes this activity, so backing out of the result screen does
                        // not land on the activation screen again.
                        NavigateDown(typeof(TransactionResultActivity)); 
                        Finish();
                    }
                };

            Button btnFailure = FindViewById<Button>(Resource.Id.activation_failure_button);
            btnFailure.Click
                += delegate 
                {
                    if (!m_oEventLimiter.EventTooSoon(btnFailure))
                    {
                        Logger.Trace(
                            "[ActivationActivity:InitializeForm:anonymous] activation_failure_button clicked"); 
                        // Failure returns to the start screen rather than just closing this
                        // activity.
                        NavigateUp(NavigateUpTypeEnum.Start); 
                    }
                };

            // Up navigation from this screen also targets the start screen.
            NavigateUpType = NavigateUpTypeEnum.Start;

            if (ValidationCodeMode)
            {
                // Maps digit positions 0 to 2 to their image views, and digit characters to LED
                // drawables.
                Dictionary<int, ImageView> codeMap = null;
                Dictionary<string, int> greenMap = null;
                Dictionary<string, int> redMap = null;
                {
                    if (codeMap == null)
                    {
                        codeMap = new Dictionary<int, ImageView>();
                        codeMap.Add(0, (ImageView)FindViewById(Resource.Id.code1));
                        codeMap.Add(1, (ImageView)FindViewById(Resource.Id.code2));
                        codeMap.Add(2, (ImageView)FindViewById(Resource.Id.code3));
                    }
                    if (greenMap == null)
                    {
                        greenMap = new Dictionary<string, int>();
                        greenMap.Add("0", Resource.Drawable.led_green_0);
                        greenMap.Add("1", Resource.Drawable.led_green_1);
                        greenMap.Add("2", Resource.Drawable.led_green_2);
                        greenMap.Add("3", Resource.Drawable.led_green_3);
                        greenMap.Add("4", Resource.Drawable.led_green_4);
                        greenMap.Add("5", Resource.Drawable.led_green_5);
                        greenMap.Add("6", Resource.Drawable.led_green_6);
                        greenMap.Add("7", Resource.Drawable.led_green_7);
                        greenMap.Add("8", Resource.Drawable.led_green_8);
                        greenMap.Add("9", Resource.Drawable.led_green_9);
                    }
                    if (redMap == null)
                    {
                        redMap = new Dictionary<string, int>();
                        redMap.Add("0", Resource.Drawable.led_red_0);
                        redMap.Add("1", Resource.Drawable.led_red_1);
                        redMap.Add("2", Resource.Drawable.led_red_2);
                        redMap.Add("3", Resource.Drawable.led_red_3);
                        redMap.Add("4", Resource.Drawable.led_red_4);
                        redMap.Add("5", Resource.Drawable.led_red_5);
                        redMap.Add("6", Resource.Drawable.led_red_6);
                        redMap.Add("7", Resource.Drawable.led_red_7);
                        redMap.Add("8", Resource.Drawable.led_red_8);
                        redMap.Add("9", Resource.Drawable.led_red_9);
                    }
                    // Draws each character of ValidationCode as a green digit: for "821", position
                    // 0 gets led_green_8, position 1 led_green_2 and position 2 led_green_1. A
                    // non-digit character or a code shorter than three characters throws inside
                    // the try, and that position keeps its layout image.
                    for (int x=0; x<3; x++)
                    {
                        Dictionary<string, int> currentMap = greenMap;
                        try
                        {
                            codeMap[x].SetImageResource(
                                currentMap[ValidationCode.Substring((x), 1)]
                            );
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            // Called last so the result callback finds the view groups already registered.
            ExecuteService();
        }
		
        protected override void PopulateForm()
        {
            Logger.Trace("[ActivationActivity:PopulateForm]");
        }

        /// <summary>
        /// Returns the transaction menu only while the success panel is current, and 0 in every
        /// other state.
        /// </summary>
        protected override int ShowActionBarMenu()
        {
            int iMenu = 0;

            Logger.Trace("[ActivationActivity:ShowActionBarMenu]");

            if (m_oViewManager.CurrentPlatformViewId == PlatformViewIdType.Success)
            {
                iMenu = Resource.Menu.transaction_action_menu;
            }

            Logger.Trace("[ActivationActivity:ShowActionBarMenu] iMenu=" + iMenu);

            return iMenu;
        }

        /// <summary>
        /// Only the cancel item is handled, by opening the cancellation screen; any other id
        /// returns false.
        /// </summary>
        protected override bool HandleActionBarMenu(int iItemId)
        {
            bool bHandled = false;

            Logger.Trace("[ActivationActivity:HandleActionBarMenu]");

            if (iItemId == Resource.Id.cancel_id)
            {
                Logger.Trace("[ActivationActivity:HandleActionBarMenu] Cancel");

                NavigateDown(typeof(CancellationActivity));
                bHandled = true;
            }

            Logger.Trace("[ActivationActivity:HandleActionBarMenu] bHandled=" + bHandled);

            return bHandled;
        }

        protected override bool ExecuteService()
        {
            bool bQueued = false;

            Logger.Trace("[ActivationActivity:ExecuteService]");

            VALVALIX.MobilePayment.Core.Models.ActivationModel oModel = new ActivationModel();
            
            // The delegate runs when the activation call completes, and every view change inside
            // it is posted through RunOnUiThread.
            oModel.ExecuteService<AutoActivateResponse>(
                delegate (AutoActivateResponse oAutoActivateResponse) 
                {
                    Logger.Trace("[ActivationActivity:ExecuteService:oAutoActivateResponse] ACTIVATE STORE PUMP Complete");

                    bool bIsActivated = false;

                    Error oError = null;
                    if (oAutoActivateResponse != null)
                    { 
                        oError = oAutoActivateResponse.Error;
                        // Success needs a non-null error entry whose ValidatedID is Success; a
                        // null response or a null error entry both count as failure.
                        if (   oError != null 
                            && oError.ValidatedID == VALVALIX.MobilePayment.Core.WebServices.Error.ErrorIDEnum.Success)
                        {
                            bIsActivated = true;
                        }
                    }
                    Logger.Trace("[ActivationActivity:ExecuteService:oAutoActivateResponse] oError=" + 
                        StringUtilities.ForceString(oError));

                    // The message is the error text when the error is a non-success, and
                    // DisplayMessage otherwise; blank text becomes null. For example, a null error
                    // with DisplayMessage "Pump ready" still fails activation but shows that text
                    // on the failure panel.
                    String sMessage = null;
                    if (oAutoActivateResponse != null)
                    { 
                        if (   oAutoActivateResponse.Error != null 
                            && oAutoActivateResponse.Error.ValidatedID 
                                != VALVALIX.MobilePayment.Core.WebServices.Error.ErrorIDEnum.Success)
                        {
                            sMessage = oAutoActivateResponse.Error.Message;
                        }
                        else 
                        {
                            sMessage = oAutoActivateResponse.DisplayMessage;
                        }

                        if (string.IsNullOrWhiteSpace(sMessage))
                        {
                            sMessage = null;    
                        }
                    }
                    Logger.Trace("[ActivationActivity:ExecuteService:oAutoActivateResponse] sMessage=" + 
                        StringUtilities.ForceString(sMessage));

                    if (bIsActivated)
                    {
                        // The success panel shows the service message, which may be null and leave
                        // the text empty.
                        RunOnUiThread(
                            delegate 
                            {
                                TextView oMessageTextView
                                    = (TextView)FindViewById(Resource.Id.activation_success_message_textview);

                                if (oMessageTextView != null)
                                {
                                    oMessageTextView.Text = sMessage;
                                }

                                m_oViewManager.ShowGroup(PlatformViewIdType.Success);
                            }
                        );
                    }
                    else 
                    {
                        RunOnUiThread(
                            delegate
                            {
                                TextView oMessageTextView 
                                    = (TextView)FindViewById(Resource.Id.activation_failure_message_textview);

                                if (oMessageTextView != null)
                                {
                                    // Falls back to the default failure string when the service
                                    // gave no message, including when the response itself was
                                    // null.
                                    if (   sMessage == null 
                                        || sMessage.Length == 0)
                                    {
                                        sMessage = Resources.GetText(Resource.String.default_activation_failure_message);
                                    }

                                    oMessageTextView.Text = sMessage;
                                }

                                // The panel switch happens even if the message view is missing.
                                m_oViewManager.ShowGroup(PlatformViewIdType.Failure);
                            }
                        );
                    }
                }
            );
            
            return bQueued;
        }
	}
}
