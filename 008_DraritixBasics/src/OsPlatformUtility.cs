/*
 * Decides whether the process runs on Windows, macOS or Linux, and caches each answer in static
 * fields behind double-checked locks. A forced platform name from RuntimeSettings is read once by
 * GetForcedOsPlatform. When it is set, it overrides the runtime check for all three queries;
 * otherwise RuntimeInformation.IsOSPlatform decides. The parameterless IsWindows, IsLinux and
 * IsMacOS reach the stateful overloads through ResolvePlatform, which builds bootstrap state and
 * falls back to a direct runtime check when re-entered on the same thread. The name getters test
 * macOS, then Linux, then Windows, cache the first match, and two more getters cache configuration
 * flags with a caller-supplied default.
 */
using System.Runtime.InteropServices;

namespace Draritix.Basics;

/// <summary>
/// Utiilty to check operating system.
/// </summary>
public static class OsPlatformUtility
{
    /// <summary>
    /// Standard postfix for field 'More steps' in UI.
    /// </summary>
    public const string UI_FUNCTION_MORE_STEPS_POSTFIX = "...";

    /// <summary>
    /// Becomes true once the forced-platform setting has been handled, including after an
    /// unsupported name, so later calls return forcedOsPlatform without reading settings again.
    /// </summary>
    private static bool forcedOsPlatformSet = false;
    /// <summary>
    /// Serializes the first read of the forced-platform setting.
    /// </summary>
    private static readonly object forcedOsPlatformLocker = new();

    /// <summary>
    /// Unspecified is 0, so the field's default value already means that nothing is forced.
    /// </summary>
    private enum ForcedPlatforms
    {
        Unspecified = 0, Windows = 1, MacOS = 2, Linux = 3
    };

    /// <summary>
    /// Only meaningful once forcedOsPlatformSet is true.
    /// </summary>
    private static ForcedPlatforms forcedOsPlatform;

    /// <summary>
    /// Linux os definition.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Platform.</returns>
    private static OSPlatform Linux(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The handler records the failure on the execution options, logs a warning and rethrows,
        // so IsLinux caches nothing and its next call tries again.
        try
        {
            return OSPlatform.Linux;
        }
        catch (NullReferenceException nre)
        {
            DraritixTrace
                .CompleteExecutionOptionData(owner, executionOptions, nre.GetNoExecutionOptionsHandlerId(), false);

            DraritixTrace
                .WriteLine(owner, executionOptions, $"OS platform Linux can not be determined. Dot net core bug in version 2.0.6. Upgrade to 2.0.7.", "itgenopy002", LoggingLevel.Warning);

            throw;
        }
    }

    /// <summary>
    /// macOS os definition.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Platform.</returns>
    private static OSPlatform MacOS(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same handling as in Linux: a NullReferenceException is recorded and logged, then
        // rethrown to IsMacOS, which leaves its flag unset.
        try
        {
            return OSPlatform.OSX;
        }
        catch (NullReferenceException nre)
        {
            DraritixTrace
                .CompleteExecutionOptionData(owner, executionOptions, nre.GetNoExecutionOptionsHandlerId(), false);

            DraritixTrace
                .WriteLine(owner, executionOptions, $"OS platform macOS can not be determined. Dot net core bug in version 2.0.6. Upgrade to 2.0.7.", "itgenopy003", LoggingLevel.Warning);

            throw;
        }
    }

    /// <summary>
    /// Windows os definition.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Platform.</returns>
    private static OSPlatform Windows(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same handling as in Linux: a NullReferenceException is recorded and logged, then
        // rethrown to IsWindows, which leaves its flag unset.
        try
        {
            return OSPlatform.Windows;
        }
        catch (NullReferenceException nre)
        {
            DraritixTrace
                .CompleteExecutionOptionData(owner, executionOptions, nre.GetNoExecutionOptionsHandlerId(), false);

            DraritixTrace
                .WriteLine(owner, executionOptions, $"OS platform Windows can not be determined. Dot net core bug in version 2.0.6. Upgrade to 2.0.7.", "itgenopy004", LoggingLevel.Warning);

            throw;
        }
    }

