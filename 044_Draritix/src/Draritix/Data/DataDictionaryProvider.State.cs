using System;
using System.Collections.Generic;
using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// State of the data dictionary of a session: recent internet fetches, views and the SQL engine.
/// </summary>
public partial class DataDictionaryProvider
{
    /// <summary>
    /// After the log on: the data dictionary holds the data of this device, so its data container is the
    /// device's default one, as the other providers set theirs after their log on.
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        SetDataContainerId(owner, executionOptions, DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions));
    }

    /// <summary>
    /// Number of recent internet fetches the data dictionary keeps; older ones go first.
    /// </summary>
    private const int MaximumInternetFetchResults = 100;

    /// <summary>
    /// Recent internet fetches of the session, oldest first. Read and written under <see cref="internetFetchResultsLock"/>.
    /// </summary>
    private readonly List<InternetFetchResult> internetFetchResults = new List<InternetFetchResult>();

    /// <summary>
    /// Lock of <see cref="internetFetchResults"/>.
    /// </summary>
    private readonly object internetFetchResultsLock = new object();

    /// <summary>
    /// The views of the data dictionary once built; null until then. Volatile because it is read without the lock.
    /// </summary>
    private volatile PredefinedQueryDefinitions predefinedViews;

    /// <summary>
    /// Lock under which the views are built once.
    /// </summary>
    private readonly object predefinedViewsLock = new object();

    /// <summary>
    /// The SQL engine of the session whose data dictionary this is; null when the manager is not a connection manager.
    /// </summary>
    private SqlEngine al_ => (Manager as ConnectionManager)?.SqlEngine;

    /// <summary>
    /// Whether a provider is the default one of a session: its active connection, which statements address
    /// when they name no data container.
    /// </summary>
    /// <param name="manager">Manager of the session.</param>
    /// <param name="provider">Provider.</param>
    public static bool IsDefaultProvider(IProviderManager manager, IDataProvider provider)
    {
        return provider != null && manager != null && ReferenceEquals(manager.ActiveConnectionProvider, provider);
    }

    /// <summary>
    /// Name of an enumeration value; null for none.
    /// </summary>
    public static string GetNameOrNull<T>(T? value)
        where T : struct, Enum
    {
        return value?.ToString();
    }
}
