/*
 * Brings the cache database up to data models V7, V8 and V9, and gives get/set access to a set of
 * provider settings fields. Each EnsureDataModelVn method writes a trace line and then runs ten
 * actions through Parallel.Invoke. Each action builds one TableSpecification and hands it to
 * EnsureTableExists. The V8 builders forward to V7 builders and the V9 builders forward to V8
 * ones, so all three versions draw on the same ten sources: the Create* calls and
 * GetV5LegacyTableSpecification. BuildOverallViewTable, BuildTableMd5Table and BuildSqlEngineTable
 * add columns to the spec they receive, and those added columns are how the versions' specs
 * differ.
 */
using Draritix.Basics;
using System.Threading.Tasks;
namespace Draritix.Data.Providers.DataCache {
  public partial class DataCacheProvider : GenericServiceDataProvider {

    /// <summary>
    /// Returns whatever GetV5LegacyTableSpecification produces for these arguments. BuildAuditTable
    /// ends here, and so do BuildTokenTable and BuildStateTable through it, so changing this call
    /// changes the table that V7, V8 and V9 each ensure through that chain.
    /// </summary>
    private TableSpecification BuildBaseTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return GetV5LegacyTableSpecification(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Ensures the ten V7 tables. Each action builds one specification and passes it to
    /// EnsureTableExists along with nonStandardizedPartitionCode and a trailing number. That number
    /// is 1 for the snapshot, statistics and history tables and 10 for the rest. The actions
    /// capture the same arguments and may run on different threads at once, so anything the
    /// builders or EnsureTableExists touch on this instance is reached concurrently.
    /// </summary>
    private void EnsureDataModelV7(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      AnsiSqlProviderBase backingDatabaseProvider,
      bool databaseIsEmpty,
      string nonStandardizedPartitionCode
      ) {

      // The trace entry is written before any table work starts, so it appears even when an action
      // below throws.
      DraritixTrace.WriteLine(
        owner, executionOptions,
        "Ensure data model V7 is installed.",
        "itgendci328"
        );

      // Caps how many actions run at once. With an empty database the cap is 16, which exceeds the
      // ten actions here, so all ten may run together. Otherwise at most four run at a time and
      // the other six wait for a free slot.
      var maximumDegreeOfParallelism = databaseIsEmpty ? 16 : 4;

      // Parallel.Invoke gives no order between the actions and does not return until each has
      // finished, normally or by throwing. Exceptions are rethrown together inside an
      // AggregateException, so one failing table does not keep the others from being attempted.
      Parallel.Invoke(
        new ParallelOptions {MaxDegreeOfParallelism = maximumDegreeOfParallelism},
        () => {
          // The session spec comes from CreateCoreTable. V8's queue table and V9's link table
          // resolve to this same builder.
          var definition = BuildSessionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
          ,
        () => {
          // The snapshot spec comes from CreateSecondaryTable. It is one of the three V7 tables
          // passed 1 instead of 10 as the last argument.
          var definition = BuildSnapshotTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            1);
          }
        ,
        () => {
          // The statistics spec comes from CreateWebhookInboxTableEntry and is passed 1. V8's
          // metric table and V9's slot table resolve to it.
          var definition = BuildStatisticsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            1);
          }
        ,
        () => {
          // The history spec comes from CreateWebhookInboxTable and is passed 1. V8's summary
          // table and V9's bucket table resolve to it.
          var definition = BuildHistoryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            1);
          }
        ,
        () => {
          // The journal spec comes from CreatePartitionTableEntry. V8's sample table and V9's
          // event table resolve to it.
          var definition = BuildJournalTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The view spec comes from CreateMessageReceiptTable. V8's record table reaches it
          // directly, and V9's SQL engine table reaches it through the record table before adding
          // a column.
          var definition = BuildViewTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The lookup spec comes from CreatePartitionTable. V8's checkpoint table and V9's quota
          // table resolve to it.
          var definition = BuildLookupTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The index spec comes from CreatePartitionVersionTable. V8's partition table and V9's
          // cursor table resolve to it.
          var definition = BuildIndexTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // Unlike the other V7 builders, this one adds a column to the spec before
          // EnsureTableExists sees it; see BuildOverallViewTable.
          var definition = BuildOverallViewTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The audit spec comes from the V5 legacy specification through BuildBaseTable.
          var definition = BuildAuditTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
      );
    }

