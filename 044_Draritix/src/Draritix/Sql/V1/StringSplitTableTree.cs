/*
 * Implements a SQL table function that splits one string by a separator into rows of a single
 * varchar column named value. OnPrepare records the parse contexts of the data and separator
 * arguments. OnExecute checks the manager, the function licence and those contexts, compiles each
 * argument into a projection kept in DataFieldParameter and SeparatorFieldParameter, and returns a
 * result set that describes the one column and has this tree as its source. GetDataEnumerator
 * evaluates both parameters, and GetData streams the lazy Fetch split inside a session I/O scope
 * that logs duration and row count when enumeration ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// Query tree for the string split table function; it acts both as the parse-tree visitor that
/// gathers its arguments and as the data source that produces its rows.
/// </summary>
class StringSplitTableTree : QueryTree<StringSplitSpecContext>, IParsingTableTree, IDataSourceTree
{
  /// <summary>
  /// Container identifier that GetData passes both to the session I/O scope and to the single
  /// PartitionData it builds.
  /// </summary>
  const string DATA_CONTAINER_ID = "STRINGSPLITTABLE";

  /// <summary>
  /// Parse context handed to OnPrepare; OnExecute refuses to run while it is null.
  /// </summary>
  private StringSplitSpecContext stringSplitSpecContext;

  /// <summary>
  /// Parse context of the data argument, taken from the spec in OnPrepare and compiled in
  /// OnExecute.
  /// </summary>
  private ExpressionContext dataContext;

  /// <summary>
  /// Parse context of the separator argument, taken from the spec in OnPrepare and compiled in
  /// OnExecute.
  /// </summary>
  private ExpressionContext separatorContext;

  /// <summary>
  /// Column layout built by OnExecute: one string column named value at position 0.
  /// </summary>
  private SqlColumnDefinitionCollection fields;

  /// <summary>
  /// Compiled data argument; it stays null until OnExecute runs, and while it is null
  /// GetDataEnumerator leaves the data string null.
  /// </summary>
  NamedParameter                        DataFieldParameter { get; set; }

  /// <summary>
  /// Compiled separator argument; while it is null the separator stays null, and Fetch then throws
  /// on its first enumeration.
  /// </summary>
  NamedParameter                        SeparatorFieldParameter { get; set; }

  string IDataSourceTree.        DataSourceName  => "stringsplittable";

  private string Alias { get; set; }

  /// <summary>
  /// Explicit interface members map onto the private Alias and ExecutionHints properties, so
  /// callers can set them only through IDataSourceTree.
  /// </summary>
  string IDataSourceTree.Alias { get => Alias; set => Alias = value; }

  private ExecutionHints ExecutionHints { get; set; }

  ExecutionHints IDataSourceTree.ExecutionHints { get => this.ExecutionHints; set => this.ExecutionHints = value; }

  /// <summary>
  /// Marks the source as a table function, turns off result caching and reports that fetching is
  /// not low cost.
  /// </summary>
  public bool IsTableFunction  => true;

  public bool ResultCache => false;

  public bool IsLowCostFetch => false;


  public StringSplitTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
                              ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState) : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
  {
  }

  /// <summary>
  /// Validates in a fixed order: connection manager, licence, spec context, data context, then
  /// separator context. Only after every check passes does it compile the two arguments and build
  /// the result set description. No rows are read here; reading starts when GetDataEnumerator is
  /// called on this tree.
  /// </summary>
  protected override FirehoseResultSet OnExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool,
                                                 ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser,
                                                 IQueryStatePerExecution queryStatePerExecution)
  {
    if (Manager is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql216",
                                                "The connection manager is not yet available. The SQL statement can not be compiled.");
    }

    string
      functionName = "fenladex_sql_table_split_table";

    // The licence check uses the function name above; if the check fails, the thrown exception
    // carries translated text formatted with that name twice.
    if (!FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions).IsLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions, false), functionName))
    {
      throw new DraritixLicenceException(owner, executionOptions, "itgenlid022",
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic531_user_message_par2").FormatSafe(functionName, functionName),
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic531_hint"),
                                          null,
                                          null,
                                          functionName);
    }

    if (stringSplitSpecContext is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql217",
                                                "The string split specification is not supplied. The SQL statement can not be compiled.");
    }

    if (dataContext is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql218",
                                                "The string split data is not supplied. The SQL statement can not be compiled.");
    }


    if (separatorContext is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql219",
                                                "The string split separator is not supplied. The SQL statement can not be compiled.");
    }


    // When the caller passes no parser, a fresh one is built over an empty symbol table, so the
    // arguments can refer only to the supplied parameters and not to any column symbols.
    if (expressionParser is null)
    {
      expressionParser = ExpressionParser.CreateExpressionParser(owner, executionOptions, sqlExecutionStep, Manager, ExpressionParser.EmptySymbolTable, parameters,
                                                                 ExecutionEnvironment, QueryPlanState);
    }

    try
    {
      SqlColumnDefinitionCollection
        result;

      if (dataContext is not null)
      {
        ExpressionAndFilter
          dataExpParams = expressionParser.Transform.VisitExpression(dataContext);

        var
          dataExp = dataExpParams.Expression;

        // Only string, object or an untyped expression is accepted; any other static type, such as
        // int, raises a validation error that names the readable type.
        if (dataExp.Type is not null
            &&
            dataExp.Type != typeof(string)
            &&
            dataExp.Type != typeof(object))
        {
          throw new ValidationException(owner, executionOptions, "itgensql220",
                                               Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql220_user_message_par1").FormatSafe(dataExp.Type.GetReadableName()));
        }

        // Turns the expression into a lambda and reports, through the out arguments, whether it
        // uses data fields, its parameter, its precision flag and its nullability; the compiled
        // delegate and these flags are then packed into a ProjectionMeta.
        var
          dataMethod =
            TransformToExpression.ExpressionToLambda(owner, executionOptions, sqlExecutionStep, Manager,
                                                          new ExpressionAndFilter(owner, executionOptions, dataExpParams.Expression, default, true, false,
                                                                                  default, dataExpParams.ForceDataTypeNullable,
                                                                                  default, dataExpParams.FieldsUsed),
                                                          null,
                                                          out _,
                                                          out bool dataHasDataFields,
                                                          out object? dataParameter,
                                                          out _,
                                                          out _,
                                                          out bool? dataPrecision,
                                                          out bool dataForceDataTypeNullable);

        ProjectionMeta
          dataProjection = new ProjectionMeta(dataMethod.Compile(), dataMethod, dataMethod.Type, dataHasDataFields, dataParameter, dataPrecision, dataForceDataTypeNullable, dataExpParams.FieldsUsed);

        // The projection is evaluated once here without any row context, and only when the lambda
        // reports data fields; in every other case the stored value is null.
        object? dataData =
          dataHasDataFields
            ? dataProjection.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, null,
                                        null, null, null, null, null, null, null)
            : null;

        if (dataData != null)
        {
          dataData = DataBasicUtility.ConvertToString(owner, executionOptions, dataData);
        }

        DataFieldParameter =
          new NamedParameter(dataProjection,
                             dataData,
                             "byte[]",
                             null,
                             null,
                             false);
      }

      if (separatorContext is not null)
      {
        ExpressionAndFilter
          separatorExpParams = expressionParser.Transform.VisitExpression(separatorContext);

        var
          separatorExp = separatorExpParams.Expression;

        // The separator goes through the same type check as the data argument: string, object or
        // untyped, and anything else raises a validation error.
        if (separatorExp.Type is not null
            &&
            separatorExp.Type != typeof(string)
            &&
            separatorExp.Type != typeof(object))
        {
          throw new ValidationException(owner, executionOptions, "itgensql221",
                                               Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql221_user_message_par1")
                                                           .FormatSafe(separatorExp.Type.GetReadableName()));
        }

        // Compiled in the same way as the data argument, so both parameters can later be evaluated
        // against a row by GetDataEnumerator.
        var
          separatorMethod =
            TransformToExpression.ExpressionToLambda(owner, executionOptions, sqlExecutionStep, Manager,
                                                          new ExpressionAndFilter(owner, executionOptions, separatorExpParams.Expression, default, true, false,
                                                                                  default, separatorExpParams.ForceDataTypeNullable,
                                                                                  default, separatorExpParams.FieldsUsed),
                                                          null,
                                                          out _,
                                                          out bool separatorHasDataFields,
                                                          out object? separatorParameter,
                                                          out _,
                                                          out _,
                                                          out bool? separatorPrecision,
                                                          out bool separatorForceDataTypeNullable);

        ProjectionMeta
          separatorProjection = new ProjectionMeta(separatorMethod.Compile(), separatorMethod, separatorMethod.Type, separatorHasDataFields, separatorParameter, separatorPrecision, separatorForceDataTypeNullable, separatorExpParams.FieldsUsed);

        object? separatorData =
          separatorHasDataFields
            ? separatorProjection.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, null,
                                             null, null, null, null, null, null, null)
            : null;

        if (separatorData != null)
        {
          separatorData = DataBasicUtility.ConvertToString(owner, executionOptions, separatorData);
        }

        SeparatorFieldParameter =
          new NamedParameter(separatorProjection,
                             separatorData,
                             "string",
                             null,
                             null,
                             false);
      }


      // The output schema is fixed and does not depend on the argument values: every row carries
      // one string value at index 0.
      fields =
        new SqlColumnDefinitionCollection(
          owner, executionOptions, new DatabaseColumn[]
                                   {
                                     new DatabaseColumn(owner, executionOptions, 0,
                                                        "value",
                                                        "string",
                                                        "varchar")
                                   });

      result = fields;

      // The result set gets this tree as its source, which links the column layout to the row
      // enumeration in GetDataEnumerator.
      return
        new FirehoseResultSet(owner, executionOptions, Manager, Alias, result, this, true, null);
    }
    catch (Exception)
    {
      throw;
    }
  }

  /// <summary>
  /// This is a plain method, not an iterator, so both parameters are evaluated and converted to
  /// strings as soon as it is called. Conversion failures therefore surface at once as validation
  /// errors, while the splitting itself is deferred to the async iterator GetData.
  /// </summary>
  public IAsyncEnumerable<ISparseArray?> GetDataEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution? queryStatePerExecution, SparseArrayPool? sparseArrayPool, ISparseArray? outerRow, ISparseArray? pSqlVariableRow,
                                                           SqlColumnDefinitionCollection? oldNewTriggerFields, ISparseArray? oldTriggerRow, ISparseArray? newTriggerRow, SqlColumnDefinitionCollection? sourceTriggerFields, ISparseArray? sourceTriggerRow)
  {
    string?
      data
        = null;

    if (DataFieldParameter is not null)
    {
      // A parameter that has neither a constant nor a projection method cannot produce a value, so
      // it is rejected before evaluation.
      if (DataFieldParameter.ConstantValue is null && DataFieldParameter.Method is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensql222",
                                                  "The projection method must be provided.");
      }

      // A non-null constant wins over the projection; otherwise the method runs against the outer
      // row and the trigger rows supplied by the caller.
      object?
        dataValue =
          DataFieldParameter.ConstantValue is not null
            ? DataFieldParameter.ConstantValue
            : DataFieldParameter.Method?.Projection(
                                                    owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                                    outerRow, null, oldNewTriggerFields, oldTriggerRow,
                                                    newTriggerRow, sourceTriggerFields, sourceTriggerRow);

      try
      {
        // A conversion failure is wrapped in a translated validation error, and the original
        // exception is kept as the inner exception.
        data = DataBasicUtility.ConvertToString(owner, executionOptions, dataValue);
      }
      catch (Exception e)
      {
        throw new ValidationException(owner, executionOptions, "itgensql305",
                                             Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql305_user_message"),
                                             innerException: e);
      }
    }

    string?
      separator
        = null;

    if (SeparatorFieldParameter is not null)
    {
      if (SeparatorFieldParameter.ConstantValue is null && SeparatorFieldParameter.Method is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensql223",
                                                  "The projection method must be provided.");
      }

      // Resolved like the data value above: the constant first, then the projection over the
      // current rows.
      object?
        separatorValue =
          SeparatorFieldParameter.ConstantValue is not null
            ? SeparatorFieldParameter.ConstantValue
            : SeparatorFieldParameter.Method?.Projection(
                                                         owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution,
                                                         outerRow, null, oldNewTriggerFields, oldTriggerRow,
                                                         newTriggerRow, sourceTriggerFields, sourceTriggerRow);

      try
      {
        separator = DataBasicUtility.ConvertToString(owner, executionOptions, separatorValue);
      }
      catch (Exception e)
      {
        throw new ValidationException(owner, executionOptions, "itgensql306",
                                             Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql306_user_message"),
                                             innerException: e);
      }
    }

    return
      GetData(owner, executionOptions, sqlExecutionStep, data, separator);
  }

  /// <summary>
  /// Opens a session I/O scope, streams the rows from Fetch and completes the scope in the finally
  /// block. The scope therefore records statistics even when the caller stops early or Fetch
  /// throws.
  /// </summary>
  private async IAsyncEnumerable<ISparseArray?> GetData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                        string? data, string? separator)
  {
    IDataProvider
        dataDictionaryProvider
          = Manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep) ?? throw new DraritixSystemException(owner, executionOptions, "itgensql871", "Data dictionary provider is missing.");

    string
      containerId = DATA_CONTAINER_ID;

    string?
      type
        = null;

    // Empty or null input is tagged DEFAULT and any other input stringsplittable; the same
    // condition discards the scope below.
    type = String.IsNullOrEmpty(data) ? "DEFAULT" : "stringsplittable";

    using SessionIOScope?
      scope = DataUtility.BeginSessionIO(owner, executionOptions,
                                         sqlExecutionStep,
                                         Manager.SessionGalvoDor,
                                         dataDictionaryProvider, // Data dictionary
                                         null,
                                         Manager, "READ", DateTime.UtcNow, "Get data", type, null,
                                         executionOptions.GetOrAddConcurrentActions().RecursionLevel, "stringsplittable", null, "exceltable",
                                         containerId, null, null, null, SessionIOProtocol.LocalMemory);
    long
      rowCount = 0;

    // A discarded scope is skipped in the finally block, so an empty input records no duration or
    // row count.
    if (String.IsNullOrEmpty(data))
    {
      scope.Discard(owner, executionOptions);
    }

    // A single partition wraps the Fetch iterator. Because Fetch is lazy, its missing-separator
    // check runs only on the first MoveNext inside the try below, not at this point.
    PartitionData[]
      partitionsData = new PartitionData[]
      {
        new PartitionData(owner, executionOptions,
                          containerId,
                          dataDictionaryProvider.Abbreviation, type,
                          dataDictionaryProvider,
                          Fetch(owner, executionOptions, data, separator).ToAsyncEnumerable())
      };

    // When the engine-wide shuffle flag is set, the row order is randomised with the shared Random
    // before streaming.
    if (SqlEngine.ShuffleDataContainerFetchResults)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Randomize order of rows fetched from Excel table '" + this.Alias + "'.", "itgensql595", LoggingLevel.Info);

      foreach (PartitionData data1 in partitionsData)
      {
        data1.Data = data1.Data.ShuffleAsync(Random.Shared);
      }
    }

    try
    {
      foreach (var partitionData in partitionsData)
      {
        // Enumeration honours the execution cancellation token, and each yielded row raises
        // rowCount, which is later reported to the scope.
        await foreach (var rawRow in partitionData.Data.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
        {
          rowCount += 1;

          yield return rawRow;
        }
      }
    }
    finally
    {
      if (!scope.IsDiscarded)
      {
        // The elapsed time is split into CPU and disk parts by the multiplier. For example, 100 ms
        // with a multiplier of 0.25 gives 25 ms CPU and 75 ms disk, because the disk part is
        // whatever the CPU part leaves.
        double
          durationUserMilliseconds = (DateTime.UtcNow - scope.StartedUtc).TotalMilliseconds,
          cpuDebitMilliseconds     = durationUserMilliseconds * BaseSystemHelper.DurationCpuMultiplierCpu,
          diskDebitMilliseconds    = durationUserMilliseconds - cpuDebitMilliseconds;

        // Reports the data's character length (0 when data is null), one partition and the counted
        // rows to the scope.
        scope.Complete(
                       owner, executionOptions,
                       durationUserMilliseconds,
                       cpuDebitMilliseconds,
                       diskDebitMilliseconds,
                       0d,
                       true,
                       null,
                       null,
                       null,
                       null,
                       data?.Length ?? 0,
                       0L,
                       1,
                       rowCount, false, false, false, null, null, null, null);
      }
    }
  }

  /// <summary>
  /// Lazy iterator: nothing in it, including the separator check, runs until the first MoveNext.
  /// </summary>
  private IEnumerable<ISparseArray?> Fetch(GlobalState owner, ExecutionOptions executionOptions, string? data, string? separator)
  {
    // The separator is checked before the data, so an empty separator throws even when the data is
    // empty.
    if (String.IsNullOrEmpty(separator))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql705", "Missing separator.");
    }

    // Null or empty data yields no rows at all.
    if (!String.IsNullOrEmpty(data))
    {
      SparseArrayPool?
        sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      // A single pooled row with no value is created once and yielded for every part that is empty
      // after cleaning, so those rows share one instance.
      SparseArray
        emptyRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, 1, true, true, sparseArrayPool);

      string
        dataValueClean;

      // StringSplitOptions.None keeps empty parts. For example, "a,,b" with separator "," gives
      // "a", "" and "b", which become a row with a, the shared empty row, and a row with b.
      foreach (string dataSplitPart in data.Split(new string[] { separator }, StringSplitOptions.None))
      {
        // Cancellation is checked once per part, so very long inputs can still be stopped between
        // rows.
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        // Each part is trimmed with TrimAllWhitespaces and then cleaned with CleanRetrievedString;
        // whatever is left decides between a one-value row and the shared empty row.
        dataValueClean = dataSplitPart.TrimAllWhitespaces();

        dataValueClean = DataUtility.CleanRetrievedString(owner, executionOptions, dataValueClean);

        ISparseArray
          newRow =
            !String.IsNullOrEmpty(dataValueClean)
              ? SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, dataValueClean)
              : emptyRow;

        yield return newRow;
      }
    }
  }

  /// <summary>
  /// Keeps the spec context and visits the enclosing rule, skipping one level when the direct
  /// parent is a DataSourceContext. It then reads the data and separator subcontexts from the spec;
  /// with null input both stay null, and OnExecute rejects that later.
  /// </summary>
  protected override QueryTree<StringSplitSpecContext> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, StringSplitSpecContext input)
  {
    stringSplitSpecContext = input;

    RuleContext
      parent =
        input
          ?.parent;

    if (parent is DataSourceContext)
    {
      parent = parent.parent;
    }

    Visit(parent);

    dataContext = stringSplitSpecContext?.data;

    separatorContext = stringSplitSpecContext?.separator;

    return this;
  }


  /// <summary>
  /// Returns this without visiting any children, so visiting the enclosing rule never walks into
  /// the select part.
  /// </summary>
  public override QueryTree VisitSelectPart(SelectPartContext context)
  {
    return this;
  }

  /// <summary>
  /// Likewise stops the visit at join conditions, so they are not walked from this tree.
  /// </summary>
  public override QueryTree VisitJoinConditions(JoinConditionsContext context)
  {
    return this;
  }

  /// <summary>
  /// Returns null for every request, so this source computes no aggregates itself.
  /// </summary>
  public object?[]? GetAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject? queryObject, AggregateRequest[] aggregateRequests)
  {
    return null;
  }

  /// <summary>
  /// Returns null for grouped aggregates as well, whatever grouping columns are passed.
  /// </summary>
  public IReadOnlyList<object?[]?>? GetGroupedAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject,
                                                         DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
  {
    return null;
  }
}
