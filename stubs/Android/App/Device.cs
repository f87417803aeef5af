// Stand-in for the Android device the app runs on: the installed app's manifest, data folder and run-time permission grants, the permission prompt and dialog a person answers, and the intents sent to other apps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;

namespace Android.App
{
    public enum PromptAnswer { Allow, Deny, DenyDontAskAgain }

    // The permission prompt: one permission at a time; the results reach the app once all are answered.
    public class PermissionPrompt
    {
        internal PermissionPrompt(string[] aRequested, int iRequestCode, Action<int, string[], Permission[]> oDeliver, IEnumerable<string> oAsked)
        {
            Requested = aRequested; RequestCode = iRequestCode; Deliver = oDeliver; Pending = new Queue<string>(oAsked);
        }

        internal readonly string[] Requested;
        internal readonly int RequestCode;
        internal readonly Action<int, string[], Permission[]> Deliver;
        internal readonly Queue<string> Pending;

        public string Permission => Pending.Peek();
    }

    // A dialog on the screen, with its buttons.
    public class DeviceDialog
    {
        readonly Dictionary<DialogButtonType, (string, Action)> m_oButtons = new Dictionary<DialogButtonType, (string, Action)>();

        public DeviceDialog(string sTitle, string sMessage, string sPositive, Action oPositive, string sNegative, Action oNegative)
        {
            Title = sTitle; Message = sMessage;
            m_oButtons[DialogButtonType.Positive] = (sPositive, oPositive);
            m_oButtons[DialogButtonType.Negative] = (sNegative, oNegative);
        }

        public string Title { get; }
        public bool Cancelable { get; internal set; } = true;
        public string Message { get; }
        public string ButtonText(DialogButtonType eButton) => m_oButtons[eButton].Item1;

        public void Click(DialogButtonType eButton)
        {
            if (Device.Dialog == this) Device.Dialog = null;
            m_oButtons[eButton].Item2?.Invoke();
        }
    }

    public static partial class Device
    {
        enum Grant { Granted, Denied, DeniedForever }

        class App
        {
            public HashSet<string> Declared = new HashSet<string>();
            public readonly Dictionary<string, Grant> Grants = new Dictionary<string, Grant>();
        }

        static readonly Dictionary<string, App> s_oApps = new Dictionary<string, App>();
        static App s_oApp;

        public static string PackageName { get; private set; }
        public static PermissionPrompt Prompt { get; private set; }
        public static DeviceDialog Dialog { get; internal set; }
        public static List<Intent> Intents { get; } = new List<Intent>();

        // A new device: no apps, nothing on the screen.
        public static void Reset()
        {
            s_oApps.Clear(); s_oApp = null; PackageName = null; Intents.Clear();
            ResetScreen();
        }

        // Installs the app of a folder in Xamarin's layout (Properties/AndroidManifest.xml, Resources/), or of a manifest: its package and
        // uses-permission lines, its resources named by its Resource class, and its data in the data folder (a new temporary one if none is given).
        // An app installed again keeps its grants.
        public static void Install(string sAppPath, Type oResource = null, string sDataFolder = null)
        {
            string sManifestPath = Directory.Exists(sAppPath) ? Path.Combine(sAppPath, "Properties", "AndroidManifest.xml") : sAppPath;
            LoadResources(Directory.Exists(sAppPath) ? sAppPath : Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(sAppPath))), oResource);
            DataFolder = sDataFolder ?? Path.Combine(Path.GetTempPath(), "android-data-" + Guid.NewGuid().ToString("N"));
            s_oPreferences.Clear();
            ManifestPath = sManifestPath;
            XElement oManifest = XDocument.Load(sManifestPath).Root;
            XNamespace oAndroid = "http://schemas.android.com/apk/res/android";
            PackageName = (string)oManifest.Attribute("package");
            if (!s_oApps.TryGetValue(PackageName, out s_oApp)) s_oApps[PackageName] = s_oApp = new App();
            s_oApp.Declared = oManifest.Elements("uses-permission").Select(e => (string)e.Attribute(oAndroid + "name")).ToHashSet();
            if (File.Exists(GrantsFile)) foreach (string[] a in File.ReadAllLines(GrantsFile).Select(l => l.Split(' '))) s_oApp.Grants[a[0]] = Enum.Parse<Grant>(a[1]);
        }

        // The app's grants last in the data folder, as on a device.
        static string GrantsFile => Path.Combine(DataFolder, "data", PackageName, "grants.txt");

        static Grant? GrantOf(string sPermission) => s_oApp != null && s_oApp.Grants.TryGetValue(sPermission, out Grant g) ? g : null;

        internal static Permission CheckPermission(string sPermission) => GrantOf(sPermission) == Grant.Granted ? Permission.Granted : Permission.Denied;
        internal static bool ShouldShowRationale(string sPermission) => GrantOf(sPermission) == Grant.Denied;

        // Prompts for the declared permissions not yet granted nor denied for good; the others are answered at once.
        internal static void RequestPermissions(string[] aPermissions, int iRequestCode, Action<int, string[], Permission[]> oDeliver)
        {
            Prompt = new PermissionPrompt(aPermissions, iRequestCode, oDeliver,
                aPermissions.Distinct().Where(p => s_oApp?.Declared.Contains(p) == true && GrantOf(p) != Grant.Granted && GrantOf(p) != Grant.DeniedForever));
            if (Prompt.Pending.Count == 0) Deliver();
        }

        public static void AnswerPrompt(PromptAnswer eAnswer)
        {
            if (Prompt == null) throw new InvalidOperationException("No permission prompt is shown");
            s_oApp.Grants[Prompt.Pending.Dequeue()] = eAnswer == PromptAnswer.Allow ? Grant.Granted : eAnswer == PromptAnswer.Deny ? Grant.Denied : Grant.DeniedForever;
            Directory.CreateDirectory(Path.GetDirectoryName(GrantsFile));
            File.WriteAllLines(GrantsFile, s_oApp.Grants.Select(g => g.Key + " " + g.Value));
            if (Prompt.Pending.Count == 0) Deliver();
        }

        static void Deliver()
        {
            PermissionPrompt oPrompt = Prompt;
            Prompt = null;
            oPrompt.Deliver(oPrompt.RequestCode, oPrompt.Requested, oPrompt.Requested.Select(CheckPermission).ToArray());
        }

        internal static void Show(DeviceDialog oDialog) { Dialog = oDialog; }
        // An intent that names an activity starts it once the UI thread is free; others are recorded.
        internal static void StartActivity(Intent oIntent)
        {
            if (oIntent.Component != null) Post(() => Launch(oIntent));
            else Intents.Add(oIntent);
        }
    }
}