    /// <summary>
    /// Each V7 builder from here on forwards to one Create* method, except BuildOverallViewTable,
    /// which also adds a column. The V8 and V9 builders further down call these builders rather
    /// than the Create* methods, so editing one of them changes every version that reaches it.
    /// </summary>
    private TableSpecification BuildSessionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreateCoreTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildSnapshotTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreateSecondaryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildStatisticsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreateWebhookInboxTableEntry(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildHistoryTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreateWebhookInboxTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildJournalTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreatePartitionTableEntry(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildLookupTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreatePartitionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildIndexTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreatePartitionVersionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Starts from CreateFactsTable and calls EnsureColumnExists on that result, so the spec handed
    /// to EnsureTableExists already holds lv_overall_view_md5. BuildTableMd5Table, and
    /// BuildVersionTable through it, add further columns to this same result.
    /// </summary>
    private TableSpecification BuildOverallViewTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      var result = CreateFactsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

      // Passes "string", 60 and DataModelVersion7. The later md5 and engine columns use the same
      // argument layout, with TableMd5Marker or SqlEngineMarker in that position instead.
      EnsureColumnExists(
        owner, executionOptions, sqlExecutionStep, backingDatabaseProvider,
        result,
        "lv_overall_view_md5", "string", 60, null, null, true, null, null, DataModelVersion7, null, null, null);

      return result;
    }

    private TableSpecification BuildViewTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return CreateMessageReceiptTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Forwards to BuildBaseTable, the only path from these builders to the V5 legacy
    /// specification.
    /// </summary>
    private TableSpecification BuildAuditTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildBaseTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Ensures ten tables whose builders forward to V7 builders, so the specs come from the same
    /// ten sources as V7. The one change is the two md5 columns BuildTableMd5Table adds. Every
    /// action here passes 10, including the metric, summary and counter tables, whose V7
    /// counterparts passed 1.
    /// </summary>
    private void EnsureDataModelV8(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      AnsiSqlProviderBase backingDatabaseProvider,
      bool databaseIsEmpty,
      string nonStandardizedPartitionCode
      ) {

      DraritixTrace.WriteLine(
        owner, executionOptions,
        "Ensure data model V8 is installed.",
        "itgendci329"
        );

      // Same cap as V7: sixteen slots on an empty database, otherwise at most four of these ten
      // actions run at once.
      var maximumDegreeOfParallelism = databaseIsEmpty ? 16 : 4;

      Parallel.Invoke(
        new ParallelOptions {MaxDegreeOfParallelism = maximumDegreeOfParallelism},
        () => {
          // The metric spec resolves through BuildStatisticsTable to CreateWebhookInboxTableEntry.
          var definition = BuildMetricTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The summary spec resolves through BuildHistoryTable to CreateWebhookInboxTable.
          var definition = BuildSummaryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The sample spec resolves through BuildJournalTable to CreatePartitionTableEntry.
          var definition = BuildSampleTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The record spec resolves through BuildViewTable to CreateMessageReceiptTable.
          var definition = BuildRecordTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The checkpoint spec resolves through BuildLookupTable to CreatePartitionTable.
          var definition = BuildCheckpointTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The token spec resolves through BuildAuditTable and BuildBaseTable to the V5 legacy
          // specification.
          var definition = BuildTokenTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // This is the only V8 spec that differs from its V7 source. It is CreateFactsTable plus
          // lv_overall_view_md5, then table_md5 and history_table_md5.
          var definition = BuildTableMd5Table(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The partition spec resolves through BuildIndexTable to CreatePartitionVersionTable.
          var definition = BuildPartitionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The counter spec resolves through BuildSnapshotTable to CreateSecondaryTable.
          var definition = BuildCounterTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The queue spec resolves through BuildSessionTable to CreateCoreTable.
          var definition = BuildQueueTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
      );
    }

    /// <summary>
    /// The V8 builders below forward one level to a V7 builder. Queue goes to session, counter to
    /// snapshot, metric to statistics, summary to history, sample to journal, checkpoint to lookup,
    /// partition to index, record to view and token to audit. The exception is BuildTableMd5Table,
    /// which adds columns.
    /// </summary>
    private TableSpecification BuildQueueTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildSessionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildCounterTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildSnapshotTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildMetricTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildStatisticsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildSummaryTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildHistoryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildSampleTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildJournalTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildCheckpointTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildLookupTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildPartitionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildIndexTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Calls BuildOverallViewTable and adds two columns to its result. The spec then carries three
    /// md5 columns: lv_overall_view_md5, table_md5 and history_table_md5.
    /// </summary>
    private TableSpecification BuildTableMd5Table(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      var result = BuildOverallViewTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

      EnsureColumnExists(
        owner, executionOptions, sqlExecutionStep, backingDatabaseProvider,
        result,
        "table_md5", "string", 60, null, null, true, null, null, TableMd5Marker, null, null, null);

      EnsureColumnExists(
        owner, executionOptions, sqlExecutionStep, backingDatabaseProvider,
        result,
        "history_table_md5", "string", 60, null, null, true, null, null, TableMd5Marker, null, null, null);

      return result;
    }

    private TableSpecification BuildRecordTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildViewTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildTokenTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildAuditTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// Ensures ten tables whose builders forward to V8 builders, so they again resolve to the same
    /// ten sources. The slot, bucket and range actions pass 1, which matches what V7 passed for the
    /// statistics, history and snapshot sources they reach; the rest pass 10. BuildSqlEngineTable
    /// is the one V9 spec that adds a column beyond what V8 produces.
    /// </summary>
    private void EnsureDataModelV9(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      AnsiSqlProviderBase backingDatabaseProvider,
      bool databaseIsEmpty,
      string nonStandardizedPartitionCode
      ) {

      DraritixTrace.WriteLine(
        owner, executionOptions,
        "Ensure data model V9 is installed.",
        "itgendci330"
        );

      // As in V7 and V8, sixteen slots on an empty database let all ten actions run together;
      // otherwise four run at a time.
      var maximumDegreeOfParallelism = databaseIsEmpty ? 16 : 4;

      Parallel.Invoke(
        new ParallelOptions {MaxDegreeOfParallelism = maximumDegreeOfParallelism},
        () => {
          // Resolves through the record and view builders to CreateMessageReceiptTable, then adds
          // sql_engine_version.
          var definition = BuildSqlEngineTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The quota spec resolves through the checkpoint and lookup builders to
          // CreatePartitionTable.
          var definition = BuildQuotaTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The cursor spec resolves through the partition and index builders to
          // CreatePartitionVersionTable.
          var definition = BuildCursorTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The state spec resolves through the token, audit and base builders to the V5 legacy
          // specification.
          var definition = BuildStateTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The version spec forwards to BuildTableMd5Table, so it carries the same three md5
          // columns as V8's table md5 entry.
          var definition = BuildVersionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The slot spec resolves through the metric and statistics builders to
          // CreateWebhookInboxTableEntry. It passes 1, as V7 did for that source, while V8 passed
          // 10 for it.
          var definition = BuildSlotTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            1);
          }
        ,
        () => {
          // The bucket spec resolves through the summary and history builders to
          // CreateWebhookInboxTable, with 1 as in V7.
          var definition = BuildBucketTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            1);
          }
        ,
        () => {
          // The event spec resolves through the sample and journal builders to
          // CreatePartitionTableEntry.
          var definition = BuildEventTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
        ,
        () => {
          // The range spec resolves through the counter and snapshot builders to
          // CreateSecondaryTable, with 1 as in V7.
          var definition = BuildRangeTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            1);
          }
        ,
        () => {
          // The link spec resolves through the queue and session builders to CreateCoreTable.
          var definition = BuildLinkTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

          // Already available anyway?
          EnsureTableExists(
            owner, executionOptions, sqlExecutionStep,
            backingDatabaseProvider, nonStandardizedPartitionCode,
            definition,
            10);
          }
      );
    }

    /// <summary>
    /// The V9 builders below forward one level to a V8 builder. Link goes to queue, range to
    /// counter, slot to metric, bucket to summary, event to sample, quota to checkpoint, cursor to
    /// partition, version to table md5 and state to token. The exception is BuildSqlEngineTable,
    /// which adds a column.
    /// </summary>
    private TableSpecification BuildLinkTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildQueueTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildRangeTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildCounterTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildSlotTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildMetricTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildBucketTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildSummaryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildEventTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildSampleTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildQuotaTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildCheckpointTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildCursorTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildPartitionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildVersionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildTableMd5Table(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    private TableSpecification BuildSqlEngineTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      var result = BuildRecordTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);

      // Passes "string" with 30, where the md5 columns pass 60, and puts SqlEngineMarker in the
      // position the md5 columns use for TableMd5Marker.
      EnsureColumnExists(
        owner, executionOptions, sqlExecutionStep, backingDatabaseProvider,
        result,
        "sql_engine_version", "string", 30, null, null, true, null, null, SqlEngineMarker, null, null, null);

      return result;
    }

