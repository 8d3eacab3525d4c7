using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Relation Analysis host over the current session's data container.
///
/// <para>
/// Attaches to the first established data container the session can use and exposes it
/// through the driver-agnostic relation analysis boundary.
/// </para>
/// </summary>
/// <remarks>
/// <para>
/// All queries are issued through <see cref="ConnectionManager"/> with execution options
/// derived from those of the session.
/// </para>
/// </remarks>
public sealed class SessionRelationAnalysisHost
  : IRelationAnalysisHost
{
  /// <summary>The partition code reported when a provider has no partitions.</summary>
  public const string NoPartitionCode = "(none)";

  /// <summary>
  /// The rows-per-call used when a provider cannot report its real page size.
  /// </summary>
  public const int UnknownRowsPerCall = 100;

  #region Relation cache protocol

  /// <summary>
  /// The attribute switching the HTTP disk cache on or off.
  /// </summary>
  private const string CacheUseAttribute = "use-http-disk-cache";

  /// <summary>The attribute naming the maximum age of that cache, in seconds.</summary>
  private const string CacheMaxAgeAttribute = "http-disk-cache-max-age-sec";

  /// <summary>
  /// The attribute naming the directory of that cache.
  /// </summary>
  private const string CacheDirectoryAttribute = "http-disk-cache-directory";

  #endregion

  private readonly GlobalState state;

  private readonly ExecutionOptions executionOptions;

  private readonly ConnectionManager manager;

  private readonly IDataProvider provider;

  private readonly string dataContainerAlias;

  private IReadOnlyList<RelationTableInfo> tables;

  private readonly Dictionary<string, ObjectDefinition> definitions =
    new Dictionary<string, ObjectDefinition>(StringComparer.OrdinalIgnoreCase);

  private static readonly HashSet<string> InternalSchemas =
    new HashSet<string>(
      new[] { "DataDictionary", "Internal", "Script", "KeePass", "Mail", "Conversion" },
      StringComparer.OrdinalIgnoreCase);

  /// <summary>
  /// Creates an analysis host over the session's in-context data container.
  /// </summary>
  /// <param name="owner">The global state of the session.</param>
  /// <param name="executionOptions">The execution options of the session.</param>
  /// <param name="manager">The connection manager.</param>
  /// <param name="dataContainerAlias">
  /// An explicit data container to analyse, or <c>null</c> to use the session default.
  /// </param>
  /// <exception cref="DraritixSystemException">The session has no data container to analyse.</exception>
  public SessionRelationAnalysisHost(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ConnectionManager manager,
    string dataContainerAlias)
  {
    this.state = owner;
    this.executionOptions = executionOptions;

    this.manager = manager
                   ?? throw new DraritixSystemException(
                        owner, executionOptions, "itgenrla001",
                        "Missing connection manager for the Relation Analysis.");

    IDataProvider provider = null;
    string alias = null;

    foreach (
      KeyValuePair<string, IDataProvider> candidate
        in manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions))
    {
      // Without an explicit alias, internal schemas and containers with no objects are skipped;
      // with one, only the alias matters and the candidate's schema and object count are not
      // checked.
      bool wanted = dataContainerAlias == null
        ? !InternalSchemas.Contains(candidate.Value.Name)
          && candidate.Value.GetDataContainerMetadata(owner, executionOptions, null).ObjectCount > 0
        : string.Equals(candidate.Key, dataContainerAlias, StringComparison.OrdinalIgnoreCase);

      if (!wanted)
      {
        continue;
      }

      provider = candidate.Value;
      alias = candidate.Key;
      break;
    }

    // Both the missing-manager and the no-container cases throw here, so a constructed host always
    // has a provider and a manager.
    this.provider = provider
                    ?? throw new DraritixSystemException(
                         owner, executionOptions, "itgenrla007",
                         dataContainerAlias == null
                           ? "The session has no data container to analyse."
                           : $"The session has no data container with alias '{dataContainerAlias}' to analyse.");

    this.dataContainerAlias = alias;
  }

  public string DriverName => provider.Name;

  /// <summary>
  /// The alias of the data container this host analyses, as the session knows it.
  /// </summary>
  public string DataContainerAlias => dataContainerAlias;

  /// <summary>
  /// The partitions the data container offers, even when only one is in context.
  /// </summary>
  public IReadOnlyList<string> GetOfferedPartitions()
  {
    PartitionInfo info = RestProvider?.GetPartitionInfo(state, executionOptions, null, true);
    List<string> offered = info?.Partitions == null
      ? new List<string>()
      : info.PartitionCodes.ToList();

    // When the provider lists no partition codes, the in-context partitions are used, which yields
    // at least the single NoPartitionCode entry.
    return offered.Count > 0 ? offered : GetPartitions();
  }

  public IReadOnlyList<string> GetPartitions()
  {
    PartitionInfo info = RestProvider?.GetPartitionInfo(state, executionOptions, null, true);

    if (info?.Partitions == null)
    {
      return new[]
             {
               NoPartitionCode
             };
    }

    // Selected partitions win over all offered ones; if none are selected, every offered partition
    // counts, and an empty list still becomes NoPartitionCode so callers always get one entry.
    List<string> codes = info.SelectedPartitionCodes.ToList();

    if (codes.Count == 0)
    {
      codes = info.PartitionCodes.ToList();
    }

    return codes.Count > 0
      ? codes
      : new[] { NoPartitionCode };
  }

  public IReadOnlyList<RelationTableInfo> GetTables()
  {
    // The table list is built once per host and cached; later metadata changes in the container
    // are not seen by this host.
    if (tables != null)
    {
      return tables;
    }

    DataContainerMetadata metadata =
      provider.GetDataContainerMetadata(state, executionOptions, null);

    // A non-generic provider gets 1000 rows per call; a generic one reporting 1 or less gets
    // UnknownRowsPerCall with RowsPerCallIsEstimate set, so a page size of 1 becomes 100.
    int pageSize = (provider as GenericProvider)?.PageSize ?? 1000;
    bool pageSizeSpeculative = pageSize <= 1;

    // A provider without a real page size reports one row or less; the stand-in is used instead.
    int rowsPerCall = pageSizeSpeculative ? UnknownRowsPerCall : pageSize;

    List<RelationTableInfo> result = new List<RelationTableInfo>();

    // Only selectable, parameterless objects outside the Native schema are listed, since the
    // others cannot be read with a plain select.
    foreach (
      ObjectDefinition definition
        in metadata.ObjectDefinitions.Where(
             c => c.CanSelect
                  && c.TableFunctionParameters == null
                  && !string.Equals(c.SchemaName, "Native", StringComparison.OrdinalIgnoreCase)))
    {
      IReadOnlyList<string> columns = definition.GetFields(state, executionOptions, null)
        .Select(c => c.Name)
        .ToList();

      // A composite key wins over the single key field; a table with neither gets an empty key
      // list, never null.
      IReadOnlyList<string> key =
        definition.CompositePrimaryKeyFields is { Length: > 0 } ? definition.CompositePrimaryKeyFields
        : string.IsNullOrEmpty(definition.PrimaryKeyField) ? Array.Empty<string>()
                                                           : new[] { definition.PrimaryKeyField };

      RelationTableInfo table =
        new RelationTableInfo(
          definition.SchemaName,
          definition.TableName,
          columns,
          key,
          definition.ForeignKeys ?? Array.Empty<ForeignKeyDefinition>(),
          rowsPerCall)
        {
          RowsPerCallIsEstimate = pageSizeSpeculative,
          EquivalentForReading  = definition.EquivalentForReading,
          HolderTableName       = definition.HolderObjectName
        };

      result.Add(table);
      // Keyed by full name case-insensitively, so a later table whose name differs only in case
      // replaces the earlier definition.
      definitions[table.FullName] = definition;
    }

    tables = result;
    return result;
  }

  public RelationCount CountRows(string partition, RelationTableInfo table)
  {
    // Without aggregate pushdown the count is reported as unknown instead of reading all rows.
    if (!SupportsAggregatePushdown(provider))
    {
      // Zero calls and a null count mean "unknown", not "empty table".
      return new RelationCount(null, 0, null);
    }

    ExecutionOptions options = OptionsFor(partition, CancellationToken.None);
    long httpBefore = HttpRequests(options);

    // The analysed container is addressed explicitly with the @ qualifier.
    ResultSet count = manager.PassthroughSqlActionTable(
      state, options, $"select count(*) from {QualifiedName(table)}", null, null, null);

    // The call count is the difference in HTTP requests around the query, so other requests made
    // through the same statistics in between are counted too.
    int calls = (int)(HttpRequests(options) - httpBefore);

    // An empty result set also gives a null count rather than zero.
    object value = count is { Data.Count: > 0 }
      ? count.Data[0][0]
      : null;

    return new RelationCount(
      value == null
        ? (long?)null
        : Convert.ToInt64(value, CultureInfo.InvariantCulture),
      calls,
      null);
  }

  public IEnumerable<RelationPage> ReadPages(
    string partition,
    RelationTableInfo table,
    IReadOnlyList<string> columnNames,
    CancellationToken cancellationToken)
  {
    ExecutionOptions options = OptionsFor(partition, cancellationToken);

    string select = $"select {string.Join(", ", columnNames.Select(QuotedIdentifier))}" +
                    $" from {QualifiedName(table)}";

    YieldedResultSet result =
      manager.PassthroughSqlActionTableYield(state, options, select, null, null, null);

    if (result == null)
    {
      yield break;
    }

    foreach (PartitionData partitionData in result.Data)
    {
      IAsyncEnumerator<ISparseArray> enumerator = partitionData.Data.GetAsyncEnumerator(cancellationToken);

      try
      {
        while (true)
        {
          List<object[]> rows = new List<object[]>(table.RowsPerCall);
          long httpBefore = HttpRequests(options);

          // MoveNextAsync is awaited synchronously because this is a synchronous iterator; each
          // page reads at most RowsPerCall rows.
          while (rows.Count < table.RowsPerCall && enumerator.MoveNextAsync().AsTask().GetAwaiter().GetResult())
          {
            ISparseArray row = enumerator.Current;
            object[] values = new object[columnNames.Count];

            for (int i = 0; i < values.Length; i++)
            {
              // Values are taken by position, so the provider's columns must come back in the same
              // order as columnNames.
              values[i] = row[i];
            }

            rows.Add(values);
          }

          // An empty read still reports requests made to discover the end, as a page with no rows,
          // so the request total across pages stays complete.
          if (rows.Count == 0)
          {
            long leftover = Math.Max(0, HttpRequests(options) - httpBefore);

            if (leftover > 0)
            {
              yield return new RelationPage(rows, (int)leftover);
            }

            break;
          }

          // The round-trip count belongs to this page; the next page builds its own request,
          // so reading it lazily would misattribute the call.
          yield return new RelationPage(rows, (int)Math.Max(0, HttpRequests(options) - httpBefore));

          // A short page means the source is exhausted; stopping here avoids one more request just
          // to find no rows.
          if (rows.Count < table.RowsPerCall)
          {
            break;
          }
        }
      }
      finally
      {
        // Disposing in finally releases the enumerator even when the caller stops enumerating
        // early.
        enumerator.DisposeAsync().AsTask().GetAwaiter().GetResult();
      }
    }
  }

  /// <summary>
  /// The request budget as the data container offers it, for the given partition or else for
  /// the provider's default partition for rate limits.
  /// </summary>
  public IReadOnlyList<RelationAllowance> GetAllowances(string partition)
  {
    GenericProvider rest = RestProvider;

    if (rest == null)
    {
      return Array.Empty<RelationAllowance>();
    }

    RateLimitInfo limit = null;

    // NoPartitionCode never matches a real partition, so it goes straight to the provider default
    // allowance.
    if (!string.Equals(partition, NoPartitionCode, StringComparison.Ordinal))
    {
      PartitionInfo info = rest.GetPartitionInfo(state, executionOptions, null, false);

      limit = info?.Partitions?.FirstOrDefault(
        c => string.Equals(c.Code, partition, StringComparison.OrdinalIgnoreCase))?.Statistics?.RateLimitInfo;
    }

    // A partition with no rate limit information falls back to the default partition's limits.
    return RelationAllowance.FromRateLimitInfo(limit ?? rest.DefaultPartitionForRateLimits?.Statistics?.RateLimitInfo);
  }

  /// <summary>
  /// The relation cache toggle as the data container exposes it, or <c>null</c> when it has no
  /// cache at all.
  /// </summary>
  public RelationCacheSettings GetCacheSettings()
  {
    ProviderAttributes attributes = provider.ProviderAttributes;

    // Both the switch and the maximum age must exist for a cache to be reported; the directory is
    // optional.
    if (!attributes.TryGetAttributeByCode(CacheUseAttribute, out IProviderAttribute useAttribute) ||
        !attributes.TryGetAttributeByCode(CacheMaxAgeAttribute, out IProviderAttribute maxAgeAttribute))
    {
      return null;
    }

    // The data container can expose the directory too; it is reported when present.
    attributes.TryGetAttributeByCode(CacheDirectoryAttribute, out IProviderAttribute directoryAttribute);

    return new RelationCacheSettings
           {
             Enabled       = useAttribute.GetValue(state, executionOptions, null) is true,
             MaxAgeSeconds = Convert.ToInt32(
               maxAgeAttribute.GetValue(state, executionOptions, null) ?? 0,
               CultureInfo.InvariantCulture),
             Directory = directoryAttribute?.GetValue(state, executionOptions, null) as string,
             Alias     = dataContainerAlias
           };
  }

  public void SetCacheSettings(bool enabled, int maxAgeSeconds)
  {
    ProviderAttributes attributes = provider.ProviderAttributes;

    if (attributes.TryGetAttributeByCode(CacheUseAttribute, out IProviderAttribute useAttribute))
    {
      useAttribute.SetValue(state, executionOptions, null, manager, enabled, ProviderAttributeNewValueOrigin.InternalCode);
    }

    // The maximum age is only written when switching the cache on; switching off leaves the stored
    // age unchanged.
    if (enabled && attributes.TryGetAttributeByCode(CacheMaxAgeAttribute, out IProviderAttribute maxAgeAttribute))
    {
      maxAgeAttribute.SetValue(state, executionOptions, null, manager, maxAgeSeconds, ProviderAttributeNewValueOrigin.InternalCode);
    }
  }

  public object[] FindRow(
    string partition,
    RelationTableInfo table,
    IReadOnlyList<string> keyColumnNames,
    IReadOnlyList<object> keyValues,
    IReadOnlyList<string> carriedColumnNames,
    out int callsMade)
  {
    callsMade = 0;

    List<string> criteria = new List<string>(keyColumnNames.Count);

    for (int i = 0; i < keyColumnNames.Count; i++)
    {
      // Any key value Literal cannot render ends the lookup with no request and callsMade left at
      // 0.
      string literal = Literal(keyValues[i]);

      // A key value a provider cannot filter on yields an all-absent fragment instead of a
      // call: the key is offered to the target object, which is what compatibility asks.
      if (literal == null)
      {
        // The returned array is all nulls, which differs from the null returned when the lookup
        // finds no row.
        return new object[carriedColumnNames.Count];
      }

      criteria.Add($"{QuotedIdentifier(keyColumnNames[i])} = {literal}");
    }

    // A fragment read with no carried columns still selects something, because a select with
    // no select list is not SQL. The first candidate key column stands in.
    IEnumerable<string> selected = carriedColumnNames.Count > 0
      ? carriedColumnNames
      : new[]
        {
          keyColumnNames[0]
        };

    ExecutionOptions options = OptionsFor(partition, CancellationToken.None);
    long httpBefore = HttpRequests(options);

    ResultSet result = manager.PassthroughSqlActionTable(
      state,
      options,
      $"select {string.Join(", ", selected.Select(QuotedIdentifier))} from {QualifiedName(table)}" +
      $" where {string.Join(" and ", criteria)}",
      null,
      null,
      null);

    callsMade = (int)Math.Max(0, HttpRequests(options) - httpBefore);

    // Only the first matching row is used; further matches are ignored.
    if (result == null || result.Data.Count == 0)
    {
      return null;
    }

    object[] carried = new object[carriedColumnNames.Count];

    for (int i = 0; i < carried.Length; i++)
    {
      carried[i] = result.Data[0][i];
    }

    return carried;
  }

  /// <summary>
  /// The Exact Online provider reaches its REST features through an inner provider; other providers
  /// count only if they are generic providers themselves.
  /// </summary>
  private GenericProvider RestProvider
    => provider?.GetType().Name == "ExactOnlineProvider"
      ? (GenericProvider)((dynamic)provider).RestProvider
      : provider as GenericProvider;

  /// <summary>
  /// Whether a provider can answer a whole-object <c>count(*)</c> without reading rows.
  /// </summary>
  internal static bool SupportsAggregatePushdown(IDataProvider candidate)
    => candidate is GenericProvider generic && generic.SupportsAggregatePushdown;

  private ExecutionOptions OptionsFor(string partition, CancellationToken cancellationToken)
  {
    // Each call works on a clone, so partition and cancellation settings never leak into the
    // session's own options.
    ExecutionOptions options = executionOptions.Clone(state, executionOptions, "GetOptionsForPartition");

    options.CancellationToken = cancellationToken;

    // A real partition is forced out of context so a partition the session has not selected can
    // still be queried.
    if (!string.Equals(partition, NoPartitionCode, StringComparison.Ordinal))
    {
      options.Partitions                     = new[] { partition };
      options.ForcePartitionsOutOfContext = true;
    }

    return options;
  }

  /// <summary>
  /// Providers without REST statistics always report 0, so every call count for them is 0.
  /// </summary>
  private long HttpRequests(ExecutionOptions options)
    => RestProvider?.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(state, options) ?? 0;

  /// <summary>
  /// The quoted table name, schema-qualified when a schema is known, addressed at the analysed
  /// data container when it has an alias.
  /// </summary>
  private string QualifiedName(RelationTableInfo table)
  {
    string name = table.SchemaName == null
      ? QuotedIdentifier(table.Name)
      : $"{QuotedIdentifier(table.SchemaName)}.{QuotedIdentifier(table.Name)}";

    // The @alias suffix aims the query at this container even if the session's default container
    // differs.
    return dataContainerAlias == null ? name : $"{name}@{dataContainerAlias}";
  }

  /// <summary>
  /// Double-quotes an identifier, doubling embedded quotes, so a user-provided name cannot
  /// connect two SQL statements through the session's shared, possibly lazily-enumerated,
  /// connection.
  /// </summary>
  private static string QuotedIdentifier(string name)
    => "\"" + name.Replace("\"", "\"\"") + "\"";

  /// <summary>
  /// A key value as a SQL literal, or <c>null</c> when the host cannot render the value safely.
  /// </summary>
  private static string Literal(object value)
  {
    switch (value)
    {
      case null:
        return null;
      case string text:
        return "'" + text.Replace("'", "''") + "'";
      case Guid guid:
        // The hyphenated form without braces.
        return "'" + guid.ToString("D", CultureInfo.InvariantCulture) + "'";
      case bool flag:
        // Booleans are rendered as 1 and 0, not as true and false.
        return flag ? "1" : "0";
      case byte or sbyte or short or ushort or int or uint or long or ulong:
        return Convert.ToString(value, CultureInfo.InvariantCulture);
      case decimal number:
        return number.ToString(CultureInfo.InvariantCulture);
      // Floating-point, date and other types are refused, because no literal form is defined for
      // them here.
      default:
        return null;
    }
  }
}
