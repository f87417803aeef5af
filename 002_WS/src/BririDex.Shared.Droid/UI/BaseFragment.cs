/*
 * Maps the Android support fragment lifecycle onto the unified-framework form hooks. OnCreateView
 * returns UfPrepareForm's view, OnViewCreated runs UfInitializeForm once per created view, and
 * OnResume awaits UfPopulateForm. On first view creation the fragment registers its Id with a
 * parent BaseFragmentActivity, so the activity's screen refresh can repopulate it. OnDestroyView
 * unregisters it and clears the initialized flag, so the next view is initialized again. Options
 * menus are opt-in through three virtual hooks, and helpers read and write TextViews by resource
 * id, blank EditTexts recursively and turn the keyboard Go action into a KeyboardGo call.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using BririDex.Shared.Core.LanguageExtensions;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.EventLimiter;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.UI.UnifiedFramework;
using System;
using System.Threading.Tasks;
using Android.Content;

namespace BririDex.Shared.Droid.UI
{
    public abstract class BaseFragment : Android.Support.V4.App.Fragment, IUnifiedFrameworkForm
    {
        /// <summary>
        /// Built in OnCreate with a 600 millisecond interval, so it is null until OnCreate has run;
        /// the private setter lets subclasses use the limiter but not replace it.
        /// </summary>
        protected EventLimiter EventLimiter
        {
            get;
            private set;
        }

        protected const int MENU_NONE = 0;
        
        /// <summary>
        /// Set after UfInitializeForm has run for the current view and cleared in OnDestroyView, so
        /// a fragment coming back from the back stack initializes its new view rather than skipping
        /// it.
        /// </summary>
        protected bool m_bInitialized = false;

        #region --- Android App Framework ---
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            Logger.Trace("[BaseFragment:OnCreate]");

            EventLimiter = new EventLimiter(new TimeSpan(0, 0, 0, 0, 600));

            // Android calls this fragment's OnCreateOptionsMenu only when HasOptionsMenu is true,
            // so HasActionBarMenu must return its final answer by the time OnCreate runs.
            HasOptionsMenu = HasActionBarMenu();

            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Because the method is async void, it returns to Android at the first await;
        /// UfPopulateForm always starts after base.OnResume has completed.
        /// </summary>
        public override async void OnResume()
        {
            Logger.Trace("[BaseFragment:OnResume]");

            base.OnResume();

            await UfPopulateForm();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Logger.Trace("[BaseFragment:OnCreateView]");

            // Subclasses must override UfPrepareForm to inflate and return their layout; the base
            // version returns null, which means the fragment has no view.
            return UfPrepareForm(inflater, container, savedInstanceState);
        }
        
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[BaseFragment:OnViewCreated]");

            base.OnViewCreated(view, savedInstanceState);

            if (!m_bInitialized)
            {
                // Refresh registration needs a BaseFragmentActivity host; under any other activity
                // the fragment is still initialized but is never repopulated by a screen refresh.
                BaseFragmentActivity oParentActivity = Activity as BaseFragmentActivity;
                if (oParentActivity != null)
                {
                    // Registration is keyed by the fragment's Id and returns false if that Id is
                    // already in the activity's list.
                    bool bRegisteredForRefresh = oParentActivity.RegisterFragmentForRefresh(this);

                    Logger.Trace("[BaseFragment:OnViewCreated] bRegisteredForRefresh=" + bRegisteredForRefresh);
                }	
				
                UfInitializeForm(view, savedInstanceState);

                m_bInitialized = true;
            }

            Logger.Trace("[BaseFragment:OnViewCreated] Complete");
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            Logger.Trace("[BaseFragment:OnCreateOptionsMenu]");

            // GetActionBarMenu supplies a menu resource id; MENU_NONE falls back to the base even
            // when HasActionBarMenu is true.
            if (HasActionBarMenu() && GetActionBarMenu() != MENU_NONE)
            {
                inflater.Inflate(GetActionBarMenu(), menu);
            }
            else
            {
                base.OnCreateOptionsMenu(menu, inflater);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Logger.Trace("[BaseFragment:OnOptionsItemSelected]");

            // The subclass hook sees the item first, and the base is consulted only when the hook
            // returns false.
            return HandleActionBarMenu(item) || base.OnOptionsItemSelected(item);
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // NOTE: We have to re-initialize the view if we go back to it.
            Logger.Trace("[BaseFragment:OnDestroyView] View must be reinitialized to be reused");

            BaseFragmentActivity oParentActivity = Activity as BaseFragmentActivity;
            if (oParentActivity != null)
            {
                // Unregistering here matches the registration in OnViewCreated, so the activity
                // does not try to repopulate a fragment whose view is gone.
                bool bUnregisteredForRefresh = oParentActivity.UnregisterFragmentForRefresh(this);

                Logger.Trace("[BaseFragment:OnDestroyView] bUnregisteredForRefresh=" + bUnregisteredForRefresh);
            }	

            m_bInitialized = false;
        }

            #endregion

        #region --- Screen Delegates ---

        protected virtual bool HasActionBarMenu()
        {
            return false;
        }

        protected virtual int GetActionBarMenu()
        {
            return MENU_NONE;
        }

        protected virtual bool HandleActionBarMenu(IMenuItem oItem)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Called from OnCreateView; overrides return the inflated root view that later reaches
        /// UfInitializeForm as oView.
        /// </summary>
        public virtual View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[BaseFragment:UfPrepareForm]");

            return null;
        }

        public virtual void UfInitializeForm(View oView, Bundle oBundle)
        {
            Logger.Trace("[BaseFragment:UfInitializeForm]");        
        }

        public virtual async Task UfPopulateForm()
        {
            Logger.Trace("[BaseFragment:UfPopulateForm]");
        }

        /// <summary>
        /// Refreshing is just repopulating; overrides of UfPopulateForm therefore run on both
        /// resume and explicit refresh.
        /// </summary>
        public virtual async Task UfRefreshForm()
        {
            Logger.Trace("[BaseFragment:UfRefreshForm]");

            await UfPopulateForm();
        }

        /// <summary>
        /// Intended as an EditText EditorAction handler. Handled is set to false so the platform
        /// still applies its default handling, and only the Go action hides the soft keyboard and
        /// calls KeyboardGo; the sender is expected to be an EditText.
        /// </summary>
        protected void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            Logger.Trace("[BaseFragment:HandleEditorAction] e.ActionId=" + e.ActionId);

            e.Handled = false;

            if (e.ActionId == ImeAction.Go)
            {
                Logger.Trace("[BaseFragment:HandleEditorAction] Send!");

                var editText = sender as EditText;

                var imm = (InputMethodManager) Activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None); 

                KeyboardGo(editText);
            }
        }
                    
        /// <summary>
        /// Hook for subclasses to act on the Go key, for example submitting a form; it receives the
        /// EditText that raised the action.
        /// </summary>
        protected virtual void KeyboardGo(View oView)
        {
            Logger.Trace("[BaseFragment:KeyboardGo]");
        }

        /// <summary>
        /// Gets the value of a TextView.  If the resource cannot be found, it returns the default provided
        /// </summary>
        /// <param name="iResourceID">The resource to find</param>
        /// <param name="sDefault">The value to return if the resource is not found</param>
        protected string GetTextViewValue(int iResourceID, string sDefault)
        {
            string sValue = sDefault;

            // The search covers only the fragment's own root view, not the rest of the activity.
            TextView oTextView = View.FindViewById<TextView>(iResourceID);
            if (oTextView != null)
            {
                sValue = oTextView.Text;
            }

            return sValue;
        }

        /// <summary>
        /// Sets the value of a TextView.  Returns True if the value was set successfully, false if unsuccessful
        /// </summary>
        /// <param name="iResourceID">The resource to find</param>
        /// <param name="sValue">The value to set</param>
        protected bool SetTextViewValue(int iResourceID, string sValue)
        {
            bool bSuccess = false;

            // A false result means no TextView with that id exists under this fragment's view, and
            // nothing was changed.
            TextView oTextView = View.FindViewById<TextView>(iResourceID);
            if (oTextView != null)
            {
                oTextView.Text = sValue;
                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// Walks the view tree depth first, blanking every EditText and returning how many were
        /// cleared; a null root gives 0. Example: a root with two EditTexts and a nested
        /// LinearLayout holding one more returns 2 + 1 = 3.
        /// </summary>
        protected int ClearEditTextValues(ViewGroup oRootView)
        {
            int iEditTextsCleared = 0;

            if (oRootView != null)  
            {
                for (int i = 0; i < oRootView.ChildCount; i++)
                {
                    View oSubView = oRootView.GetChildAt(i);
                    if (oSubView != null)
                    {
                        if (oSubView is EditText)
                        {
                            ((EditText)oSubView).Text = "";
                            iEditTextsCleared++;
                        }
                        else if (oSubView is ViewGroup)
                        {
                            iEditTextsCleared += ClearEditTextValues((ViewGroup)oSubView);
                        }
                    }
                }
            }

            return iEditTextsCleared;
        }
    }
}
