// Stand-in for Android.Net.Uri: a URI kept as its text.
namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string m_sUri;
        Uri(string sUri) { m_sUri = sUri; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        /// <summary>
        /// Unlike Android, the parts are joined unencoded.
        /// </summary>
        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        public override string ToString() => m_sUri;
    }
}
