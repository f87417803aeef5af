// Stand-in for Android.Content's ISharedPreferences and its editor: a named store of settings kept as XML in the device's data folder, with change listeners.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content
{
    public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    // The file is Android's: <map> with <string name="k">v</string>, <int name="k" value="1" />, <boolean name="k" value="true" />.
    internal class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly string m_sFile;
        readonly Dictionary<string, object> m_oValues = new Dictionary<string, object>();
        readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> m_oListeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();

        internal SharedPreferences(string sFile)
        {
            m_sFile = sFile;
            if (File.Exists(sFile))
                foreach (XElement e in XDocument.Load(sFile).Root.Elements())
                    m_oValues[(string)e.Attribute("name")] = e.Name.LocalName switch
                    {
                        "int" => (int)e.Attribute("value"), "boolean" => (bool)e.Attribute("value"), _ => (object)e.Value
                    };
        }

        // Safe from any thread, as Android's store is.
        public IDictionary<string, object> All { get { lock (m_oValues) return new Dictionary<string, object>(m_oValues); } }
        public bool Contains(string key) { lock (m_oValues) return m_oValues.ContainsKey(key); }

        // A value of another type is a ClassCastException on Android.
        T Get<T>(string sKey, T oDefault)
        {
            lock (m_oValues)
                return !m_oValues.TryGetValue(sKey, out object o) ? oDefault
                    : o is T t ? t : throw new InvalidCastException($"{sKey} holds {o.GetType().Name}, not {typeof(T).Name}");
        }

        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        /// <summary>
        /// Listeners are held strongly here, where Android keeps only weak references to them.
        /// </summary>
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) { if (!m_oListeners.Contains(listener)) m_oListeners.Add(listener); }
        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => m_oListeners.Remove(listener);

        // Writes the changes to the file, then tells the listeners each key that changed.
        void Save(Dictionary<string, object> oChanges)
        {
            List<string> oChanged;
            lock (m_oValues)
            {
                oChanged = oChanges.Where(c => !Equals(m_oValues.GetValueOrDefault(c.Key), c.Value)).Select(c => c.Key).ToList();
                foreach (KeyValuePair<string, object> c in oChanges) { if (c.Value == null) m_oValues.Remove(c.Key); else m_oValues[c.Key] = c.Value; }
                Directory.CreateDirectory(Path.GetDirectoryName(m_sFile));
                new XDocument(new XElement("map", m_oValues.Select(v => v.Value switch
                {
                    int i => new XElement("int", new XAttribute("name", v.Key), new XAttribute("value", i)),
                    bool b => new XElement("boolean", new XAttribute("name", v.Key), new XAttribute("value", b ? "true" : "false")),
                    _ => new XElement("string", new XAttribute("name", v.Key), v.Value)
                }))).Save(m_sFile);
            }
            // Listeners run on the committing thread, where Android calls them on the main thread.
            foreach (string sKey in oChanged) foreach (var oListener in m_oListeners.ToList()) oListener.OnSharedPreferenceChanged(this, sKey);
        }

        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences m_oPreferences;
            readonly Dictionary<string, object> m_oChanges = new Dictionary<string, object>();

            internal Editor(SharedPreferences oPreferences) { m_oPreferences = oPreferences; }

            public ISharedPreferencesEditor PutString(string key, string value) { m_oChanges[key] = value; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) { m_oChanges[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) { m_oChanges[key] = value; return this; }
            public ISharedPreferencesEditor Remove(string key) { m_oChanges[key] = null; return this; }
            public bool Commit() { m_oPreferences.Save(m_oChanges); m_oChanges.Clear(); return true; }
            /// <summary>
            /// Writes the file before returning, where Android's Apply writes it in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}
