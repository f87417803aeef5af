// Stand-in for Android.Preferences: PreferenceManager over the default SharedPreferences, and the preferences of a preference XML, which a person can edit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        const string KeyHasSetDefaultValues = "_has_set_default_values";

        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => Device.Preferences(context.PackageName + "_preferences");

        // Once only, unless readAgain: the android:defaultValue of each preference not yet set.
        public static void SetDefaultValues(Context context, int resId, bool readAgain)
        {
            ISharedPreferences oDone = Device.Preferences(KeyHasSetDefaultValues);
            if (!readAgain && oDone.GetBoolean(KeyHasSetDefaultValues, false)) return;
            PreferenceScreen oScreen = new PreferenceScreen(context);
            Preference.Inflate(context, Device.ResourceXml(resId).Root, oScreen);
            oDone.Edit().PutBoolean(KeyHasSetDefaultValues, true).Commit();
        }
    }

    public class Preference : Java.Lang.Object
    {
        public Preference(Context context) { Context = context; }

        public Context Context { get; }
        public string Key { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public ISharedPreferences SharedPreferences => PreferenceManager.GetDefaultSharedPreferences(Context);
        internal string DefaultValue;

        // A preference shows its stored value; a default not yet stored is stored, as when Android attaches it.
        internal virtual void Load() { }
        internal virtual void Edit(string sValue) { }

        internal bool Persisted(out string sValue)
        {
            if (DefaultValue != null && !SharedPreferences.Contains(Key)) Persist(DefaultValue);
            sValue = SharedPreferences.Contains(Key) ? SharedPreferences.All[Key].ToString() : null;
            return sValue != null;
        }

        /// <summary>
        /// Writes without Android's shouldPersist check on a key and android:persistent, so a
        /// preference with no key or with persistent set to false is still written here.
        /// </summary>
        internal virtual void Persist(string sValue) => SharedPreferences.Edit().PutString(Key, sValue).Commit();

        // Builds the preferences of a preference XML into a group: keys, titles, summaries, defaults, entries and input types.
        internal static void Inflate(Context oContext, XElement oParent, PreferenceGroup oGroup)
        {
            XNamespace ns = LayoutInflater.Ns;
            foreach (XElement e in oParent.Elements())
            {
                // Only classes in Android.Preferences are looked up, so a tag with no class here,
                // such as an app's own fully qualified preference, becomes a plain Preference,
                // where Android's inflater throws an InflateException for a class it cannot find.
                Type oType = typeof(Preference).Assembly.GetType("Android.Preferences." + e.Name.LocalName) ?? typeof(Preference);
                Preference p = (Preference)Activator.CreateInstance(oType, oContext);
                p.Key = Text(e, "key");
                p.Title = Text(e, "title");
                p.Summary = Text(e, "summary");
                p.DefaultValue = Text(e, "defaultValue");
                if (p is EditTextPreference oEdit && e.Attribute(ns + "inputType") != null) oEdit.EditText.InputType = global::Android.Text.LayoutValues.ParseInputType((string)e.Attribute(ns + "inputType"));
                if (p is ListPreference oList) { oList.Entries = Device.ResourceArray(Text(e, "entries")); oList.EntryValues = Device.ResourceArray(Text(e, "entryValues")); }
                oGroup.AddPreference(p);
                if (p is PreferenceGroup oChildGroup) Inflate(oContext, e, oChildGroup);
                else if (p.Key != null) p.Load();
            }
        }

        static string Text(XElement e, string sName) => e.Attribute(LayoutInflater.Ns + sName) is XAttribute a && !a.Value.StartsWith("@array/") ? Device.ResolveText(a.Value) : (string)e.Attribute(LayoutInflater.Ns + sName);
    }

    public class PreferenceGroup : Preference
    {
        readonly List<Preference> m_oPreferences = new List<Preference>();

        public PreferenceGroup(Context context) : base(context) { }

        public int PreferenceCount => m_oPreferences.Count;
        public Preference GetPreference(int index) => m_oPreferences[index];
        public bool AddPreference(Preference preference) { m_oPreferences.Add(preference); return true; }

        public Preference FindPreference(string key) =>
            m_oPreferences.FirstOrDefault(p => p.Key == key) ?? m_oPreferences.OfType<PreferenceGroup>().Select(g => g.FindPreference(key)).FirstOrDefault(p => p != null);

        internal IEnumerable<Preference> All() => m_oPreferences.SelectMany(p => p is PreferenceGroup g ? new[] { p }.Concat(g.All()) : new[] { p });
    }

    public class PreferenceScreen : PreferenceGroup { public PreferenceScreen(Context context) : base(context) { } }

    public class PreferenceCategory : PreferenceGroup { public PreferenceCategory(Context context) : base(context) { } }

    public class DialogPreference : Preference { public DialogPreference(Context context) : base(context) { } }

    public class EditTextPreference : DialogPreference
    {
        string m_sText;

        public EditTextPreference(Context context) : base(context) { EditText = new EditText(context); }

        public EditText EditText { get; }
        public string Text { get => m_sText; set { m_sText = value; Persist(value); } }

        internal override void Load() { if (Persisted(out string s)) m_sText = s; }
        internal override void Edit(string sValue) => Text = sValue;
    }

    public class ListPreference : DialogPreference
    {
        string m_sValue;

        public ListPreference(Context context) : base(context) { }

        internal string[] Entries = new string[0], EntryValues = new string[0];

        public string Value { get => m_sValue; set { m_sValue = value; Persist(value); } }
        public string Entry => Array.IndexOf(EntryValues, m_sValue) is int i && i >= 0 && i < Entries.Length ? Entries[i] : null;

        internal override void Load() { if (Persisted(out string s)) m_sValue = s; }
        internal override void Edit(string sValue) => Value = sValue;
    }

    public class TwoStatePreference : Preference
    {
        bool m_bChecked;

        public TwoStatePreference(Context context) : base(context) { }

        public bool Checked { get => m_bChecked; set { m_bChecked = value; Persist(value ? "true" : "false"); } }

        internal override void Persist(string sValue) => SharedPreferences.Edit().PutBoolean(Key, bool.Parse(sValue)).Commit();
        internal override void Load() { if (Persisted(out string s)) m_bChecked = bool.Parse(s); }
        internal override void Edit(string sValue) => Checked = bool.Parse(sValue);
    }

    public class CheckBoxPreference : TwoStatePreference { public CheckBoxPreference(Context context) : base(context) { } }

    // A screen of preferences from a preference XML.
    public class PreferenceActivity : ListActivity
    {
        public PreferenceScreen PreferenceScreen { get; set; }

        public void AddPreferencesFromResource(int preferencesResId)
        {
            PreferenceScreen ??= new PreferenceScreen(this);
            Preference.Inflate(this, Device.ResourceXml(preferencesResId).Root, PreferenceScreen);
        }

        public Preference FindPreference(string key) => PreferenceScreen?.FindPreference(key);
    }
}
