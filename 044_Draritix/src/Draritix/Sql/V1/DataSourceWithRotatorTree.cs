/*
 * Resolves one table reference of a SQL statement, which may name a data container or carry a
 * rotator directive, to its table definition, then streams that table's rows or answers aggregates
 * over it. OnPrepare parses the identifier, chooses a data container rotator and the provider used
 * for metadata, and rejects a distributed database when no container was chosen. OnExecute looks
 * up the table's metadata, falling back to an in-memory table or the DataDictionary connection,
 * validates it, and keeps the definition and a discretion mask in fields. GetDataEnumerator,
 * GetAggregates and GetGroupedAggregates read those fields and throw when the definition is
 * missing, so OnPrepare and OnExecute must run first. The aggregate methods return null whenever
 * the work cannot be handed to the data container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Antlr4.Runtime.Misc;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using ParameterList = Draritix.Data.ParameterList;

namespace Draritix.Sql.V1
{
  /// <summary>
  /// Table tree that selects a table for a specific data container.
  /// </summary>
  class DataSourceWithRotatorTree : QueryTree<DraritixSQL.TableSpecWithRotatorContext>, IDataSourceTree
  {
    /// <summary>
    /// Set by OnExecute once the table is found and can be selected; GetDataEnumerator and both
    /// aggregate methods throw a system exception while it is still null.
    /// </summary>
    private ObjectDefinition objectDefinition;

    /// <summary>
    /// Definition of the table; null until the execution.
    /// </summary>
    internal ObjectDefinition ObjectDefinition => objectDefinition;

    /// <summary>
    /// Built by OnExecute from the metadata provider and the table's columns. GetDataEnumerator
    /// checks filters against it and hands it to the row mapping; the aggregate methods refuse to
    /// push down when it reports a read. It stays null before execution, and the null-conditional
    /// calls then skip it.
    /// </summary>
    private DiscretionMask discretionMask;

    /// <summary>
    /// Created by GetNextProvider on first use when no rotator is set, then reused on every later
    /// call, so a later change of the active connection provider is not seen here.
    /// </summary>
    private RotatedDataContainer defaultRotatorDataContainer;

    /// <summary>
    /// True only after OnExecute fell back to the DataDictionary and installed the rotator itself.
    /// This lets a later execution retry that fallback even though DataContainerRotator is then
    /// non-null.
    /// </summary>
    private bool rotatorFromDataDictionary;

    /// <summary>
    /// The three name parts are set by OnPrepare from the parsed identifier and combined into the
    /// ObjectSpecification used for the metadata lookup.
    /// </summary>
    private string CatalogName { get; set; }
    private string SchemaName { get; set; }
    private string TableName { get; set; }

    /// <summary>
    /// Also set by OnPrepare; used in error messages, traces and as the data source name.
    /// </summary>
    private string FullTableName { get; set; }

    /// <summary>
    /// Parse tree of the table in the statement, from which the columns the statement reads of it are found.
    /// </summary>
    private Antlr4.Runtime.Tree.IParseTree SelectionFields => Context;

    /// <summary>
    /// Null until OnPrepare has parsed the identifier.
    /// </summary>
    string IDataSourceTree.DataSourceName => this.FullTableName;

    /// <summary>
    /// Routes the interface's alias to the private property, which OnExecute passes to the result
    /// set and GetDataEnumerator passes to the row limit decision.
    /// </summary>
    string IDataSourceTree.Alias
    {
      get => this.Alias;
      set => this.Alias = value;
    }

    private string Alias { get; set; }

    /// <summary>
    /// Null means rows come from the active connection provider. Set in OnPrepare from a directive
    /// or a container alias, or by OnExecute's DataDictionary fallback.
    /// </summary>
    private DataContainerRotator DataContainerRotator { get; set; }

    /// <summary>
    /// Both values are fixed: this tree never reports itself as a table function and never asks for
    /// a result cache.
    /// </summary>
    public bool IsTableFunction => false;

    public bool ResultCache => false;

    /// <summary>
    /// Chosen in OnPrepare: the rotator's next container's provider when a rotator exists, else the
    /// active connection provider. OnExecute throws when it is null.
    /// </summary>
    private IDataProvider ProviderForMetadata { get; set; }

    /// <summary>
    /// Starts as an empty collection; the cache hints in it can replace the execution options
    /// before fetching, and it also feeds the data cache and fields-in-use checks.
    /// </summary>
    public ExecutionHints ExecutionHints { get; set; } = new();

    /// <summary>
    /// Only hands its arguments to the base; all table state is filled later by OnPrepare and
    /// OnExecute.
    /// </summary>
    public DataSourceWithRotatorTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
      : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// True if the caller has requested the server to return the rows without any
    /// extended planning optimization.
    /// </summary>
    public bool IsLowCostFetch => ExecutionHints?.OfType<LowCostExecutionHint>().FirstOrDefault()?.Value ?? false;

    /// <summary>
    /// Resolves the table definition and returns an empty-bodied result set that carries only the
    /// column definitions and this tree as row source. Rows are read later through
    /// GetDataEnumerator, which depends on the definition and mask stored here.
    /// </summary>
    protected override FirehoseResultSet OnExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
    {
      // Checked before the try block, so this failure gets no provider properties added.
      if (Manager is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendid396", "The connection manager is not yet available. The SQL-statement can not be compiled.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
      }

      // Only the direct-success path traces the elapsed time; the fallback paths do not.
      var timeStart = DateTime.UtcNow;

      try
      {
        // Happens when OnPrepare found neither a rotator container nor an active connection
        // provider.
        if (ProviderForMetadata is null)
        {
          throw new
            DraritixSystemException(owner, executionOptions, "itgendid783",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did144_user_message"), null, null, null, null,
              false, null, false, null, null, null, null, null, null, null, null, null);
        }

        var os = new ObjectSpecification(CatalogName, SchemaName, TableName);

        var (status, fieldsByTable, errorMessage, exceptionType, extraData) =
          ProviderForMetadata.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, os, false);

        ObjectDefinition objectDefinition;

        // Any one of the three signals counts as failure: a non-success status, a non-empty error
        // message or a non-empty exception type.
        if (!status.IsSuccessState() || !string.IsNullOrEmpty(errorMessage) || !string.IsNullOrEmpty(exceptionType))
        {
            // Do we have the client-side objects.

            var executionEnvironmentSql = ExecutionEnvironment.PSqlScope;
            
            // The in-memory table fallback applies only when a PSQL scope exists and the metadata
            // provider is the one named "InMemoryStorage"; any other provider goes on to the
            // DataDictionary path.
            if (executionEnvironmentSql != null && ProviderForMetadata.Name == "InMemoryStorage"
              && executionEnvironmentSql.TryGetDefinedInMemoryTable(owner, executionOptions, os, out var memoryobjectDefinition))
            {
                objectDefinition = memoryobjectDefinition;
            }
            else
            {
                objectDefinition = null;
            }

            if (objectDefinition is null)
            {
                // The DataDictionary retry happens only without a rotator from OnPrepare. A table
                // that names a container explicitly fails straight away.
                if (DataContainerRotator == null || rotatorFromDataDictionary)
                {
                    // Retry with the DataDictionary.
                    var providerReflection = Manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, "DataDictionary", false);

                    // With no DataDictionary connection the table is reported as unknown in the
                    // else branch below.
                    if (providerReflection != null)
                    {
                        (status, fieldsByTable, errorMessage, exceptionType, extraData) =
                          providerReflection.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, os, false);

                        if (!status.IsSuccessState() || !string.IsNullOrEmpty(errorMessage) || !string.IsNullOrEmpty(exceptionType))
                        {
                            // If ThrowErrorForUnknownTable returns instead of throwing, the
                            // exception on the next statement still stops the method; the same
                            // pairing is used at every unknown-table exit below.
                            ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep,
                              FullTableName);

                            throw new DraritixSystemException(owner, executionOptions, "itgendid312", "Not available.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                        }

                        // The rotator is set before the field count is checked and stays set even
                        // if the next checks throw. A later execution of this tree runs this retry
                        // again and reads from the DataDictionary.
                        DataContainerRotator = new DataContainerRotatorFixed(owner, executionOptions, "DataDictionary");
                        rotatorFromDataDictionary = true;

                        if (fieldsByTable is null || fieldsByTable.Count == 0)
                        {
                            ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep,
                              FullTableName);

                            throw new DraritixSystemException(owner, executionOptions, "itgendid313", "Not available.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                        }

                        // More than one matching table is ambiguous: the qualified names are
                        // sorted and joined into the tip, for example two schemas both holding the
                        // name give both names in alphabetical order. The tip is left empty when
                        // the joined string is empty.
                        if (fieldsByTable.Count > 1)
                        {
                            var options = fieldsByTable.Select(x => x.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)).ToArray();
                            Array.Sort(options);

                            var optionsString = StringifyFormat.JoinNull(", ", options);

                            var detailMessage =
                              Helpers.Translations.GetTranslationOfKey(
                                owner, executionOptions, "fenladex_identifier_ambiguous_par1").FormatSafe(FullTableName);

                            throw new ValidationException(owner, executionOptions, "itgendid785",
                                detailMessage,
                                string.IsNullOrEmpty(optionsString)
                                  ? string.Empty
                                  : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1").FormatSafe(optionsString), null,
                                FullTableName);
                        }

                        // Exactly one entry remains here; its value can still be null, which the
                        // check after the branches catches.
                        objectDefinition = fieldsByTable.FirstOrDefault().Value;
                    }
                    else
                    {
                        ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep,
                          FullTableName);

                        throw new DraritixSystemException(owner, executionOptions, "itgendid314", "Not available.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                    }
                }
                else
                {
                    ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep,
                      FullTableName);

                    throw new DraritixSystemException(owner, executionOptions, "itgendid315", "Not available.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }
            }
        }
        else
        {
          if (!status.IsSuccessState())
          {
            ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep,
              FullTableName);

            throw new DraritixSystemException(owner, executionOptions, "itgendid316", "Not available.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
          }

          // Trace text example: "Retrieval of column metadata for X took 1,234 ms." with thousands
          // separators and no decimals.
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Retrieval of column metadata for {FullTableName} took {(DateTime.UtcNow - timeStart).TotalMilliseconds:N0} ms.",
            "itgendid397");

          // An empty or missing result means the provider knows no such table.
          if (fieldsByTable is null || fieldsByTable.Count == 0)
          {
            ProviderForMetadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep,
              FullTableName);

            throw new DraritixSystemException(owner, executionOptions, "itgendid317", "Not available.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
          }

          // Same ambiguity handling as the DataDictionary path, with its own error code.
          if (fieldsByTable.Count > 1)
          {
            var options = fieldsByTable.Select(x => x.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)).ToArray();
            Array.Sort(options);

            var optionsString = StringifyFormat.JoinNull(", ", options);

            var detailMessage =
              Helpers.Translations.GetTranslationOfKey(
                owner, executionOptions, "fenladex_identifier_ambiguous_par1").FormatSafe(FullTableName);

            throw new ValidationException(owner, executionOptions, "itgendid398",
                detailMessage,
                string.IsNullOrEmpty(optionsString)
                  ? string.Empty
                  : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1").FormatSafe(optionsString), null,
                FullTableName);
          }

          objectDefinition = fieldsByTable.FirstOrDefault().Value;
        }

        // Reached with null when the single dictionary entry held no definition.
        if (objectDefinition is null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendid399", "Could not retrieve object definition from database column metadata.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }

        // A table that only supports other operations is refused, and the message names the
        // operations it does support.
        if (!objectDefinition.CanSelect)
        {
          var supportedOperationsLabel = objectDefinition.GetSupportedOperationsLabel(owner, executionOptions);

          var translationMessage =
            Helpers.Translations.GetTranslationOfKey(
              owner, executionOptions, "fenladex_sql_did157_user_message_par2").FormatSafe(FullTableName, supportedOperationsLabel);

          throw new DraritixSqlException(owner, executionOptions, "itgendid400",
            translationMessage,
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did157_hint"), null,
            null, null, false, null, false, null, null, null, null, null, null, null, null, null);
        }

        // Stored before the column checks below, so a later validation failure leaves the
        // definition set on this tree.
        this.objectDefinition = objectDefinition;

        // A null column list and an empty one raise different validation messages.
        var fields =
          objectDefinition
            .GetFields(owner, executionOptions, sqlExecutionStep);

        if (fields is null)
        {
          throw new
            ValidationException(owner, executionOptions, "itgendid401",
              Helpers.Translations.GetTranslationOfKey(
                owner, executionOptions, "fenladex_sql_did072_user_message_par1").FormatSafe(FullTableName),
              null, null, FullTableName);
        }

        if (fields.Count == 0)
        {
          throw new
            ValidationException(owner, executionOptions, "itgendid402",
              Helpers.Translations.GetTranslationOfKey(
                owner, executionOptions, "fenladex_sql_did120_user_message_par1").FormatSafe(this.FullTableName),
              null, null, FullTableName);
        }

        // Only the first column is inspected: its name, its database type and its .NET type must
        // all be non-empty, and the type errors name the column as the full table name, a dot and
        // the column name.
        if (fields.Count > 0)
        {
          var firstField = fields[0];

          if (string.IsNullOrEmpty(firstField?.Name))
          {
            throw new
              ValidationException(owner, executionOptions, "itgendid404",
                Helpers.Translations.GetTranslationOfKey(
                  owner, executionOptions, "fenladex_sql_did122_user_message_par1").FormatSafe(FullTableName),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did122_hint"), null,
                FullTableName);
          }

          var fieldName = $"{FullTableName}.{firstField.Name}";

          if (string.IsNullOrEmpty(firstField.DatabaseDataType))
          {
            throw new
              ValidationException(owner, executionOptions, "itgendid405",
                Helpers.Translations.GetTranslationOfKey(
                  owner, executionOptions, "fenladex_sql_did123_user_message_par1").FormatSafe(fieldName),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did123_hint"), null,
                fieldName);
          }

          if (string.IsNullOrEmpty(firstField.DotnetDataType))
          {
            throw new
              ValidationException(owner, executionOptions, "itgendid406",
                Helpers.Translations.GetTranslationOfKey(
                  owner, executionOptions, "fenladex_sql_did124_user_message_par1").FormatSafe(fieldName),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did124_hint"), null,
                fieldName);
          }
        }

        var tableType = objectDefinition.TableType;

        // For a function, each parameter that must be present and has no default is collected.
        // Zero lets execution go on; one uses the singular message and two or more the plural one,
        // both listing the names and the declared parameters. Example: a required without default
        // and b required with default 1 gives only a, so the singular message.
        if (tableType is "function" or "tablefunction" && objectDefinition.TableFunctionParameters is not null)
        {
          var requiredParameters = new List<string>();

          foreach (var currentParameter in objectDefinition.TableFunctionParameters)
          {
            if (currentParameter.IsPresenceRequired && currentParameter.DefaultValue is null)
            {
              requiredParameters.Add(currentParameter.Name);
            }
          }

          switch (requiredParameters.Count)
          {
            case 0:
              break;
            case 1:
              throw new
              ValidationException(owner, executionOptions, "itgendid407",
                Helpers.Translations.GetTranslationOfKey(
                  owner, executionOptions, "fenladex_sql_did228_user_message_par2").FormatSafe(
                      StringifyFormat.JoinNull(", ", requiredParameters), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did228_hint_par1").FormatSafe(objectDefinition.TableFunctionParameters?.ToString(", ")), null,
                null);
            default:
              throw new
              ValidationException(owner, executionOptions, "itgendid408",
                Helpers.Translations.GetTranslationOfKey(
                  owner, executionOptions, "fenladex_sql_did219_user_message_par2").FormatSafe(
                      StringifyFormat.JoinNull(", ", requiredParameters), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did219_hint_par1").FormatSafe(objectDefinition.TableFunctionParameters?.ToString(", ")), null,
                null);
          }
        }

        // A fresh list is built so the discretion mask and the column definitions work from the
        // same copy of the fields.
        var fieldsInList = new List<DatabaseColumn>(objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep));

        discretionMask = DiscretionMask.Create(owner, executionOptions, ProviderForMetadata, objectDefinition.TableName, fieldsInList);

        var fieldDefinitions = new SqlColumnDefinitionCollection(owner, executionOptions, fieldsInList);

        // The result set names this tree as its source, which is how the engine later reaches
        // GetDataEnumerator for the rows.
        return new FirehoseResultSet(owner, executionOptions, Manager, Alias, fieldDefinitions, this, true, null);
      }
      catch (Exception ex)
      {
        // Provider details are attached to any exception, including the validation ones above, and
        // the bare rethrow keeps the original stack trace.
        ProviderForMetadata?.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

        throw;
      }
    }

    /// <summary>
    /// Returns the data for this source and parameters.
    /// </summary>
    /// <param name="owner">Owner of the data retrieval.</param>
    /// <param name="queryObject">The part of the statement relevant hee for parameter marking.</param>
    /// <param name="parameters">List of parameters, or null.</param>
    /// <param name="executionOptions">Environment calling the SQL-engine.</param>
    /// <param name="sqlExecutionStep">Current execution step for error handling.</param>
    /// <param name="maximumNumberOfRows">Maximum number of rows to return or null.</param>
    internal async IAsyncEnumerable<ISparseArray> GetDataEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, QueryObject queryObject, ParameterList parameters, long? maximumNumberOfRows = null, DateTime? statementMomentUtc = null, ChildExistsFilters childExistsFilters = null)
    {
      // Reads the definition stored by OnExecute; null here leads to the system exception when the
      // fields are read.
      var objectDefinition = this.objectDefinition;

      // An explicit cap from the caller wins; otherwise the query object's cap is used.
      maximumNumberOfRows ??= queryObject?.MaximumNumberOfRows;

      // Counted before stripping and transforming, so the row limit decision sees how many filters
      // the statement had.
      var filtersInUseCount = queryObject?.FilterCount ?? 0;

      // When the data cache may act on the result, a row cap would cut the rows it sees, so the
      // cap is dropped and the full set is fetched.
      if (maximumNumberOfRows.HasValue && OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, Manager, ExecutionHints))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Row cap of {maximumNumberOfRows.Value:N0} rows is not pushed: the Draritix Data Cache may act on this result.", "itgendid793");
        maximumNumberOfRows = null;
      }

      FilterGroups originalFilterGroups = null;

      // StripQueryObjectFromAlienFilters returns a new object holding only alias-free filter
      // groups, so other settings of the incoming query object, such as its row cap, are not
      // carried over; the cap survives in the local variable.
      if (SqlEngine.ForwardFiltersToDataContainers)
      {
        queryObject = StripQueryObjectFromAlienFilters(owner, executionOptions, queryObject);
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Filters are not forwarded to data containers.", "itgendid409");

        // Filters are not sent down: the caller's query object gets empty filter groups in place,
        // and the originals are kept for the fields-in-use analysis.
        if (queryObject is not null)
        {
          originalFilterGroups = queryObject.FilterGroups;
          queryObject.FilterGroups = new FilterGroups();
        }
      }

      var fields =
        objectDefinition is null
          ? throw new DraritixSystemException(owner, executionOptions, "itgendid288", "Object definition is null", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null)
          : objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

      // Transforms the query object against the set of this table's column names, compared with
      // the SQL column name comparer.
      queryObject = QueryObjectTransformationForProvider.Transform(owner, executionOptions, queryObject, new(fields.Select(f => f.Name), SqlUtility.ColumnNameComparer));

      // The decision may replace the cap using the original filter count, the transformed query
      // object and the table definition.
      maximumNumberOfRows =
       SelectLimitRowsDecision.NewMaximumNumberOfRows(owner, executionOptions, sqlExecutionStep, maximumNumberOfRows, filtersInUseCount, queryObject, objectDefinition, Alias);

      if (maximumNumberOfRows.HasValue)
      {
        // A query object is created only when there is something to put in it, so with no cap, no
        // child filters and no projection it can stay null.
        queryObject ??= new();
        queryObject.MaximumNumberOfRows = maximumNumberOfRows;
      }

      // Child-exists conditions only narrow the rows asked for; as the row cap, they are not handed
      // on while the data cache may act on this result.
      if (childExistsFilters?.Count > 0 && !OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, Manager, ExecutionHints))
      {
        queryObject ??= new();
        queryObject.ChildExistsFilters = childExistsFilters;
      }

      var entityFieldCollection =
        new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, objectDefinition);

      // Runs after every change to the filter groups, so the mask sees the filters that are
      // actually passed on.
      discretionMask?.CheckFilters(owner, executionOptions, queryObject);

      // Null means no column projection is set, and the provider is then asked without a
      // fields-in-use list.
      var fieldsInUse =
        FieldsInUseAnalysis.GetFieldsInUse(
          owner, executionOptions, sqlExecutionStep, Manager, ExecutionHints, SelectionFields, fields, entityFieldCollection, objectDefinition.CompositePrimaryKeyFields,
          queryObject, originalFilterGroups, FullTableName,
          SqlEngine.ForwardProjectionsToDataContainers,
          SqlEngine.ForwardProjectionsToSynchronizeTarget);

      if (fieldsInUse is not null)
      {
        queryObject ??= new();
        queryObject.FieldsInUse = fieldsInUse;
      }

      // Aligns filter values with the data types of the table's columns before the provider sees
      // them.
      SqlUtility.CorrectFilterValueDataTypes(owner, executionOptions, queryObject, objectDefinition, fields);

      // Asks the rotator for its next container on every call, or uses the cached default
      // container when no rotator is set.
      var providerObjectRetriever = GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider;

      YieldedResultSet yieldedResultSet;
      DatabaseColumnDefinitionCollection fieldsOfResult;
      int maximumNumberOfParallelPartitions;

      try
      {
        // Records demand for this table; the last argument is true only for sessions started by
        // the migrator.
        SqlEngine.PreemptiveLoadDemandLog.Notice(owner, executionOptions, objectDefinition?.CatalogName, objectDefinition?.SchemaName, objectDefinition?.TableName, null, executionOptions.SessionIOOrigin == SessionIOOrigin.Migrator);

        // The cache hints may replace executionOptions by reference, and the fetch below and the
        // later cancellation token use the replaced options.
        if (ExecutionHints is not null)
        {
          foreach (var currentExecutionHint in ExecutionHints)
          {
            if (currentExecutionHint is HttpDiskCacheExecutionHint httpDiskCacheSearchHint)
            {
              httpDiskCacheSearchHint.CheckExecutionOptions(owner, ref executionOptions);
            }
            else if (currentExecutionHint is HttpMemoryCacheExecutionHint httpMemoryCacheSearchHint)
            {
              httpMemoryCacheSearchHint.CheckExecutionOptions(owner, ref executionOptions);
            }
          }
        }

        if (providerObjectRetriever is not null)
        {
          try
          {
            ActionResultStatus status;

            // The statement moment is scoped around the fetch only, so it does not apply to the
            // row enumeration afterwards.
            using (PreemptiveLoadResultMoment.Create(statementMomentUtc))
            {
              (status, yieldedResultSet) =
                providerObjectRetriever.FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep,
                  entityFieldCollection, queryObject, parameters, false, false, 0, false);
            }

            // Either a failing status or a missing result set is an error that names the provider,
            // the status and the table.
            if (!status.IsSuccessState() || yieldedResultSet is null)
            {
              throw new
                ValidationException(owner, executionOptions, "itgendid125",
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did125_user_message_par3")
                    .FormatSafe(providerObjectRetriever.Name, status,
                      entityFieldCollection.GetFullQualifiedName(owner, executionOptions)));
            }

            // The provider's rows are filtered again on the client side against the same query
            // object.
            yieldedResultSet.Data = SqlUtility.ClientSideFilterResultSet(owner, executionOptions, Manager, yieldedResultSet, queryObject);
          }
          catch (Exception ex)
          {
            providerObjectRetriever.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

            throw;
          }
        }
        else
        {
          // Without a container provider the manager fetches, and the active connection provider
          // is then recorded as the source for the data cache handling below.
          using (PreemptiveLoadResultMoment.Create(statementMomentUtc))
          {
            yieldedResultSet =
              Manager.FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep,
                entityFieldCollection, queryObject, parameters, false, false, 0, false, null);
          }

          if (yieldedResultSet is null || yieldedResultSet.Data is null)
          {
            throw new
              ValidationException(owner, executionOptions, "itgendid160",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did060_user_message"));
          }

          providerObjectRetriever = Manager.ActiveConnectionProvider;
          yieldedResultSet.Data = SqlUtility.ClientSideFilterResultSet(owner, executionOptions, Manager, yieldedResultSet, queryObject);
        }

        fieldsOfResult = yieldedResultSet.Fields;

        // Falls back to 32 parallel partitions when the result set gives no limit.
        maximumNumberOfParallelPartitions = yieldedResultSet.MaximumNumberOfParallelPartitions ?? 32;

        // A test switch that randomizes row order within each partition.
        if (SqlEngine.ShuffleDataContainerFetchResults)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Randomize order of rows fetched from physical data container '" + DataContainerRotator?.DataContainerAlias +
                                                            "'.", "itgendid241");

          foreach (var partition in yieldedResultSet.Data)
          {
            partition.Data = partition.Data.ShuffleAsync<ISparseArray>(Random.Shared)!;
          }
        }
      }
      catch (Exception ex)
      {
        // The query object, parameters and table name are attached as diagnostic data, and the
        // bare rethrow keeps the stack trace.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-query-object", queryObject?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-parameters", parameters?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-data-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

        throw;
      }

      if (yieldedResultSet is null)
      {
        yield break;
      }

      // Lets the data cache hint work on the fetched result before any rows are yielded.
      OperationalDataStoreExecutionHint.Handle(owner, executionOptions, sqlExecutionStep, Manager,
        yieldedResultSet, ExecutionHints, providerObjectRetriever,
        objectDefinition ?? throw new DraritixSystemException(owner, executionOptions, "itgendid806", "Missing object definition.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null),
        queryObject, parameters, maximumNumberOfParallelPartitions, "S");

      // Maps the provider's result columns onto the table's declared columns and decides whether
      // rows can pass through unchanged.
      var providerRowMapping = ProviderRowMapping.Create(
        owner, executionOptions, sqlExecutionStep, yieldedResultSet, fieldsOfResult, entityFieldCollection, fields,
        objectDefinition, FullTableName, queryObject, parameters, "itgendid242", "itgendse001", "itgendse004", "itgendse005");

      providerRowMapping.Mask = discretionMask;

      // Pass-through rows are yielded after their width is checked, and they are not returned to
      // the pool here. Widened rows are new arrays, so each source array goes back to the pool
      // once the consumer asks for the next row and the enumeration resumes after the yield.
      if (providerRowMapping.RowsPassThroughUnchanged)
      {
        await foreach (var sparseArray in
                       yieldedResultSet.SelectManyParallelAsync(owner, executionOptions, sqlExecutionStep,
                         YieldedResultSet.Shuffle, true, executionOptions.CancellationToken, origin: "DataSourceWithRotatorTree")
                         .ConfigureAwait(false))
        {
          yield return providerRowMapping.EnsureDeclaredWidth(owner, executionOptions, sparseArray, sparseArrayPool);
        }
      }
      else
      {
        await foreach (var sparseArray in
                       yieldedResultSet.SelectManyParallelAsync(owner, executionOptions, sqlExecutionStep,
                         YieldedResultSet.Shuffle, true, executionOptions.CancellationToken, origin: "DataSourceWithRotatorTree")
                         .ConfigureAwait(false))
        {
          yield return providerRowMapping.WidenToDeclaredWidth(owner, executionOptions, sparseArray, sparseArrayPool);

          sparseArrayPool?.Return(owner, executionOptions, sparseArray);
        }
      }
    }

    /// <summary>
    /// Copies the filter groups of <paramref name="queryObject"/> into a new query object with the
    /// table alias removed from the fields. <paramref name="queryObject"/> may be null.
    /// </summary>
    private QueryObject StripQueryObjectFromAlienFilters(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
      // The result is never null, even for a null input; its FilterGroups stays null when there
      // are no groups to copy.
      var queryObjectStripped = new QueryObject();

      if (queryObject?.FilterGroups is not null)
      {
        foreach (var filterGroup in queryObject.FilterGroups)
        {
          // The list is created on the first group, so a query object with an empty group
          // collection yields a null one.
          queryObjectStripped.FilterGroups ??= [];
          queryObjectStripped.FilterGroups.Add(filterGroup.RemoveAliasFromFields(owner, executionOptions));
        }
      }

      return queryObjectStripped;
    }

    /// <summary>
    /// Gets the next data container from the rotator, or a default on the active connection provider
    /// when no rotator is specified.
    /// </summary>
    private RotatedDataContainer GetNextProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // With a rotator the choice is left to it on each call; each call may pick a different
        // container.
        if (DataContainerRotator is not null)
        {
            return DataContainerRotator.GetNext(owner, executionOptions, sqlExecutionStep, Manager);
        }

        // Throws a validation error when there is no active connection provider; otherwise a
        // container is built from that provider's alias and cached in the field.
        defaultRotatorDataContainer ??= Manager.ActiveConnectionProvider is not { } activeConnectionProvider ? throw new ValidationException(owner, executionOptions, "itgendid305", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did148_hint"), null) :
            new RotatedDataContainer(activeConnectionProvider.DataContainerAliasNotNull, activeConnectionProvider);

        return defaultRotatorDataContainer;
    }

    /// <summary>
    /// Parses the table identifier, picks the data container rotator and the metadata provider, and
    /// visits the enclosing source. It returns this tree; table metadata is not read until
    /// OnExecute.
    /// </summary>
    protected override QueryTree<DraritixSQL.TableSpecWithRotatorContext> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.TableSpecWithRotatorContext context)
    {
      if (context is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendid307", "No context.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
      }

      (string catalogName, string schemaName, string tableName, string fullTableName, string dsAlias) =
        TransformToExpression.ParseFullTableIdentifier(owner, executionOptions, sqlExecutionStep, Manager, context.fullTableIdentifier(), null);

      CatalogName = catalogName;
      SchemaName = schemaName;
      TableName = tableName;
      FullTableName = fullTableName;

      // Rotator precedence: an explicit directive first, then an alias in the identifier, then the
      // calling provider's container alias or the calling provider alias from the execution
      // options. Without any of these no rotator is set.
      var parentContext = context.distributedAliasOrRotatorDirective();

      if (parentContext is not null)
      {
        this.DataContainerRotator = TransformToExpression.ParseRotator(owner, executionOptions, sqlExecutionStep, parentContext);
      }
      else if (!string.IsNullOrEmpty(dsAlias))
      {
        this.DataContainerRotator = new DataContainerRotatorFixed(owner, executionOptions, dsAlias);
      }
      else
      {
        dsAlias = this.ExecutionEnvironment?.CallingProvider?.DataContainerAlias
                  ?? this.ExecutionEnvironment?.ExecutionOptions.CallingProviderAlias;

        if (!string.IsNullOrEmpty(dsAlias))
        {
          this.DataContainerRotator = new DataContainerRotatorFixed(owner, executionOptions, dsAlias);
        }
      }

      // When a rotator exists, this calls GetNext once during preparation to choose the provider
      // for metadata.
      ProviderForMetadata = this.DataContainerRotator is not null ? GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider :  Manager.ActiveConnectionProvider;

      // Steps over a DataSourceContext wrapper so the visit starts at the enclosing table source.
      var possiblySourceTable = context.parent;

      if (possiblySourceTable is DraritixSQL.DataSourceContext)
      {
        possiblySourceTable = possiblySourceTable.parent;
      }

      Visit(possiblySourceTable);

      // A distributed database has no single primary container, so a table without a chosen
      // container is refused. The hint lists the aliases of the active containers, in order of
      // preference, leaving out empty aliases.
      if (this.DataContainerRotator is null && Manager.GetIsDistributedDatabase(owner, executionOptions))
      {
        if (!string.IsNullOrEmpty(fullTableName))
        {
          throw new ValidationException(owner, executionOptions, "itgendid171",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did171_user_message"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did171_hint_par2").FormatSafe(
                fullTableName,
                StringifyFormat.JoinNull(", ", Manager
                  .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                  .Select(x => x.Key)
                  .Where(x => !string.IsNullOrEmpty(x)))),
            null);
        }
        else
        {
          throw new ValidationException(owner, executionOptions, "itgendid170",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did170_user_message_par1")
              .FormatSafe(fullTableName),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did170_hint_par1")
              .FormatSafe(StringifyFormat.JoinNull(", ", Manager
                .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                .Select(x => x.Key)
                .Where(x => !string.IsNullOrEmpty(x)))),
            null);
        }
      }
      else if (this.DataContainerRotator is not null)
      {
        // The trace names the container alias of the rotator.
        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve data from a specific data container with alias '" + this.DataContainerRotator.DataContainerAlias + "'.", "itgendid243");
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve data from the primary data container.", "itgendid244");
      }

      return this;
    }

    /// <summary>
    /// Answers the given aggregates (such as count) over the filtered table in the owning data container or
    /// null if the provider does not support <see cref="IDmlProvider.FetchAggregates"/>.
    /// </summary>
    [SuppressMessage("Reliability", "CA1031:Do not catch general exception types", Justification = "Only used for count or other aggregate.")]
    public object[] GetAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, AggregateRequest[] aggregateRequests)
    {
      // See GetGroupedAggregates for the deny-all argument; count_if over a masked column is the same leak
      // as count(column). Grouping columns are absent here as a full aggregate has none.
      if (discretionMask?.IsReadBy(null, aggregateRequests) == true)
      {
        return null;
      }

      // OnExecute must have stored the definition before aggregates can be asked.
      if (this.objectDefinition is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendid789", "Object definition is null", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
      }

      EntityFieldCollection entityFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, this.objectDefinition);

      try
      {
        // Honour the execution hints upfront as the OPDS path downstream does.

        if (ExecutionHints is not null)
        {
          foreach (var currentExecutionHint in ExecutionHints)
          {
            if (currentExecutionHint is HttpDiskCacheExecutionHint httpDiskCacheSearchHint)
            {
              httpDiskCacheSearchHint.CheckExecutionOptions(owner, ref executionOptions);
            }
            else if (currentExecutionHint is HttpMemoryCacheExecutionHint httpMemoryCacheSearchHint)
            {
              httpMemoryCacheSearchHint.CheckExecutionOptions(owner, ref executionOptions);
            }
          }
        }

        // With the data cache able to act on the result, nothing is pushed and the caller gets
        // null.
        if (OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, Manager, this.ExecutionHints))
        {
          DraritixTrace.WriteLine(owner, executionOptions, "No aggregate pushed: the Draritix Data Cache may act on this result.", "itgenagg044");
          return null;
        }

        // Counted before stripping, so the count after the transform can show whether filters were
        // lost.
        var filtersInUseCount = queryObject?.FilterCount ?? 0;

        var forwardedQueryObject = queryObject;

        // Only forward the filters to the data container when this is enabled: the query engine otherwise
        // never reaches the provider filtered therefore the push-down is not possible and would evaluate
        // an untranslated expression, so the caller falls back to counting locally.
        if (SqlEngine.ForwardFiltersToDataContainers)
        {
          forwardedQueryObject = StripQueryObjectFromAlienFilters(owner, executionOptions, forwardedQueryObject);
        }
        else if (filtersInUseCount > 0)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "No aggregate pushed: filters are not forwarded to data containers.", "itgenagg045");
          return null;
        }

        var fields = this.objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        forwardedQueryObject = QueryObjectTransformationForProvider.Transform(owner, executionOptions, forwardedQueryObject, new(fields.Select(f => f.Name), SqlUtility.ColumnNameComparer));

        // Refuse any aggregated filter that did not survive the stripping: the provider would then answer
        // over more rows than were asked for.
        if ((forwardedQueryObject?.FilterCount ?? 0) != filtersInUseCount)
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"No aggregate pushed: {filtersInUseCount - (forwardedQueryObject?.FilterCount ?? 0):N0} of {filtersInUseCount:N0} filter(s) did not survive the strips, so the platform would answer over more rows than were asked for.",
            "itgenagg055");
          return null;
        }

        // Filter values are aligned with the column types, as for a row fetch.
        SqlUtility.CorrectFilterValueDataTypes(owner, executionOptions, forwardedQueryObject, this.objectDefinition, fields);

        // Only no rotator or a fixed rotator names one container; a rotating table would give an
        // aggregate over just one of its containers.
        if (this.DataContainerRotator is not null && this.DataContainerRotator is not DataContainerRotatorFixed)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "No aggregate pushed: the table rotates over several data containers.", "itgenagg046");
          return null;
        }

        var providerObjectRetriever = this.GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider;

        try
        {
          var (status, aggregates) = providerObjectRetriever.FetchAggregates(owner, executionOptions, sqlExecutionStep, entityFieldCollection, forwardedQueryObject, null, aggregateRequests);

          // A failed status, no answer or a count mismatch yields null; for example two requests
          // answered with one value returns null rather than a partial result.
          if (!status.IsSuccessState() || aggregates is null || aggregates.Length != aggregateRequests.Length)
          {
            return null;
          }

          return aggregates;
        }
        catch (Exception ex)
        {
          // Provider details are added before the rethrow; the outer catch then adds the query
          // object and table name.
          providerObjectRetriever.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

          throw;
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-aggregates-query-object", queryObject?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-aggregates-table-name", this.objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

        throw;
      }
    }

    /// <summary>
    /// Answers all groups of the given aggregates in one request after which the data container side does the grouping
    /// itself. Returns null if the provider does not support <see cref="IDmlProvider.FetchAggregates"/> on this target
    /// or the grouping can not be pushed down, in which case the caller falls back to fetching all rows and grouping
    /// them itself.
    ///
    /// Grouping is only forwarded to the owning data container: the group keys are compared on the data container side
    /// and the resulting key column must denote the same values as a local grouping would compute, which can not be
    /// guaranteed for a rotating (distributed) table or when filters are not evaluated by the data container itself.
    /// </summary>
    [SuppressMessage("Reliability", "CA1031:Do not catch general exception types", Justification = "Only used for aggregates.")]
    public IReadOnlyList<object[]> GetGroupedAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
    {
      // Deny-all: one masked column denies the whole request rather than the one it belongs to, dropping the
      // grouping and falling back to fetch_all_rows would reveal. Grouping columns are checked too, a
      // group-by reveals the column as its values, just not as raw rows.
      if (discretionMask?.IsReadBy(groupingColumns, aggregateRequests) == true)
      {
        // The check runs before the definition check, so a masked request returns null even before
        // execution.
        return null;
      }

      if (this.objectDefinition is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendid790", "Object definition is null", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
      }

      // The recipe receives lambdas instead of results: the provider is looked up only if the
      // recipe calls for it, and it gets null for a rotating rotator, so grouping is pushed down
      // only for no rotator or a fixed one.
      return DataSourceAggregationRecipes.TryGetGroupedAggregates(
        owner, executionOptions, sqlExecutionStep, Manager, this.objectDefinition, this.ExecutionHints,
        forwardFiltersToDataContainers: SqlEngine.ForwardFiltersToDataContainers,
        getBorrowedProvider: () => this.DataContainerRotator is null or DataContainerRotatorFixed
          ? this.GetNextProvider(owner, executionOptions, sqlExecutionStep).Provider
          : null,
        queryObject,
        stripForProjectionLocalisation: (qo) => StripQueryObjectFromAlienFilters(owner, executionOptions, qo),
        projectAway: (qo, fields) => QueryObjectTransformationForProvider.Transform(owner, executionOptions, qo, fields),
        groupingColumns,
        aggregateRequests);
    }

    /// <summary>
    /// Returns without visiting the join conditions, so their subtrees are not walked by this tree.
    /// </summary>
    public override QueryTree VisitJoinConditions(DraritixSQL.JoinConditionsContext context)
    {
      return this;
    }
  }
}
