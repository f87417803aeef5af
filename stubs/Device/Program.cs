// The start: the host's part of running the app. It boots the app on the Android stand-in's device, shows the current screen as text
// and takes a person's typed actions, one a line (see Help). The app's settings and data live in the data folder, from one run to the next.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Resource = VALVALIX.MobilePayment.Android.Resource;

namespace DeviceConsole
{
    public static class Program
    {
        static TextWriter s_oScreen;

        const string Help = @"Actions (a view by its id, as the screen shows it after #):
  tap ID | type ID TEXT | go ID (IME Go) | pick ID N (list row or spinner item N)
  menu TITLE | back | ok | cancel (the dialog's buttons)
  allow | deny | never (the permission prompt: allow, deny, deny and don't ask again)
  pref KEY VALUE (edit a preference on the Settings screen) | gps LAT LON | camera FILE.png
  wait SECONDS (let the app work) | screen | help | quit";

        // Device [--data FOLDER]: the data folder defaults to device-data in the current folder.
        public static int Main(string[] args)
        {
            int i = Array.IndexOf(args, "--data");
            string sDataFolder = Path.GetFullPath(i >= 0 && i + 1 < args.Length ? args[i + 1] : "device-data");
            Directory.CreateDirectory(sDataFolder);

            // Lines are read on their own thread, so that the app's UI thread keeps running while the person types.
            BlockingCollection<string> oLines = new BlockingCollection<string>();
            new Thread(() => { string s; while ((s = Console.ReadLine()) != null) oLines.Add(s); oLines.CompleteAdding(); }) { IsBackground = true }.Start();

            // The app's log goes to log.txt in the data folder, as a device keeps its log apart from its screen.
            s_oScreen = Console.Out;
            Console.SetOut(new StreamWriter(Path.Combine(sDataFolder, "log.txt"), true) { AutoFlush = true });
            s_oScreen.WriteLine("Device: data and log.txt in " + sDataFolder + "; type help for the actions");
            Device.Boot(AppContext.BaseDirectory, typeof(Resource), sDataFolder);
            string sShown = Show(null);
            while (!oLines.IsCompleted)
            {
                if (!oLines.TryTake(out string sLine, 200)) { Device.RunUntilIdle(200); sShown = Show(sShown); continue; }
                if (sLine.Trim() == "quit") break;
                try { Do(sLine.Trim()); }
                catch (Exception e) { s_oScreen.WriteLine("! " + (e.InnerException ?? e).Message); }
                sShown = Show(sLine.Trim() == "screen" ? null : sShown);
            }
            Device.RunUntilIdle();
            return 0;
        }

        // Prints the screen when it differs from the one shown last.
        static string Show(string sShown)
        {
            string sScreen = Device.Screen();
            if (sScreen != sShown) s_oScreen.Write(Environment.NewLine + sScreen + "> ");
            return sScreen;
        }

        static void Do(string sLine)
        {
            string[] a = sLine.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string Rest(int iFrom) => string.Join(" ", sLine.Split(' ', iFrom + 1, StringSplitOptions.RemoveEmptyEntries).Skip(iFrom));
            switch (a.Length == 0 ? "" : a[0])
            {
                case "": case "screen": break;
                case "help": s_oScreen.WriteLine(Help); break;
                case "tap": Device.Tap(Device.IdOf(a[1])); break;
                case "type": Device.Type(Device.IdOf(a[1]), a.Length > 2 ? a[2] : ""); break;
                case "go": Device.ImeGo(Device.IdOf(a[1])); break;
                case "pick": Device.PickItem(Device.IdOf(a[1]), int.Parse(a[2])); break;
                case "menu": Device.ChooseMenuItem(Rest(1)); break;
                case "back": Device.Back(); break;
                case "ok": Device.AnswerDialog(DialogButtonType.Positive); break;
                case "cancel": Device.AnswerDialog(DialogButtonType.Negative); break;
                case "allow": Device.AnswerPrompt(PromptAnswer.Allow); Device.RunUntilIdle(); break;
                case "deny": Device.AnswerPrompt(PromptAnswer.Deny); Device.RunUntilIdle(); break;
                case "never": Device.AnswerPrompt(PromptAnswer.DenyDontAskAgain); Device.RunUntilIdle(); break;
                case "pref": Device.EditPreference(a[1], a.Length > 2 ? a[2] : ""); break;
                case "gps": Device.SetLocation(double.Parse(a[1]), double.Parse(a[2])); Device.RunUntilIdle(); break;
                case "camera": Device.CameraImage = Path.GetFullPath(Rest(1)); break;
                case "wait":
                    Stopwatch oWatch = Stopwatch.StartNew();
                    while (oWatch.Elapsed.TotalSeconds < double.Parse(a[1])) { Device.RunUntilIdle(200); Thread.Sleep(50); }
                    break;
                default: s_oScreen.WriteLine("? " + sLine + " (type help)"); break;
            }
        }
    }
}