    private static ForcedPlatforms GetForcedOsPlatform(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!forcedOsPlatformSet)
        {
            lock (forcedOsPlatformLocker)
            {
                if (!forcedOsPlatformSet)
                {
                    // The name is matched case-insensitively through ToLower, so "Linux", "LINUX"
                    // and "linux" all select Linux.
                    string forcedOsPlatformfName = RuntimeSettings.Current.Basics.OsPlatform.ForcedPlatform;

                    if (!string.IsNullOrEmpty(forcedOsPlatformfName))
                    {
                        try
                        {
                            switch (forcedOsPlatformfName.ToLower())
                            {
                                case "windows":
                                    forcedOsPlatform = ForcedPlatforms.Windows;
                                    break;

                                case "macos":
                                    forcedOsPlatform = ForcedPlatforms.MacOS;
                                    break;

                                case "linux":
                                    forcedOsPlatform = ForcedPlatforms.Linux;
                                    break;

                                default:
                                    forcedOsPlatform = ForcedPlatforms.Unspecified;
                                    // The flag is set before throwing, so only the first call
                                    // reports a bad name. For example, with "solaris" the first
                                    // IsLinux throws DraritixSystemException and its finally logs
                                    // that the platform cannot be determined; the second IsLinux
                                    // gets Unspecified and asks RuntimeInformation instead.
                                    forcedOsPlatformSet = true;

                                    throw new DraritixSystemException(
                                        owner, executionOptions,

                                        "itgenopy001",
                                        $"Unsupported forced OS platform '{forcedOsPlatformfName}'.",
                                        "Please specify 'windows', 'macos' or 'linux'.");
                            }

                            // This is reached only for the three accepted names; the default
                            // branch has already set the flag before it throws.
                            forcedOsPlatformSet = true;
                        }
                        finally
                        {
                            // Runs on the throw path too, so the requested name is traced even
                            // when it is rejected.
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Force OS platform as '{forcedOsPlatformfName}'.", "itgenopy005", LoggingLevel.Debug);
                        }
                    }
                    else
                    {
                        // A null or empty setting means no forcing, and the real platform is used.
                        forcedOsPlatform = ForcedPlatforms.Unspecified;
                        forcedOsPlatformSet = true;

                    }
                }
            }
        }

