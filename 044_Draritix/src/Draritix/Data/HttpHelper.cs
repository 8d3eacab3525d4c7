/*
 * Builds and caches a descriptive user-agent string from the operating system version, UI
 * language, process bitness, installed .NET Framework versions and the calling application's name
 * and version. Current hands out one shared instance per ASP.NET session, per WCF instance
 * context, or per thread otherwise, so the cached strings are computed once within that scope.
 * GetUserAgent reads WindowsUserAgent and registry data on its first call and returns the stored
 * text on every later call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.Win32;


#nullable enable

namespace Draritix.Data
{
    /// <summary>
    /// Instances hold only the two cached strings, and nothing clears them, so each instance keeps
    /// reporting what it computed first.
    /// </summary>
    public class HttpHelper
    {
        #region Fields

        private const string separators = @"[()<>@,;:\/[]?={}\s""]";

        [ThreadStatic]
        private static HttpHelper current;

        /// <summary>
        /// Cached result of WindowsUserAgent; null or empty means it has not been computed yet.
        /// </summary>
        private string? windowsUserAgent;

        /// <summary>
        /// Cached result of GetUserAgent, filled on the first call and returned unchanged
        /// afterwards.
        /// </summary>
        private string? userAgent;

        public HttpHelper()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Looks for the instance in the first available scope, in this order: the ASP.NET session,
        /// the WCF instance context, then the thread-static field. Each branch creates the instance
        /// under the key HttpHelperCurrent on first access, so later requests in the same session
        /// or instance context see the same cached strings.
        /// </summary>
        public static HttpHelper Current
        {
            get {
                if (HttpContext.Current != null) {
                    if (HttpContext.Current.Session["HttpHelperCurrent"] == null) {
                        HttpContext.Current.Session["HttpHelperCurrent"] = new HttpHelper();
                    }

                    // The null-forgiving cast holds because the check above stores an instance
                    // whenever the slot is empty.
                    return (HttpHelper)HttpContext.Current.Session["HttpHelperCurrent"]!;
                }
                else if (OperationContext.Current != null) {
                    if (WcfInstanceContext.Current["HttpHelperCurrent"] == null) {
                        WcfInstanceContext.Current["HttpHelperCurrent"] = new HttpHelper();
                    }

                    return (HttpHelper)WcfInstanceContext.Current["HttpHelperCurrent"]!;
                }
                else {
                    if (current == null) {
                        current = new HttpHelper();
                    }

                    return current;
                }
            }
        }

        public string WindowsUserAgent
        {
            get {
                var pid = Environment.OSVersion.Platform;

                // The platform switch runs only while the cache is empty; once a name is set, the
                // OS is not inspected again for this instance.
                if (string.IsNullOrEmpty(windowsUserAgent)) {
                    // Within each case, the first matching major/minor pair assigns a name and
                    // breaks out of the switch; the trailing assignment of the case is reached
                    // only when none matched.
                    switch (pid) {
                        case PlatformID.Win32Windows:
                                if (Environment.OSVersion.Version.Major == 5) {
                                    if (Environment.OSVersion.Version.Minor == 0) {
                                        windowsUserAgent = "Windows 2000";
                                        break;
                                    } 
                                }

                                if (Environment.OSVersion.Version.Major == 5) {
                                    if (Environment.OSVersion.Version.Minor == 1) {
                                        windowsUserAgent = "Windows XP";
                                        break;
                                    } 
                                }

                                if (Environment.OSVersion.Version.Major == 5) {
                                    if (Environment.OSVersion.Version.Minor == 2) {
                                        windowsUserAgent = "Windows XP 64";
                                        break;
                                    } 
                                }

                                windowsUserAgent = "Windows 98 / Me";
                                break;

                        case PlatformID.Win32NT:
                                if (Environment.OSVersion.Version.Major == 6) {
                                    if (Environment.OSVersion.Version.Minor == 0) {
                                        windowsUserAgent = "Windows Vista";
                                        break;
                                    } 
                                }
                                
                                if (Environment.OSVersion.Version.Major == 6) {
                                    if (Environment.OSVersion.Version.Minor == 1) {
                                        windowsUserAgent = "Windows 7";
                                        break;
                                    } 
                                }

                                if (Environment.OSVersion.Version.Major == 6) {
                                    if (Environment.OSVersion.Version.Minor == 2) {
                                        windowsUserAgent = "Windows 8";
                                        break;
                                    } 
                                }

                                if (Environment.OSVersion.Version.Major == 6) {
                                    if (Environment.OSVersion.Version.Minor == 3) {
                                        windowsUserAgent = "Windows 8.1";
                                        break;
                                    } 
                                }

                                if (Environment.OSVersion.Version.Major == 10) {
                                    if (Environment.OSVersion.Version.Minor == 0) {
                                        windowsUserAgent = "Windows 10";
                                        break;
                                    } 
                                }

                                if (Environment.OSVersion.Version.Major == 10) {
                                    if (Environment.OSVersion.Version.Minor == 1) {
                                        windowsUserAgent = "Windows 11";
                                        break;
                                    } 
                                }

                                // NT versions not listed above fall back to the raw numbers, e.g.
                                // major 6 minor 4 gives "Windows 6.4".
                                windowsUserAgent = string.Format("Windows {0}.{1}", Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor);
                            break;

                        default:
                            // Other platforms use the enum name, e.g. PlatformID.Unix gives
                            // "Unix".
                            windowsUserAgent = pid.ToString();
                            break;
                    }
                }

                return windowsUserAgent;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assembles the agent text once and caches it; because the cache ignores the arguments, a
        /// later call with a different applicationName or currentVersion still returns the first
        /// result.
        /// </summary>
        public string GetUserAgent(string? applicationName, string? currentVersion)
        {
            if (string.IsNullOrEmpty(userAgent)) {
                StringBuilder newAgent = new StringBuilder();
                // Starts with the OS name and the two-letter UI language, e.g. "Windows 10 en".
                newAgent.AppendFormat("{0} {1}", WindowsUserAgent, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

                // Appends " 64" on a 64-bit OS and " 64/32" when a 32-bit process runs there;
                // nothing is added on a 32-bit OS.
                if (Environment.Is64BitOperatingSystem) {
                    newAgent.Append(" 64");

                    if (!Environment.Is64BitProcess) {
                        newAgent.Append("/32");
                    }
                }

                // Versions reported by DataUtility are joined with spaces after the bitness
                // marker.
                List<string> versions = DataUtility.GetNETFrameworkVersions();
                _ = newAgent.Append(" ");
                _ = newAgent.Append(string.Join(" ", versions));
                // Opens the .NET Framework setup key read-only; when it is absent the bracketed
                // registry listing is not written.
                using (RegistryKey? ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\")) {
                    if (ndpKey != null) {
                        _ = newAgent.Append(" [");
                        string[] versionNames = ndpKey.GetSubKeyNames();
                        foreach (string versionName in versionNames) {
                            using (RegistryKey? versionKey = ndpKey.OpenSubKey(versionName)) {
                                RegistryKey? fullInstallKey;
                                string? version;
                                // Only version keys with a Full child holding a string Version
                                // value contribute; the rest leave version null and are skipped
                                // below.
                                using (fullInstallKey = versionKey!.OpenSubKey("Full")) {
                                    if (fullInstallKey != null) {
                                        version = fullInstallKey.GetValue("Version") as string;
                                    } else {
                                        version = null;
                                    }
                                }

                                if (!string.IsNullOrEmpty(version)) {
                                    // The major version is the text before the first dot, e.g.
                                    // "4.8.09032" gives "4".
                                    string majorVersion = version.Substring(0, version.IndexOf('.'));

                                    _ = newAgent.AppendFormat("{0}:", majorVersion);

                                    // Only subkeys whose names appear in this list are reported.
                                    string[] filters = new[]
                                                           {
                                                               "AddInPipeline"
                                                               , "TestImpl"
                                                               , "SqmManager"
                                                               , "XamlBrowserApplication"
                                                               , "Compat"
                                                               , "MdaInterop"
                                                               , "ServicingStackUpdate"
                                                               , "ClientTools"
                                                               , "FrameworkArm"
                                                               , "Servicing"
                                                           };
                                    // Subkey names are matched exactly against the filter list;
                                    // each match is written as name=version plus a semicolon, e.g.
                                    // "Servicing=4.8.09032;".
                                    string[] subVersions = versionKey.GetSubKeyNames();
                                    foreach (string subVersion in subVersions) {
                                        if (filters.Contains(subVersion)) {
                                            _ = newAgent.AppendFormat("{0}={1};", subVersion, version);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Whitespace is removed so name and version form one token, e.g. "My App" becomes
                // "MyApp"; null or empty values are kept as they are and format as empty text.
                applicationName = string.IsNullOrEmpty(applicationName) ? applicationName : Regex.Replace(applicationName!, @"\s+", string.Empty);
                currentVersion = string.IsNullOrEmpty(currentVersion) ? currentVersion : Regex.Replace(currentVersion!, @"\s+", string.Empty);

                // Ends the string with the quoted application token, e.g. " 'MyApp/1.2']".
                _ = newAgent.AppendFormat(" '{0}/{1}']", applicationName, currentVersion);

                userAgent = newAgent.ToString();
            }

            return userAgent;
        }

        #endregion
    }
}
