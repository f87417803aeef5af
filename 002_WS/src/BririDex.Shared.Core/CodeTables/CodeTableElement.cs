/*
 * Pairs a display value with a code and a sort position; the protected setters leave changes after
 * construction to subclasses.
 */
using System;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.CodeTables
{
    public class CodeTableElement<T, U>
    {
        #region "Constructors"

        /// <summary>
        /// Without an explicit sort position the element gets 0.
        /// </summary>
        public CodeTableElement(T oDisplay, U oCode)
            : this(oDisplay, oCode, 0)
        {
        }

        public CodeTableElement(T oDisplay, U oCode, int iSortOrder)
        {
            Display = oDisplay;
            Code = oCode;
            SortOrder = iSortOrder;
        }
        #endregion

        public T Display { get; protected set; }

        public U Code { get; protected set; }

        public int SortOrder { get; protected set; }

        #region "Object Overrides"

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
        #endregion
    }
}
