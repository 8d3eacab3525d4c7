/*
 * Picks the host's preferred network address for use during installs. It resolves all of the
 * host's addresses through DNS, scores each by family and kind, and keeps the highest score,
 * logging every comparison through the session. The winner is stored in its IPv6-mapped form. The
 * file also declares a struct whose field order supplies the sequential layout used to marshal
 * native OS version data.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

using WixSharp;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// Utilities to do custom system actions during installs, upgrades or uninstalls.
    /// </summary>
    public static partial class SystemUtility
    {
        /// <summary>
        /// Any exception from resolution or parsing is swallowed, and the method still returns px.
        /// </summary>
        internal static IPAddress GetBestIpAddress(
            SessionState session
            )
        {
            IPAddress bestIpAddress = null;

            try
            {
                // http://stackoverflow.com/questions/13488275/receive-subnet-address

                var ipAddresses = Dns.GetHostAddresses(Dns.GetHostName());

                // An empty or null result returns null before px is assigned.
                if (ipAddresses == null || ipAddresses.Length == 0)
                {
                    // No IP addresses?
                    return null;
                }

                // Starting at zero means the first address always wins, because every score is at
                // least 1.
                var bestIpAddressPreferenceValue = 0;

                foreach(var ipAddress in ipAddresses)
                {
                    var isPrivateNetwork = false;
                    var isLocalAddress = false;
                    var isAutomaticPrivateIpConfigurationAddress = false;

                    var isIPv4 = ipAddress.AddressFamily == AddressFamily.InterNetwork;
                    var ipAddressMapped_ = ipAddress.MapToIPv6();

                    if (isIPv4) // IPv4
                    {
                        // IPv4 ToString yields a dotted quad, so exactly four parts are indexed
                        // below.
                        var octets_  = ipAddress.ToString().Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                        var octets = new[]
                        {
                            Int32.Parse(octets_[0]),
                            Int32.Parse(octets_[1]),
                            Int32.Parse(octets_[2]),
                            Int32.Parse(octets_[3]),
                        };

                        isLocalAddress = ipAddress.Equals(IPAddress.Loopback) || ipAddress.Equals(IPAddress.None);

                        // Matches the three RFC 1918 private ranges: 10/8, 192.168/16 and 172.16
                        // through 172.31.
                        if (octets[0] == 10
                            || (octets [0] == 192 && octets[1] == 168)
                            || (octets [0] == 172 && octets[1] >= 16 && octets[1] <= 31))
                        {
                            isPrivateNetwork = true;
                        }

                        // 169.254/16 is the IPv4 link-local (automatic private) range.
                        if (octets [0] == 169 && octets[1] == 254)
                        {
                            isAutomaticPrivateIpConfigurationAddress = true;
                        }
                    }
                    else if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6) // IPv6
                    {
                        isPrivateNetwork = ipAddress.IsIPv6SiteLocal;
                        isLocalAddress = ipAddress.Equals(IPAddress.IPv6Loopback) || ipAddress.Equals(IPAddress.IPv6None);
                        // Site-local addresses set both flags, so the automatic-private branch
                        // below claims them first and they score 10.
                        isAutomaticPrivateIpConfigurationAddress = ipAddress.IsIPv6LinkLocal || ipAddress.IsIPv6Multicast || ipAddress.IsIPv6SiteLocal;
                    }

                    var ipAddressPreferenceValue = 0;

                    if (isLocalAddress)
                    {
                        ipAddressPreferenceValue = 1;
                    }
                    else if (isAutomaticPrivateIpConfigurationAddress && !isIPv4)
                    {
                        ipAddressPreferenceValue = 10;
                    }
                    else if (isAutomaticPrivateIpConfigurationAddress && isIPv4)
                    {
                        ipAddressPreferenceValue = 20;
                    }
                    else if (isPrivateNetwork && !isIPv4)
                    {
                        ipAddressPreferenceValue = 11;
                    }
                    else if (isPrivateNetwork && isIPv4)
                    {
                        ipAddressPreferenceValue = 21;
                    }
                    else if (!isIPv4)
                    {
                        ipAddressPreferenceValue = 12;
                    }
                    else
                    {
                        ipAddressPreferenceValue = 22;
                    }

                    // Strictly greater means that among equal scores the earliest address in DNS
                    // order is kept.
                    if (ipAddressPreferenceValue > bestIpAddressPreferenceValue)
                    {
                        if (bestIpAddress == null)
                        {
                            LogUtility.LogLine(session, $"Found first IP address {ipAddressMapped_}.", "itgenmsi202");
                        }
                        else
                        {
                            LogUtility.LogLine(session, $"IP address {ipAddressMapped_} is more preferred than the current best address {bestIpAddress}.", "itgenmsi203");
                        }

                        bestIpAddress = ipAddressMapped_;
                        bestIpAddressPreferenceValue = ipAddressPreferenceValue;
                    }
                    else
                    {
                        LogUtility.LogLine(session, $"IP address {ipAddressMapped_} is not more preferred than the current best address {bestIpAddress}.", "itgenmsi204");
                    }
                }

                // Cache the found one.

                px = bestIpAddress;
            }
            catch(Exception)
            {
            }

            return px;
        }

        /// <summary>
        /// Field order is the marshalling layout and must not be rearranged. CsdVersion is
        /// marshalled inline as a fixed 128-character string.
        /// </summary>
        internal struct OsVersionInfoEx
        {
            /// <summary>
            /// Native version calls expect this set to the marshalled size of the struct before the
            /// call.
            /// </summary>
            internal int OsVersionInfoSize;
            internal int MajorVersion;
            internal int MinorVersion;
            internal int BuildNumber;
            internal int PlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            internal string CsdVersion;
            internal ushort ServicePackMajor;
            internal ushort ServicePackMinor;
            internal short SuiteMask;
            internal byte ProductType;
            internal byte Reserved;
        }
    }
}
