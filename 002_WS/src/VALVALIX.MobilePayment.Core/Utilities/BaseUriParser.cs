using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace VALVALIX.MobilePayment.Core.Utilities
{
    /// <summary>
    /// A URL's path segments (without slashes) and its query parameters (an empty string when absent)
    /// </summary>
    public class BaseUriParser
    {
        /// <summary>
        /// The query parameters by name; an absent one reads as an empty string
        /// </summary>
        public class ParameterCollection : NameValueCollection
        {
            public ParameterCollection(string sQuery) : base(System.Web.HttpUtility.ParseQueryString(sQuery)) { }

            public override string Get(string sName) { return base.Get(sName) ?? ""; }

            public override string ToString() { return string.Join("&", AllKeys.Select(k => k + "=" + base.Get(k))); }
        }

        public List<string> Segments { get; protected set; }
        public NameValueCollection Parameters { get; protected set; }

        public BaseUriParser(string sUrl)
        {
            Uri oUri = new Uri(sUrl);
            Segments = oUri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
            Parameters = new ParameterCollection(oUri.Query);
        }

        public override string ToString()
        {
            return "Segments=" + string.Join("/", Segments) + " Parameters=" + Parameters;
        }
    }
}
