/*
 * Implements IDiscoveryEnvironment mostly by forwarding to the application-wide
 * UtilityBaseCore.Current: privilege checks, existing groups, URL opening and memorizing
 * discovery. Those calls fail with a DraritixSystemException when no utility base is set.
 * Discovery tasks come from the current data context's connection manager instead. Settings-file
 * and path lookups go to static helpers, and online assistance runs the callback given at
 * construction.
 */
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

public sealed class UtilityDiscoveryEnvironment :
    IDiscoveryEnvironment
{
    /// <summary>
    /// Optional callback; when it is null, RequestOnlineAssistance does nothing.
    /// </summary>
    private readonly Action<GlobalState,ExecutionOptions> requestOnlineAssistance;

    public UtilityDiscoveryEnvironment(Action<GlobalState,ExecutionOptions> requestOnlineAssistance = null)
    {
        this.requestOnlineAssistance = requestOnlineAssistance;
    }

    public bool IsUserPrivileged(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
        return GetUtility(owner, executionOptions).IsUserPrivileged(owner, executionOptions, functionCode);
    }

    public bool IsUserPrivilegedVisitForums(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetUtility(owner, executionOptions).IsUserPrivilegedVisitForums(owner, executionOptions);
    }

    public DiscoveryTask[] DiscoverAsync(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The explicit cast throws InvalidCastException if DataContext.Current does not derive
        // from DataContextBase.
        var cm = ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);

        // The discovered tasks are copied into an array before being returned.
        return cm.DiscoverAsync(owner, executionOptions).ToArray();
    }

    public SerializableDatabaseGroup[] GetExistingGroups(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetUtility(owner, executionOptions).GetExistingConnectionsForDiscovery(owner, executionOptions);
    }

    public SettingsFileService CreateSettingsFileService(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SettingsFileServiceFactory.Create(owner, executionOptions);
    }

    public string GetDiscoverySettingsFileNamePath(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions);
    }

    public void MemorizeDiscovery(GlobalState owner, ExecutionOptions executionOptions)
    {
        UtilityBaseCore um = GetUtility(owner, executionOptions);
        
        // The discovery version comes from the current utility base, so a missing base throws
        // before anything is memorized.
        ApplicationHelper.MemorizeAutoDiscovery(owner, executionOptions, um.DiscoveryVersion);
    }

    public void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
        GetUtility(owner, executionOptions).OpenUrl(owner, executionOptions, url);
    }

    public void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions)
    {
        requestOnlineAssistance?.Invoke(owner, executionOptions);
    }

    private static UtilityBaseCore GetUtility(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Current is read once into a local so the null check and the returned value are the same
        // instance even if Current changes in between.
        UtilityBaseCore um = UtilityBaseCore.Current;

        if (um is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenadl026",
                "Missing the utility base of the application.");
        }

        return um;
    }
}
