// Stand-in for Android.Text.InputTypes and Android.Views.InputMethods.ImeAction: a text field's input type and keyboard action, as layouts name them.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, MaskClass = 0xf, MaskVariation = 0xff0, TextVariationUri = 0x10,
        TextVariationEmailAddress = 0x20, TextVariationPassword = 0x80, TextVariationWebPassword = 0xe0, NumberVariationPassword = 0x10
    }

    internal static class LayoutValues
    {
        // The inputType attribute's values that the layouts and preferences use, as aapt reads them.
        internal static InputTypes ParseInputType(string sValue)
        {
            InputTypes eType = InputTypes.Null;
            // A value not listed here, such as text or phone, adds nothing, though Android defines
            // it.
            foreach (string sPart in sValue.Split('|'))
                eType |= sPart.Trim() switch
                {
                    "number" => InputTypes.ClassNumber, "numberPassword" => InputTypes.ClassNumber | InputTypes.NumberVariationPassword,
                    "textEmailAddress" => InputTypes.ClassText | InputTypes.TextVariationEmailAddress, "textUri" => InputTypes.ClassText | InputTypes.TextVariationUri, "textPassword" => InputTypes.ClassText | InputTypes.TextVariationPassword,
                    _ => InputTypes.Null
                };
            return eType;
        }

        // "actionGo" is ImeAction.Go.
        internal static Views.InputMethods.ImeAction ParseImeOptions(string sValue) =>
            Enum.TryParse(sValue.Split('|')[0].Replace("action", ""), true, out Views.InputMethods.ImeAction e) ? e : Views.InputMethods.ImeAction.Unspecified;
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, ImeNull = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }
}
