using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Base class of the providers that offer a service of the platform itself, such as the file system,
/// the data dictionary or the OAuth flows, instead of a connection to a database or an outside system:
/// they are opened without database, data container or credentials (<see cref="IServiceDataProvider.Open"/>),
/// and hold their tables in the metadata they register themselves.
/// </summary>
public abstract class GenericServiceDataProvider : GenericProvider, IServiceDataProvider
{
    /// <summary>
    /// Constructs the provider.
    /// </summary>
    /// <param name="owner">Global state of the system.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
    protected GenericServiceDataProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// A service provider serves the platform itself, not an outside source.
    /// </summary>
    public override bool IsServiceProvider => true;

    /// <summary>
    /// Checks that a table function is given every parameter that must be present and has no default value.
    /// </summary>
    protected internal static void CheckRequiredTableParameter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, ParameterList parameters)
    {
        if (objectDefinition?.TableFunctionParameters == null)
        {
            return;
        }

        foreach (TableFunctionParameter parameter in objectDefinition.TableFunctionParameters)
        {
            if (parameter.IsPresenceRequired && parameter.DefaultValue == null && (parameters == null || !parameters.Contains(parameter.Name)))
            {
                throw new ValidationException(owner, executionOptions, "itgenddr061", $"The parameter '{parameter.Name}' of '{objectDefinition.TableName}' must be given a value.");
            }
        }
    }

    #region Life cycle

    /// <inheritdoc/>
    public override void Initialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ConnectionStringAttributes attributeValues)
    {
        base.Initialize(owner, executionOptions, sqlExecutionStep, manager, attributeValues);

        OnInitialize(owner, executionOptions);
    }

    /// <summary>
    /// Invoked right after the provider has been initialized with its manager, before it is opened.
    /// </summary>
    /// <param name="owner">Global state of the system.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    protected virtual void OnInitialize(GlobalState owner, ExecutionOptions executionOptions)
    {
    }

    /// <summary>
    /// Opens the service: forgets what was cached, then runs the work after opening.
    /// </summary>
    /// <param name="owner">Global state of the system.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
    /// <param name="context">Why the provider is opened, one of <see cref="ProviderOpenContext"/>; null when unknown.</param>
    public virtual void Open(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // Same order as the opening of a connection provider, without database, container and
        // credentials: the manager is required, the caches are reset and the data container id is
        // set again by the work after opening.
        if (Manager == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgengpr005",
                "The connection manager has not yet been initialized. Make sure the Initialize method of the provider is called earlier.");
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Open service provider '{Name}' ({context ?? "unknown context"}).", "itgengsp001", LoggingLevel.Debug, provider: Name);

        ResetCache(owner, executionOptions, sqlExecutionStep);

        ClearDataContainerId(owner, executionOptions);

        IsOpened = true;

        OnAfterOpen(owner, executionOptions, sqlExecutionStep, context);

        IsAfterOpened = true;
    }

    /// <inheritdoc/>
    public override void Close(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The provider specific work runs while the provider still counts as opened.
        if (IsOpened)
        {
            OnClose(owner, executionOptions, sqlExecutionStep);
        }

        base.Close(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Invoked when an opened service is closed, before it counts as closed.
    /// </summary>
    /// <param name="owner">Global state of the system.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
    protected virtual void OnClose(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
    }

    #endregion Life cycle

    #region Metadata

    /// <summary>
    /// Name of the table in a fully qualified name, without catalog, schema and data container alias; for
    /// example 'files' for 'FileSystem.files@os'.
    /// </summary>
    /// <param name="owner">Global state of the system.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    /// <param name="fullQualifiedName">Fully qualified name, possibly with a data container alias.</param>
    /// <returns>Name of the table; null when <paramref name="fullQualifiedName"/> is null.</returns>
    protected string GetTableNameWithoutDataContainerAlias(GlobalState owner, ExecutionOptions executionOptions, string fullQualifiedName)
    {
        return ObjectSpecification.Parse(owner, executionOptions, fullQualifiedName)?.ObjectName;
    }

    /// <summary>
    /// Forgets the registered metadata, so that it is registered again on the next use, for example after a
    /// table has been added, and tells the listeners of the manager.
    /// </summary>
    /// <param name="owner">Global state of the system.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    /// <param name="sqlExecutionStep">Step to control the SQL execution.</param>
    /// <param name="eventContext">What changed; null for the provider as a whole.</param>
    protected void ResetDatabaseMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EventContext eventContext)
    {
        ResetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        var context = eventContext ?? new EventContext
        {
            DataContainerAlias = DataContainerAlias,
            ProviderName = Name
        };

        Manager?.FireEvent(owner, executionOptions, sqlExecutionStep, "itgengsp002", EventType.ResetDataContainerMetadata, context, null);
    }

    #endregion Metadata

    #region Data definition

    /// <summary>
    /// Creates a table filled with the rows of a result set; a service without storage is incapable.
    /// </summary>
    public virtual (ActionResultStatus, long) CreateTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string applicationCode, string nonStandardizedPartitionCode, string catalogName, string schemaName, string name, string code, ResultSet resultSet, long? maxBatchSizeRows, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows, string documentation)
    {
        return (ActionResultStatus.Incapable, 0);
    }

    /// <summary>
    /// Drops a table; a service without storage is incapable.
    /// </summary>
    public virtual (ActionResultStatus, long) DropTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string applicationCode, string nonStandardizedPartitionCode, string catalogName, string schemaName, string tableName)
    {
        return (ActionResultStatus.Incapable, 0);
    }

    /// <summary>
    /// Makes sure a table exists; a service without storage is incapable.
    /// </summary>
    public virtual ActionResultStatus EnsureTableExists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedPartitionCode, TableSpecification table, int preferredSqlDdlPerBatch)
    {
        return ActionResultStatus.Incapable;
    }

    /// <summary>
    /// Creates an index on a table; a service without storage is incapable.
    /// </summary>
    public virtual (ActionResultStatus, long) CreateIndex(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedPartitionCode, string catalogName, string schemaName, string tableName, IndexSpecification index, bool failIfExists)
    {
        return (ActionResultStatus.Incapable, 0);
    }

    /// <summary>
    /// Drops an index of a table; a service without storage is incapable.
    /// </summary>
    public virtual (ActionResultStatus, long) DropIndex(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedPartitionCode, string catalogName, string schemaName, string tableName, string indexName, bool failIfNotFound)
    {
        return (ActionResultStatus.Incapable, 0);
    }

    #endregion Data definition

    #region OAuth

    /// <summary>
    /// The OAuth flow events of this provider whose flow got as far as an access token, oldest first.
    /// </summary>
    /// <returns>Copy of the events, taken under the lock of the event list.</returns>
    public List<OAuthFlowEvent> OAuthFlowFinalizedEventsGet()
    {
        OAuthFlowEvents events = OAuthFlowEvents;

        if (events == null)
        {
            return null;
        }

        lock (events)
        {
            return events.Where(e => !string.IsNullOrEmpty(e.AnonymizedAccessToken)).OrderBy(e => e.OccurrenceUtc).ToList();
        }
    }

    #endregion OAuth
}
