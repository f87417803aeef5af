// Stand-in for Android.App.ActivityManager and Android.Content.ComponentName: the device's running task (the app's activity stack), which can be moved to the front.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public enum MoveTaskFlags { None = 0, WithHome = 1, NoUserAction = 2 }

    public class ActivityManager : Java.Lang.Object
    {
        internal const int TaskId = 1;

        internal ActivityManager() { }

        public IList<RunningTaskInfo> GetRunningTasks(int maxNum) =>
            Device.Current == null ? new List<RunningTaskInfo>() : new List<RunningTaskInfo> { new RunningTaskInfo(TaskId, new ComponentName(Device.PackageName)) }.Take(maxNum).ToList();

        // The task's top activity comes back to the screen.
        public void MoveTaskToFront(int taskId, MoveTaskFlags flags) { if (taskId == TaskId) Device.ToFront(); }

        public class RunningTaskInfo : Java.Lang.Object
        {
            internal RunningTaskInfo(int iId, ComponentName oTop) { Id = iId; TopActivity = oTop; }

            public int Id { get; }
            public ComponentName TopActivity { get; }
        }
    }
}

namespace Android.Content
{
    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg) { PackageName = pkg; }

        public string PackageName { get; }
    }
}
