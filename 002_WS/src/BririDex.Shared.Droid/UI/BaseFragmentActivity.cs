/*
 * Serves as the common base for fragment activities and turns Android lifecycle callbacks into
 * unified-framework screen hooks: OnCreate calls UfInitializeScreen, OnResume awaits
 * UfPopulateScreen, OnPause calls UfPauseScreen and OnDestroy calls UfCleanupScreen. It keeps a
 * list of child fragment ids that BaseFragment instances add and remove. UfRefreshScreen
 * repopulates the screen first and then each registered fragment still found in the fragment
 * manager. Back presses are throttled by an EventLimiter and routed through NavigateUp, which can
 * return to a shared HomeActivity with the stack cleared and optionally ask it to exit. Further
 * helpers cover menus, the keyboard Go action, child navigation and modal alerts.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.UnifiedFramework;
using BririDex.Shared.Core.UI.EventLimiter;
using System.Threading.Tasks;
using System.Collections.Generic;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.LanguageExtensions;
using BririDex.Shared.Droid.App;
using Android.Support.V4.App;
using Android.Views.InputMethods;
using BririDex.Shared.Core.Contracts;
using Android.Content;

namespace BririDex.Shared.Droid.UI
{
    /// <summary>
    /// Base activity with fragment support.  All activities inherit from this class.
    /// </summary>
    [Activity(Label = "BaseFragmentActivity")]
	public abstract class BaseFragmentActivity : FragmentActivity, IUnifiedFrameworkScreen
	{
        #region --- Typedefs ---

        /// <summary>
        /// Normal finishes only this activity; Home also starts HomeActivity with ClearTop; Exit
        /// does the same but sets the exit extra to true, so a BaseFragmentActivity receiving it in
        /// OnCreate finishes as well.
        /// </summary>
        public enum NavigateUpTypeEnum
        {
            Normal,
            Home,
            Exit
        }

        #endregion

        #region --- Member Variables ---

        /// <summary>
        /// Its PlatformNavigation is bound to this activity in OnCreate; before that it has no
        /// Android navigation to use.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        protected EventLimiter m_oEventLimiter = new EventLimiter();
        /// <summary>
        /// Used only as the key passed to m_oEventLimiter.IsEventTooSoon for hardware back presses.
        /// </summary>
        protected object m_oBackHardwareButton = new object();
        
        protected NavigateUpTypeEnum NavigateUpType
        {
            get;
            set;
        }

        /// <summary>
        /// When false, OnBackPressed ignores the back button completely, including finishing the
        /// activity.
        /// </summary>
        public bool BackButtonEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Static, so one value is shared by every activity in the process; it must be set before
        /// Home or Exit navigation, because NavigateUp builds its Intent from it.
        /// </summary>
        protected static Type HomeActivity
        {
            get;
            set;
        }

        /// <summary>
        /// Created in OnCreate; registration calls made before that find it null and return false.
        /// </summary>
        protected List<int> ChildFragmentIDs
        {
            get;
            set;
        }

        protected const int MENU_NONE = 0;

        /// <summary>
        /// Name of the boolean Intent extra that NavigateUp(Exit) sets and OnCreate checks.
        /// </summary>
        protected const string IntentFlagExitApplication = "ExitApp";

        protected static bool c_bApplicationInitialized = false;

        #endregion

        #region --- Android App Framework ---

        protected override void OnCreate(Bundle oBundle)
        {
            // Finish only marks the activity to close, so execution continues and base.OnCreate,
            // which Android requires in OnCreate, still runs along with the rest of the setup.
            if (Application is BaseApplication && !((BaseApplication)Application).IsRootActivityInitialized && ! IsTaskRoot)
            {    
                Logger.Trace("[BaseFragmentActivity:OnCreate] KILLING THE ACTIVITY");

                Finish();
            }

            base.OnCreate(oBundle);

            Logger.Trace("[BaseFragmentActivity:OnCreate] Type=" + GetType().FullName);

            // The extra is true only when NavigateUp(Exit) started this activity, which makes the
            // home screen finish itself and close the cleared task.
            if (Intent.GetBooleanExtra(IntentFlagExitApplication, false))
            {
                Logger.Trace("[BaseFragmentActivity:OnCreate] EXITING THE APPLICATION");

                Finish();
            }
                                
            NavigateUpType = NavigateUpTypeEnum.Normal;

            BackButtonEnabled = true;

            this.ChildFragmentIDs = new List<int>();

            // Event Limiter Init
            m_oEventLimiter.IsEventTooSoon(m_oBackHardwareButton);

            // The coordinator's navigation starts from this activity instance, so it is rebound
            // each time an activity is created.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = this };

            // Runs last, so overrides can rely on ChildFragmentIDs, the navigation defaults and
            // the view coordinator already being set up.
            UfInitializeScreen(oBundle);

            Logger.Trace("[BaseFragmentActivity:OnCreate] Complete");
		}

        protected override async void OnResume()
        {
            base.OnResume(); // always call the base first!

            Logger.Trace("[BaseFragmentActivity:OnResume] Type=" + GetType().FullName);

            // As an async void callback, OnResume returns to Android at the first await inside
            // UfPopulateScreen.
            await UfPopulateScreen();
        }

        protected override void OnPause()
        {
            base.OnPause();

            Logger.Trace("[BaseFragmentActivity:OnPause] Type=" + GetType().FullName);

            UfPauseScreen();
        }

        protected override void OnStop()
        {
            base.OnStop();

            Logger.Trace("[BaseFragmentActivity:OnStop] Type=" + GetType().FullName);
        }

        protected override void OnDestroy()
        {
            // Subclass cleanup runs before base.OnDestroy, while the activity and its fragments
            // are still intact.
            UfCleanupScreen();

            base.OnDestroy();

            Logger.Trace("[BaseFragmentActivity:OnDestroy] Type=" + GetType().FullName);
        }

        /// <summary>
        /// Catch the Hardware Back Button Pressed
        /// </summary>
        public override void OnBackPressed() 
        {            
            // A press within the limiter interval is dropped. Otherwise, when enabled, it goes
            // through NavigateUp using NavigateUpType; base.OnBackPressed is never called here.
            if (! m_oEventLimiter.IsEventTooSoon(m_oBackHardwareButton))
            {
                if (BackButtonEnabled)
                {
                    Logger.Trace("[BaseFragmentActivity:OnBackPressed] NavigateUpType=" + NavigateUpType);

                    NavigateUp(NavigateUpType);
                }
                else
                {
                    Logger.Trace("[BaseFragmentActivity:OnBackPressed] DISABLED");    
                }
            }
            else
            {
                Logger.Trace("[BaseFragmentActivity:OnBackPressed] Event too soon");
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // ShowActionBarMenu returns a menu resource id; MENU_NONE leaves the menu to the base
            // alone.
            int iMenu = ShowActionBarMenu();
    	    if(iMenu != MENU_NONE)
            {
                MenuInflater.Inflate(iMenu, menu);
            }

            return base.OnCreateOptionsMenu(menu);
        }        
       
        #endregion
        
        #region --- Screen Delegates ---

        protected virtual int ShowActionBarMenu()
        {
            return MENU_NONE;
        }

        protected virtual bool HandleActionBarMenu(int iItemId)
        {
            return false;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The subclass hook receives only the item id, and the base handles whatever the hook
            // does not.
            bool bHandled = HandleActionBarMenu(item.ItemId);

            if (!bHandled)
            {
                return base.OnOptionsItemSelected(item);
            }

            return bHandled;
        }

        #endregion

        #region --- Unified Framework ---

		/// <summary>
		/// Custom OnCreate Implementation- handles everything required to render a screen in the Unified Framework
        /// Invoked in <see cref="OnCreate(Bundle)"/>
		/// </summary>
        public virtual void UfInitializeScreen(Bundle oBundle)
		{
	        Logger.Trace("[BaseFragmentActivity:UfInitializeScreen]");
        }

        public virtual async Task UfPopulateScreen()
        {
            Logger.Trace("[BaseFragmentActivity:UfPopulateScreen]");
		}

        public virtual void UfPauseScreen()
        {
            Logger.Trace("[BaseFragmentActivity:UfPauseScreen]");
		}

        public virtual void UfCleanupScreen()
        {
            Logger.Trace("[BaseFragmentActivity:UfCleanupScreen]");
        }

        /// <summary>
        /// The screen is repopulated before its fragments, and the success flag from
        /// RefreshFragments is discarded.
        /// </summary>
        public virtual async Task UfRefreshScreen()
        {
            Logger.Trace("[BaseFragmentActivity:UfRefreshScreen]");

            await UfPopulateScreen();

            await RefreshFragments();
        }

        /// <summary>
        /// Registers a Fragment with the BaseFragmentActivity so that
        /// the BaseFragmentActivity "knows" about the Fragment
        /// When UfRefreshScreen is called, the BaseFragmentActivity will automatically call
        /// UfPopulateForm on all registered Fragments
        /// 
        /// Note: Only register Fragments that you wish to refresh!
        /// </summary>
        /// <param name="oFragment">Fragment to Register for auto Refresh</param>
        /// <returns>Success or Failure</returns>
        public bool RegisterFragmentForRefresh(BaseFragment oFragment)
        {
            bool bSuccess = false;

            if (oFragment != null)
            {
                // The fragment is tracked by its Id, not by reference, so RefreshFragments has to
                // look it up again in the fragment manager.
                bSuccess = RegisterFragmentForRefresh(oFragment.Id);
            }

            return bSuccess;
        }

        /// <summary>
        /// Registers a FragmentID with the BaseFragmentActivity so that
        /// the BaseFragmentActivity "knows" about the Fragment
        /// When UfRefreshScreen is called, the BaseFragmentActivity will automatically call
        /// UfPopulateForm on all registered Fragments
        /// 
        /// Note: Only register Fragments that you wish to refresh!
        /// </summary>
        /// <param name="iFragmentID">Fragment ID to Register for auto Refresh</param>
        /// <returns>Success or Failure</returns>
        public bool RegisterFragmentForRefresh(int iFragmentID)
        {
            // Duplicates are rejected: registering the same id twice returns true then false, and
            // the list keeps one entry. It also returns false while ChildFragmentIDs is still
            // null.
            bool bSuccess = false;

            if (ChildFragmentIDs != null)
            {
                if (!ChildFragmentIDs.Contains(iFragmentID))
                {
                    ChildFragmentIDs.Add(iFragmentID);
                    bSuccess = true;
                }
            }

            Logger.Trace("[BaseFragmentActivity:RegisterFragmentForRefresh] iFragmentID=" + iFragmentID);
            Logger.Trace("[BaseFragmentActivity:RegisterFragmentForRefresh] bSuccess=" + bSuccess);

            return bSuccess;
        }

        /// <summary>
        /// Unregisters a Fragment with the BaseFragmentActivity so that
        /// the BaseFragmentActivity no longer "knows" about the Fragment
        /// </summary>
        /// <param name="oFragment">Fragment to Unregister for auto Refresh</param>
        /// <returns>Success or Failure</returns>
        public bool UnregisterFragmentForRefresh(BaseFragment oFragment)
        {
            bool bSuccess = false;

            if (oFragment != null)
            {
                bSuccess = UnregisterFragmentForRefresh(oFragment.Id);
            }

            return bSuccess;
        }

        /// <summary>
        /// Unregisters a FragmentID with the BaseFragmentActivity so that
        /// the BaseFragmentActivity no longer "knows" about the Fragment
        /// </summary>
        /// <param name="iFragmentID">Fragment ID to Unregister for auto Refresh</param>
        /// <returns>Success or Failure</returns>
        public bool UnregisterFragmentForRefresh(int iFragmentID)
        {
            // Returns true only if the id was present and removed; an unknown id or a null list
            // gives false.
            bool bSuccess = false;

            if (ChildFragmentIDs != null)
            {
                if (ChildFragmentIDs.Contains(iFragmentID))
                {
                    bSuccess = ChildFragmentIDs.Remove(iFragmentID);
                }
            }                

            Logger.Trace("[BaseFragmentActivity:UnregisterFragmentForRefresh] iFragmentID=" + iFragmentID);
            Logger.Trace("[BaseFragmentActivity:UnregisterFragmentForRefresh] bSuccess=" + bSuccess);

            return bSuccess;
        }

        #endregion

        #region --- Helper Methods ---

        protected virtual async Task<bool> RefreshFragments()
        {
            // Passes the live registration list, so the refresh covers whatever is registered at
            // the time of the call.
            return await RefreshFragments(ChildFragmentIDs);
        }

        /// <summary>
        /// Fragments are repopulated one at a time, each awaited before the next. The result is
        /// true only when every listed id resolved to a BaseFragment. Example: ids {A, B} where B
        /// is no longer in the fragment manager gives expected 2 and actual 1, so false; a null or
        /// empty list gives 0 == 0, so true.
        /// </summary>
        protected virtual async Task<bool> RefreshFragments(List<int> oFragmentIDs)
        {
            bool bSuccess = false;
            int iExpectedCount = 0;
            int iActualCount = 0;

            Logger.Trace("[BaseFragmentActivity:RefreshFragments]");

            if (oFragmentIDs != null)
            {
                iExpectedCount = oFragmentIDs.Count;               

                foreach (int iFragmentID in oFragmentIDs)
                {
                    // The id is looked up through the support fragment manager, so ids of
                    // fragments that are no longer attached simply fail the null check below.
                    Android.Support.V4.App.Fragment oFragment = SupportFragmentManager.FindFragmentById(iFragmentID);
                    if (oFragment != null && oFragment is BaseFragment)
                    {
                        Logger.Trace("[BaseFragmentActivity:RefreshFragments] Refresh iFragmentId=" + iFragmentID);

                        await ((BaseFragment)oFragment).UfPopulateForm();
                        iActualCount++;
                    }                   
                }
            }

            Logger.Trace("[BaseFragmentActivity:RefreshFragments] iExpectedCount=" + iExpectedCount);
            Logger.Trace("[BaseFragmentActivity:RefreshFragments] iActualCount=" + iActualCount);

            bSuccess = (iExpectedCount == iActualCount);

            Logger.Trace("[BaseFragmentActivity:RefreshFragments] bSuccess=" + bSuccess);

            return bSuccess;
        }

        #endregion

        #region --- Keyboard Helpers ---

        /// <summary>
        /// Same contract as the fragment version: Handled is set to false, and only the Go action
        /// hides the keyboard and calls KeyboardGo; here the keyboard service comes from this
        /// activity.
        /// </summary>
        protected void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            Logger.Trace("[BaseFragmentActivity:HandleEditorAction] e.ActionId=" + e.ActionId);

            e.Handled = false;

            if (e.ActionId == ImeAction.Go)
            {
                Logger.Trace("[BaseFragmentActivity:HandleEditorAction] Send!");

                var editText = sender as EditText;

                var imm = (InputMethodManager) GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None); 

                KeyboardGo(editText);
            }
        }

        /// <summary>
        /// Hook for subclasses to act on the Go key; it receives the EditText that raised the
        /// action.
        /// </summary>
        protected virtual void KeyboardGo(View oView)
        {
            Logger.Trace("[BaseFragmentActivity:KeyboardGo]");
        }

        #endregion

		#region --- Activity Navigation Handlers ---

        /// <summary>
        /// Method to Navigate DOWN to another screen
        /// </summary>
        /// <param name="oActivityType"></param>
        protected void NavigateDown(Type oActivityType)
        {
            // Starts the child screen without a parameter extra.
            NavigateDown(oActivityType, null);
        }
       
        /// <summary>
        /// Method to Navigate DOWN to another screen, passing a parcelable object
        /// </summary>
        /// <param name="oActivityType"></param>
        /// <param name="oParameter"></param>
        private void NavigateDown(Type oActivityType, IParcelable oParameter)
        {        
			// An explicit Intent for the given activity type; oActivityType is expected to be an
			// Android activity class.
			var oIntent = new Intent(this, oActivityType);
            
            if (oParameter != null)
            {
                // The target activity reads the value back from its Intent under the key
                // "parameter".
                oIntent.PutExtra("parameter", oParameter);
            }

			// Started for a result with request code 0, so any result comes back to this
			// activity's OnActivityResult with that code.
			this.StartActivityForResult(oIntent, 0);
		}

        public void NavigateExit()
        {
            NavigateUp(NavigateUpTypeEnum.Exit);
        }

        public void NavigateUp()
        {
            NavigateUp(NavigateUpTypeEnum.Normal);
        }

        /// <summary>
        /// Finish runs for every type; Home and Exit only add the start of HomeActivity before it.
        /// </summary>
        public void NavigateUp(NavigateUpTypeEnum eNavigateUpType)
        {
            Logger.Trace("[BaseFragmentActivity:NavigateUp] eNavigateUpType=" + eNavigateUpType);

            if (eNavigateUpType == NavigateUpTypeEnum.Home || eNavigateUpType == NavigateUpTypeEnum.Exit)
            {
                // Built on ApplicationContext with HomeActivity as the target, so HomeActivity
                // must be set first.
                var intent = new Intent(this.ApplicationContext, HomeActivity);

                // ClearTop removes the activities above an existing HomeActivity in the task, so
                // going home also unwinds the intermediate screens.
                intent.AddFlags(ActivityFlags.ClearTop);

                // Home writes false and Exit writes true, so a reused home Intent never keeps a
                // stale exit request.
                intent.PutExtra(BaseFragmentActivity.IntentFlagExitApplication, (eNavigateUpType == NavigateUpTypeEnum.Exit));

                StartActivity(intent);
            }

            Finish();
        }

        #endregion

        #region --- Error Handling ---

        /// <summary>
        /// Null arguments are shown as "Unknown". Example: ("Timeout", null) produces the message
        /// "Message: Timeout", a blank line, then "Id:Unknown".
        /// </summary>
        protected void ShowErrorAlert(string sErrorMessage, string sErrorCode)
        {
            string sTitle = "Error";
            var sb = new System.Text.StringBuilder("Message: ");

            if (sErrorMessage != null)
                sb.Append(sErrorMessage);
            else
                sb.Append("Unknown");

            sb.Append("\n\n");

            sb.Append("Id:");
            if (sErrorCode != null)
                sb.Append(sErrorCode);
            else
                sb.Append("Unknown");

            ShowAlert(sTitle, sb.ToString());
        }

        protected void ShowAlert(string sTitle, string sMessage)
        {
            // The dialog cannot be cancelled with back or an outside touch, so OK is the only way
            // to close it; the empty delegate only lets the dialog dismiss itself.
            var oBuilder = new AlertDialog.Builder(this);
            
            oBuilder
                .SetTitle(sTitle)
                .SetMessage(sMessage)
                .SetCancelable(false)
                .SetPositiveButton("OK", delegate {  });

            var alert = oBuilder.Create();
            alert.Show();
        }

        #endregion
    }
}
