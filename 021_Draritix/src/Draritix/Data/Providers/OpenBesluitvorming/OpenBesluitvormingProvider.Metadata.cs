/*
 * Registers the provider's metadata: a catalog named by ProviderName, its schemas, the tables and
 * table functions in them, their fields and, last, the foreign keys between them.
 * RegisterDataContainerMetadata runs the base registration, then a fixed sequence of steps that
 * each create objects through AddObjectDefinition and give them columns through
 * AddFieldDefinition. Those two helpers fill the many positional arguments of the generic OData
 * registration with fixed defaults, so every object and field here shares one set of settings.
 * Foreign keys are attached only after every object exists, because they are found again by name.
 * The constants for paging, request limits and headers are declared in this part as well.
 */
using System.Linq;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming
{
    /// <summary>
    /// Provider for OpenBesluitvorming.
    /// </summary>
    public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider
    {
        /// <summary>
        /// Serves both as the catalog name passed for every object registered here and as the value
        /// of MainCatalog, so the two must stay equal.
        /// </summary>
        private const string ProviderName = "OpenBesluitvorming";

        private const string SchemaCatalog = "Catalog";

        /// <summary>
        /// The only schema AddForeignKeys searches when it looks up a table to attach keys to.
        /// </summary>
        private const string ExportSchema = "Export";

        private const string SearchSchema = "Search";

        private const string EntitiesSchema = "Entities";

        private const string FilesSchema = "Files";

        /// <summary>
        /// Used as the row estimate for Sources, SourceStatuses and SourceCoverageMissingSamples
        /// alike.
        /// </summary>
        private const long EstimatedRowsSources = 390L;

        private const long EstimatedRowsSuppliers = 4L;

        private const long EstimatedRowsDocuments = 5900000L;

        private const long EstimatedRowsMeetings = 150000L;

        private const long EstimatedRowsAgendaItems = 1500000L;

        private const long EstimatedRowsMotions = 50000L;

        private const long EstimatedRowsMotionVotes = 500000L;

        private const long EstimatedRowsRecordings = 3700L;

        private const long EstimatedRowsRecordingChapters = 30000L;

        private const long RecordsPerRequest = 1000L;

        private const long EstimatedRowsParties = 300L;

        private const string NoRowsForUnknownIdNote = " One request per call; a removed or unknown id answers no rows.";

        private const string ExportReadNote = " Read from the export of the platform, 1 000 records per request, for every selected source: a full read of every source takes over 100 minutes at the rate limit of the platform, one source of 20 000 records some 20 seconds. Narrow it with use <source>@obv.";

        private const string BaseUrl = "https://openbesluitvorming.nl";

        internal const string ProviderChecksum = "cdf953aba8aaf895945b68092b4ab2ebefcdababba8444bfb5f63646a9b4dd07";

        private const string RateLimitRemainingHeader = "RateLimit-Remaining";

        private const long RetryCount = 3L;

        private const int RequestsPerSlot = 2;

        private const int RateLimitWindowMilliseconds = 6000;

        private SlotbasedRateLimit slotBasedRateLimit;

        internal const int MaxConcurrentRequests = 10;

        internal const int BatchSize = 100;

        private PartitionCollection partitions;

        private FileManagementTree fileTree;

        private const int SnapshotBatchSize = 500;

        private const int ChangesPageSize = 1000;

        private const int ListPageSize = 100;

        private const string NextCursorHeader = "X-Next-Cursor";

        private const string HasMoreHeader = "X-Has-More";

        private const string PdfPageCountHeader = "X-Pdf-Page-Count";

        /// <summary>
        /// Builds every foreign key from the two relation tables and assigns them, grouped per
        /// table, to the matching object of the Export schema. It must run after all objects are
        /// registered, since it attaches keys only to definitions it can find by name.
        /// </summary>
        private void AddForeignKeys(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata)
        {
            // Each declared key is named table_columns_fk and each textual relation
            // table_columns_txt; for example, a spec for table Meetings with columns [source_key]
            // yields Meetings_source_key_fk. Declared keys fix their third constructor argument to
            // ExportSchema, while textual relations supply it from their own third item. GroupBy
            // keeps the Concat order within a group, so a table in both lists gets its _fk keys
            // before its _txt keys.
            foreach (var foreignKeyGroup in
                KeyFieldSpecs
                    .Select(
                        folderDefinition =>
                            (folderDefinition.Item1,
                                new ForeignKeyDefinition(
                                    $"{folderDefinition.Item1}_{string.Join("_", folderDefinition.Item2)}_fk",
                                    folderDefinition.Item2, ExportSchema,
                                    folderDefinition.Item3, folderDefinition.Item4,
                                    KeyGuarantee.Declared)))
                    .Concat(
                        ColumnRelationDescriptions.Select(folderDefinition =>
                            (folderDefinition.Item1,
                                new ForeignKeyDefinition(
                                    $"{folderDefinition.Item1}_{string.Join("_", folderDefinition.Item2)}_txt",
                                    folderDefinition.Item2,
                                    folderDefinition.Item3, folderDefinition.Item4,
                                    folderDefinition.Item5,
                                    KeyGuarantee.Declared,
                                    ForeignKeyKind.Textual,
                                    folderDefinition.Item6))))
                    .GroupBy(f => f.Item1)
            )
            {
                // The lookup always uses ProviderName and ExportSchema, so a group whose table is
                // not registered in the Export schema finds nothing here.
                var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(
                    owner, executionOptions, sqlExecutionStep,
                    ProviderName, ExportSchema,
                    foreignKeyGroup.Key
                );

                // A table with no registered definition is skipped without error, and its keys are
                // dropped.
                if (objectDefinition != null)
                {
                    // The assignment replaces any keys the definition already held, so every key
                    // for one table must come through this one group.
                    objectDefinition.ForeignKeys =
                        foreignKeyGroup
                            .Select(f => f.Item2)
                            .ToArray();
                }
            }
        }

        /// <summary>
        /// The catalog every object in this part is registered under.
        /// </summary>
        protected override string? MainCatalog => ProviderName;

        /// <summary>
        /// The provider declares no OAuth sign-in.
        /// </summary>
        public override bool SupportsOAuthAuthentication => false;

        /// <summary>
        /// Registers one table or table function in the provider's catalog and returns its
        /// definition so that fields can be added to it. Every object gets the static latency and
        /// throughput figures of GenericProvider and the same fixed flags, so only the parameters
        /// listed here differ between objects.
        /// </summary>
        private ODataObjectDefinition AddObjectDefinition(GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata,
            string                schemaName,
            string                objectName,
            ExportEntity          exportEntity,
            string                labelResourceKey,
            string                url,
            bool                  isChild,
            string?               primaryKeyField,
            string[]?             compositePrimaryKeyFields,
            TableFunctionParameterList? tableFunctionParameters,
            long?                 estimatedNumberOfRows,
            string?               description)
        {
            // The kind is decided solely by whether parameters are given: null makes a table, any
            // list, even an empty one, a table function. The label becomes a resource reference,
            // so the key fenladex_obv_sources is passed as {res:fenladex_obv_sources}.
            var objectDefinition = AddODataEntity(
                owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                ProviderName, schemaName, objectName,
                tableFunctionParameters is null ? "table" : "tablefunction",
                "{res:" + labelResourceKey + "}",
                url, null, null,
                isChild, primaryKeyField, ODataFieldSelectionMethod.NotRequired, null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null, tableFunctionParameters, null, null, null,
                true, false, false, false,
                description,
                null, null, null, null,
                false, false, false, null,
                exportEntity);

            // A composite key is set only when given; objects keyed by several columns pass null
            // as primaryKeyField and the columns here instead, as SourceCoverageMissingSamples
            // does with source_key and position.
            if (compositePrimaryKeyFields is not null)
            {
                objectDefinition.CompositePrimaryKeyFields = compositePrimaryKeyFields;
            }

            // Set unconditionally, so a null estimate clears any value the registration may have
            // put there.
            objectDefinition.EstimatedNumberOfRows = estimatedNumberOfRows;

            return objectDefinition;
        }

        /// <summary>
        /// Adds one column to an object, passing only name, type, nullability and description and
        /// leaving every other setting of AddField at its default.
        /// </summary>
        private void AddFieldDefinition(GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ODataObjectDefinition element,
            string                fieldName,
            string                dataType,
            bool                  isNullable,
            string?               fieldDescription)
        {
            // Only the type name binary gets a format, so its values are decoded from base64;
            // every other type is read as delivered.
            DataFormat? dataFormat = dataType == "binary" ? DataFormat.Base64Decode : null;

            AddField(owner, executionOptions, sqlExecutionStep, element, fieldName, dataType, isNullable,
                null, null, null, null,
                dataFormat,
                null, null, null,
                true,
                null,
                fieldDescription,
                null, null, null,
                null, null, null, null, null,
                null, null, null,
                null, null, null, null,
                false,
                null, null, null, null, null, null, null, null, null, null, null, null,
                null);
        }

        /// <summary>
        /// Every table function parameter is declared with the types string and varchar2; only
        /// name, optionality and description vary.
        /// </summary>
        private static TableFunctionParameter CreateTableFunctionParameter(GlobalState owner,
            ExecutionOptions executionOptions,
            string parameterName,
            bool isOptional,
            string parameterDescription)
        {
            return new TableFunctionParameter(owner, executionOptions,
                parameterName,
                "string", "varchar2",
                isOptional,
                null,
                parameterDescription,
                null, null, null, false);
        }

        /// <summary>
        /// Fixes the order of registration: objects first, foreign keys last, since AddForeignKeys
        /// can only attach keys to objects it finds by name.
        /// </summary>
        protected override void RegisterDataContainerMetadata(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IConnection           connection,
            DataContainerMetadata dataContainerMetadata)
        {
            // The base registration runs first, ahead of every object of this provider.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
            // The catalog objects come first; after them the remaining schemas are filled one step
            // each.
            RegisterCatalogEntities(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
            DefineEntities(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
            DefineSearchObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
            DefineMeetingObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
            DefineFileObjects(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
            // Must stay last: moved earlier, the lookups in AddForeignKeys would find none of the
            // later objects and their keys would be dropped.
            AddForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        }

        /// <summary>
        /// Registers the five objects of the Catalog schema, all plain tables without parameters:
        /// the list of sources, their import status, the documents missing at a source, the status
        /// per council information system and the collection totals.
        /// </summary>
        private void RegisterCatalogEntities(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata)
        {
            // Keyed by source_key, which the description ties to the partition code, so its values
            // must match the codes used to select a partition.
            var sources = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                SchemaCatalog, "Sources", ExportEntity.Sources, "fenladex_obv_sources", "/api/sources", false,
                "source_key", null, null, EstimatedRowsSources,
                "The municipalities, provinces and water authorities the platform reads, one row per source. The key of a source is also the code of its partition: use houten@obv reads only Houten. A collection and a source no longer imported are no partition.");
            // Declared non-nullable, as the primary key it has to be.
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sources, "source_key", "string", false, "The key of the source, such as houten or amsterdam; case sensitive. The code of the partition.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sources, "label", "string", false, "The name of the municipality, province or water authority.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sources, "supplier", "string", false, "The council information system it is read from: notubiz, ibabs, gemeenteoplossingen or parlaeus.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sources, "organization_type", "string", false, "gemeente, provincie, waterschap, or verzameling for a collection of all sources of one system.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sources, "implemented", "boolean", false, "Whether the platform still imports from the source. A source no longer imported is no partition, since the export refuses it.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sources, "is_aggregate", "boolean", false, "Whether the row is a collection of all sources of one system. A collection is no partition and answers no rows in the export.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sources, "source_ref", "string", true, "The reference of the source in the platform, such as ibabs:gemeente:houten.");

            // Shares its url with SourceCoverageMissingSamples and SupplierStatuses, so three
            // objects are filled from one answer.
            var sourceStatuses = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                SchemaCatalog, "SourceStatuses", ExportEntity.SourceStatuses, "fenladex_obv_source_statuses", "/api/status", false,
                "source_key", null, null, EstimatedRowsSources,
                "How current the data of every source is: when the import last succeeded, whether it is failing, and how complete it is against the source system. The platform refreshes the answer every 10 minutes.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "source_key", "string", false, "The key of the source.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "source_ref", "string", true, "The reference of the source in the platform.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "label", "string", false, "The name of the organisation.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "supplier", "string", false, "The council information system.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "organization_type", "string", false, "gemeente, provincie or waterschap.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "cbs_id", "string", true, "The code of the organisation at Statistics Netherlands, such as GM0321.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "state", "string", false, "ok, stale, failing, never_imported, not_implemented or discontinued. failing does not fix itself; one failed night is still ok.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "last_success_at", "datetime", true, "When a full import last succeeded, UTC.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "last_run_at", "datetime", true, "When the last import was attempted, UTC.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "last_run_status", "string", true, "The outcome of the last attempt, such as succeeded, partial or failed.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "last_error_message", "string", true, "Why the last attempt failed; empty when it did not.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "latest_content_date", "datetime", true, "The date of the newest meeting held, UTC. Often in the future: an agenda is published before the meeting.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "last_indexed_at", "datetime", true, "When anything was last added to the search index for the source, UTC.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "indexed_documents", "int64", true, "The number of entries of the search index for the source. Not the number of documents of the export: measured on 2026-11-06 it was 16 to 186 percent higher.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "discontinued_at", "date", true, "The day the organisation ceased to exist by a merger; only on discontinued.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "succeeded_by_cbs_id", "string", true, "The code at Statistics Netherlands of the organisation that took over.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "succeeded_by_label", "string", true, "The name of the organisation that took over.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "succeeded_by_source_key", "string", true, "The source of the organisation that took over; empty when it is not read.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_checked_at", "datetime", true, "When the weekly comparison with the source system ran, UTC.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_window_from", "date", true, "The first day of the period compared.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_window_to", "date", true, "The last day of the period compared, inclusive.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_supplier_documents", "int64", true, "The documents the source system listed for the period.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_held_documents", "int64", true, "How many of those the platform holds.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_missing_documents", "int64", true, "How many of those the platform lacks.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_ratio", "decimal", true, "The share held, 1 for complete; empty when the source system listed nothing.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_lower_bound", "boolean", true, "Whether part of the comparison failed, so that the gap may be larger.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "coverage_error", "string", true, "Why the comparison itself failed; the four numbers are then empty, which is not the same as zero.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "generated_at", "datetime", true, "When the platform assembled the answer, UTC.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, sourceStatuses, "window_hours", "int32", true, "The number of hours within which an import must have succeeded to count as ok.");

            // Has no single key: a row is identified by its source and its position, which counts
            // from 1.
            var coverageMissingSamples = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                SchemaCatalog, "SourceCoverageMissingSamples", ExportEntity.SourceCoverageMissingSamples, "fenladex_obv_source_coverage_missing_samples", "/api/status", false,
                null, new string[] { "source_key", "position" }, null, EstimatedRowsSources,
                "Up to 25 documents per source which the weekly comparison found at the source system but not at the platform, the most recent first.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, coverageMissingSamples, "source_key", "string", false, "The key of the source.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, coverageMissingSamples, "position", "int32", false, "The position in the list, from 1.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, coverageMissingSamples, "entity_id", "string", false, "The id the document would have.");

            // Keyed by supplier, with an estimate of only a handful of rows from
            // EstimatedRowsSuppliers.
            var supplierStatuses = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                SchemaCatalog, "SupplierStatuses", ExportEntity.SupplierStatuses, "fenladex_obv_supplier_statuses", "/api/status", false,
                "supplier", null, null, EstimatedRowsSuppliers,
                "How the imports from every council information system went over the last hours.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "supplier", "string", false, "The council information system.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "label", "string", false, "Its name.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "state", "string", false, "ok, degraded, down or idle. down: at least five attempts and none succeeded.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "source_count", "int32", true, "The number of sources read from the system.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "ok_source_count", "int32", true, "How many of them are ok.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "run_count", "int32", true, "The number of imports attempted in the window.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "succeeded_count", "int32", true, "How many succeeded.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "failed_count", "int32", true, "How many failed.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "last_success_at", "datetime", true, "When the system last delivered anything, UTC; for a system that is down, how long the outage has lasted.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, supplierStatuses, "last_error_message", "string", true, "The last error.");

            // Has no key at all and an estimate of exactly one row, matching a single row of
            // totals.
            var statistics = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                SchemaCatalog, "Statistics", ExportEntity.Statistics, "fenladex_obv_statistics", "/api/stats", false,
                null, null, null, 1L,
                "The totals of the collection in one row. The platform refreshes them every hour.");
            // Only the two overall counts are non-nullable; the split by kind of organisation may
            // be empty.
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, statistics, "document_count", "int64", false, "The number of documents in the collection.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, statistics, "organization_count", "int32", false, "The number of organisations with data.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, statistics, "municipality_count", "int32", true, "Of those, municipalities.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, statistics, "water_board_count", "int32", true, "Of those, water authorities.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, statistics, "province_count", "int32", true, "Of those, provinces.");
        }

        /// <summary>
        /// Adds the columns shared by the entity tables to one definition; entityKind is inserted
        /// into the descriptions, so passing meeting gives The id of the meeting and The name of
        /// the meeting. Callers add their own columns separately.
        /// </summary>
        private void AddEntityFields(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ODataObjectDefinition objectDefinition,
            string entityKind)
        {
            // entity_id and source_key are non-nullable, so every entity row must carry both.
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "entity_id", "string", false, $"The id of the {entityKind}, such as {entityKind}:ibabs:gemeente:houten:<id>; stable, and the argument of the functions of the schema Entities.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "source_key", "string", false, "The source, which is also the partition.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "supplier", "string", false, "The council information system it was read from.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "name", "string", true, "The name of the " + entityKind + " as the source system gives it.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "classification", "string", true, "The kind as the source system names it, such as Agenda, Moties or Raadsinformatiebrieven; several separated by a comma.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "organization_id", "string", true, "The organisation, such as organization:nl:gemeente:houten.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "last_discussed_at", "datetime", true, "When it was last discussed in a meeting, UTC. iBabs data before 2025 holds Dutch time marked as UTC, so a late meeting can land on the next day.");
            // seq and changed_at are non-nullable and together order the versions of an entity: a
            // newer version has a higher seq.
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "seq", "int64", false, "The position of the version in the change feed of the source; a newer version has a higher number.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "changed_at", "datetime", false, "When the platform recorded this version, UTC.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "commit_id", "string", true, "The id of this version.");
            // Equal content gives an equal content_hash, so two versions can be compared without
            // reading their content.
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "content_hash", "string", true, "The SHA-256 of the content of this version; equal for equal content.");
            AddFieldDefinition(owner, executionOptions, sqlExecutionStep, objectDefinition, "schema_version", "string", true, "The version of the record format, such as v1alpha1.");
        }
    }
}
