using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Draritix.Basics;
using static Draritix.Basics.StringifyFormat;

using StateProperty = Draritix.Basics.GlobalState;

namespace Draritix.Data;

/// <summary>
/// Result set of a statement. Has no materialization of rows due to the generality and performance requirements.
///
/// </summary>
/// <remarks>
/// </remarks>
[JsonDocumentation(
    "Streamed result of a query: its field metadata, audit information, page size and parallelism, with the data itself kept as a stream of partitions rather than materialised. Converted to a fully materialised 'ResultSet' on demand.",
    Title = "Yielded Result Set",
    AvailableSince = "17.32")]
public class YieldedResultSet : IAuditable
{
    /// <summary>
    /// Identifier of this yielded result set within the process, used in trace lines as #YRSTnnn. Excluded from JSON: internal to this process, meaningless once serialised.
    /// </summary>
    [JsonDocumentation(
        "Identifier of this yielded result set within the process, used in trace lines as #YRSTnnn. Excluded from JSON: internal to this process, meaningless once serialised.",
        AvailableSince = "17.32")]
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [XmlIgnore]
    public int
        ObjectId
    {
        get => objectId;
        private set => objectId = value;
    }

    private readonly IProviderManager
        providerManager;

    /// <summary>
    /// Shared by all instances. Interlocked.Increment gives each construction its own id, starting
    /// at 1.
    /// </summary>
    private static int
        objectIdSequence;

    private int
        objectId;

    private readonly static GlobalState
        globalStateDestructor = GlobalState.ForDestructor("YieldedResultSet");

    private readonly static GlobalState
        globalStateYieldedResultSet = GlobalState.ForProperty("GlobalStateYieldedResultSet");

