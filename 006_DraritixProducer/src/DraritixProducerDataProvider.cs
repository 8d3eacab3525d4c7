using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Oracle;
using Draritix.Producer.Data;

namespace Draritix.Producer;

/// <summary>
/// Provider of the Draritix Producer repository (connection type "DraritixProducer"): the Oracle database that holds
/// the FENLADEX repository of the producer data.
/// </summary>
public class DraritixProducerDataProvider : OracleCoreProvider
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public DraritixProducerDataProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Whether the database of this provider holds a Draritix Producer repository: the provider answers the action
    /// <see cref="FenladexActions.CheckDraritixProducerRepository"/>; a provider that does not know the action holds
    /// none. The answer is kept per connection in <see cref="ProducerRepositoryCache"/>.
    /// </summary>
    /// <param name="owner">Owner for the global state of the application and request tracing.</param>
    /// <param name="executionOptions">Options for SQL execution.</param>
    /// <param name="sqlExecutionStep">Step in which the provider is accessed; null for a new one.</param>
    /// <returns>Whether a repository is present.</returns>
    public bool HasProducerRepository(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        string key = GetAnonymizedCurrentConnectionString(owner, executionOptions, sqlExecutionStep) ?? DataContainerAliasNotNull;

        StorageEntry<bool> entry = ProducerRepositoryCache.Current.LookupEntry(key);

        if (entry != null && !entry.IsPurgeable())
        {
            return entry.Value;
        }

        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Action", FenladexActions.CheckDraritixProducerRepository);

        var (status, result) = ExecuteScalar(owner, executionOptions, sqlExecutionStep, FenladexActions.CheckDraritixProducerRepository, new ParameterList());

        if (status != ActionResultStatus.Incapable && !status.IsSuccessState())
        {
            throw new DraritixSqlException(owner, executionOptions, "itgendpp001", $"The check for a Draritix Producer repository failed with status {status}.");
        }

        bool hasRepository = status.IsSuccessState() && DataUtility.ConvertToBoolean(owner, executionOptions, result) == true;

        ProducerRepositoryCache.Current.Store(owner, executionOptions, key, new StorageEntry<bool>(hasRepository));

        return hasRepository;
    }
}
