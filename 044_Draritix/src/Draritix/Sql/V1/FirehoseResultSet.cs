using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;

using System.Diagnostics.CodeAnalysis;

namespace Draritix.Sql.V1;

/// <summary>
/// Firehose resultset.
/// </summary>
public partial class FirehoseResultSet
{
  private static int _objectCounter;

  /// <summary>
  /// Unique instance identity.
  /// </summary>
  public int ObjectId { get; private set; }
        
  public SqlExecutionPlanNode DescribePlan(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // With pass-through enabled, the plan shows the proxy target's node in place of this one,
    // matching UnpackProxyTarget at iteration time. Null plan sources are dropped before they are
    // described.
    return
      !LayerSkipControl.DisablePassThrough
      && ProxyTargetNonNull is { } proxyTarget
        ? proxyTarget.DescribePlan(owner, executionOptions)
        : new SqlExecutionPlanNode(
          owner,
          executionOptions,
          GetPlanDescription(owner, executionOptions),
          GetPlanParameters(owner, executionOptions),
          Alias,
          GetPlanSources(owner, executionOptions)
            .Where(x => x != null)
            .Select(
              x => x.DescribePlan(
                owner,
                executionOptions))
            .ToList())
          {
            Kind = GetPlanKind(owner, executionOptions),
            Algorithm = GetPlanAlgorithm(owner, executionOptions),
            EstimatedRows = GetPlanEstimatedRows(owner, executionOptions)
          };
  }

  /// <summary>
  /// Row count the optimiser estimates this read yields: the cardinality the
  /// backing object definition declares. Empty when the backing declares none.
  /// </summary>
  protected virtual long? GetPlanEstimatedRows(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return GetBackingEstimatedRows();
  }

