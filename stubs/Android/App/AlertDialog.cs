// Stand-in for Android.App's Dialog and AlertDialog with its Builder: shown on the device, where a person clicks a button or goes back.
using System;
using Android.Content;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        internal DeviceDialog Shown;
        internal Func<DeviceDialog> Content;

        public bool Cancelable { get; private set; } = true;
        public void SetCancelable(bool flag) { Cancelable = flag; }

        /// <summary>
        /// A Dialog not built by AlertDialog.Builder has no Content and throws here; Android's
        /// Dialog.Show displays it.
        /// </summary>
        public void Show() { Shown = Content(); Shown.Cancelable = Cancelable; Device.Show(Shown); }
    }

    public class AlertDialog : Dialog
    {
        // What a builder collects; a button's handler gets the dialog and the button.
        internal class Parts
        {
            internal string Title, Message, Positive, Negative;
            internal EventHandler<DialogClickEventArgs> OnPositive, OnNegative;
            internal bool Cancelable = true;

            internal T Build<T>(T oDialog) where T : Dialog
            {
                oDialog.SetCancelable(Cancelable);
                // Builder changes made after Create still reach this dialog, because they are read
                // at each Show; Android's Create fixes them.
                oDialog.Content = () => new DeviceDialog(Title, Message, Positive, () => OnPositive?.Invoke(oDialog, new DialogClickEventArgs((int)DialogButtonType.Positive)),
                    Negative, () => OnNegative?.Invoke(oDialog, new DialogClickEventArgs((int)DialogButtonType.Negative)));
                return oDialog;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context m_oContext;
            internal readonly Parts m_oParts = new Parts();

            public Builder(Context context) { m_oContext = context; }

            public Builder SetTitle(string title) { m_oParts.Title = title; return this; }
            public Builder SetTitle(int titleId) => SetTitle(m_oContext.GetString(titleId));
            public Builder SetMessage(string message) { m_oParts.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { m_oParts.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { m_oParts.Positive = text; m_oParts.OnPositive = handler; return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(m_oContext.GetString(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { m_oParts.Negative = text; m_oParts.OnNegative = handler; return this; }
            public AlertDialog Create() => m_oParts.Build(new AlertDialog());
            public AlertDialog Show() { AlertDialog oDialog = Create(); oDialog.Show(); return oDialog; }
        }
    }
}
