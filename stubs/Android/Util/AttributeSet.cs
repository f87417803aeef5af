// Stand-in for Android.Util.IAttributeSet, a layout element's attributes handed to the views it builds, and ComplexUnitType, the units of a size.
using System.Xml.Linq;

namespace Android.Util
{
    public enum ComplexUnitType { Sp = 2 }

    public interface IAttributeSet : Runtime.IJavaObject { }

    internal class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        internal XmlAttributeSet(XElement oElement) { Element = oElement; }

        internal XElement Element { get; }
    }
}
