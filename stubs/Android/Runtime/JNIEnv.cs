// Stand-in for Android.Runtime's JNI layer (Mono.Android): a handle table for objects, strings and arrays, with JNI calls dispatched to the stand-in's Java classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Java.Interop;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged; Mono.Android wraps it so that a managed exception is
        /// passed across the JNI boundary.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public struct JValue
    {
        readonly long m_iValue; // one long, as JavaVM.Decode reads it
        public JValue(int value) { m_iValue = value; }
        public JValue(bool value) { m_iValue = value ? 1 : 0; }
        public JValue(IntPtr value) { m_iValue = (long)value; }
        public JValue(IJavaObject value) { m_iValue = (long)(value?.Handle ?? IntPtr.Zero); }
    }

    public class JavaList<T>
    {
        public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : JNIEnv.NewLocal(new List<T>(items));
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => (IList<T>)JNIEnv.ValueOf(handle);
    }

    public static class JNIEnv
    {
        class Entry { public object Value; public Java.Lang.Object Peer; public bool Local; }
        record MethodId(string Class, string Name, string Signature);

        static readonly object s_oLock = new object();
        static readonly Dictionary<IntPtr, Entry> s_oEntries = new Dictionary<IntPtr, Entry>();
        static readonly Dictionary<object, IntPtr> s_oHandles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Java.Lang.Class> s_oClasses = new Dictionary<string, Java.Lang.Class>();
        static long s_iNext;

        static IntPtr Add(object value, bool bLocal)
        {
            lock (s_oLock)
            {
                IntPtr h = (IntPtr)(++s_iNext * 8);
                s_oEntries[h] = new Entry { Value = value, Local = bLocal };
                if (!bLocal) s_oHandles[value] = h;
                return h;
            }
        }

        // A new local reference (strings, arrays, lists), gone at DeleteLocalRef.
        internal static IntPtr NewLocal(object value) => Add(value, true);

        // The one lasting handle of an object: platform and app objects, the Java library's objects, classes.
        internal static IntPtr HandleOf(object value)
        {
            if (value == null) return IntPtr.Zero;
            if (value is Java.Lang.Object o && o.Handle != IntPtr.Zero) return o.Handle;
            lock (s_oLock) return s_oHandles.TryGetValue(value, out IntPtr h) ? h : Add(value, false);
        }

        internal static object ValueOf(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            lock (s_oLock) return s_oEntries.TryGetValue(handle, out Entry e) ? e.Value : throw new ArgumentException("Invalid JNI handle " + handle);
        }

        internal static void SetPeer(IntPtr handle, Java.Lang.Object peer)
        {
            lock (s_oLock) s_oEntries[handle].Peer = peer;
        }

        // The managed peer of a handle: the object itself, its bound peer, or a new peer of the binding type registered for its Java class.
        internal static T GetPeer<T>(IntPtr handle) where T : class
        {
            if (handle == IntPtr.Zero) return null;
            Entry e;
            lock (s_oLock) e = s_oEntries[handle];
            if (e.Peer is T oPeer) return oPeer;
            if (e.Value is T oValue) return oValue;
            return (T)Activator.CreateInstance(JavaVM.PeerType(e.Value, typeof(T)), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
        }

        /// <summary>
        /// Any class name gets a class and handle, and nothing checks that the class exists, where
        /// JNI's FindClass fails for an unknown class.
        /// </summary>
        public static IntPtr FindClass(string classname)
        {
            Java.Lang.Class oClass;
            lock (s_oLock)
                if (!s_oClasses.TryGetValue(classname, out oClass)) s_oClasses[classname] = oClass = new Java.Lang.Class(classname);
            return oClass.Handle;
        }

        // The binding's generated form: the second argument is unused.
        public static IntPtr FindClass(string classname, string unused) => FindClass(classname);

        public static IntPtr GetObjectClass(IntPtr jobject) => FindClass(JavaVM.ClassOf(ValueOf(jobject)));
        public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass) => JavaVM.IsInstanceOf(ValueOf(jobject), ((Java.Lang.Class)ValueOf(jclass)).Name);
        public static string GetClassNameFromInstance(IntPtr jobject) => JavaVM.ClassOf(ValueOf(jobject)).Replace('/', '.');
        /// <summary>
        /// Hands back the same handle, and DeleteGlobalRef does nothing; JNI makes a separate
        /// global reference that must be deleted on its own.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }

        public static void DeleteLocalRef(IntPtr jobject)
        {
            lock (s_oLock)
                if (s_oEntries.TryGetValue(jobject, out Entry e) && e.Local) s_oEntries.Remove(jobject);
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;
        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : NewLocal(text);
        /// <summary>
        /// The transfer is ignored, so a local string handle stays in the table until
        /// DeleteLocalRef, where Mono.Android deletes it on TransferLocalRef.
        /// </summary>
        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => (string)ValueOf(handle);

        // Java arrays hold Java values: enums as ints, peers as their Java objects.
        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : NewLocal(ToJava(array));
        public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType)
        {
            Array aJava = (Array)ValueOf(handle);
            if (aJava == null) return null;
            Array a = Array.CreateInstance(elementType, aJava.Length);
            for (int i = 0; i < a.Length; i++) a.SetValue(FromJava(aJava.GetValue(i), elementType), i);
            return a;
        }
        public static void CopyArray<T>(IntPtr src, T[] dest) => Array.Copy(GetArray(src, JniHandleOwnership.DoNotTransfer, typeof(T)), dest, dest.Length);
        public static void CopyArray<T>(T[] src, IntPtr dest) => Array.Copy(ToJava(src), (Array)ValueOf(dest), src.Length);

        static Array ToJava<T>(T[] a) => typeof(T).IsEnum ? a.Select(x => Convert.ToInt32(x)).ToArray()
            : typeof(IJavaObject).IsAssignableFrom(typeof(T)) ? a.Select(x => ValueOf((x as IJavaObject)?.Handle ?? IntPtr.Zero)).ToArray() : (Array)a.Clone();
        static object FromJava(object value, Type type) => type.IsEnum ? Enum.ToObject(type, value) : typeof(IJavaObject).IsAssignableFrom(type) ? GetPeer<object>(HandleOf(value)) : value;

        /// <summary>
        /// Nothing checks that the method exists: any name and signature get an id, where JNI's
        /// GetMethodID throws NoSuchMethodError.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr jclass, string name, string sig) => HandleOf(new MethodId(((Java.Lang.Class)ValueOf(jclass)).Name, name, sig));
        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string sig) => GetMethodID(jclass, name, sig);

        static unsafe object Call(IntPtr jobject, IntPtr jmethod, JValue* args)
        {
            MethodId m = (MethodId)ValueOf(jmethod);
            return JavaVM.Invoke(m.Class, ValueOf(jobject), m.Name, m.Signature, JavaVM.Decode(m.Signature, (long*)args));
        }

        static unsafe object Call(IntPtr jobject, IntPtr jmethod, JValue[] args)
        {
            fixed (JValue* p = args) return Call(jobject, jmethod, p);
        }

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* args) => Call(jobject, jmethod, args);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => Call(jobject, jmethod, args);
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => (int)Call(jobject, jmethod, args);
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] args) => HandleOf(Call(jobject, jmethod, args));
        /// <summary>
        /// The jclass argument is ignored; the class comes from the method id alone.
        /// </summary>
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* args) => HandleOf(Call(IntPtr.Zero, jmethod, args));
    }
}
