// Stand-in for Android.Views' options menu (IMenu, IMenuItem) and MenuInflater, which reads a menu resource.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;

namespace Android.Views
{
    public interface IMenu : Runtime.IJavaObject { }

    public interface IMenuItem : Runtime.IJavaObject
    {
        int ItemId { get; }
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();
    }

    internal class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; internal set; }
        internal string Title;
    }

    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater(Context oContext) { }

        public void Inflate(int menuRes, IMenu menu)
        {
            // Only item elements directly under the root are read; items inside a group or submenu
            // are skipped, unlike Android.
            foreach (XElement e in Device.ResourceXml(menuRes).Root.Elements("item"))
                ((Menu)menu).Items.Add(new MenuItem
                {
                    ItemId = Device.ResourceId((string)e.Attribute(LayoutInflater.Ns + "id")),
                    Title = Device.ResolveText((string)e.Attribute(LayoutInflater.Ns + "title") ?? "")
                });
        }
    }
}
