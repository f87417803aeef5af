// Stand-in for the device running the app: the activity stack and its lifecycle, the one UI thread, the app's default preferences, and the
// driving interface a person uses (boot, tap, type, IME Go, pick a list item, choose a menu item, back, answer a dialog, edit a preference) with the screen as text.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.App
{
    public static partial class Device
    {
        static readonly List<Activity> s_oStack = new List<Activity>();
        static readonly Queue<Action> s_oQueue = new Queue<Action>();
        static readonly AutoResetEvent s_oWork = new AutoResetEvent(false);
        static readonly UiContext s_oContext = new UiContext();
        static readonly Dictionary<string, ISharedPreferences> s_oPreferences = new Dictionary<string, ISharedPreferences>();
        static Thread s_oUiThread;
        static int s_iPending, s_iToastsShown;

        public static string DataFolder { get; private set; }
        public static IReadOnlyList<Activity> Activities => s_oStack;
        public static Activity Current => s_oStack.LastOrDefault();
        public static List<string> Toasts { get; } = new List<string>();
        public static bool KeyboardShown { get; internal set; }

        // The UI thread is idle once it has had no work for this long and no awaited work is pending.
        public static int QuietMilliseconds { get; set; } = 50;

        // Nothing runs and nothing is on the screen, as after the app's process ends.
        static void ResetScreen()
        {
            Prompt = null; Dialog = null; s_oStack.Clear(); Toasts.Clear(); s_iToastsShown = 0; KeyboardShown = false; s_oPreferences.Clear(); Application.Context = null; s_iPending = 0;
            lock (s_oQueue) s_oQueue.Clear();
            Stopped = null;
        }

        // A named SharedPreferences file of the installed app, under data/<package>/shared_prefs in the data folder.
        internal static ISharedPreferences Preferences(string sName)
        {
            lock (s_oPreferences)
            {
                if (!s_oPreferences.TryGetValue(sName, out ISharedPreferences oPreferences))
                    s_oPreferences[sName] = oPreferences = new SharedPreferences(Path.Combine(DataFolder, "data", PackageName, "shared_prefs", sName + ".xml"));
                return oPreferences;
            }
        }

        // Installs the app, creates its [Application] class, then launches its [Activity(MainLauncher = true)]; the app's classes share its Resource class's namespace.
        public static Activity Boot(string sAppPath, Type oResource, string sDataFolder = null)
        {
            ResetScreen();
            Install(sAppPath, oResource, sDataFolder);
            Type[] aTypes = oResource.Assembly.GetTypes().Where(t => (t.Namespace + ".").StartsWith(oResource.Namespace + ".")).ToArray();
            Type oAppType = aTypes.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute), false));
            Type oMainType = aTypes.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application oApp = oAppType == null ? new Application() : (Application)Activator.CreateInstance(oAppType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            oApp.BindHandle();
            Application.Context = oApp;
            Act(() => { oApp.OnCreate(); Launch(new Intent(oApp, oMainType)); });
            return Current;
        }

        #region UI thread

        internal static void Post(Action oWork)
        {
            lock (s_oQueue) s_oQueue.Enqueue(oWork);
            s_oWork.Set();
        }

        internal static void RunOnUiThread(Action oWork)
        {
            if (Thread.CurrentThread == s_oUiThread) oWork();
            else Post(oWork);
        }

        // Why the app stopped, as the device's crash dialog says it; null while it runs.
        public static string Stopped { get; private set; }

        // Android's check on a view of a window on the screen: touched off the UI thread, it throws CalledFromWrongThreadException, whose
        // uncaught exception ends the app's process, screens and all. False when the touch is refused so.
        internal static bool CheckThread(View oView)
        {
            View oRoot = oView;
            while (oRoot.Parent != null) oRoot = oRoot.Parent;
            if (s_oUiThread == null || Thread.CurrentThread == s_oUiThread || !s_oStack.ToArray().Any(a => a.ContentView == oRoot)) return true;
            Stopped = "CalledFromWrongThreadException: Only the original thread that created a view hierarchy can touch its views.";
            Post(() => { s_oStack.Clear(); Dialog = null; });
            return false;
        }

        // The calling thread becomes the UI thread and runs its work until it is idle, or the timeout passes.
        public static void RunUntilIdle(int iTimeoutMilliseconds = 10000)
        {
            s_oUiThread = Thread.CurrentThread;
            SynchronizationContext oOuter = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(s_oContext);
            try
            {
                Stopwatch oWatch = Stopwatch.StartNew();
                while (oWatch.ElapsedMilliseconds < iTimeoutMilliseconds)
                {
                    Action oWork = null;
                    lock (s_oQueue) if (s_oQueue.Count > 0) oWork = s_oQueue.Dequeue();
                    if (oWork != null) oWork();
                    else if (!s_oWork.WaitOne(QuietMilliseconds) && Volatile.Read(ref s_iPending) == 0) return;
                }
            }
            finally { SynchronizationContext.SetSynchronizationContext(oOuter); }
        }

        // Awaits on the UI thread come back to it; an async void handler counts as pending work until it ends.
        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Device.Post(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref s_iPending);
            public override void OperationCompleted() => Interlocked.Decrement(ref s_iPending);
            public override SynchronizationContext CreateCopy() => this;
        }

        // A person's action; the toasts it brings are the ones the screen shows.
        static void Act(Action oWork)
        {
            s_iToastsShown = Toasts.Count;
            Post(oWork);
            RunUntilIdle();
        }

        #endregion

        #region Activity stack

        // The new activity is created and resumed before the one below stops; ClearTop finishes the activity's earlier instance and those above it.
        static void Launch(Intent oIntent)
        {
            Activity oPrevious = Current;
            KeyboardShown = false;
            List<Activity> oCleared = new List<Activity>();
            int iFound = (oIntent.Flags & ActivityFlags.ClearTop) != 0 ? s_oStack.FindLastIndex(a => a.GetType() == oIntent.Component) : -1;
            if (iFound >= 0) { oCleared = s_oStack.Skip(iFound).Reverse().ToList(); s_oStack.RemoveRange(iFound, s_oStack.Count - iFound); }
            oPrevious?.MoveTo(Math.Min(oPrevious.LifeState, Activity.Started));
            Activity oActivity = (Activity)Activator.CreateInstance(oIntent.Component);
            string sLabel = oIntent.Component.GetCustomAttribute<ActivityAttribute>()?.Label;
            oActivity.Intent = oIntent;
            oActivity.Title = sLabel == null ? oIntent.Component.Name : ResolveText(sLabel);
            s_oStack.Add(oActivity);
            oActivity.MoveTo(Activity.Created);
            if (oActivity.IsFinishing) return;
            oActivity.MoveTo(Activity.Resumed);
            oPrevious?.MoveTo(Math.Min(oPrevious.LifeState, Activity.Created));
            oCleared.ForEach(a => a.MoveTo(Activity.Destroyed));
        }

        // A finished activity pauses, the one below resumes, then the finished one stops and is destroyed.
        internal static void Remove(Activity oActivity)
        {
            bool bTop = Current == oActivity;
            KeyboardShown &= !bTop;
            s_oStack.Remove(oActivity);
            oActivity.MoveTo(Math.Min(oActivity.LifeState, Activity.Started));
            if (bTop) Current?.MoveTo(Activity.Resumed);
            oActivity.MoveTo(Activity.Destroyed);
        }

        #endregion

        #region Driving

        public static int IdOf(string sIdName) => ResourceId("@id/" + sIdName);

        public static T View<T>(int iId) where T : View =>
            Current?.FindViewById(iId) as T ?? throw new InvalidOperationException($"No {typeof(T).Name} {ResourceName(iId)} on the screen");

        // A view is shown when it and every view above it are visible.
        public static bool IsShown(View oView)
        {
            for (View v = oView; v != null; v = v.Parent) if (v.Visibility != ViewStates.Visible) return false;
            return true;
        }

        static T Shown<T>(int iId) where T : View => IsShown(View<T>(iId)) ? View<T>(iId) : throw new InvalidOperationException(ResourceName(iId) + " is not shown");

        public static void Tap(int iId) => Act(() => Shown<View>(iId).PerformClick());
        public static void Type(int iId, string sText) => Act(() => { Shown<TextView>(iId).Text = sText; KeyboardShown = true; });
        public static void ImeGo(int iId) => Act(() => Shown<TextView>(iId).OnEditorAction(ImeAction.Go));

        // A list row is clicked; a spinner item is selected.
        public static void PickItem(int iId, int iPosition) => Act(() =>
        {
            AdapterView oList = Shown<AdapterView>(iId);
            if (oList is Spinner oSpinner) oSpinner.SetSelection(iPosition);
            else oList.PerformItemClick(oList.Rows().ElementAt(iPosition), iPosition, oList.RawAdapter.GetItemId(iPosition));
        });

        public static void Back() => Act(() =>
        {
            if (Dialog == null) Current?.OnBackPressed();
            else if (Dialog.Cancelable) Dialog = null;
        });

        // Home: the app leaves the screen, its activity stops; the task comes back to the front when moved there.
        public static void Home() => Act(() => Current?.MoveTo(Activity.Created));
        internal static void ToFront() => Current?.MoveTo(Activity.Resumed);

        public static void AnswerDialog(DialogButtonType eButton) => Act(() => Dialog.Click(eButton));

        public static void EditPreference(string sKey, string sValue) => Act(() => ((PreferenceActivity)Current).FindPreference(sKey).Edit(sValue));

        // The options menu as the activity and its fragments build it; it is built again once invalidated.
        static List<MenuItem> Menu()
        {
            Activity oActivity = Current;
            if (oActivity == null) return new List<MenuItem>();
            if (oActivity.OptionsMenu == null)
            {
                Menu oMenu = new Menu();
                bool bShow = oActivity.OnCreateOptionsMenu(oMenu);
                foreach (Support.V4.App.Fragment f in (oActivity as FragmentActivity)?.SupportFragmentManager.Fragments.Where(f => f.HasOptionsMenu) ?? Enumerable.Empty<Support.V4.App.Fragment>())
                    f.OnCreateOptionsMenu(oMenu, oActivity.MenuInflater);
                oActivity.OptionsMenu = bShow ? oMenu : new Menu();
            }
            return ((Menu)oActivity.OptionsMenu).Items;
        }

        public static List<string> MenuItems => Menu().Select(i => i.Title).ToList();

        // The activity has the item first, then its fragments.
        public static void ChooseMenuItem(string sTitle) => Act(() =>
        {
            MenuItem oItem = Menu().First(i => i.Title == sTitle);
            if (!Current.OnOptionsItemSelected(oItem))
                (Current as FragmentActivity)?.SupportFragmentManager.Fragments.Where(f => f.HasOptionsMenu).Any(f => f.OnOptionsItemSelected(oItem));
        });

        #endregion

        #region Screen

        // The shown views, depth first; a hidden view hides all it holds.
        public static IEnumerable<View> VisibleViews(View oRoot = null)
        {
            oRoot ??= Current?.ContentView;
            if (oRoot == null || oRoot.Visibility != ViewStates.Visible) yield break;
            yield return oRoot;
            if (oRoot is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) foreach (View v in VisibleViews(g.GetChildAt(i))) yield return v;
        }

        // The texts a row shows, joined.
        public static string RowText(View oRow) => string.Join(" | ", VisibleViews(oRow).OfType<TextView>().Select(t => t.Text));

        public static List<string> Rows(int iId) => View<AdapterView>(iId).Rows().Select(RowText).ToList();

        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            Activity oActivity = Current;
            sb.AppendLine(oActivity == null ? "(home screen)" : "== " + oActivity.Title);
            if (Stopped != null) sb.AppendLine("App stopped: " + Stopped);
            foreach (View v in VisibleViews())
            {
                string sId = v.Id == 0 ? "" : " #" + (ResourceName(v.Id)?.Split('/').Last() ?? v.Id.ToString());
                if (v is TextView t) sb.AppendLine($"{v.GetType().Name}{sId}: {t.Text}" + (t.Text == "" && t.Hint != null ? $" ({t.Hint})" : ""));
                else if (v is ImageView img) sb.AppendLine($"Image{sId}: {img.Drawable?.Name ?? (img.Bitmap != null ? "bitmap" : "none")}");
                else if (v is AdapterView a)
                {
                    sb.AppendLine($"{v.GetType().Name}{sId}:");
                    int i = 0;
                    foreach (View r in a.Rows()) sb.AppendLine($"  {((a as Spinner)?.SelectedItemPosition == i ? ">" : "-")} [{i++}] {RowText(r)}");
                }
                else if (v.Id != 0 && !(v is ViewGroup)) sb.AppendLine(v.GetType().Name + sId);
            }
            foreach (Preference p in (oActivity as PreferenceActivity)?.PreferenceScreen?.All() ?? Enumerable.Empty<Preference>())
                sb.AppendLine(p is PreferenceGroup ? "-- " + p.Title : $"{p.Title} [{p.Key}]: {p.Summary}");
            foreach (Gms.Maps.GoogleMap m in oActivity?.FragmentManager.Fragments.OfType<Gms.Maps.MapFragment>().Select(f => f.Map) ?? Enumerable.Empty<Gms.Maps.GoogleMap>())
                sb.AppendLine($"Map: markers {string.Join(" ", m.Markers.Select(k => k.Position))}, camera {m.CameraPosition?.Target} zoom {m.CameraPosition?.Zoom}");
            if (MenuItems.Count > 0) sb.AppendLine("Menu: " + string.Join(" | ", MenuItems));
            if (Dialog != null) sb.AppendLine($"Dialog: {Dialog.Title} - {Dialog.Message} [{Dialog.ButtonText(DialogButtonType.Positive)}] [{Dialog.ButtonText(DialogButtonType.Negative)}]");
            if (Prompt != null) sb.AppendLine("Permission prompt: " + Prompt.Permission);
            if (KeyboardShown) sb.AppendLine("(keyboard shown)");
            foreach (string sToast in Toasts.Skip(s_iToastsShown)) sb.AppendLine("Toast: " + sToast);
            foreach (Intent i in Intents) sb.AppendLine($"Intent: {i.Action} {i.Data}");
            return sb.ToString();
        }

        #endregion
    }
}
