// Stand-in for the Java VM behind JNI: the stand-in's Java classes are the Mono.Android types carrying [Register], their members found by [Register] name and signature.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    internal static class JavaVM
    {
        const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly Dictionary<(string, Type), Type> s_oPeerTypes = new Dictionary<(string, Type), Type>();
        static Dictionary<string, Type> s_oClasses;

        static RegisterAttribute Register(MemberInfo m) => m.GetCustomAttribute<RegisterAttribute>(false);
        static IEnumerable<Type> Chain(Type t) { for (; t != null; t = t.BaseType) yield return t; }
        static IEnumerable<string> ClassNames(Type t) => Chain(t).Select(Register).Where(r => r != null).Select(r => r.Name);
        static bool Matches(MemberInfo m, string sName, string sSignature) => Register(m) is RegisterAttribute r && r.Name == sName && r.Signature == sSignature;
        static Exception Missing(string sClass, string sMember) => new MissingMethodException(sClass + "." + sMember + " has no replacement in the stand-in");

        static Type ClassType(string sClass)
        {
            lock (s_oPeerTypes)
                s_oClasses ??= typeof(JavaVM).Assembly.GetTypes().Where(t => Register(t) != null).GroupBy(t => Register(t).Name).ToDictionary(g => g.Key, g => g.First());
            return s_oClasses.TryGetValue(sClass, out Type t) ? t : null;
        }

        internal static string ClassOf(object value) => value is string ? "java/lang/String" : ClassNames(value.GetType()).FirstOrDefault() ?? value.GetType().FullName.Replace('.', '/');

        internal static bool IsInstanceOf(object value, string sClass) =>
            value != null && (ClassOf(value) == sClass || ClassNames(value.GetType()).Concat(value.GetType().GetInterfaces().Select(Register).Where(r => r != null).Select(r => r.Name)).Contains(sClass));

        // A method call: on the object's own class chain and interfaces (virtual), or a static one of the class.
        internal static object Invoke(string sClass, object oSelf, string sName, string sSignature, object[] aArgs)
        {
            Type t = oSelf?.GetType() ?? ClassType(sClass);
            MethodInfo m = t == null ? null : Chain(t).Concat(t.GetInterfaces()).SelectMany(x => x.GetMethods(All)).FirstOrDefault(x => Matches(x, sName, sSignature));
            // A member with no [Register] match throws MissingMethodException here, where a real
            // JVM's lookup raises NoSuchMethodError (NoSuchFieldError for fields).
            if (m == null) throw Missing(sClass, sName + sSignature);
            return m.Invoke(m.IsStatic ? null : oSelf, BindingFlags.DoNotWrapExceptions, null, aArgs, null);
        }

        internal static object New(string sClass, string sSignature, object[] aArgs)
        {
            ConstructorInfo c = ClassType(sClass)?.GetConstructors(All).FirstOrDefault(x => Matches(x, ".ctor", sSignature));
            if (c == null) throw Missing(sClass, "<init>" + sSignature);
            return c.Invoke(BindingFlags.DoNotWrapExceptions, null, aArgs, null);
        }

        internal static object GetStatic(string sClass, string sField)
        {
            FieldInfo f = ClassType(sClass)?.GetFields(All).FirstOrDefault(x => Register(x)?.Name == sField);
            return f != null ? f.GetValue(null) : throw Missing(sClass, sField);
        }

        // The binding type that wraps a Java object: registered for its class or nearest superclass, assignable to the wanted type and concrete (an Invoker for abstract ones).
        internal static Type PeerType(object value, Type tWanted)
        {
            string sClass = ClassOf(value);
            Type t;
            lock (s_oPeerTypes)
                if (!s_oPeerTypes.TryGetValue((sClass, tWanted), out t))
                {
                    Type[] aTypes = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android")).SelectMany(a => a.GetTypes())
                        .Where(x => !x.IsAbstract && !x.IsInterface && tWanted.IsAssignableFrom(x) && Register(x) != null).ToArray();
                    s_oPeerTypes[(sClass, tWanted)] = t = ClassNames(value.GetType()).Select(n => aTypes.FirstOrDefault(x => Register(x).Name == n)).FirstOrDefault(x => x != null) ?? tWanted;
                }
            return t;
        }

        // The parameter types of a JNI signature: "(I[Ljava/lang/String;)V" gives "I", "[Ljava/lang/String;".
        internal static string[] ParameterTypes(string sSignature)
        {
            List<string> oTypes = new List<string>();
            for (int i = 1; sSignature[i] != ')';)
            {
                int iStart = i;
                while (sSignature[i] == '[') i++;
                i = sSignature[i] == 'L' ? sSignature.IndexOf(';', i) + 1 : i + 1;
                oTypes.Add(sSignature.Substring(iStart, i - iStart));
            }
            return oTypes.ToArray();
        }

        // JNI argument values (one long each) as the Java side sees them: primitives, or the objects behind their handles.
        internal static unsafe object[] Decode(string sSignature, long* aRaw)
        {
            string[] aTypes = ParameterTypes(sSignature);
            object[] aArgs = new object[aTypes.Length];
            for (int i = 0; i < aArgs.Length; i++)
                aArgs[i] = aTypes[i] == "Z" ? (object)(aRaw[i] != 0) : aTypes[i] == "I" ? (int)aRaw[i] : aTypes[i] == "J" ? aRaw[i] : JNIEnv.ValueOf((IntPtr)aRaw[i]);
            return aArgs;
        }
    }
}
