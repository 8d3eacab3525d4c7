/*
 * Turns Open Besluitvorming export records into flat JSON rows and offers a read-only file tree
 * over the exported tables. BuildEntityRecord joins change-log fields from a record with the
 * fields of its entity and adds columns that depend on the entity kind. AgendaRows and
 * FindDocumentIds both walk the nested agenda recursively. The static tuple tables describe how
 * export tables refer to one another. BesluitvormingFileTree answers each folder listing by the
 * folder's kind, sends every row fetch through one read lane, and keeps sources whose
 * deleted-document index is not yet complete in a set so they go on being polled.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using App.Discretion;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Basics;
using Draritix.Sql;
using System.Text.Json;
using System.Text.Json.Nodes;

#nullable enable
namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// Draritix Data Driver for Open Besluitvorming.
/// </summary>
public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  /// <summary>
  /// `record` is the change-log entry and supplies supplier, sequence, timestamp, commit, hash and
  /// schema version; `entity` is the exported object and supplies everything else.
  /// </summary>
  internal static JsonObject BuildEntityRecord(
    ExportEntity kind,
    JsonNode record,
    JsonNode entity,
    string entityId,
    string sourceKey)
  {
    // These columns are written for every kind. Note that `changed_at` comes from the record's
    // "time", not from any date on the entity.
    JsonObject result =
      new()
      {
        ["entity_id"] = entityId,
        ["source_key"] = sourceKey,
        ["supplier"] = OpenBesluitvormingJson.GetString(record, "supplier"),
        ["name"] = OpenBesluitvormingJson.GetString(entity, "name"),
        ["classification"] = OpenBesluitvormingJson.GetCommaSeparated(entity, "classification"),
        ["organization_id"] = OpenBesluitvormingJson.GetString(entity, "organization"),
        ["last_discussed_at"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "last_discussed_at"),
        ["seq"] = OpenBesluitvormingJson.GetLong(record, "seq"),
        ["changed_at"] = OpenBesluitvormingJson.GetUtcTimestamp(record, "time"),
        ["commit_id"] = OpenBesluitvormingJson.GetString(record, "commit_id"),
        ["content_hash"] = OpenBesluitvormingJson.GetString(record, "content_hash"),
        ["schema_version"] = OpenBesluitvormingJson.GetString(record, "schema_version")
      };

    // Any kind without a case here keeps only the common columns; Committees and Parties share one
    // case.
    switch (kind)
    {
      case ExportEntity.Meetings:
        result["start_date"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "start_date");
        result["end_date"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "end_date");
        result["location"] = OpenBesluitvormingJson.GetString(entity, "location");
        result["status"] = OpenBesluitvormingJson.GetString(entity, "status");
        result["committee_entity_id"] = OpenBesluitvormingJson.GetString(entity, "committee");
        result["attachment_entity_ids"] = OpenBesluitvormingJson.GetCommaSeparated(entity, "attachment");
        break;
      case ExportEntity.Documents:
      {
        JsonNode derived = OpenBesluitvormingJson.Get(entity, "derived_content");
        JsonArray mediaUrls = OpenBesluitvormingJson.GetArray(entity, "media_urls");
        result["file_name"] = OpenBesluitvormingJson.GetString(entity, "file_name");
        // When the entity itself has no content type, the first media URL's content type is used.
        // With no media URLs the value stays null.
        result["content_type"] = OpenBesluitvormingJson.GetString(entity, "content_type")
                                 ?? (mediaUrls.Count > 0 ? OpenBesluitvormingJson.GetString(mediaUrls[0], "content_type") : null);
        result["original_url"] = OpenBesluitvormingJson.GetString(entity, "original_url");
        // Only the first media URL is used; any later entries are ignored.
        result["storage_url"] = mediaUrls.Count > 0 ? OpenBesluitvormingJson.GetString(mediaUrls[0], "url") : null;
        result["date_modified"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "date_modified");
        // "is_referenced_by" can be a single string or a list; when GetString yields null, the
        // list is joined with commas instead.
        string? referencedBy = OpenBesluitvormingJson.GetString(entity, "is_referenced_by")
                               ?? OpenBesluitvormingJson.GetCommaSeparated(entity, "is_referenced_by");
        result["referenced_by_entity_id"] = referencedBy;
        // The value is copied to `meeting_entity_id` only when it starts with "meeting:" under
        // ordinal comparison. For example "meeting:42" is copied, while "agenda:7" gives null.
        result["meeting_entity_id"] = referencedBy != null && referencedBy.StartsWith("meeting:", StringComparison.Ordinal)
          ? referencedBy
          : null;
        result["page_count"] = OpenBesluitvormingJson.GetLong(derived, "page_count");
        result["source_page_count"] = OpenBesluitvormingJson.GetLong(derived, "source_page_count");
        result["extraction_quality_status"] = OpenBesluitvormingJson.GetString(derived, "extraction_quality_status");
        result["extraction_quality_score"] = OpenBesluitvormingJson.GetDecimal(derived, "extraction_quality_score");
        break;
      }
      case ExportEntity.Motions:
      {
        // The tally object holds the vote counts read below; the summary text comes from the
        // entity itself.
        JsonNode vote = OpenBesluitvormingJson.Get(entity, "tally");
        JsonArray attachments = OpenBesluitvormingJson.GetArray(entity, "attachment");
        result["motion_type"] = OpenBesluitvormingJson.GetString(entity, "motion_type");
        result["status"] = OpenBesluitvormingJson.GetString(entity, "status");
        result["result"] = OpenBesluitvormingJson.GetString(entity, "result");
        result["motion_date"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "date");
        result["description"] = OpenBesluitvormingJson.GetString(entity, "description");
        result["meeting_entity_id"] = OpenBesluitvormingJson.GetString(entity, "meeting");
        result["agenda_item_id"] = OpenBesluitvormingJson.GetString(entity, "agenda_item");
        result["agenda_item_hint"] = OpenBesluitvormingJson.GetString(entity, "agenda_item_hint");
        // When the attachment array has elements, its first element is read as a bare string, or
        // else as an object's "id". When the array is empty, "attachment" is read as one plain
        // string.
        result["attachment_entity_id"] =
          attachments.Count > 0
            ? OpenBesluitvormingJson.AsString(attachments[0]) ?? OpenBesluitvormingJson.GetString(attachments[0], "id")
            : OpenBesluitvormingJson.GetString(entity, "attachment");
        result["proposers"] = OpenBesluitvormingJson.GetCommaSeparated(entity, "proposers");
        result["co_proposers"] = OpenBesluitvormingJson.GetCommaSeparated(entity, "co_proposers");
        result["parties"] = OpenBesluitvormingJson.GetCommaSeparated(entity, "parties");
        result["votes_in_favour"] = OpenBesluitvormingJson.GetLong(vote, "in_favour");
        result["votes_against"] = OpenBesluitvormingJson.GetLong(vote, "against");
        result["vote_summary"] = OpenBesluitvormingJson.GetString(entity, "vote_summary");
        break;
      }
      case ExportEntity.Recordings:
      {
        // For recordings, "derived_content" carries the transcript's segment and chapter counts.
        JsonNode transcript = OpenBesluitvormingJson.Get(entity, "derived_content");
        result["meeting_entity_id"] = OpenBesluitvormingJson.GetString(entity, "meeting");
        result["media_type"] = OpenBesluitvormingJson.GetString(entity, "media_type");
        result["start_date"] = OpenBesluitvormingJson.GetUtcTimestamp(entity, "start_date");
        result["duration_seconds"] = OpenBesluitvormingJson.GetLong(entity, "duration_seconds");
        result["platform"] = OpenBesluitvormingJson.GetString(entity, "platform");
        result["player_url"] = OpenBesluitvormingJson.GetString(entity, "player_url");
        result["media_url"] = OpenBesluitvormingJson.GetString(entity, "media_url");
        result["stream_url"] = OpenBesluitvormingJson.GetString(entity, "stream_url");
        result["content_type"] = OpenBesluitvormingJson.GetString(entity, "content_type");
        // The source field is "size_in_bytes", but the column is named "size_bytes".
        result["size_bytes"] = OpenBesluitvormingJson.GetLong(entity, "size_in_bytes");
        result["transcript_language"] = OpenBesluitvormingJson.GetString(entity, "transcript_language");
        result["transcript_kind"] = OpenBesluitvormingJson.GetString(entity, "transcript_kind");
        result["segment_count"] = OpenBesluitvormingJson.GetLong(transcript, "segment_count");
        result["chapter_count"] = OpenBesluitvormingJson.GetLong(transcript, "chapter_count");
        break;
      }
      case ExportEntity.Committees:
      case ExportEntity.Parties:
        // Here the parent organisation comes from the camel-case field "subOrganizationOf".
        result["parent_organization_id"] = OpenBesluitvormingJson.GetString(entity, "subOrganizationOf");
        break;
    }

    return result;
  }

  /// <summary>
  /// Rewrites the agenda of a meeting into one row per agenda item, with the hierarchy made explicit.
  /// Rows keep the order of the agenda and carry the depth, so nothing is flattened away.
  /// </summary>
  public static IEnumerable<JsonObject> AgendaRows(
    string meetingEntityId,
    JsonArray items,
    string? parentId,
    int depth)
  {
    // The walk is depth-first and pre-order: each item is yielded before its children. For
    // example, items A (with A1 and A2) then B at depth 0 give A/0, A1/1, A2/1, B/0.
    foreach (JsonNode item in items)
    {
      string? id = OpenBesluitvormingJson.GetString(item, "id");

      yield return
        new JsonObject
        {
          ["meeting_entity_id"] = meetingEntityId,
          ["agenda_item_id"] = id,
          ["parent_agenda_item_id"] = parentId,
          ["sort_order"] = OpenBesluitvormingJson.GetLong(item, "order"),
          ["item_number"] = OpenBesluitvormingJson.GetString(item, "number"),
          ["title"] = OpenBesluitvormingJson.GetString(item, "title"),
          ["description"] = OpenBesluitvormingJson.GetString(item, "description"),
          ["classification"] = OpenBesluitvormingJson.GetString(item, "classification")
                               ?? OpenBesluitvormingJson.GetCommaSeparated(item, "classification"),
          ["is_heading"] = OpenBesluitvormingJson.GetBool(item, "is_heading"),
          ["depth"] = depth
        };

      // The item's own id becomes the parent of its children, and depth grows by one. An item with
      // a null id gives its children a null parent, just like top-level rows. The iterator is
      // lazy, so each enumeration walks the tree again.
      foreach (JsonObject row in AgendaRows(meetingEntityId, OpenBesluitvormingJson.GetArray(item, "agenda_items"), id, depth + 1))
      {
        yield return row;
      }
    }
  }

  /// <summary>
  /// The comma-separated document entity ids behind an agenda item, searching the whole agenda tree.
  /// </summary>
  private static string? FindDocumentIds(JsonArray items, string? agendaItemId)
  {
    foreach (JsonNode item in items)
    {
      // A match returns from this level right away, even when the item has no usable documents, so
      // its own sub-items are not searched.
      if (string.Equals(OpenBesluitvormingJson.GetString(item, "id"), agendaItemId, StringComparison.Ordinal))
      {
        StringBuilder builder = new();

        foreach (JsonNode document in OpenBesluitvormingJson.GetArray(item, "documents"))
        {
          // Documents appear either as objects with an "id" or as bare strings; entries that yield
          // neither are skipped.
          string? id = OpenBesluitvormingJson.GetString(document, "id")
                       ?? OpenBesluitvormingJson.AsString(document);

          if (id != null)
          {
            // Ids are joined with ", ", so two documents give for example "doc:1, doc:2".
            builder.Append(builder.Length == 0 ? string.Empty : ", ").Append(id);
          }
        }

        // A matching item without ids returns null. A caller one level up treats that like "not
        // found" and goes on with its later items.
        return builder.Length == 0 ? null : builder.ToString();
      }

      // The search descends into an item's sub-items before moving on to the next sibling.
      string? nested = FindDocumentIds(OpenBesluitvormingJson.GetArray(item, "agenda_items"), agendaItemId);

      if (nested != null)
      {
        return nested;
      }
    }

    return null;
  }

  /// <summary>
  /// The lookup scans linearly and ignores case. When keys differ only by case, the first one in
  /// the dictionary's enumeration order wins. A null dictionary gives null.
  /// </summary>
  public static string? GetHeader(Dictionary<string, string>? headers, string name)
  {
    if (headers == null)
    {
      return null;
    }

    foreach (KeyValuePair<string, string> pair in headers)
    {
      if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
      {
        return pair.Value;
      }
    }

    return null;
  }

  /// <summary>
  /// The thirty-day cache is chosen from the query's mode, not from the entity id, and applies only
  /// to the Party, Person and Organization modes. All other modes fetch without cache settings.
  /// </summary>
  private JsonNode? FetchEntity(QueryContext2 query, string entityId)
  {
    CacheSettings? cacheSettings;

    switch (query.Mode)
    {
      case ExportEntity.Party:
      case ExportEntity.Person:
      case ExportEntity.Organization:
        cacheSettings = CreateThirtyDayCacheSettings(query.GlobalState, query.ExecutionOptions);
        break;
      default:
        cacheSettings = null;
        break;
    }

    // The id is escaped as a single path segment, so characters such as "/" in an id cannot add
    // path levels.
    return GetRequiredJson(query, "/api/entities/" + EscapeSegment(entityId), "entityId", cacheSettings);
  }

  public static string? GetStorageUrl(string downloadUrl)
  {
    // Spaces are encoded as %20 before parsing, so a URL with spaces still parses. Only absolute
    // http or https URLs pass; because && binds tighter than ||, the last line rejects any scheme
    // that is neither.
    if (string.IsNullOrEmpty(downloadUrl)
        || !Uri.TryCreate(downloadUrl.Replace(" ", "%20"), UriKind.Absolute, out Uri? uri)
        || uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp)
    {
      return null;
    }

    // AbsoluteUri returns the parsed, normalised form, not the input text.
    return uri.AbsoluteUri;
  }

  private static bool IsSuccessStatus(ExecutionStatistics? statistics)
  {
    HttpStatusCode? code = statistics?.ResponseStatusCode;

    // Missing statistics or a missing status code count as success. Otherwise only 200–299 pass,
    // so 204 is true and 304 is false.
    return code == null || (int)code.Value >= 200 && (int)code.Value < 300;
  }

  /// <summary>
  /// Each tuple is child table, child key columns, parent table and parent key columns. Motions has
  /// two entries because it points at both a meeting and a document.
  /// </summary>
  private static readonly (string, string[], string, string[])[] KeyFieldSpecs =
  {
    ("Documents", new[] { "meeting_entity_id" }, "Meetings", new[] { "entity_id" }),
    ("Motions", new[] { "meeting_entity_id" }, "Meetings", new[] { "entity_id" }),
    ("Motions", new[] { "attachment_entity_id" }, "Documents", new[] { "entity_id" }),
    ("MeetingAgendaItems", new[] { "meeting_entity_id" }, "Meetings", new[] { "entity_id" }),
    ("MotionVotes", new[] { "motion_entity_id" }, "Motions", new[] { "entity_id" }),
    ("Recordings", new[] { "meeting_entity_id" }, "Meetings", new[] { "entity_id" }),
    ("RecordingChapters", new[] { "recording_entity_id" }, "Recordings", new[] { "entity_id" })
  };

  /// <summary>
  /// Each tuple is table, columns, a target group ("Export" or "Catalog"), target table, target
  /// columns and a description of the relation.
  /// </summary>
  private static readonly (string, string[], string, string, string[], string)[] ColumnRelationDescriptions =
  {
    ("Motions", new[] { "agenda_item_id" }, "Export", "MeetingAgendaItems", new[] { "agenda_item_id" },
      "The agenda item under which the motion was decided; the key of an agenda item includes its meeting, which may differ from the meeting of the motion."),
    ("RecordingChapters", new[] { "agenda_item_id" }, "Export", "MeetingAgendaItems", new[] { "agenda_item_id" },
      "The agenda item a chapter of the registration discusses."),
    ("Meetings", new[] { "committee_entity_id" }, "Export", "Committees", new[] { "entity_id" },
      "The committee holding the meeting. Holds only for sources that export their committees (GemeenteOplossingen, Parlaeus): Notubiz names a committee in every meeting and exports none, 1 485 of 1 485 in Putten on 2026-11-06."),
    ("Meetings", new[] { "source_key" }, "Catalog", "Sources", new[] { "source_key" },
      "The source, which is also the partition."),
    ("Documents", new[] { "source_key" }, "Catalog", "Sources", new[] { "source_key" },
      "The source, which is also the partition."),
    ("Motions", new[] { "source_key" }, "Catalog", "Sources", new[] { "source_key" },
      "The source, which is also the partition."),
    ("Recordings", new[] { "source_key" }, "Catalog", "Sources", new[] { "source_key" },
      "The source, which is also the partition.")
  };

  private static readonly DateTime DRIVER_CREATED_ON = new(2026, 11, 6);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2026, 11, 6);

  /// <summary>
  /// Workers given this config report false for EncryptHttpDiskCache.
  /// </summary>
  internal class UnencryptedWorkerConfig
    : HttpWorkerConfig
  {
    public override bool EncryptHttpDiskCache => false;
  }

  /// <summary>
  /// The filesystem view of the sources: a "Source -> Year -> Meeting -> [Document, Motions]" tree,
  /// the documents as files.
  /// </summary>
  private sealed partial class BesluitvormingFileTree
    : FileTreeSource
  {
    private const string SourcesTable = "Sources";
    private const string SourceKind = "Source";
    private const string YearKind = "Year";
    private const string MeetingKind = "Meeting";
    private const string DocumentKind = "Document";
    private const string MotionsKind = "Motions";
    private const string RegisterKind = "Register";
    private const string RegisterYearKind = "RegisterYear";
    private const string OtherKind = "Other";
    private const string SearchResults = "SearchResults";
    private const string DeletedKind = "Deleted";
    private const string DeletedCsvFileName = "_verwijderd_.csv";
    private const string ExportChanges = "ExportChanges";
    private const int RowBatchSize = 1000;
    private const string MeetingMotionsById = "MeetingMotionsById";
    private const string MotiesFolderName = "Moties";
    private const string RegisterFolderName = "Register";
    private const string OtherFolderName = "Overig";
    private const string MeetingDocumentsById = "MeetingDocumentsById";
    private const string DocumentPdfByIdTable = "DocumentPdfById";
    private const int ContentBatchSize = 900;

    private readonly OpenBesluitvormingProvider provider;
    /// <summary>
    /// Every FetchRows call goes through this lane, together with a flag saying whether a partition
    /// was given.
    /// </summary>
    private readonly FileTreeReadLane readLane = new();
    private readonly Dictionary<string, DeletedDocumentsIndex> deletedIndexByFolder =
      new(StringComparer.Ordinal);
    private readonly Dictionary<string, string> labelByPath = new(StringComparer.Ordinal);
    private readonly Dictionary<string, string> meetingLabels = new(StringComparer.Ordinal);

    /// <summary>
    /// The cache is keyed by source key. Each entry holds the child folders of that source and the
    /// UTC time they were built, for the five-minute expiry in ListMeetingChildren.
    /// </summary>
    private readonly Dictionary<string, (DateTime ListedAt, List<(string Label, string Id, string Kind)> Folders)>
      childrenCache = new(StringComparer.Ordinal);

    private readonly Dictionary<string, FileTreePagedRead<DocumentRecord>> pagedReads = new(StringComparer.Ordinal);
    /// <summary>
    /// ReadContent serves Deleted-kind files only from this cache and never fetches them.
    /// </summary>
    private readonly ConcurrentDictionary<string, byte[]> contentCache =
      new(StringComparer.Ordinal);
    private readonly ConcurrentDictionary<string, long> contentLengths =
      new(StringComparer.Ordinal);
    /// <summary>
    /// This is reset to the current UTC time on every ListChildren call.
    /// </summary>
    private DateTime lastBatchStart = DateTime.UtcNow;

    /// <summary>
    /// These are the paths of source folders whose deleted index was incomplete or still scanning
    /// at their last listing. The comparison ignores case.
    /// </summary>
    private readonly HashSet<string> incompleteSources =
      new(StringComparer.OrdinalIgnoreCase);

    public BesluitvormingFileTree(OpenBesluitvormingProvider provider)
      : base(provider, "Open Besluitvorming") => this.provider = provider;

    public override int MaximumConcurrentReads => 10;

    public override string ChangeableDescription =>
      "the documents of Open Besluitvorming can only be read.";

    /// <summary>
    /// Meeting folders are always polled, and source folders only while they are in
    /// incompleteSources; a null folder is not polled.
    /// </summary>
    public override bool IsPolled(FileTreeNode folder, IReadOnlyList<FileManagementEntry> entries)
      =>
        folder != null
        && (folder.Kind == MeetingKind || incompleteSources.Contains(folder.Path));

    public override IEnumerable<FileTreeItem> ListChildren(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FileTreeNode folder)
    {
      lastBatchStart = DateTime.UtcNow;

      // A null kind means the root, which lists the sources. Any kind not handled here, such as
      // Document, lists nothing.
      switch (folder?.Kind)
      {
        case null:
          return ListSources(owner, executionOptions);
        case SourceKind:
          return ListMeetingChildren(owner, executionOptions, folder);
        case YearKind:
          return ListMeetingsOfYear(owner, executionOptions, folder);
        case MeetingKind:
          return ListMeetingDocuments(owner, executionOptions, folder);
        case MotionsKind:
          return ListMotionAttachments(owner, executionOptions, folder);
        // The register folder is created with RegisterFolderName as its kind. That constant has
        // the same text as RegisterKind, which is how the folder reaches this case, so the two
        // must stay equal.
        case RegisterKind:
          return ListRegisterYears(owner, executionOptions, folder);
        case RegisterYearKind:
          return ListDocumentsOfYear(owner, executionOptions, folder);
        case OtherKind:
          return ListOrganizationDocuments(owner, executionOptions, folder);
        default:
          return [];
      }
    }

    public override byte[]? ReadContent(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FileTreeNode file)
    {
      // A deleted listing exists only in contentCache; when it is absent the result is null.
      if (file.Kind == DeletedKind && file.Id != null)
      {
        return contentCache.TryGetValue(file.Id, out byte[]? listing) ? listing : null;
      }

      if (file.Kind != DocumentKind || file.Id == null)
      {
        return null;
      }

      // The bytes come from the DocumentPdfById table by entity_id; only the first column of the
      // first row is used.
      List<object[]> rows =
        FetchRows(owner, executionOptions, DocumentPdfByIdTable,
          ["contents"], parameters: [("entity_id", file.Id)]);

      return rows.Count == 0 ? null : ToBytes(rows[0][0]);
    }

    private static byte[]? ToBytes(object value)
    {
      // Byte arrays are passed through and non-empty strings are Base64-decoded, which throws
      // FormatException on invalid Base64. Empty strings and any other value give null.
      return value switch
      {
        byte[] bytes => bytes,
        string text when text.Length > 0 => Convert.FromBase64String(text),
        _ => null
      };
    }

    private IEnumerable<FileTreeItem> ListSources(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Rows are kept when HasTrueFlag accepts them. The label falls back to the source key when
      // the label column is empty, and the sort uses that same text, ignoring case. The key serves
      // as both Id and Partition.
      return
        FetchRows(owner, executionOptions, SourcesTable, ["source_key", "label", "is_aggregate", "implemented"])
          .Where(HasTrueFlag)
          .OrderBy(
            row => ToText(row[1]) ?? ToText(row[0]), StringComparer.CurrentCultureIgnoreCase)
          .Select(row =>
            new FileTreeItem((ToText(row[1]) ?? ToText(row[0])) ?? string.Empty, true, SourceKind)
            {
              Id = ToText(row[0]),
              Partition = ToText(row[0])
            })
          .ToList();
    }

    private List<object[]> FetchRows(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string table,
      IReadOnlyList<string> columns,
      string? partition = null,
      IReadOnlyList<(string Parameter, object Value)>? parameters = null,
      IReadOnlyList<(string Column, CompareOperator Operator, object Value)>? filters = null,
      bool selectColumns = true,
      long? maximumRows = null)
    {
      // The fetch is passed as a delegate, so it runs inside the lane; a partitioned read is
      // marked as such.
      return
        readLane.Read(partition != null, () => Fetch(owner, executionOptions, table, columns, partition,
          parameters, filters, selectColumns, maximumRows));
    }

    /// <summary>
    /// The years of a source from its oldest through its newest year, followed by the register
    /// and the other documents; the listing is remembered for five minutes.
    /// </summary>
    private IEnumerable<FileTreeItem> ListMeetingChildren(
      GlobalState owner, ExecutionOptions executionOptions, FileTreeNode source)
    {
      // A source node without an Id is looked up under the empty key.
      string sourceKey = source.Id ?? string.Empty;

      // The listing is rebuilt when it is missing or older than five minutes; otherwise the cached
      // folders are reused as they are.
      if (!childrenCache.TryGetValue(sourceKey, out var cached)
          || DateTime.UtcNow - cached.ListedAt > TimeSpan.FromMinutes(5))
      {
        var folders = new List<(string Label, string Id, string Kind)>();

        // The newest year is queried only when an oldest year was found. For example, 2019 and
        // 2024 give six folders with ids "key:2019" through "key:2024", including any years that
        // have no meetings.
        int? oldestYear = GetFirstYear(owner, executionOptions, sourceKey, "date_asc");
        int? newestYear = oldestYear == null ? null : GetFirstYear(owner, executionOptions, sourceKey, "date_desc");

        if (oldestYear != null && newestYear != null)
        {
          for (int year = oldestYear.Value; year <= newestYear.Value; year++)
          {
            folders.Add((year.ToString(CultureInfo.InvariantCulture), $"{sourceKey}:{year}", YearKind));
          }
        }

        // The register and other-documents folders are always added, even when the source has no
        // dated meetings; both carry the source key as their Id.
        folders.Add((RegisterFolderName, sourceKey, RegisterFolderName));
        folders.Add((OtherFolderName, sourceKey, OtherKind));

        cached = (DateTime.UtcNow, folders);
        childrenCache[sourceKey] = cached;
      }

      List<FileTreeItem> listing =
        cached.Folders
          .Select(folder => new FileTreeItem(folder.Label, true, folder.Kind) { Id = folder.Id })
          .ToList();

      // The deleted index and its folder are checked on every listing, even on a cache hit, and
      // are never stored in childrenCache.
      DeletedDocumentsIndex index = EnsureDeletedIndex(owner, executionOptions, sourceKey);
      FileTreeItem? deletedFolder = BuildDeletedItem(index, sourceKey, null);

      if (deletedFolder != null)
      {
        listing.Add(deletedFolder);
      }

      // Only a complete index that is not scanning ends polling for this source. Otherwise its
      // path stays in the set, and IsPolled keeps returning true for it.
      if (index.IsComplete && !index.IsScanning)
      {
        incompleteSources.Remove(source.Path);
      }
      else
      {
        incompleteSources.Add(source.Path);
      }

      return listing;
    }
  }
}
