// Stand-in for the installed app's resources on the device: Xamarin's Resources folder, with ids mapped to names through the app's Resource class and the platform's Android.Resource.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.App
{
    public static partial class Device
    {
        static readonly Dictionary<int, string> s_oResourceNames = new Dictionary<int, string>();
        static readonly Dictionary<string, int> s_oResourceIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, string> s_oStrings = new Dictionary<string, string>();
        static readonly Dictionary<string, string[]> s_oArrays = new Dictionary<string, string[]>();
        static string s_sResourcesFolder;
        static int s_iNextId = 0x7f0f0000;

        internal static Resources Resources { get; } = new Resources();

        // The Resource class's nested Id, Layout, String, Menu, Xml and Drawable classes name each id as "type/name"; the platform's as "android:type/name".
        static void LoadResources(string sAppFolder, Type oResource)
        {
            s_oResourceNames.Clear(); s_oResourceIds.Clear(); s_oStrings.Clear(); s_oArrays.Clear();
            MapResources(typeof(Resource), "android:");
            if (oResource != null) MapResources(oResource, "");
            s_sResourcesFolder = sAppFolder == null ? null : Path.Combine(sAppFolder, "Resources");
            string sValues = s_sResourcesFolder == null ? null : Path.Combine(s_sResourcesFolder, "values");
            // Only the unqualified values folder is read, unlike Android, which also takes
            // values-* folders that match the device's configuration.
            if (sValues != null && Directory.Exists(sValues))
                foreach (XElement e in Directory.GetFiles(sValues, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("string")))
                    s_oStrings[(string)e.Attribute("name")] = AaptText(e.Value);
            if (sValues != null && Directory.Exists(sValues))
                foreach (XElement e in Directory.GetFiles(sValues, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("string-array")))
                    s_oArrays[(string)e.Attribute("name")] = e.Elements("item").Select(i => ResolveText(AaptText(i.Value))).ToArray();
        }

        // A value's text as aapt compiles it: quotes dropped and the white space inside them kept, other runs of white space one space, trimmed, escapes resolved.
        static string AaptText(string sValue)
        {
            StringBuilder oText = new StringBuilder();
            bool bQuoted = false, bSpace = false;
            int iKept = 0;
            for (int i = 0; i < sValue.Length; i++)
            {
                char c = sValue[i];
                if (c == '"') { bQuoted = !bQuoted; continue; }
                if (!bQuoted && char.IsWhiteSpace(c))
                {
                    if (!bSpace && oText.Length > 0) { oText.Append(' '); bSpace = true; }
                    continue;
                }
                if (c == '\\' && i + 1 < sValue.Length) { c = sValue[++i]; c = c == 'n' ? '\n' : c == 't' ? '\t' : c; }
                oText.Append(c); bSpace = false; iKept = oText.Length;
            }
            return oText.ToString(0, iKept);
        }

        static void MapResources(Type oResource, string sPrefix)
        {
            foreach (Type oKind in oResource.GetNestedTypes())
                foreach (FieldInfo f in oKind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    string sKey = sPrefix + oKind.Name.ToLowerInvariant() + "/" + (sPrefix == "" ? f.Name : f.Name.ToLowerInvariant());
                    s_oResourceIds[sKey] = (int)f.GetValue(null);
                    s_oResourceNames.TryAdd((int)f.GetValue(null), sKey);
                }
        }

        // "@+id/name", "@string/name", "@android:id/text1": an id the Resource class lacks is new, as aapt would make it.
        internal static int ResourceId(string sReference)
        {
            string sKey = sReference.TrimStart('@', '+');
            if (sKey.StartsWith("android:")) sKey = sKey.Replace("_", "");
            if (!s_oResourceIds.TryGetValue(sKey, out int iId))
            {
                s_oResourceIds[sKey] = iId = ++s_iNextId;
                s_oResourceNames[iId] = sKey;
            }
            return iId;
        }

        public static string ResourceName(int iId) => s_oResourceNames.TryGetValue(iId, out string sKey) ? sKey : null;

        static string NameOf(int iId, string sType) =>
            ResourceName(iId) is string sKey && sKey.StartsWith(sType + "/") ? sKey.Substring(sType.Length + 1) : throw new Resources.NotFoundException($"Resource ID #0x{iId:x} is no {sType}");

        internal static string ResourceString(int iId) =>
            s_oStrings.TryGetValue(NameOf(iId, "string"), out string s) ? s : throw new Resources.NotFoundException("String resource ID #0x" + iId.ToString("x"));

        // A layout's literal text, or the string it names.
        internal static string ResolveText(string sValue) => sValue.StartsWith("@string/") ? ResourceString(ResourceId(sValue)) : sValue;

        // "@array/name": a string-array of the values folder.
        internal static string[] ResourceArray(string sReference) =>
            sReference == null ? new string[0] : s_oArrays.TryGetValue(sReference.Substring("@array/".Length), out string[] a) ? a : throw new Resources.NotFoundException(sReference);

        /// <summary>
        /// Takes a file of that name from any folder whose name starts with the type, in no set
        /// order, where Android picks the folder whose qualifiers best match the device.
        /// </summary>
        static string ResourceFile(string sType, string sName) =>
            Directory.Exists(s_sResourcesFolder) ? Directory.GetDirectories(s_sResourcesFolder, sType + "*").SelectMany(Directory.GetFiles)
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), sName, StringComparison.OrdinalIgnoreCase)) : null;

        // A layout, menu or xml resource, as its file holds it.
        internal static XDocument ResourceXml(int iId)
        {
            string sKey = ResourceName(iId) ?? throw new Resources.NotFoundException("Resource ID #0x" + iId.ToString("x"));
            string sType = sKey.Split('/')[0];
            return XDocument.Load(ResourceFile(sType, sKey.Substring(sType.Length + 1)) ?? throw new Resources.NotFoundException("No file for " + sKey));
        }

        // An image file gives its size (a PNG's header); an <animation-list> is an animation.
        internal static Drawable ResourceDrawable(int iId)
        {
            string sName = NameOf(iId, "drawable");
            string sFile = ResourceFile("drawable", sName) ?? throw new Resources.NotFoundException("No file for drawable/" + sName);
            // Any XML drawable is an animation here, whatever its root element, where Android
            // builds the drawable that its root names, such as a shape or a selector.
            if (sFile.EndsWith(".xml")) return new AnimationDrawable(sName);
            byte[] aHead = File.ReadAllBytes(sFile).Take(24).ToArray();
            bool bPng = aHead.Length == 24 && aHead[1] == 'P' && aHead[2] == 'N' && aHead[3] == 'G';
            return new BitmapDrawable(bPng ? BigEndian(aHead, 16) : -1, bPng ? BigEndian(aHead, 20) : -1, sName);
        }

        static int BigEndian(byte[] a, int i) => a[i] << 24 | a[i + 1] << 16 | a[i + 2] << 8 | a[i + 3];
    }
}
