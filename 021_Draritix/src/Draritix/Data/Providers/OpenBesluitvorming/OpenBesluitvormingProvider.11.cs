/*
 * Declares the tables of the Open Besluitvorming provider and turns the platform's answers into
 * rows and errors. Three metadata builders register object definitions in the Catalog, Export and
 * Entities schemas, each followed by its columns with a type, a nullability flag and a
 * description. The snapshot tables of Export share one endpoint and append
 * FollowSnapshotInstructions to their description, and the id lookups of Entities take a parameter
 * list and append FollowInstructions. BuildEntityRecord flattens one export record and its item
 * into a JsonObject whose keys match the columns declared for Meetings, Documents, Motions,
 * Recordings, Committees and Parties. GetErrorFromResponseContent maps an HTTP status and the
 * platform's error code to a provider error code, a translated message and two flags that are set
 * for rate-limit and busy answers.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.Interfaces.Provider;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  private const string ProviderCode = "OpenBesluitvorming";

  /// <summary>
  /// Schema names that group the definitions. In the builders below, catalog tables go under
  /// Catalog, snapshot and change tables under Export, and lookups by one id under Entities.
  /// </summary>
  private const string SchemaCatalog = "Catalog";

  private const string SchemaExport = "Export";

  private const string SchemaSearch = "Search";

  private const string SchemaEntities = "Entities";

  private const string SchemaFiles = "Files";

  /// <summary>
  /// Capacity hint passed to AddObjectDefinition for Sources, SourceStatuses and
  /// SourceCoverageMissingSamples alike. The first two hold one row per source; the samples table
  /// can hold up to 25 rows per source.
  /// </summary>
  private const long RecommendedCapacityCatalog = 390L;

  /// <summary>
  /// Capacity hint for SupplierStatuses, which keys on supplier and so holds one row per council
  /// information system.
  /// </summary>
  private const long RecommendedCapacityStatuses = 4L;
  /// <summary>
  /// Capacity hints for the snapshot tables of Export, each passed as the capacity argument of its
  /// own AddObjectDefinition call. Committees and Parties take theirs through the tuple loop rather
  /// than a direct call.
  /// </summary>
  private const long RecommendedCapacityMeetings = 150000L;
  private const long RecommendedCapacityMeetingAgendaItems = 1500000L;
  private const long RecommendedCapacityDocuments = 5900000L;
  private const long RecommendedCapacityMotions = 50000L;
  private const long RecommendedCapacityMotionVotes = 500000L;
  private const long RecommendedCapacityRecordings = 3_700L;
  private const long RecommendedCapacityRecordingChapters = 30000L;
  private const long RecommendedCapacityCommittees = 1000L;
  private const long RecommendedCapacityParties = 300L;

  /// <summary>
  /// Suffix for the description of every Entities definition. The leading space lets it follow the
  /// definition's own sentence directly in the string concatenation.
  /// </summary>
  private const string FollowInstructions = " One request per call; a removed or unknown id answers no rows.";

  /// <summary>
  /// Suffix for every snapshot table of Export, also with a leading space for concatenation. Its
  /// figure of 1 000 records per request agrees with ExportPageSize.
  /// </summary>
  private const string FollowSnapshotInstructions = " Read from the export of the platform, 1 000 records per request, for every selected source: a full read of every source takes over 100 minutes at the rate limit of the platform, one source of 20 000 records some 20 seconds. Narrow it with use <source>@obv.";

  private const string WebUrl = "https://openbesluitvorming.nl";

  internal const string ProviderIdentifierHash = "cdf953aba8aaf895945b68092b4ab2ebefcdababba8444bfb5f63646a9b4dd07";

  private const string RateLimitRemainingHeaderName = "RateLimit-Remaining";
  private const long RateLimitRequestCostDefault = 3L;
  private const int RateLimitExecuteMaxConcurrentDefault = 2;

  private const int RateLimitRequestSlotMaxCountDefault = 6000;

  private SlotbasedRateLimit rateLimit;

  internal const int DefaultPageLimit = 10;

  internal const int PageBatchSize = 100;

  private PartitionCollection partitions;

  private FileManagementTree fileManagementTree;

  /// <summary>
  /// Page sizes for the three kinds of paged request: 500 for search, 1000 for the export snapshot
  /// and 100 for the change feed.
  /// </summary>
  private const int SearchPageSize = 500;

  private const int ExportPageSize = 1000;

  private const int ChangesPageSize = 100;

  private const string OvbNextCursorHeaderName = "X-Next-Cursor";

  private const string OvbHasMoreHeaderName = "X-Has-More";

  private const string OvbPdfPageCountHeaderName = "X-Pdf-Page-Count";

  /// <summary>
  /// Registers the Catalog schema: Sources from /api/sources, three tables that all name
  /// /api/status as their endpoint, and a one-row Statistics table from /api/stats. Each
  /// AddObjectDefinitionProperty call targets the defn returned by the AddObjectDefinition call
  /// just before it, and each block has its own braces so that defn can be declared anew.
  /// </summary>
  private void AddMetadataFromJsonApiDocumentation(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata metadata)
  {
    #region Schema Catalog
    {
      // Sources keys on source_key alone; the key argument is the column name, and the two
      // arguments after it stay null because there is neither a composite key nor a parameter
      // list.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaCatalog, "Sources", ObjectDefApiKeyDef.CatalogSources, "fenladex_obv_sources", "/api/sources", false, "source_key", null, null, RecommendedCapacityCatalog, "The municipalities, provinces and water authorities the platform reads, one row per source. The key of a source is also the code of its partition: use houten@obv reads only Houten. A collection and a source no longer imported are no partition.");

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_key", "string", false, "The key of the source, such as houten or amsterdam; case sensitive. The code of the partition.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "label", "string", false, "The name of the municipality, province or water authority.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "supplier", "string", false, "The council information system it is read from: notubiz, ibabs, gemeenteoplossingen or parlaeus.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "organization_type", "string", false, "gemeente, provincie, waterschap, or verzameling for a collection of all sources of one system.");
      // implemented and is_aggregate are the two flags the descriptions use to tell which rows are
      // not partitions; they are declared non-nullable.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "implemented", "boolean", false, "Whether the platform still imports from the source. A source no longer imported is no partition, since the export refuses it.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "is_aggregate", "boolean", false, "Whether the row is a collection of all sources of one system. A collection is no partition and answers no rows in the export.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_ref", "string", true, "The reference of the source in the platform, such as ibabs:gemeente:houten.");
    }
    #endregion Schema Catalog

    #region Schema Catalog from /api/status
    {
      // The first of three definitions sharing /api/status, each taking a different slice of that
      // answer with its own key. It reuses the catalog capacity because it also holds one row per
      // source.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaCatalog, "SourceStatuses", ObjectDefApiKeyDef.CatalogSourceStatuses, "fenladex_obv_source_statuses", "/api/status", false, "source_key", null, null, RecommendedCapacityCatalog, "How current the data of every source is: when the import last succeeded, whether it is failing, and how complete it is against the source system. The platform refreshes the answer every 10 minutes.");

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_key", "string", false, "The key of the source.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_ref", "string", true, "The reference of the source in the platform.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "label", "string", false, "The name of the organisation.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "supplier", "string", false, "The council information system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "organization_type", "string", false, "gemeente, provincie or waterschap.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "cbs_id", "string", true, "The code of the organisation at Statistics Netherlands, such as GM0321.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "state", "string", false, "ok, stale, failing, never_imported, not_implemented or discontinued. failing does not fix itself; one failed night is still ok.");
      // Times in this table are declared as datetime and described as UTC; the coverage window
      // bounds and discontinued_at are plain dates.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "last_success_at", "datetime", true, "When a full import last succeeded, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "last_run_at", "datetime", true, "When the last import was attempted, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "last_run_status", "string", true, "The outcome of the last attempt, such as succeeded, partial or failed.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "last_error_message", "string", true, "Why the last attempt failed; empty when it did not.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "latest_content_date", "datetime", true, "The date of the newest meeting held, UTC. Often in the future: an agenda is published before the meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "last_indexed_at", "datetime", true, "When anything was last added to the search index for the source, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "indexed_documents", "int64", true, "The number of entries of the search index for the source. Not the number of documents of the export: measured on 2026-11-06 it was 16 to 186 percent higher.");

      // Merger columns, all nullable, because only a source in the discontinued state fills them.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "discontinued_at", "date", true, "The day the organisation ceased to exist by a merger; only on discontinued.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "succeeded_by_cbs_id", "string", true, "The code at Statistics Netherlands of the organisation that took over.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "succeeded_by_label", "string", true, "The name of the organisation that took over.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "succeeded_by_source_key", "string", true, "The source of the organisation that took over; empty when it is not read.");

      // Coverage columns from the weekly comparison. All are nullable, and coverage_error marks
      // the case where the counts are empty rather than zero.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_checked_at", "datetime", true, "When the weekly comparison with the source system ran, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_window_from", "date", true, "The first day of the period compared.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_window_to", "date", true, "The last day of the period compared, inclusive.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_supplier_documents", "int64", true, "The documents the source system listed for the period.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_held_documents", "int64", true, "How many of those the platform holds.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_missing_documents", "int64", true, "How many of those the platform lacks.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_ratio", "decimal", true, "The share held, 1 for complete; empty when the source system listed nothing.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_lower_bound", "boolean", true, "Whether part of the comparison failed, so that the gap may be larger.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "coverage_error", "string", true, "Why the comparison itself failed; the four numbers are then empty, which is not the same as zero.");

      // These two describe the whole answer rather than the source, yet they are declared on every
      // source row.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "generated_at", "datetime", true, "When the platform assembled the answer, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "window_hours", "int32", true, "The number of hours within which an import must have succeeded to count as ok.");
    }
    #endregion Schema Catalog from /api/status

    #region Schema Catalog from /api/status
    {
      // No single key here: the key argument is null and source_key plus position form a composite
      // key. With at most 25 samples per source, position runs from 1 to 25 within one source.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaCatalog, "SourceCoverageMissingSamples", ObjectDefApiKeyDef.CatalogSourceCoverageMissingSamples, "fenladex_obv_source_coverage_missing_samples", "/api/status", false, null, new[] { "source_key", "position" }, null, RecommendedCapacityCatalog, "Up to 25 documents per source which the weekly comparison found at the source system but not at the platform, the most recent first.");

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_key", "string", false, "The key of the source.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "position", "int32", false, "The position in the list, from 1.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_id", "string", false, "The id the document would have.");
    }
    #endregion Schema Catalog from /api/status

    #region Schema Catalog from /api/status
    {
      // Keyed on supplier, with the capacity hint of 4 from RecommendedCapacityStatuses in place
      // of the per-source hint.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaCatalog, "SupplierStatuses", ObjectDefApiKeyDef.CatalogSupplierStatuses, "fenladex_obv_supplier_statuses", "/api/status", false, "supplier", null, null, RecommendedCapacityStatuses, "How the imports from every council information system went over the last hours.");

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "supplier", "string", false, "The council information system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "label", "string", false, "Its name.");
      // The state down is defined in the description as at least five attempts with none
      // succeeded; run_count and succeeded_count below are the figures behind it.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "state", "string", false, "ok, degraded, down or idle. down: at least five attempts and none succeeded.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_count", "int32", true, "The number of sources read from the system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "ok_source_count", "int32", true, "How many of them are ok.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "run_count", "int32", true, "The number of imports attempted in the window.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "succeeded_count", "int32", true, "How many succeeded.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "failed_count", "int32", true, "How many failed.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "last_success_at", "datetime", true, "When the system last delivered anything, UTC; for a system that is down, how long the outage has lasted.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "last_error_message", "string", true, "The last error.");
    }
    #endregion Schema Catalog from /api/status

    #region Schema Catalog from /api/stats
    {
      // The totals table has no key and no parameters, and passes a capacity of 1 since it is
      // always one row.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaCatalog, "Statistics", ObjectDefApiKeyDef.CatalogStatistics, "fenladex_obv_statistics", "/api/stats", false, null, null, null, 1, "The totals of the collection in one row. The platform refreshes them every hour.");

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "document_count", "int64", false, "The number of documents in the collection.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "organization_count", "int32", false, "The number of organisations with data.");
      // Three nullable breakdowns of organization_count by kind of organisation.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "municipality_count", "int32", true, "Of those, municipalities.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "water_board_count", "int32", true, "Of those, water authorities.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "province_count", "int32", true, "Of those, provinces.");
    }
    #endregion Schema Catalog from /api/stats
  }

  /// <summary>
  /// Registers the Export schema: nine snapshot tables that all pass /api/export/snapshot with the
  /// flag true, and ExportChanges, which passes /api/export/changes with false and is the only one
  /// with parameters. Meetings, Documents, Motions, Recordings, Committees and Parties first take
  /// shared columns from AddObjectDefinitionPropertiesFromSchema under a schema name. After that
  /// they add their own columns, and BuildEntityRecord fills those under the same names.
  /// </summary>
  private void AddMetadataFromJsonExport(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata metadata)
  {
    #region Schema Export
    {
      // Meetings keys on entity_id. Every column added after the schema columns has a matching
      // assignment in the ExportMeetings case of BuildEntityRecord.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "Meetings", ObjectDefApiKeyDef.ExportMeetings, "fenladex_obv_meetings", "/api/export/snapshot", true, "entity_id", null, null, RecommendedCapacityMeetings, "The meetings of councils, states and committees, with their date and place. Not every row is a meeting held: some sources publish invitations and information sessions the same way." + FollowSnapshotInstructions);

      // Adds the columns of the meeting schema before the meeting-specific ones below, so the
      // shared columns come first in the definition.
      AddObjectDefinitionPropertiesFromSchema(owner, executionOptions, sqlExecutionStep, defn, "meeting");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "start_date", "datetime", true, "The start of the meeting, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "end_date", "datetime", true, "The end of the meeting, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "location", "string", true, "Where the meeting is held.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "status", "string", true, "The status as the source system words it; every system has its own words.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "committee_entity_id", "string", true, "The committee holding the meeting.");
      // Filled through GetCommaSeparated from the item's attachment field, which can name several
      // documents.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "attachment_entity_ids", "string", true, "The documents attached to the meeting itself, separated by a comma.");
    }
    #endregion Schema Export

    #region Schema Export
    {
      // Agenda items key on meeting_entity_id plus agenda_item_id, so the same item id may appear
      // under different meetings. The switch in BuildEntityRecord has no case for this table, nor
      // for MotionVotes or RecordingChapters.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "MeetingAgendaItems", ObjectDefApiKeyDef.ExportMeetingAgendaItems, "fenladex_obv_meeting_agenda_items", "/api/export/snapshot", true, null, new[] { "meeting_entity_id", "agenda_item_id" }, null, RecommendedCapacityMeetingAgendaItems, "The items of the agendas of the meetings, sub-items included." + FollowSnapshotInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", false, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_id", "string", false, "The id of the agenda item.");
      // Together with depth, which is 0 at the top, this column encodes the tree of sub-items
      // within one meeting's agenda.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "parent_agenda_item_id", "string", true, "The item this one is a sub-item of; empty at the top.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_key", "string", false, "The source.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "sort_order", "int32", true, "The position on the agenda.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "item_number", "string", true, "The number on the agenda as printed, such as 4a; only some systems have it.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "title", "string", true, "The title of the item.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "description", "string", true, "The description of the item.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "classification", "string", true, "The kind of item, such as agenda_point.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "is_heading", "boolean", true, "Whether the item is only a heading.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "depth", "int32", false, "0 for an item at the top.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "document_entity_ids", "string", true, "The documents on the item, separated by a comma.");
    }
    #endregion Schema Export

    #region Schema Export
    {
      // Documents keys on entity_id. Each column added after the schema columns is set in the
      // ExportDocuments case of BuildEntityRecord; storage_url, for one, comes from the first
      // media_urls entry.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "Documents", ObjectDefApiKeyDef.ExportDocuments, "fenladex_obv_documents", "/api/export/snapshot", true, "entity_id", null, null, RecommendedCapacityDocuments, "The documents: proposals, letters, minutes, motions as files, attachments. The text is not in this table; read it with DocumentTextById, the file with DocumentPdfById." + FollowSnapshotInstructions);

      AddObjectDefinitionPropertiesFromSchema(owner, executionOptions, sqlExecutionStep, defn, "document");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "file_name", "string", true, "The name of the file.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "content_type", "string", true, "The kind of file, such as application/pdf.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "original_url", "string", true, "Where the source system publishes the file. Part of iBabs refuses it; DocumentPdfById reads the copy of the platform.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "storage_url", "string", true, "Where the platform keeps its copy of the file.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "date_modified", "datetime", true, "When the source system last changed the entry, UTC; for written questions, the day the answer was added. Never the day the document was written.");
      // BuildEntityRecord fills this only when the referenced-by value starts with meeting:. That
      // is why it stays empty when the document is referenced by a motion or by the organisation.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", true, "The meeting at which the document was last discussed; empty for a register document and for an attachment of a motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "referenced_by_entity_id", "string", true, "What the document belongs to as the platform says it: a meeting, a motion it is attached to, or for a register document the organisation.");
      // page_count and source_page_count both come from the item's derived_content object.
      // Comparing the two shows whether extraction stopped at the 40-page cap.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "page_count", "int32", true, "The number of pages the text was extracted from; at most 40.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_page_count", "int32", true, "The number of pages of the file.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "extraction_quality_status", "string", true, "How well the text could be extracted, such as ok or suspect; a scan has no text.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "extraction_quality_score", "decimal", true, "The score behind that status.");
    }
    #endregion Schema Export

    #region Schema Export
    {
      // Motions keys on entity_id. The ExportMotions case of BuildEntityRecord sets every column
      // declared after the schema columns.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "Motions", ObjectDefApiKeyDef.ExportMotions, "fenladex_obv_motions", "/api/export/snapshot", true, "entity_id", null, null, RecommendedCapacityMotions, "The motions and amendments, with their outcome. Around 40 percent have no text; the votes per member are in MotionVotes." + FollowSnapshotInstructions);

      AddObjectDefinitionPropertiesFromSchema(owner, executionOptions, sqlExecutionStep, defn, "motion");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "motion_type", "string", true, "Motion or amendment, as the source system words it.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "status", "string", true, "The outcome as the source system words it.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "result", "string", true, "The outcome normalised: aangenomen, verworpen, ingetrokken, aangehouden or overig. overig also covers a tie and a status about the follow-up. Empty with votes present: the outcome was not written down.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "motion_date", "datetime", true, "A date the source system gives the motion, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "description", "string", true, "The description of the motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", true, "The meeting in which it was decided; empty when the reference could not be resolved.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_id", "string", true, "The agenda item it was decided under.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_hint", "string", true, "The raw text of the source system naming the agenda item, when no reference could be made.");
      // BuildEntityRecord takes the first entry of the attachment array, so only one document id
      // lands here even when the item lists more.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "attachment_entity_id", "string", true, "The document with the text of the motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "proposers", "string", true, "The members who submitted it, separated by a comma.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "co_proposers", "string", true, "The members who co-signed it.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "parties", "string", true, "The parties derived from the proposers; often empty. For the party of a vote use MotionVotes.group_name.");
      // Both vote counts are read with GetLong from the tally object of the item, not from the
      // item itself.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "votes_in_favour", "int32", true, "The number of votes in favour.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "votes_against", "int32", true, "The number of votes against.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "vote_summary", "string", true, "A breakdown of the vote as free text, for the few sources that publish only that.");
    }
    #endregion Schema Export

    #region Schema Export
    {
      // One row per member per motion: the composite key motion_entity_id plus voter_id allows
      // each member at most one row on a motion.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "MotionVotes", ObjectDefApiKeyDef.ExportMotionVotes, "fenladex_obv_motion_votes", "/api/export/snapshot", true, null, new[] { "motion_entity_id", "voter_id" }, null, RecommendedCapacityMotionVotes, "The vote of every member on every motion, where the council votes digitally: 67 of 142 iBabs municipalities in July 2026, no Notubiz source. Only voor and tegen exist; a member who abstained or was absent has no row." + FollowSnapshotInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "motion_entity_id", "string", false, "The motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "voter_id", "string", false, "The member; stable within one source, without a national register.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_key", "string", false, "The source.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "voter_name", "string", true, "The name of the member as the source writes it.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "vote_option", "string", false, "voor or tegen.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "group_id", "string", true, "The party of the member at the vote.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "group_name", "string", true, "The name of that party, spelled as the source does: CDA, Fractie CDA and raadsleden cda are three spellings.");
    }
    #endregion Schema Export

    #region Schema Export
    {
      // Recordings keys on entity_id. The ExportRecordings case of BuildEntityRecord sets every
      // column declared after the schema columns; size_bytes, for one, is read from size_in_bytes.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "Recordings", ObjectDefApiKeyDef.ExportRecordings, "fenladex_obv_recordings", "/api/export/snapshot", true, "entity_id", null, null, RecommendedCapacityRecordings, "The video and audio registrations of meetings. The transcript is in RecordingSegmentsById; the media are never stored by the platform." + FollowSnapshotInstructions);

      AddObjectDefinitionPropertiesFromSchema(owner, executionOptions, sqlExecutionStep, defn, "recording");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", true, "The meeting recorded.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "media_type", "string", true, "video or audio.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "start_date", "datetime", true, "The start of the registration, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "duration_seconds", "int64", true, "The length in seconds.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "platform", "string", true, "The system publishing the registration.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "player_url", "string", true, "The page of the player of the source system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "media_url", "string", true, "The file of the registration at the source system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "stream_url", "string", true, "The stream that can be played from any moment.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "content_type", "string", true, "The kind of file, such as video/mp4.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "size_bytes", "int64", true, "The size of the file in bytes.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "transcript_language", "string", true, "The language of the transcript.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "transcript_kind", "string", true, "asr when the transcript is speech recognition: no reliable punctuation and no speakers.");
      // segment_count and chapter_count come from the item's derived_content object rather than
      // from the item.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "segment_count", "int32", true, "The number of fragments of the transcript.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "chapter_count", "int32", true, "The number of chapters.");
    }
    #endregion Schema Export

    #region Schema Export
    {
      // Chapters key on recording_entity_id plus start_seconds, so under this key two chapters of
      // one registration cannot start at the same offset.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "RecordingChapters", ObjectDefApiKeyDef.ExportRecordingChapters, "fenladex_obv_recording_chapters", "/api/export/snapshot", true, null, new[] { "recording_entity_id", "start_seconds" }, null, RecommendedCapacityRecordingChapters, "The chapters of the registrations: the timeline that ties the video to the agenda." + FollowSnapshotInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "recording_entity_id", "string", false, "The registration.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "start_seconds", "decimal", false, "Where the chapter starts, in seconds from the start.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_key", "string", false, "The source.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "end_seconds", "decimal", true, "Where it ends.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "title", "string", true, "The title, usually that of the agenda item.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_id", "string", true, "The agenda item discussed.");
    }
    #endregion Schema Export

    // Committees and Parties share one definition shape, so a tuple drives one pass each. The
    // names are used as they stand: singular holds the ObjectDefApiKeyDef, id the translation id
    // and desc the schema name passed to AddObjectDefinitionPropertiesFromSchema. A third table of
    // this shape needs only another tuple here and a matching case in BuildEntityRecord.
    foreach(var (name, singular, id, desc, capacity) in new[]
    {
      ("Committees", ObjectDefApiKeyDef.ExportCommittees, "fenladex_obv_committees", "committee", RecommendedCapacityCommittees),
      ("Parties", ObjectDefApiKeyDef.ExportParties, "fenladex_obv_parties", "party", RecommendedCapacityParties),
    })
    {
      #region Schema Export
      // The description is built from the name: Committees gives "The committees of the
      // organisation; published by ...", followed by the snapshot suffix.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, name, singular, id, "/api/export/snapshot", true, "entity_id", null, null, capacity, $"The {name.ToLowerInvariant()} of the organisation; published by GemeenteOplossingen and Parlaeus sources only, and not documented by the platform." + FollowSnapshotInstructions);

      AddObjectDefinitionPropertiesFromSchema(owner, executionOptions, sqlExecutionStep, defn, desc);
      // The only column added beyond the schema columns; the case shared by both tables in
      // BuildEntityRecord fills it from subOrganizationOf.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "parent_organization_id", "string", true, "The organisation it belongs to.");
      #endregion Schema Export
    }

    #region Schema Export
    {
      // The parameter list for ExportChanges, sized for its two parameters.
      var changesParameters = new TableFunctionParameterList(2);
      // source_key goes through CreateTableFunctionParameter with the flag true, while from_seq
      // below is built directly as an int64 with its nullable flag set to false.
      changesParameters.Add(
        CreateTableFunctionParameter(owner, executionOptions,
          "source_key",
          true,
          "The source, such as houten."));
      // The position to resume from. For example, after reading seq 1 to 250 a later read passes
      // 251, and seq values are described as never reused, so none is skipped or read twice.
      changesParameters.Add(
        new TableFunctionParameter(owner, executionOptions,
          "from_seq",
          "int64",
          "number",
          false,
          null,
          "The first position to read, inclusive; from the start when empty. Store the highest seq read plus one to continue later.",
          null,
          null,
          null,
          false));

      // ExportChanges keys on source_key plus seq and passes a null capacity, unlike the snapshot
      // tables. Its rows are the feed entries themselves, not flattened entities.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaExport, "ExportChanges", ObjectDefApiKeyDef.ExportChanges, "fenladex_obv_export_changes", "/api/export/changes", false, null, new[] { "source_key", "seq" }, changesParameters, null, "The change feed of one source: every new or changed version and every removal, in order, to keep a copy in sync without reading everything again. Never read from the cache.");

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "seq", "int64", false, "The position in the feed; never reused.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_key", "string", false, "The source.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "operation", "string", false, "upsert for a new or changed version, delete for a removal.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "changed_at", "datetime", false, "When the platform recorded it, UTC.");
      // entity_type names six kinds, while entity_id's description names four; Committee and Party
      // rows also appear in the feed.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_id", "string", false, "The meeting, document, motion or recording.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_type", "string", false, "Meeting, Document, Motion, Recording, Committee or Party.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "supplier", "string", true, "The council information system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "commit_id", "string", true, "The id of the version.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "content_hash", "string", true, "The SHA-256 of the content.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "schema_version", "string", true, "The version of the record format.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "removal_reason", "string", true, "Why it was removed: takedown, removed_at_source or source_purged; empty for removals before October 2026.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "removed_from_meeting_entity_id", "string", true, "For a document removed at the source, the meeting it was taken off.");
      // For an upsert the full version arrives here as JSON, so a copy kept in sync can apply it
      // without a second read.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "payload", "string", true, "The whole version as JSON; empty for a removal.");
    }
    #endregion Schema Export
  }

  /// <summary>
  /// Registers the Entities schema. Every definition names /api/entities with the flag false and
  /// appends FollowInstructions, and each has its own parameter list from CreateIdParameterList
  /// naming the kind of id it takes: meeting, document or motion. Capacities are 1 for single-row
  /// lookups, 20 for agendas, 30 for meeting documents and 0 for the motions, recordings and
  /// segments of a meeting.
  /// </summary>
  private void AddMetadataFromJsonEndpoint(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata metadata)
  {
    // A meeting id list for MeetingById. Each later lookup builds its own list rather than sharing
    // this one, even where the kind of id is the same.
    var idParameters =
      CreateIdParameterList(owner, executionOptions, "meeting");

    #region Schema Entities
    {
      // A single-row lookup: it keys on entity_id with capacity 1, as do DocumentById, MotionById
      // and DocumentTextById.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "MeetingById", ObjectDefApiKeyDef.EntitiesMeetingById, "fenladex_obv_meeting_by_id", "/api/entities", false, "entity_id", null, idParameters, 1, "One meeting as the platform shows it." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_id", "string", false, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_type", "string", false, "Meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "title", "string", true, "The title.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "organization", "string", true, "The name of the organisation.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "sort_date", "datetime", true, "The start of the meeting, UTC.");
      // The description points here for content that is newer than the platform's copy.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_url", "string", true, "The page of the meeting at the source system, with documents published after the last import and the live stream.");
    }
    #endregion Schema Entities

    var idParametersDoc =
      CreateIdParameterList(owner, executionOptions, "document");

    #region Schema Entities
    {
      // The text of the document is left out here; DocumentTextById returns it under the same id
      // kind.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "DocumentById", ObjectDefApiKeyDef.EntitiesDocumentById, "fenladex_obv_document_by_id", "/api/entities", false, "entity_id", null, idParametersDoc, 1, "One document as the platform shows it, without its text; the text is DocumentTextById." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_id", "string", false, "The document.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_type", "string", false, "Document.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "title", "string", true, "The title.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "organization", "string", true, "The name of the organisation.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "sort_date", "datetime", true, "The start of the meeting at which it was last discussed, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "content_type", "string", true, "The kind of file.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "download_url", "string", true, "The copy of the file the platform keeps.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", true, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "source_url", "string", true, "The file at the source system.");
    }
    #endregion Schema Entities

    var idParametersMotion =
      CreateIdParameterList(owner, executionOptions, "motion");

    #region Schema Entities
    {
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "MotionById", ObjectDefApiKeyDef.EntitiesMotionById, "fenladex_obv_motion_by_id", "/api/entities", false, "entity_id", null, idParametersMotion, 1, "One motion with its outcome." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_id", "string", false, "The motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_type", "string", false, "Motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "title", "string", true, "The title.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "organization", "string", true, "The name of the organisation.");
      // Declared as datetime with a description pointing at a meeting, mirroring sort_date of
      // DocumentById.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "sort_date", "datetime", true, "The meeting at which it was last discussed, UTC.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "motion_type", "string", true, "Motion or amendment.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "status", "string", true, "The outcome as the source system words it.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "result", "string", true, "The outcome normalised: aangenomen, verworpen, ingetrokken, aangehouden or overig.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "votes_in_favour", "int32", true, "The number of votes in favour.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "votes_against", "int32", true, "The number of votes against.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", true, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_id", "string", true, "The agenda item.");
      // The id of the document holding the text; pass it to the two document lookups.
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "pdf_entity_id", "string", true, "The document with the text, for DocumentPdfById and DocumentTextById.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "download_url", "string", true, "The file with the text.");
    }
    #endregion Schema Entities

    // The rows are agenda items, yet the lookup takes a meeting id, so one call returns a whole
    // agenda, sub-items included.
    var idParametersMeetingItems =
      CreateIdParameterList(owner, executionOptions, "meeting");

    #region Schema Entities
    {
      // Same composite key as the snapshot table MeetingAgendaItems, with a capacity of 20 per
      // call.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "MeetingAgendaItemsById", ObjectDefApiKeyDef.EntitiesMeetingAgendaItemsById, "fenladex_obv_meeting_agenda_items_by_id", "/api/entities", false, null, new[] { "meeting_entity_id", "agenda_item_id" }, idParametersMeetingItems, 20, "The agenda of one meeting, sub-items included." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", false, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_id", "string", false, "The agenda item.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "parent_agenda_item_id", "string", true, "The item this one is a sub-item of.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "sort_order", "int32", true, "The position on the agenda.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "item_number", "string", true, "The number as printed.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "title", "string", true, "The title.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "description", "string", true, "The description.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "is_heading", "boolean", true, "Whether it is only a heading.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "depth", "int32", false, "0 at the top.");
    }
    #endregion Schema Entities

    var idParametersMeetingDocs =
      CreateIdParameterList(owner, executionOptions, "meeting");

    #region Schema Entities
    {
      // Keyed on meeting, agenda item and document together, so a document listed under two agenda
      // items of one meeting yields two rows.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "MeetingDocumentsById", ObjectDefApiKeyDef.EntitiesMeetingDocumentsById, "fenladex_obv_meeting_documents_by_id", "/api/entities", false, null, new[] { "meeting_entity_id", "agenda_item_id", "document_entity_id" }, idParametersMeetingDocs, 30, "The documents on the agenda of one meeting." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", false, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_id", "string", false, "The agenda item.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "document_entity_id", "string", false, "The document.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "name", "string", true, "The name of the document.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "file_name", "string", true, "The name of the file.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "content_type", "string", true, "The kind of file.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "original_url", "string", true, "The file at the source system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "download_url", "string", true, "The copy the platform keeps.");
    }
    #endregion Schema Entities

    var idParametersMeetingMotions =
      CreateIdParameterList(owner, executionOptions, "meeting");

    #region Schema Entities
    {
      // Keyed on meeting plus motion, so each motion appears once per meeting. A meeting whose
      // source publishes no motions yields no rows.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "MeetingMotionsById", ObjectDefApiKeyDef.EntitiesMeetingMotionsById, "fenladex_obv_meeting_motions_by_id", "/api/entities", false, null, new[] { "meeting_entity_id", "motion_entity_id" }, idParametersMeetingMotions, 0, "The motions decided in one meeting, where the source publishes them." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", false, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "motion_entity_id", "string", false, "The motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "name", "string", true, "The name of the motion.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "result", "string", true, "The outcome normalised.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "votes_in_favour", "int32", true, "The number of votes in favour.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "votes_against", "int32", true, "The number of votes against.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "agenda_item_id", "string", true, "The agenda item.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "attachment_entity_id", "string", true, "The document with the text.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "download_url", "string", true, "The file with the text.");
    }
    #endregion Schema Entities

    var idParametersMeetingRecordings =
      CreateIdParameterList(owner, executionOptions, "meeting");

    #region Schema Entities
    {
      // One row per registration of the meeting; a meeting may have several, for instance separate
      // video and audio.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "MeetingRecordingsById", ObjectDefApiKeyDef.EntitiesMeetingRecordingsById, "fenladex_obv_meeting_recordings_by_id", "/api/entities", false, null, new[] { "meeting_entity_id", "recording_entity_id" }, idParametersMeetingRecordings, 0, "The registrations of one meeting." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", false, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "recording_entity_id", "string", false, "The registration.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "media_type", "string", true, "video or audio.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "stream_url", "string", true, "The stream that can be played from any moment.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "player_url", "string", true, "The page of the player of the source system.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "duration_seconds", "int64", true, "The length in seconds.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "transcript_kind", "string", true, "asr for speech recognition.");
    }
    #endregion Schema Entities

    // The transcript lookup takes a meeting id, not a recording id.
    var idParametersTranscript =
      CreateIdParameterList(owner, executionOptions, "meeting");

    #region Schema Entities
    {
      // The composite key recording_entity_id plus position keeps fragments apart when one meeting
      // has several registrations, so position need only be unique within one registration under
      // this key.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "RecordingSegmentsById", ObjectDefApiKeyDef.EntitiesRecordingSegmentsById, "fenladex_obv_recording_segments_by_id", "/api/entities", false, null, new[] { "recording_entity_id", "position" }, idParametersTranscript, 0, "What was said in the registrations of one meeting, fragment by fragment. Speech recognition: names are often mangled and nobody is named as speaker, so a fragment is not a quote of a member." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "meeting_entity_id", "string", false, "The meeting.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "recording_entity_id", "string", false, "The registration.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "position", "int32", false, "The position of the fragment, from 1.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "start_seconds", "decimal", true, "Where it starts, in seconds.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "end_seconds", "decimal", true, "Where it ends.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "text", "string", true, "What was said.");
    }
    #endregion Schema Entities

    var idParametersDocText =
      CreateIdParameterList(owner, executionOptions, "document");

    #region Schema Entities
    {
      // Keyed on entity_id with capacity 1: one row holding the whole extracted text.
      var defn = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, metadata, SchemaEntities, "DocumentTextById", ObjectDefApiKeyDef.EntitiesDocumentTextById, "fenladex_obv_document_text_by_id", "/api/entities", false, "entity_id", null, idParametersDocText, 1, "The text extracted from one document, as Markdown; the first 40 pages at most, and nothing for a scan." + FollowInstructions);

      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "entity_id", "string", false, "The document.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "title", "string", true, "The title.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "markdown_text", "string", true, "The text as Markdown.");
      AddObjectDefinitionProperty(owner, executionOptions, sqlExecutionStep, defn, "download_url", "string", true, "The file it was extracted from.");
    }
    #endregion Schema Entities
  }

  /// <summary>
  /// Turns a refused response into error instructions. It returns null for a missing status and for
  /// server errors other than 503 and 504. In every other case it picks an itgenobv code and a
  /// translated prefix, assembles a message from the platform's error, hint, code and request id,
  /// and traces the mapping. Only 429 and 503 set the two flags passed after the error.
  /// </summary>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string responseText,
    ObjectDefinition? objectDefinition,
    QueryObject queryObject,
    string? partitionCode,
    HttpWebResponsePayload? httpWebResponse,
    ParameterList parameters,
    string url,
    DateTime occurredUtc)
  {
    // When there is no response object the status becomes 0, and 0 takes the early return below.
    var httpStatusCode =
      (int)(httpWebResponse?.StatusCode ?? 0);

    // The body is parsed once and then read for code, error, hint and request_id.
    var rootNode =
      OpenBesluitvormingJson.TryParse(responseText);

    var apiCode =
      OpenBesluitvormingJson.GetString(rootNode, "code");

    // Examples: 0, 500 and 502 return null here, while 503 and 504 go on to their own codes. Every
    // status below 500 continues to the mapping.
    if (httpStatusCode == 0 ||
        (httpStatusCode >= 500 && httpStatusCode != 503 && httpStatusCode != 504))
    {
      return null;
    }

    // The platform's error field is preferred. Otherwise the raw body, cut by CutOutWithEllipsis
    // at 512, takes its place, and a null body leaves that part of the message empty.
    var apiMessage =
      OpenBesluitvormingJson.GetString(rootNode, "error") ??
      (responseText?.CutOutWithEllipsis(512));

    var hint =
      OpenBesluitvormingJson.GetString(rootNode, "hint");

    var requestId =
      OpenBesluitvormingJson.GetString(rootNode, "request_id");

    // Both flags start false and are set only by the 429 and 503 cases.
    var isSearchInterruption =
      false;

    var shouldUseCircuitBreaker =
      false;

    string errorCode;

    string prefixMessage;

    // The mapping runs in three tiers: first the statuses 429, 503 and 504; then, for any other
    // status, the API code; and only for an unrecognised or null code, the status again.
    switch (httpStatusCode)
    {
      // 429 means too many requests; it gets code itgenobv005 and sets both flags.
      case 429:
        errorCode = "itgenobv005";
        prefixMessage = Translate(owner, executionOptions, "fenladex_obv_too_many_requests");
        isSearchInterruption = true;
        shouldUseCircuitBreaker = true;
        break;

      // 503 is handled like 429, with both flags set, under its own code itgenobv006 and a busy
      // message.
      case 503:
        errorCode = "itgenobv006";
        prefixMessage = Translate(owner, executionOptions, "fenladex_obv_search_busy");
        isSearchInterruption = true;
        shouldUseCircuitBreaker = true;
        break;

      // 504 gets its own code and a timeout message but neither flag, unlike 429 and 503.
      case 504:
        errorCode = "itgenobv007";
        prefixMessage = Translate(owner, executionOptions, "fenladex_obv_search_timeout");
        break;

      default:
        // API codes outrank the status here. For example, a 404 carrying unknown_organization maps
        // to itgenobv008, not itgenobv010, and a 400 carrying unsupported_phrase_slop maps to
        // itgenobv009, not itgenobv012.
        switch (apiCode)
        {
          case "unknown_organization":
            errorCode = "itgenobv008";
            prefixMessage =
              Translate(owner, executionOptions, "fenladex_obv_unknown_organization");
            break;

          // An unknown or missing export source shares both code and message with
          // unknown_organization, so the caller cannot tell the three apart by code.
          case "unknown_export_source" or
               "missing_export_source":
            errorCode = "itgenobv008";
            prefixMessage =
              Translate(owner, executionOptions, "fenladex_obv_unknown_organization");
            break;

          case "unsupported_phrase_slop":
            errorCode = "itgenobv009";
            prefixMessage =
              Translate(owner, executionOptions, "fenladex_obv_unsupported_phrase_slop");
            break;

          default:
            // Reached when the API code is null or matches none of the cases above, so the status
            // alone decides.
            switch (httpStatusCode)
            {
              case 404:
                errorCode = "itgenobv010";
                // Under the same code itgenobv010, pdf_not_found and pdf_page_not_found choose a
                // PDF-specific message, and any other 404 gets the general one.
                prefixMessage =
                  Translate(owner, executionOptions, apiCode is "pdf_not_found" or "pdf_page_not_found" ? "fenladex_obv_pdf_not_found" : "fenladex_obv_not_found");
                break;

              case 410:
                errorCode = "itgenobv011";
                prefixMessage =
                  Translate(owner, executionOptions, "fenladex_obv_removed");
                break;

              case 400:
                errorCode = "itgenobv012";
                prefixMessage =
                  Translate(owner, executionOptions, "fenladex_obv_invalid_parameter");
                break;

              // Catches every remaining status below 500, such as 401 or 403, and also any 2xx or
              // 3xx status that reaches this method.
              default:
                errorCode = "itgenobv013";
                prefixMessage =
                  Translate(owner, executionOptions, "fenladex_obv_request_refused");
                break;
            }

            break;
        }

        break;
    }

    // Example: status 404, code pdf_not_found, error Not found, no hint and request_id r1 give
    // "<prefix> Open Besluitvorming: Not found (HTTP 404, pdf_not_found, request r1)". A null code
    // shows as -, and an empty hint or a null request id adds nothing.
    var message =
      $"{prefixMessage} Open Besluitvorming: {apiMessage}{(string.IsNullOrEmpty(hint) ? string.Empty : " " + hint)} (HTTP {httpStatusCode}, {apiCode ?? "-"}{(requestId == null ? string.Empty : ", request " + requestId)})";

    // The error carries the provider Name, the qualified name of the object definition when one is
    // given (null otherwise), the partition code and the time passed in as occurredUtc.
    var result = new ODataErrorProcessingInstructions(
      new OData4Error(
        owner,
        executionOptions,
        errorCode,
        message,
        null,
        null,
        null,
        occurredUtc,
        Name,
        objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        partitionCode),
      isSearchInterruption,
      shouldUseCircuitBreaker,
      false);

    // A debug trace under its own code itgenobv014 records each mapping from status and API code
    // to error code; it does not report the message.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Mapped Open Besluitvorming HTTP {httpStatusCode} '{apiCode}' to {errorCode}.",
      "itgenobv014",
      LoggingLevel.Debug);

    return result;
  }

  /// <summary>
  /// Flattens one export entry into a row. record is the envelope with seq, time, commit_id,
  /// content_hash and schema_version; item is the entity itself. entityId and sourceKey come from
  /// the caller and are written unchanged. The switch on objectDef then adds the columns of that
  /// table, using the same names the Export definitions declare.
  /// </summary>
  internal static JsonObject BuildEntityRecord(
    ObjectDefApiKeyDef objectDef,
    JsonNode record,
    JsonNode item,
    string entityId,
    string sourceKey)
  {
    // These common keys are set for every object definition before the switch. time from the
    // envelope becomes changed_at, and organization from the item becomes organization_id.
    var result =
      new JsonObject
      {
        ["entity_id"] = entityId,
        ["source_key"] = sourceKey,
        ["supplier"] = OpenBesluitvormingJson.GetString(record, "supplier"),
        ["name"] = OpenBesluitvormingJson.GetString(item, "name"),
        ["classification"] = OpenBesluitvormingJson.GetCommaSeparated(item, "classification"),
        ["organization_id"] = OpenBesluitvormingJson.GetString(item, "organization"),
        ["last_discussed_at"] = OpenBesluitvormingJson.GetUtcTimestamp(item, "last_discussed_at"),
        ["seq"] = OpenBesluitvormingJson.GetLong(record, "seq"),
        ["changed_at"] = OpenBesluitvormingJson.GetUtcTimestamp(record, "time"),
        ["commit_id"] = OpenBesluitvormingJson.GetString(record, "commit_id"),
        ["content_hash"] = OpenBesluitvormingJson.GetString(record, "content_hash"),
        ["schema_version"] = OpenBesluitvormingJson.GetString(record, "schema_version")
      };

    // Object definitions without a case, such as ExportMeetingAgendaItems, return with only the
    // common keys.
    switch (objectDef)
    {
      case ObjectDefApiKeyDef.ExportMeetings:
        result["start_date"] = OpenBesluitvormingJson.GetUtcTimestamp(item, "start_date");
        result["end_date"] = OpenBesluitvormingJson.GetUtcTimestamp(item, "end_date");
        result["location"] = OpenBesluitvormingJson.GetString(item, "location");
        result["status"] = OpenBesluitvormingJson.GetString(item, "status");
        // The item's committee field becomes committee_entity_id. Its attachment field goes
        // through GetCommaSeparated because it may list several documents.
        result["committee_entity_id"] = OpenBesluitvormingJson.GetString(item, "committee");
        result["attachment_entity_ids"] = OpenBesluitvormingJson.GetCommaSeparated(item, "attachment");
        break;

      case ObjectDefApiKeyDef.ExportDocuments:
        {
          // derived_content holds the extraction figures and media_urls the stored copies. Only
          // the first media_urls entry is ever read.
          var extraction =
            OpenBesluitvormingJson.Get(item, "derived_content");
          var mediaUrls =
            OpenBesluitvormingJson.GetArray(item, "media_urls");

          result["file_name"] = OpenBesluitvormingJson.GetString(item, "file_name");
          // content_type is read from the item first, then from the first media_urls entry; it is
          // null when the item lacks it and the array is empty.
          result["content_type"] = OpenBesluitvormingJson.GetString(item, "content_type") ?? (mediaUrls.Count > 0 ? OpenBesluitvormingJson.GetString(mediaUrls[0], "content_type") : null);
          result["original_url"] = OpenBesluitvormingJson.GetString(item, "original_url");
          // The storage location is the url of the first media_urls entry, or null when the array
          // is empty.
          result["storage_url"] = mediaUrls.Count > 0 ? OpenBesluitvormingJson.GetString(mediaUrls[0], "url") : null;
          result["date_modified"] = OpenBesluitvormingJson.GetUtcTimestamp(item, "date_modified");
          // is_referenced_by is read as a single string first, and only when that yields null is
          // it read through GetCommaSeparated.
          var isReferencedBy = OpenBesluitvormingJson.GetString(item, "is_referenced_by") ??
                               OpenBesluitvormingJson.GetCommaSeparated(item, "is_referenced_by");
          result["referenced_by_entity_id"] = isReferencedBy;
          // The ordinal prefix test copies the reference only when it starts with meeting:. For
          // example, meeting:42 fills both columns, while a motion or organisation reference
          // leaves meeting_entity_id null, as does a null reference.
          result["meeting_entity_id"] = isReferencedBy is not null && isReferencedBy.StartsWith("meeting:", StringComparison.Ordinal) ? isReferencedBy : null;
          // The four extraction columns come from derived_content, not the item, with the counts
          // read as long and the score as decimal.
          result["page_count"] = OpenBesluitvormingJson.GetLong(extraction, "page_count");
          result["source_page_count"] = OpenBesluitvormingJson.GetLong(extraction, "source_page_count");
          result["extraction_quality_status"] = OpenBesluitvormingJson.GetString(extraction, "extraction_quality_status");
          result["extraction_quality_score"] = OpenBesluitvormingJson.GetDecimal(extraction, "extraction_quality_score");
          break;
        }

      case ObjectDefApiKeyDef.ExportMotions:
        {
          // tally holds the vote counts, and attachment is read as an array here. The scalar form
          // is handled on the attachment_entity_id line below.
          var tally =
            OpenBesluitvormingJson.Get(item, "tally");
          var attachments =
            OpenBesluitvormingJson.GetArray(item, "attachment");

          result["motion_type"] = OpenBesluitvormingJson.GetString(item, "motion_type");
          result["status"] = OpenBesluitvormingJson.GetString(item, "status");
          result["result"] = OpenBesluitvormingJson.GetString(item, "result");
          result["motion_date"] = OpenBesluitvormingJson.GetUtcTimestamp(item, "date");
          result["description"] = OpenBesluitvormingJson.GetString(item, "description");
          result["meeting_entity_id"] = OpenBesluitvormingJson.GetString(item, "meeting");
          result["agenda_item_id"] = OpenBesluitvormingJson.GetString(item, "agenda_item");
          result["agenda_item_hint"] = OpenBesluitvormingJson.GetString(item, "agenda_item_hint");
          // The first array element is taken as a plain string, or failing that as an object's id.
          // With an empty array, the item's attachment field itself is read as a string.
          result["attachment_entity_id"] = attachments.Count > 0 ? OpenBesluitvormingJson.AsString(attachments[0]) ?? OpenBesluitvormingJson.GetString(attachments[0], "id") : OpenBesluitvormingJson.GetString(item, "attachment");
          result["proposers"] = OpenBesluitvormingJson.GetCommaSeparated(item, "proposers");
          result["co_proposers"] = OpenBesluitvormingJson.GetCommaSeparated(item, "co_proposers");
          result["parties"] = OpenBesluitvormingJson.GetCommaSeparated(item, "parties");
          // in_favour and against from tally become votes_in_favour and votes_against.
          result["votes_in_favour"] = OpenBesluitvormingJson.GetLong(tally, "in_favour");
          result["votes_against"] = OpenBesluitvormingJson.GetLong(tally, "against");
          result["vote_summary"] = OpenBesluitvormingJson.GetString(item, "vote_summary");
          break;
        }

      case ObjectDefApiKeyDef.ExportRecordings:
        {
          // For recordings, derived_content holds the transcript figures used for segment_count
          // and chapter_count.
          var transcript =
            OpenBesluitvormingJson.Get(item, "derived_content");

          result["meeting_entity_id"] = OpenBesluitvormingJson.GetString(item, "meeting");
          result["media_type"] = OpenBesluitvormingJson.GetString(item, "media_type");
          result["start_date"] = OpenBesluitvormingJson.GetUtcTimestamp(item, "start_date");
          result["duration_seconds"] = OpenBesluitvormingJson.GetLong(item, "duration_seconds");
          result["platform"] = OpenBesluitvormingJson.GetString(item, "platform");
          result["player_url"] = OpenBesluitvormingJson.GetString(item, "player_url");
          result["media_url"] = OpenBesluitvormingJson.GetString(item, "media_url");
          result["stream_url"] = OpenBesluitvormingJson.GetString(item, "stream_url");
          result["content_type"] = OpenBesluitvormingJson.GetString(item, "content_type");
          // The item's size_in_bytes is stored under the shorter column name size_bytes.
          result["size_bytes"] = OpenBesluitvormingJson.GetLong(item, "size_in_bytes");
          result["transcript_language"] = OpenBesluitvormingJson.GetString(item, "transcript_language");
          result["transcript_kind"] = OpenBesluitvormingJson.GetString(item, "transcript_kind");
          result["segment_count"] = OpenBesluitvormingJson.GetLong(transcript, "segment_count");
          result["chapter_count"] = OpenBesluitvormingJson.GetLong(transcript, "chapter_count");
          break;
        }

      // Committees and Parties share one case; both add only the parent organisation.
      case ObjectDefApiKeyDef.ExportCommittees:
      case ObjectDefApiKeyDef.ExportParties:
        // subOrganizationOf from the item becomes parent_organization_id for both tables.
        result["parent_organization_id"] = OpenBesluitvormingJson.GetString(item, "subOrganizationOf");
        break;
    }

    return result;
  }
}
