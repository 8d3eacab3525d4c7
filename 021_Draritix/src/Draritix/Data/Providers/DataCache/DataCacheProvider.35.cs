/*
 * Takes one table partition version of the data cache through its state machine for a single
 * partition, and can also return a replacement data source read back from the cached facts. After
 * checking its inputs and computing the source fingerprint, the method gets or creates the version
 * record and moves it forward one state at a time. 'I' becomes 'V'. 'V' rebuilds the logical
 * partition and overall SQL views when licensed and then becomes 'P'. 'P' becomes 'S' while the
 * facts are batched, row-checked and loaded into the facts table, a disk cache or both, and ends
 * in 'R'. A version that is already 'R' is checked against its maximum age and obsoletion date
 * instead, and when replacement is allowed a ready version is reread, type-checked and wrapped in
 * fingerprint validation as the out result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Provider for Draritix DataCache.
/// </summary>
public partial class DataCacheProvider: GenericServiceDataProvider
{
  /// <summary>
  /// Returns the state letter the version ends in. replacementPartitionData stays null unless all
  /// of these hold: mayReplaceWithCachedData is set, the version ends in 'R' after either starting
  /// in 'R' or being seeded in this call, and the refetch produces a result set. The first
  /// partition of fetchFullDataSet is used twice: it is handed to MaintainTablePartitionVersion,
  /// and it also supplies the rows loaded during seeding.
  /// </summary>
  char MaintainTablePartitionVersionFactsOnePartition(
    GlobalState    owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ObjectDefinition objectDefinition,
    DatabaseColumnDefinitionCollection? resultFields,          
    Lazy<YieldedResultSet>? fetchFullDataSet,
    bool mayReplaceWithCachedData,
    string sourceDataContainerId,
    string partitionCode,
    IDataProvider dataSourceProvider,
    QueryObject originalQueryObject,
    long? maxAgeDataMs,
    decimal version,
    DcTablePartitionVersion? previousReadyTablePartitionVersion,
    string refreshOrigin,
    out PartitionData? replacementPartitionData
    )
  {
    // The object definition and the lazy full data set are needed on every path, so their absence
    // is rejected before any metadata or database work starts.
    if (objectDefinition == null) 
      { throw new DraritixSystemException(owner, executionOptions, "itgendch028", "Object definition is missing."); }

    if (fetchFullDataSet == null)
      { throw new DraritixSystemException(owner, executionOptions, "itgendch392", "Missing full fetched data set."); }

    var tableSqlIdentifier = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    // The query object and result fields are only used when a replacement source is built, so they
    // are demanded only when mayReplaceWithCachedData is true.
    if (mayReplaceWithCachedData && (originalQueryObject == null)) 
      { throw new DraritixSystemException(owner, executionOptions, "itgendch029", $"Query object is missing for '{tableSqlIdentifier}'."); }

    if (mayReplaceWithCachedData && (resultFields == null))
      { throw new DraritixSystemException(owner, executionOptions, "itgendch030", $"Result fields are missing for '{tableSqlIdentifier}'."); }

    // These are the columns of the object as the data source provider defines them. They drive the
    // name mapping, the fact fields built below and the 1000-column limit.
    var definedDataFields = GetObjectColumns(owner, executionOptions, sqlExecutionStep, objectDefinition, dataSourceProvider);     
    
    var numberOfDefinedDataFields = definedDataFields.Count;

    // More than 1000 defined columns is rejected with a translated user message and hint. Exactly
    // 1000 columns still passes, because the test is strictly greater than.
    if (numberOfDefinedDataFields > 1000)
      { throw new DraritixSqlException(owner, executionOptions, "itgendch033", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch033_user_message_par3"), ProviderName, 1000, tableSqlIdentifier), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch033_hint_par2"), 1000, numberOfDefinedDataFields)); }

    // The fingerprint identifies the source container and partition. It is written into every
    // loaded row's fingerprint column and later passed to ValidateFingerprintAsync for the
    // replacement source, so an empty result stops the whole operation here.
    var sourceFingerprint = DetermineFingerPrint(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, partitionCode, 30);

    if (string.IsNullOrEmpty(sourceFingerprint)) 
      { throw new DraritixSystemException(owner, executionOptions, "itgendch399", $"The source fingerprint can not be determined for data container ID '{sourceDataContainerId}' and partition '{partitionCode}'."); }

    // These flags record which states this call passed through and feed the summary trace near the
    // end. wentThroughSeeding also decides three things: whether a failure reverts the state,
    // whether the obsolescence check is skipped, and whether a freshly seeded version may supply
    // replacement data.
    var wentThroughInitializing = false;
    var wentThroughPreparing    = false;
    var wentThroughViewCreation = false;
    var wentThroughSeeding      = false;
    var wentThroughReady        = false;
    var wentThroughObsoleted    = false;

#pragma warning disable CS0618 // Type or member is obsolete
    // Reading Value runs the lazy fetch now. Later reads of Value on the same Lazy return this
    // same result set rather than fetching again.
    var fullDataSet = fetchFullDataSet.Value;

    var firstPartitionData = Array.Empty<PartitionData>();

    // Only the first partition of the fetched set is kept. An empty Data array, or a null first
    // entry, leaves firstPartitionData empty. When a first partition exists, its rows are routed
    // through PassThroughRows before use.
    if (fullDataSet.Data.Length != 0)
      {
        var firstPartition = fullDataSet.Data[0];

        if (firstPartition != null)
          {
            firstPartition.Data = PassThroughRows(firstPartition.Data);
            firstPartitionData = new[] { firstPartition };
          }
      }

    // This data set copies the page size, parallelism and fields of the fetched set but carries at
    // most one partition. It is what the version maintenance call and, on a failed replacement
    // fetch, EnsureTableStructures receive.
    var dataSet = new YieldedResultSet(owner, executionOptions, Manager, fullDataSet.PageSize, fullDataSet.MaximumNumberOfParallelPartitions)
                    {
                      Fields = fullDataSet.Fields,
                      Data = firstPartitionData
                    };
#pragma warning restore CS0618 // Type or member is obsolete

    // Gets or creates the version record for this partition and version number, and returns the
    // container, table and partition it belongs to through out parameters. Everything below works
    // on these objects.
    var tablePartitionVersion = MaintainTablePartitionVersion(owner, executionOptions, sqlExecutionStep, sourceDataContainerId, dataSourceProvider, partitionCode, objectDefinition, version, dataSet, null, null, refreshOrigin, true, out var dataContainer, out var table, out var partition, out _);

    // The version, its table partition, the table and the table's data container are each
    // validated before any field on them is read.
    tablePartitionVersion.Validate(owner, executionOptions);

    var tablePartition1 = tablePartitionVersion.TablePartition;

    tablePartition1.Validate(owner, executionOptions);

    table.Validate(owner, executionOptions);

    var dataContainer1 = table.DataContainer;

    dataContainer1.Validate(owner, executionOptions);

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Maintain table partition version {tablePartitionVersion.Version:N0} in state '{tablePartitionVersion.State}' for data of '{tableSqlIdentifier}' in partition '{partitionCode}' with {numberOfDefinedDataFields:N0} columns, originating from data container '{sourceDataContainerId}'.",
      "itgendci115",
      LoggingLevel.Debug,
      null,
      null,
      null,
      numberOfDefinedDataFields
      );

    var fieldNameMapping = CreateObfuscatedColumnNames(owner, executionOptions, sqlExecutionStep, definedDataFields, $"columns-partition-{tableSqlIdentifier}", 30, "d");     
    // Each defined column is cloned under its mapped facts name. When the clone has no Origin, the
    // defined name is stored there, so later diagnostics can name the source column of a facts
    // column.
    var fields = BuildFactFields(owner, executionOptions, sqlExecutionStep, table, definedDataFields.Select(bt =>
      {
        var result = bt.Clone(owner, executionOptions, fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, bt.Name));

        if (string.IsNullOrEmpty(result.Origin))
          { result.Origin = bt.Name; }

        return result;
      })); 

    // Set before any state handling, so the out parameter is already assigned on every return,
    // including the early return when columns are missing in the backing database.
    replacementPartitionData = null;

    // A version found in 'S' means seeding was started and never finished. If the current user and
    // device started it, it is reset to 'P' and seeded again at once. Otherwise it is reset only
    // when the last seeding began more than 12 hours ago; if not, the call throws.
    if (tablePartitionVersion.State == 'S')
      {
        if ((tablePartitionVersion.ModifiedBy == GetCurrentUser(owner, executionOptions, sqlExecutionStep)) 
           && (tablePartitionVersion.ModifiedAt == GetDeviceId(owner, executionOptions, sqlExecutionStep)))
          {
            {
              // Seeding attempted by current user on current device. Restart seednig anew.

              var reason = $"Reset the state to 'Prepared' since the last seed attempt came from the current user '{GetCurrentUser(owner, executionOptions, sqlExecutionStep)}' and this device '{GetDeviceId(owner, executionOptions, sqlExecutionStep)}'.";

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                reason,
                "itgendci116",
                LoggingLevel.Debug
              ); 

              SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch211", reason, tablePartitionVersion, 'P', maxAgeDataMs);
            }
          }
        else
          {
            // A null DateLastGotSeedingUtc is replaced by the current time, which is never older
            // than twelve hours, so that case throws. Example: a seed started 13 hours ago lies
            // before now minus 12 hours and is reset to 'P'; one started 11 hours ago raises the
            // error, whose hint names the modifying user and device.
            if ((tablePartitionVersion.DateLastGotSeedingUtc ?? DateTime.UtcNow) < DateTime.UtcNow.AddHours(-12))
              {
                var reason = $"Reset the state to 'Prepared' since the last seed attempt came from the current user '{GetCurrentUser(owner, executionOptions, sqlExecutionStep)}' and this device '{GetDeviceId(owner, executionOptions, sqlExecutionStep)}'.";

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  reason,
                  "itgendci117",
                  LoggingLevel.Debug
                ); 

                SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch212", reason, tablePartitionVersion, 'P', maxAgeDataMs);
              }
            else
              { throw new DraritixSqlException(owner, executionOptions, "itgendch021", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch021_user_message_par2"), tablePartitionVersion.Label, tablePartitionVersion.DateLastGotSeedingUtc), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch021_hint_par3"), tablePartitionVersion.ModifiedBy, tablePartitionVersion.ModifiedAt, 12)); }
          }
      }

    // Captured after any reset of 'S' to 'P', so a restarted seed is recorded as 'P' here. Later,
    // a version only counts as already ready for replacement when this value is 'R'.
    var stateInitial = tablePartitionVersion.State;

    // A new version moves straight on to 'V', so the view step below runs in the same call.
    if (tablePartitionVersion.State == 'I')
      {
        wentThroughInitializing = true;

        SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch213", null, tablePartitionVersion, 'V', maxAgeDataMs);
      }

    // Runs on every call, whatever the state, and adds any fact field the facts table lacks,
    // before views are built or rows are loaded.
    AddMissingColumns(owner, executionOptions, sqlExecutionStep, fields);

    // Both branches of the license check end by setting 'P', so a version leaves 'V' either way.
    // The views are only built when the logical view module is licensed and the table's flags ask
    // for them.
    if (tablePartitionVersion.State == 'V')
      {
        // Check for a partition-specific view whether desired; create or replace.

        if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlDCLogicalView"))
          {
            // The backing provider supplies identifier escaping, the maximum identifier length and
            // view maintenance. tableSelfReference is the container name rendered as a SQL string
            // literal, so every view row carries it as a constant.
            var ansiSqlProviderBase = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

            var tableSelfReference = ansiSqlProviderBase.ValueAsSqlValue(owner, executionOptions, dataContainer1.Name, "varchar2");

            // Maps each logical view column to the facts-table audit column that feeds it. Every
            // entry is emitted with the facts alias prefix and is always included in the select
            // list.
            var requiredFields = new Dictionary<string, string>
                                 {
                                   { "dc$date_created", DateCreatedColumn(owner, executionOptions) },
                                   { "dc$created_by", CreatedByColumn(owner, executionOptions) },
                                   { "dc$created_at", CreatedAtColumn(owner, executionOptions) },
                                   { "dc$session_created", SessionCreatedColumn(owner, executionOptions) },
                                   { "dc$transaction_created", TransactionCreatedColumn(owner, executionOptions) },
                                   { "dc$date_modified", DateModifiedColumn(owner, executionOptions) },
                                   { "dc$modified_by", ModifiedByColumn(owner, executionOptions) },
                                   { "dc$modified_at", ModifiedAtColumn(owner, executionOptions) },
                                   { "dc$session_modified", SessionModifiedColumn(owner, executionOptions) },
                                   { "dc$transaction_modified", TransactionModifiedColumn(owner, executionOptions) },
                                   { "dc$orig_system_group", OrigSystemGroupColumn(owner, executionOptions) },
                                   { "dc$orig_system_reference", OrigSystemReferenceColumn(owner, executionOptions) },
                                   { "dc$sourcing_date", SourcingDateColumn(owner, executionOptions) },
                                   { "dc$sourcing_distance", SourcingDistanceColumn(owner, executionOptions) }
                                 };

            // Item1 is the SQL source expression, Item2 says whether it gets the facts alias
            // prefix, and Item3 says whether it is always included. An entry with Item3 false
            // appears in a view only when its expression names a column found in the facts table;
            // "ptn.name" and the container literal are emitted without prefix.
            var tpnRequiredFields = new Dictionary<string, Tuple<string, bool, bool>>
                                    {
                                      { "dc$id", new Tuple<string, bool, bool>(IdColumn(owner, executionOptions), true, true) },
                                      { "dc$partition", new Tuple<string, bool, bool>("ptn.name", false, false) },
                                      { "dc$tpn_id", new Tuple<string, bool, bool>(TablePartitionVersionIdColumn(owner, executionOptions), true, true) },
                                      { "dc$ptn_id", new Tuple<string, bool, bool>(PartitionIdColumn(owner, executionOptions), true, true) },
                                      { "dc$data_container_id", new Tuple<string, bool, bool>(tableSelfReference, false, false) },
                                      { "dc$program", new Tuple<string, bool, bool>(ProgramColumn(owner, executionOptions), false, false) },
                                      { "dc$fingerprint", new Tuple<string, bool, bool>(FingerprintColumn(owner, executionOptions), true, true) }
                                    };

            if (table.LogicalViewPartitionActiveFlag == 'Y')
              {
                var logEntries = new List<DcEventLog>();
                var now1       = DateTime.UtcNow;

                // The read lock covers only the consistency checks and is released in the finally
                // block even when a check throws. Inside it, partitionLock2 encloses containerLock
                // and then partitionLock, and versionLock is taken on its own afterwards.
                cacheLock.EnterReadLock();

                try
                  {
                    tablePartition1.Validate(owner, executionOptions);
                    tablePartition1.Partition.Validate(owner, executionOptions);
                    tablePartition1.Partition.DataContainer.CheckConsistency(owner, executionOptions);

                    logEntries.AddRange(logEntries);

                    lock (partitionLock2)
                      {
                        lock (containerLock)
                          {
                            table.CheckConsistency(owner, executionOptions);
                            logEntries.AddRange(logEntries);
                          }

                        lock (partitionLock)
                          {
                            tablePartition1.Partition.CheckConsistency(owner, executionOptions);
                            logEntries.AddRange(logEntries);
                          }
                      }

                    lock (versionLock)
                      {
                        tablePartitionVersion.CheckConsistency(owner, executionOptions);

                        logEntries.AddRange(logEntries);
                      }
                  }
                finally
                  {
                    cacheLock.ExitReadLock();
                  }

                // The alias is "t" followed by the version ID. Example: version ID 42 gives "t42",
                // three characters long, which is used below to size the column padding.
                var tpnFactsAlias = $"t{tablePartitionVersion.Id}";
                var tpnFactsAliasLength = tpnFactsAlias.Length;

                // Create partition view on facts table.

                var viewFirstLine = true;

                var viewDefinitionSb = new StringBuilder(512);

                // The facts table's current column names decide which optional entries make it
                // into the view. For the partition view a null result throws; the overall view
                // path below substitutes an empty set instead.
                var definedViewFieldNames = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, true);

                if (definedViewFieldNames is null)
                  { throw new DraritixSystemException(owner, executionOptions, "itgendci423", "Missing fields in table."); }

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Facts table '{table.FactsTableName}' has {definedViewFieldNames.Count:N0} columns.",
                  "itgendci118", 
                  LoggingLevel.Debug,
                  null,
                  null,
                  null,
                  definedViewFieldNames.Count);

                // Width that aligns the " as " keyword across lines. Example: with a maximum
                // identifier length of 30, this gives 30 + 1 + 12 = 43. A prefixed column under
                // alias "t42" then pads its source to 43 − 4 = 39 characters, so prefix plus
                // source always fill 43.
                var paddingSize = ansiSqlProviderBase.GetSqlIdentifierMaximumLength(owner, executionOptions) + ".".Length + 12;

                // The select list is built from three sources in this order: the version fixed
                // columns, then the mapped data columns, then the audit columns. That order is the
                // order of the columns in the view.
                foreach (var group in 
                  tpnRequiredFields
                    .Select(bt => new
                                  {
                                    FieldInFacts = bt.Key,
                                    FieldValue = bt.Value.Item1,
                                    IsTableColumn = true,
                                    ShouldPrefix = bt.Value.Item2,
                                    IsGenerated = bt.Value.Item3
                                  })
                    .Concat(
                          fieldNameMapping.ToDictionaryUnobfuscatedAsKey(owner, executionOptions)
                            .Select(bt => new
                                          {
                                            FieldInFacts = bt.Key,
                                            FieldValue = bt.Value,
                                            IsTableColumn = false,
                                            ShouldPrefix = true,
                                            IsGenerated = true
                                          }))
                    .Concat(
                        requiredFields
                          .Select(bt => new
                                        {
                                          FieldInFacts = bt.Key,
                                          FieldValue = bt.Value,
                                          IsTableColumn = true,
                                          ShouldPrefix = true,
                                          IsGenerated = true
                                        })))
                  {
                    // Only table columns have a standard name. Mapped data columns get null here,
                    // so they never count as present in the backing table; they are included
                    // because they are flagged as generated.
                    string? standardFieldName;

                    if (group.IsTableColumn)
                      { standardFieldName = group.FieldValue;}
                    else
                      { standardFieldName = null; }

                    var columnDefinedInBackingTable = !string.IsNullOrEmpty(standardFieldName) && definedViewFieldNames.Contains(standardFieldName);
                    var fipriroMexs = MapFactsColumnNameToUnescapedViewColumnName(owner, executionOptions, sqlExecutionStep, group.FieldInFacts);

                    // The first emitted column starts with "select " and every later one with ",
                    // ". Both are seven characters, so all source expressions start in the same
                    // text column.
                    if (group.IsGenerated || columnDefinedInBackingTable)
                      {
                        if (viewFirstLine)
                          {
                            viewDefinitionSb.Append("select ");
                            viewFirstLine = false;
                          }
                        else
                          { viewDefinitionSb.Append(",      "); }

                        int prefixSize;

                        if (group.ShouldPrefix)
                          {
                            viewDefinitionSb.Append(tpnFactsAlias);
                            viewDefinitionSb.Append(".");

                            prefixSize = (tpnFactsAliasLength + ".".Length);
                          }
                        else
                          { prefixSize = 0; }

                        string fieldSource;

                        // Mapped data columns are written as their raw mapped name. Table columns
                        // are written as an escaped identifier built from the standard name.
                        if (string.IsNullOrEmpty(standardFieldName)) 
                          { fieldSource = group.FieldValue; }
                        else
                          { fieldSource = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardFieldName, false, false); }

                        // PadRight only pads and never truncates. A source longer than the width
                        // is written whole and simply pushes that line's " as " further right.
                        viewDefinitionSb.Append(fieldSource.PadRight(paddingSize - prefixSize));

                        // Every emitted column needs a view column name. An empty mapping result
                        // aborts, after the source text has been appended but before the alias is
                        // written.
                        if (string.IsNullOrEmpty(fipriroMexs))
                          { throw new DraritixSystemException(owner, executionOptions, "itgendch406", $"The name of the logical partition view column could not be determined for the column '{group.FieldInFacts}' in facts table '{table.FactsTableName}' of table '{table.FullQualifiedName}'."); }

                        viewDefinitionSb.Append(" as ");
                        viewDefinitionSb.AppendLine(ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, fipriroMexs, true, false));
                      }
                  }

                var viewDefinition = viewDefinitionSb.ToString();
                string viewName;

                // The partition's view code sits between the table's prefix and postfix, except
                // that code "DEFAULT" is left out. Example: prefix "v_", code "EU" and postfix
                // "_p" give "v_EU_p", while DEFAULT gives "v__p".
                if (partition.ViewCode == "DEFAULT")
                  { viewName = $"{table.LogicalViewPartitionViewNamePrefix}{table.LogicalViewPartitionViewNamePostfix}"; }
                else
                  { viewName = $"{table.LogicalViewPartitionViewNamePrefix}{partition.ViewCode}{table.LogicalViewPartitionViewNamePostfix}"; }

                viewName = MapLogicalViewName(owner, executionOptions, sqlExecutionStep, viewName);
              
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Maintain logical partition view '{viewName}' on source table '{table.FullQualifiedName}' for table partition version ID {tablePartitionVersion.Id:N0}: {tablePartitionVersion.Label}.",
                  "itgendci119",
                  LoggingLevel.Debug);

                var now = DateTime.UtcNow;

                var factsTableSqlIdentifier            = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, table.FactsTableName, true, false);
                var tablePartitionVersionTableSqlName  = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, TablePartitionTableVersionFullName, true, false);
                var tablePartitionTableSqlIdentifier   = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, TablePartitionTableFullName, true, false);
                var partitionId                        = tablePartition1.Partition.Id;

                const string tablePartitionTableAlias = "tpn";

                // The view text is the select list, then a comment header naming the view, table,
                // partition and container, then the from and join clauses. All of it goes into the
                // checksum below, so a change in any of these names alters the checksum and causes
                // the view to be rebuilt.
                var sqlPartitionViewSb = new StringBuilder(1024);
                sqlPartitionViewSb.Append(viewDefinition);
                sqlPartitionViewSb.AppendLine("/*");
                sqlPartitionViewSb.AppendLine($" * Partition specific view '{viewName}'.");
                sqlPartitionViewSb.AppendLine($" * Maintained by {ProviderName} Logical View.");
                sqlPartitionViewSb.AppendLine(" * Do not manually alter or drop.");
                sqlPartitionViewSb.AppendLine(" *");
                sqlPartitionViewSb.AppendLine($" * Table ID:         {table.Id}");
                sqlPartitionViewSb.AppendLine($" * Call Safe Name:   {table.FullQualifiedName}");
                sqlPartitionViewSb.AppendLine($" * Partition ID:     {partition.Id}");
                sqlPartitionViewSb.AppendLine($" * Partition Name:   {partition.Name}");
                sqlPartitionViewSb.AppendLine($" * Data Container:   {dataContainer.Name}");
                sqlPartitionViewSb.AppendLine(" *");
                sqlPartitionViewSb.AppendLine(" * (C) Draritix Software B.V., the Netherlands (https://draritix.example)");
                sqlPartitionViewSb.AppendLine(" */");
                // Facts are joined to version records that are active ('Y'), and to the partition
                // row with this partition's ID. The rows are further limited to facts of this
                // partition ID and to versions of this table and partition, so the view shows only
                // the active version data of one partition.
                sqlPartitionViewSb.AppendLine($"from   {factsTableSqlIdentifier} {tpnFactsAlias}");
                sqlPartitionViewSb.AppendLine($"join   {tablePartitionVersionTableSqlName} {tablePartitionTableAlias}");
                sqlPartitionViewSb.AppendLine($"on     {tablePartitionTableAlias}.id          = {tpnFactsAlias}.{TablePartitionVersionIdColumn(owner, executionOptions)}");
                sqlPartitionViewSb.AppendLine($"and    {tablePartitionTableAlias}.active_flag = 'Y'");
                sqlPartitionViewSb.AppendLine($"join   {tablePartitionTableSqlIdentifier} ptn");
                sqlPartitionViewSb.AppendLine($"on     ptn.id          = {partitionId}");
                sqlPartitionViewSb.AppendLine($"where  {tpnFactsAlias}.{PartitionIdColumn(owner, executionOptions)} = {partitionId}");
                sqlPartitionViewSb.AppendLine($"and    {tablePartitionTableAlias}.tbe_id      = {table.Id}");
                sqlPartitionViewSb.AppendLine($"and    {tablePartitionTableAlias}.ptn_id      = {partition.Id}");
                sqlPartitionViewSb.AppendLine();

                var sqlPartitionView = sqlPartitionViewSb.ToString();

                // The checksum of the whole view text is lowercased before it is compared with the
                // one stored on the table partition, so only a change in the text leads to
                // MaintainView.
                var md5 = Encryption.DetermineChecksum(owner, executionOptions, sqlPartitionView).ToLower();

                DcEventLog logEntry;

                // Avoid metadata conflicts.

                if (tablePartition1.LogicalPartitionViewMd5 != md5)
                  {
                    using var releaser = KeyedLock.Enter(tablePartition1.LogicalPartitionViewMd5 ?? md5);

                    if (tablePartition1.LogicalPartitionViewMd5 != md5)
                      {
                        // The new checksum and view name are stored on the table partition, the
                        // view is created or replaced, the event is counted, and the table
                        // partition record is saved with UpdateTablePartitionView.
                        tablePartition1.LogicalPartitionViewMd5 = md5;
                        tablePartition1.LogicalPartitionViewName = viewName;

                        ansiSqlProviderBase.MaintainView(owner, executionOptions, sqlExecutionStep, viewName, sqlPartitionView, true, out _);

                        CountEvent(owner, executionOptions, sqlExecutionStep, "count-backing-maintain-logical-partition-view", 1);

                        tablePartitionVersion.DateLogicalPartitionViewLastGotCreatedUtc = now;

                        logEntry = new DcEventLog(owner, executionOptions, "itgendch039", "Created table partition version view '" + viewName + "'", partition.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, partition.Id, now1, viewName, null, null, null, null, null, null, tablePartitionVersion.Label, null, null);

                        UpdateTablePartitionView(owner, executionOptions, sqlExecutionStep, "itgendch462", tablePartition1);
                      }
                    else
                      {
                        // Two different "no maintenance" codes tell apart a checksum that matched
                        // only after waiting for the lock (itgendch276) and one that matched at
                        // the first check (itgendch255).
                        logEntry = new DcEventLog(owner, executionOptions, "itgendch276", $"No maintenance necessary on table partition version view '{viewName}'", partition.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, partition.Id, now1, viewName, null, null, null, null, null, null, tablePartitionVersion.Label, null, null);
                      }
                  }
                else
                  {
                    logEntry = new DcEventLog(owner, executionOptions, "itgendch255", $"No maintenance necessary on table partition version view '{viewName}'", partition.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, now1, viewName, null, null, null, null, null, null, tablePartitionVersion.Label, null, null);
                  }

                // Exactly one event log entry is registered for the partition view, whichever of
                // the three branches produced it.
                RegisterEventLog(owner, executionOptions, sqlExecutionStep, logEntry, false);
              }
            else
              { 
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"No partition-specific view requested on table '{table.FullQualifiedName}' when updating facts table '{table.FactsTableName}'.",
                  "itgendci120",
                  LoggingLevel.Debug);
              }

            // The overall view spans every partition of the table. It is built only when the
            // table's overall flag is 'Y' and the mapped overall view name is not empty.
            if (table.LogicalViewOverallActiveFlag == 'Y')
              {
                var now1 = DateTime.UtcNow;

                // Create/replace overall view over all partition views.

                var overallViewName = MapLogicalViewName(owner, executionOptions, sqlExecutionStep, table.LogicalViewOverallViewName);

                if (!string.IsNullOrEmpty(overallViewName))
                  {
                    // The count of versions summed over all table partitions is read while
                    // partitionLock2 and versionLock are held, because it walks the version
                    // collections of every partition.
                    lock (partitionLock2)
                      {
                        lock (versionLock)
                          {
                            DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              $"Maintain logical view '{overallViewName}' across all {table.TablePartitions.Sum(bt => bt.TablePartitionVersions.Count):N0} table partition versions.",
                              "itgendci121",
                              LoggingLevel.Debug,
                              null,
                              null,
                              null,
                              table.TablePartitions.Sum(bt => bt.TablePartitionVersions.Count));
                          }
                      }

                    // Here the alias is "t" plus the table ID, not the version ID, since the view
                    // covers the versions of all partitions.
                    var tpnFactsAlias = $"t{table.Id}";
                    var tpnFactsAliasLength = tpnFactsAlias.Length;

                    var viewFirstLine = true;

                    var overallViewDefinitionSb = new StringBuilder(512);

                    // A null column set becomes an empty one. In that case only entries flagged as
                    // generated are emitted, instead of the method throwing as the partition view
                    // path does.
                    var definedViewFieldNames = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, true) ?? new HashSet<string>();

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Facts table '{table.FactsTableName}' has {definedViewFieldNames.Count:N0} columns.",
                      "itgendci122",
                      LoggingLevel.Debug,
                      null,
                      null,
                      null,
                      definedViewFieldNames.Count);

                    var overallPaddingSize = ansiSqlProviderBase.GetSqlIdentifierMaximumLength(owner, executionOptions) + ".".Length + 12;

                    foreach (var group in tpnRequiredFields
                                            .Select(bt => new
                                                          {
                                                            FieldInFacts = bt.Key,
                                                            FieldValue = bt.Value.Item1,
                                                            IsTableColumn = true,
                                                            ShouldPrefix = bt.Value.Item2,
                                                            IsGenerated = bt.Value.Item3     
                                                          })
                                            .Concat(fieldNameMapping.ToDictionaryUnobfuscatedAsKey(owner, executionOptions).Select(bt => new
                                                                                          {
                                                                                            FieldInFacts = bt.Key,
                                                                                            FieldValue = bt.Value,
                                                                                            IsTableColumn = false,
                                                                                            ShouldPrefix = true,
                                                                                            IsGenerated = true
                                                                                          }))
                                            .Concat(requiredFields
                                                     .Select(bt => new
                                                                   {
                                                                     FieldInFacts = bt.Key,
                                                                     FieldValue = bt.Value,
                                                                     IsTableColumn = true,
                                                                     ShouldPrefix = true,
                                                                     IsGenerated = true
                                                                   })))
                      {
                        string? standardFieldName;

                        // Unlike the partition view, the source expression is first standardized
                        // by the backing provider before it is looked up in the facts table's
                        // column names and escaped.
                        if (group.IsTableColumn)
                          { standardFieldName = ansiSqlProviderBase.GetStandardizedIdentifier(owner, executionOptions, group.FieldValue, true);}
                        else
                          { standardFieldName = null; }

                        var columnDefinedInBackingTable = !string.IsNullOrEmpty(standardFieldName) && definedViewFieldNames.Contains(standardFieldName);

                        var fipriroMexs = MapFactsColumnNameToUnescapedViewColumnName(owner, executionOptions, sqlExecutionStep, group.FieldInFacts);

                        if (group.IsGenerated || columnDefinedInBackingTable)
                          {
                            if (viewFirstLine)
                              {
                                overallViewDefinitionSb.Append("select ");
                                viewFirstLine = false;
                              }
                            else
                              { overallViewDefinitionSb.Append(",      "); }

                            int prefixSize;

                            if (group.ShouldPrefix)
                              {
                                overallViewDefinitionSb.Append(tpnFactsAlias);
                                overallViewDefinitionSb.Append(".");

                                prefixSize = (tpnFactsAliasLength + ".".Length);
                              }
                            else
                              { prefixSize = 0; }

                            string fieldSource;

                            if (string.IsNullOrEmpty(standardFieldName)) 
                              { fieldSource = group.FieldValue; }
                            else
                              { fieldSource = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardFieldName, false, false); }

                            overallViewDefinitionSb.Append(fieldSource.PadRight(overallPaddingSize - prefixSize));

                            if (string.IsNullOrEmpty(fipriroMexs))
                              { throw new DraritixSystemException(owner, executionOptions, "itgendch407", $"The name of the logical overall view column could not be determined for the column '{group.FieldInFacts}' in facts table '{table.FactsTableName}' of table '{table.FullQualifiedName}'."); }

                            overallViewDefinitionSb.Append(" as ");
                            overallViewDefinitionSb.AppendLine(ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, fipriroMexs, true, false));
                          }
                      }

                    var viewDefinitionTotal = overallViewDefinitionSb.ToString();

                    var now = DateTime.UtcNow;

                    var factsTableSqlName               = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, table.FactsTableName, true, false);
                    var tablePartitionVersionTableSqlName = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, TablePartitionTableVersionFullName, true, false);
                    var tablePartitionTableSqlName      = ansiSqlProviderBase.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, TablePartitionTableFullName, true, false);
                    const string tablePartitionTableAlias = "tpn";

                    var sqlViewTableSb = new StringBuilder(1024);
                    sqlViewTableSb.Append(viewDefinitionTotal);
                    sqlViewTableSb.AppendLine("/*");
                    sqlViewTableSb.AppendLine($" * Overall view for the table '{table.FullQualifiedName}'.");
                    sqlViewTableSb.AppendLine($" * Maintained by {ProviderName} Logical View.");
                    sqlViewTableSb.AppendLine(" * Do not manually alter or drop.");
                    sqlViewTableSb.AppendLine(" *");
                    sqlViewTableSb.AppendLine($" * Table ID:         {table.Id}");
                    sqlViewTableSb.AppendLine($" * Call Safe Name:   {table.FullQualifiedName}");
                    sqlViewTableSb.AppendLine(" *");
                    sqlViewTableSb.AppendLine(" * (C) Draritix Software B.V., the Netherlands (https://draritix.example)");
                    sqlViewTableSb.AppendLine(" */");

                    // Starts from the version table and joins the facts by version ID and the
                    // partition through tpn.ptn_id. It keeps only active versions of this table,
                    // so the view gathers every partition's active version.
                    sqlViewTableSb.AppendLine($"from   {tablePartitionVersionTableSqlName} {tablePartitionTableAlias}");
                    sqlViewTableSb.AppendLine($"join   {factsTableSqlName} {tpnFactsAlias}");
                    sqlViewTableSb.AppendLine($"on     {tpnFactsAlias}.{TablePartitionVersionIdColumn(owner, executionOptions)} = tpn.id");
                    sqlViewTableSb.AppendLine($"join   {tablePartitionTableSqlName} ptn");
                    sqlViewTableSb.AppendLine("on     ptn.id = tpn.ptn_id");
                    sqlViewTableSb.AppendLine("where  tpn.active_flag = 'Y'");
                    sqlViewTableSb.AppendLine($"and    tpn.tbe_id      = {table.Id}");
                    sqlViewTableSb.AppendLine();

                    var sqlViewTable = sqlViewTableSb.ToString();

                    var sqlViewTableMd5 = Encryption.DetermineChecksum(owner, executionOptions, sqlViewTable).ToLower();

                    DcEventLog logEntry;

                    // Also avoid metadata conflicts.

                    if (sqlViewTableMd5 != table.LogicalOverallViewMd5)
                      {
                        using var releaser = KeyedLock.Enter(table.LogicalOverallViewMd5 ?? sqlViewTableMd5);

                        if (sqlViewTableMd5 != table.LogicalOverallViewMd5)
                          {
                            table.LogicalOverallViewMd5 = sqlViewTableMd5;

                            ansiSqlProviderBase.MaintainView(owner, executionOptions, sqlExecutionStep, overallViewName, sqlViewTable, true, out _);

                            CountEvent(owner, executionOptions, sqlExecutionStep, "count-backing-maintain-logical-overall-view", 1);

                            table.DateLogicalViewLastGotCreatedUtc = now;

                            logEntry = new DcEventLog(owner, executionOptions, "itgendch040", "Created overall view '" + overallViewName + "'", partition.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, partition.Id, now1, overallViewName, null, null, null, null, dataContainer1.Label, table.Label, tablePartitionVersion.Label, tablePartition1.Label, tablePartition1.Partition.Label);

                            UpdateTable(owner, executionOptions, sqlExecutionStep, "itgendch259", table);
                          }
                        else
                          {
                            logEntry = new DcEventLog(owner, executionOptions, "itgendch275", $"No maintenance needed of overall view '{overallViewName}'", partition.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, partition.Id, now1, overallViewName, null, null, null, null, dataContainer1.Label, table.Label, tablePartitionVersion.Label, tablePartition1.Label, tablePartition1.Partition.Label);
                          }
                      }
                    else
                      {
                        logEntry = new DcEventLog(owner, executionOptions, "itgendch256", $"No maintenance needed of overall view '{overallViewName}'", partition.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, partition.Id, now1, overallViewName, null, null, null, null, dataContainer1.Label, table.Label, tablePartitionVersion.Label, tablePartition1.Label, tablePartition1.Partition.Label);
                      }

                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, logEntry, false);
                  }
                else
                  {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"The overall view for table '{table.FullQualifiedName}' could not be created: no view name defined.",
                      "itgendci123",
                      LoggingLevel.Debug);
                  }
              }
            else
              { 
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"No overall view requested on table '{table.FullQualifiedName}' when updating facts table '{table.FactsTableName}'.",
                  "itgendci124",
                  LoggingLevel.Debug
                );
              }

            string? logInfo = null;

            // After the view step the version moves to 'P' with no log text, so the seeding block
            // below runs in this same call.
            SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch215", logInfo, tablePartitionVersion, 'P', maxAgeDataMs);
          }
        else
          { 
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "No action on logical views. Data Cache logical view maintenance is not licensed.",
              "itgendci125",
              LoggingLevel.Debug);

            string? logInfo = null;

            // Without a license no views are touched, but the version still moves to 'P' so
            // seeding is not blocked.
            SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch410", logInfo, tablePartitionVersion, 'P', maxAgeDataMs); 
          }

        // Set whenever the 'V' step ran, even when no views were licensed or requested.
        wentThroughViewCreation = true;
      }

    if (tablePartitionVersion.State == 'P') 
      { 
        // Seed.

        const int semiBatchSize = 25000;

        // semiBatchSize only sets how often progress is traced and logged. It has no effect on how
        // rows are grouped for loading.
        wentThroughPreparing = true;

        var seedingLogInfo = $"Seed facts table '{table.FactsTableName}' for table '{table.Label}'.";

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          seedingLogInfo,
          "itgendci126",
          LoggingLevel.Debug);

        // The version is marked 'S' before any facts are deleted or loaded. A concurrent or later
        // call that finds it unfinished goes through the stale-seed handling at the start of the
        // method.
        SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch214", seedingLogInfo, tablePartitionVersion, 'S', maxAgeDataMs);

        try
          {
            // Determine storage locations.

            var storedInCacheFlag = _storeDataInCache;
            var encryptData = _encryptDataInCache;
            var compressInCache = _compressDataInCache;

            string? dataFileNamePath;

            if (storedInCacheFlag)
              {
                var subFolder = string.IsNullOrEmpty(_cacheSubFolder) ? "default" : _cacheSubFolder;

                if (string.IsNullOrEmpty(_cacheFolder))
                  { throw new DraritixSystemException(owner, executionOptions, "itgendci425", "Missing data cache cache folder."); }

                if (string.IsNullOrEmpty(EnvironmentId))
                  { throw new DraritixSystemException(owner, executionOptions, "itgendci426", "Missing environment ID."); }

                // Example: cache folder "C:\cache", no sub folder and environment "prod" give
                // C:\cache\default\prod\ followed by the version's cache file name. A missing
                // cache folder or environment ID throws before any data is touched.
                dataFileNamePath = Path.Combine(_cacheFolder, subFolder, EnvironmentId, tablePartitionVersion.GetCacheFileName(owner, executionOptions));
              }
            else
              { dataFileNamePath = null; }

            // Purge facts possibly left behind by an earlier attempt for this table partition version.

            var factsTable = tablePartition1.Table;

            factsTable.Validate(owner, executionOptions);

            // Deletes facts that already carry this version, so a reseed after a failed or reset
            // attempt does not duplicate rows. An event log entry is written only when at least
            // one row was removed.
            var numberOfDeletedRows = DeleteFactsTablePartitionVersions(owner, executionOptions, sqlExecutionStep, factsTable.FactsTableName, new HashSet<DcTablePartitionVersion> { tablePartitionVersion }, factsTable, false, false, "maintain", null);

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Pre-load clean of facts in '{factsTable.FactsTableName}' for table partition version ID #{tablePartitionVersion.Id} (version {tablePartitionVersion.Version}) deleted {numberOfDeletedRows:N0} rows.",
              "itgendci127",
              LoggingLevel.Debug,
              null,
              null,
              null,
              numberOfDeletedRows);

            if (numberOfDeletedRows > 0)
              {
                RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch617", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch617_user_message_par3"), tablePartitionVersion.Id, table.FactsTableName, numberOfDeletedRows), table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, null, null, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);
              }

            // Obtain the data.

            var dataInDotnetSqlDataReader = fetchFullDataSet.Value;

            #pragma warning disable CS0618 // Type or member is obsolete

            var dataInCfsResultSp = dataInDotnetSqlDataReader.Data.FirstOrDefault();

            #pragma warning restore CS0618 // Type or member is obsolete

            // A missing first partition aborts, with the partition code added to the exception
            // data for diagnostics.
            if (dataInCfsResultSp is null)
              { 
                var exception = new DraritixSystemException(owner, executionOptions, "itgendch020", $"Could not retrieve data set for partition '{partitionCode}' of '{table.FullQualifiedName}'.");
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);
                throw exception; 
              }

            // Positions of the four fixed columns in the fact fields. Every loaded row gets its
            // version ID, partition ID and fingerprint written at these positions, and the ID
            // position is used for the row check. A missing field throws before any row is read.
            if (!fields.TryGetField(owner, executionOptions, IdColumn(owner, executionOptions), out var fieldDefinitionId))
              { throw new DraritixSystemException(owner, executionOptions, "itgendch277", $"Could not find field '{IdColumn(owner, executionOptions)}' in target data set."); }

            var idPosition = fieldDefinitionId.Position;

            if (!fields.TryGetField(owner, executionOptions, FingerprintColumn(owner, executionOptions), out var fieldDefinitionSourceFingerprint))
              { throw new DraritixSystemException(owner, executionOptions, "itgendch393", $"Could not find field '{FingerprintColumn(owner, executionOptions)}' in target data set."); }

            var contentFingerprintPosition = fieldDefinitionSourceFingerprint.Position;

            if (!fields.TryGetField(owner, executionOptions, TablePartitionVersionIdColumn(owner, executionOptions), out var fieldDefinitionTablePartitionId))
              { throw new DraritixSystemException(owner, executionOptions, "itgendch174", $"Could not find field '{TablePartitionVersionIdColumn(owner, executionOptions)}' in target data set."); }

            var tablePartitionPosition = fieldDefinitionTablePartitionId.Position;

            if (!fields.TryGetField(owner, executionOptions, PartitionIdColumn(owner, executionOptions), out var fieldDefinitionPartitionId))
              { throw new DraritixSystemException(owner, executionOptions, "itgendch176", $"Could not find field '{PartitionIdColumn(owner, executionOptions)}' in target data set."); }

            var partitionPosition = fieldDefinitionPartitionId.Position;

            var ansiSqlProviderDestination = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

            var tablePartitionVersionValueTablePartition = tablePartitionVersion.Id;
            var tablePartitionValuePartition = tablePartition1.Partition.Id;
            long destinationFilteredRowCounter = 0;
            long totalPartialDestinationFilteredRowCounter = 0;
            long destinationEstimatedSizeCharacters = 0;

            var destinationSource = ExtensionMethods.ToEnumerable(dataInCfsResultSp.Data, CancellationToken.None);

            IEnumerable<IEnumerable<ISparseArray>> seedGroups;

            // When facts also go to the disk cache, all rows form a single group. Otherwise the
            // group size comes from MaxBatchGrouping if configured, else from the connector's
            // batched-insert row limit, else 2500. Example: 10,000 rows with the default give four
            // groups of 2500.
            if (storedInCacheFlag)
              {
                seedGroups = new List<IEnumerable<ISparseArray>> { destinationSource };

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Do not split data in batches since the facts will be stored also on disk.",
                  "itgendci128",
                  LoggingLevel.Debug);
              }
            else
              {
                long batchSize;

                if (MaxBatchGrouping.HasValue)
                  {
                    batchSize = MaxBatchGrouping.Value;

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Use explicitly configured value of {batchSize:N0} as batch grouping size.",
                      "itgendci129",
                      LoggingLevel.Debug,
                      null,
                      null,
                      null,
                      batchSize);
                  }
                else if (ansiSqlProviderDestination.MaxNumberOfRowsInBatchedInsert.HasValue)
                  {
                    batchSize = ansiSqlProviderDestination.MaxNumberOfRowsInBatchedInsert.Value;

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Use connector-specific value of {batchSize:N0} as batch grouping size.",
                      "itgendci130",
                      LoggingLevel.Debug,
                      null,
                      null,
                      null,
                      batchSize);
                  }
                else
                  {
                    batchSize = 2500;

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Use default value of {batchSize:N0} as batch grouping size.",
                      "itgendci131",
                      LoggingLevel.Debug,
                      null,
                      null,
                      null,
                      batchSize);
                  }

                seedGroups = destinationSource.GroupPer(owner, executionOptions, batchSize);
              }

            // loadedRowCounter counts rows loaded before the current group.
            // destinationOrderedRowCounter holds the row count at the last progress event.
            // totalPartialDestinationFilteredRowCompressedCounter counts rows that had to be
            // compressed here.
            long loadedRowCounter = 0;
            long totalPartialDestinationFilteredRowCompressedCounter = 0;
            // The decimal value −1 is placed in the ID position only while a row is being checked.
            var idCheckValue = DataUtility.ConvertTo(owner, executionOptions, DotnetDataType.GetType(owner, executionOptions, "decimal", false), -1, null, false);
            var groupNumber = 0;
            long destinationOrderedRowCounter = 0;
            var timeStampLastTrace = DateTime.UtcNow;

            try
              {
                // Each group gets its own result set, column position map, constants and shared
                // object store. The group is checked row by row, then loaded into the database
                // and/or saved to disk before the next group is read.
                foreach (var countingSource in seedGroups)
                  {
                    var timeStampStarted = DateTime.UtcNow;

                    var partitionData = new ResultSet(owner, executionOptions, Manager, "itgendci367", QueryTreeType.PartialResultSet);
                    partitionData.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, fields.Values);

                    var numberOfTargetColumns = partitionData.Fields.Count;

                    // Maps each source column position to the target position of its mapped facts
                    // name, so a row's used positions can be copied straight across.
                    var sourceColumnPositionsToTargetPositions = new int[numberOfTargetColumns];

                    for (var i = 0; i < dataInDotnetSqlDataReader.Fields.Count; i++)
                      {
                        sourceColumnPositionsToTargetPositions[i] = partitionData.Fields.GetPositionByColumnNameSafe(owner, executionOptions, fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, dataInDotnetSqlDataReader.Fields[i].Name));
                      }

                    // Fingerprint table constants are collected by name and turned into target
                    // positions with values, so they can be written into each row by position.
                    var constantsList = new ParameterList();
                    AddFingerprintTableConstants(owner, executionOptions, sqlExecutionStep, ansiSqlProviderDestination, constantsList, false, null);

                    var constantsPositionsAndValues = constantsList.GetNameValues(owner, executionOptions).ToDictionarySafe(owner, executionOptions, bt => partitionData.Fields.GetPositionByColumnNameSafe(owner, executionOptions, bt.Key), bt => bt.Value);

                    var source = new SharedResultSetObjects(owner, executionOptions, $"DataCache Insert Partial Set #{groupNumber:N0}", Manager.ShareStrings, Manager.ShareByteArrays, Manager.CompressSparseArrays);

                    var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                    long groupTotalRowNumber = 0;

                    try
                      {
                        // Cancellation is checked once per row. A row that is not yet compressed
                        // is compressed into this group's shared object store first, and the
                        // compressed counter goes up by one.
                        foreach (var rawRow in countingSource)
                          {
                            executionOptions.CancellationToken.ThrowIfCancellationRequested();

                            if (!rawRow.IsCompressed)
                              {
                                SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, source, rawRow);
                                totalPartialDestinationFilteredRowCompressedCounter++;
                              }

                            // Capacity hint for the pooled row: the constants, the source's used
                            // positions and 4 more, matching the four fixed positions written
                            // after the copy. Example: 3 constants and 20 used positions give 27.
                            var numberOfPreparedFields = constantsPositionsAndValues.Count + rawRow.UsedIndexesCount + 4;

                            var targetRow = SparseArray.CreateWithPooling(owner, executionOptions, numberOfPreparedFields, numberOfTargetColumns, false, rawRow.IsCompressed, sparseArrayPool);

                            // Constants are written first, then the source values, then the fixed
                            // version ID, partition ID and fingerprint. A later write to the same
                            // position overwrites an earlier one, so the fixed values always win.
                            foreach (var keyValuePair in constantsPositionsAndValues)
                              {
                                targetRow[keyValuePair.Key] = keyValuePair.Value;
                              }

                            foreach (var usedIndex in rawRow.GetUsedPositions())
                              {
                                targetRow[sourceColumnPositionsToTargetPositions[usedIndex]] = rawRow[usedIndex];
                              }

                            targetRow[tablePartitionPosition] = tablePartitionVersionValueTablePartition;
                            targetRow[partitionPosition] = tablePartitionValuePartition;
                            targetRow[contentFingerprintPosition] = sourceFingerprint;

                            // During SqlUtility.CheckRow the ID position holds −1 instead of the
                            // source's ID value. The original value is put back straight
                            // afterwards, so the stored row keeps whatever the source delivered.
                            var originalIdValue = targetRow[idPosition];
                            targetRow[idPosition] = idCheckValue;

                            string? columnError = null;

                            SqlUtility.CheckRow(owner, executionOptions, sqlExecutionStep, Manager, targetRow, partitionData.Fields, destinationFilteredRowCounter, objectDefinition, columnError, true, "select", null, "itgendci370");

                            targetRow[idPosition] = originalIdValue;

                            partitionData.Data.Add(targetRow);

                            destinationFilteredRowCounter++;
                            groupTotalRowNumber++;

                            // Progress is traced every 25,000 rows counted across all groups.
                            // Example: rows 25,000 and 50,000 trigger it, even if they fall in the
                            // middle of a group.
                            if ((destinationFilteredRowCounter % semiBatchSize) == 0)
                              {
                                DraritixTrace.WriteLine(
                                  owner,
                                  executionOptions,
                                  $"Prepared {groupTotalRowNumber:N0} rows in group (of {destinationFilteredRowCounter:N0}) on partition '{tablePartition1.Partition.Name}' for '{table.FullQualifiedName}'. Compressed {totalPartialDestinationFilteredRowCompressedCounter:N0}.",
                                  "itgendci272",
                                  LoggingLevel.Debug);
                              }
                          }
                      }
                    catch (Exception exception)
                      {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-1p-row-number-group", groupTotalRowNumber);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-1p-column-count", numberOfTargetColumns);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-1p-full-name", fields.GetFullQualifiedName(owner, executionOptions));
                        throw;
                      }

                    totalPartialDestinationFilteredRowCounter += partitionData.Data.Count;

                    destinationEstimatedSizeCharacters += partitionData.GetEstimateSizeBytes(owner, executionOptions);

                    // Replaces the ID column definition in this group's field set with a nullable
                    // clone, leaving the original column definition object unchanged, before the
                    // audit is completed and the data is inserted.
                    var column = partitionData.Fields[idPosition].Clone(owner, executionOptions);
                    column.Nullable = true;
                    partitionData.Fields[idPosition] = column;

                    Manager.CompleteAudit(owner, executionOptions, partitionData, ansiSqlProviderDestination, null, table.FactsTableName, "facts");

                    long rowCountInThisGroup = partitionData.Data.Count;

                    // Database storage and disk storage are independent. A group can be bulk
                    // inserted, saved to disk, both or neither, and an empty group skips only the
                    // insert.
                    if (StoreDataInDatabase)
                      {
                        if (rowCountInThisGroup > 0)
                          {
                            DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              $"Load {rowCountInThisGroup:N0} rows in facts table '{tablePartitionVersion.Label}' of table '{table.Label}'. Partial set #{groupNumber:N0}, loaded {loadedRowCounter:N0} rows previously for this set.",
                              "itgendci132",
                              LoggingLevel.Debug);

                            #region And bulk load the data.

                            try
                              {
                                ansiSqlProviderDestination.InsertBulk(owner, executionOptions, sqlExecutionStep, fields, partitionData, null, partitionCode);
                                CountEvent(owner, executionOptions, sqlExecutionStep, "count-facts-insert-bulk", 1);
                              }
                            catch (Exception exception1)
                              {
                                exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-seed-insert-bulk-count", rowCountInThisGroup);
                                exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-seed-insert-bulk-ftable", tablePartitionVersion.Label);
                                exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-seed-insert-bulk-table", table.Label);

                                DraritixTrace.WriteLine(
                                  owner,
                                  executionOptions,
                                  $"Failed to load the replacement data from an ODS query. This might be caused by missing columns in the output. We might need to obsolete this table in that case. Exception: {exception1}",
                                  "itgendci133",
                                  LoggingLevel.Info);

                                var backingDatabaseFieldNames = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, false) ?? throw new DraritixSystemException(owner, executionOptions, "itgendci427", "Missing fields in table.");

                                var repositoryColumnNames = GetFingerPrintSources(owner, executionOptions, sqlExecutionStep);

                                var allMetaDataColumns = fields.Values.Where(bt => !repositoryColumnNames.Contains(bt.Name)).ToArray();
                                var missingInBackingDatabase = allMetaDataColumns.Where(bt => !backingDatabaseFieldNames.Contains(bt.Name)).ToArray();

                                // If expected columns are missing from the facts table, the
                                // version is set to 'O' and the method returns at once. This skips
                                // the remaining groups, the 'R' transition and the revert handler,
                                // since no exception leaves the method.
                                if (missingInBackingDatabase.Length > 0)
                                  {
                                    var missingFieldNames = StringifyFormat.JoinNull(", ", missingInBackingDatabase.Select(bt => bt.Name));

                                    DraritixTrace.WriteLine(
                                      owner,
                                      executionOptions,
                                      "Fields missing in backing database: " + missingFieldNames,
                                      "itgendci134",
                                      LoggingLevel.Debug
                                    );

                                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch140", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch140_user_message_par3"), tablePartitionVersion.Label, missingFieldNames, exception1), table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, null, null, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);

                                    SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch219", null, tablePartitionVersion, 'O', null); 

                                    return tablePartitionVersion.State;
                                  }
                                else
                                  {
                                    // Columns in the facts table that are neither expected nor
                                    // fingerprint sources. They are traced, and are also used to
                                    // tell which error to raise.
                                    var extraFields = backingDatabaseFieldNames.Except(allMetaDataColumns.Select(bt => bt.Name)).Where(column => !repositoryColumnNames.Contains(column)).ToArray();
                                    var extraFieldNames = StringifyFormat.JoinNull(", ", extraFields);

                                    if (extraFields.Length > 0)
                                      {
                                        DraritixTrace.WriteLine(
                                          owner,
                                          executionOptions,
                                          "Fields superfluous in backing database: " + extraFieldNames,
                                          "itgendci234",
                                          LoggingLevel.Info
                                        );
                                      }

                                    var backingDatabaseColumnName = exception1.GetAllExceptionData("draritix-exception-sql-column-name", false);
                                    var backingDatabaseTableReference = exception1.GetAllExceptionData("draritix-exception-sql-table-name", false);

                                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch338", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch338_user_message_par2"), tablePartitionVersion.Label, exception1), table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, backingDatabaseTableReference, backingDatabaseColumnName, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);

                                    // With a column name in the exception data and an itgenspr092
                                    // validation error in the exception tree, the error names
                                    // either a superfluous column (itgendci235) or an expected one
                                    // (itgendci236). Otherwise it is itgendci237 when a column is
                                    // known, or itgendch493 when none is. Each wraps the original
                                    // exception and travels through both outer handlers.
                                    if (!string.IsNullOrEmpty(backingDatabaseColumnName))
                                    {
                                      if (exception1.GetExceptionsInTree(owner, executionOptions).FirstOrDefault(bt => bt is ValidationException { MessageCode: "itgenspr092" }) is not null)
                                      {
                                        if (extraFields.Contains(backingDatabaseColumnName))
                                          {
                                            throw new ValidationException(owner, executionOptions, "itgendci235", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci235_user_message_par3"), tablePartitionVersion.Label, backingDatabaseColumnName, backingDatabaseTableReference), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci235_hint_par2"), backingDatabaseTableReference, extraFieldNames), null, null, exception1);
                                          }
                                        else
                                          {
                                            var standardFieldInBackingDatabase = allMetaDataColumns.FirstOrDefault(bt => bt.Name == backingDatabaseColumnName);

                                            throw new ValidationException(owner, executionOptions, "itgendci236", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci236_user_message_par4"), tablePartitionVersion.Label, backingDatabaseColumnName, backingDatabaseTableReference, standardFieldInBackingDatabase?.Name), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci236_hint_par2"), backingDatabaseColumnName, backingDatabaseTableReference), null, null, exception1);
                                          }
                                      }
                                      else
                                      {
                                        throw new ValidationException(owner, executionOptions, "itgendci237", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci237_user_message_par3"), tablePartitionVersion.Label, backingDatabaseColumnName, backingDatabaseTableReference), null, null, null, exception1);
                                      }
                                    }
                                    else
                                      { throw new ValidationException(owner, executionOptions, "itgendch493", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch493_user_message_par1"), tablePartitionVersion.Label), null, null, null, exception1); }
                                  }
                              }

                            #endregion
                          }
                        else
                          {
                            DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              "No rows to load.",
                              "itgendci135",
                              LoggingLevel.Debug
                              );
                          }
                      }
                    else
                      {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"No database storage for table partition version '{tablePartitionVersion.Label}'.",
                          "itgendci136",
                          LoggingLevel.Debug
                        );

                        // Skipping database storage is recorded both as a trace and as an event
                        // log entry, once per group.
                        RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendci265", "Skipped storage of facts in database.", table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, null, null, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);
                      }

                    if (storedInCacheFlag)
                      {
                        // Called once per group with the same file path. With disk storage every
                        // row is in a single group, so the file receives the whole set in one
                        // call.
                        SaveFactsOnDisk(owner, executionOptions, sqlExecutionStep, tablePartitionVersion, dataFileNamePath, partitionData, compressInCache, encryptData);
                      }
                    else
                      {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"No storage in disk cache of facts of table partition version '{tablePartitionVersion.Label}'.",
                          "itgendci137",
                          LoggingLevel.Debug
                        );
                      }

                    // A progress event is written when the loaded total crosses a 25,000 boundary
                    // or when more than 30 seconds passed since the last one. Example: last event
                    // at 20,000 and a group of 10,000 after 15,000 loaded gives 20,000/25,000 = 0
                    // versus 25,000/25,000 = 1, so it logs.
                    if ((destinationOrderedRowCounter / semiBatchSize) != ((loadedRowCounter + rowCountInThisGroup) / semiBatchSize) || ((timeStampStarted - timeStampLastTrace).TotalSeconds > 30))
                    {
                      RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch659", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch659_user_message_par3"), loadedRowCounter + rowCountInThisGroup, tablePartition1.Partition.Name, table.FullQualifiedName), table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, null, null, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);

                      timeStampLastTrace = timeStampStarted;
                      destinationOrderedRowCounter = loadedRowCounter + rowCountInThisGroup;
                    }

                    groupNumber++;
                    loadedRowCounter += rowCountInThisGroup;
                  }
              }
            catch (Exception exception)
              {
                // Adds the rows loaded so far, the compressed count and the failing group number
                // to any exception from the group loop, then rethrows.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-1p-total-row-count", loadedRowCounter);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-1p-total-row-compressed-count", totalPartialDestinationFilteredRowCompressedCounter);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-1p-group-number", groupNumber);

                throw;
              }

            RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch660", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch660_user_message_par3"), loadedRowCounter, tablePartition1.Partition.Name, table.FullQualifiedName), table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, null, null, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);
                            
            // Set before the statistics are stored and 'R' is set, so a failure in those last
            // steps no longer reverts the version to 'I'.
            wentThroughSeeding = true;

            tablePartitionVersion.NumberOfRows = totalPartialDestinationFilteredRowCounter;
            tablePartitionVersion.EstimatedSizeCharacters = destinationEstimatedSizeCharacters;
            // The change in row count is an absolute difference against the previous ready
            // version, with 0 when there is none. Example: 1,000 rows before and 900 now give 100;
            // no previous version and 900 rows give 900.
            tablePartitionVersion.NumberOfRowsFromPreviousVersion = (previousReadyTablePartitionVersion?.NumberOfRows  ?? 0);
            tablePartitionVersion.ChangeInRowCountFromPreviousVersion = Math.Abs(tablePartitionVersion.NumberOfRowsFromPreviousVersion.Value - totalPartialDestinationFilteredRowCounter);
            // The previous-version delete, insert and update counts are not derived here, so they
            // are cleared rather than left with stale values.
            tablePartitionVersion.NumberOfRowsDeletedFromPreviousVersion = null; // not known if not known.
            tablePartitionVersion.NumberOfRowsInsertedFromPreviousVersion = null; // not known if not known.
            tablePartitionVersion.NumberOfRowsUpdatedFromPreviousVersion = null; // not known if not known.
            tablePartitionVersion.DataFileNamePath = dataFileNamePath;
            // The storage flags record where this version's facts went. They decide later where
            // replacement data is read from.
            tablePartitionVersion.StoredInCacheFlag = storedInCacheFlag ? 'Y' : 'N';
            tablePartitionVersion.CompressedInCacheFlag = compressInCache ? 'Y' : 'N';
            tablePartitionVersion.EncryptedInCacheFlag = encryptData ? 'Y' : 'N';
            tablePartitionVersion.StoredInDatabaseFlag = StoreDataInDatabase ? 'Y' : 'N';

            string? logInfo = null;

            SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch216", logInfo, tablePartitionVersion, 'R', maxAgeDataMs);
          }
        catch (Exception exception)
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-p2s-table-partition-version", tablePartitionVersion.Label);

            // While seeding has not completed, a failure resets the version to 'I' so the next
            // call starts again from the beginning. An error during that reset is only traced, and
            // the original exception is rethrown in every case.
            if (!wentThroughSeeding)
              {
                try
                  {
                    var revertLogInfo = "Seeding raised an error: " + exception.ToString();

                    SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch217", revertLogInfo, tablePartitionVersion, 'I', maxAgeDataMs);
                  }
                catch (Exception exception1)
                  {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Ignoring exception when reverting state on '{tablePartitionVersion.Label}' to Initializing: {exception1}",
                      "itgendci138",
                      LoggingLevel.Debug);
                  }
              }

            throw;
          }
      }

    // Now ready or ready already was the case. 

    if (tablePartitionVersion.State == 'L')
      { throw new DraritixSqlException(owner, executionOptions, "itgendch022", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch022_user_message_par2"), tablePartitionVersion.Label, tablePartitionVersion.DateLastLoadStartUtc)); }

    if (tablePartitionVersion.State == 'R')
      {
        wentThroughReady    = true;

        string? logInfo = null;
        string? eventCode = null;
        var timeStamp = DateTime.UtcNow;

        // A version that was already 'R' on entry is checked for obsolescence. One seeded in this
        // call skips the check.
        if (!wentThroughSeeding)
          {
            if (maxAgeDataMs != null)
              {
                // Versions that last became active before now minus the maximum age are obsoleted,
                // and so are versions that never became active. Example: maxAgeDataMs 3,600,000
                // sets the cutoff one hour back, so activity 90 minutes ago obsoletes and activity
                // 30 minutes ago does not.
                var obsolescenceTime = DateTime.UtcNow.AddMilliseconds(-1 * maxAgeDataMs.Value);

                if (tablePartitionVersion.DateLastGotActiveUtc == null)
                  {
                    ObsoleteTablePartitionVersion(owner, executionOptions, sqlExecutionStep, "itgendch027", tablePartitionVersion);
                    eventCode = "itgendch323";
                    logInfo = $"Table partition version '{tablePartitionVersion.Label}' obsoleted; never got active, obsoletion time {obsolescenceTime} (max age {maxAgeDataMs / 1000:N0} s).";

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      logInfo,
                      "itgendci139",
                      LoggingLevel.Debug);
                  }
                else if (tablePartitionVersion.DateLastGotActiveUtc < obsolescenceTime)
                  {
                    ObsoleteTablePartitionVersion(owner, executionOptions, sqlExecutionStep, "itgendch222", tablePartitionVersion);
                    eventCode = "itgendch197";
                    logInfo = $"Table partition version '{tablePartitionVersion.Label}' obsoleted; last got active at {tablePartitionVersion.DateLastGotActiveUtc}, obsoletion time {obsolescenceTime} (max age {maxAgeDataMs / 1000:N0} s).";

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      logInfo,
                      "itgendci140",
                      LoggingLevel.Debug);
                  }
                else
                  {
                    eventCode = "itgendch198";
                    logInfo = $"Table partition version '{tablePartitionVersion.Label}' NOT obsoleted; last got active at {tablePartitionVersion.DateLastGotActiveUtc}, obsoletion time {obsolescenceTime} (max age {maxAgeDataMs / 1000:N0} s).";
                    
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      logInfo,
                      "itgendci141",
                      LoggingLevel.Debug);
                  }
              }

            // The state is read again after the maximum-age check. Event code and log text from
            // that check are kept, and the 'O' texts only fill in when nothing was set yet.
            if (tablePartitionVersion.State == 'O')
              {
                ObsoleteTablePartitionVersion(owner, executionOptions, sqlExecutionStep, "itgendch223", tablePartitionVersion);
                var logInfo1 = $"Table partition version NOT obsoleted, was already obsoleted at {tablePartitionVersion.DateLastGotObsoletedUtc}.";

                if (string.IsNullOrEmpty(eventCode))
                  { eventCode = "itgendch199"; }

                if (string.IsNullOrEmpty(logInfo))
                  { logInfo = logInfo1; }

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  logInfo1,
                  "itgendci142",
                  LoggingLevel.Debug);
              }
            else if (tablePartitionVersion.DateAtWhichBecomesObsoleteUtc < DateTime.UtcNow)
              {
                ObsoleteTablePartitionVersion(owner, executionOptions, sqlExecutionStep, "itgendch224", tablePartitionVersion);
                eventCode = "itgendch200";
                logInfo = $"Table partition version obsoleted since became obsolete at {tablePartitionVersion.DateAtWhichBecomesObsoleteUtc}.";
              }
            else
              {
                if (string.IsNullOrEmpty(eventCode))
                  { eventCode = "itgendch202"; }

                if (string.IsNullOrEmpty(logInfo))
                  { logInfo = "Table partition version NOT obsoleted, not over max age nor obsoletion date."; }

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Table partition version NOT obsoleted, not over max age nor obsoletion date.",
                  "itgendci143",
                  LoggingLevel.Debug);
              }
          }
        else
          {
            eventCode = "itgendch196";
            logInfo = "Table partition version was seeded during the process, so no need to check for obsoletion.";
          }

        // Every path through the 'R' branch has set both the event code and the log text by this
        // point, so one event is always registered for the ready check.
        RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, eventCode, logInfo, table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, timeStamp, null, null, null, null, null, dataContainer1.Label, table.Label, tablePartitionVersion.Label, tablePartition1.Label, tablePartition1.Partition.Label), false);
      }

    if (tablePartitionVersion.State == 'O')
      {
        wentThroughObsoleted = true;
      }

    if (mayReplaceWithCachedData)
      {
        // Replacement needs a version that ends in 'R', and either was ready on entry or was
        // seeded in this call. Versions obsoleted or left in another state return with no
        // replacement data.
        if (tablePartitionVersion.State == 'R' && (stateInitial == 'R' || wentThroughSeeding))
          {
            // And replace with full dataset as source for the calling query execution.

            if (resultFields == null)
              { throw new DraritixSystemException(owner, executionOptions, "itgendci428", "Missing result fields."); }

            // Each result field is cloned under its mapped facts name, with the original name kept
            // in Origin when it was empty. The result is keyed by facts column name for the type
            // check below.
            var replacementFields = BuildFactFieldsByName(owner, executionOptions, sqlExecutionStep, table.FactsTableName, resultFields.Fields.Select(bt =>
              {
                var result = bt.Clone(owner, executionOptions, fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, bt.Name));

                if (string.IsNullOrEmpty(result.Origin))
                  { result.Origin = bt.Name; }

                return result;
              }), IdColumn(owner, executionOptions));

            // targetColumns takes the replacement fields plus the fingerprint column, before the
            // ID and fingerprint are added to replacementFields itself. Example: with 5 fields,
            // the fingerprint sits at position 5 in targetColumns, while replacementFields gains
            // the ID at 5 and the fingerprint at 6.
            var targetColumns = new DatabaseColumnDefinitionCollection(owner, executionOptions, replacementFields.Values.Concat(new[] { new DatabaseColumn(owner, executionOptions, replacementFields.Count, FingerprintColumn(owner, executionOptions), "string", null) }));

            replacementFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, replacementFields.Count, IdColumn(owner, executionOptions), "decimal", null));
            replacementFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, replacementFields.Count, FingerprintColumn(owner, executionOptions), "string", null));

            // The query is a clone, so changing its select list and filters leaves the caller's
            // query object untouched.
            var fullQueryWithoutLocking = (originalQueryObject is not null) ? originalQueryObject.Clone(owner, executionOptions) : new QueryObject();
            fullQueryWithoutLocking.SelectFields = new DatabaseColumnList(targetColumns);

            // Each existing filter group has its field names mapped back and is nested into one
            // new group under its own logical operator. That group then replaces the list, so the
            // original filters stay together as one unit next to the version filter added below.
            if (fullQueryWithoutLocking.FilterGroups is not null)
              {
                var filterEquationGroupNew = new FilterGroup(owner, executionOptions);

                foreach (var filterGroupEquation in fullQueryWithoutLocking.FilterGroups)
                  {
                    // Change field names, values are still correct.

                    RestoreFilterGroupNames(owner, executionOptions, sqlExecutionStep, filterGroupEquation, fieldNameMapping);

                    filterEquationGroupNew.AddFilterGroup(filterGroupEquation, filterGroupEquation.LogicalOperator);
                  }

                fullQueryWithoutLocking.FilterGroups.Clear();
                fullQueryWithoutLocking.FilterGroups.Add(filterEquationGroupNew);
              }

            // Limits the fetch to rows of this version, in addition to the caller's own filters.
            fullQueryWithoutLocking.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, TablePartitionVersionIdColumn(owner, executionOptions), "decimal", null, null), CompareOperator.Equal, tablePartitionVersion.Id);

            try
              {
                var replacementSource = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

                YieldedResultSet? replacementYield;

                // The disk cache is preferred when reading from it is enabled and this version was
                // stored there. Otherwise the database is used if it holds the facts. Anything
                // else throws, which is caught below like any other fetch failure.
                if (RetrieveDataFromCache && (tablePartitionVersion.StoredInCacheFlag == 'Y'))
                  {
                    if (string.IsNullOrEmpty(tablePartitionVersion.DataFileNamePath))
                      { throw new DraritixSystemException(owner, executionOptions, "itgendci429", "Data file name path not set."); }

                    replacementYield = ReadFactsFromDisk(owner, executionOptions, sqlExecutionStep, tablePartitionVersion, tablePartitionVersion.DataFileNamePath, targetColumns, tablePartitionVersion.CompressedInCacheFlag == 'Y', tablePartitionVersion.EncryptedInCacheFlag == 'Y').ToYieldedResultSet(owner, executionOptions, Manager, dataSourceProvider);
                  }
                else if (RetrieveDataFromDatabase && (tablePartitionVersion.StoredInDatabaseFlag == 'Y'))
                  {
                    #pragma warning disable CS0618 // Type or member is obsolete

                    replacementYield = replacementSource.FetchYieldUnfiltered(owner, executionOptions, sqlExecutionStep, replacementFields, fullQueryWithoutLocking, null).Item2;

                    #pragma warning restore CS0618 // Type or member is obsolete
                  }
                else
                  { throw new DraritixSystemException(owner, executionOptions, "itgendch639", $"The table partition version '{tablePartitionVersion.Label}' must be stored in at least one of database or cache and made available for use."); }

                CountEvent(owner, executionOptions, sqlExecutionStep, "count-facts-fetch-replacement", 1);

                // A null yield leaves the out parameter null without any error.
                if (replacementYield is not null)
                  {
                    var numberOfLinesThatCanBeMaintained = 0;
                    var incorrectTypes = 0;
                    var maintainedNotPresentButAssumedToBeNull = 0;

                    // For each expected column, the backing column of the same name is looked up.
                    // A column matches when either its .NET type or its database type equals the
                    // expected one. A missing column is counted as assumed null rather than
                    // treated as an error.
                    foreach (var columnPair in replacementFields)
                      {
                        var backingColumnName = columnPair.Key;
                        var columnMetaData = columnPair.Value;

                        var backingColumnDefinition = replacementYield.Fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, backingColumnName, true);

                        if (backingColumnDefinition != null)
                          {
                            if (columnMetaData.DotnetDataType == backingColumnDefinition.DotnetDataType || columnMetaData.DatabaseDataType == backingColumnDefinition.DatabaseDataType)
                              {
                                numberOfLinesThatCanBeMaintained++;
                              }
                            else
                              {
                                var totalOriginDotnetType = columnMetaData.DotnetDataType + backingColumnDefinition.DotnetDataType;

                                // A mismatched pair is still accepted when the expected type name
                                // followed by the found type name is in the known set. Otherwise
                                // an exception with both type names is thrown. The handler below
                                // catches it, so it leads to the missing-column diagnosis instead
                                // of leaving the method.
                                if (!postgreSqlOperationsWithSuccessfulEmulation.Contains(totalOriginDotnetType))
                                  {
                                    incorrectTypes ++;

                                    var message = $"Data type of '{backingColumnName}' in backing database table '{table.FactsTableName}' is '{backingColumnDefinition.DotnetDataType}', but expected is '{columnMetaData.DotnetDataType}'. Origin is column '{columnMetaData.Origin}'.";
                                    var exception1 = new DraritixSystemException(owner, executionOptions, "itgendch409", message);

                                    exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-expected-column-name", backingColumnName);
                                    exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-facts-table-name", table.FactsTableName);
                                    exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-found-dotnet-data-type", backingColumnDefinition.DotnetDataType);
                                    exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-maintain-tpn-facts1p-expected-dotnet-data-type", columnMetaData.DotnetDataType);

                                    throw exception1;                                  
                                  }

                                numberOfLinesThatCanBeMaintained ++;
                              }
                          }
                        else
                          {
                            maintainedNotPresentButAssumedToBeNull++;
                          }
                      }

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Comparison of metadata between backing database and expected metadata led to {maintainedNotPresentButAssumedToBeNull:N0} columns not found, {numberOfLinesThatCanBeMaintained:N0} matches and {incorrectTypes:N0} non-matches.",
                      "itgendci144",
                      LoggingLevel.Debug
                    );

                    // Create a new memory pool for the replacement source.
                    var replacementPool = executionOptions.GetSparseArrayObjectPool();

                    // And return the newest source.
                    replacementPartitionData = new PartitionData(owner, executionOptions, sourceDataContainerId, dataSourceProvider.Abbreviation, partitionCode, dataSourceProvider, ValidateFingerprintAsync(owner, executionOptions, sqlExecutionStep, replacementPool, replacementYield, sourceFingerprint, tablePartitionVersion, CancellationToken.None));
                  }
              }
            catch (Exception exception)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Failed to get the replacement data from an ODS query since retrieval of the data failed. This might be caused by missing columns in the output. We might need to obsolete this table. Exception: {exception}",
                  "itgendci145",
                  LoggingLevel.Debug
                );

                var backingDatabaseFieldNames = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, table.FactsTableName, false);

                // When the facts table's columns cannot be read, the table's stored definition
                // checksums are cleared and its structure is marked unverified. The structures are
                // then ensured again, the table is removed from the cache, and the version is set
                // to 'O'.
                if (backingDatabaseFieldNames is null)
                  {
                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendch308", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch308_user_message_par2"), tablePartitionVersion.Label, exception), table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, null, null, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);

                    // This marks metadata of the dataset as 'changed', so it is recalculated and definition modified on next check.
                    table.TableDefinitionMd5 = null;
                    table.HistoryTableDefinitionMd5 = null;
                    table.IsTableStructureVerifiedInSession = false;

                    EnsureTableStructures(owner, executionOptions, sqlExecutionStep, table, fields, dataSet, fieldNameMapping);

                    RemoveTableFromCache(owner, executionOptions, sqlExecutionStep, table.FactsTableName);

                    SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch309", null, tablePartitionVersion, 'O', null);
                  }
                else
                  {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Facts table '{table.FactsTableName}' exists.",
                      "itgendci146",
                      LoggingLevel.Debug
                    );

                    // Compares the target column names, including the fingerprint, with the facts
                    // table's columns. If any are missing, the problem is logged and the version
                    // set to 'O'; otherwise only a trace is written and the state stays as it was.
                    var missingFields = targetColumns.Where(bt => !backingDatabaseFieldNames.Contains(bt.Name)).ToArray();

                    if (missingFields.Length > 0)
                      {
                        var missingFieldNames = StringifyFormat.JoinNull(",", missingFields.Select(bt => bt.Name));

                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"Missing fields: {missingFieldNames}",
                          "itgendci147",
                          LoggingLevel.Debug
                        );

                        RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions, "itgendci451", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch140_user_message_par3"), tablePartitionVersion.Label, missingFieldNames, exception), table.DcrId, table.Id, tablePartitionVersion.Id, tablePartition1.Id, tablePartition1.Partition.Id, null, null, null, null, null, null, null, null, tablePartitionVersion.Label, null, null), false);

                        SetTablePartitionVersionState(owner, executionOptions, sqlExecutionStep, "itgendch220", null, tablePartitionVersion, 'O', null);
                      }
                    else
                      {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"Facts table '{table.FactsTableName}' is not missing fields. Maybe field definitions have changed.",
                          "itgendci148",
                          LoggingLevel.Debug
                        );
                      }
                  }
              }
          }

        // Summary trace of the state flags. It is written whenever replacement was allowed,
        // whether or not a replacement was produced.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Table partition version '{tablePartitionVersion.Label}' went through initializing: {wentThroughInitializing}, view creation: {wentThroughViewCreation}, prepared: {wentThroughPreparing}, seeding: {wentThroughSeeding}, ready: {wentThroughReady}, obsoleted and dropped: {wentThroughObsoleted}.",
          "itgendci149",
          LoggingLevel.Debug
        );
      }
    else
      { 
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Table partition version deleted including metadata.",
          "itgendci150",
          LoggingLevel.Debug
        );
      }

    // The final state letter, read after every transition and diagnosis above, including a switch
    // to 'O' made while handling a failed replacement fetch.
    return tablePartitionVersion.State;
  }
}