  /// <summary>
  /// Engine-level pattern a read step carries: a scan of the container, a seek
  /// on a key, or a function or stored-procedure call. The types that execute
  /// such reads supply their own; an otherwise unclassified read resolves to
  /// the kind its backing implies.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  protected virtual SqlExecutionStepKind GetPlanKind(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // A given step description brings its own kind. A subclass that does not override this reports
    // Unknown. The plain type reports TableScan over a container tree and FunctionScan otherwise,
    // including reads of in-memory rows or of another resultset.
    return
      !string.IsNullOrEmpty(sourceFuncStepDescription)
        ? sourceFuncStepKind
        : GetType() != typeof(FirehoseResultSet)
          ? SqlExecutionStepKind.Unspecified
          : _dataContainerTree == null
            ? SqlExecutionStepKind.ResultSet
            : SqlExecutionStepKind.DataContainerRead;
  }

  /// <summary>
  /// Implementation and parameters this read names beyond its description, or
  /// nothing when it has none.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  protected virtual string? GetPlanAlgorithm(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return null;
  }

  /// <summary>
  /// Row count the backing object definition declares, or nothing when it declares none.
  /// </summary>
  internal long? GetBackingEstimatedRows()
  {
    // Only these two tree kinds carry an object definition here. Every other source, including
    // another resultset, yields no estimate.
    return
      _dataContainerTree is DataSourceTree dataSourceTree
        ? dataSourceTree.ObjectDefinition?.EstimatedNumberOfRows
        : _dataContainerTree is DataSourceOrFunctionWithRotatorTree dataSourceOrFunctionWithRotatorTree
          ? dataSourceOrFunctionWithRotatorTree.ObjectDefinition?.EstimatedNumberOfRows
          : null;
  }

  /// <summary>
  /// Read description shared by the read step and the plan node a resultset
  /// hands its sources.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  protected virtual string GetPlanDescription(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    var optimisationDescription =
      IsLowCostFetch
        ? "low-cost I/O"
        : "I/O";

    // A given step description wins. Otherwise the text names the container's alias and data
    // source name, or this resultset's own alias when there is no container.
    var result
      = !string.IsNullOrEmpty(sourceFuncStepDescription)
        ? sourceFuncStepDescription
        : _dataContainerTree != null
          ? $"Data container {optimisationDescription} on '{_dataContainerTree.Alias}' ({_dataContainerTree.DataSourceName})"
          : $"Data container {optimisationDescription} on '{Alias}'";

    return result;
  }

  /// <summary>
  /// Parameters this read was given, for the plan node it hands its sources,
  /// or nothing when it has none.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  protected virtual string? GetPlanParameters(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return null;
  }

  /// <summary>
  /// Sources a read names in the execution plan.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  internal IEnumerable<FirehoseResultSet> EnumeratePlanSources(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    return GetPlanSources(owner, executionOptions);
  }

  /// <summary>
  /// The source resultsets a read names in the execution plan: by default the
  /// single resultset it reads from.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  protected virtual IEnumerable<FirehoseResultSet> GetPlanSources(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // A resultset reading in-memory rows, a function or a container names no plan sources.
    if (sourceResultSet != null)
    {
      yield return sourceResultSet;
    }
  }

  /// <summary>
  /// Step this resultset reports its counters on while a result set iterates.
  /// </summary>
  protected SqlExecutionStep? CurrentStep { get; set; }

  ResultSetAuditInformation _auditInformation = new();

  IEnumerable<ISparseArray>? sourceData;

  private protected FirehoseResultSet? sourceResultSet;

  DataSourceFunc? sourceFunc;

  string? sourceFuncStepDescription;

  SqlExecutionStepKind sourceFuncStepKind;

  string? sourceFuncStepObjectName;

  /// <summary>
  /// Constructs a firehose resultset.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="manager">
  /// Driving infrastructure.
  /// </param>
  /// <param name="alias">
  /// Alias.
  /// </param>
  /// <param name="sourceFields">
  /// Fields coming from the source.
  /// </param>
  /// <param name="sourceData">
  /// Data coming from the source.
  /// </param>
  /// <param name="qualifyAllFields">
  /// Qualify all fields with the provided alias.
  /// </param>
  /// <param name="auditInformation">
  /// Audit information.
  /// </param>
  public FirehoseResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string alias,
    SqlColumnDefinitionCollection sourceFields,
    IEnumerable<ISparseArray> sourceData,
    bool qualifyAllFields,
    ResultSetAuditInformation auditInformation)
  {
    // Ids start at 1 and come from one counter shared across all instances and threads.
    // Interlocked.Increment wraps past int.MaxValue to int.MinValue.
    this.ObjectId
      = Interlocked.Increment(
        ref _objectCounter);

    _manager
      = manager;

    Fields
      = qualifyAllFields
        ? QualifyFields(
          owner,
          executionOptions,
          alias,
          sourceFields)
        : sourceFields;

    this.sourceData
      = sourceData;

    SetAlias(
      owner,
      executionOptions,
      alias);

    // Alias is read here as a value, so SetAlias must run before this call.
    SymbolTable =
      SymbolTableFactory.Create(
        this,
        owner,
        executionOptions,
        Alias,
        null,
        null,
        0);

    // A null auditInformation keeps the instance the field was initialised with, so
    // AuditInformation is never null.
    if (auditInformation != null)
    {
      AuditInformation
        = auditInformation;
    }
  }

  /// <summary>
  /// Constructs a firehose resultset.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="manager">
  /// Driving infrastructure.
  /// </param>
  /// <param name="alias">
  /// Alias. Null or empty is allowed in case of functions like getRestGet, but then it can't be queried qualified.
  /// </param>
  /// <param name="sourceFields">
  /// Fields coming from the source.
  /// </param>
  /// <param name="sourceFunc">
  /// Function providing a cursor providing the data.
  /// </param>
  /// <param name="sourceFuncStepDescription">
  /// Description of the function step in the execution plan tree.
  /// </param>
  /// <param name="qualifyAllFields">
  /// Qualify all fields with the provided alias.
  /// </param>
  /// <param name="auditInformation">
  /// Audit information.
  /// </param>
  /// <param name="funcAsTableFunction">
  /// Function resultset as a table function that can be joined.
  /// </param>
  public FirehoseResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string alias,
    SqlColumnDefinitionCollection sourceFields,
    DataSourceFunc sourceFunc,
    string? sourceFuncStepDescription,
    bool qualifyAllFields,
    ResultSetAuditInformation auditInformation,
    bool? funcAsTableFunction)
    : this(owner, executionOptions, manager, alias, sourceFields, sourceFunc, sourceFuncStepDescription, SqlExecutionStepKind.Unspecified, null, qualifyAllFields, auditInformation, funcAsTableFunction)
  {
  }

  /// <summary>
  /// Constructs a firehose resultset.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="manager">
  /// Driving infrastructure.
  /// </param>
  /// <param name="alias">
  /// Alias. Null or empty is allowed in case of functions like getRestGet, but then it can't be queried qualified.
  /// </param>
  /// <param name="sourceFields">
  /// Fields coming from the source.
  /// </param>
  /// <param name="sourceFunc">
  /// Function providing a cursor providing the data.
  /// </param>
  /// <param name="sourceFuncStepDescription">
  /// Description of the function step in the execution plan tree.
  /// </param>
  /// <param name="qualifyAllFields">
  /// Qualify all fields with the provided alias.
  /// </param>
  /// <param name="auditInformation">
  /// Audit information.
  /// </param>
  /// <param name="funcAsTableFunction">
  /// Function resultset as a table function that can be joined.
  /// </param>
  /// <param name="sourceFuncStepKind">
  /// Engine-level pattern the read step classifies under in the execution plan.
  /// </param>
  /// <param name="sourceFuncStepObjectName">
  /// The object the read accesses by name in the execution plan, or null when it names
  /// none.
  /// </param>
  public FirehoseResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string alias,
    SqlColumnDefinitionCollection sourceFields,
    DataSourceFunc sourceFunc,
    string? sourceFuncStepDescription,
    SqlExecutionStepKind sourceFuncStepKind,
    string? sourceFuncStepObjectName,
    bool qualifyAllFields,
    ResultSetAuditInformation auditInformation,
    bool? funcAsTableFunction)
  {
    this.ObjectId
      = Interlocked.Increment(
        ref _objectCounter);

    _manager
      = manager;

    Fields
      = qualifyAllFields
        ? QualifyFields(
          owner,
          executionOptions,
          alias,
          sourceFields)
        : sourceFields;

    this.sourceFunc
      = sourceFunc;

    this.sourceFuncStepDescription
      = sourceFuncStepDescription;

    this.sourceFuncStepKind
      = sourceFuncStepKind;

    this.sourceFuncStepObjectName
      = sourceFuncStepObjectName;

    SetAlias(
      owner,
      executionOptions,
      alias);

    SymbolTable =
      SymbolTableFactory.Create(
        this,
        owner,
        executionOptions,
        Alias,
        null,
        null,
        0);

    if (auditInformation != null)
    {
      AuditInformation
        = auditInformation;
    }

    _funcAsTableFunction
      = funcAsTableFunction;
  }

  /// <summary>
  /// Constructs a firehose resultset.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="manager">
  /// Driving infrastructure.
  /// </param>
  /// <param name="alias">
  /// Alias. Null or empty is allowed in case of functions like getRestGet, but then it can't be queried qualified.
  /// </param>
  /// <param name="fields">
  /// Fields (not qualified) of the source.
  /// </param>
  /// <param name="qualifyAllFields">
  /// Qualify all fields with the provided alias.
  /// </param>
  /// <param name="auditInformation">
  /// Audit information.
  /// </param>
  public FirehoseResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string alias,
    SqlColumnDefinitionCollection fields,
    bool qualifyAllFields,
    ResultSetAuditInformation auditInformation)
  {
    this.ObjectId
      = Interlocked.Increment(
        ref _objectCounter);

    _manager
      = manager;

    SetAlias(
      owner,
      executionOptions,
      alias);

    // Unlike the other constructors, unqualified fields are wrapped in a new collection rather
    // than held as given.
    Fields
      = qualifyAllFields
        ? QualifyFields(
          owner,
          executionOptions,
          alias,
          fields)
        : new SqlColumnDefinitionCollection(
          owner,
          executionOptions,
          fields);

    SymbolTable =
      SymbolTableFactory.Create(
        this,
        owner,
        executionOptions,
        Alias,
        null,
        null,
        0);

    if (auditInformation != null)
    {
      AuditInformation
        = auditInformation;
    }
  }
        
  internal FirehoseResultSet(
    GlobalState             owner,
    ExecutionOptions        executionOptions,
    IProviderManager        manager,
    string                  alias,
    SqlColumnDefinitionCollection fields,
    IDataSourceTree         dataSourceTree,
    bool                    qualifyAllFields,
    ResultSetAuditInformation auditInformation)
    : this(
      owner,
      executionOptions,
      manager,
      alias,
      fields,
      qualifyAllFields,
      auditInformation)
  {
    // Set only after the chained constructor has built the symbol table.
    _dataContainerTree
      = dataSourceTree;
  }

  /// <summary>
  /// Constructs a firehose resultset from a resultset.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="manager">
  /// Driving infrastructure.
  /// </param>
  /// <param name="alias">
  /// Alias. Null or empty is allowed in case of functions like getRestGet, but then it can't be queried qualified.
  /// </param>
  /// <param name="sourceFirehoseResultSet">
  /// Fields coming from the source.
  /// </param>
  /// <param name="qualifyAllFields">
  /// Qualify all fields with the provided alias.
  /// </param>
  public FirehoseResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string alias,
    FirehoseResultSet                        sourceFirehoseResultSet,
    bool qualifyAllFields)
    : this(
      owner,
      executionOptions,
      manager,
      alias,
      sourceFirehoseResultSet,
      qualifyAllFields,
      FilterSource.Where)
  {
  }

  /// <summary>
  /// Constructs a firehose resultset from a resultset.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="manager">
  /// Driving infrastructure.
  /// </param>
  /// <param name="alias">
  /// Alias. Null or empty is allowed in case of functions like getRestGet, but then it can't be queried qualified.
  /// </param>
  /// <param name="sourceFirehoseResultSet">
  /// Fields coming from the source.
  /// </param>
  /// <param name="qualifyAllFields">
  /// Qualify all fields with the provided alias.
  /// </param>
  /// <param name="filterSource">
  /// The source taken into account with the initial filters.
  /// </param>
  public FirehoseResultSet(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string alias,
    FirehoseResultSet                        sourceFirehoseResultSet,
    bool qualifyAllFields,
    FilterSource filterSource)
    : this(
      owner,
      executionOptions,
      manager,
      alias,
      sourceFirehoseResultSet.Fields,
      qualifyAllFields,
      sourceFirehoseResultSet?.AuditInformation)
  {
    sourceResultSet
      = sourceFirehoseResultSet;

    // IsFilterCommutative is virtual, and this call runs before any derived constructor body. The
    // source's minimum filter is then adopted by reference and offered back down the chain. There
    // the source finds the very same instance and only forwards it further.
    ExtendMinimumFilterQueryObject(
      owner,
      executionOptions,
      sourceFirehoseResultSet?.MinimumFilterQueryObject,
      filterSource);
  }

  /// <summary>
  /// Checks for the required license.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="expectedFeature">
  /// Expected feature.
  /// </param>
  /// <param name="application">
  /// Application.
  /// </param>
  /// <exception cref="DraritixLicenceException">
  /// In case of a lack of license.
  /// </exception>
  internal void CheckLicense(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string expectedFeature,
    string application)
  {
    var requirements = FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions);

    if (!requirements.IsLicensed(owner, executionOptions, Basics.Application.GetMyApp(owner, executionOptions, false, null), expectedFeature))
    {
      var ex
        = new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic398",
          StringifyFormat.FormatSafe(
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic398_user_message_par2"),
            application,
            expectedFeature),
          ((ITranslator)Helpers.Translations)
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_cloud_lic398_hint"),
          null,
          null,
          expectedFeature);

      throw ex;
    }
  }

  /// <summary>
  /// May be null. Iterator dereferences it for row-level security and falls back to defaults for
  /// sharing.
  /// </summary>
  readonly IProviderManager? _manager;

  /// <summary>
  /// Driving infrastructure.
  /// </summary>
  protected IProviderManager? Manager
    => _manager;

  IDataSourceTree? _dataContainerTree;

  internal IDataSourceTree? DataContainerTreeProp
  {
    get => _dataContainerTree;
    private set => _dataContainerTree = value;
  }

  /// <summary>
  /// Display name of the resultset.
  /// </summary>
  public virtual string DisplayName
    => DataContainerTreeProp != null
         ? DataContainerTreeProp.DataSourceName
         : sourceResultSet != null
           ? sourceResultSet.DisplayName
           : Alias;

  /// <summary>
  /// Data from the resultset.
  /// </summary>
  public IAsyncEnumerable<ISparseArray> GetDataEnumerator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IQueryStatePerExecution queryStatePerExecution,
    SqlExecutionStep parentStep,
    SparseArrayPool sparseArrayPool,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    var impl
      = UnpackProxyTarget(parentStep);

    // This overload passes no outer row and has no GetCheckedDataEnumerator wrapper. Only the
    // plain type's Iterator checks the row shape here.
    var childRows = impl.Iterator(
      owner,
      executionOptions,
      queryStatePerExecution,
      sparseArrayPool,
      parentStep,
      null,
      pSqlVariableRow,
      oldNewTriggerFields,
      oldTriggerRow,
      newTriggerRow,
      sourceTriggerFields,
      sourceTriggerRow);

    var rowTap
      = parentStep.EffectiveRowTap;

    // Iterator is an async iterator, so none of its body has run yet. impl.CurrentStep here is
    // whatever an earlier enumeration left there. When that is null, the column names go on
    // parentStep.
    if (rowTap is not null)
    {
      TraceResultSetProperties(
        owner,
        executionOptions,
        impl.CurrentStep ?? parentStep,
        Fields);
    }

    return
      rowTap is null
        ? childRows
        : impl.ApplyRowTapAsync(
          owner,
          executionOptions,
          rowTap,
          parentStep,
          childRows);
  }

  /// <summary>
  /// The read this resultset yields the rows of in place of its own iteration, or nothing
  /// when it produces its rows itself.
  /// </summary>
  internal virtual FirehoseResultSet? ProxyTargetNonNull
    => null;

  /// <summary>
  /// Whether the read this resultset passes through to is a proxy target.
  /// </summary>
  internal virtual bool IsProxyTarget
    => ProxyTargetNonNull?.IsProxyTarget == true;

  /// <summary>
  /// Whether this read qualifies its fields with its alias.
  /// </summary>
  internal virtual bool QualifiesFields
    => ProxyTargetNonNull?.QualifiesFields == true;

  /// <summary>
  /// Fewest rows the resultset gives, when known: the number of rows it holds in memory.
  /// </summary>
  internal long? MinCardinality => sourceData is ICollection<ISparseArray> rows ? rows.Count : null;

  /// <summary>
  /// Most rows the resultset gives, when known: the number of rows it holds in memory.
  /// </summary>
  internal long? MaxCardinality => MinCardinality;

  /// <summary>
  /// Whether the number of rows of the resultset is an estimate rather than a count, that is
  /// whether its rows are not held in memory.
  /// </summary>
  internal bool RowCountIsEstimated(GlobalState owner, ExecutionOptions executionOptions) => MaxCardinality == null;

  /// <summary>
  /// Whether the rows can be read again from the start: they are held in memory.
  /// </summary>
  internal bool CanScrollBackward => sourceData is ICollection<ISparseArray>;

  /// <summary>
  /// Details of how the resultset is read, shown in the execution plan.
  /// </summary>
  public string Details { get; set; }

  /// <summary>
  /// Whether the read this resultset passes through to targets access control.
  /// </summary>
  internal virtual bool TargetsAccessControl
    => ProxyTargetNonNull?.TargetsAccessControl == true;

  /// <summary>
  /// Whether the rows of the read this resultset passes through to are aligned with its fields.
  /// </summary>
  internal virtual bool IsAligned
    => ProxyTargetNonNull?.IsAligned == true;

  private protected FirehoseResultSet? OnlyMergeablePredecessorNonTrivialNonWhere
  {
    get
    {
      var predecessor = sourceResultSet;
      // Qualifies only when this resultset does nothing but read another resultset with the same
      // field count. Any own source, container tree or step description rules it out.
      if (predecessor is null
          || sourceData is not null
          || sourceFunc is not null
          || DataContainerTreeProp is not null
          || !string.IsNullOrEmpty(sourceFuncStepDescription)
          || predecessor.FieldCount != FieldCount)
      {
        return null;
      }

      return predecessor;
    }
  }

  /// <summary>
  /// Follows the chain of proxy targets to the result set that produces the rows.
  /// </summary>
  /// <param name="countOn">
  /// Execution step that counts the pass through the layers, or null when passing a layer is not reported.
  /// </param>
  /// <returns>
  /// The result set the iterator is taken from.
  /// </returns>
  internal FirehoseResultSet UnpackProxyTarget(
    SqlExecutionStep? countOn = null)
  {
    var current = this;

    // With pass-through disabled, no layer is skipped or counted.
    if (LayerSkipControl.DisablePassThrough)
    {
      return current;
    }

    // Each layer passed is counted on countOn. The chain has to end in a resultset without a proxy
    // target, since nothing else bounds the loop.
    while (current.ProxyTargetNonNull is { } more)
    {
      LayerSkipControl.CountLayerPassedThrough(countOn);

      current = more;
    }

    return current;
  }

  /// <summary>
  /// Whether the text values of the rows this resultset hands out are cleaned and counted.
  /// </summary>
  internal bool CleanTextAtDestination { get; set; }

  /// <summary>
  /// Cleans the text values of the row as SQL values. Returns false when the row was
  /// already marked clean and has been skipped.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="value">
  /// Value.
  /// </param>
  internal static bool FreshTextCleanOf(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ISparseArray? value)
  {
    if (value is SparseArray valueArray)
    {
      var cleanOnce = !LayerSkipControl.DisableCleanOnce;

      // A row already marked clean is skipped and reported as not cleaned.
      if (cleanOnce && ((ISparseArray)valueArray).IsTextClean)
      {
        return false;
      }

      var changed = valueArray.CleanTextValues(owner, executionOptions);

      // A row is marked clean only when cleaning changed nothing. A row whose text did change is
      // cleaned again on its next pass, and marked then if that pass changes nothing.
      if (cleanOnce && !changed)
      {
        ((ISparseArray)valueArray).MarkTextClean(true);
      }

      return true;
    }

    // Other row types are cleaned on every pass and always count as cleaned. value must not be
    // null here, since the helper reads its Count.
    FreshTextCleanChecked(
      owner,
      executionOptions,
      value);

    return true;
  }

  static bool FreshTextCleanChecked(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ISparseArray? value)
  {
    var result = false;

    for (var valueOffset = 0; valueOffset < value!.Length; valueOffset++)
    {
      if (value[valueOffset] is string sqlStringValue)
      {
        var cleanedValue
          = sqlStringValue.CleanStringAsSqlValue(owner, executionOptions);

        // Written back only when cleaning returned another string instance. An equal but new
        // instance is still written back and counted.
        if (!ReferenceEquals(cleanedValue, sqlStringValue))
        {
          value[valueOffset] = cleanedValue;

          result = true;
        }
      }
    }

    return result;
  }

  /// <summary>
  /// Records the column names of the fields on the step when not yet recorded.
  /// </summary>
  internal static void TraceResultSetProperties(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep step,
    IColumnDefinitionCollection fields)
  {
    try
    {
      // The first caller wins: a step that already has column names keeps them. No fields leaves
      // them unset.
      if (step.ColumnNames != null
          || fields == null
          || fields.Count == 0)
      {
        return;
      }

      var columnNames = new string[fields.Count];

      for (var fieldOffset = 0; fieldOffset < fields.Count; fieldOffset++)
      {
        var field = fields[fieldOffset];

        // The qualified name is used only when the field has a source alias.
        columnNames[fieldOffset] = string.IsNullOrEmpty(field.SourceAlias) ? field.Name : field.NameWithSourceAlias;
      }

      step.ColumnNames = columnNames;
    }
    catch (Exception exception)
    {
      // Naming columns is for tracing, so a failure is logged at debug level and does not stop the
      // query.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Naming the columns of a watched step failed with: {exception}",
        "itgensql001",
        LoggingLevel.Debug,
        null,
        null,
        null,
        null,
        LoggingTags.ExceptionHandlingTags);
    }
  }

  async IAsyncEnumerable<ISparseArray> ApplyRowTapAsync(
    GlobalState owner,
    ExecutionOptions executionOptions,
    DrabeDexExecutionRowTap rowTap,
    SqlExecutionStep parentStep,
    IAsyncEnumerable<ISparseArray> rows)
  {
    var ownExclusiveMeasurement
      = SqlExecutionExclusiveMeasurementRowTap.MeasuresExclusive(rowTap);

    var ownExclusiveMeasurementStart
      = SqlExecutionPullMeasurement.Start(
        owner,
        executionOptions,
        ownExclusiveMeasurement);

    await foreach (var row
                   in rows
                     .WithCancellation(executionOptions.CancellationToken)
                     .ConfigureAwait(false))
    {
      var verdict
        = await rowTap.OnRowOutAsync(
          owner,
          executionOptions,
          CurrentStep ?? parentStep,
          row,
          executionOptions.CancellationToken).ConfigureAwait(false);

      // The measurement stops before the row is handed on, so time the consumer spends between
      // pulls is not charged to this step. It restarts only once the consumer asks for the next
      // row.
      Stop(
        owner,
        executionOptions,
        ownExclusiveMeasurementStart);

      yield return row;

      // The tap sees the row before the consumer does. A Stop verdict still hands this row out,
      // then ends the stream after it.
      if (verdict == SqlExecutionRowTapVerdict.Stop)
      {
        // Leaves without the trailing Stop. The measurement was already stopped before the yield,
        // and no new one was started.
        yield break;
      }

      ownExclusiveMeasurementStart
        = SqlExecutionPullMeasurement.Start(
          owner,
          executionOptions,
          ownExclusiveMeasurement);
    }

    Stop(
      owner,
      executionOptions,
      ownExclusiveMeasurementStart);
  }

  void Stop(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionPullMeasurement ownExclusiveMeasurementStart)
  {
    ownExclusiveMeasurementStart.Register(
      owner,
      executionOptions,
      CurrentStep);
  }

  internal IAsyncEnumerable<ISparseArray> GetDataEnumerator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IQueryStatePerExecution queryStatePerExecution,
    SqlExecutionStep parentStep,
    SparseArrayPool sparseArrayPool,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    var impl
      = UnpackProxyTarget(parentStep);

    return
      impl.IsFreshRowsProducer(parentStep)
        ? impl.Iterator(
          owner,
          executionOptions,
          queryStatePerExecution,
          sparseArrayPool,
          parentStep,
          outerRow,
          pSqlVariableRow,
          oldNewTriggerFields,
          oldTriggerRow,
          newTriggerRow,
          sourceTriggerFields,
          sourceTriggerRow)
        : impl.GetCheckedDataEnumerator(
          owner,
          executionOptions,
          queryStatePerExecution,
          parentStep,
          sparseArrayPool,
          outerRow,
          pSqlVariableRow,
          oldNewTriggerFields,
          oldTriggerRow,
          newTriggerRow,
          sourceTriggerFields,
          sourceTriggerRow);
  }

  /// <summary>
  /// Whether the rows can be taken from the iterator directly: a plain firehose
  /// resultset drawn for a step without a row tap.
  /// </summary>
  /// <param name="parentStep">
  /// The step the rows are drawn for.
  /// </param>
  bool IsFreshRowsProducer(
    SqlExecutionStep parentStep)
  {
    // Only the plain type skips the wrapper, because its Iterator already checks the row shape
    // itself. Subclasses, and any step with a row tap, go through GetCheckedDataEnumerator for the
    // shape check and the tap.
    return
      GetType() == typeof(FirehoseResultSet)
      && parentStep.EffectiveRowTap is null;
  }

  [DoesNotReturn]
  void ThrowDataIteration(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep parentStep,
    ISparseArray? row,
    int fieldCount,
    long rowOffset)
  {
    // Always throws. The exception built below is caught by its own handler, enriched with context
    // and rethrown.
    try
    {
      if (row == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql159",
          $"Row is null");
      }

      throw new DraritixSqlException(
        owner,
        executionOptions,
        "itgensql160",
        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql160_msg_par3"), row.Length, fieldCount, rowOffset),
        null,
        null,
        (row.ToString() ?? string.Empty).CutOutWithEllipsis(256));
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-sql-firehose-result-set-data-parent-step",
        parentStep.ToString());

      exception.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-sql-firehose-result-set-data-fields",
        Fields.ToString());

      exception.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-sql-firehose-result-set-data-object-id",
        ObjectId);

      var valueAsString
        = null as string;

      if (row != null)
      {
        try
        {
          valueAsString = row
            .MapToString(
              owner,
              executionOptions,
              Fields,
              true,
              true,
              30);
        }
        catch (Exception exceptionAsString)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Could not retrieve fields on exception. Exception retrieving fields: " + exceptionAsString,
            "itgenfrt015",
            LoggingLevel.Warning);
        }

        // The row key is added even when rendering failed, then with a null value.
        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-sql-firehose-result-set-data-row",
          valueAsString);
      }

      throw;
    }
  }

  async IAsyncEnumerable<ISparseArray> GetCheckedDataEnumerator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IQueryStatePerExecution queryStatePerExecution,
    SqlExecutionStep parentStep,
    SparseArrayPool sparseArrayPool,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    // Runs on the first pull, not when the enumerator is requested.
    LicenseGuard.IsLicensed(owner, executionOptions, "itgenfrt026");

    var fieldCount
      = FieldCount;

    var rowOffset
      = 0L;
        
    var rowTap = parentStep.EffectiveRowTap;
    var rowTapMeasuresExclusive = SqlExecutionExclusiveMeasurementRowTap.MeasuresExclusive(rowTap);
    // The exclusive measurement runs only when a row tap is present.
    var exclusiveMeasurementStart = rowTap is not null
                                      ? SqlExecutionPullMeasurement.Start(owner, executionOptions, rowTapMeasuresExclusive)
                                      : default;

    await foreach (var value
                   in Iterator(
                       owner,
                       executionOptions,
                       queryStatePerExecution,
                       sparseArrayPool,
                       parentStep,
                       outerRow,
                       pSqlVariableRow,
                       oldNewTriggerFields,
                       oldTriggerRow,
                       newTriggerRow,
                       sourceTriggerFields,
                       sourceTriggerRow)
                       .WithCancellation(executionOptions.CancellationToken)
                       .ConfigureAwait(false))
    {
      // rowOffset counts only the rows before this one, so the offset reported is 0-based.
      if (value is null || value.Length != fieldCount)
      {
        ThrowDataIteration(
          owner,
          executionOptions,
          parentStep,
          value,
          fieldCount,
          rowOffset);
      }

      rowOffset++;

      if (rowTap is not null)
      {
        var verdict
          = await rowTap.OnRowOutAsync(
              owner,
              executionOptions,
              CurrentStep ?? parentStep,
              value,
              executionOptions.CancellationToken)
            .ConfigureAwait(false);

        Stop(
          owner,
          executionOptions,
          exclusiveMeasurementStart);

        yield return value;

        if (verdict == SqlExecutionRowTapVerdict.Stop)
        {
          // As above: the row is already out and the measurement already stopped, so leaving here
          // skips the final Stop without losing time.
          yield break;
        }

        exclusiveMeasurementStart = SqlExecutionPullMeasurement.Start(
          owner,
          executionOptions,
          rowTapMeasuresExclusive);
      }
      else
      {
        yield return value;
      }
    }

    if (rowTap is not null)
    {
      Stop(
        owner,
        executionOptions,
        exclusiveMeasurementStart);
    }
  }

  /// <summary>
  /// Returns whether the resultset is a table function that can be joined.
  /// </summary>
  bool? _funcAsTableFunction;

  /// <summary>
  /// Returns whether the resultset is a table function that can be joined.
  /// </summary>
  public bool IsTableFunction
    => _funcAsTableFunction.HasValue
         ? _funcAsTableFunction.Value
         : DataContainerTreeProp is not null
           ? (DataContainerTreeProp.IsTableFunction
              && !DataContainerTreeProp.ResultCache)
           : sourceResultSet != null && sourceResultSet.IsTableFunction;

  public ResultSetAuditInformation AuditInformation
  {
    get => _auditInformation;
    private set => _auditInformation = value;
  }

  /// <summary>
  /// Returns whether the fetch of the data in the resultset is generally low cost.
  /// </summary>
  public virtual bool IsLowCostFetch
  {
    get
    {
      // With the licence check off, every fetch counts as costly.
      if (!LicenseGuard.CheckEnabled())
      {
        return false;
      }

      var testResultSetUsed
        = sourceResultSet;

      // Only the source decides: its container tree when it has one, else its own answer,
      // recursively. This resultset's own container tree is not consulted, so a resultset without
      // a source reports false.
      if (testResultSetUsed != null)
      {
        var dataSource = testResultSetUsed.DataContainerTreeProp;

        return
          dataSource != null
            ? dataSource.IsLowCostFetch
            : testResultSetUsed.IsLowCostFetch;
      }

      return false;
    }
  }

  /// <summary>
  /// Fields in the resultset.
  /// </summary>
  public SqlColumnDefinitionCollection Fields { get; protected set; }
        
  /// <summary>
  /// Returns the meta for the n-th field in the resultset. Zero-based.
  /// </summary>
  public DatabaseColumn GetFieldByIndex(GlobalState owner, ExecutionOptions executionOptions, int index)
  {
    return Fields[index];
  }

  /// <summary>
  /// Returns the number of fields in the resultset.
  /// </summary>
  public int FieldCount => Fields.Count;

  private string? _alias;

  /// <summary>
  /// Returns the alias of the resultset.
  /// </summary>
  public string? Alias
  {
    get => _alias;
  }

  private void SetAlias(GlobalState owner, ExecutionOptions executionOptions, string? value)
  {
    _alias = value;
  }

  /// <summary>
  /// Returns a column meta for the qualified column name.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="columnName">
  /// Column Name.
  /// </param>
  /// <param name="alias">
  /// Alias (may be empty).
  /// </param>
  public virtual DatabaseColumn GetColumnMetadata(GlobalState owner, ExecutionOptions executionOptions, string? alias, string columnName)
  {
    try
    {
      if (SymbolTable.TryGetSymbol(owner, executionOptions, alias, columnName, out var column))
      {
        return column!.Field;
      }

      // The error code depends on whether this resultset has an alias, not on the alias asked for.
      if (string.IsNullOrEmpty(Alias))
      {
        throw new
          ValidationException(
            owner,
            executionOptions,
            "itgenfrt001",
            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt001_user_message_par1"), columnName),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt001_hint"),
            null,
            columnName);
      }
      else
      {
        throw new
          ValidationException(
            owner,
            executionOptions,
            "itgenfrt004",
            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt004_user_message_par2"), Alias, columnName),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt004_hint"),
            null,
            columnName);
      }
    }
    catch (Exception exception)
    {
      // Also catches the two validation exceptions thrown above, so they carry the column name
      // too.
      exception.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-sql-firehose-result-set-map-to-meta-column",
        columnName);

      throw;
    }
  }

  /// <summary>
  /// Returns the meta for the qualified column name when it resolves against this
  /// resultset's scope, else nothing.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="columnName">
  /// Column Name.
  /// </param>
  /// <param name="alias">
  /// Alias (may be empty).
  /// </param>
  public virtual DatabaseColumn? TryGetColumnMetadata(GlobalState owner, ExecutionOptions executionOptions, string? alias, string columnName)
  {
    try
    {
      return
        SymbolTable.TryGetSymbol(owner, executionOptions, alias, columnName, out var column)
          ? column!.Field
          : null;
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-sql-firehose-result-set-map-to-meta-column",
        columnName);

      throw;
    }
  }

  /// <summary>
  /// Returns the 0-based array offset associated with the columnName.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="alias">
  /// Alias for the resultset.
  /// </param>
  /// <param name="columnName">
  /// Column name.
  /// </param>
  /// <param name="throwException">
  /// Indication whether an error should raise an exception.
  /// </param>
  public virtual int IndexOf(GlobalState owner, ExecutionOptions executionOptions, string? alias, string columnName, bool throwException)
  {
    try
    {
      if (SymbolTable.TryGetSymbol(owner, executionOptions, alias, columnName, out var column))
      {
        return column.Position;
      }

      if (throwException)
      {
        var columnNameHint = GetHintsForColumn(owner, executionOptions, alias, columnName);

        var possibleAlternatives
          = string.IsNullOrEmpty(columnNameHint)
            ? "Please choose an existing column."
            : $"Possible alternatives: {columnNameHint}.";

        if (string.IsNullOrEmpty(Alias))
        {
          throw new
            ValidationException(
              owner,
              executionOptions,
              "itgenfrt003",
              StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt003_user_message_par1"), columnName),
              possibleAlternatives,
              null,
              columnName);
        }
        else
        {
          throw new
            ValidationException(
              owner,
              executionOptions,
              "itgenfrt005",
              StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt005_user_message_par2"), Alias, columnName),
              possibleAlternatives,
              null,
              columnName);
        }
      }
      else
      {
        // With throwException false, a miss returns -1 and no hints are computed.
        return -1;
      }
    }
    catch (KeyNotFoundException exception)
    {
      // A KeyNotFoundException from the lookup becomes itgenfrt002. Sibling catch clauses do not
      // catch each other, so this exception does not get the column-name key added below.
      throw new
        ValidationException(
          owner,
          executionOptions,
          "itgenfrt002",
          StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt002_user_message_par1"), columnName),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_frt002_hint"),
          null,
          columnName,
          exception);
    }
    catch (Exception exception)
    {
      exception.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-sql-firehose-result-set-map-to-id-column",
        columnName);

      throw;
    }
  }

  /// <summary>
  /// Determines the hints based on the provided alias and column.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="alias">
  /// Alias.
  /// </param>
  /// <param name="columnName">
  /// Column name.
  /// </param>
  public string GetHintsForColumn(GlobalState owner, ExecutionOptions executionOptions, string? alias, string columnName)
  {
    return SymbolTable.GetSymbolNameAlternatives(owner, executionOptions, alias, columnName)!;
  }

  /// <summary>
  /// Next result when multiple results are coming from a source. Default behaviour is a single resultset.
  /// </summary>
  /// <returns>
  /// Null for those cases where no next result set is present, else the next result set.
  /// </returns>
  internal Func<FirehoseResultSet?>? NextResultProp { private get; set; }

  public QueryObject? MinimumFilterQueryObject
  {
    get;
    private set;
  }

  /// <summary>
  /// Sets the minimum filter query object.
  /// </summary>
  /// <param name="store">
  /// Query object.
  /// </param>
  internal void SetMinimumFilterQueryObjectProp(QueryObject? store)
  {
    // Replaces rather than merges, and offers nothing to the source.
    MinimumFilterQueryObject = store;
  }

  /// <summary>
  /// Whether the rows come from a source that can be filtered: no function, no
  /// streamed rows, no child-exists condition, no next result and a plain data container.
  /// </summary>
  internal bool IsForeignFilteringSourceProp
  {
    get
    {
      if (sourceFunc is not null)
      {
        return false;
      }

      // In-memory rows allow filtering only when materialised as an ICollection. A lazily produced
      // sequence does not.
      if (sourceData is not null && sourceData is not ICollection<ISparseArray>)
      {
        return false;
      }

      if (ExistencePredicateProp is not null || NextResultProp is not null)
      {
        return false;
      }

      // No tree at all allows filtering. Any tree kind not listed rules it out.
      return DataContainerTreeProp is null
             || DataContainerTreeProp is DataSourceTree
             || DataContainerTreeProp is DualDataSourceTree
             || DataContainerTreeProp is DataSourceWithRotatorTree
             || DataContainerTreeProp is DataSourceOrFunctionWithRotatorTree;
    }
  }

  /// <summary>
  /// Null means no cap. Only ExtendMaximumNumberOfRows sets it, and it never raises an existing
  /// cap.
  /// </summary>
  public long? MaximumNumberOfRows { get; private set; }

  /// <summary>
  /// Whether this read hands a row cap below to its source: one row in, one row out.
  /// </summary>
  protected virtual bool IsRowCountPreserving
    => false;

  /// <summary>
  /// Whether this read offers its minimum-filter query object below to its source.
  /// </summary>
  protected virtual bool IsFilterCommutative
    => true;

  /// <summary>
  /// Extend maximum number of rows.
  /// </summary>
  public virtual void ExtendMaximumNumberOfRows(GlobalState owner, ExecutionOptions executionOptions, long? maximumNumberOfRows)
  {
    if (maximumNumberOfRows is null)
    {
      return;
    }

    // Keeps the smallest cap: 100 then 50 leaves 50, and a later 200 leaves it at 50.
    if (MaximumNumberOfRows is null
        || maximumNumberOfRows.Value < MaximumNumberOfRows.Value)
    {
      MaximumNumberOfRows = maximumNumberOfRows;
    }

    if (sourceResultSet is null)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Row cap of {maximumNumberOfRows.Value:N0} rows stops at '{GetType().Name}' with alias '{Alias}': it reads no other result set.",
        "itgenfrt019",
        LoggingLevel.Debug,
        null,
        null,
        null,
        maximumNumberOfRows.Value);

      return;
    }

    // The base type answers false, so a plain resultset never passes a cap on. Only overrides that
    // answer one row per row read do.
    if (!IsRowCountPreserving)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Row cap of {maximumNumberOfRows.Value:N0} rows is not offered below '{GetType().Name}' with alias '{Alias}': it does not answer one row per row read.",
        "itgenfrt017",
        LoggingLevel.Debug,
        null,
        null,
        null,
        maximumNumberOfRows.Value);

      return;
    }

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Offer row cap of {maximumNumberOfRows.Value:N0} rows below '{GetType().Name}' with alias '{Alias}'.",
      "itgenfrt018",
      LoggingLevel.Debug,
      null,
      null,
      null,
      maximumNumberOfRows.Value);

    // The cap offered below is the one just given, not the kept minimum. The source keeps its own
    // smallest, so offering 200 after 50 leaves it at 50.
    sourceResultSet
      .ExtendMaximumNumberOfRows(
        owner,
        executionOptions,
        maximumNumberOfRows);
  }

  /// <summary>
  /// Extend minimum filter.
  /// </summary>
  public virtual void ExtendMinimumFilterQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject? queryObject, FilterSource filterSource)
  {
    if (queryObject is null)
    {
      return;
    }

    // Stops before storing: a non-commutative read neither keeps nor forwards the filter.
    if (!IsFilterCommutative)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Minimum filter query object '{queryObject}' stops at '{GetType().Name}' with alias '{Alias}': which rows it answers depends on which rows reach it.",
        "itgenfrt025",
        LoggingLevel.Debug);

      return;
    }

    if (MinimumFilterQueryObject is null)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Set minimum filter query object for firehose result set with alias '{Alias}' to '{queryObject}'.",
        "itgenfrt011",
        LoggingLevel.Debug);

      // Taken by reference, not merged. This resultset and whoever handed it the object now hold
      // one instance, so a later AddFilterGroup through either is seen by both.
      MinimumFilterQueryObject = queryObject;
    }
    else if (ReferenceEquals(MinimumFilterQueryObject, queryObject))
    {
      // The same instance is already held. Nothing changes, but the object is still forwarded
      // below.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The firehose result set with alias '{Alias}' already holds the minimum filter query object being extended.",
        "itgenfrt022",
        LoggingLevel.Debug);
    }
    else if (queryObject.FilterGroups is not null)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Extend minimum filter query object for firehose result set with alias '{Alias}' with '{queryObject}'.",
        "itgenfrt012",
        LoggingLevel.Debug);

      var filterGroups
        = queryObject.FilterGroups.ToArray();

      // With AND-joined groups, each group is handled on its own and skipped when that very
      // instance is already present. Otherwise the part GetFilterGroupWithoutConditionsHeld
      // returns is added; null from it adds nothing.
      if (FilterGroup.AreJoinedByAnd(filterGroups))
      {
        foreach (var item in filterGroups)
        {
          if (!Contains(
            MinimumFilterQueryObject,
            item))
          {
            var knownConditionsHeld = MinimumFilterQueryObject.GetFilterGroupWithoutConditionsHeld(owner, executionOptions, item);
            if (knownConditionsHeld is not null)
            {
              MinimumFilterQueryObject.AddFilterGroup(knownConditionsHeld);
            }
          }
        }
      }
      else if (!filterGroups.All(IsInMinimumFilter))
      {
        // Otherwise the groups go in together as one AND group, and only when at least one of them
        // is not already present by reference.
        var extraFilterGroup
          = new FilterGroup(
            owner,
            executionOptions,
            LogicalOperator.And,
            filterGroups);

        var knownConditionsHeld = MinimumFilterQueryObject.GetFilterGroupWithoutConditionsHeld(owner, executionOptions, extraFilterGroup);
        if (knownConditionsHeld is not null)
        {
          MinimumFilterQueryObject.AddFilterGroup(extraFilterGroup, LogicalOperator.And);
        }
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The new minimum filter query object for firehose result set with alias '{Alias}' is '{MinimumFilterQueryObject}'.",
        "itgenfrt013",
        LoggingLevel.Debug);
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"The minimum filter query object for firehose result set with alias '{Alias}' was not extended since there are no filter groups.",
        "itgenfrt014",
        LoggingLevel.Debug);

      // Without filter groups, the object is neither merged nor forwarded.
      return;
    }

    if (sourceResultSet != null)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Offer minimum filter query object '{queryObject}' below '{GetType().Name}' with alias '{Alias}' to '{sourceResultSet.GetType().Name}' with alias '{sourceResultSet.Alias}'.",
        "itgenfrt021",
        LoggingLevel.Debug);

      // Forwards the object as received, not the merged result, so each level merges it into its
      // own filter.
      sourceResultSet
        .ExtendMinimumFilterQueryObject(
          owner,
          executionOptions,
          queryObject,
          filterSource);
    }
  }

  static bool Contains(QueryObject collection, FilterGroup filterGroup)
  {
    if (collection.FilterGroups is null)
    {
      return false;
    }

    foreach (var item in collection.FilterGroups)
    {
      // Reference equality only: an equal but distinct FilterGroup counts as absent.
      if (ReferenceEquals(item, filterGroup))
      {
        return true;
      }
    }

    return false;
  }

  bool IsInMinimumFilter(FilterGroup filterGroup)
  {
    // Called only from the branch where MinimumFilterQueryObject is already set.
    return Contains(MinimumFilterQueryObject!, filterGroup);
  }

  /// <summary>
  /// Child-exists conditions placed on this resultset.
  /// </summary>
  internal ChildExistsFilters? ExistencePredicateProp { get; private set; }

  /// <summary>
  /// Places the child-exists condition on the deepest read in this chain that reads
  /// a data source.
  /// </summary>
  internal void ExtendExistencePredicate(GlobalState owner, ExecutionOptions executionOptions, ChildExistsFilter existencePredicate)
  {
    // The condition goes on the narrowable read, which may lie deep in the chain, not on this
    // resultset. Duplicates are not checked, so a condition offered twice is held twice.
    var narrowable = NarrowableRead();

    if (narrowable is null)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Child-exists condition on '{existencePredicate.ChildObjectDefinition.TableName}' stops at '{GetType().Name}' with alias '{Alias}': no narrowable leaf reads a data source below it.",
        "itgenfrt020",
        LoggingLevel.Debug);

      return;
    }

    (narrowable.ExistencePredicateProp
       ??= new ChildExistsFilters(1))
      .Add(existencePredicate);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Offered child-exists condition '{existencePredicate}' to '{narrowable.GetType().Name}' with alias '{narrowable.Alias}'.",
      "itgensql827",
      LoggingLevel.Debug);
  }

  /// <summary>
  /// The deepest read in this chain a child-exists condition may be placed on, or
  /// nothing when the chain reads no data source to match it against.
  /// </summary>
  internal virtual FirehoseResultSet? NarrowableRead()
  {
    // Only these two tree kinds take child-exists conditions, as Iterator hands
    // ExistencePredicateProp to these two alone.
    if (DataContainerTreeProp is DataSourceTree or DataSourceOrFunctionWithRotatorTree)
    {
      return
        this;
    }

    // The search passes only through row-count-preserving reads. The base type is not one, so a
    // plain resultset without a matching tree ends it here.
    if (!IsRowCountPreserving)
    {
      return null;
    }

    return
      sourceResultSet?.NarrowableRead();
  }

  /// <summary>
  /// Next result when multiple results are coming from a source. Default behaviour is a single resultset.
  /// </summary>
  /// <returns>
  /// Null for those cases where no next result set is present, else the next result set.
  /// </returns>
  public FirehoseResultSet? NextResult()
  {
    // A missing factory counts as no next result.
    var result = NextResultProp ?? (() => null);

    var next = result();

    // Make sure that 'next' is captured.
    lock (result)
    {
      // Pins the answer: later calls return this same resultset, or null, instead of calling the
      // factory again.
      NextResultProp = () => next;
    }

    return next;
  }

  /// <summary>
  /// Qualify fields.
  /// </summary>
  protected static SqlColumnDefinitionCollection QualifyFields(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? scope,
    IEnumerable<DatabaseColumn> fields)
  {
    // A null or empty scope leaves the fields unqualified.
    if (!string.IsNullOrEmpty(scope))
    {
      fields
        = fields
          .Select(d => d.MakeQualified(owner, executionOptions, scope)!);
    }

    var result
      = fields
        .ToArray();

    // Only sort when not ordered by position.
    for (var fieldOffset = 1; fieldOffset < result.Length; fieldOffset++)
    {
      // Sorts only on the first descent. Input already in non-decreasing order keeps its order,
      // ties included. Positions 0, 2, 1 sort to 0, 1, 2. Array.Sort is not stable, so once it
      // runs, fields sharing a position may swap.
      if (result[fieldOffset].Position < result[fieldOffset - 1].Position)
      {
        Array.Sort(
           result,
           (d, e) =>
             Comparer<int>.Default.Compare(d.Position, e.Position));

        break;
      }
    }

    return new SqlColumnDefinitionCollection(owner, executionOptions, result);
  }

  /// <summary>
  /// The symbols.
  /// 
  /// When using a result set as inner result set then use this one.
  /// </summary>
  public SqlSymbolTable SymbolTable { get; protected set; }

  /// <summary>
  /// Iterator.
  /// </summary>
  /// <param name="owner">
  /// Owner.
  /// </param>
  /// <param name="executionOptions">
  /// Execution options.
  /// </param>
  /// <param name="queryStatePerExecution">
  /// Query State Per execution.
  /// </param>
  /// <param name="sparseArrayPool">
  /// Sparse arrays pool.
  /// </param>
  /// <param name="parentStep">
  /// Step.
  /// </param>
  /// <param name="outerRow">
  /// (optional) outer row.
  /// </param>
  /// <param name="pSqlVariableRow"></param>
  /// <param name="oldNewTriggerFields"></param>
  /// <param name="oldTriggerRow"></param>
  /// <param name="newTriggerRow"></param>
  /// <param name="sourceTriggerFields"></param>
  /// <param name="sourceTriggerRow"></param>
  protected virtual async IAsyncEnumerable<ISparseArray> Iterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IQueryStatePerExecution queryStatePerExecution,
    SparseArrayPool sparseArrayPool,
    SqlExecutionStep    parentStep,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    var optimisationDescription =
      IsLowCostFetch
        ? "low-cost I/O"
        : "I/O";

    // For the plain type this mirrors GetPlanDescription and GetPlanKind, so the plan and the
    // executed step carry the same description and kind.
    string description;
    SqlExecutionStepKind kind;
    string? objectName;

    if (!string.IsNullOrEmpty(sourceFuncStepDescription))
    {
      description = sourceFuncStepDescription;
      kind = sourceFuncStepKind;
      objectName = sourceFuncStepObjectName;
    }
    else if (DataContainerTreeProp != null)
    {
      description = $"Data container {optimisationDescription} on '{DataContainerTreeProp.Alias}' ({DataContainerTreeProp.DataSourceName})";
      kind = SqlExecutionStepKind.DataContainerRead;
      objectName = DataContainerTreeProp.DataSourceName;
    }
    else
    {
      description = $"Data container {optimisationDescription} on '{Alias}'";
      kind = SqlExecutionStepKind.ResultSet;
      objectName = null;
    }

    var implementationStep = new SqlExecutionStep(
      owner,
      executionOptions,
      parentStep,
      description,
      null,
      Alias,
      null,
      null,
      DateTime.UtcNow,
      null,
      null,
      null,
      null,
      null,
      kind)
      {
        ObjectName = objectName,
        EstimatedRows = GetBackingEstimatedRows()
      };

    // When the caller draws rows for the step already held as CurrentStep, that step stays
    // current. The new implementation step is then only its child.
    if (!ReferenceEquals(parentStep, CurrentStep))
    {
      CurrentStep = implementationStep;
    }

    // The step-starting notice is raised only for reads of a container tree or of a described
    // function. In-memory rows and reads of another resultset do not raise it.
    if ((DataContainerTreeProp != null || !string.IsNullOrEmpty(sourceFuncStepDescription))
        && implementationStep.EffectiveRowTap is { } onStepStartingTap)
    {
      await onStepStartingTap.OnStepStartingAsync(
          owner,
          executionOptions,
          implementationStep,
          executionOptions.CancellationToken)
        .ConfigureAwait(false);
    }

    var rowsPreValidation = 0L;
    var rowsValidated = 0L;
    var bytesBeforeClean = 0L;
    var bytesAfterClean = 0L;
    var firstFieldCount = 0;
    var firstFieldCountForBytes = 0;
    var rowsCleaned = 0L;
    var rowsNotCleaned = 0L;

    // Only the plain type checks the licence and the row shape in this iterator. Subclasses get
    // the shape check from GetCheckedDataEnumerator instead.
    var cleanAgainstWp = 
      GetType() == typeof(FirehoseResultSet);

    var fieldCount = FieldCount;

    if (cleanAgainstWp)
    {
      // Runs on the first MoveNextAsync, not when Iterator is called, since this is an async
      // iterator.
      LicenseGuard.IsLicensed(owner, executionOptions, "itgenfrt026");
    }

    try
    {
      firstFieldCount
        = FieldCount;

      firstFieldCountForBytes
        = firstFieldCount;

      IAsyncEnumerable<ISparseArray>? sequence;

      try
      {
        var filterGroup = MinimumFilterQueryObject;

        if (filterGroup is not null)
        {
          foreach (var setting in filterGroup.GetAllFilters())
          {
            // The evaluated value replaces the ProjectionMeta on the filter setting itself. Every
            // holder of this query object sees the evaluated value from then on, not the
            // projection. That includes sources it was offered to by reference.
            if (setting.Value is ProjectionMeta projectionValue)
            {
              setting.Value
                = projectionValue
                  .Projection!(
                    owner,
                    executionOptions,
                    implementationStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    outerRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);
            }

            if (setting.Value2 is ProjectionMeta projectionValue2)
            {
              setting.Value2
                = projectionValue2
                  .Projection!(
                    owner,
                    executionOptions,
                    implementationStep,
                    sparseArrayPool,
                    queryStatePerExecution,
                    outerRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);
            }
          }
        }

        // Source precedence: in-memory rows, then a dual tree, a function, another resultset, then
        // the remaining container trees in order. A resultset built over a container tree has no
        // other source set.
        if (sourceData is not null)
        {
          sequence
            = sourceData.ToAsyncEnumerable();
        }
        else if (DataContainerTreeProp is DualDataSourceTree { } dualDataSourceTree)
        {
          sequence
            = dualDataSourceTree
              .GetData(
                owner,
                executionOptions,
                sparseArrayPool)
              .ToAsyncEnumerable();
        }
        else if (sourceFunc != null)
        {
          sequence
            = sourceFunc(
              owner,
              executionOptions,
              implementationStep,
              sparseArrayPool,
              queryStatePerExecution,
              outerRow,
              pSqlVariableRow,
              oldNewTriggerFields,
              oldTriggerRow,
              newTriggerRow,
              sourceTriggerFields,
              sourceTriggerRow);
        }
        else if (sourceResultSet != null)
        {
          sequence
            = sourceResultSet
              .GetDataEnumerator(
                owner,
                executionOptions,
                queryStatePerExecution,
                implementationStep,
                sparseArrayPool,
                outerRow,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow);
        }
        else if (DataContainerTreeProp is DataSourceTree dataSourceTree)
        {
          // Only this tree and the function-with-rotator tree receive ExistencePredicateProp. This
          // matches NarrowableRead, which places child-exists conditions on those two alone.
          sequence
            = dataSourceTree
              .GetDataEnumerator(
                owner,
                executionOptions,
                implementationStep,
                sparseArrayPool,
                filterGroup,
                null,
                MaximumNumberOfRows,
                ExistencePredicateProp,
                queryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions));
        }
        else if (DataContainerTreeProp is DataSourceWithRotatorTree dataSourceWithRotatorTree)
        {
          sequence
            = dataSourceWithRotatorTree
              .GetDataEnumerator(
                owner,
                executionOptions,
                implementationStep,
                sparseArrayPool,
                filterGroup,
                null,
                MaximumNumberOfRows,
                queryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions));
        }
        else if (DataContainerTreeProp is DataSourceOrFunctionWithRotatorTree dataSourceOrFunctionWithRotatorTree)
        {
          // Parameters are evaluated on every enumeration, against the current outer, variable and
          // trigger rows.
          var parameters = BuildParameterList(
            owner,
            executionOptions,
            implementationStep,
            sparseArrayPool,
            dataSourceOrFunctionWithRotatorTree.NamedParameters,
            queryStatePerExecution,
            outerRow,
            pSqlVariableRow,
            oldNewTriggerFields,
            oldTriggerRow,
            newTriggerRow,
            sourceTriggerFields,
            sourceTriggerRow);

          sequence
            = dataSourceOrFunctionWithRotatorTree
              .GetDataEnumerator(
                owner,
                executionOptions,
                implementationStep,
                sparseArrayPool,
                filterGroup,
                parameters,
                MaximumNumberOfRows,
                ExistencePredicateProp,
                queryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions));
        }
        else if (DataContainerTreeProp is IParsingTableTree parsingTableTree)
        {
          sequence
            = parsingTableTree
              .GetDataEnumerator(
                owner,
                executionOptions,
                parentStep,
                queryStatePerExecution,
                sparseArrayPool,
                outerRow,
                pSqlVariableRow,
                oldNewTriggerFields,
                oldTriggerRow,
                newTriggerRow,
                sourceTriggerFields,
                sourceTriggerRow);
        }
        else
        {
          // Reached when no source of any kind was set, as with a resultset built from fields
          // only.
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensql066",
            $"No data source tree.");
        }

        if (sequence == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensql067",
            $"No data after fetching.");
        }
      }
      catch (Exception exception)
      {
        // Any failure while setting up the source gets the step description, filter, fields and
        // object id attached. The same exception is then rethrown.
        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-sql-firehose-iterator-step-description",
          implementationStep.Description);

        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-sql-firehose-iterator-minimum-filter-query-object",
          MinimumFilterQueryObject?.ToString());

        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-sql-firehose-iterator-fields",
          Fields.ToString());

        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-sql-firehose-iterator-object-id",
          ObjectId);

        throw;
      }

      var dataContainerTreeProp
        = DataContainerTreeProp;

      string? dataContainerName
        = dataContainerTreeProp?.DataSourceName;

      try
      {
        // Row-level security wraps every source kind, including in-memory rows and other
        // resultsets. Manager must be set here. dataContainerName is null for reads without a
        // container tree.
        sequence
          = RowLevelSecurityUtility
            .EnforceRowLevelSecurityAsync(
              owner,
              executionOptions,
              Manager!,
              dataContainerName,
              Fields,
              sequence);
      }
      catch (Exception exception)
      {
        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-firehose-iterator-table-name",
          dataContainerName);

        throw;
      }

      SharedResultSetObjects? childRowsSharing = null;

      // True when the source does not declare itself ICompressedEnumerable. Each row that is not
      // yet compressed is then compressed against one sharing set.
      var childRowsProduceCompressed
        = sequence is not ICompressedEnumerable;

      var traceRowCleanAtDestination
        = CleanTextAtDestination && !LayerSkipControl.DisablePassThrough;

      await foreach (var value
                     in sequence!
                       .WithCancellation(executionOptions.CancellationToken)
                       .ConfigureAwait(false))
      {
        if (cleanAgainstWp)
        {
          // rowsPreValidation still counts only the earlier rows, so the reported offset is
          // 0-based: a bad third row reports 2.
          if (value is null || value.Length != fieldCount)
          {
            ThrowDataIteration(
              owner,
              executionOptions,
              parentStep,
              value,
              fieldCount,
              rowsPreValidation);
          }
        }

        if (childRowsProduceCompressed
            && !value!.IsCompressed)
        {
          // Created on the first uncompressed row, so a source whose rows all arrive compressed
          // never allocates one. Without a manager, sharing of strings and byte arrays and
          // compression all default to on.
          childRowsSharing
            ??= SharedResultSetObjects.CreateForLeaf(
            owner,
            executionOptions,
            $"Leaf of read #{ObjectId:N0}",
            Manager?.ShareStrings ?? true,
            Manager?.ShareByteArrays ?? true,
            Manager?.CompressSparseArrays ?? true,
            1024);

          SharedResultSetObjects.CompressISparseArray(
            owner,
            executionOptions,
            implementationStep,
            childRowsSharing,
            value);
        }

        var sizeValue
          = value!.GetEstimateSizeBytes(owner, executionOptions);

        rowsPreValidation++;

        bytesBeforeClean
          += sizeValue;

        // firstFieldCount was set to FieldCount above, so the row's Capacity is taken only when
        // this resultset has no fields. For example, FieldCount 0 and a first row of Capacity 4
        // record 4.
        if (firstFieldCount == 0)
        {
          firstFieldCount
            = value.Capacity;
        }

        rowsValidated++;

        bytesAfterClean
          += sizeValue;

        if (firstFieldCountForBytes == 0)
        {
          firstFieldCountForBytes = value.Capacity;
        }

        // Cleaning runs after the size estimate, so both byte counters measure the row before its
        // text is cleaned.
        if (traceRowCleanAtDestination)
        {
          if (FreshTextCleanOf(
            owner,
            executionOptions,
            value))
          {
            rowsCleaned++;
          }
          else
          {
            rowsNotCleaned++;
          }
        }

        yield return value;
      }

      // Runs only when the loop ends normally. When the consumer disposes early or an exception
      // escapes, the statistics are not printed. The finally block below still ends the step.
      childRowsSharing?.PrintStatisticsToTrace(owner, executionOptions);
    }
    finally
    {
      LayerSkipControl.CountRowsCleaned(rowsCleaned, rowsNotCleaned);

      // Even without effective data.
      implementationStep.End(
        owner,
        executionOptions,
        rowsPreValidation,
        rowsValidated,
        firstFieldCount,
        firstFieldCountForBytes,
        bytesBeforeClean,
        bytesAfterClean);
    }
  }

  /// <summary>
  /// Evaluates the named parameters into a parameter list, converted to their declared types.
  /// </summary>
  internal ParameterList? EvaluateNamedParameters(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    Dictionary<string, NamedParameter>? namedParameters,
    IQueryStatePerExecution queryStatePerExecution,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    return BuildParameterList(
      owner,
      executionOptions,
      sqlExecutionStep,
      sparseArrayPool,
      namedParameters,
      queryStatePerExecution,
      outerRow,
      pSqlVariableRow,
      oldNewTriggerFields,
      oldTriggerRow,
      newTriggerRow,
      sourceTriggerFields,
      sourceTriggerRow);
  }

  ParameterList? BuildParameterList(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    Dictionary<string, NamedParameter>? namedParameters,
    IQueryStatePerExecution queryStatePerExecution,
    ISparseArray? outerRow,
    ISparseArray? pSqlVariableRow,
    SqlColumnDefinitionCollection oldNewTriggerFields,
    ISparseArray? oldTriggerRow,
    ISparseArray? newTriggerRow,
    SqlColumnDefinitionCollection sourceTriggerFields,
    ISparseArray? sourceTriggerRow)
  {
    // No named parameters gives null, not an empty list.
    if (namedParameters == null)
    {
      return null;
    }

    var result = new ParameterList(namedParameters.Count);

    foreach (var namedParameter in namedParameters)
    {
      var constantValue = namedParameter.Value.ConstantValue;

      object? value;

      // A constant of null cannot be told from no constant, so the method is used then. With
      // neither, the value stays null.
      if (constantValue != null)
      {
        value = constantValue;
      }
      else
      {
        var method = namedParameter.Value.Method;

        value
          = method != null
            ? method.Projection(
              owner,
              executionOptions,
              sqlExecutionStep,
              sparseArrayPool,
              queryStatePerExecution,
              outerRow,
              pSqlVariableRow,
              oldNewTriggerFields,
              oldTriggerRow,
              newTriggerRow,
              sourceTriggerFields,
              sourceTriggerRow)
            : null;
      }

      var targetType = DotnetDataType.GetType(owner, executionOptions, namedParameter.Value.DotnetDataType, true);

      // When the declared type does not resolve to a type, the value goes in unconverted.
      if (targetType != null)
      {
        try
        {
          value = DataUtility.ConvertTo(owner, executionOptions, targetType, value, null, false);
        }
        catch (Exception exception)
        {
          // Prefixes the source's display name: source "orders" and key "from" give "orders.from".
          // Without a source, the name is ".from".
          var parameterName = sourceResultSet?.DisplayName + "." + namedParameter.Key;

          // Conversion failures of constants report itgensql287 and those of computed values
          // itgensql288. Both wrap the conversion error.
          Exception error
            = constantValue != null
              ? new ValidationException(
                owner,
                executionOptions,
                "itgensql287",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql287_user_message_par3"), value, namedParameter.Key, namedParameter.Value.DotnetDataType),
                null,
                null,
                parameterName,
                exception)
              : new ValidationException(
                owner,
                executionOptions,
                "itgensql288",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql288_user_message_par3"), value, namedParameter.Key, namedParameter.Value.DotnetDataType),
                null,
                null,
                parameterName,
                exception);

          throw error;
        }
      }

      result.Add(
        owner,
        executionOptions,
        namedParameter.Key,
        namedParameter.Value.DotnetDataType,
        value,
        namedParameter.Value.Tag,
        namedParameter.Value.IsDefaultValue,
        false);
    }

    return result;
  }
}
