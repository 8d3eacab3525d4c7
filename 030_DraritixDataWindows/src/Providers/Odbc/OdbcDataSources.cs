using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using Draritix.Basics;

using Microsoft.Win32;

namespace Draritix.Data.Windows.Providers.Odbc
{
    /// <summary>
    /// Contains information about an ODBC data source.
    /// </summary>
    public class OdbcDataSource
    {
        /// <summary>
        /// Driver information.
        /// </summary>
        public DriverInfo Driver
        {
            get;
            set;
        }

        /// <summary>
        /// Long description of the data source.
        /// </summary>
        public string ConnectionDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Connection name.
        /// </summary>
        public string ConnectionName
        {
            get;
            set;
        }

        /// <summary>
        /// Long description of the DSN.
        /// </summary>
        public string DsnDescription
        {
            get;
            set;
        }

        /// <summary>
        /// DSN.
        /// </summary>
        public string DsnName
        {
            get;
            set;
        }

        /// <summary>
        /// Driver name.
        /// </summary>
        public string DriverName
        {
            get;
            set;
        }

        /// <summary>
        /// User under which the entry was created.
        /// </summary>
        public string LastUser
        {
            get;
            set;
        }

        /// <summary>
        /// Connection string to use.
        /// </summary>
        public string OdbcConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// Is 32 bits.
        /// </summary>
        public bool Is32Bit
        {
            get;
            set;
        }

        /// <summary>
        /// Registry view of the ODBC DSN.
        /// </summary>
        public RegistryView RegistryView
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Contains information about an ODBC driver.
    /// </summary>
    public class DriverInfo
    {
        /// <summary>
        /// API level.
        /// </summary>
        public short ApiLevel
        {
            get;
            set;
        }

        /// <summary>
        /// API level description.
        /// </summary>
        public string ApiLevelDescription
        {
            get;
            set;
        }

        /// <summary>
        /// File the driver is registered with.
        /// </summary>
        public string DsnDllDriver
        {
            get;
            set;
        }

        /// <summary>
        /// Version info about the DsnDllDriver.
        /// </summary>
        public FileVersionInfo DsnDllDriverVersionInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Driver file extensions.
        /// </summary>
        public string[] FileExtensions
        {
            get;
            set;
        }

        /// <summary>
        /// File usage.
        /// </summary>
        public short FileUsage
        {
            get;
            set;
        }

        /// <summary>
        /// Does the driver need WOW64 mapping?
        /// </summary>
        public bool IsWow64MappingRequired
        {
            get;
            set;
        }

        /// <summary>
        /// The rough level of SQL supported.
        /// </summary>
        public short SqlLevel
        {
            get;
            set;
        }

        /// <summary>
        /// The level of SQL supported.
        /// </summary>
        public string SqlLevelDescription
        {
            get;
            set;
        }

        /// <summary>
        /// ODBC version supported.
        /// </summary>
        public string VersionSupported
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Returns all ODBC data sources.
    /// </summary>
    public partial class OdbcDataSources
    {
        #region Constructor
        static OdbcDataSources()
        {
            // OS bitness is fixed for the process, so it is read once for all instances.
            Is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
        }

        public OdbcDataSources(IProviderManager manager)
        {
            Manager = manager;
        }

        private IProviderManager Manager { get; set; }

        private static readonly bool Is64BitOperatingSystem;
        #endregion Constructor

        #region Internal
        const int FETCHING_NAME = 1024;

        private List<OdbcDataSource> odbcDataSources;

        private List<Exception> comErrors;

        private string userOnMachine;

        private readonly object lockWho = new object();

