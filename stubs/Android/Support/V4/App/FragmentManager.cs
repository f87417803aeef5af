// Stand-in for Android.Support.V4.App.FragmentManager and FragmentTransaction: an activity's or a parent fragment's fragments.
using System;
using System.Collections.Generic;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity m_oActivity;

        internal FragmentManager(FragmentActivity oActivity, Fragment oParent) { m_oActivity = oActivity; Parent = oParent; }

        internal Fragment Parent { get; }
        internal FragmentActivity Activity => Parent?.Activity ?? m_oActivity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Add(Fragment oFragment, string sTag)
        {
            oFragment.Activity = Activity; oFragment.ParentFragment = Parent; oFragment.Tag = sTag;
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager m_oManager;
        readonly List<Action> m_oSteps = new List<Action>();

        internal FragmentTransaction(FragmentManager oManager) { m_oManager = oManager; }

        public FragmentTransaction Add(Fragment fragment, string tag) { m_oSteps.Add(() => m_oManager.Add(fragment, tag)); return this; }
        public int Commit() { m_oSteps.ForEach(s => s()); return 0; }
    }
}
