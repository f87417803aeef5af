// Stand-in for Android.Content.Intent: an action or an activity type, with its data, type, flags and extras.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) : this(action) { Data = uri; }
        /// <summary>
        /// The context is ignored here, where Android takes the component's package from it.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public Type Component { get; }
        public ActivityFlags Flags { get; set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetType(string type) { Type = type; return this; }

        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, Android.OS.IParcelable value) { Extras[name] = value; return this; }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out object o) ? o as string : null;
        public int GetIntExtra(string name, int defaultValue) => Extras.TryGetValue(name, out object o) && o is int i ? i : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.TryGetValue(name, out object o) && o is bool b ? b : defaultValue;
    }

    [System.Flags]
    public enum ActivityFlags { ClearTop = 0x04000000, NewTask = 0x10000000 }
}
