/*
 * A list of display/code pairs with lookups by code or by display value. Each lookup scans in list
 * order and returns the first element whose value is equal by Equals, so among duplicates the
 * earliest wins. When nothing matches, the lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.CodeTables
{
    public class CodeTable<T, U> : List<CodeTableElement<T, U>>
    {
        #region "Constructors"

        public CodeTable()
        {
            Logger.Trace("[CodeTable:CodeTable]");
        }
        #endregion

        /// <summary>
        /// Same lookup as MatchFirstCode.
        /// </summary>
        public CodeTableElement<T, U> Match(U oCode)
        {
            return MatchFirstCode(oCode);
        }

        public CodeTableElement<T, U> MatchFirstCode(U oCode)
        {
            CodeTableElement<T, U> oResult = this.FirstOrDefault(element => element.Code.Equals(oCode));
            Logger.Trace("[CodeTable:MatchFirstCode] oResult=" + oResult.ForceString());
            return oResult;
        }

        public CodeTableElement<T, U> MatchFirstDisplay(T oDisplay)
        {
            // For string displays, Equals compares ordinally and case-sensitively.
            CodeTableElement<T, U> oResult = this.FirstOrDefault(element => element.Display.Equals(oDisplay));
            Logger.Trace("[CodeTable:MatchFirstDisplay] oResult=" + oResult.ForceString());
            return oResult;
        }
    }
}
