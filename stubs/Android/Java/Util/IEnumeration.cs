// Stand-in for Java.Util.IEnumeration (java.util.Enumeration): walks a list of Java objects once.
using System.Collections.Generic;

namespace Java.Util
{
    public interface IEnumeration
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }

    internal class ListEnumeration : IEnumeration
    {
        readonly IEnumerator<Java.Lang.Object> m_oItems;
        bool m_bHasMore;

        public ListEnumeration(IEnumerable<Java.Lang.Object> oItems) { m_oItems = oItems.GetEnumerator(); m_bHasMore = m_oItems.MoveNext(); }

        public bool HasMoreElements => m_bHasMore;

        public Java.Lang.Object NextElement()
        {
            // Past the end this throws InvalidOperationException, not java.util.Enumeration's
            // NoSuchElementException.
            if (!m_bHasMore) throw new System.InvalidOperationException("NoSuchElementException");
            Java.Lang.Object oItem = m_oItems.Current;
            m_bHasMore = m_oItems.MoveNext();
            return oItem;
        }
    }
}
