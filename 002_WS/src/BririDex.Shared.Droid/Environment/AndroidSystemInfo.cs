/*
 * Reports the platform name, OS release, manufacturer and model straight from Android's Build
 * values, and finds a device IP address by walking the Java network interface list. GetIPAddress
 * returns the first address that passes both a Java and a .NET loopback check and parses as IPv4;
 * IPv6 addresses are only logged. If none qualifies, the caller's default comes back unchanged.
 */
using System;
using Java.Net;
using Java.Util;
using System.Net;
using Android.Content;
using Android.OS;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.Environment
{
    public class AndroidSystemInfo : IPlatformSystemInfo
    {
        #region PROPERTIES

        public string Name
        {
            get
            {
                // Name is a fixed string; the other properties read Build values on every access.
                return ("Android");
            }
        }

        public string Version
        {
            get
            {
                return (Build.VERSION.Release);
            }
        }

        public string HardwareMake
        {
            get
            {
                return (Build.Manufacturer);
            }
        }

        public string HardwareModel
        {
            get
            {
                return (Build.Model);
            }
        }

        #endregion

        public AndroidSystemInfo(Context oContext)
        {
        }

        public string GetIPAddress(string sDefault)
        {
            string sIPAddress;
            // bDone ends both the interface loop and the address loop once an IPv4 address is
            // taken, so enumeration order decides the winner when several interfaces have one.
            bool bDone = false;

            // Starting from sDefault means a device with only loopback or IPv6 addresses returns
            // whatever the caller passed, including null.
            sIPAddress = sDefault;
			Logger.Trace("[AndroidSystemInfo:GetIPAddressGeneric] sDefault=" + StringUtilities.ForceString(sDefault));

			try
			{
				IEnumeration oNetworkInterfaces = NetworkInterface.NetworkInterfaces;
				if (oNetworkInterfaces != null)
				{
					while (oNetworkInterfaces.HasMoreElements && bDone == false)
                    {
						NetworkInterface oNetworkInterface = (NetworkInterface)oNetworkInterfaces.NextElement();
                        if(oNetworkInterface != null)
                        {
                            Logger.Trace("[AndroidSystemInfo:GetIPAddress] oNetworkInterface=" + oNetworkInterface.ToString());
                            IEnumeration oInetAddresses = oNetworkInterface.InetAddresses;
                            if(oInetAddresses != null)
                            {
                                while(oInetAddresses.HasMoreElements && bDone == false)
                                {
									InetAddress oAddress = (InetAddress)oInetAddresses.NextElement();
                                    if(oAddress != null)
                                    {
                                        Logger.Trace("[AndroidSystemInfo:GetIPAddress] oAddress=" + oAddress.ToString());
                                        if(oAddress.IsLoopbackAddress == false)
                                        {
											// Upper-casing only changes the hex letters of IPv6
											// text; dotted IPv4 text passes through as it was.
											string sAddress = oAddress.HostAddress.ToUpper();
                                            Logger.Trace("[AndroidSystemInfo:GetIPAddress] sAddress=" + sAddress);

											IPAddress oIPAddress = null;
											// Text that .NET cannot parse is skipped without a log
											// entry, and the walk moves on to the next address.
											if (IPAddress.TryParse(sAddress, out oIPAddress) && oIPAddress != null)
											{
                                                Logger.Trace("[AndroidSystemInfo:GetIPAddress] oIPAddress=" + oIPAddress);
                                                if(oIPAddress.Equals(IPAddress.Loopback) == false)
                                                {
                                                    // E.g. an interface listing an IPv6 address then an
                                                    // IPv4 one yields the IPv4 one; the IPv6 one just
                                                    // reaches the V6 trace and the loop continues.
                                                    if (oIPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                                    {
                                                        Logger.Trace("[AndroidSystemInfo:GetIPAddress] --> V4 sAddress=" + oIPAddress.ToString());

                                                        sIPAddress = oIPAddress.ToString();
                                                        bDone = true;
                                                    }
                                                    else if (oIPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                                                    {
                                                        Logger.Trace("[AndroidSystemInfo:GetIPAddress] --> V6 sAddress=" + oIPAddress.ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    Logger.Trace("[AndroidSystemInfo:GetIPAddress] .NET LOOPBACK!");
                                                }
											}
                                        }
                                        else
                                        {
                                            Logger.Trace("[AndroidSystemInfo:GetIPAddress] JAVA LOOPBACK!");
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
			}
            catch(Exception e)
            {
				// Exceptions are logged and swallowed; sIPAddress keeps what it held, which is
				// sDefault unless an IPv4 address was already chosen.
				Logger.Trace("[AndroidSystemInfo:GetIPAddress] EXCEPTION E=" + e.ToString());
            }

			Logger.Trace("[AndroidSystemInfo:GetIPAddress] sIPAddress=" + StringUtilities.ForceString(sIPAddress));

			return (sIPAddress);
        }

        public override string ToString()
        {
            return (StringUtilities.GetProperties(this));
        }
    }
}
