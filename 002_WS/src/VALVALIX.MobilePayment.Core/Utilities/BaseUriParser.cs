using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace VALVALIX.MobilePayment.Core.Utilities
{
    /// <summary>
    /// A URL's path segments (without slashes) and its query parameters (null when absent)
    /// </summary>
    public class BaseUriParser
    {
        public List<string> Segments { get; protected set; }
        public NameValueCollection Parameters { get; protected set; }

        public BaseUriParser(string sUrl)
        {
            Uri oUri = new Uri(sUrl);
            Segments = oUri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
            Parameters = System.Web.HttpUtility.ParseQueryString(oUri.Query);
        }

        public override string ToString()
        {
            return "Segments=" + string.Join("/", Segments) + " Parameters=" + Parameters;
        }
    }
}
