// Stand-in for Android.Widget's text and image views (TextView, EditText, Button, ImageView) and Toast; a layout's other tags are plain views and view groups.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text { get; set; } = "";
        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        public ImeAction ImeOptions { get; set; }

        // The device draws no text: a size changes nothing on its screen.
        public void SetTextSize(ComplexUnitType unit, float size) { }

        public event EventHandler<EditorActionEventArgs> EditorAction;

        // The keyboard's action key: the listener's answer, else nothing handles it.
        internal bool OnEditorAction(ImeAction eAction)
        {
            EditorActionEventArgs oArgs = new EditorActionEventArgs(true, eAction, null);
            EditorAction?.Invoke(this, oArgs);
            return EditorAction != null && oArgs.Handled;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent @event) { Handled = handled; ActionId = actionId; Event = @event; }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }
        internal Bitmap Bitmap { get; private set; }
        internal ScaleType Scale { get; private set; }

        public void SetImageDrawable(Drawable drawable) { Drawable = drawable; Bitmap = null; }
        public void SetImageResource(int resId) => SetImageDrawable(Context.Resources.GetDrawable(resId));
        public void SetImageBitmap(Bitmap bm) { Drawable = new BitmapDrawable(bm); Bitmap = bm; }
        public void SetScaleType(ScaleType scaleType) { Scale = scaleType; }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType(string sName) { m_sName = sName; }
            readonly string m_sName;

            /// <summary>
            /// Only three scale types exist here. Android also has MATRIX, FIT_START, FIT_END,
            /// CENTER and CENTER_INSIDE.
            /// </summary>
            public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER"), FitXy = new ScaleType("FIT_XY"), CenterCrop = new ScaleType("CENTER_CROP");
            public override string ToString() => m_sName;
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    // A toast is shown on the device until the next one replaces it; the device keeps them all.
    public class Toast : Java.Lang.Object
    {
        Toast(string sText) { Text = sText; }

        public string Text { get; }

        /// <summary>
        /// Both overloads drop the context's role and the duration, so a shown toast keeps no
        /// length. Android shows it for a time set by that length.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.Resources.GetString(resId));
        public void Show() => Device.Toasts.Add(Text);
    }
}
