/*
 * Collects Windows installation facts for start-up diagnostics, each as a label, a value text and
 * a message code. GetStatusLines builds the list once under a lock and caches it in a static
 * field, so later calls return that same list whatever arguments they pass. Each value comes from
 * a helper wrapped by DetermineOrStateUnknown, which turns an exception into an "unknown due to"
 * text so one failing probe does not stop the rest. The probes read Windows version values,
 * Security Center antivirus providers and uninstall entries from the registry, list the
 * architecture-specific native folder, and read two host properties. On non-Windows platforms the
 * list stays empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

#pragma warning disable CA1416

namespace Draritix.Basics;

/// <summary>
/// Environment where the software is installed and started, for supportability.
/// </summary>
public static class InstallationEnvironmentUtility
{
    /// <summary>
    /// Guards the one-time computation of statusLines.
    /// </summary>
    private static readonly object LOCK = new object();

    private const string REGISTRY_WINDOWS_VERSION = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
    private const string REGISTRY_SECURITY_CENTER_ANTIVIRUS = @"SOFTWARE\Microsoft\Security Center\Provider\Av";
    private const string REGISTRY_UNINSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

    /// <summary>
    /// Host property (<see cref="AppContext"/>) with the dependency files of the host application.
    /// </summary>
    public const string HOST_PROPERTY_DEPS_FILES = "APP_CONTEXT_DEPS_FILES";

    /// <summary>
    /// Host property (<see cref="AppContext"/>) with the native library search folders of the host application.
    /// </summary>
    public const string HOST_PROPERTY_NATIVE_DLL_SEARCH_DIRECTORIES = "NATIVE_DLL_SEARCH_DIRECTORIES";

    /// <summary>
    /// Null until the first GetStatusLines call finishes building the list; afterwards every caller
    /// gets this same list instance.
    /// </summary>
    private static List<Tuple<string, string, string>>? statusLines = null;

    /// <summary>
    /// Static environment information primarily for start-up diagnostic logging, typically computed once.
    /// </summary>
    /// <param name="owner">Where to be bound to.</param>
    /// <param name="executionOptions">Which determines aspects like verbosity.</param>
    /// <returns>List of label, value and message-code combinations as tuples.</returns>
    public static List<Tuple<String, String, String>> GetStatusLines(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Outer check skips the lock once the cache exists; the inner check below stops a thread
        // that waited on the lock from building the list a second time.
        if (statusLines == null)
        {
            lock (LOCK)
            {
                if (statusLines == null)
                {
                    List<Tuple<String, String, String>> result = new List<Tuple<String, String, String>>();

                    // The list is still cached when empty, so later calls on other platforms do
                    // not probe again.
                    if (OsPlatformUtility.IsWindows())
                    {
                        // Read once so the application folder line and the two probes that need
                        // the folder all use the same value.
                        string applicationFolder = AppContext.BaseDirectory;

                        result.Add(Tuple.Create(
                            "Windows edition",
                            DetermineOrStateUnknown(() => DetermineWindowsEdition()),
                            "itgentuy090"));
                        result.Add(Tuple.Create(
                            "Windows release",
                            DetermineOrStateUnknown(() => DetermineWindowsRelease()),
                            "itgentuy091"));
                        result.Add(Tuple.Create(
                            "Virus scanners",
                            DetermineOrStateUnknown(() => FindVirusScanners()),
                            "itgentuy092"));
                        // Added without the wrapper because the folder value is already in hand.
                        result.Add(Tuple.Create("Application folder", applicationFolder, "itgentuy093"));
                        // The process architecture, not the operating system's, picks the folder:
                        // an X64 process looks in runtimes\win-x64\native below the application
                        // folder.
                        result.Add(Tuple.Create(
                            "Native runtime folder",
                            DetermineOrStateUnknown(() => DescribeNativeRuntimeFolder(
                                applicationFolder, RuntimeInformation.ProcessArchitecture)),
                            "itgentuy094"));
                        result.Add(Tuple.Create(
                            "Windows Installer registration",
                            DetermineOrStateUnknown(() => DescribeInstallationRegistration(applicationFolder)),
                            "itgentuy095"));
                        result.Add(Tuple.Create(
                            "Dependency file",
                            DetermineOrStateUnknown(() => DescribeHostProperty(HOST_PROPERTY_DEPS_FILES)),
                            "itgentuy102"));
                        result.Add(Tuple.Create(
                            "Native library search folders",
                            DetermineOrStateUnknown(() => DescribeHostProperty(HOST_PROPERTY_NATIVE_DLL_SEARCH_DIRECTORIES)),
                            "itgentuy103"));
                    }

                    // Assigned only after every entry is added, so readers outside the lock find
                    // either null or the filled list.
                    statusLines = result;
                }
            }
        }

        return statusLines;
    }

    /// <summary>
    /// Describes the native runtime sub-folder of the installation folder which holds native dependencies.
    /// </summary>
    public static string DescribeNativeRuntimeFolder(string applicationFolder, Architecture processArchitecture)
    {
        string relativeFolder = GetNativeRuntimeRelativeFolder(processArchitecture);
        string nativeFolder = Path.Combine(applicationFolder, relativeFolder);

        // A missing folder yields, for example, "runtimes\win-x64\native: absent" instead of an
        // exception from GetFiles.
        if (!Directory.Exists(nativeFolder))
        {
            return relativeFolder + ": absent";
        }

        // Only file names are kept, sorted ignoring case for a stable order, giving for example
        // "runtimes\win-x64\native: 2 files (a.dll, B.dll)"; subfolders are not listed.
        string[] fileNames = Directory.GetFiles(nativeFolder)
            .Select(path => Path.GetFileName(path))
            .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
            .ToArray();

        return $"{relativeFolder}: {fileNames.Length:N0} files ({string.Join(", ", fileNames)})";
    }

    /// <summary>
    /// Describes an application domain host property for diagnosability.
    /// </summary>
    public static string DescribeHostProperty(string propertyName)
    {
        // Data that is missing or not a string becomes null through the as cast and is reported as
        // "none", as is an empty string.
        string? value = AppContext.GetData(propertyName) as string;

        if (string.IsNullOrEmpty(value))
        {
            return "none";
        }

        return value;
    }

    /// <summary>
    /// Gets the relative sub-folder which holds the native dependencies for the architecture.
    /// </summary>
    public static string GetNativeRuntimeRelativeFolder(Architecture processArchitecture)
    {
        // The enum name is lowercased, so Arm64 gives runtimes\win-arm64\native with the
        // platform's separator.
        return Path.Combine("runtimes", "win-" + processArchitecture.ToString().ToLowerInvariant(), "native");
    }

    /// <summary>
    /// Lets each probe fail on its own; any exception becomes text, for example "unknown due to
    /// SecurityException: " followed by its message.
    /// </summary>
    private static string DetermineOrStateUnknown(Func<string> determine)
    {
        try
        {
            return determine();
        }
        catch (Exception ex)
        {
            return "unknown due to " + ex.GetType().Name + ": " + ex.Message;
        }
    }

    [SupportedOSPlatform("windows")]
    private static string DetermineWindowsEdition()
    {
        // If the key cannot be opened, key is null and both values format as empty, leaving just "
        // ()".
        using (Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_WINDOWS_VERSION))
        {
            return $"{key?.GetValue("EditionID")} ({key?.GetValue("InstallationType")})";
        }
    }

    [SupportedOSPlatform("windows")]
    private static string DetermineWindowsRelease()
    {
        using (Microsoft.Win32.RegistryKey? key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_WINDOWS_VERSION))
        {
            // The update build revision follows the build number after a dot, for example "build
            // 19045.1234".
            return $"{key?.GetValue("DisplayVersion")}, build {key?.GetValue("CurrentBuildNumber")}.{key?.GetValue("UBR")}";
        }
    }

    [SupportedOSPlatform("windows")]
    private static string FindVirusScanners()
    {
        using (Microsoft.Win32.RegistryKey? providers = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_SECURITY_CENTER_ANTIVIRUS))
        {
            // Security Center keeps no provider key here, which is reported as text, not as an
            // error.
            if (providers == null)
            {
                return "not registered in Windows Security Center";
            }

            List<string> products = new List<string>();

            foreach (string subKeyName in providers.GetSubKeyNames())
            {
                using (Microsoft.Win32.RegistryKey? product = providers.OpenSubKey(subKeyName))
                {
                    object? stateObject = product?.GetValue("STATE");

                    // STATE is shown in hex only when stored as a DWORD, which the registry
                    // returns as int; otherwise only the display name is listed.
                    if (stateObject is int state)
                    {
                        products.Add($"{product?.GetValue("DISPLAYNAME")} (state 0x{state:X})");
                    }
                    else
                    {
                        products.Add($"{product?.GetValue("DISPLAYNAME")}");
                    }
                }
            }

            // Providers are joined with "; " in the order GetSubKeyNames returns them.
            return products.Count == 0 ? "none" : string.Join("; ", products);
        }
    }

    [SupportedOSPlatform("windows")]
    private static string DescribeInstallationRegistration(string applicationFolder)
    {
        // Normalized folder without trailing separator to match regardless of formatting.
        string normalizedFolder = applicationFolder.TrimEnd(Path.DirectorySeparatorChar);

        // Per product, the view per architecture plus the per user location.
        (Microsoft.Win32.RegistryHive hive, Microsoft.Win32.RegistryView view, string scope)[] locations =
        {
            (Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32, "per machine"),
            (Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64, "per machine"),
            (Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Default, "per user")
        };

        // The first matching entry ends the search, so the per-machine 32-bit view is checked
        // before the 64-bit view and the per-user location.
        foreach ((Microsoft.Win32.RegistryHive hive, Microsoft.Win32.RegistryView view, string scope) in locations)
        {
            // Opening the base key with an explicit view reads that view whatever the bitness of
            // the process.
            using (Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, view))
            using (Microsoft.Win32.RegistryKey? uninstallKey = baseKey.OpenSubKey(REGISTRY_UNINSTALL_KEY))
            {
                // A location without an uninstall key is skipped.
                if (uninstallKey == null)
                {
                    continue;
                }

                foreach (string productCode in uninstallKey.GetSubKeyNames())
                {
                    using (Microsoft.Win32.RegistryKey? productKey = uninstallKey.OpenSubKey(productCode))
                    {
                        string? installLocation = productKey?.GetValue("InstallLocation") as string;

                        // Entries without a string InstallLocation are skipped; trailing
                        // separators are trimmed on both sides and case is ignored, so "C:\App\"
                        // matches "C:\app".
                        if (installLocation == null || !string.Equals(
                                installLocation.TrimEnd(Path.DirectorySeparatorChar), normalizedFolder,
                                StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // Values missing from the product key format as empty text.
                        return $"{productKey?.GetValue("DisplayName")} version {productKey?.GetValue("DisplayVersion")}, installed {scope} on {productKey?.GetValue("InstallDate")} from '{productKey?.GetValue("InstallSource")}', product code {productCode}";
                    }
                }
            }
        }

        // Reached when no location holds an entry whose install location equals the application
        // folder.
        return "none found for the application folder";
    }
}
