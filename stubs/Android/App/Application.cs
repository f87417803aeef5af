// Stand-in for Android.App.Application: the app's process-wide context, which the device creates when it starts the app, and the activity lifecycle callbacks registered on it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : Context
    {
        readonly List<IActivityLifecycleCallbacks> m_oCallbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // The running app's Application object.
        public static Context Context { get; internal set; }

        public virtual void OnCreate() { }

        /// <summary>
        /// Unlike Android, this stub has no UnregisterActivityLifecycleCallbacks, so a callback
        /// stays registered.
        /// </summary>
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => m_oCallbacks.Add(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> oCall) { foreach (IActivityLifecycleCallbacks c in m_oCallbacks.ToArray()) oCall(c); }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }
}
