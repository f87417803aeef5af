// Stand-in for Android.Support.V4.App.FragmentManager and FragmentTransaction: an activity's or a parent fragment's fragments, in their containers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity m_oActivity;
        internal readonly List<Fragment> Fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity oActivity, Fragment oParent) { m_oActivity = oActivity; Parent = oParent; }

        internal Fragment Parent { get; }
        internal FragmentActivity Activity => Parent?.Activity ?? m_oActivity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => Fragments.LastOrDefault(f => f.Id == id);

        internal void Add(Fragment oFragment, string sTag) => AddInto(null, oFragment, sTag);

        // The fragment comes up to its activity's state at once.
        internal void AddInto(ViewGroup oContainer, Fragment oFragment, string sTag = null)
        {
            oFragment.Activity = Activity; oFragment.ParentFragment = Parent; oFragment.Tag = sTag;
            oFragment.Container = oContainer; oFragment.Id = oContainer?.Id ?? 0;
            Fragments.Add(oFragment);
            oFragment.MoveTo(Math.Max(Activity?.LifeState ?? 0, 0));
        }

        internal void MoveAll(int iState) => Fragments.ToList().ForEach(f => f.MoveTo(Math.Max(iState, 0)));
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager m_oManager;
        readonly List<Action> m_oSteps = new List<Action>();

        internal FragmentTransaction(FragmentManager oManager) { m_oManager = oManager; }

        public FragmentTransaction Add(Fragment fragment, string tag) { m_oSteps.Add(() => m_oManager.Add(fragment, tag)); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) { m_oSteps.Add(() => m_oManager.AddInto(Container(containerViewId), fragment)); return this; }

        ViewGroup Container(int iId) => m_oManager.Parent?.View?.FindViewById<ViewGroup>(iId) ?? m_oManager.Activity.FindViewById<ViewGroup>(iId)
            ?? throw new InvalidOperationException("No view found for id 0x" + iId.ToString("x") + " for a fragment");

        /// <summary>
        /// Steps run at once and 0 comes back, where Android runs a commit later on the main thread
        /// and returns a back stack id or a negative number.
        /// </summary>
        public int Commit() { m_oSteps.ForEach(s => s()); return 0; }
    }
}
