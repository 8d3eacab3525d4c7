using System.Diagnostics.CodeAnalysis;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The hooks of a provider that the providers override for what their source can do, with the answer of a
/// generic provider: the reading of rows and aggregates, the SQL dialect, the registration of the session I/O and
/// the values of the session the source tells.
/// </summary>
public abstract partial class GenericProvider
{
  #region Reading rows and aggregates
  /// <summary>
  /// Yields the rows of <see cref="FetchYieldUnfiltered"/>; Incapable for a source that does not yield rows, so the
  /// caller tries another way. An override answers the objects it knows and leaves the others to this.
  /// </summary>
  protected virtual (ActionResultStatus status, YieldedResultSet result) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Reads the rows of <see cref="Fetch"/> at once without blocking the caller; the synchronous
  /// <see cref="FetchInternal"/> unless overridden.
  /// </summary>
  protected virtual Task<(ActionResultStatus actionResultStatus, ResultSet mandatoryResultSet, long rowCount)> FetchInternalAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    return Task.FromResult(FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount));
  }

  /// <summary>
  /// Calculates the aggregates of <see cref="FetchAggregates"/> at the source; Incapable for a source that cannot,
  /// so the engine calculates them from the rows.
  /// </summary>
  protected virtual (ActionResultStatus status, object[] values) FetchAggregatesInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, AggregateRequest[] aggregateRequests)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Calculates the aggregates per group of <see cref="FetchGroupedAggregates"/> at the source, a row per group with
  /// the grouping values followed by the aggregates; Incapable for a source that cannot.
  /// </summary>
  protected virtual (ActionResultStatus status, IReadOnlyList<object[]> rows) FetchGroupedAggregatesInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
  {
    return (ActionResultStatus.Incapable, null);
  }

  /// <summary>
  /// Code of the provider attribute with the maximum number of groups a grouping pushed down may answer.
  /// </summary>
  public const string GROUP_BY_PUSHDOWN_MAX_GROUPS = "group-by-pushdown-max-groups";

  /// <summary>
  /// Maximum number of groups a grouping pushed down may answer when <see cref="GROUP_BY_PUSHDOWN_MAX_GROUPS"/> is
  /// not set.
  /// </summary>
  public const long DEFAULT_MAXIMUM_GROUPS_PUSHED_DOWN = 1_000L;

  /// <summary>
  /// Whether the aggregates on the entity are not pushed down to the source: so when the provider does not support
  /// aggregate pushdown.
  /// </summary>
  protected virtual bool IsAggregatePushdownDisabled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields)
  {
    return !SupportsAggregatePushdown;
  }

  /// <summary>
  /// Whether a grouping on the entity is not pushed down to the source: so when its aggregates are not.
  /// </summary>
  protected virtual bool IsGroupByPushdownExcluded(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields)
  {
    return IsAggregatePushdownDisabled(owner, executionOptions, sqlExecutionStep, entityFields);
  }

  /// <summary>
  /// Maximum number of groups a grouping pushed down may answer, from the provider attribute
  /// <see cref="GROUP_BY_PUSHDOWN_MAX_GROUPS"/> when the provider has it set, else
  /// <see cref="DEFAULT_MAXIMUM_GROUPS_PUSHED_DOWN"/>; zero or less switches the grouping at the source off.
  /// </summary>
  protected virtual long GetMaximumGroupsPushedDown(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    if (ProviderAttributes != null
        && ProviderAttributes.TryGetAttributeByCode(GROUP_BY_PUSHDOWN_MAX_GROUPS, out IProviderAttribute attribute)
        && attribute.GetValue(owner, executionOptions, sqlExecutionStep) is { } value)
    {
      return DataUtility.ConvertToLong(owner, executionOptions, value) ?? DEFAULT_MAXIMUM_GROUPS_PUSHED_DOWN;
    }

    return DEFAULT_MAXIMUM_GROUPS_PUSHED_DOWN;
  }
  #endregion

  #region Metadata
  /// <summary>
  /// The columns of an object whose columns are determined when first used, each taking the next number of
  /// <paramref name="idCounter"/>. A generic provider knows only the columns the object definition holds: false
  /// when it holds none.
  /// </summary>
  protected virtual bool GetObjectDefinitionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, ref int idCounter, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result)
  {
    result = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

    return result != null && result.Count > 0;
  }

  /// <summary>
  /// Gives an object registered without columns its columns (<see cref="GetObjectDefinitionFields"/>) on its first use.
  /// </summary>
  private void EnsureObjectDefinitionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
  {
    if (objectDefinition == null || objectDefinition.HasFetchedDelayedFields)
    {
      return;
    }

    lock (objectDefinition)
    {
      if (!objectDefinition.HasFetchedDelayedFields)
      {
        int idCounter = 0;

        if (GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out DatabaseColumnDefinitionCollection fields)
            && !ReferenceEquals(fields, objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)))
        {
          objectDefinition.SetFields(owner, executionOptions, fields);
        }
      }
    }
  }

  /// <summary>
  /// The code, message and hint of the error that the table is unknown in the data container.
  /// </summary>
  protected (string errorId, string errorMessage, string errorHint) GetErrorForUnknownTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName, bool includeHints)
  {
    return GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetErrorMessageForUnknownTable(owner, executionOptions, sqlExecutionStep, Manager, fullyQualifiedName, includeHints);
  }

  /// <summary>
  /// The message of the error that the table is unknown in the data container, with hints.
  /// </summary>
  protected internal string GetErrorForUnknownTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName)
  {
    return GetErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullyQualifiedName, true).errorMessage;
  }

  /// <summary>
  /// The parameters of a routine of the source; those the routine holds, as a generic provider reads none.
  /// </summary>
  public virtual NativeRoutineParameters GetNativeRoutineParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, NativeRoutine routine)
  {
    if (routine == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgengpr403", "Missing routine.");
    }

    return routine.Parameters ?? new NativeRoutineParameters();
  }

  /// <summary>
  /// A statement that calls the routine, for the user to start from; the qualified name of the routine for a
  /// generic provider, which knows no call syntax of the source.
  /// </summary>
  public virtual string GetNativeRoutineSampleStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, NativeRoutine routine)
  {
    return routine?.QualifiedName;
  }
  #endregion

  #region SQL dialect
  private HashSet<string> reservedWords;

  private SqlVocabulary sqlVocabulary;

  /// <summary>
  /// The reserved words of the source, kept by <see cref="GetReservedWords"/>; none for a generic provider.
  /// </summary>
  protected virtual HashSet<string> GetReservedWordsInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return new HashSet<string>(StringComparer.OrdinalIgnoreCase);
  }

  /// <summary>
  /// The words, functions, data types and constants of the SQL of the source, kept until the cache is reset; null
  /// for a source without SQL of its own.
  /// </summary>
  public SqlVocabulary GetSqlVocabulary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return sqlVocabulary ??= GetSqlVocabularyInternal(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// The SQL vocabulary of <see cref="GetSqlVocabulary"/>; null for a generic provider, which has no SQL of its own.
  /// </summary>
  protected virtual SqlVocabulary GetSqlVocabularyInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return null;
  }

  /// <summary>
  /// Whether the word is reserved at the source (<see cref="GetReservedWords"/>), so an identifier of it must be
  /// escaped.
  /// </summary>
  public virtual bool IsReservedWord(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string word)
  {
    return word != null && GetReservedWords(owner, executionOptions, sqlExecutionStep)?.Contains(word) == true;
  }

  /// <summary>
  /// Whether the source supports the function of the SQL dialect, such as ANSI_SQL_LOWER, whose form
  /// <see cref="GetFormat"/> gives; none for a generic provider.
  /// </summary>
  public virtual bool Supports(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string function)
  {
    return false;
  }

  /// <summary>
  /// The form of a function of the SQL dialect at the source, filled with the arguments when given; null for a
  /// function the source does not support (<see cref="Supports"/>).
  /// </summary>
  public virtual string GetFormat(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string function, params object[] arguments)
  {
    return null;
  }

  /// <summary>
  /// Text placed before an identifier to escape it; the double quote of ANSI SQL.
  /// </summary>
  protected virtual string EscapePrefixText => "\"";

  /// <summary>
  /// Text placed after an identifier to escape it; the double quote of ANSI SQL.
  /// </summary>
  protected virtual string EscapePostfixText => "\"";

  /// <summary>
  /// The identifier as written in SQL of the source: standardized when allowed
  /// (<see cref="GetStandardizedIdentifier"/>) and escaped when it needs so (<see cref="IdentifierNeedsEscaping"/>).
  /// A name that may be qualified has each of its parts escaped.
  /// </summary>
  [return: NotNullIfNotNull(nameof(identifierName))]
  public virtual string GetEscapedIdentifier(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string identifierName, bool allowStandardize = true, bool identifierMightBeFqn = false)
  {
    if (identifierName == null)
    {
      return null;
    }

    if (identifierMightBeFqn && identifierName.Contains('.') && !identifierName.StartsWith(EscapePrefixText, StringComparison.Ordinal))
    {
      return string.Join(".", identifierName.Split('.').Select(part => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, part, allowStandardize, false)));
    }

    if (allowStandardize)
    {
      identifierName = GetStandardizedIdentifier(owner, executionOptions, identifierName, true);
    }

    if (IdentifierNeedsEscaping(owner, executionOptions, sqlExecutionStep, identifierName) || IsReservedWord(owner, executionOptions, sqlExecutionStep, identifierName))
    {
      // A postfix within the name is doubled, as ANSI SQL does with a quote within a quoted identifier.
      identifierName = EscapePrefixText + identifierName.Replace(EscapePostfixText, EscapePostfixText + EscapePostfixText) + EscapePostfixText;
    }

    return identifierName;
  }

  /// <summary>
  /// The name of the table as written in SQL of the source: its catalog and schema when the source qualifies names
  /// with them, each part escaped (<see cref="GetEscapedIdentifier"/>).
  /// </summary>
  public virtual string GetEscapedTableName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectSpecification objectSpecification, bool allowStandardize = true)
  {
    if (objectSpecification == null || string.IsNullOrEmpty(objectSpecification.ObjectName))
    {
      return null;
    }

    var parts = new List<string>(3);

    if (IsCatalogUsedInFullQualifiedName && !string.IsNullOrEmpty(objectSpecification.CatalogName))
    {
      parts.Add(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, objectSpecification.CatalogName, allowStandardize));
    }

    if (IsSchemaUsedInFullQualifiedName && !string.IsNullOrEmpty(objectSpecification.SchemaName))
    {
      parts.Add(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, objectSpecification.SchemaName, allowStandardize));
    }

    parts.Add(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, objectSpecification.ObjectName, allowStandardize));

    return string.Join(".", parts);
  }

  /// <summary>
  /// The casing the source recommends for identifiers, as it stores unquoted identifiers; unset (names as given)
  /// for a generic provider.
  /// </summary>
  public virtual DatabaseIdentifierNameCasing RecommendedIdentifierCasing => DatabaseIdentifierNameCasing.Unset;

  /// <summary>
  /// The identifier in the casing the source gives unquoted identifiers (<see cref="RecommendedIdentifierCasing"/>);
  /// unchanged when the casing is not to be applied.
  /// </summary>
  [return: NotNullIfNotNull(nameof(identifier))]
  public string GetStandardizedIdentifier(GlobalState owner, ExecutionOptions executionOptions, string identifier, bool applyRecommendedCasing = true)
  {
    if (!applyRecommendedCasing)
    {
      return identifier;
    }

    return (RecommendedIdentifierCasing ?? DatabaseIdentifierNameCasing.Unset).GetIdentifierWithCasing(owner, executionOptions, identifier);
  }

  /// <summary>
  /// Maximum length of an identifier as configured for the data container; null when not configured.
  /// </summary>
  public int? SqlIdentifierMaximumLength { get; set; }

  /// <summary>
  /// Maximum number of rows in one batch of a batched insert as configured for the data container; null when not
  /// configured, so <see cref="DefaultMaxNumberOfRowsInBatchedInsert"/> applies.
  /// </summary>
  public long? MaxNumberOfRowsInBatchedInsert { get; set; }

  /// <summary>
  /// Maximum number of rows in one batch of a batched delete as configured for the data container; null when not
  /// configured.
  /// </summary>
  public long? MaxNumberOfRowsInBatchedDelete { get; set; }

  /// <summary>
  /// Maximum number of rows in one batch of a batched insert that the source accepts; null for no maximum.
  /// </summary>
  public virtual long? DefaultMaxNumberOfRowsInBatchedInsert => null;
  #endregion

  #region Session I/O
  /// <summary>
  /// Begins the registration of an I/O of the provider in the session (<see cref="DataUtility.BeginSessionIO"/>);
  /// the scope registers its outcome with <see cref="SessionIOScope.Complete(GlobalState, ExecutionOptions, bool, string, string, long?, int)"/>.
  /// </summary>
  /// <param name="owner">Global state of the system.</param>
  /// <param name="executionOptions">Options to control the execution.</param>
  /// <param name="sqlExecutionStep">Step the I/O belongs to; null for none.</param>
  /// <param name="action">What the I/O does, such as READ or WRITE.</param>
  /// <param name="url">Where it goes, such as the statement or the file.</param>
  /// <param name="scopeResourceName">Resource of the data container read, such as a partition; null for none.</param>
  /// <param name="objectDefinition">Object read or written; null for none.</param>
  /// <param name="scopeOperationStatistics">Name under which the I/O is counted, such as the table; null for that of the object.</param>
  /// <param name="parameters">Parameters of the I/O; null for none.</param>
  /// <param name="executionStatistics">Statistics that count the rows of the I/O (<see cref="IncreaseLogicalSessionIORows"/>); null for none.</param>
  /// <param name="scopeFilter">Filter of the I/O that may be shown; null for none.</param>
  public SessionIOScope BeginSessionIO(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, string url, string scopeResourceName = null, ObjectDefinition objectDefinition = null, string scopeOperationStatistics = null, ParameterList parameters = null, ExecutionStatistics executionStatistics = null, string scopeFilter = null)
  {
    SessionIOScope scope = DataUtility.BeginSessionIO(owner, executionOptions, sqlExecutionStep, Manager?.SessionGalvoDor, this, null, Manager, action, DateTime.UtcNow, url, scopeOperationStatistics ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition, executionOptions.GetOrAddConcurrentActions().RecursionLevel, parameters?.ToString(), scopeResourceName, null, null, null, scopeFilter, null, GetSessionIOProtocol(owner, executionOptions, url));

    if (executionStatistics != null)
    {
      executionStatistics.LoggedSessionIO = scope.SessionIO;
    }

    return scope;
  }

  /// <summary>
  /// Registers an I/O of the provider that is done already, with its outcome, in the session
  /// (<see cref="DataUtility.RegisterSessionIO"/>).
  /// </summary>
  /// <param name="concurrentActions">Number of actions the session may run at the same time; the I/O is registered at the recursion level of the options.</param>
  public LoggedSessionIO RegisterSessionIO(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, DateTime executionDateUtc, double durationOnClockMs, double durationOnCpuMs, double durationOnIoMs, double durationOnSleepMs, bool successful, string url, string errorMessage, string errorMessageCode, string partition, long? bytesReceived, long? bytesSent, int roundTrips, long? rowCount, ObjectDefinition objectDefinition, int concurrentActions, string callSafeName, ParameterList parameters = null)
  {
    LoggedSessionIO sessionIO = DataUtility.RegisterSessionIO(owner, executionOptions, sqlExecutionStep, Manager?.SessionGalvoDor, this, Manager, action, executionDateUtc, durationOnClockMs, durationOnCpuMs, durationOnIoMs, durationOnSleepMs, successful, url, errorMessage, errorMessageCode, partition, bytesReceived, bytesSent, roundTrips, rowCount, objectDefinition, executionOptions.GetOrAddConcurrentActions(), null, null, null, callSafeName ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, parameters, null, false, false, false, null, null, null, null, GetSessionIOProtocol(owner, executionOptions, url));

    RegisterSessionIOStatistic(owner, executionOptions, sessionIO);

    return sessionIO;
  }

  /// <summary>
  /// Counts rows read from the source: in the I/O of the statistics, and in the API rows of the step (from the
  /// memory or disk cache when the statistics tell so).
  /// </summary>
  protected void IncreaseLogicalSessionIORows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, long count)
  {
    executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, count);

    if (sqlExecutionStep != null)
    {
      // Rows of one step may be read on several threads at the same time.
      lock (sqlExecutionStep)
      {
        if (executionStatistics?.FromMemoryCache == true)
        {
          sqlExecutionStep.ApiRowsFromMemoryCache += count;
        }
        else if (executionStatistics?.FromDiskCache == true)
        {
          sqlExecutionStep.ApiRowsFromDiskCache += count;
        }
        else
        {
          sqlExecutionStep.ApiRowsActual += count;
        }
      }
    }
  }
  #endregion

  #region Values of the session at the source
  private string databaseVersionNumber;

  private int sessionTimeUtcOffsetSeconds;

  protected UserInformation userInformation;

  /// <summary>
  /// Language of the user as the source tells it; null when not known.
  /// </summary>
  public virtual string UserLanguageCode { get; protected set; }

  /// <summary>
  /// Sets the language of the user as the source tells it, returned by <see cref="GetUserLanguageCode"/>.
  /// </summary>
  protected void SetUserLanguageCode(GlobalState owner, ExecutionOptions executionOptions, string value)
  {
    UserLanguageCode = value;
  }

  /// <summary>
  /// Sets the version number of the database as the source tells it, returned by <see cref="GetDatabaseVersionNumber"/>.
  /// </summary>
  protected internal void SetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, string value)
  {
    databaseVersionNumber = value;
  }

  /// <summary>
  /// Sets the offset from UTC of the time of the session at the source, returned by <see cref="GetSessionTimeUtcOffsetSeconds"/>.
  /// </summary>
  protected void SetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, int value)
  {
    sessionTimeUtcOffsetSeconds = value;
  }

  /// <summary>
  /// Sets the information on the user as the source tells it, returned by <see cref="UserInformation"/>.
  /// </summary>
  protected void SetUserInformation(GlobalState owner, ExecutionOptions executionOptions, UserInformation value)
  {
    userInformation = value;
  }

  /// <summary>
  /// Sets the partitions of the source as known at opening, returned by <see cref="GetPartitionsCached"/>; null to
  /// retrieve them again on the next use.
  /// </summary>
  protected void SetPartitionInfo(GlobalState owner, ExecutionOptions executionOptions, PartitionInfo partitionInfo)
  {
    partitionsCached = partitionInfo;
  }
  #endregion

  #region Rows read by name
  /// <summary>
  /// The rows read by column name as rows of the requested columns, those that do not satisfy the filters left
  /// out; each read row goes back to its pool.
  /// </summary>
  /// <param name="owner">Global state of the system.</param>
  /// <param name="executionOptions">Options to control the execution.</param>
  /// <param name="rows">Rows by column name.</param>
  /// <param name="retrievedFields">Columns of the rows read.</param>
  /// <param name="requestedFields">Columns of the rows returned, by name of the columns read.</param>
  /// <param name="filters">Filters per column name that the rows must all satisfy; null for none.</param>
  /// <param name="namedArrayPool">Pool of the rows read; null for none.</param>
  /// <param name="sparseArrayPool">Pool of the rows returned; null for none.</param>
  protected IEnumerable<ISparseArray> ClientSideFilterNamedArrayRows(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<NamedArray> rows, DatabaseColumnDefinitionCollection retrievedFields, DatabaseColumnDefinitionCollection requestedFields, Dictionary<string, List<SimpleFilter>> filters, NamedArrayPool namedArrayPool, SparseArrayPool sparseArrayPool)
  {
    Dictionary<int, List<int>> allToVisibleColumns = null;

    if (!ReferenceEquals(retrievedFields, requestedFields))
    {
      allToVisibleColumns = new Dictionary<int, List<int>>(retrievedFields.Count);

      for (int index = 0; index < retrievedFields.Count; index++)
      {
        allToVisibleColumns[index] = requestedFields.Where(f => SqlUtility.ColumnNameComparer.Equals(f.Name, retrievedFields[index].Name)).Select(f => f.Position).ToList();
      }
    }

    return ClientSideFilterNamedArrayRows(owner, executionOptions, rows, retrievedFields, requestedFields.Count, allToVisibleColumns, filters, namedArrayPool, sparseArrayPool);
  }

  /// <summary>
  /// The rows read by column name as rows of the requested number of columns, each column read at its positions
  /// of the mapping (at its own position without a mapping), those that do not satisfy the filters left out.
  /// </summary>
  protected IEnumerable<ISparseArray> ClientSideFilterNamedArrayRows(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<NamedArray> rows, IEnumerable<DatabaseColumn> retrievedFields, int requestedFieldCount, Dictionary<int, List<int>> allToVisibleColumns, Dictionary<string, List<SimpleFilter>> filters, NamedArrayPool namedArrayPool, SparseArrayPool sparseArrayPool)
  {
    var converter = new NamedArrayRowConverter(retrievedFields, requestedFieldCount, allToVisibleColumns, sparseArrayPool);

    QueryObject queryObject = null;
    Dictionary<string, int> positions = null;

    SimpleFilter[] simpleFilters = filters?.Values.Where(l => l != null).SelectMany(l => l).ToArray();

    if (simpleFilters is { Length: > 0 })
    {
      queryObject = new QueryObject(owner, executionOptions, simpleFilters);
      positions = new Dictionary<string, int>(SqlUtility.ColumnNameComparer);

      foreach (DatabaseColumn field in retrievedFields)
      {
        if (field?.Name != null && converter.GetVisibleIndexes(field.Name) is { Length: > 0 } visibleIndexes)
        {
          positions.TryAdd(field.Name, visibleIndexes[0]);
        }
      }
    }

    return Filter();

    IEnumerable<ISparseArray> Filter()
    {
      foreach (NamedArray namedRow in rows)
      {
        if (namedRow == null)
        {
          continue;
        }

        ISparseArray row = converter.Convert(owner, executionOptions, namedRow);

        namedArrayPool?.Return(owner, executionOptions, namedRow);

        if (queryObject != null && !SqlUtility.SatisfiesFilters(owner, executionOptions, row, positions, queryObject))
        {
          continue;
        }

        yield return row;
      }
    }
  }
  #endregion

  #region Web addresses
  /// <summary>
  /// Checks a web address before the provider calls it, with its credentials: it must be an absolute HTTP or HTTPS
  /// address of a host.
  /// </summary>
  /// <exception cref="ValidationException">When the address is not such an address.</exception>
  protected void ValidateUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
  {
    if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
        || (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp)
        || string.IsNullOrEmpty(uri.Host))
    {
      throw new ValidationException(owner, executionOptions, "itgengpr404",
        $"The web address '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of data container '{DataContainerAliasNotNull}' is not an absolute HTTP or HTTPS address.",
        "Correct the web address in the settings of the data container.");
    }
  }

  /// <summary>
  /// Whether an answer may be kept in a cache: a successful one, or one without a status.
  /// </summary>
  public virtual bool CanStoreAnswerInHttpCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics)
    => executionStatistics?.ResponseStatusCode is null or >= System.Net.HttpStatusCode.OK and < System.Net.HttpStatusCode.MultipleChoices;

  /// <summary>
  /// Whether an answer may be kept in the memory cache, see <see cref="CanStoreAnswerInHttpCache"/>.
  /// </summary>
  public virtual bool CanStoreAnswerInHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics)
    => CanStoreAnswerInHttpCache(owner, executionOptions, sqlExecutionStep, answer, executionStatistics);

  /// <summary>
  /// Whether an answer may be kept in the disk cache, see <see cref="CanStoreAnswerInHttpCache"/>.
  /// </summary>
  public virtual bool CanStoreAnswerInHttpDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics)
    => CanStoreAnswerInHttpCache(owner, executionOptions, sqlExecutionStep, answer, executionStatistics);
  #endregion

  /// <summary>
  /// The routines of the source (functions, procedures, packages) that a statement may call; none for a generic
  /// provider, which reads no routines of its source.
  /// </summary>
  public virtual NativeRoutines GetNativeRoutines(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    return new NativeRoutines();
  }
}
