using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Parameters of one count request to the manager: manager, data container provider, object definition, predicates and how the count is made.
/// </summary>
public sealed class ReadEstimateRequest
{
    private readonly ConnectionManager _manager;
    private readonly IDataProvider _dataContainerProvider;
    private readonly ObjectDefinition _objectDefinition;
    private readonly ReadEstimateStatementBuilder _buildStatement;
    private readonly string _scope;
    /// <summary>
    /// Defaults to an empty list, which counts without a predicate.
    /// </summary>
    private IReadOnlyList<ReadEstimateCondition> _conditions = [];
    private long? _first;
    /// <summary>
    /// Null when not set; nothing here gives it a default.
    /// </summary>
    private IReadOnlyList<Partition> _partitions;
    /// <summary>
    /// Null when not set, which stands for a provider without a rate limit.
    /// </summary>
    private Func<string, RateLimitInfo> _getRateLimitInfo;
    private bool _refreshCount;
    /// <summary>
    /// Defaults to true, so the persistent store is used unless turned off.
    /// </summary>
    private bool _useDiskCache = true;
    /// <summary>
    /// Defaults to false, so probes must be enabled per request.
    /// </summary>
    private bool _allowProbe;

    public ReadEstimateRequest(
        ConnectionManager manager,
        IDataProvider dataContainerProvider,
        ObjectDefinition objectDefinition,
        ReadEstimateStatementBuilder buildStatement,
        string scope)
    {
        _manager = manager;
        _dataContainerProvider = dataContainerProvider;
        _objectDefinition = objectDefinition;
        _buildStatement = buildStatement;
        // Constructor arguments are stored as given, without null checks.
        _scope = scope;
    }

    /// <summary>
    /// Manager that holds the read estimator and the options of storage and queries.
    /// </summary>
    public ConnectionManager Manager
    {
        get => _manager;
    }

    /// <summary>
    /// Data access where the count is run against.
    /// </summary>
    public IDataProvider DataContainerProvider
    {
        get => _dataContainerProvider;
    }

    /// <summary>
    /// Object that is about to be read (containing its relation formulas).
    /// </summary>
    public ObjectDefinition ObjectDefinition
    {
        get => _objectDefinition;
    }

    /// <summary>
    /// How the count query is written.
    /// </summary>
    public ReadEstimateStatementBuilder BuildStatement
    {
        get => _buildStatement;
    }

    /// <summary>
    /// First known identification of the data container (in the connection string), where the count is measured.
    /// </summary>
    public string Scope
    {
        get => _scope;
    }

    /// <summary>
    /// Pushed down predicates. An empty list is counted without a predicate.
    /// </summary>
    public IReadOnlyList<ReadEstimateCondition> Conditions
    {
        get => _conditions;
        set => _conditions = value;
    }

    /// <summary>
    /// The first row identification which also has to be counted.
    /// </summary>
    public long? First
    {
        get => _first;
        set => _first = value;
    }

    /// <summary>
    /// Partition statement of the object, used to check disabled or archived partitions are included in a count over all partitions.
    /// </summary>
    public IReadOnlyList<Partition> Partitions
    {
        get => _partitions;
        set => _partitions = value;
    }

    /// <summary>
    /// Retrieves the rate limit from the latest response of the data container, which can be used to determine the maximum count per second.
    /// Is null on providers without a rate limit.
    /// </summary>
    public Func<string, RateLimitInfo> GetRateLimitInfo
    {
        get => _getRateLimitInfo;
        set => _getRateLimitInfo = value;
    }

    /// <summary>
    /// A new count is always refreshed, cache and storage are bypassed.
    /// </summary>
    public bool RefreshCount
    {
        get => _refreshCount;
        set => _refreshCount = value;
    }

    /// <summary>
    /// Reads and writes the persistent store, the store of the connection.
    /// </summary>
    public bool UseDiskCache
    {
        get => _useDiskCache;
        set => _useDiskCache = value;
    }

    /// <summary>
    /// Permits count probes when exact counting does not comply to the rate limit.
    /// </summary>
    public bool AllowProbe
    {
        get => _allowProbe;
        set => _allowProbe = value;
    }
}
