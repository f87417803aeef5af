// Stand-in for Android.Views.LayoutInflater: builds a view tree from a layout resource (ids, text, hint, visibility, src, background, inputType, imeOptions).
using System;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        internal static readonly XNamespace Ns = "http://schemas.android.com/apk/res/android";

        internal LayoutInflater(Context oContext) { Context = oContext; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            // The platform's one-line layouts are a single TextView with the id text1
            View oView = resource == Resource.Layout.SimpleListItem1 || resource == Resource.Layout.SimpleSpinnerDropDownItem
                ? new TextView(Context) { Id = Resource.Id.Text1 } : Build(Device.ResourceXml(resource).Root);
            if (root == null || !attachToRoot) return oView;
            root.AddView(oView);
            return root;
        }

        View Build(XElement e)
        {
            View oView = Create(ViewType(e.Name.LocalName, e.HasElements), e);
            foreach (XAttribute a in e.Attributes().Where(a => a.Name.Namespace == Ns)) Apply(oView, a.Name.LocalName, a.Value);
            if (oView is ViewGroup oGroup) foreach (XElement oChild in e.Elements()) oGroup.AddView(Build(oChild));
            return oView;
        }

        /// <summary>
        /// Falls back to a constructor taking only a Context, where Android needs the (Context,
        /// IAttributeSet) constructor and fails without it.
        /// </summary>
        View Create(Type oType, XElement e) =>
            oType.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) != null
                ? (View)Activator.CreateInstance(oType, Context, new XmlAttributeSet(e)) : (View)Activator.CreateInstance(oType, Context);

        // A short tag is a platform view, else a layout or a plain view; a dotted one is the app's own class (Xamarin lower-cases its namespace).
        static Type ViewType(string sTag, bool bHasChildren)
        {
            Type oType = sTag.Contains('.') ? FindType(sTag) : typeof(View).Assembly.GetType("Android.Widget." + sTag) ?? typeof(View).Assembly.GetType("Android.Views." + sTag);
            // An unknown tag becomes a plain ViewGroup or View, where Android throws an
            // InflateException.
            return oType ?? (bHasChildren || sTag.EndsWith("Layout") || sTag == "ScrollView" ? typeof(ViewGroup) : typeof(View));
        }

        static Type FindType(string sName) => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
            .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException x) { return x.Types.Where(t => t != null).ToArray(); } })
            .FirstOrDefault(t => string.Equals(t.FullName, sName, StringComparison.OrdinalIgnoreCase));

        void Apply(View oView, string sName, string sValue)
        {
            switch (sName)
            {
                case "id": oView.Id = Device.ResourceId(sValue); break;
                case "visibility": oView.Visibility = Enum.Parse<ViewStates>(sValue, true); break;
                case "background" when sValue.StartsWith("@drawable/"): oView.Background = Context.Resources.GetDrawable(Device.ResourceId(sValue)); break;
                case "src" when oView is ImageView oImage: oImage.SetImageResource(Device.ResourceId(sValue)); break;
                case "text" when oView is TextView oText: oText.Text = Device.ResolveText(sValue); break;
                case "hint" when oView is TextView oText: oText.Hint = Device.ResolveText(sValue); break;
                case "inputType" when oView is TextView oText: oText.InputType = LayoutValues.ParseInputType(sValue); break;
                case "imeOptions" when oView is TextView oText: oText.ImeOptions = LayoutValues.ParseImeOptions(sValue); break;
            }
        }
    }
}
