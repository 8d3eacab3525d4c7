using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;

namespace Draritix.Sql.V1;

/// <summary>
/// Hint <c>low_cost</c>: a subquery is cheap enough to evaluate once while compiling.
/// </summary>
public class LowCostExecutionHint : ExecutionHint
{
    public bool Value { get; init; } = true;
}

/// <summary>
/// Hint <c>result_set_name('name')</c>: the name of the result set.
/// </summary>
public class ResultSetNameExecutionHint : ExecutionHint
{
    public string Name { get; init; }

    public static void Handle(IProviderManager manager, ExecutionHints executionHints, FirehoseResultSet resultSet)
    {
        // The first hint wins; without audit information there is no name to set.
        var hint = executionHints?.OfType<ResultSetNameExecutionHint>().FirstOrDefault();

        if (hint == null || resultSet?.AuditInformation == null)
        {
            return;
        }

        resultSet.AuditInformation.Name = hint.Name;
    }
}

/// <summary>
/// Hint <c>result_set_serialization('format')</c>: the serialization the client asks for the
/// result set.
/// </summary>
public class ResultSetSerializationExecutionHint : ExecutionHint
{
    public string Serialization { get; init; }

    public static void Handle(IProviderManager manager, ExecutionHints executionHints, FirehoseResultSet resultSet)
    {
        // The result set carries no serialization of its own: the client that reads it chooses
        // the format, so the hint leaves the result set as it is.
    }
}

/// <summary>
/// Hint <c>http_disk_cache(retrieve [, store [, maximum age in seconds]])</c>.
/// </summary>
public class HttpDiskCacheExecutionHint : ExecutionHint
{
    public bool Retrieve { get; init; }

    public bool? Store { get; init; }

    public int? MaxAgeSec { get; init; }

    /// <summary>
    /// Gives the options of the calls to the data source the disk cache settings of the hint.
    /// </summary>
    public void Configure(GlobalState owner, ref ExecutionOptions executionOptions)
    {
        executionOptions = executionOptions.Clone(owner, executionOptions, "http_disk_cache");
        executionOptions.RetrieveFromDiskCache = Retrieve;
        executionOptions.RetrieveFromDiskCacheMaxAgeSec = MaxAgeSec;
        executionOptions.StoreInDiskCache = Store ?? Retrieve;
        executionOptions.StoreAnswerInDiskCacheMaxAgeSec = MaxAgeSec;
    }

    public void CheckExecutionOptions(GlobalState owner, ref ExecutionOptions executionOptions) => Configure(owner, ref executionOptions);
}

/// <summary>
/// Hint <c>http_memory_cache(retrieve [, store [, maximum age in seconds]])</c>.
/// </summary>
public class HttpMemoryCacheExecutionHint : ExecutionHint
{
    public bool Retrieve { get; init; }

    public bool? Store { get; init; }

    public int? MaxAgeSec { get; init; }

    /// <summary>
    /// Gives the options of the calls to the data source the memory cache settings of the hint.
    /// </summary>
    public void Configure(GlobalState owner, ref ExecutionOptions executionOptions)
    {
        executionOptions = executionOptions.Clone(owner, executionOptions, "http_memory_cache");
        executionOptions.RetrieveFromHttpMemoryCache = Retrieve;
        executionOptions.RetrieveFromHttpMemoryCacheMaxAgeSec = MaxAgeSec;
        executionOptions.StoreInHttpMemoryCache = Store ?? Retrieve;
    }

    public void CheckExecutionOptions(GlobalState owner, ref ExecutionOptions executionOptions) => Configure(owner, ref executionOptions);
}

/// <summary>
/// Hint <c>ods(...)</c>: the result may be served from and kept in the Draritix Data Cache.
/// </summary>
public class OperationalDataStoreExecutionHint : ExecutionHint
{
    public bool Enabled { get; init; }

    /// <summary>
    /// Whether the Data Cache may take the place of the data source, so that the row cap,
    /// aggregates and conditions must not be pushed to the data source.
    /// </summary>
    public static bool MayActOnResult(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionHints executionHints)
        => executionHints?.OfType<OperationalDataStoreExecutionHint>().Any(h => h.Enabled) == true;

    /// <summary>
    /// Hands the result read from the data source to the Draritix Data Cache of the connection (the active data cache
    /// provider), which keeps it as the facts of a table partition version and serves the rows the result then holds.
    /// Without a data cache on the connection the result comes from the data source itself and stays as it is; the hint
    /// is traced.
    /// </summary>
    public static void Handle(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, object resultSet, ExecutionHints executionHints, IDataProvider provider, object objectDefinition, QueryObject queryObject, ParameterList parameters, int? maximumNumberOfParallelPartitions, string origin)
    {
        if (!MayActOnResult(owner, executionOptions, sqlExecutionStep, manager, executionHints))
        {
            return;
        }

        DataCacheProvider dataCacheProvider = manager?.GetActiveDataProviderByType<DataCacheProvider>(owner, executionOptions, sqlExecutionStep);

        if (dataCacheProvider == null || resultSet is not YieldedResultSet yieldedResultSet || objectDefinition is not ObjectDefinition definition)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"The Draritix Data Cache is not available; the result of '{objectDefinition}' is read from the data source.", "itgensql910");
            return;
        }

        yieldedResultSet.Data = dataCacheProvider.HandleOds(owner, executionOptions, sqlExecutionStep, provider, definition, queryObject, parameters, yieldedResultSet, null, false, maximumNumberOfParallelPartitions ?? 1, origin);
    }
}

/// <summary>
/// Hint on how a data source of a join is read, naming the data source by its alias.
/// </summary>
public abstract class JoinExecutionHint : ExecutionHint
{
    public string JoinAlias { get; init; }
}

/// <summary>
/// Hint <c>join_set(alias[.column] [, enabled [, maximum rows]])</c>: join through a set of the
/// values of the other side.
/// </summary>
public class JoinSetExecutionHint : JoinExecutionHint
{
    public string ColumnName { get; init; }

    public bool Enabled { get; init; } = true;

    public int? MaxItems { get; init; }
}

/// <summary>
/// Hint <c>no_join_set(alias[.column])</c>: never join through a set of values.
/// </summary>
public class NoJoinSetExecutionHint : JoinSetExecutionHint
{
}

/// <summary>
/// Hint <c>join_parallelization(alias [, enabled [, maximum degree]])</c>.
/// </summary>
public class JoinParallelizationExecutionHint : JoinExecutionHint
{
    public bool Enabled { get; init; } = true;

    public int? MaxDegree { get; init; }
}
