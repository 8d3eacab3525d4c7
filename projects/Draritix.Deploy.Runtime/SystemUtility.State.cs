// The state of 005's SystemUtility that no file of the first commit declares. SystemUtility.UserDiscovery.cs, .InputValidation.cs and .BestIpAddress.cs
// read it under the short (obfuscated) names; where SystemUtility.cs declares the same value under its readable
// name, the short name stands for that field, so both name one value.
using System.Collections.Concurrent;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Draritix.Deploy.Runtime
{
    public static partial class SystemUtility
    {
        // Values that SystemUtility.cs declares under their readable names.
        private static bool? of { get => s_isRemoteSession; set => s_isRemoteSession = value; }
        private static ulong? pb { get => s_totalPhysicalMemoryBytes; set => s_totalPhysicalMemoryBytes = value; }
        private static string pc { get => s_languageCode; set => s_languageCode = value; }
        private static OfficeUserInformation pe { get => s_officeUserInformation; set => s_officeUserInformation = value; }
        private static List<DiscoveredEmailAddress> pg { get => s_userDiscoveredEmailAddresses; set => s_userDiscoveredEmailAddresses = value; }
        private static IPAddress px { get => s_ipAddress; set => s_ipAddress = value; }
        private static PhoneNumbers.PhoneNumberUtil pz { get => s_phoneNumberUtil; set => s_phoneNumberUtil = value; }

        // The explicitly allowed, disallowed and disallowed-country patterns that the e-mail validation of
        // SystemUtility.InputValidation.cs checks, under the same locks.
        private static object nh => emailAddressPatternsLock;
        private static EmailAddressPatterns np => allowedEmailAddressPatterns;
        private static EmailAddressPatterns nq => disallowedEmailAddressPatterns;
        private static EmailAddressPatterns ns => disallowedCountriesEmailAddressPatterns;

        // Cached values.
        private static readonly string mm = typeof(SystemUtility).Assembly.GetName().Version?.ToString();
        private static string F;
        private static string f;
        private static string mu;
        private static string mw;
        private static bool oa;
        private static bool od;
        private static bool oh;
        private static bool oi;
        private static bool ol;
        private static bool oo;
        private static bool oq;
        private static bool ot;
        private static bool? ow;
        private static bool ox;
        private static bool oy;
        private static bool po;
        private static bool pp;
        private static readonly Dictionary<string, bool> ph = new Dictionary<string, bool>();
        private static readonly ConcurrentDictionary<string, EmailValidationOutcome> pw = new ConcurrentDictionary<string, EmailValidationOutcome>();

        /// <summary>
        /// The manufacturer and model of the computer (WMI's Win32_ComputerSystem), read by CheckWmi.
        /// </summary>
        private static string Manufacturer { get; set; }
        private static string Model { get; set; }

        // Locks.
        private static readonly object G = new object();
        private static readonly object H = new object();
        private static readonly object g = new object();
        private static readonly object h = new object();
        private static readonly object mq = new object();
        private static readonly object mv = new object();
        private static readonly object mx = new object();
        private static readonly object mz = new object();
        private static readonly object oe = new object();
        private static readonly object og = new object();
        private static readonly object ok = new object();
        private static readonly object op = new object();
        private static readonly object ou = new object();
        private static readonly object ov = new object();
        private static readonly object oz = new object();
        private static readonly SemaphoreSlim ob = new SemaphoreSlim(1, 1);
        private static readonly SemaphoreSlim pq = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Windows logon names too generic to tell users apart.
        /// </summary>
        private static readonly HashSet<string> nc = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "admin", "administrator", "beheerder", "user", "gebruiker", "guest", "gast", "test", "owner", "eigenaar"
        };

        /// <summary>
        /// The Office versions whose identities are read, newest first.
        /// </summary>
        private static readonly string[] pf = { "16.0", "15.0", "14.0" };

        /// <summary>
        /// The external addresses of the Draritix networks and the names of its machines: none are known to this build.
        /// </summary>
        private static readonly HashSet<IPAddress> pk = new HashSet<IPAddress>();
        private static readonly HashSet<string> pn = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Whether the detailed diagnostics are logged.
        /// </summary>
        private static readonly bool DebugLogLevel = false;
        private static readonly bool s_logCategory = true;
        public static readonly bool ReportMediumDetail = false;

        /// <summary>
        /// Determines the name and version of the operating system.
        /// </summary>
        private static void DetermineOperatingSystem()
        {
            s_operatingSystemName = RuntimeInformation.OSDescription;
            s_operatingSystemVersion = Environment.OSVersion.Version.ToString();
            s_isOperatingSystemDetermined = true;
        }

        /// <summary>
        /// The name and version of the operating system as one text.
        /// </summary>
        public static string GetOperatingSystemVersionText(SessionState sessionState) => $"{OperatingSystemName} ({OperatingSystemVersion})";

        /// <summary>
        /// Empties the explicitly added e-mail address patterns and determines the device's internal IP address: the
        /// first address of an interface that is up, not loopback.
        /// </summary>
        private static void InitializeImpl(SessionState sessionState)
        {
            lock (nh)
            {
                np.Clear();
                nq.Clear();
                ns.Clear();
            }

            px = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .OrderBy(a => a.AddressFamily == AddressFamily.InterNetwork ? 0 : 1)
                .FirstOrDefault();
        }
    }
}
