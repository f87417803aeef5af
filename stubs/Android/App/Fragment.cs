// Stand-in for Android.App's platform Fragment, FragmentManager and FragmentTransaction: an activity's fragments (the map's), found by tag.
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity m_oActivity;
        internal readonly List<Fragment> Fragments = new List<Fragment>();

        internal FragmentManager(Activity oActivity) { m_oActivity = oActivity; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentByTag(string tag) => Fragments.LastOrDefault(f => f.Tag == tag);

        internal void Add(int iContainerId, Fragment oFragment, string sTag)
        {
            oFragment.Activity = m_oActivity; oFragment.Id = iContainerId; oFragment.Tag = sTag;
            Fragments.Add(oFragment);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager m_oManager;
        readonly List<(int, Fragment, string)> m_oAdded = new List<(int, Fragment, string)>();

        internal FragmentTransaction(FragmentManager oManager) { m_oManager = oManager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { m_oAdded.Add((containerViewId, fragment, tag)); return this; }
        /// <summary>
        /// Adds the fragments at once and returns 0, where Android commits later on the main thread
        /// and returns a negative number when the transaction is not on the back stack.
        /// </summary>
        public int Commit() { m_oAdded.ForEach(a => m_oManager.Add(a.Item1, a.Item2, a.Item3)); return 0; }
    }
}
