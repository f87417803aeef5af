// Stand-in for Java.Interop's peer members and JNI values: each call names a JNI class, method and signature, and is dispatched to the stand-in's Java classes.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }

        public IntPtr Handle { get; }
    }

    public struct JniArgumentValue
    {
        readonly long m_iValue; // one long, as JavaVM.Decode reads it
        public JniArgumentValue(int value) { m_iValue = value; }
        public JniArgumentValue(bool value) { m_iValue = value ? 1 : 0; }
        public JniArgumentValue(IntPtr value) { m_iValue = (long)value; }
    }

    public sealed class JniType
    {
        internal JniType(string name) { PeerReference = new JniObjectReference(JNIEnv.FindClass(name)); }

        public JniObjectReference PeerReference { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) { TypeParameters = typeParameters; }

        public string[] TypeParameters { get; }
    }

    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> s_oPackages = new Dictionary<string, Converter<string, Type>>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            for (int i = 0; i < packages.Length; i++) s_oPackages[packages[i]] = lookups[i];
        }

        // Mappings are "java/Type:Managed.Type" lines.
        public static string LookupTypeMapping(string[] mappings, string javaType) =>
            Array.Find(mappings, m => m.StartsWith(javaType + ":"))?.Substring(javaType.Length + 1);
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            StaticMethods = new JniStaticMethods(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(jniPeerTypeName);
            StaticFields = new JniStaticFields(jniPeerTypeName);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticFields StaticFields { get; }

        // "name.(args)ret" on the class, with the arguments read as its signature says.
        static unsafe object Call(string sClass, object oSelf, string encodedMember, JniArgumentValue* args)
        {
            int i = encodedMember.IndexOf('.');
            string sName = encodedMember.Substring(0, i), sSignature = encodedMember.Substring(i + 1);
            return JavaVM.Invoke(sClass, oSelf, sName, sSignature, JavaVM.Decode(sSignature, (long*)args));
        }

        static JniObjectReference Reference(object value) => new JniObjectReference(JNIEnv.HandleOf(value));

        public sealed class JniStaticMethods
        {
            readonly string m_sClass;
            internal JniStaticMethods(string sClass) { m_sClass = sClass; }

            public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Call(m_sClass, null, encodedMember, parameters);
            public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => (bool)Call(m_sClass, null, encodedMember, parameters);
            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => Reference(Call(m_sClass, null, encodedMember, parameters));
        }

        public sealed class JniInstanceMethods
        {
            readonly string m_sClass;
            internal JniInstanceMethods(string sClass) { m_sClass = sClass; }

            unsafe object Call(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) =>
                JniPeerMembers.Call(m_sClass, JNIEnv.ValueOf(self.Handle), encodedMember, parameters);

            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
                => Reference(JavaVM.New(m_sClass, constructorSignature, JavaVM.Decode(constructorSignature, (long*)parameters)));

            public unsafe void FinishCreateInstance(string constructorSignature, Java.Lang.Object self, JniArgumentValue* parameters) { }

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
            public unsafe int InvokeVirtualInt32Method(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => (int)Call(encodedMember, self, parameters);
            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => Reference(Call(encodedMember, self, parameters));
            /// <summary>
            /// This is dispatched like a virtual call, from the object's own type, whereas a JNI
            /// nonvirtual call runs the method as declared on this class even when a subclass
            /// overrides it.
            /// </summary>
            public unsafe JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => Reference(Call(encodedMember, self, parameters));
            public unsafe void InvokeAbstractVoidMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
            public unsafe bool InvokeAbstractBooleanMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
            public unsafe JniObjectReference InvokeAbstractObjectMethod(string encodedMember, Java.Lang.Object self, JniArgumentValue* parameters) => Reference(Call(encodedMember, self, parameters));
        }

        public sealed class JniStaticFields
        {
            readonly string m_sClass;
            internal JniStaticFields(string sClass) { m_sClass = sClass; }

            public JniObjectReference GetObjectValue(string encodedMember) => Reference(JavaVM.GetStatic(m_sClass, encodedMember.Substring(0, encodedMember.IndexOf('.'))));
        }
    }
}