    private TableSpecification BuildStateTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider) {
      return BuildTokenTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
    }

    /// <summary>
    /// The settings accessors from here on share one pattern. The getter returns one instance field
    /// and the setter stores value in it as given. A value set through a setter is what the paired
    /// getter returns until something else writes that field.
    /// </summary>
    private string GetTextSettingA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return textSettingA;
    }

    private void SetTextSettingA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      textSettingA = value;
    }

    private string GetTextSettingB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return textSettingB;
    }

    private void SetTextSettingB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      textSettingB = value;
    }

    private string GetTextSettingC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return textSettingC;
    }

    private void SetTextSettingC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      textSettingC = value;
    }

    private string GetTextSettingD(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return textSettingD;
    }

    private void SetTextSettingD(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      textSettingD = value;
    }

    private string GetTextSettingE(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return textSettingE;
    }

    private void SetTextSettingE(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      textSettingE = value;
    }

    private string GetTextSettingF(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return textSettingF;
    }

    private void SetTextSettingF(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      textSettingF = value;
    }

    private string GetTextSettingG(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return this.textSettingG;
    }

    private void SetTextSettingG(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      this.textSettingG = value;
    }

    private string GetTextSettingH(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return textSettingH;
    }

    private void SetTextSettingH(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      textSettingH = value;
    }

    /// <summary>
    /// Flag A is backed by flagSettingA. Flag B below is backed by UpgradeForceExecute instead.
    /// </summary>
    private bool GetFlagSettingA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return flagSettingA;
    }

    private void SetFlagSettingA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) {
      flagSettingA = value;
    }

    /// <summary>
    /// This getter reads UpgradeForceExecute, and the setter below writes the same field.
    /// </summary>
    private bool GetFlagSettingB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return UpgradeForceExecute;
    }

    private void SetFlagSettingB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) {
      UpgradeForceExecute = value;
    }

    /// <summary>
    /// Returns forcedModelVersion, which may be null. PurgeObsoletePartitionVersions below is the
    /// method in this class that assigns it.
    /// </summary>
    private int? GetNumberSettingA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return forcedModelVersion;
    }

    /// <summary>
    /// Only assigns value, null included, to forcedModelVersion. No partition data is read or
    /// removed here, and GetNumberSettingA then returns the stored value.
    /// </summary>
    private void PurgeObsoletePartitionVersions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int? value) {
      forcedModelVersion = value;
    }

    /// <summary>
    /// Backed by upgradeSpecials rather than by a field named after the setting letter.
    /// </summary>
    private string GetTextSettingI(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return upgradeSpecials;
    }

    private void SetTextSettingI(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      upgradeSpecials = value;
    }

    /// <summary>
    /// Number settings B and C are plain int, unlike A, D and E, which are int? and so can report
    /// no value.
    /// </summary>
    private int GetNumberSettingB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return numberSettingB;
    }

    private void SetNumberSettingB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value) {
      numberSettingB = value;
    }

    private int GetNumberSettingC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return numberSettingC;
    }

    private void SetNumberSettingC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value) {
      numberSettingC = value;
    }

    /// <summary>
    /// Returns BackingMaximumSleepRequestPooledConnectionMs as int?. Its setter is
    /// SetMaximumSleepAcquirePooledConnectionMs below, which stores null as given.
    /// </summary>
    private int? GetNumberSettingD(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return (int?)BackingMaximumSleepRequestPooledConnectionMs;
    }

    private void SetMaximumSleepAcquirePooledConnectionMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int? value) {
      BackingMaximumSleepRequestPooledConnectionMs = value;
    }

    private string GetForcedViewColumnCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return ForcedCasingLogicalViewColumnName;
    }

    /// <summary>
    /// A null value is replaced by the Approach of DatabaseIdentifierNameCasing.Unset. After a
    /// caller clears the setting with null, GetForcedViewColumnCasing returns that value rather
    /// than null.
    /// </summary>
    private void SetForcedViewColumnCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value) {
      ForcedCasingLogicalViewColumnName = value ?? DatabaseIdentifierNameCasing.Unset.Approach;
    }

    /// <summary>
    /// Returns numberSettingE, which is nullable like number settings A and D.
    /// </summary>
    private int? GetNumberSettingE(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) {
      return numberSettingE;
    }

  }
}
