// Stand-in for Android.Support.V7.App's AppCompatActivity and AppCompatDialogFragment.
using System;
using Android.Runtime;
using Android.Support.V4.App;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : FragmentActivity { }

    public class AppCompatDialogFragment : DialogFragment
    {
        public AppCompatDialogFragment() { }
        protected AppCompatDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
