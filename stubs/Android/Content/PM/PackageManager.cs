// Stand-in for Android.Content.PM.PackageManager: the installed app's package info, read from its AndroidManifest.xml (label and versionName).
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;

namespace Android.Content.PM
{
    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        internal string Label;
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
        public ApplicationInfo ApplicationInfo { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace c_oAndroid = "http://schemas.android.com/apk/res/android";

        public class NameNotFoundException : System.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        /// <summary>
        /// The flags are ignored, and only the installed app's manifest is read, so any other
        /// package name throws, as Android does for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            XElement oManifest = Device.ManifestPath == null ? null : XDocument.Load(Device.ManifestPath).Root;
            if (oManifest == null || (string)oManifest.Attribute("package") != packageName) throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                VersionName = (string)oManifest.Attribute(c_oAndroid + "versionName"),
                ApplicationInfo = new ApplicationInfo { PackageName = packageName, Label = (string)oManifest.Element("application")?.Attribute(c_oAndroid + "label") }
            };
        }

        // A label "@string/name" is looked up in the app's Resources/values/Strings.xml beside the manifest's Properties folder.
        public string GetApplicationLabel(ApplicationInfo info)
        {
            string sLabel = info.Label ?? info.PackageName;
            if (!sLabel.StartsWith("@string/")) return sLabel;
            string sStrings = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Device.ManifestPath)), "..", "Resources", "values", "Strings.xml");
            return (string)XDocument.Load(sStrings).Root.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == sLabel.Substring(8));
        }
    }
}
