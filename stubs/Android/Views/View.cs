// Stand-in for Android.Views.View and ViewGroup: a view tree built from a layout, with ids, visibility, clicks and measuring.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = int.MinValue }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        /// <summary>
        /// This stub ignores attrs and defStyle. Android reads attributes such as android:id from
        /// them.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyle) : this(context) { }

        public Context Context { get; }
        /// <summary>
        /// An unset id is 0 in this stub, whereas Android's is View.NO_ID, -1.
        /// </summary>
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Drawable Background { get; set; }
        public ViewGroup Parent { get; internal set; }
        public Android.OS.IBinder WindowToken => (Context as App.Activity)?.WindowToken;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public event EventHandler Click;

        // Clicks reach only an enabled view; true when it has a click handler.
        public bool PerformClick()
        {
            // Android calls the click listener even for a disabled view. This stub returns false
            // instead.
            if (!Enabled || Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;
        public View FindViewById(int id) => FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        // Android's default: the spec's size, or the background's size when unspecified.
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(DefaultSize(Background?.IntrinsicWidth ?? 0, widthMeasureSpec), DefaultSize(Background?.IntrinsicHeight ?? 0, heightMeasureSpec));

        static int DefaultSize(int iSize, int iSpec) => MeasureSpec.GetMode(iSpec) == MeasureSpecMode.Unspecified ? Math.Max(iSize, 0) : MeasureSpec.GetSize(iSpec);

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        public class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> m_oChildren = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ChildCount => m_oChildren.Count;
        public View GetChildAt(int index) => index >= 0 && index < m_oChildren.Count ? m_oChildren[index] : null;
        /// <summary>
        /// Android throws IllegalStateException for a child that already has a parent. This stub
        /// moves it instead.
        /// </summary>
        public void AddView(View child) { child.Parent?.RemoveView(child); m_oChildren.Add(child); child.Parent = this; }
        public void RemoveView(View view) { if (m_oChildren.Remove(view)) view.Parent = null; }

        internal override View FindViewTraversal(int id)
        {
            View oFound = base.FindViewTraversal(id);
            for (int i = 0; oFound == null && i < m_oChildren.Count; i++) oFound = m_oChildren[i].FindViewTraversal(id);
            return oFound;
        }
    }

    public class KeyEvent : Java.Lang.Object { }

    public enum SoftInput { AdjustPan = 0x20, AdjustResize = 0x10 }
}
