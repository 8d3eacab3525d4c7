/*
 * Declares the table layouts for the Data Cache's own bookkeeping tables and installs data model
 * versions 10 and 11 from them. Each Build…Table method returns a TableSpecification, either by
 * starting one with CreateTableSpecification and adding columns, audit columns and indexes, or by
 * taking another builder's result and optionally extending it. EnsureDataModelV10 and
 * EnsureDataModelV11 run twelve delegates through Parallel.Invoke. Each non-empty delegate builds
 * one specification and hands it to EnsureTableExists. Most V11 specifications come from the same
 * builders V10 uses, either reused unchanged or with extra columns or indexes added.
 */
using System;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Query Data Cache using SQL.
/// </summary>
public partial class DataCacheProvider: GenericServiceDataProvider
{
	/// <summary>
	/// Webhook Events Received
	/// </summary>
	private TableSpecification BuildInboundMessageTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		// The qualified table name comes from the getter, while the bare name "ime" is passed
		// alongside it to CreateTableSpecification.
		String tableNameQualification = GetIncomingMessagesTableName();
		String tableNameOnly = "ime";
		var result = CreateTableSpecification(owner, executionOptions, sqlExecutionStep, tableNameQualification, tableNameOnly);
		// After the column name and type, the arguments are the length, precision, scale, a
		// nullable flag, a default written as a SQL literal, two more slots left null here, and an
		// optional description. A false nullable flag, as on this column, marks the column as
		// required.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "receiving_url", "string", 2000, null, null, false, null, null, null, description: "URL on which the request was received including query string.");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "type", "string", 30, null, null, false, null, null, null, description: "Currently always 'WEBHOOK'.");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "verb", "string", 30, null, null, false, null, null, null, description: "HTTP verb.");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "ip_address_external_sender", "string", 240, null, null, false, null, null, null);
		// Datetime columns pass null for length, precision and scale and rely on the backing
		// provider's own datetime type.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "date_received", "datetime", null, null, null, false, null, null, null, description: "Receipt moment at Data Cache (UTC).");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "forwarded_flag", "char", 1, null, null, false, null, null, null, description: "Whether it was processed.");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "action", "char", 1, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "object_entity", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "object_key", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "description", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "appl_client_id", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "provider_name", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "license_contract_code", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "object_url", "string", 2000, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "draretro", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "iuid", "string", 240, null, null, false, null, null, null);
		// session_id is the only column here with a default. The '?' keeps its quotes because it
		// is passed as a SQL string literal.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "session_id", "string", 240, null, null, false, "'?'", null, null);
		// data_container_id and appl_partition_c are the only columns in this table passed with a
		// true nullable flag.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "data_container_id", "string", 100, null, null, true, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "appl_partition_c", "string", 240, null, null, true, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "date_downloaded", "datetime", null, null, null, false, null, null, null, description: "Download information.");
		// The audit columns are tagged with the literal source "V001" here, while
		// BuildMessageCategoryTable uses the DataModelVersion10 constant.
		AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "V001");

		// No database work happens in this method; the specification only describes the table
		// until a caller passes it to EnsureTableExists.
		return result;
	}

	/// <summary>
	/// Data Cache Table
	/// </summary>
	private TableSpecification BuildDataCacheRegistryTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		// The registry table gets its qualified name from GetDataContainersTableName and the bare
		// name "dcr".
		String tableNameQualification = GetDataContainersTableName();
		String tableNameOnly = "dcr";
		var result = CreateTableSpecification(owner, executionOptions, sqlExecutionStep, tableNameQualification, tableNameOnly);
		// table_code holds at most five characters and, like every column in this table, is passed
		// with a true nullable flag.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "table_code", "string", 5, null, null, true, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "name", "string", 240, null, null, true, null, null, null);
		// Nullable (true): a data container is registered without a description (MaintainDataContainer).
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "description", "string", 5, null, null, true, null, null, null);
		AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "V001");
		// The two unique indexes make name and table_code each unique on their own, so two
		// containers can't share either value. Index names get GetLocalIndexPrefix() in front;
		// with a prefix of p_, the first index would be named p_dcr_uk_1.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}dcr_uk_1", true, new string[] { "name" }));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}dcr_uk_2", true, new string[] { "table_code" }));

		return result;
	}

	/// <summary>
	/// Installs the data model version 10 tables. Twelve delegates are queued, one of which does
	/// nothing, so eleven specifications are built and ensured. The manager and databaseIsEmpty
	/// parameters serve only to pick the parallelism; manager is not used at all.
	/// </summary>
	private void EnsureDataModelV10(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode)
	{
		// "itgendci279" is the trace message code; V11 logs the next code, "itgendci280".
		DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V10 is installed.", "itgendci279", LoggingLevel.Debug);

		// An empty database allows up to 16 workers, so all twelve delegates can run at once.
		// Otherwise the cap is 4, so the twelve delegates run in at least three rounds of four.
		int parallelism = databaseIsEmpty
			? 16
			: 4;
		// Parallel.Invoke returns only after every delegate has finished and gathers their
		// exceptions into one AggregateException. It sets no order between delegates, so no table
		// ensured here can depend on another one created in the same call.
		Parallel.Invoke(
			new ParallelOptions { MaxDegreeOfParallelism = parallelism },
			delegate {
						// Each delegate builds its own specification in a local variable, so no
						// TableSpecification object is handed between threads. Every
						// EnsureTableExists call gets the same partition code and the same final
						// argument of 10.
						var tableSpecification0 = BuildPartitionTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification0, 10);
					},
			delegate {
						var tableSpecification1 = BuildContainerTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification1, 10);
					},
			delegate {
						var tableSpecification2 = BuildReceiptTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification2, 10);
					},
			delegate {
						var tableSpecification3 = BuildDownloadTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification3, 10);
					},
			delegate {
						var tableSpecification4 = BuildViewTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification4, 10);
					},
			delegate {
						var tableSpecification5 = BuildLogTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification5, 10);
					},
			delegate {
						var tableSpecification6 = BuildErrorTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification6, 10);
					},
			delegate {
						var tableSpecification7 = BuildMessageCategoryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification7, 10);
					},
			delegate {
					},
			delegate {
						var tableSpecification9 = BuildForwardedMessageTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification9, 10);
					},
			delegate {
						var tableSpecification10 = BuildSchedulingTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification10, 10);
					},
			delegate {
						var tableSpecification11 = BuildConfigurationTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification11, 10);
					}
				);
	}

	/// <summary>
	/// Returns BuildLinkTable's specification as is. BuildConfigurationCopyTable reaches it through
	/// this method in V11.
	/// </summary>
	private TableSpecification BuildConfigurationTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildLinkTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns BuildRangeTable's specification as is. V11 reaches it again through
	/// BuildSchedulingCopyTable.
	/// </summary>
	private TableSpecification BuildSchedulingTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildRangeTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Starts from BuildSlotTable's specification and adds the target table name and the forwarding
	/// time, so the result has at least the columns of the slot table plus these two.
	/// </summary>
	private TableSpecification BuildForwardedMessageTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		var result = BuildSlotTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
		// The target name may be up to 240 characters, the same width as most string columns in
		// these tables.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "table_full_qualified_name", "string", 240, null, null, false, null, null, null, description: "Fully qualified name of target table for message to be loaded into.");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "date_forwarded", "datetime", null, null, null, false, null, null, null, description: "Processing finished moment by Data Cache (UTC).");
		// The non-unique index on date_forwarded is named with the ime_ stem, like the indexes of
		// the incoming messages table, and it gets the same local index prefix.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}ime_n10", false, new string[] { "date_forwarded" }));

		return result;
	}

	/// <summary>
	/// Builds the table that counts messages per category, using the bare name "imc" and the
	/// statistics table name from GetIncomingMessageStatisticsTableName.
	/// </summary>
	private TableSpecification BuildMessageCategoryTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		String tableNameQualification = GetIncomingMessageStatisticsTableName();
		String tableNameOnly = "imc";
		var result = CreateTableSpecification(owner, executionOptions, sqlExecutionStep, tableNameQualification, tableNameOnly);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "provider_name", "string", 240, null, null, false, null, null, null);
		// data_container_id and appl_partition_c are the only nullable columns here. All the
		// others, including the two counters, are passed with a false flag.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "data_container_id", "string", 100, null, null, true, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "appl_partition_c", "string", 240, null, null, true, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "action", "char", 1, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "object_entity", "string", 240, null, null, false, null, null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "subobject_entity", "string", 240, null, null, false, null, null, null, description: "Sub-object, such as line with header.");
		// date_received_first and date_received_last bound the receipt times of the messages
		// counted in a category.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "date_received_first", "datetime", null, null, null, false, null, null, null, description: "Receipt moment at Customer Service (UTC).");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "date_received_last", "datetime", null, null, null, false, null, null, null, description: "Receipt moment at Customer Service (UTC).");
		// A decimal with precision 15 and scale 0 holds whole counts of up to 15 digits, so values
		// up to 999,999,999,999,999 fit.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "cnt", "decimal", null, 15, 0, false, null, null, null, description: "Number of messages in this category.");
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "download_cnt", "decimal", null, 15, 0, false, null, null, null, description: "Number of downloads in this category.");
		// Audit columns here are tagged with the DataModelVersion10 constant rather than a literal
		// string.
		AddAuditColumnsWithSource(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, DataModelVersion10);
		// Three single-column, non-unique lookup indexes are added.
		// BuildMessageCategoryUniqueTable adds a unique key on top of these.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}imc_n1", false, new string[] { "appl_partition_c" }));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}imc_n2", false, new string[] { "object_entity" }));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}imc_n3", false, new string[] { "subobject_entity" }));

		return result;
	}

	/// <summary>
	/// Returns BuildBucketTable's specification as is. BuildStatisticsTable2 in V11 goes through
	/// this method.
	/// </summary>
	private TableSpecification BuildErrorTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildBucketTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns BuildEventTable's specification as is. BuildAuditTable2 in V11 goes through this
	/// method.
	/// </summary>
	private TableSpecification BuildLogTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildEventTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns BuildQuotaTable's specification as is. BuildArchiveTable in V11 goes through this
	/// method.
	/// </summary>
	private TableSpecification BuildDownloadTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildQuotaTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns BuildCursorTable's specification as is. BuildQueueTable2 in V11 goes through this
	/// method.
	/// </summary>
	private TableSpecification BuildReceiptTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildCursorTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns BuildVersionTable's specification as is. BuildViewFactsTable in V11 extends it.
	/// </summary>
	private TableSpecification BuildContainerTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildVersionTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns BuildSqlEngineTable's specification as is. BuildTablesFactsTable in V11 extends it.
	/// </summary>
	private TableSpecification BuildViewTable2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildSqlEngineTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns BuildStateTable's specification as is. BuildTaskTable in V11 goes through this
	/// method.
	/// </summary>
	private TableSpecification BuildPartitionTable2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildStateTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Installs the data model version 11 tables in the same way as EnsureDataModelV10: the same
	/// parallelism rule, twelve delegates with one empty, and the same final argument to
	/// EnsureTableExists. Most of the specifications come from the V10 builders, in some cases with
	/// extra columns or indexes.
	/// </summary>
	private void EnsureDataModelV11(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, AnsiSqlProviderBase backingDatabaseProvider, bool databaseIsEmpty, string nonStandardizedPartitionCode)
	{
		DraritixTrace.WriteLine(owner, executionOptions, "Ensure data model V11 is installed.", "itgendci280", LoggingLevel.Debug);

		// As in V10, the cap is 16 for an empty database and 4 otherwise. The twelve delegates
		// therefore take one round or at least three.
		int parallelism = databaseIsEmpty
			? 16
			: 4;
		// This call also waits for every delegate and reports their failures together. The tables
		// are ensured in no fixed order.
		Parallel.Invoke(
			new ParallelOptions { MaxDegreeOfParallelism = parallelism },
			delegate {
						// BuildTaskTable goes through BuildPartitionTable2 to BuildStateTable, so
						// this delegate ensures the same layout as the first V10 delegate.
						var tableSpecification0 = BuildTaskTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification0, 10);
					},
			delegate {
						var tableSpecification1 = BuildViewFactsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification1, 10);
					},
			delegate {
						var tableSpecification2 = BuildQueueTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification2, 10);
					},
			delegate {
						var tableSpecification3 = BuildArchiveTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification3, 10);
					},
			delegate {
						var tableSpecification4 = BuildTablesFactsTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification4, 10);
					},
			delegate {
						var tableSpecification5 = BuildAuditTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification5, 10);
					},
			delegate {
						var tableSpecification6 = BuildStatisticsTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification6, 10);
					},
			delegate {
						// Of the V11 tables, this one and the two "facts" tables differ from their
						// V10 counterparts: this one gains a unique key, and the facts tables gain
						// flag columns.
						var tableSpecification7 = BuildMessageCategoryUniqueTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification7, 10);
					},
			delegate {
					},
			delegate {
						// Goes through BuildForwardedMessageTable, so the slot table columns, the
						// two forwarding columns and the ime_n10 index are all ensured again.
						var tableSpecification9 = BuildForwardedMessageCopyTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification9, 10);
					},
			delegate {
						var tableSpecification10 = BuildSchedulingCopyTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification10, 10);
					},
			delegate {
						var tableSpecification11 = BuildConfigurationCopyTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
						EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, tableSpecification11, 10);
					}
				);
	}

	/// <summary>
	/// The chain is two hops long: this method calls BuildConfigurationTable, which returns
	/// BuildLinkTable's specification.
	/// </summary>
	private TableSpecification BuildConfigurationCopyTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildConfigurationTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Two hops: BuildSchedulingTable, then BuildRangeTable.
	/// </summary>
	private TableSpecification BuildSchedulingCopyTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildSchedulingTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Returns the full BuildForwardedMessageTable result, including its added columns and index.
	/// </summary>
	private TableSpecification BuildForwardedMessageCopyTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildForwardedMessageTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Takes the V10 category specification and adds a unique key on six columns. After this, each
	/// combination of provider, container, partition, action, object and sub-object can have only
	/// one counter row.
	/// </summary>
	private TableSpecification BuildMessageCategoryUniqueTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		var result = BuildMessageCategoryTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
		// data_container_id and appl_partition_c in this key are nullable, so whether rows with
		// NULL in those columns count as duplicates depends on the backing database.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}imc_uk_1", true, new string[] { "provider_name", "data_container_id", "appl_partition_c", "action", "object_entity", "subobject_entity" }));

		return result;
	}

	/// <summary>
	/// Two hops: BuildErrorTable, then BuildBucketTable.
	/// </summary>
	private TableSpecification BuildStatisticsTable2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildErrorTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Two hops: BuildLogTable, then BuildEventTable.
	/// </summary>
	private TableSpecification BuildAuditTable2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildLogTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Two hops: BuildDownloadTable, then BuildQuotaTable.
	/// </summary>
	private TableSpecification BuildArchiveTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildDownloadTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Two hops: BuildReceiptTable, then BuildCursorTable.
	/// </summary>
	private TableSpecification BuildQueueTable2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildReceiptTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}

	/// <summary>
	/// Extends the container specification with two index flags and a unique key on the overall
	/// view name.
	/// </summary>
	private TableSpecification BuildViewFactsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		var result = BuildContainerTable(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
		// Both flags are nullable single characters whose default is the SQL literal 'Y'.
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "index_facts_table_flag", "char", 1, null, null, true, "'Y'", null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "index_history_table_flag", "char", 1, null, null, true, "'Y'", null, null);
		// This index refers to lv_overall_view_name, a column this method doesn't add. It relies
		// on the specification returned by BuildContainerTable to contain that column.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, $"{GetLocalIndexPrefix()}tbe_uk_5", true, new string[] { "lv_overall_view_name" }));

		return result;
	}

	/// <summary>
	/// Extends the BuildViewTable2 specification with two index flags. The names use plural
	/// "tables", unlike the flags in BuildViewFactsTable, and both default to 'Y'.
	/// </summary>
	private TableSpecification BuildTablesFactsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		var result = BuildViewTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "index_facts_tables_flag", "char", 1, null, null, true, "'Y'", null, null);
		EnsureColumnExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, result, "index_history_tables_flag", "char", 1, null, null, true, "'Y'", null, null);

		return result;
	}

	/// <summary>
	/// Two hops: BuildPartitionTable2, then BuildStateTable.
	/// </summary>
	private TableSpecification BuildTaskTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider)
	{
		return BuildPartitionTable2(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider);
	}
}
