/*
 * Classifies IP addresses and machine names against a fixed in-code inventory of devices, and
 * tests addresses against CIDR ranges. The inventory is built lazily: each check that reads the
 * sets first calls EnsureDraritixIpsReady, directly or through another check, which fills the
 * device sets once under _lock and derives address sets from them. Every stored address is in IPv6
 * form, because the NetworkDevice constructor maps it to IPv6, so lookups only match input in that
 * form. IsIpAddressPrivateRange builds on IsIpAddressInCidrMaskRange, which compares both
 * addresses as 16-byte IPv6, and IpAddressToBinaryPrefix renders leading address bits as text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Draritix.Basics;

public class NetworkUtility
{
    #region Data with IP Addresses

    /// <summary>
    /// Guards the one-time fill in EnsureDraritixIpsReady, and is only taken while the ready flag
    /// is still false.
    /// </summary>
    private static readonly object _lock = new object();

    /// <summary>
    /// Each device declared here is put into exactly one of the four device sets by
    /// EnsureDraritixIpsReadyNoCheck. Its address is stored in IPv4-mapped IPv6 form.
    /// </summary>
    private static readonly NetworkDevice ws238 = new NetworkDevice("ws238", IPAddress.Parse("203.0.113.1"), "empaaa", false);
    private static readonly NetworkDevice ws226 = new NetworkDevice("ws226", IPAddress.Parse("203.0.113.2"), "empbbb", false);
    private static readonly NetworkDevice YB_484 = new NetworkDevice("YB-484", IPAddress.Parse("203.0.113.3"), "empccc", false);

    private static readonly NetworkDevice ws266 = new NetworkDevice("ws266", IPAddress.Parse("203.0.113.4"), "AWS build 2", false);

    private static readonly NetworkDevice ws245 = new NetworkDevice("ws245", IPAddress.Parse("203.0.113.5"), "CryptoLicensing Server", false);

    private static readonly NetworkDevice ws247 = new NetworkDevice("ws247", IPAddress.Parse("203.0.113.6"), "Cloud (test)", false);
    private static readonly NetworkDevice ws249 = new NetworkDevice("ws249", IPAddress.Parse("203.0.113.7"), "Forgejo (prod)", false);
    private static readonly NetworkDevice ws251 = new NetworkDevice("ws251", IPAddress.Parse("203.0.113.8"), "Caddy (prod))", false);
    private static readonly NetworkDevice ws252 = new NetworkDevice("ws252", IPAddress.Parse("203.0.113.9"), "Cloud 1 (prod))", false);
    private static readonly NetworkDevice ws253 = new NetworkDevice("ws253", IPAddress.Parse("203.0.113.10"), "Draritix Data Guard (prod))", false);
    private static readonly NetworkDevice ws255 = new NetworkDevice("ws255", IPAddress.Parse("203.0.113.11"), "Batch (prod))", false);
    private static readonly NetworkDevice ws267 = new NetworkDevice("ws267", IPAddress.Parse("203.0.113.12"), "Cloud 2 (prod))", false);
    private static readonly NetworkDevice ws275 = new NetworkDevice("ws275", IPAddress.Parse("203.0.113.13"), "Connect (prod)", false);

    /// <summary>
    /// The only devices created with isProxy true. They make up s_trustedLoadBalancers and
    /// therefore the address set read by IsDraritixLoadBalancerIpAddress.
    /// </summary>
    private static readonly NetworkDevice lbProduction = new NetworkDevice("lb-prod", IPAddress.Parse("203.0.113.14"), "Load balancer (prod))", true);
    private static readonly NetworkDevice lbProductionApi = new NetworkDevice("lb-prod-api", IPAddress.Parse("203.0.113.15"), "Load balancer Data Guard (prod))", true);
    private static readonly NetworkDevice lbTest = new NetworkDevice("lb-test", IPAddress.Parse("203.0.113.16"), "Load balancer (test))", true);
    private static readonly NetworkDevice lbTestApi = new NetworkDevice("lb-test-api", IPAddress.Parse("203.0.113.17"), "Load balancer Data Guard (test))", true);

    /// <summary>
    /// Refers to the same NetworkDevice instance as lbProduction, so its IpAddress is that device's
    /// IPv6-mapped address.
    /// </summary>
    public static readonly NetworkDevice CustomerServiceNodeExternalIpV6Address = lbProduction;

    /// <summary>
    /// Volatile so that the unlocked read in EnsureDraritixIpsReady sees true only after the sets
    /// have been filled under the lock.
    /// </summary>
    private static volatile Boolean s_ipsDraritixRetrieved = false;

    /// <summary>
    /// Device sets are filled in place on first use. NetworkDevice declares no equality override,
    /// so the sets compare by reference and adding the same instance twice keeps one entry.
    /// </summary>
    private static HashSet<NetworkDevice> s_trustedWorkstations = new HashSet<NetworkDevice>();

    private static readonly HashSet<NetworkDevice> s_trustedServersCloud = new HashSet<NetworkDevice>();

    private static readonly HashSet<NetworkDevice> s_trustedLoadBalancers = new HashSet<NetworkDevice>();

    private static HashSet<NetworkDevice> s_trustedServers = new HashSet<NetworkDevice>();

    /// <summary>
    /// All three markers hold ::ffff:0.0.0.0. IPAddress compares by value, so Equals cannot tell
    /// them apart.
    /// </summary>
    public static readonly IPAddress FailedLookupExternalIpV6Address = IPAddress.Parse("0.0.0.0").MapToIPv6();

    public static readonly IPAddress LastResortExternalIpV6Address = IPAddress.Parse("0.0.0.0").MapToIPv6();

    public static readonly IPAddress CrashedLookupExternalIpV6Address = IPAddress.Parse("0.0.0.0").MapToIPv6();

    /// <summary>
    /// Each derived address set is replaced by a new instance in EnsureDraritixIpsReadyNoCheck
    /// rather than filled in place. A reference taken before the first fill keeps pointing at the
    /// empty initial set.
    /// </summary>
    private static HashSet<IPAddress> s_draritixServerIpsV4 = new HashSet<IPAddress>();
    private static HashSet<IPAddress> s_allDraritixLoadBalancerIpsV4 = new HashSet<IPAddress>();
    private static HashSet<IPAddress> s_draritixServerIpsExternal = new HashSet<IPAddress>();
    private static HashSet<IPAddress> s_draritixWorkstationIpsSharedExternal = new HashSet<IPAddress>();

    /// <summary>
    /// Union of the addresses of all four device sets, which together cover every device declared
    /// above.
    /// </summary>
    private static HashSet<IPAddress> s_allDraritixServersIps = new HashSet<IPAddress>();

    /// <summary>
    /// Returns the live set without first filling it. Before the first EnsureDraritixIpsReady call
    /// this is the empty initial instance, and afterwards it is the instance built there.
    /// </summary>
    public static HashSet<System.Net.IPAddress> GetDraritixLoadBalancerIpV4Addresses()
    {
        return s_allDraritixLoadBalancerIpsV4;
    }

    /// <summary>
    /// Uses double-checked locking. The flag is set only after EnsureDraritixIpsReadyNoCheck
    /// returns, so a thread that sees true never finds half-filled sets. The owner and
    /// executionOptions arguments are not used.
    /// </summary>
    private static void EnsureDraritixIpsReady(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (s_ipsDraritixRetrieved)
        {
            return;
        }

        lock (_lock)
        {
            // A thread that waited on the lock while another finished the fill returns here.
            // Without this second check the device sets would be added to again and every address
            // set rebuilt.
            if (s_ipsDraritixRetrieved)
            {
                return;
            }

            // If this throws, the flag stays false and the next call runs the fill again.
            // Re-adding the same device instances is ignored by the sets.
            EnsureDraritixIpsReadyNoCheck();

            s_ipsDraritixRetrieved = true;
        }
    }

    private static void EnsureDraritixIpsReadyNoCheck()
    {
        // The device sets must be complete before the projections below run, because each address
        // set is read from them.
        s_trustedWorkstations.Add(ws238);
        s_trustedWorkstations.Add(ws226);
        s_trustedWorkstations.Add(YB_484);

        s_trustedServersCloud.Add(ws245);
        s_trustedServersCloud.Add(ws247);
        s_trustedServersCloud.Add(ws249);
        s_trustedServersCloud.Add(ws251);
        s_trustedServersCloud.Add(ws255);
        s_trustedServersCloud.Add(ws266);

        s_trustedLoadBalancers.Add(lbProduction);
        s_trustedLoadBalancers.Add(lbProductionApi);
        s_trustedLoadBalancers.Add(lbTest);
        s_trustedLoadBalancers.Add(lbTestApi);

        s_trustedServers.Add(ws252);
        s_trustedServers.Add(ws253);
        s_trustedServers.Add(ws267);
        s_trustedServers.Add(ws275);

        // Each projection copies the devices' IPv6-form addresses into a new HashSet<IPAddress>,
        // whose lookups use IPAddress value equality.
        s_draritixWorkstationIpsSharedExternal = s_trustedWorkstations
            .Select(i => i.IpAddress)
            .ToHashSet();

        s_draritixServerIpsExternal = s_trustedServers
            .Select(i => i.IpAddress)
            .ToHashSet();

        s_allDraritixLoadBalancerIpsV4 = s_trustedLoadBalancers
            .Select(i => i.IpAddress)
            .ToHashSet();

        // Holds the IPv6-form addresses of the s_trustedServersCloud devices.
        s_draritixServerIpsV4 = s_trustedServersCloud
            .Select(i => i.IpAddress)
            .ToHashSet();

        s_allDraritixServersIps = s_trustedWorkstations
            .Concat(s_trustedServers)
            .Concat(s_trustedServersCloud)
            .Concat(s_trustedLoadBalancers)
            .Select(i => i.IpAddress)
            .ToHashSet();
    }

    /// <summary>
    /// Whether a machine, by its name without domain, is a shared server of the Draritix cloud or
    /// a server of the Draritix cloud for internal use only.
    /// </summary>
    internal static (bool Shared, bool InternalUseOnly) ClassifyDraritixCloudMachine(GlobalState owner, ExecutionOptions executionOptions, string machineName)
    {
        EnsureDraritixIpsReady(owner, executionOptions);

        // A null machine name gives a null key, which matches no device name, so the result is
        // (false, false). Example: "ws249" becomes "WS249" and gives (false, true), because ws249
        // is in s_trustedServersCloud.
        string nameUppercase = machineName?.ToUpperInvariant();

        // Shared comes from s_trustedServers and InternalUseOnly from s_trustedServersCloud. No
        // device is in both sets, so at most one flag is true.
        return (s_trustedServers.Any(i => i.NameUppercase == nameUppercase),
                s_trustedServersCloud.Any(i => i.NameUppercase == nameUppercase));
    }

    public static Boolean IsDraritixSharedInternetExternalIpAddress(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddressUser)
    {
        EnsureDraritixIpsReady(owner, executionOptions);

        // The argument is looked up as given, without mapping. Because the set holds only
        // IPv6-form addresses, a plain IPv4 argument never matches and null returns false.
        if (s_draritixServerIpsExternal.Contains(ipAddressUser))
        {
            return true;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Geeft alle bekende IP-adressen van de eigen infrastructuur terug.
    /// </summary>
    public static HashSet<System.Net.IPAddress> GetValidatedIpAddresses(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns the shared set itself, the same instance on each call after initialization, so a
        // change made through it is seen by later callers.
        EnsureDraritixIpsReady(owner, executionOptions);

        return s_allDraritixServersIps;
    }

    /// <summary>
    /// Verifications whether the IP address belongs to an Draritix Load Balancer.
    /// </summary>
    public static Boolean IsDraritixLoadBalancerIpAddress(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] IPAddress ipAddress)
    {
        // Tested before initialization, so a null argument returns without filling the sets.
        if (ipAddress == null)
        {
            return false;
        }

        EnsureDraritixIpsReady(owner, executionOptions);

        // Matches at once when the argument is already in the stored IPv6-mapped form.
        if (s_allDraritixLoadBalancerIpsV4.Contains(ipAddress))
        {
            return true;
        }

        // Builds the other form of the address: IPv4 a.b.c.d becomes ::ffff:a.b.c.d, an
        // IPv4-mapped address becomes plain IPv4, and any other IPv6 address stays as it is.
        IPAddress otherIpAddress = ipAddress.AddressFamily == AddressFamily.InterNetwork
            ? ipAddress.MapToIPv6()
            : ipAddress.IsIPv4MappedToIPv6
                ? ipAddress.MapToIPv4()
                : ipAddress;

        // The inequality skips a repeated lookup when no other form exists. Only the mapped form
        // of an IPv4 argument can match here, since the set holds no plain IPv4 addresses.
        return
            !Equals(otherIpAddress, ipAddress)
            && s_allDraritixLoadBalancerIpsV4.Contains(otherIpAddress);
    }

    /// <summary>
    /// Verifications whether the IP address belongs to an Draritix network.
    /// </summary>
    public static Boolean IsDraritixInfrastructureIpAddress(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] IPAddress ipAddress)
    {
        if (ipAddress == null)
        {
            return false;
        }

        // This call also runs EnsureDraritixIpsReady for any non-null argument, so the lookups
        // below find filled sets without calling it again.
        if (IsDraritixLoadBalancerIpAddress(owner, executionOptions, ipAddress))
        {
            return true;
        }

        // Only IPv4 is mapped. An address that is already IPv4-mapped is kept as it is, which is
        // the stored form.
        IPAddress ipV6Address
            = ipAddress.AddressFamily == AddressFamily.InterNetwork
                ? ipAddress.MapToIPv6()
                : ipAddress;

        // Server addresses, cloud server addresses and the status monitor address are checked
        // here. Workstation addresses are not, so a workstation address returns false.
        return
            s_draritixServerIpsExternal.Contains(ipV6Address)
            || s_draritixServerIpsV4.Contains(ipV6Address)
            || NetworkDevice.CrispStatusMonitor.IpAddress.Equals(ipV6Address);
    }

    /// <summary>
    /// Verifications whether the IP address belongs to an Draritix-operated server.
    /// </summary>
    public static Boolean IsDraritixServerIpAddress(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] IPAddress ipAddress)
    {
        if (ipAddress == null)
        {
            return false;
        }

        EnsureDraritixIpsReady(owner, executionOptions);

        IPAddress ipV6Address
            = ipAddress.AddressFamily == AddressFamily.InterNetwork
                ? ipAddress.MapToIPv6()
                : ipAddress;

        // Same lookup as IsDraritixInfrastructureIpAddress, but without the load balancers and the
        // status monitor.
        return
            s_draritixServerIpsExternal.Contains(ipV6Address)
            || s_draritixServerIpsV4.Contains(ipV6Address);
    }

    public static Boolean IsDraritixNonSharedInternetExternalIpAddress(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddressUser)
    {
        EnsureDraritixIpsReady(owner, executionOptions);

        // Compares the argument as given against the cloud server addresses, so it matches only in
        // IPv6-mapped form.
        if (s_draritixServerIpsV4.Contains(ipAddressUser))
        {
            return true;
        }

        return false;
    }

    public static Boolean IsDraritixLanExternalIpAddress(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddressUser)
    {
        EnsureDraritixIpsReady(owner, executionOptions);

        // Compares the argument as given against the workstation addresses. IsUserFromDraritixLan
        // maps IPv4 input to IPv6 before calling this.
        if (s_draritixWorkstationIpsSharedExternal.Contains(ipAddressUser))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Verification whether machine or network address belongs to Draritix LAN.
    /// </summary>
    public static Boolean IsUserFromDraritixLan(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, IPAddress? ipAddressUser)
    {
        EnsureDraritixIpsReady(owner, executionOptions);

        // The name checks below use prefixes compared ignoring case, plus an exact match against
        // the uppercased workstation names.
        var machineNameUpperCase = DeviceInfoUtility.MachineNameFull;

        IPAddress ipDevice;
        // Without a given user address, the device's own address is looked up. With one, that same
        // address, mapped to IPv6, also serves as the device address for the range test below.
        if (ipAddressUser == null)
        {
            ipDevice = BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, manager);
        }
        else
        {
            ipDevice = ipAddressUser.AddressFamily == AddressFamily.InterNetwork
                ? ipAddressUser.MapToIPv6()
                : ipAddressUser;
        }

        // The machine-name test counts only when no user address is given. With a given address
        // this flag stays false unless the private-range test below sets it.
        bool isInternalConnection = ipAddressUser == null;

        isInternalConnection &=
            machineNameUpperCase.StartsWith("WS1", StringComparison.OrdinalIgnoreCase)
            || machineNameUpperCase.StartsWith("WS2", StringComparison.OrdinalIgnoreCase)
            || machineNameUpperCase.StartsWith("WS3", StringComparison.OrdinalIgnoreCase)
            || s_trustedWorkstations.Any(i => i.NameUppercase == machineNameUpperCase);

        DraritixTrace.WriteLine(owner, executionOptions, $"IP address device internal: {ipDevice}.", "itgennuy001", LoggingLevel.Debug);

        // The ?. skips this test when the device address is null. Only IPv4-mapped addresses are
        // examined here; native IPv6 and plain IPv4 values are passed over.
        if (ipDevice?.IsIPv4MappedToIPv6 == true)
        {
            Byte[] ipv4Bytes = ipDevice.MapToIPv4().GetAddressBytes();

            if (ipv4Bytes.Length >= 4
                && ipv4Bytes[0] == 192 && ipv4Bytes[1] == 168
                && ipv4Bytes[2] >= 170 && ipv4Bytes[2] <= 179)
            {
                isInternalConnection = true;
            }
        }

        IPAddress? ipUser;
        Boolean ipUserIsNotInternal;

        // With no given address, the results of DraretroUtility.GetDraretro and
        // DeviceInfoUtility.GetIuid are passed into the external-address lookup. Its result is
        // nullable and is tested for null below.
        if (ipAddressUser == null)
        {
            var draretro = DraretroUtility.GetDraretro(owner, executionOptions);

            var iuid = DeviceInfoUtility.GetIuid(owner, executionOptions, draretro);

            ipUser = BaseSystemHelper.GetIpV6AddressUserExternal(owner, executionOptions, manager, draretro, iuid);
            DraritixTrace.WriteLine(owner, executionOptions, $"IP address user external retrieved: {ipUser}.", "itgennuy002", LoggingLevel.Debug);
        }
        else
        {
            ipUser = ipAddressUser.AddressFamily == AddressFamily.InterNetwork
                ? ipAddressUser.MapToIPv6()
                : ipAddressUser;
            DraritixTrace.WriteLine(owner, executionOptions, $"IP address user external presented: {ipUser}.", "itgennuy003", LoggingLevel.Debug);
        }

        // True when the external address is a workstation address or a cloud server address.
        // Addresses in s_trustedServers are not tested here.
        ipUserIsNotInternal =
        ipUser != null
        && (IsDraritixLanExternalIpAddress(owner, executionOptions, ipUser)
        || IsDraritixNonSharedInternetExternalIpAddress(owner, executionOptions, ipUser))
            ;

        // Either test suffices. Example: a given IPv4 address whose mapped form is a workstation's
        // stored address returns true, even though the name test was skipped.
        return isInternalConnection || ipUserIsNotInternal;
    }

    /// <summary>
    /// Converteert een IP-adres naar een tekst met de eerste n bits als '0' en '1'.
    /// </summary>
    /// <exception cref="ValidationException">The prefix length is out of range.</exception>
    public static String IpAddressToBinaryPrefix(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddressIpV4OrV6, int prefixLength)
    {
        try
        {
            // IPv4-mapped IPv6 adressen hebben een prefix van 12 bytes.
            int skippedIpV6Bytes;
            // For an IPv4-mapped address the 12 leading bytes are the fixed mapping prefix and are
            // skipped. Bits are then counted from the IPv4 part, the same as for a plain IPv4
            // address.
            if (ipAddressIpV4OrV6.AddressFamily == AddressFamily.InterNetworkV6)
            {
                if (ipAddressIpV4OrV6.IsIPv4MappedToIPv6)
                {
                    skippedIpV6Bytes = 12;
                }
                else
                {
                    skippedIpV6Bytes = 0;
                }
            }
            else
            {
                skippedIpV6Bytes = 0;
            }

            Byte[] ipV6Bytes = ipAddressIpV4OrV6.GetAddressBytes();
            // Gives 32 for plain or mapped IPv4 and 128 for other IPv6. A null address throws
            // before this line and reaches the catch.
            int addressBitsAvailable = (ipV6Bytes.Length - skippedIpV6Bytes) * 8;

            // Zero is accepted and yields an empty string.
            if (prefixLength < 0 || prefixLength > addressBitsAvailable)
            {
                throw new ValidationException(owner, executionOptions, "itgennuy006", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_nuy006_msg_par2", "The prefix length {0:N0} is not between 0 and {1:N0}, the number of bits of the address."), prefixLength, addressBitsAvailable));
            }

            StringBuilder binaryBuilder = new StringBuilder(128);

            int bitsRemaining = prefixLength;
            for (int i = skippedIpV6Bytes; i < ipV6Bytes.Length; i++)
            {
                if (bitsRemaining <= 0)
                {
                    break;
                }

                Byte value = ipV6Bytes[i];

                // Caps the last byte at the bits still wanted, so only its high-order bits are
                // read.
                int bitsInThisByte = Math.Min(8, bitsRemaining);

                // MSB-first: bits 7..6..5 etc.
                for (int bit = 7; bit >= 8 - bitsInThisByte; bit--)
                {
                    int bitValue = (value >> bit) & 1;
                    binaryBuilder.Append(bitValue == 1 ? '1' : '0');
                }

                bitsRemaining -= bitsInThisByte;
            }

            String binary = binaryBuilder.ToString();

            // For /32 on IPv4 this automatically gives 32 bits because IPv4‑mapped.
            return binary.Length == prefixLength
                ? binary
                : binary.Substring(0, prefixLength);
        }
        catch (Exception e)
        {
            // Attaches the address family, the address text and the prefix to the exception's
            // Data, then rethrows with throw so the original stack trace stays. The ?. lets these
            // lines run when the address is null.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-family", ipAddressIpV4OrV6?.AddressFamily);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-address", ipAddressIpV4OrV6?.GetDatabaseString());
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-prefix", prefixLength);

            throw;
        }
    }

    /// <summary>
    /// Betekenis gaat volgens RFC 1918.
    /// </summary>
    /// <param name="ipAddress">IPv4 or IPv6 address to check.</param>
    /// <returns>True in case the address is in a private net.</returns>
    public static Boolean IsIpAddressPrivateRange(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] IPAddress ipAddress)
    {
        // Null returns false before any conversion.
        if (ipAddress == null)
        {
            return false;
        }

        // Convert IPv4-mapped to IPv6 etc. to IPv4 first.
        if (ipAddress.IsIPv4MappedToIPv6)
        {
            ipAddress = ipAddress.MapToIPv4();
        }

        if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
        {
            if (IsIpAddressInCidrMaskRange(owner, executionOptions, ipAddress, "10.0.0.0/8"))
            {
                return true;
            }

            if (IsIpAddressInCidrMaskRange(owner, executionOptions, ipAddress, "172.16.0.0/12"))
            {
                return true;
            }

            if (IsIpAddressInCidrMaskRange(owner, executionOptions, ipAddress, "192.168.0.0/16"))
            {
                return true;
            }

            return false;
        }

        if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
        {
            // fc00::/7 covers the unique-local addresses and fe80::/10 the link-local ones; both
            // count as private here.
            if (IsIpAddressInCidrMaskRange(owner, executionOptions, ipAddress, "fc00::/7"))
            {
                return true;
            }

            if (IsIpAddressInCidrMaskRange(owner, executionOptions, ipAddress, "fe80::/10"))
            {
                return true;
            }

            return false;
        }

        // Reached for any address family other than IPv4 or IPv6.
        throw new DraritixSystemException(owner, executionOptions, "itgennuy005", $"Unsupported address familiy '{ipAddress.AddressFamily}'.");
    }

    /// <summary>
    /// Bepaalt of het IP-adres binnen het CIDR-bereik valt.
    /// </summary>
    public static Boolean IsIpAddressInCidrMaskRange(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] IPAddress ipAddress, String cidrMask)
    {
        if (ipAddress == null)
        {
            return false;
        }

        // A null or empty mask returns false, as does a base address or prefix that fails to parse
        // below.
        if (String.IsNullOrEmpty(cidrMask))
        {
            return false;
        }

        String[] parts = cidrMask.Split('/');

        // A mask with more than one slash throws, while bad parts in a mask with a single slash
        // only return false.
        if (parts.Length > 2)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgennuy004", "The CIDR mask must have a left and right side of the slash.", null, null, cidrMask);
        }

        IPAddress baseIp;
        if (!IPAddress.TryParse(parts[0], out baseIp))
        {
            return false;
        }

        // The base address sets the bit width, so the prefix is checked against 32 for IPv4 and
        // 128 for IPv6, whatever the family of the tested address.
        int ipFamilyPrefixBits = baseIp.AddressFamily == AddressFamily.InterNetwork
            ? 32
            : 128;

        int prefixBits;
        // A mask without a slash means the full width, so only the exact address matches.
        if (parts.Length == 1)
        {
            // Assume host address.
            prefixBits = ipFamilyPrefixBits;
        }
        else if (!int.TryParse(parts[1], out prefixBits) || prefixBits < 0 || prefixBits > ipFamilyPrefixBits)
        {
            return false;
        }

        // Convert everything to IPv6
        if (baseIp.AddressFamily == AddressFamily.InterNetwork)
        {
            // IPv4 becomes IPv4‑mapped IPv6: ::ffff:0:0 /96
            prefixBits += 96;
        }

        // MapToIPv6 leaves IPv6 unchanged, so both arrays have 16 bytes. An IPv4 base, with its
        // prefix raised by 96, also requires the ::ffff: mapping prefix, so it never matches a
        // native IPv6 address.
        Byte[] baseBytes = baseIp.MapToIPv6().GetAddressBytes();
        Byte[] targetBytes = ipAddress.MapToIPv6().GetAddressBytes();

        int fullBytes = prefixBits / 8;

        // Match the whole bytes of prefix.
        for (int i = 0; i < fullBytes; i++)
        {
            if (baseBytes[i] != targetBytes[i])
            {
                return false;
            }
        }

        // Match the remaining bits.
        int remainingBits = prefixBits % 8;
        // Returning here also keeps a full 128-bit prefix from reading byte 16, which does not
        // exist.
        if (remainingBits == 0)
        {
            return true;
        }

        // Mask with the highest remaining bits set, e.g. 3 bits gives 0b_1110_0000.
        int mask = 0xFF << (8 - remainingBits) & 0xFF;

        // Continuing the example, the mask is 0xF0. For 172.31.x.x, 0x1F & 0xF0 = 0x10, which
        // equals 16 & 0xF0, so it matches; 172.32.x.x gives 0x20 and does not.
        return (baseBytes[fullBytes] & mask) == (targetBytes[fullBytes] & mask);
    }

    /// <summary>
    /// The invalid IPv6 address 'None'.
    /// </summary>
    public static IPAddress IpAddressNoneV6
    {
        get
        {
            return s_ipNoneV6;
        }
    }

    private static readonly IPAddress s_ipNoneV6 = IPAddress.None.MapToIPv6();
}
