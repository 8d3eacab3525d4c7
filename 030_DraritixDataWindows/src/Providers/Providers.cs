using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Draritix.Basics;
using ExtensionMethods = Draritix.Basics.ExtensionMethods;

namespace Draritix.Data.Windows.Providers;

/// <summary>
/// Support for the provider type resolver.
/// </summary>
public static class Providers
{
    /// <summary>
    /// Registers the providers.
    /// </summary>
    /// <param name="owner">Global state indicator used mostly for error messages, translations and abort detection.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="manager">Manager where the tables will be registered.</param>
    /// <param name="sqlExecutionStep">Current execution step in the SQL query execution plan.</param>
    /// <param name="isSharedEnvironment">Indication the platform operates in a shared environment such as a public Cloud Foundary.</param>
    /// <param name="providersToLoad">Set of providers to load.</param>
    public static void Register(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager, 
        bool isSharedEnvironment,
        Dictionary<string, Type>? providersToLoad)
    {
        // Access to OS properties must never be licensed in a shared environment; this combination
        // aborts registration before any provider is added.
        if (isSharedEnvironment && LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpvr001", "OS-properties can not be available in a shared environment.");
        }

        // A caller-supplied dictionary is filled in place, so the caller sees the added providers
        // after the call.
        Dictionary<string, Type> providers = providersToLoad ?? new Dictionary<string, Type>();

        // The last-resort provider is always registered, whatever the environment or licence.
        providers.AddSafe(owner, executionOptions, "LastResortOnWindows", typeof(LastResortOnWindowsProvider));

        // OS-level providers are added only outside shared environments and only when the licence
        // grants OS-property access.
        if (!isSharedEnvironment)
        {
            if (LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
            {
                providers.AddSafe(owner, executionOptions,
                    "Os",
                    typeof(Os.OsProvider));
            }
        }

        providers.AddSafe(owner, executionOptions,
            "OracleManaged",
            typeof(OracleManaged.OracleManagedProvider));

        providers.AddSafe(owner, executionOptions,
            "DraritixAdoNet",
            typeof(DraritixAdoNetProvider));

        // The Outlook provider needs a local environment but no OS-property licence, unlike the
        // WMI provider below.
        if (!isSharedEnvironment)
        {
            providers.AddSafe(owner, executionOptions,
                "Outlook",
                typeof(Office.Outlook.OutlookProvider));

            if (LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
            {
                providers.AddSafe(owner, executionOptions, 
                    "Wmi",
                    typeof(Os.WmiProvider));
            }
        }

        // Registrations are built only after all additions, so the manager sees the complete set
        // at once.
        ProviderRegistrations providerRegistrations = manager.GetProviderRegistrations(owner, executionOptions, providers);

        manager.RegisterProviders(owner, executionOptions, sqlExecutionStep, providerRegistrations);
    }
}
