/*
 * Declares the tables of the platform's export catalog and their columns. DefineEntities registers
 * each table with AddObjectDefinition and then adds its columns to the definition that call
 * returns, so every field call must follow the table it belongs to. Tables keyed on entity_id also
 * get a shared set of columns from AddEntityFields. Nine snapshot tables read
 * /api/export/snapshot. The tenth, ExportChanges, reads /api/export/changes, takes two parameters
 * and is keyed on source_key and seq. The constants hold catalog names, expected row counts, page
 * sizes, retry and rate-limit settings, and description sentences.
 */
using System;

using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;


namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// Access to OpenBesluitvorming (openbesluitvorming.nl), the aggregator of Dutch council information systems.
/// </summary>
public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <summary>
  /// Catalog names. DefineEntities places every table under Export, but it does so through a local
  /// string with the same value rather than ExportCatalog. A rename of this catalog therefore has
  /// to be made in both places.
  /// </summary>
  private const string CatalogCatalog = "Catalog";
  private const string ExportCatalog = "Export";
  private const string SearchCatalog = "Search";
  private const string EntitiesCatalog = "Entities";
  private const string FilesCatalog = "Files";
  /// <summary>
  /// Expected row counts per table. DefineEntities passes the same numbers as literals, for example
  /// 150000 for Meetings and 5900000 for Documents, so a changed estimate has to be changed there
  /// as well.
  /// </summary>
  private const long SourcesQuota = 390L;
  private const long SmallCatalogQuota = 4L;
  private const long DocumentsQuota = 5900000L;
  private const long MeetingsQuota = 150000L;
  private const long MeetingAgendaItemsQuota = 1500000L;
  private const long MotionsQuota = 50000L;
  private const long MotionVotesQuota = 500000L;
  private const long RecordingsQuota = 3700L;
  private const long RecordingChaptersQuota = 30000L;
  private const long CommitteesQuota = 1000L;
  private const long PartiesQuota = 300L;
  /// <summary>
  /// A sentence to append to a description. It starts with a space so that it follows the preceding
  /// sentence directly when the two strings are joined.
  /// </summary>
  private const string ByIdHow = " One request per call; a removed or unknown id answers no rows.";
  /// <summary>
  /// Appended to the description of every snapshot table below. Meetings, for example, reads
  /// "...the same way." followed by " Read from the export...", giving one paragraph.
  /// </summary>
  private const string SnapshotHow = " Read from the export of the platform, 1 000 records per request, for every selected source: a full read of every source takes over 100 minutes at the rate limit of the platform, one source of 20 000 records some 20 seconds. Narrow it with use <source>@obv.";
  /// <summary>
  /// Retry and rate-limit settings for requests to the platform. RequestsPerHour of 6000 comes to
  /// 100 per minute, or one request every 0.6 seconds. At 1 000 records per export request, the
  /// some 5 900 000 Documents rows alone take about 5 900 requests, close to an hour at that pace.
  /// </summary>
  private const long RetryLimit = 3L;
  private const int RateLimitSlots = 2;
  private const int RequestsPerHour = 6000;
  /// <summary>
  /// Instance state kept across calls, unlike the constants. DefineEntities neither reads nor
  /// assigns this field or fileManagementTree.
  /// </summary>
  private SlotbasedRateLimit rateLimit;
  private FileManagementTree fileManagementTree;
  /// <summary>
  /// Rows per request for search, export and other reads. ExportPageSize matches the 1 000 records
  /// per request stated in SnapshotHow, so the two must change together.
  /// </summary>
  private const int SearchPageSize = 500;
  private const int ExportPageSize = 1000;
  private const int DefaultPageSize = 100;

  /// <summary>
  /// Registers the export tables and their columns for one data source. Each AddObjectDefinition
  /// call takes, in order: the catalog, the table name, its ExportEntity value, a tag, the endpoint
  /// path, a flag, a single key column or a composite key array (the other one is null), table
  /// parameters or null, the expected row count, and the description. The same globalState, options
  /// and sqlExecutionStep are passed through to every call.
  /// </summary>
  private void DefineEntities(GlobalState globalState, ExecutionOptions options, SqlExecutionStep? sqlExecutionStep, DataContainerMetadata dataSource)
  {
      #region obv.Meetings

      // Same value as ExportCatalog; every table defined below goes into this catalog.
      string exportCatalog = "Export";

      // Keyed on the single column entity_id, so the composite key argument is null. No
      // AddFieldDefinition call in this method adds an entity_id column.
      ODataObjectDefinition meetingsObjectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          "Meetings",
          ExportEntity.Meetings,
          "fenladex_obv_meetings",
          "/api/export/snapshot",
          true,
          "entity_id",
          null,
          null,
          150000,
          "The meetings of councils, states and committees, with their date and place. Not every row is a meeting held: some sources publish invitations and information sessions the same way." + OpenBesluitvormingProvider.SnapshotHow);

      // Adds the columns shared by the entity-keyed tables. The word passed, here meeting, is the
      // only argument that differs between its calls: document, motion, recording, and committee
      // or party in the loop further down.
      AddEntityFields(
          globalState,
          options,
          sqlExecutionStep,
          meetingsObjectDefinition,
          "meeting");

      // The flag after the type is false only for key columns and for a few always-filled columns
      // such as depth and vote_option. It is true wherever a description allows an empty value, as
      // for parent_agenda_item_id.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingsObjectDefinition,
          "start_date",
          "datetime",
          true,
          "The start of the meeting, UTC.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingsObjectDefinition,
          "end_date",
          "datetime",
          true,
          "The end of the meeting, UTC.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingsObjectDefinition,
          "location",
          "string",
          true,
          "Where the meeting is held.");

      // Kept in the wording of the source, so comparing across sources needs a mapping per source.
      // For motions, Motions.result is the normalised counterpart.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingsObjectDefinition,
          "status",
          "string",
          true,
          "The status as the source system words it; every system has its own words.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingsObjectDefinition,
          "committee_entity_id",
          "string",
          true,
          "The committee holding the meeting.");

      // Several document ids are held in one string column rather than in a child table. Splitting
      // it on the comma gives ids to look up in Documents.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingsObjectDefinition,
          "attachment_entity_ids",
          "string",
          true,
          "The documents attached to the meeting itself, separated by a comma.");
      #endregion

      #region obv.MeetingAgendaItems
      // No single key column here: the pair meeting_entity_id and agenda_item_id identifies a row.
      // The key column argument is therefore null and the composite array is given instead. Both
      // key columns are declared just below with the flag false.
      ODataObjectDefinition meetingAgendaItemsObjectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          "MeetingAgendaItems",
          ExportEntity.MeetingAgendaItems,
          "fenladex_obv_meeting_agenda_items",
          "/api/export/snapshot",
          true,
          null,
          new[] { "meeting_entity_id", "agenda_item_id" },
          null,
          1500000,
          "The items of the agendas of the meetings, sub-items included." + OpenBesluitvormingProvider.SnapshotHow);

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "meeting_entity_id",
          "string",
          false,
          "The meeting.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "agenda_item_id",
          "string",
          false,
          "The id of the agenda item.");

      // Together with depth, this column forms a tree within a meeting. An item at the top has no
      // parent and depth 0; a sub-item points to its parent and lies deeper.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "parent_agenda_item_id",
          "string",
          true,
          "The item this one is a sub-item of; empty at the top.");

      // The composite-key tables have no AddEntityFields call, so each of them declares source_key
      // itself, with the flag false like the key columns.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "source_key",
          "string",
          false,
          "The source.");

      // Use sort_order for ordering. Sorting item_number as text would put 10 before 4a, because
      // the comparison goes character by character.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "sort_order",
          "int32",
          true,
          "The position on the agenda.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "item_number",
          "string",
          true,
          "The number on the agenda as printed, such as 4a; only some systems have it.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "title",
          "string",
          true,
          "The title of the item.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "description",
          "string",
          true,
          "The description of the item.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "classification",
          "string",
          true,
          "The kind of item, such as agenda_point.");

      // A heading row can sit in the tree like any other item; filter on this column to keep only
      // the items that are discussed.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "is_heading",
          "boolean",
          true,
          "Whether the item is only a heading.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "depth",
          "int32",
          false,
          "0 for an item at the top.");

      // A comma-separated list, like attachment_entity_ids on Meetings. These are the documents on
      // the item, not on the meeting itself.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          meetingAgendaItemsObjectDefinition,
          "document_entity_ids",
          "string",
          true,
          "The documents on the item, separated by a comma.");
      #endregion

      #region obv.Documents
      // The largest table, with about 5 900 000 rows, or some 5 900 export requests of 1 000 rows
      // each. The document text and the file are not columns here; the description points to
      // separate by-id reads for them.
      ODataObjectDefinition documentsObjectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          "Documents",
          ExportEntity.Documents,
          "fenladex_obv_documents",
          "/api/export/snapshot",
          true,
          "entity_id",
          null,
          null,
          5900000,
          "The documents: proposals, letters, minutes, motions as files, attachments. The text is not in this table; read it with DocumentTextById, the file with DocumentPdfById." + OpenBesluitvormingProvider.SnapshotHow);

      AddEntityFields(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "document");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "file_name",
          "string",
          true,
          "The name of the file.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "content_type",
          "string",
          true,
          "The kind of file, such as application/pdf.");

      // original_url and storage_url are two addresses for the same file: the source's and the
      // platform's copy. For part of one source system only the copy can be read.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "original_url",
          "string",
          true,
          "Where the source system publishes the file. Part of iBabs refuses it; DocumentPdfById reads the copy of the platform.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "storage_url",
          "string",
          true,
          "Where the platform keeps its copy of the file.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "date_modified",
          "datetime",
          true,
          "When the source system last changed the entry, UTC; for written questions, the day the answer was added. Never the day the document was written.");

      // The two references differ. meeting_entity_id is empty for register documents and for
      // motion attachments. referenced_by_entity_id is filled for those rows, with the
      // organisation or the motion. A join to Meetings has to use meeting_entity_id.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "meeting_entity_id",
          "string",
          true,
          "The meeting at which the document was last discussed; empty for a register document and for an attachment of a motion.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "referenced_by_entity_id",
          "string",
          true,
          "What the document belongs to as the platform says it: a meeting, a motion it is attached to, or for a register document the organisation.");

      // Text extraction stops at 40 pages. A 120-page file therefore shows 40 here and 120 in
      // source_page_count, and comparing the two shows whether the text is partial.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "page_count",
          "int32",
          true,
          "The number of pages the text was extracted from; at most 40.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "source_page_count",
          "int32",
          true,
          "The number of pages of the file.");

      // The status and the score describe the extracted text, not the file. A scan yields no text
      // whatever its page count.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "extraction_quality_status",
          "string",
          true,
          "How well the text could be extracted, such as ok or suspect; a scan has no text.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          documentsObjectDefinition,
          "extraction_quality_score",
          "decimal",
          true,
          "The score behind that status.");
      #endregion

      #region obv.Motions
      // Same shape as Meetings: keyed on entity_id, with the shared columns added by
      // AddEntityFields under the word motion.
      ODataObjectDefinition motionsObjectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          "Motions",
          ExportEntity.Motions,
          "fenladex_obv_motions",
          "/api/export/snapshot",
          true,
          "entity_id",
          null,
          null,
          50000,
          "The motions and amendments, with their outcome. Around 40 percent have no text; the votes per member are in MotionVotes." + OpenBesluitvormingProvider.SnapshotHow);

      AddEntityFields(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "motion");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "motion_type",
          "string",
          true,
          "Motion or amendment, as the source system words it.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "status",
          "string",
          true,
          "The outcome as the source system words it.");

      // Filter on result rather than status when comparing across sources, since status keeps each
      // system's own wording. An empty result with MotionVotes rows present means the outcome was
      // not recorded, not that no vote was held.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "result",
          "string",
          true,
          "The outcome normalised: aangenomen, verworpen, ingetrokken, aangehouden or overig. overig also covers a tie and a status about the follow-up. Empty with votes present: the outcome was not written down.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "motion_date",
          "datetime",
          true,
          "A date the source system gives the motion, UTC.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "description",
          "string",
          true,
          "The description of the motion.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "meeting_entity_id",
          "string",
          true,
          "The meeting in which it was decided; empty when the reference could not be resolved.");

      // agenda_item_id and agenda_item_hint complement each other. The hint carries the raw source
      // text only when no reference to an agenda item could be made.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "agenda_item_id",
          "string",
          true,
          "The agenda item it was decided under.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "agenda_item_hint",
          "string",
          true,
          "The raw text of the source system naming the agenda item, when no reference could be made.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "attachment_entity_id",
          "string",
          true,
          "The document with the text of the motion.");

      // Names are held in one comma-separated string. co_proposers is kept in a separate column,
      // so counting everyone who signed needs both.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "proposers",
          "string",
          true,
          "The members who submitted it, separated by a comma.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "co_proposers",
          "string",
          true,
          "The members who co-signed it.");

      // Often empty, because it is derived from the proposers. For the party of each vote,
      // MotionVotes.group_name is the source.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "parties",
          "string",
          true,
          "The parties derived from the proposers; often empty. For the party of a vote use MotionVotes.group_name.");

      // Totals as the source reports them. For the sources that vote digitally, the rows in
      // MotionVotes give them per member.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "votes_in_favour",
          "int32",
          true,
          "The number of votes in favour.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "votes_against",
          "int32",
          true,
          "The number of votes against.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionsObjectDefinition,
          "vote_summary",
          "string",
          true,
          "A breakdown of the vote as free text, for the few sources that publish only that.");
      #endregion

      #region obv.MotionVotes
      // One row per member per motion, keyed on motion_entity_id and voter_id. Only voor and tegen
      // rows exist: a motion with 20 voor and 13 tegen has 33 rows, and members who abstained or
      // were absent leave no trace, so abstentions cannot be counted here.
      ODataObjectDefinition motionVotesObjectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          "MotionVotes",
          ExportEntity.MotionVotes,
          "fenladex_obv_motion_votes",
          "/api/export/snapshot",
          true,
          null,
          new[] { "motion_entity_id", "voter_id" },
          null,
          500000,
          "The vote of every member on every motion, where the council votes digitally: 67 of 142 iBabs municipalities in July 2026, no Notubiz source. Only voor and tegen exist; a member who abstained or was absent has no row." + OpenBesluitvormingProvider.SnapshotHow);

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionVotesObjectDefinition,
          "motion_entity_id",
          "string",
          false,
          "The motion.");

      // Stable within one source only, so it cannot by itself match one member across sources.
      // Together with motion_entity_id it forms the key.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionVotesObjectDefinition,
          "voter_id",
          "string",
          false,
          "The member; stable within one source, without a national register.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionVotesObjectDefinition,
          "source_key",
          "string",
          false,
          "The source.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionVotesObjectDefinition,
          "voter_name",
          "string",
          true,
          "The name of the member as the source writes it.");

      // Holds only voor or tegen, which is why a member who abstained or was absent has no row at
      // all.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionVotesObjectDefinition,
          "vote_option",
          "string",
          false,
          "voor or tegen.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionVotesObjectDefinition,
          "group_id",
          "string",
          true,
          "The party of the member at the vote.");

      // Grouping by party needs the spellings normalised first; otherwise CDA, Fractie CDA and
      // raadsleden cda count as three groups.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          motionVotesObjectDefinition,
          "group_name",
          "string",
          true,
          "The name of that party, spelled as the source does: CDA, Fractie CDA and raadsleden cda are three spellings.");
      #endregion

      #region obv.Recordings
      // The media files themselves never reach the table. Only their addresses are kept, and the
      // transcript is left to a separate by-id read.
      ODataObjectDefinition recordingsObjectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          "Recordings",
          ExportEntity.Recordings,
          "fenladex_obv_recordings",
          "/api/export/snapshot",
          true,
          "entity_id",
          null,
          null,
          3700,
          "The video and audio registrations of meetings. The transcript is in RecordingSegmentsById; the media are never stored by the platform." + OpenBesluitvormingProvider.SnapshotHow);

      AddEntityFields(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "recording");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "meeting_entity_id",
          "string",
          true,
          "The meeting recorded.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "media_type",
          "string",
          true,
          "video or audio.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "start_date",
          "datetime",
          true,
          "The start of the registration, UTC.");

      // Declared int64, whereas the chapter positions in RecordingChapters are decimal seconds.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "duration_seconds",
          "int64",
          true,
          "The length in seconds.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "platform",
          "string",
          true,
          "The system publishing the registration.");

      // Three addresses for one registration: the player page, the file, and a stream that can be
      // entered at any moment, for example at a chapter's start_seconds.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "player_url",
          "string",
          true,
          "The page of the player of the source system.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "media_url",
          "string",
          true,
          "The file of the registration at the source system.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "stream_url",
          "string",
          true,
          "The stream that can be played from any moment.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "content_type",
          "string",
          true,
          "The kind of file, such as video/mp4.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "size_bytes",
          "int64",
          true,
          "The size of the file in bytes.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "transcript_language",
          "string",
          true,
          "The language of the transcript.");

      // When this is asr, the transcript has no reliable punctuation and no speakers, so text
      // searches should not rely on either.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "transcript_kind",
          "string",
          true,
          "asr when the transcript is speech recognition: no reliable punctuation and no speakers.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "segment_count",
          "int32",
          true,
          "The number of fragments of the transcript.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingsObjectDefinition,
          "chapter_count",
          "int32",
          true,
          "The number of chapters.");
      #endregion

      #region obv.RecordingChapters
      // Keyed on recording_entity_id and start_seconds, so two chapters of one recording cannot
      // share the same start value.
      ODataObjectDefinition recordingChaptersObjectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          "RecordingChapters",
          ExportEntity.RecordingChapters,
          "fenladex_obv_recording_chapters",
          "/api/export/snapshot",
          true,
          null,
          new[] { "recording_entity_id", "start_seconds" },
          null,
          30000,
          "The chapters of the registrations: the timeline that ties the video to the agenda." + OpenBesluitvormingProvider.SnapshotHow);

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingChaptersObjectDefinition,
          "recording_entity_id",
          "string",
          false,
          "The registration.");

      // A decimal key column: a fractional start such as 12.5 is kept exact, and key equality
      // depends on that exact value.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingChaptersObjectDefinition,
          "start_seconds",
          "decimal",
          false,
          "Where the chapter starts, in seconds from the start.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingChaptersObjectDefinition,
          "source_key",
          "string",
          false,
          "The source.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingChaptersObjectDefinition,
          "end_seconds",
          "decimal",
          true,
          "Where it ends.");

      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingChaptersObjectDefinition,
          "title",
          "string",
          true,
          "The title, usually that of the agenda item.");

      // Links a chapter to MeetingAgendaItems.agenda_item_id, tying a point on the video timeline
      // to an item on the agenda.
      AddFieldDefinition(
          globalState,
          options,
          sqlExecutionStep,
          recordingChaptersObjectDefinition,
          "agenda_item_id",
          "string",
          true,
          "The agenda item discussed.");
      #endregion

      #region obv.Committees and obv.Parties
      // Committees and Parties have the same shape, so one loop defines both from a list of
      // tuples. The tuple member named primaryKey is the word passed to AddEntityFields (committee
      // or party); the key column of each table is entity_id, as for the other entity tables. The
      // description is built from the lowercased name: Committees gives "The committees of the
      // organisation; ...".
      foreach ((string tableName, ExportEntity table, string tag, string primaryKey, long quota)
               in new[]
                  {
                    ("Committees", ExportEntity.Committees, "fenladex_obv_committees", "committee", 1000L),
                    ("Parties", ExportEntity.Parties, "fenladex_obv_parties", "party", 300L)
                  })
      {
        ODataObjectDefinition objectDefinition = this.AddObjectDefinition(
          globalState,
          options,
          sqlExecutionStep,
          dataSource,
          exportCatalog,
          tableName,
          table,
          tag,
          "/api/export/snapshot",
          true,
          "entity_id",
          null,
          null,
          quota,
          "The " + tableName.ToLowerInvariant() + " of the organisation; published by GemeenteOplossingen and Parlaeus sources only, and not documented by the platform." + OpenBesluitvormingProvider.SnapshotHow);

        AddEntityFields(
            globalState,
            options,
            sqlExecutionStep,
            objectDefinition,
            primaryKey);

        // The only column these two tables add beyond the shared set.
        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            objectDefinition,
            "parent_organization_id",
            "string",
            true,
            "The organisation it belongs to.");
      }
      #endregion

      #region obv.ExportChanges: the change feed
      {
        // No cache: the feed is the thing to be read fresh.
        TableFunctionParameterList parameters = new TableFunctionParameterList(2);
        // The list is created with capacity 2, matching the two parameters added. source_key is
        // built through the helper. from_seq is built directly with type int64. It is the resume
        // point: after reading up to seq 5120, the next read passes 5121.
        parameters.Add(CreateTableFunctionParameter(globalState, options, "source_key", true, "The source, such as houten."));
        parameters.Add(new TableFunctionParameter(globalState, options, "from_seq", "int64", "number", false, null, "The first position to read, inclusive; from the start when empty. Store the highest seq read plus one to continue later."));

        // Differs from the snapshot tables in four arguments: the endpoint /api/export/changes,
        // false in place of true, the parameter list, and null for the expected row count. It is
        // the only definition here that takes parameters.
        ODataObjectDefinition exportChangesDefinition = this.AddObjectDefinition(
            globalState,
            options,
            sqlExecutionStep,
            dataSource,
            exportCatalog,
            "ExportChanges",
            ExportEntity.ExportChanges,
            "fenladex_obv_export_changes",
            "/api/export/changes",
            false,
            null,
            new[] { "source_key", "seq" },
            parameters,
            null,
            "The change feed of one source: every new or changed version and every removal, in order, to keep a copy in sync without reading everything again. Never read from the cache.");

        // Never reused, so within one source it gives a total order of the feed. Together with
        // source_key it forms the key, and resuming relies on it.
        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "seq",
            "int64",
            false,
            "The position in the feed; never reused.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "source_key",
            "string",
            false,
            "The source.");

        // For delete, payload is empty, so a consumer applying the feed removes entity_id from its
        // copy instead of parsing a payload.
        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "operation",
            "string",
            false,
            "upsert for a new or changed version, delete for a removal.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "changed_at",
            "datetime",
            false,
            "When the platform recorded it, UTC.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "entity_id",
            "string",
            false,
            "The meeting, document, motion or recording.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "entity_type",
            "string",
            false,
            "Meeting, Document, Motion, Recording, Committee or Party.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "supplier",
            "string",
            true,
            "The council information system.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "commit_id",
            "string",
            true,
            "The id of the version.");

        // Comparing this with a hash stored earlier lets a consumer skip an upsert whose content
        // did not change.
        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "content_hash",
            "string",
            true,
            "The SHA-256 of the content.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "schema_version",
            "string",
            true,
            "The version of the record format.");

        // Can be empty even for a delete, because older removals carry no reason.
        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "removal_reason",
            "string",
            true,
            "Why it was removed: takedown, removed_at_source or source_purged; empty for removals before October 2026.");

        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "removed_from_meeting_entity_id",
            "string",
            true,
            "For a document removed at the source, the meeting it was taken off.");

        // The whole record as one JSON string, whose format follows schema_version. Reading it
        // requires parsing that JSON.
        AddFieldDefinition(
            globalState,
            options,
            sqlExecutionStep,
            exportChangesDefinition,
            "payload",
            "string",
            true,
            "The whole version as JSON; empty for a removal.");
      }
      #endregion
  }
}
