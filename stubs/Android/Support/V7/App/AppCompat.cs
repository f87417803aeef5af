// Stand-in for Android.Support.V7.App's AppCompatActivity (with its support action bar), AppCompatDialogFragment and AlertDialog.
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : FragmentActivity
    {
        /// <summary>
        /// Typed as the platform ActionBar, not the support library's own ActionBar class.
        /// </summary>
        public Android.App.ActionBar SupportActionBar => ActionBar;
    }

    public class AppCompatDialogFragment : DialogFragment
    {
        public AppCompatDialogFragment() { }
        protected AppCompatDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }

            public new AlertDialog Create() => m_oParts.Build(new AlertDialog());
        }
    }
}
