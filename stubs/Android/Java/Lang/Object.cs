// Stand-in for Java.Lang.Object and Java.Lang.Class (Mono.Android): a managed peer bound to its handle in the stand-in JNI table.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        // A platform or app object is its own Java object and gets its handle at once.
        public Object() { Handle = JNIEnv.HandleOf(this); }

        // A binding's peer: Zero until its Java object is created, else bound to an existing one.
        public Object(IntPtr handle, JniHandleOwnership transfer) { if (handle != IntPtr.Zero) SetHandle(handle, transfer); }

        public IntPtr Handle { get; private set; }

        // The device gives an app object it created through the binding constructor its Java object.
        internal void BindHandle() { if (Handle == IntPtr.Zero) Handle = JNIEnv.HandleOf(this); }
        public virtual JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
            JNIEnv.SetPeer(value, this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => JNIEnv.GetPeer<T>(handle);
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => JNIEnv.GetPeer<T>(handle);

        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    [Register("java/lang/Class")]
    public sealed class Class : Object
    {
        internal Class(string name) { Name = name; }

        public string Name { get; }
    }
}