        return forcedOsPlatform;
    }

    /// <summary>
    /// Each platform query has its own lock, so detecting one platform does not block the others
    /// beyond the shared forced-setting lock.
    /// </summary>
    private static readonly object isLinuxLocker = new();

    /// <summary>
    /// For Linux or not.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>OS is Linux.</returns>
    public static bool IsLinux(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The unlocked check lets cached calls skip the lock, and the second check inside the lock
        // stops two threads from both running detection.
        if (!isLinuxInitialized)
        {
            lock (isLinuxLocker)
            {
                if (!isLinuxInitialized)
                {
                    try
                    {
                        ForcedPlatforms forcedOs = GetForcedOsPlatform(owner, executionOptions);

                        // Any forced value decides all three queries; forcing "windows" makes
                        // isLinux false here without consulting the runtime.
                        if (forcedOs != ForcedPlatforms.Unspecified)
                        {
                            isLinux = forcedOs == ForcedPlatforms.Linux;
                        }
                        else
                        {
                            isLinux = RuntimeInformation
                                .IsOSPlatform(Linux(owner, executionOptions));
                        }

                        // The flag is written only after isLinux is assigned and only when nothing
                        // threw. If GetForcedOsPlatform or Linux throws, the finally sees the flag
                        // unset, logs it, and the exception propagates with nothing cached.
                        isLinuxInitialized = true;

                        if (isLinux)
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Platform is Linux.", "itgenopy006", LoggingLevel.Debug);
                        }
                        else
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Platform is NOT Linux.", "itgenopy007", LoggingLevel.Debug);
                        }
                    }
                    finally
                    {
                        // Tells a failed detection apart from a "NOT Linux" result, because only a
                        // failure leaves the flag false here.
                        if (!isLinuxInitialized)
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Is Linux? Can not determine.", "itgenopy008", LoggingLevel.Debug);
                        }
                    }
                }
            }
        }

        return isLinux;
    }

    private static readonly object isMacOSLocker = new();

    /// <summary>
    /// Indicates if OS is macOS.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>OS is macOS .</returns>
    public static bool IsMacOS(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same double-checked caching as IsLinux, keyed on isMacOSInitialized.
        if (!isMacOSInitialized)
        {
            lock (isMacOSLocker)
            {
                if (!isMacOSInitialized)
                {
                    try
                    {
                        ForcedPlatforms forcedOs = GetForcedOsPlatform(owner, executionOptions);

                        // A forced platform other than macOS yields false, whatever the real OS
                        // is.
                        if (forcedOs != ForcedPlatforms.Unspecified)
                        {
                            isMacOS = forcedOs == ForcedPlatforms.MacOS;
                        }
                        else
                        {
                            isMacOS = RuntimeInformation
                                .IsOSPlatform(MacOS(owner, executionOptions));
                        }

                        // Not reached if an exception escapes, which leaves macOS detection to be
                        // retried on the next call.
                        isMacOSInitialized = true;

                        if (isMacOS)
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Platform is macOS.", "itgenopy009", LoggingLevel.Debug);
                        }
                        else
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Platform is NOT macOS.", "itgenopy010", LoggingLevel.Debug);
                        }
                    }
                    finally
                    {
                        if (!isMacOSInitialized)
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Is macOS? Can not determine.", "itgenopy011", LoggingLevel.Debug);
                        }
                    }
                }
            }
        }

        return isMacOS;
    }

    private static readonly object isWindowsLocker = new();

    /// <summary>
    /// Indicates if OS is Windows.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>OS is Windows.</returns>
    public static bool IsWindows(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same double-checked caching as IsLinux, keyed on isWindowsInitialized.
        if (!isWindowsInitialized)
        {
            lock (isWindowsLocker)
            {
                if (!isWindowsInitialized)
                {
                    try
                    {
                        ForcedPlatforms forcedOs = GetForcedOsPlatform(owner, executionOptions);

                        if (forcedOs != ForcedPlatforms.Unspecified)
                        {
                            // Forcing "linux" or "macos" makes this false even on a Windows host.
                            isWindows = forcedOs == ForcedPlatforms.Windows;
                        }
                        else
                        {
                            isWindows = RuntimeInformation
                                .IsOSPlatform(Windows(owner, executionOptions));
                        }

                        // Not reached if an exception escapes, which leaves Windows detection to
                        // be retried on the next call.
                        isWindowsInitialized = true;

                        if (isWindows)
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Platform is Windows.", "itgenopy012", LoggingLevel.Debug);
                        }
                        else
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Platform is NOT Windows.", "itgenopy013", LoggingLevel.Debug);
                        }
                    }
                    finally { 
                        if (!isWindowsInitialized)
                        {
                            DraritixTrace
                                .WriteLine(owner, executionOptions, $"Is Windows? Can not determine.", "itgenopy014", LoggingLevel.Debug);
                        }
                    }
                }
            }
        }

        return isWindows;
    }

    /// <summary>
    /// ThreadStatic gives each thread its own marker, so only re-entry on the same thread takes the
    /// fallback path, and other threads resolve normally.
    /// </summary>
    [ThreadStatic]
    private static bool resolvingPlatform;

    /// <summary>
    /// Resolves platform without global state or execution options.
    /// </summary>
    /// <param name="resolve">The callback for resolving platform.</param>
    /// <param name="actualPlatform">The platform themselves.</param>
    /// <returns>Support for platform.</returns>
    private static bool ResolvePlatform(Func<GlobalState, ExecutionOptions, bool> resolve, OSPlatform actualPlatform)
    {
        // A nested call on this thread skips the forced setting and caches nothing; it answers
        // straight from the runtime platform passed in.
        if (resolvingPlatform)
        {
            return RuntimeInformation.IsOSPlatform(actualPlatform);
        }

        resolvingPlatform = true;

        try
        {
            // Builds the global state and bootstrap execution options that the stateful overload
            // needs, since parameterless callers have none.
            GlobalState globalState = GlobalState.ForAuto(nameof(OsPlatformUtility), nameof(ResolvePlatform));

            return resolve(globalState, ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(globalState, nameof(ResolvePlatform)));
        }
        finally
        {
            // Cleared in finally so that an exception from resolve does not leave this thread
            // stuck on the direct-check path.
            resolvingPlatform = false;
        }
    }

    /// <summary>
    /// For Windows or not.
    /// </summary>
    /// <returns>OS is Windows.</returns>
    [System.Runtime.Versioning.SupportedOSPlatformGuard("windows")]
    public static bool IsWindows()
    {
        // Once the stateful overload has cached a result, the field is returned without building
        // any state; until then every call goes through ResolvePlatform.
        if (!isWindowsInitialized)
        {
            return ResolvePlatform(IsWindows, OSPlatform.Windows);
        }

        return isWindows;
    }

    /// <summary>
    /// For Linux or not.
    /// </summary>
    /// <returns>OS is Linux.</returns>
    [System.Runtime.Versioning.SupportedOSPlatformGuard("linux")]
    public static bool IsLinux()
    {
        // Until isLinuxInitialized is true, including after a failed detection, each call builds
        // fresh bootstrap state.
        if (!isLinuxInitialized)
        {
            return ResolvePlatform(IsLinux, OSPlatform.Linux);
        }

        return isLinux;
    }

    /// <summary>
    /// Indicates if OS is macOS.
    /// </summary>
    /// <returns>OS is macOS.</returns>
    [System.Runtime.Versioning.SupportedOSPlatformGuard("macos")]
    [System.Runtime.Versioning.SupportedOSPlatformGuard("osx")]
    public static bool IsMacOS()
    {
        // OSPlatform.OSX is the runtime fallback used if this call re-enters itself on the same
        // thread.
        if (!isMacOSInitialized)
        {
            return ResolvePlatform(IsMacOS, OSPlatform.OSX);
        }

        return isMacOS;
    }

    /// <summary>
    /// Each value is paired with an Initialized flag and is meaningful only once that flag is true;
    /// the properties below report null until then.
    /// </summary>
    private static bool isLinux;
    private static bool isLinuxInitialized;
    private static bool isMacOS;
    private static bool isMacOSInitialized;
    private static bool isWindows;
    private static bool isWindowsInitialized;
    /// <summary>
    /// Filled by GetCheckSystemCompatibility and GetMaintainVsto, and read by the nullable
    /// properties below.
    /// </summary>
    private static bool checkSystemCompatibility;
    private static bool checkSystemCompatibilityInitialized;
    private static bool maintainVsto;
    private static bool maintainVstoInitialized;

    /// <summary>
    /// Indicates checking of OS compatibility.
    /// </summary>
    public static bool? SystemCompatibilityCheckInUse => System.Threading.Volatile.Read(ref checkSystemCompatibilityInitialized) ? checkSystemCompatibility : null;

    /// <summary>
    /// Indicates VSTO maintenance.
    /// </summary>
    public static bool? VstoMaintenanceInUse => System.Threading.Volatile.Read(ref maintainVstoInitialized) ? maintainVsto : null;

    /// <summary>
    /// Serializes the first read of the compatibility-check setting.
    /// </summary>
    private static readonly object checkSystemCompatibilityLocker = new();

    /// <summary>
    /// Use compatibility check or not.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="defaultValue">Default for configuration.</param>
    /// <returns>Compatibility checking.</returns>
    public static bool GetCheckSystemCompatibility(GlobalState owner, ExecutionOptions executionOptions, bool defaultValue)
    {
        // Only the first caller's defaultValue can matter. With a null setting, a first call
        // passing true caches true, and a later call passing false still returns true.
        if (!checkSystemCompatibilityInitialized)
        {
            lock (checkSystemCompatibilityLocker)
            {
                if (!checkSystemCompatibilityInitialized)
                {
                    // A non-null setting always wins over defaultValue.
                    checkSystemCompatibility = RuntimeSettings.Current.Basics.OsPlatform.SystemCompatibilityCheckEnabled ?? defaultValue;

                    // Set after the value, so the unlocked check and SystemCompatibilityCheckInUse
                    // pass only once checkSystemCompatibility holds its final value.
                    checkSystemCompatibilityInitialized = true;
                }
            }
        }

        return checkSystemCompatibility;
    }

    /// <summary>
    /// Serializes the first read of the VSTO maintenance setting.
    /// </summary>
    private static readonly object maintainVstoLocker = new();

    /// <summary>
    /// Use VSTO maintenance or not.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="defaultValue">Default for configuration.</param>
    /// <returns>VSTO maintenance enabled.</returns>
    public static bool GetMaintainVsto(GlobalState owner, ExecutionOptions executionOptions, bool defaultValue)
    {
        // As with the compatibility check, the setting or the first caller's defaultValue is
        // cached, and later defaults are ignored.
        if (!maintainVstoInitialized)
        {
            lock (maintainVstoLocker)
            {
                if (!maintainVstoInitialized)
                {
                    maintainVsto = RuntimeSettings.Current.Basics.OsPlatform.VstoMaintenanceEnabled ?? defaultValue;

                    // Set after the value, so VstoMaintenanceInUse stops returning null only once
                    // maintainVsto is final.
                    maintainVstoInitialized = true;
                }
            }
        }

        return maintainVsto;
    }

    /// <summary>
    /// Guards the one-time computation of osPlatformName.
    /// </summary>
    private static readonly object osPlatformNameLocker = new();

    /// <summary>
    /// UI OS platform to support Draritix.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>OS platform in UI.</returns>
    public static string GetOSPlatformName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // An empty or null field means "not yet computed"; every branch assigns a non-empty name,
        // so this runs once unless a platform query throws.
        if (string.IsNullOrEmpty(osPlatformName))
        {
            lock (osPlatformNameLocker)
            {
                if (string.IsNullOrEmpty(osPlatformName))
                {
                    // Order matters because the first true query wins. Under a forced "windows",
                    // IsMacOS and IsLinux return false and the name becomes "Windows"; if no query
                    // is true, "Unknown" is cached for good.
                    if (OsPlatformUtility.IsMacOS(owner, executionOptions))
                    {
                        osPlatformName = "macOS";
                    }
                    else if (OsPlatformUtility.IsLinux(owner, executionOptions))
                    {
                        osPlatformName = "Linux";
                    }
                    else if (OsPlatformUtility.IsWindows(owner, executionOptions))
                    {
                        osPlatformName = "Windows";
                    }
                    else
                    {
                        osPlatformName = "Unknown";
                    }
                }
            }
        }

        return osPlatformName;
    }

    /// <summary>
    /// Null until GetOSPlatformName first completes.
    /// </summary>
    private static string osPlatformName;

    /// <summary>
    /// Guards clientHintsOsPlatformName separately from osPlatformName, so each name is computed
    /// under its own lock.
    /// </summary>
    private static readonly object clientHintsOsPlatformNameLocker = new();

    /// <summary>
    /// Platform name as per client hints.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Platform name.</returns>
    public static string GetClientHintOSPlatformName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same macOS, Linux, Windows order and "Unknown" fallback as GetOSPlatformName, but with
        // its own cache; each platform query is still evaluated only once overall.
        if (string.IsNullOrEmpty(clientHintsOsPlatformName))
        {
            lock (clientHintsOsPlatformNameLocker)
            {
                if (string.IsNullOrEmpty(clientHintsOsPlatformName))
                {
                    if (OsPlatformUtility.IsMacOS(owner, executionOptions))
                    {
                        clientHintsOsPlatformName = "macOS";
                    }
                    else if (OsPlatformUtility.IsLinux(owner, executionOptions))
                    {
                        clientHintsOsPlatformName = "Linux";
                    }
                    else if (OsPlatformUtility.IsWindows(owner, executionOptions))
                    {
                        clientHintsOsPlatformName = "Windows";
                    }
                    else
                    {
                        clientHintsOsPlatformName = "Unknown";
                    }
                }
            }
        }

        return clientHintsOsPlatformName;
    }
    /// <summary>
    /// Null until GetClientHintOSPlatformName first completes.
    /// </summary>
    private static string clientHintsOsPlatformName;
}