    /// <summary>
    /// Cached lazily by ExecutionOptionsDestructor and passed by reference so the default options
    /// are obtained once.
    /// </summary>
    private static ExecutionOptions
        executionOptionsDestructor;

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="manager">Manager to use as default.</param>
    /// <param name="pageSize">Size of a page when calling API.</param>
    /// <param name="maximumNumberOfParallelPartitions">Maximum number of source partitions read in parallel.</param>
    /// <remarks>
    /// </remarks>
    public YieldedResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        IProviderManager
            manager,
        long
            pageSize,
        int?
            maximumNumberOfParallelPartitions)
    {
        // PageSize and MaximumNumberOfParallelPartitions go through their validating setters, so a
        // value of zero or less throws from the constructor. A null maximum is accepted.
        providerManager = manager;
        PageSize = pageSize;
        MaximumNumberOfParallelPartitions = maximumNumberOfParallelPartitions;

        // Starts with no columns and no partitions. Data is an empty array rather than null, so
        // iterating over it is safe.
        Fields = new();
        Data = Array.Empty<PartitionData>();

        TraceConstruction(owner, executionOptions);
    }

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="manager">Manager to use as default.</param>
    /// <param name="fields">Columns of the data source.</param>
    /// <param name="provider">Originating data provider.</param>
    /// <param name="data">Data to store.</param>
    /// <remarks>
    /// </remarks>
    [Obsolete("Prefer the use of async constructor.")]
    public YieldedResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        IProviderManager
            manager,
        DatabaseColumnDefinitionCollection
            fields,
        IDataProvider
            provider,
        IEnumerable<ISparseArray>
            data)
    {
        providerManager = manager;
        // Fixed defaults: 1000 rows per page and a single partition read at a time.
        PageSize = 1000;
        MaximumNumberOfParallelPartitions = 1;

        Fields = new(owner, executionOptions, fields);
        // Wraps the rows in one partition named "DEFAULT" with no provider attached. The
        // synchronous sequence is adapted to an async stream.
        Data = new[] { new PartitionData(owner, executionOptions, provider.DataContainerId, provider.Abbreviation, "DEFAULT", null, data.ToAsyncEnumerable()) };

        TraceConstruction(owner, executionOptions);
    }

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="manager">Manager to use as default.</param>
    /// <param name="fields">Columns of the data source.</param>
    /// <param name="provider">Originating data provider.</param>
    /// <param name="data">Data to store.</param>
    /// <remarks>
    /// </remarks>
    public YieldedResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        IProviderManager
            manager,
        DatabaseColumnDefinitionCollection
            fields,
        IDataProvider
            provider,
        IAsyncEnumerable<ISparseArray>
            data)
    {
        providerManager = manager;
        PageSize = 1000;
        MaximumNumberOfParallelPartitions = 1;

        Fields = new(owner, executionOptions, fields);
        Data = new[] { new PartitionData(owner, executionOptions, provider.DataContainerId, provider.Abbreviation, "DEFAULT", null, data) };

        TraceConstruction(owner, executionOptions);
    }

    /// <summary>
    /// Creates a new yielded result set.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="originatingProvider">Originating data provider.</param>
    /// <param name="fields">Columns of the data source.</param>
    /// <param name="data">Rows per partition.</param>
    public YieldedResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        IDataProvider
            originatingProvider,
        DatabaseColumnDefinitionCollection
            fields,
        IAsyncEnumerable<ISparseArray>
            data)
    {
        // originatingProvider is dereferenced here, so it must not be null.
        providerManager = originatingProvider.Manager;
        PageSize = originatingProvider.PageSize;

        (int
            maxPartitionWorkers,
            _) = originatingProvider.GetMaximumNumberPartitionWorkers(owner, executionOptions);

        MaximumNumberOfParallelPartitions = maxPartitionWorkers;

        Fields = new(owner, executionOptions, fields);
        Data = new[] { new PartitionData(owner, executionOptions, originatingProvider.DataContainerId, originatingProvider.Abbreviation, "DEFAULT", originatingProvider, data) };

        TraceConstruction(owner, executionOptions);
    }

    /// <summary>
    /// Creates a new yielded result set.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="originatingProvider">Originating data provider.</param>
    /// <param name="fields">Columns of the data source.</param>
    /// <param name="data">Rows per partition.</param>
    [Obsolete("Prefer the use of async constructor.")]
    public YieldedResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        IDataProvider
            originatingProvider,
        DatabaseColumnDefinitionCollection
            fields,
        IEnumerable<ISparseArray>
            data)
    {
        providerManager = originatingProvider.Manager;
        PageSize = originatingProvider.PageSize;

        (int
            maxPartitionWorkers,
            _) = originatingProvider.GetMaximumNumberPartitionWorkers(owner, executionOptions);

        MaximumNumberOfParallelPartitions = maxPartitionWorkers;

        Fields = new(owner, executionOptions, fields);
        Data = new[] { new PartitionData(owner, executionOptions, originatingProvider.DataContainerId, originatingProvider.Abbreviation, "DEFAULT", originatingProvider, data.ToAsyncEnumerable()) };

        TraceConstruction(owner, executionOptions);
    }

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="originatingProvider">Originating data provider.</param>
    /// <param name="fields">Columns of the data source.</param>
    /// <param name="data">Stream of rows.</param>
    public YieldedResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        IDataProvider
            originatingProvider,
        DatabaseColumnDefinitionCollection
            fields,
        PartitionData
            data)
        : this(
            owner,
            executionOptions,
            originatingProvider,
            fields,
            new PartitionData[]{ data })
    {
    }

    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="originatingProvider">Originating data provider.</param>
    /// <param name="fields">Columns of the data source.</param>
    /// <param name="data">Stream of rows per partition.</param>
    public YieldedResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        IDataProvider
            originatingProvider,
        DatabaseColumnDefinitionCollection
            fields,
        PartitionData[]
            data)
    {
        providerManager = originatingProvider.Manager;
        PageSize = originatingProvider.PageSize;

        (int
            maxPartitionWorkers,
            _) = originatingProvider.GetMaximumNumberPartitionWorkers(owner, executionOptions);

        MaximumNumberOfParallelPartitions = maxPartitionWorkers;

        Fields = new(owner, executionOptions, fields);
        // The caller's array is stored as the Data instance itself, so later changes to its
        // elements are visible through Data. Null is not checked here.
        Data = data;

        TraceConstruction(owner, executionOptions);
    }


    /// <summary>
    /// ObjectId is assigned here rather than in a field initializer. Every constructor therefore
    /// calls this as its last step, and an instance that skipped it would keep id 0.
    /// </summary>
    private void TraceConstruction(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions)
    {
        ObjectId = Interlocked.Increment(ref objectIdSequence);

        DraritixTrace.WriteLine(owner, executionOptions, FormatSafe("Construct yielded result set #YRST{0:N0}.", ObjectId), "itgenyst009", LoggingLevel.Debug);
    }

    private void TraceDestruction(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions)
    {
        DraritixTrace.WriteLine(owner, executionOptions, FormatSafe("Destructing yielded result set #YRST{0:N0}.", ObjectId), "itgenyst010", LoggingLevel.Debug);
    }

    /// <summary>
    /// The finalizer has no caller state, so it uses its own static global state and cached default
    /// options.
    /// </summary>
    private static ExecutionOptions ExecutionOptionsDestructor => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStateDestructor, ref executionOptionsDestructor, nameof(ExecutionOptionsDestructor));


    /// <summary>
    /// Runs on the finalizer thread at a time chosen by the garbage collector. It only traces.
    /// </summary>
    ~YieldedResultSet()
    {
        TraceDestruction(globalStateDestructor, ExecutionOptionsDestructor);
    }

    private DatabaseColumnDefinitionCollection
        fields;

    /// <summary>
    /// Metadata of the fields (columns) contained in the data rows, always present even when a row has no data.
    /// </summary>
    [JsonDocumentation(
        "Metadata of the fields (columns) contained in the data rows, always present even when a row has no data.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(Fields))]
    [JsonPropertyName(nameof(Fields))]
    public DatabaseColumnDefinitionCollection
        Fields
    {
        get => fields;

        set => fields = value;
    }


    /// <summary>
    /// Data of the result set, one partition per element, each streamed rather than materialised. Excluded from JSON: an in-process stream, not a value that can be serialized.
    /// </summary>
    [JsonDocumentation(
        "Data of the result set, one partition per element, each streamed rather than materialised. Excluded from JSON: an in-process stream, not a value that can be serialized.",
        AvailableSince = "17.32")]
    [XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public PartitionData[]
        Data
    {
        get => data;
        set => data = value;
    }

    private PartitionData[]
        data;

    private ResultSetAuditInformation
        auditInformation = new ResultSetAuditInformation();

    /// <summary>
    /// Audit information of this result set: the statement, the user and connection it ran under, and how it was retrieved.
    /// </summary>
    [JsonDocumentation(
        "Audit information of this result set: the statement, the user and connection it ran under, and how it was retrieved.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(AuditInformation))]
    [JsonPropertyName(nameof(AuditInformation))]
    public ResultSetAuditInformation
        AuditInformation
    {
        get => auditInformation;

        set => auditInformation = value;
    }

    private void EnsureAuditInformation(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions)
    {
        if (AuditInformation == null)
        {
            AuditInformation = new ResultSetAuditInformation(owner, executionOptions);
        }

        AuditInformation.GetUserInformation(owner, executionOptions);
    }

    /// <summary>
    /// Converts the lazily iterated data into a fully materialized result set.
    /// </summary>
    /// <param name="owner">Global state of the caller.</param>
    /// <param name="executionOptions">Execution options of the calling thread.</param>
    /// <param name="originCode">Identifies the origin of the statement.</param>
    /// <param name="queryTreeType">Type of query tree.</param>
    /// <returns>Fully materialized result set.</returns>
    public ResultSet ToResultSet(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        string?
            originCode,
        QueryTreeType?
            queryTreeType)
    {
        EnsureAuditInformation(owner, executionOptions);

        // Partitions are read one after another in array order, each blocking on its async stream,
        // so MaximumNumberOfParallelPartitions does not apply here. The default token means this
        // enumeration cannot be cancelled.
        return new ResultSet(owner, executionOptions, providerManager, originCode, queryTreeType, Fields, Data.SelectMany(c => c.Data.ToEnumerable(default)), AuditInformation);
    }


    private static ExecutionOptions
        executionOptionsPageSize;

    private static ExecutionOptions ExecutionOptionsPageSize => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStatePageSize, ref executionOptionsPageSize, nameof(executionOptionsPageSize));
    private static readonly StateProperty globalStatePageSize = GlobalState.ForProperty(nameof(PageSize));

    /// <summary>
    /// Number of rows fetched per page. Must be positive.
    /// </summary>
    [JsonDocumentation(
        "Number of rows fetched per page. Must be positive.",
        Example = "1000",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonProperty(nameof(PageSize))]
    [JsonPropertyName(nameof(PageSize))]
    public long
        PageSize
    {
        get => pageSize;

        set
        {
            // A value such as 0 or -5 throws, and the previous page size stays in place.
            if (value <= 0)
            {
                throw new DraritixSystemException(globalStatePageSize, ExecutionOptionsPageSize, "itgenyst008", $"The page size must be a positive number.", $"Choose a value different from {value:N0}.");
            }

            pageSize = value;
        }
    }

    private long
        pageSize;

    private static ExecutionOptions
        executionOptionsMaximumNumberOfParallelPartitions;

    private static ExecutionOptions ExecutionOptionsMaximumNumberOfParallelPartitions => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStateMaximumNumberOfParallelPartitions, ref executionOptionsMaximumNumberOfParallelPartitions, nameof(executionOptionsMaximumNumberOfParallelPartitions));
    private static readonly StateProperty globalStateMaximumNumberOfParallelPartitions = GlobalState.ForProperty(nameof(MaximumNumberOfParallelPartitions));

    /// <summary>
    /// Maximum number of partitions fetched in parallel. Must be positive when set. Absent means the provider's own default.
    /// </summary>
    [JsonDocumentation(
        "Maximum number of partitions fetched in parallel. Must be positive when set. Absent means the provider's own default.",
        Example = "4",
        AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonProperty(nameof(MaximumNumberOfParallelPartitions))]
    [JsonPropertyName(nameof(MaximumNumberOfParallelPartitions))]
    public int?
        MaximumNumberOfParallelPartitions
    {
        get => maximumNumberOfParallelPartitions;

        set
        {
            // A null value compares false with a lifted <=, so null passes and means the
            // provider's own default. Only 0 and negative numbers throw.
            if (value <= 0)
            {
                throw new DraritixSystemException(globalStateMaximumNumberOfParallelPartitions, ExecutionOptionsMaximumNumberOfParallelPartitions, "itgenyst007", $"Maxmimum number of parallel requests must be positive.", $"Choose a positive value instead of {value:N0}.");
            }

            maximumNumberOfParallelPartitions = value;
        }
    }

    private int?
        maximumNumberOfParallelPartitions;

    /// <summary>
    /// Whether the rows of the stream are shuffled within their partition, so that the first rows of a partition do not always come from the same source.
    /// </summary>
    public static bool
        Shuffle => shuffle;

    private readonly static bool
        shuffle = true;
}