        /// <summary>
        /// Discover the available ODBC driver and DSN information.
        /// </summary>
        private void DiscoverDataSourceNames(GlobalState gs, ExecutionOptions options)
        {
            // Fresh lists are assigned before any root is scanned, replacing results from any
            // earlier run on this instance.
            odbcDataSources = new List<OdbcDataSource>();
            comErrors = new List<Exception>();

            // Keyed by root path, so each path is scanned at most once, in insertion order.
            Dictionary<string, RegistryView> roots = new Dictionary<string, RegistryView>();

            // The 64-bit registry view only exists on a 64-bit OS; a 32-bit OS gets only the
            // 32-bit root.
            if (Environment.Is64BitOperatingSystem)
            {
                roots.AddSafe(gs, options, @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\Tcpip\Parameters", RegistryView.Registry64);
            }

            roots.AddSafe(gs, options, @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion", RegistryView.Registry32);

            foreach (KeyValuePair<string, RegistryView> r in roots)
            {
                try
                {
                    DraritixTrace.WriteLine(gs, options, $"Analyzing root '{r.Key}'.");

                    DiscoverRegistryView(gs, options, r.Value);
                }
                catch (Exception e)
                {
                    // The root path is attached for diagnostics, and the bare throw keeps the
                    // original stack. The first failing root ends the loop, so later roots are not
                    // scanned.
                    e.Data.AddOrKeepUntyped(gs, options, "Root key", r.Key);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the ODBC data sources found and the errors encountered while discovering them.
        /// </summary>
        public KeyValuePair<List<OdbcDataSource>, List<Exception>> GetOdbcDataSources(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Discovery runs once per instance. Because the lists are created before scanning
            // starts, a scan that throws still leaves them non-null, so later calls return what
            // was gathered up to that point without scanning again.
            if (odbcDataSources == null)
            {
                DiscoverDataSourceNames(owner, executionOptions);
            }

            // The returned lists are the instance's own fields, not copies, so every caller sees
            // and shares the same lists.
            return new KeyValuePair<List<OdbcDataSource>, List<Exception>>(odbcDataSources, comErrors);
        }

        private static string GetRegistryValue(GlobalState gs, ExecutionOptions options,RegistryKey regSub, string registryKey, string rootPath)
        {
            // Declared outside the try so the catch block can report the type of whatever was read
            // before the failure.
            object val = null;

            try
            {
                val = regSub.GetValue(registryKey);
                return DataUtility.ConvertToString(gs, options, val, "n/a");
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(gs, options, "Key Name", rootPath);
                // The null-conditional operators keep this handler from throwing a second
                // exception when the value or key is null.
                ex.Data.AddOrKeepUntyped(gs, options, "Value", val?.GetType().Name);
                ex.Data.AddOrKeepUntyped(gs, options, "RegSub.Name", regSub?.Name);
                if (!String.IsNullOrEmpty(registryKey))
                {
                    ex.Data.AddOrKeepUntyped(gs, options, "registryKey", registryKey);
                    ex.Data.AddOrKeepUntyped(gs, options, "Name", registryKey);
                }
                // Rethrows with the added context; the caller decides whether to stop or go on.
                throw;
            }
        }

        public void ValidateOdbcDriver(string driver)
        {
        }

        /// <summary>
        /// Gets the fully qualified host name of this machine in lower case.
        /// </summary>
        private string FullyQualifiedHostName
        {
            get
            {
                // Double-checked locking: the unlocked check skips the lock once a name is cached,
                // and the second check stops two threads from both building it. An empty result is
                // never cached, so it is computed again on the next access.
                if (String.IsNullOrEmpty(userOnMachine))
                {
                    lock (lockWho)
                    {
                        if (String.IsNullOrEmpty(userOnMachine))
                        {
                            string domain = IPGlobalProperties.GetIPGlobalProperties()
                                .DomainName;
                            string hostName = Dns.GetHostName();

                            // The domain is appended only when the host name does not already
                            // contain it. For example, host "PC01" with domain "corp.local" gives
                            // "pc01.corp.local". An empty domain is always contained, so only the
                            // host name is used.
                            if (!hostName.Contains(domain))
                            {
                                userOnMachine = hostName + @"." + domain;
                                userOnMachine = userOnMachine.ToLower();
                            }
                            else
                            {
                                userOnMachine = hostName.ToLower();
                            }
                        }
                    }
                }

                return userOnMachine;
            }
        }

        private string MapToWow64Path(string path)
        {
            // Null or empty input is returned as it is.
            if (String.IsNullOrEmpty(path))
            {
                return path;
            }

            // Only paths under the current system directory are remapped, and the prefix test
            // ignores case. For example, with a system directory of C:\Windows\system32, the path
            // C:\Windows\System32\x.dll becomes the Wow64 base followed by \x.dll.
            if (path.StartsWith(Environment.SystemDirectory, StringComparison.OrdinalIgnoreCase))
            {
                string newFileLocation = BaseSystemHelper.Wow64Path;

                // When no Wow64 location is available, the path is returned unchanged.
                if (!String.IsNullOrEmpty(newFileLocation))
                {
                    path = newFileLocation + path.Substring(Environment.SystemDirectory.Length);
                }
            }

            return path;
        }
        #endregion Internal
    }
}
