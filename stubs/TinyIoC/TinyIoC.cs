// Stand-in for TinyIoC (TinyIoCContainer): registration by instance, factory or type, singleton or multi-instance, named resolution.
using System;
using System.Collections.Generic;

namespace TinyIoC
{
    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type oType) : base("Unable to resolve type: " + oType.FullName) { }
    }

    public sealed class NamedParameterOverloads : Dictionary<string, object> { }

    public sealed class TinyIoCContainer
    {
        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        public sealed class RegisterOptions
        {
            internal Func<TinyIoCContainer, object> Create;
            internal bool Singleton;
            internal object Instance;
            internal readonly object Lock = new object();

            public RegisterOptions AsSingleton() { Singleton = true; return this; }
            public RegisterOptions AsMultiInstance() { Singleton = false; Instance = null; return this; }

            internal object Get(TinyIoCContainer oContainer)
            {
                if (!Singleton) return Create(oContainer);
                lock (Lock) { return Instance ?? (Instance = Create(oContainer)); }
            }
        }

        private readonly Dictionary<(Type, string), RegisterOptions> m_oRegistrations = new Dictionary<(Type, string), RegisterOptions>();

        private RegisterOptions Add(Type oType, string sName, RegisterOptions oOptions)
        {
            lock (m_oRegistrations) { m_oRegistrations[(oType, sName ?? "")] = oOptions; }
            return oOptions;
        }

        public RegisterOptions Register<T>(T oInstance, string sName = "") where T : class
        {
            return Add(typeof(T), sName, new RegisterOptions { Create = c => oInstance, Singleton = true, Instance = oInstance });
        }

        public RegisterOptions Register<T>(Func<TinyIoCContainer, NamedParameterOverloads, T> oFactory, string sName = "") where T : class
        {
            return Add(typeof(T), sName, new RegisterOptions { Create = c => oFactory(c, new NamedParameterOverloads()) });
        }

        // An interface or abstract type is a singleton by default, a concrete type one instance per resolve
        public RegisterOptions Register<T, TImpl>(string sName = "") where T : class where TImpl : class, T
        {
            return Add(typeof(T), sName, new RegisterOptions { Create = c => c.Construct(typeof(TImpl)), Singleton = typeof(T).IsInterface || typeof(T).IsAbstract });
        }

        public T Resolve<T>() where T : class { return (T)Resolve(typeof(T), ""); }

        public T Resolve<T>(string sName) where T : class { return (T)Resolve(typeof(T), sName); }

        public bool TryResolve<T>(out T oResult) where T : class
        {
            RegisterOptions oOptions;
            // Only registrations are looked up, so an unregistered concrete class gives false in
            // this stub; TinyIoC's TryResolve would construct it.
            lock (m_oRegistrations) { m_oRegistrations.TryGetValue((typeof(T), ""), out oOptions); }
            oResult = oOptions != null ? (T)oOptions.Get(this) : null;
            return oResult != null;
        }

        private object Resolve(Type oType, string sName)
        {
            RegisterOptions oOptions;
            lock (m_oRegistrations) { m_oRegistrations.TryGetValue((oType, sName ?? ""), out oOptions); }
            if (oOptions != null) return oOptions.Get(this);
            return Construct(oType);
        }

        // An unregistered concrete class is built with its parameterless constructor
        private object Construct(Type oType)
        {
            // Only a parameterless constructor is used here, unlike TinyIoC, which picks the
            // constructor with the most parameters it can resolve.
            if (oType.IsInterface || oType.IsAbstract || oType.GetConstructor(Type.EmptyTypes) == null) throw new TinyIoCResolutionException(oType);
            return Activator.CreateInstance(oType);
        }
    }
}
