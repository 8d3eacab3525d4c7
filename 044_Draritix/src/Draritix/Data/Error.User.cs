/*
 * Holds the static hooks for showing error dialogs and for enriching metrics, and fills a metrics
 * dictionary with standard facts about the running environment. SetUserbaseMetricsBasics adds
 * license data and then delegates to ErrorUtility. After that it adds network addresses, the build
 * tag, the pending first-chance exception message, OS and process facts, and the active provider
 * and database, each group in its own try block. With raiseExceptionOnFailure false a failing
 * group is skipped and the remaining groups still run; with true the first failure propagates. The
 * hooks are assigned by Initialize and read by the logging path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Error handling utility class.
/// </summary>
public partial class Error
{
    /// <summary>
    /// Store the broadcast action for setting metrics.
    /// </summary>
    private static Action<
            GlobalState
            , ExecutionOptions
            , SqlExecutionStep?
            , Dictionary<string, object>
            , AssemblyInfo>?
        SetUserbaseMetrics { get; set; }

    /// <summary>
    /// Store the display error action.
    /// </summary>
    private static Func<
            GlobalState
            , ExecutionOptions
            , SqlExecutionStep?
            , ErrorDialogInformation
            , bool>? ShowErrorDialog
    { get; set; }

    /// <summary>
    /// Retrieve whether a handler is set for displaying a dialog showing the error.
    /// </summary>
    /// <returns>True when this utility can show the error.</returns>
    public static bool GetCanShowErrorToUser()
    {
        // The dialog callback is static, so this reports whether Initialize on any Error instance
        // has registered a non-null dialog handler.
        return ShowErrorDialog != null;
    }

    /// <summary>
    /// Machine name using the Draritix method.
    /// </summary>
    public static String GuiMachine
    {
        get
        {
            // Read on every access rather than cached, so it always reflects DeviceInfoUtility's
            // current full machine name.
            return DeviceInfoUtility.MachineNameFull;
        }
    }

    /// <summary>
    /// Add standard metrics to the dictionary.
    /// </summary>
    /// <param name="owner">The assembly state affiliated with this execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Possibly null SQL execution step.</param>
    /// <param name="manager">Manager to attribute the message to.</param>
    /// <param name="metrics">Set metrics, typically in a exception data dictionary.</param>
    /// <param name="assemblyInfo">Application assembly used to send the message.</param>
    /// <param name="raiseExceptionOnFailure"><code>true</code> to raise an exception on failure, <code>false</code> to ignore a failure.</param>
    public static void SetUserbaseMetricsBasics(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IProviderManager? manager,
        Dictionary<string, object> metrics,
        AssemblyInfo? assemblyInfo,
        bool raiseExceptionOnFailure = true
        ) {

        // A null dictionary is replaced by a local one, so the AddOrKeep calls below never run
        // against null. The values added then stay local to this call.
        if (metrics == null)
        {
            metrics =
                new Dictionary<string, object>();
        }

        // The license metrics also receive the flag themselves. The surrounding catch only matters
        // for exceptions that escape that call.
        try
        {
            LicenseUtility
                .SetUserbaseMetricsLicense(
                    owner
                    , executionOptions
                    , metrics
                    , raiseExceptionOnFailure
                    );
        }
        catch (Exception)
        {
            // The bare rethrow keeps the original stack trace. With false the failure is dropped
            // and enrichment continues with the next group.
            if (raiseExceptionOnFailure)
            {
                throw ;
            }
        }
            
        // This call sits outside any try block here. Whether it throws is left to ErrorUtility,
        // which receives raiseExceptionOnFailure.
        ErrorUtility
            .SetUserbaseMetricsBasics(
                owner
                , executionOptions
                , manager
                , metrics
                , assemblyInfo
                , raiseExceptionOnFailure
                );

        try
        {
            // Draretro and Iuid are only needed by the external address lookups below, but they
            // are resolved before the manager check.
            string? draretro =
                DraretroUtility.GetDraretro(owner, executionOptions);

            string? iuid =
                IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

            // All four address metrics need a manager. Without one, "ipdint", "ipdext", "ipuint"
            // and "ipuext" are simply not added.
            if (manager != null)
            {
                metrics
                    .AddOrKeep(
                            owner
                            , executionOptions
                            , "ipdint"
                            , BaseSystemHelper
                                .GetIpV6AddressDeviceInternal(
                                    owner
                                    , executionOptions
                                    , manager));

                metrics
                    .AddOrKeep(
                        owner
                        , executionOptions
                        , "ipdext"
                        , BaseSystemHelper
                            .GetIpV6AddressDeviceExternal(
                                owner
                                , executionOptions
                                , manager
                                , draretro
                                , iuid)
                        );

                metrics
                    .AddOrKeep(
                        owner
                        , executionOptions
                        , "ipuint"
                        , BaseSystemHelper
                            .GetIpV6AddressUserInternal(
                                owner
                                , executionOptions
                                , manager));

                metrics
                    .AddOrKeep(
                        owner
                        , executionOptions
                        , "ipuext"
                        , BaseSystemHelper
                            .GetIpV6AddressUserExternal(
                                owner
                                , executionOptions
                                , manager
                                , draretro
                                , iuid
                                ));
            }

            // The build tag is taken from the top-level assembly, not from the assemblyInfo
            // parameter, and is only added when non-empty.
            AssemblyInfo? ai =
                AssemblyInfo
                    .GetTopLevelAssemblyInformation(
                        owner
                        , executionOptions
                        , false);

            if (!string.IsNullOrEmpty(ai?.BuildTag))
            {
                metrics
                    .AddOrKeep(
                        owner
                        , executionOptions
                        , "buildtag"
                        , ai?.BuildTag);
            }

            // A first-chance exception recorded before handling contributes its message, cut to at
            // most 4096 characters with an ellipsis. HandleUnexpectedException resets this record
            // once it finishes.
            if (ErrorToTrace.FirstChanceExceptionBeforeHandling != null)
            {
                metrics
                    .AddOrKeep(
                        owner
                        , executionOptions
                        , "fcexception"
                        , ErrorToTrace
                            .FirstChanceExceptionBeforeHandling
                            .Message?
                            .CutOutWithEllipsis(4096));
            }
        }
        catch (Exception)
        {
            if (raiseExceptionOnFailure)
            {
                throw;
            }
        }

        try
        {
            // OS and runtime facts come straight from Environment and RuntimeInformation. The
            // booleans and the processor count are stored as their raw values, not as strings.
            metrics
                .AddOrKeep(
                        owner
                        , executionOptions
                        , "osver"
                        , Environment.OSVersion.VersionString);

            metrics
                .AddOrKeep(
                        owner
                        , executionOptions
                        , "draritix-os-x64"
                        , Environment.Is64BitOperatingSystem);

            metrics
                .AddOrKeep(
                        owner
                        , executionOptions
                        , "draritix-proc-x64"
                        , Environment.Is64BitProcess);

            // The architecture enums are stored through ToString, so the values are names such as
            // "X64" or "Arm64".
            metrics
                .AddOrKeep(
                    owner
                    , executionOptions
                    , "draritix-os-architecture"
                    , RuntimeInformation.OSArchitecture.ToString());

            metrics
                .AddOrKeep(
                    owner
                    , executionOptions
                    , "draritix-proc-architecture"
                    , RuntimeInformation.ProcessArchitecture.ToString());

            metrics.AddOrKeep(
                    owner
                    , executionOptions
                    , "draritix-hardware-cpu-count"
                    , Environment.ProcessorCount);
        }
        catch (Exception)
        {
            if (raiseExceptionOnFailure)
            {
                throw;
            }
        }

        try
        {
            // The using block disposes the Process handle once the process metrics are read.
            using (Process proc = Process.GetCurrentProcess())
            {
                if (proc != null)
                {
                    metrics
                        .AddOrKeep(
                            owner
                            , executionOptions
                            , "procid"
                            , proc.Id);

                    // StartTime is the local start time, written as a 14-digit yyyyMMddHHmmss
                    // string without separators.
                    metrics
                        .AddOrKeep(
                            owner
                            , executionOptions
                            , "procstart"
                            , proc.StartTime.ToString("yyyyMMddHHmmss"));

                    // Each processor time is optional. Only non-null values are stored, as whole
                    // seconds via Math.Round, which rounds midpoints to even, so 12.6 s becomes 13
                    // and 2.5 s becomes 2.
                    TimeSpan? val =
                        BaseSystemHelper.GetProcessUserProcessorTime(owner, executionOptions, proc);

                    if (val != null)
                    {
                        metrics.AddOrKeep(owner, executionOptions, "proctimes", Math.Round(val.Value.TotalSeconds));
                    }

                    val =
                        BaseSystemHelper
                            .GetProcessPrivilegedProcessorTime(owner, executionOptions, proc);

                    if (val != null)
                    {
                        metrics.AddOrKeep(owner, executionOptions, "procprivtimes", Math.Round(val.Value.TotalSeconds));
                    }

                    val =
                        BaseSystemHelper
                            .GetProcessTotalProcessorTime(owner, executionOptions, proc);
                        
                    if (val != null)
                    {
                        metrics
                            .AddOrKeep(
                                owner
                                , executionOptions
                                , "proctottimes"
                                , Math.Round(val.Value.TotalSeconds));
                    }
                }
            }
        }
        catch (Exception)
        
        {
            if (raiseExceptionOnFailure)
            {
                throw ;
            }
        }

        try
        {
            if (assemblyInfo != null)
            {
                if (!assemblyInfo.Obfuscated)
                {
                    metrics
                        .AddOrKeep(
                            owner
                            , executionOptions
                            , "draritix-assembly-obfuscated"
                            , "N");
                }
            }
        }
        catch (Exception)
        {
            if (raiseExceptionOnFailure)
            {
                throw ;
            }
        }

        // The provider and database metrics also need a manager and are skipped without one.
        try
        {
            if (manager != null)
            {
                // When no provider is active, the name of the last provider the manager tried is
                // recorded instead.
                metrics
                    .AddOrKeep(
                        owner
                        , executionOptions
                        , "provider"
                        , manager.ActiveConnectionProvider != null ?
                            manager.ActiveConnectionProvider.Name :
                            manager.NameLastTriedProvider
                        );

                metrics
                    .AddOrKeep(
                        owner
                        , executionOptions
                        , "connection"
                        , manager.GetDatabaseFullName(owner, executionOptions)
                        );

                SerializableDatabase? database =
                    manager
                        .GetActiveDatabase(
                            owner
                            , executionOptions
                            );

                // Authentication mode and description are only recorded while the manager reports
                // an active database.
                if (database != null)
                {
                    metrics
                        .AddOrKeep(
                            owner
                            , executionOptions
                            , "draritix-db-authmode"
                            , database
                                .AuthenticationMode);

                    metrics
                        .AddOrKeep(
                            owner
                            , executionOptions
                            , "draritix-db-description"
                            , database
                                .Description
                            );
                }
            }
        }
        catch (Exception)
        {
            if (raiseExceptionOnFailure)
            {
                throw ;
            }
        }
    }
}
