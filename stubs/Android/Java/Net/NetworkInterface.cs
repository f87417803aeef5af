// Stand-in for Java.Net's NetworkInterface and InetAddress: the machine's network interfaces and their addresses.
using System.Linq;
using Java.Util;

namespace Java.Net
{
    public class NetworkInterface : Java.Lang.Object
    {
        readonly System.Net.NetworkInformation.NetworkInterface m_oInterface;

        NetworkInterface(System.Net.NetworkInformation.NetworkInterface oInterface) { m_oInterface = oInterface; }

        // Every interface of the machine, or null when it has none.
        public static IEnumeration NetworkInterfaces
        {
            get
            {
                var aInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                return aInterfaces.Length == 0 ? null : new ListEnumeration(aInterfaces.Select(i => (Java.Lang.Object)new NetworkInterface(i)));
            }
        }

        public string Name => m_oInterface.Name;

        public IEnumeration InetAddresses => new ListEnumeration(m_oInterface.GetIPProperties().UnicastAddresses.Select(a => (Java.Lang.Object)new InetAddress(a.Address)));

        public override string ToString() => "name:" + Name + " (" + m_oInterface.Description + ")";
    }

    public class InetAddress : Java.Lang.Object
    {
        readonly System.Net.IPAddress m_oAddress;

        internal InetAddress(System.Net.IPAddress oAddress) { m_oAddress = oAddress; }

        public bool IsLoopbackAddress => System.Net.IPAddress.IsLoopback(m_oAddress);
        public string HostAddress => m_oAddress.ToString();

        /// <summary>
        /// Always a slash and then the address. Java puts a known host name before the slash, and
        /// this stub never has one.
        /// </summary>
        public override string ToString() => "/" + HostAddress;
    }
}
