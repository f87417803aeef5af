/*
 * Two test screens on the BririDex fragment framework. FormActivity sets the main layout and puts
 * a LoginFragment into its fragment container. It also registers two coordinated view groups,
 * form_group as Content and status_text as Activity, and shows Content first. LoginFragment
 * inflates the form layout and hooks the email field's editor action. It records the email text
 * when KeyboardGo runs, and its refresh menu item asks the hosting activity to refresh. Public
 * counters and fields keep what happened so tests can read it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

namespace MobilePayment.Tests.Droid.App
{
    // A screen built on the framework (test data): a login form fragment, and a busy view that disables back while it shows.
    [Activity(Label = "Form")]
    public class FormActivity : BaseFragmentActivity
    {
        /// <summary>
        /// Test probes: Populated counts UfPopulateScreen calls, and MenuItemHandled stays 0 until
        /// the settings item is handled, then holds its id.
        /// </summary>
        public int Populated, MenuItemHandled;

        public override void UfInitializeScreen(Bundle oBundle)
        {
            SetContentView(Resource.Layout.main);
            HomeActivity = typeof(MainActivity);
            m_oEventLimiter.Interval = TimeSpan.FromMilliseconds(20);
            // The content view must be set first, because the fragment container and the
            // form_group and status_text lookups below are resolved in it.
            SupportFragmentManager.BeginTransaction().Add(Resource.Id.fragment_container, new LoginFragment()).Commit();
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = FindViewById(Resource.Id.form_group) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = FindViewById(Resource.Id.status_text) }, false));
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
        }

        /// <summary>
        /// It only counts calls and awaits nothing.
        /// </summary>
        public override async Task UfPopulateScreen() { Populated++; }

        protected override int ShowActionBarMenu() => Resource.Menu.main_menu;

        protected override bool HandleActionBarMenu(int iItemId)
        {
            // Any other item returns false and leaves MenuItemHandled unchanged.
            if (iItemId != Resource.Id.action_settings) return false;
            MenuItemHandled = iItemId;
            return true;
        }

        /// <summary>
        /// Public wrappers give tests the view coordinator's group switching and the base class's
        /// error alert.
        /// </summary>
        public void Show(CoordinatedViewType eGroup) => m_oViewCoordinator.ShowGroup(eGroup);
        public void Fail(string sMessage) => ShowErrorAlert(sMessage, "42");
    }

    public class LoginFragment : BaseFragment
    {
        /// <summary>
        /// Sent stays null until KeyboardGo reads the email field.
        /// </summary>
        public string Sent;
        public int Populated;

        /// <summary>
        /// With attachToRoot false, the inflated view is returned rather than added to oContainer.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle) => oInflater.Inflate(Resource.Layout.form_fragment, oContainer, false);

        public override void UfInitializeForm(View oView, Bundle oBundle) { oView.FindViewById<EditText>(Resource.Id.email).EditorAction += HandleEditorAction; }

        public override async Task UfPopulateForm() { Populated++; }

        protected override void KeyboardGo(View oView) { Sent = GetTextViewValue(Resource.Id.email, null); }

        protected override bool HasActionBarMenu() => true;
        protected override int GetActionBarMenu() => Resource.Menu.form_menu;

        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            if (oItem.ItemId != Resource.Id.action_refresh) return false;
            // The cast assumes the host is a BaseFragmentActivity, as FormActivity is. The refresh
            // task is discarded, so the handler returns true without waiting for it.
            _ = ((BaseFragmentActivity)Activity).UfRefreshScreen();
            return true;
        }
    }
}
