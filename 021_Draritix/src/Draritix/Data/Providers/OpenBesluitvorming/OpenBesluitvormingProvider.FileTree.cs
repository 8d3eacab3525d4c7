/*
 * Builds the file tree's folder listings from the OpenBesluitvorming API: the meetings of an
 * organization per year, the documents and motion attachments of a meeting, the register documents
 * of an organization per year, and a CSV item that lists removed documents. Meeting and motion
 * rows come from blocking FetchRows calls. Register documents come from a paged read per source
 * that runs in the background, and the removed-documents index is filled by a background scan;
 * both are held in dictionaries keyed by source so later listings reuse them. ListMeetingsOfYear
 * fills labelByPath, and ListMeetingDocuments later needs that entry before it can add the
 * removed-documents CSV. ListMeetingDocuments also stores the motion rows in the Tag of its
 * Motions folder, and ListMotionAttachments reads them from there without another request.
 * incompleteSources records which paths were listed from a read that had not finished yet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming
{
    /// <summary>
    /// Data provider via the REST API of OpenBesluitvorming.
    /// </summary>
    public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase,
        IFileManagementProvider
    {
        /// <summary>
        /// Lane, buffer, index and connection of the file tree.
        /// </summary>
        private sealed partial class BesluitvormingFileTree : FileTreeSource
        {
            /// <summary>
            /// Get, and start when it is not running, the index of documents that are no
            /// longer in the live feed.
            /// </summary>
            private DeletedDocumentsIndex EnsureDeletedIndex(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string sourceKey)
            {
                // One index is kept per source key in deletedIndexByFolder and reused on every
                // later call, so scan results outlive a single listing.
                if (!deletedIndexByFolder.TryGetValue(sourceKey, out DeletedDocumentsIndex index))
                {
                    index = new DeletedDocumentsIndex(sourceKey, DeletedDocumentsIndex.StoreFolder);

                    deletedIndexByFolder[sourceKey] = index;
                }

                // A background scan is launched only when TryBeginScan returns true for the given
                // CacheDuration; otherwise the existing index is returned as it stands.
                if (index.TryBeginScan(CacheDuration))
                {
                    // The lambda below captures this local, and the scan runs on after this method
                    // has returned.
                    DeletedDocumentsIndex scanned = index;

                    // The background reads get their own cloned options, labelled
                    // "EnsureDeletedScan", so the origin set on the next line applies only to
                    // them.
                    ExecutionOptions background = executionOptions.Clone(
                        owner,
                        executionOptions,
                        "EnsureDeletedScan");

                    background.SessionIOOrigin = SessionIOOrigin.Preemptive;

                    // Fire and forget: the task is not awaited and is given
                    // CancellationToken.None, so cancelling the caller's token does not stop the
                    // scan, while each page read still passes the cloned options' token to the
                    // lane.
                    _ = Task.Run(
                        () => scanned.Scan(
                            (since, maximumRows) => ReadFeedPage(owner, background, sourceKey, since, maximumRows),
                            1000,
                            CancellationToken.None));
                }

                // Returned at once, usually before the scan has finished; BuildDeletedItem checks
                // IsComplete before it uses the index.
                return index;
            }

            /// <summary>
            /// Read one page of changes of one organization.
            /// </summary>
            private IReadOnlyList<DeletedDocumentsIndex.FeedRecord> ReadFeedPage(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string sourceKey,
                long? since,
                int maximumRows)
            {
                // source_key is always sent; from_seq is added only when since has a value, so the
                // first page is requested without it.
                List<(string Name, object Value)> parameters =
                    new List<(string, object)> { ("source_key", sourceKey) };

                if (since != null)
                {
                    parameters.Add(("from_seq", since.Value));
                }

                // The lane runs the fetch after the IsRequestAllowed gate, here called with false.
                // Columns are mapped by position: 0 becomes a size, 4 a UTC time and the rest
                // text, so the fetched column order must match the FeedRecord constructor's
                // parameter order.
                return readLane
                    .ReadInBackground(
                        () => provider.IsRequestAllowed(owner, executionOptions, false),
                        () => Fetch(
                            owner,
                            executionOptions,
                            ExportChanges,
                            MeetingFieldNames,
                            null,
                            parameters.ToArray(),
                            null,
                            true,
                            maximumRows),
                        executionOptions.CancellationToken)
                    .Select(o => new DeletedDocumentsIndex.FeedRecord(
                        ToSize(o[0]),
                        ToText(o[1]),
                        ToText(o[2]),
                        ToText(o[3]),
                        ToUtc(o[4]),
                        ToText(o[5]),
                        ToText(o[6]),
                        ToText(o[7])))
                    .ToList();
            }

            /// <summary>
            /// CSV listing of the documents that were removed from the register; the live
            /// value at the time of opening is also the version.
            /// </summary>
            private FileTreeItem? BuildDeletedItem(
                DeletedDocumentsIndex index,
                string sourceKey,
                string? meetingId)
            {
                // Until a scan has completed no item is built, so a partly scanned index never
                // produces a partial CSV.
                if (!index.IsComplete)
                {
                    return null;
                }

                (IReadOnlyList<DeletedDocumentsIndex.DeletedDocument> entries, string version) =
                    index.Snapshot(meetingId);

                // No CSV item appears when nothing was removed for this source, or for this
                // meeting when meetingId is given.
                if (entries.Count == 0)
                {
                    return null;
                }

                byte[] csv = DeletedDocumentsIndex.BuildCsv(
                    sourceKey,
                    entries,
                    LookupSourceName);

                // Source "abc" with meeting "m1" gives "abc|m1"; with no meeting the key is just
                // "abc". The same key is the item's Id and the content cache key.
                string key = meetingId == null
                    ? sourceKey
                    : sourceKey + "|" + meetingId;

                // The bytes are stored before the item is returned, so a read of this item's
                // content can find them under its Id; a later call replaces them.
                contentCache[key] = csv;

                // entries is not empty here, so Max has a value; the item's modified time is the
                // latest removal time among the entries.
                return new FileTreeItem(DeletedCsvFileName, false, DeletedKind)
                {
                    Id = key,
                    Version = version,
                    Size = csv.Length,
                    ModifiedUtc = entries.Max(e => e.DeletedUtc)
                };
            }

            /// <summary>
            /// The year of the first meeting of an organization in the given order.
            /// </summary>
            private int? GetFirstYear(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string organization,
                string sort)
            {
                // Only one row is requested (the last argument is 1), so the sort order decides
                // whether this is the earliest or the latest meeting.
                List<object[]> rows = FetchRows(
                    owner,
                    executionOptions,
                    SearchResults,
                    AgendaItemFieldNames,
                    null,
                    BuildMeetingParameters(organization, sort, null, null),
                    null,
                    true,
                    1);

                // An empty result gives MinValue, and so does a row whose column 1 converts to
                // MinValue; both end up as null rather than year 1.
                DateTime modified = rows.Count == 0 ? DateTime.MinValue : ToUtc(rows[0][1]);

                return modified == DateTime.MinValue ? null : (int?)modified.Year;
            }

            /// <summary>
            /// API parameters of a page of meetings.
            /// </summary>
            private static (string Name, object Value)[] BuildMeetingParameters(
                string organization,
                string sort,
                DateTime? dateModifiedFrom,
                DateTime? dateModifiedTo)
            {
                // Organization, entity type and sort are always sent; the date bounds are added
                // only when given, so GetFirstYear queries without a range.
                List<(string, object)> parameters = new List<(string, object)>
                {
                    ("organization", organization),
                    ("entity_type", "Meeting"),
                    ("sort", sort)
                };

                if (dateModifiedFrom != null)
                {
                    parameters.Add(("date_from", dateModifiedFrom.Value));
                }

                if (dateModifiedTo != null)
                {
                    parameters.Add(("date_to", dateModifiedTo.Value));
                }

                return parameters.ToArray();
            }

            /// <summary>
            /// The meetings of an organization in one year, ordered by date.
            /// </summary>
            private IEnumerable<FileTreeItem> ListMeetingsOfYear(
                GlobalState owner,
                ExecutionOptions executionOptions,
                FileTreeNode node)
            {
                // The node Id has the form "sourceKey:year" and is split at the last colon, so a
                // colon inside the source key survives: "org:x:2021" gives source "org:x" and year
                // 2021. An Id with no colon makes LastIndexOf return -1 and the range throws; a
                // non-numeric year makes int.Parse throw.
                string key = node.Id ?? string.Empty;
                int index = key.LastIndexOf(':');
                string sourceKey = key[..index];
                int year = int.Parse(key[(index + 1)..], CultureInfo.InvariantCulture);

                // The range runs from 1 January to 31 December of that year, both at midnight UTC.
                List<object[]> rows = QueryMeetingsInRange(
                    owner,
                    executionOptions,
                    sourceKey,
                    new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                    new DateTime(year, 12, 31, 0, 0, 0, DateTimeKind.Utc));

                // A meeting id seen earlier in the sorted order is skipped, so each meeting
                // appears once.
                HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
                List<FileTreeItem> items = new List<FileTreeItem>();

                // Ordering by date and then by ordinal id gives the same listing order on every
                // call, even when dates tie.
                IEnumerable<object[]> ordered = rows
                    .OrderBy(row => ToUtc(row[1]))
                    .ThenBy(row => ToText(row[0]), StringComparer.Ordinal);

                foreach (object[] row in ordered)
                {
                    string? meetingId = ToText(row[0]);

                    if (meetingId == null || !seen.Add(meetingId))
                    {
                        continue;
                    }

                    DateTime modified = ToUtc(row[1]);
                    // A missing title becomes "Vergadering" and an unknown date becomes
                    // "onbekend", so every meeting still gets a name.
                    string title = ToText(row[2]) ?? "Vergadering";
                    string date = modified == DateTime.MinValue
                        ? "onbekend"
                        : modified.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

                    // The folder name is the date and the title, e.g. "2021-03-04
                    // Raadsvergadering"; meetings with the same date and title get equal names.
                    items.Add(new FileTreeItem(date + " " + title, true, "Meeting")
                    {
                        Id = meetingId,
                        ModifiedUtc = modified
                    });

                    // ListMeetingDocuments looks up this source key to find the removed-documents
                    // index, so a meeting never listed through here gets no removed-documents CSV.
                    // meetingLabels keeps the display name under the id with its prefix stripped.
                    labelByPath[meetingId] = sourceKey;
                    meetingLabels[StripMeetingPrefix(meetingId)] = date + " " + title;
                }

                return items;
            }

            /// <summary>
            /// All meetings of an organization modified in a date range; a range returning
            /// 900 rows or more is split in two.
            /// </summary>
            private List<object[]> QueryMeetingsInRange(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string organization,
                DateTime modifiedFrom,
                DateTime modifiedTo)
            {
                // No row limit is passed (null), so the whole range is read in one request.
                List<object[]> rows = FetchRows(
                    owner,
                    executionOptions,
                    SearchResults,
                    AgendaItemFieldNames,
                    null,
                    BuildMeetingParameters(organization, "date_asc", modifiedFrom, modifiedTo),
                    null,
                    true,
                    null);

                // Below 900 rows the result is taken as it is. A range shorter than one day is
                // returned even at 900 rows or more, which ends the recursion.
                if (rows.Count < 900 || (modifiedTo - modifiedFrom).TotalDays < 1)
                {
                    return rows;
                }

                // Example: 1 January to 31 December of a non-leap year is 364 days; half floored
                // is 182, so middle is 2 July. The halves are 1 January to 2 July and 3 July to 31
                // December.
                DateTime middle = modifiedFrom.AddDays(Math.Floor((modifiedTo - modifiedFrom).TotalDays / 2));

                // The first half's rows replace the too-large result of the whole range.
                rows = QueryMeetingsInRange(owner, executionOptions, organization, modifiedFrom, middle);

                // The second half starts the day after middle, so middle itself is not requested
                // twice.
                rows.AddRange(QueryMeetingsInRange(owner, executionOptions, organization, middle.AddDays(1), modifiedTo));

                return rows;
            }

            /// <summary>
            /// The documents of a meeting, its removed documents and a folder with its
            /// motions.
            /// </summary>
            private IEnumerable<FileTreeItem> ListMeetingDocuments(
                GlobalState owner,
                ExecutionOptions executionOptions,
                FileTreeNode node)
            {
                // A node without an Id is queried with an empty entity_id.
                List<object[]> rows = FetchRows(
                    owner,
                    executionOptions,
                    MeetingDocumentsById,
                    DocumentFieldNames,
                    null,
                    new (string, object)[] { ("entity_id", node.Id ?? string.Empty) },
                    null,
                    true,
                    null);

                HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
                List<FileTreeItem> items = new List<FileTreeItem>();

                foreach (object[] row in rows)
                {
                    string? documentId = ToText(row[0]);

                    // Rows without a document id are skipped, and so are repeats of an id already
                    // listed.
                    if (documentId == null || !seen.Add(documentId))
                    {
                        continue;
                    }

                    string? mimeType = ToText(row[3]);
                    // The name is taken from column 2, then column 1, then the id, and gets an
                    // extension that matches the MIME type.
                    string name = AppendExtensionForContentType(
                        ToText(row[2]) ?? ToText(row[1]) ?? documentId,
                        mimeType);
                    string? storageUrl = ToText(row[4]);
                    // A storage URL that starts with "/" is relative to the API and is made
                    // absolute with BuildApiUrl; any other value, null included, goes through
                    // GetStorageUrl.
                    string? url = storageUrl != null && storageUrl.StartsWith("/", StringComparison.Ordinal)
                        ? provider.BuildApiUrl(storageUrl)
                        : GetStorageUrl(storageUrl);

                    // Version comes from the raw column 4 value, not from the resolved URL. The
                    // metadata names the meeting as parent and uses the meeting's modified time as
                    // the document date.
                    items.Add(new FileTreeItem(name, false, "Document")
                    {
                        Id = documentId,
                        Version = ExtractStorageKey(ToText(row[4])),
                        Tag = url
                    }
                    .Set("System.Title", ToText(row[1]))
                    .Set("System.MIMEType", mimeType)
                    .Set("Draritix.Drive.ParentType", "Vergadering")
                    .Set("Draritix.Drive.ParentName", node.Item.Name)
                    .SetDate("Draritix.Drive.DocumentDate", node.Item.ModifiedUtc)
                    .Set("System.Language", "nl")
                    .Set("Draritix.Drive.SourceUrl", url));
                }

                // Sizes are resolved only for the regular documents; the removed-documents CSV and
                // the Motions folder are added afterwards and are not passed in.
                items = ResolveItemSizes(
                    owner,
                    executionOptions,
                    node.Path,
                    items);

                // The CSV item needs the source that ListMeetingsOfYear recorded for this meeting.
                // The first call only starts the scan and returns null, so the CSV appears on a
                // later listing once the scan is complete.
                if (node.Id != null
                    && labelByPath.TryGetValue(node.Id, out string? organization))
                {
                    FileTreeItem? deleted = BuildDeletedItem(
                        EnsureDeletedIndex(owner, executionOptions, organization),
                        organization,
                        node.Id);

                    if (deleted != null)
                    {
                        items.Add(deleted);
                    }
                }

                // Motion links whose attachment id (column 2) is empty are dropped before the
                // folder is built.
                List<object[]> links = FetchRows(
                    owner,
                    executionOptions,
                    MeetingMotionsById,
                    new[] { "motion_entity_id", "name", "attachment_entity_id", "download_url" },
                    null,
                    new (string, object)[] { ("entity_id", node.Id ?? string.Empty) },
                    null,
                    true,
                    null)
                    .Where(row => ToText(row[2]) != null)
                    .ToList();

                // The Motions folder is added only when at least one link remains. It keeps the
                // meeting's Id, and its Tag carries the link rows that ListMotionAttachments
                // lists.
                if (links.Count > 0)
                {
                    items.Add(new FileTreeItem(MotiesFolderName, true, "Motions")
                    {
                        Id = node.Id,
                        Tag = links
                    });
                }

                return items;
            }

            /// <summary>
            /// Documents attached to the motions of a meeting, listed under a folder of
            /// their own.
            /// </summary>
            private IEnumerable<FileTreeItem> ListMotionAttachments(
                GlobalState owner,
                ExecutionOptions executionOptions,
                FileTreeNode node)
            {
                List<FileTreeItem> items = new List<FileTreeItem>();
                HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);

                // When the folder's Tag is missing or of another type the list is empty and no
                // items are returned.
                List<object[]> links = node.Item.Tag as List<object[]> ?? new List<object[]>();

                foreach (object[] row in links)
                {
                    // Each attachment id is listed once, even when several motions link to it.
                    string? attachmentId = ToText(row[2]);

                    if (attachmentId == null || !seen.Add(attachmentId))
                    {
                        continue;
                    }

                    string? storageUrl = GetStorageUrl(ToText(row[3]));

                    // The file name is the URL's last path segment, unescaped: ".../Motie%20A.pdf"
                    // gives "Motie A.pdf". A URL without a slash makes LastIndexOf return -1, so
                    // the whole string is used.
                    string? pdfName = storageUrl == null
                        ? null
                        : Uri.UnescapeDataString(storageUrl[(storageUrl.LastIndexOf('/') + 1)..]);

                    // An empty file name falls back to the motion name and then to the id; every
                    // attachment is treated as a PDF.
                    string name = AppendExtensionForContentType(
                        string.IsNullOrWhiteSpace(pdfName) ? (ToText(row[1]) ?? attachmentId) : pdfName,
                        "application/pdf");

                    // The document date is the modified time of the folder's parent, the meeting
                    // node; a folder without a parent gives null.
                    items.Add(new FileTreeItem(name, false, "Document")
                    {
                        Id = attachmentId,
                        Version = ExtractStorageKey(storageUrl),
                        Tag = storageUrl
                    }
                    .Set("System.Title", ToText(row[1]))
                    .Set("System.MIMEType", "application/pdf")
                    .Set("Draritix.Drive.ParentType", "Motie")
                    .Set("Draritix.Drive.ParentName", ToText(row[1]))
                    .SetDate("Draritix.Drive.DocumentDate", node.Parent?.Item.ModifiedUtc)
                    .Set("System.Language", "nl")
                    .Set("Draritix.Drive.SourceUrl", storageUrl));
                }

                return ResolveItemSizes(
                    owner,
                    executionOptions,
                    node.Path,
                    items);
            }

            /// <summary>
            /// All documents of a source, read page by page in the background.
            /// </summary>
            private (IReadOnlyList<DocumentRecord> Rows, bool IsComplete) ReadSnapshot(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string sourceKey)
            {
                // One paged read per source key, shared by the year and document listings of that
                // source.
                if (!pagedReads.TryGetValue(sourceKey, out FileTreePagedRead<DocumentRecord>? read))
                {
                    read = new FileTreePagedRead<DocumentRecord>();

                    pagedReads[sourceKey] = read;
                }

                // A new background read starts only when TryBegin returns true; other listings of
                // the same source get the same read object and its rows.
                if (read.TryBegin())
                {
                    // The page without a next cursor is the last page, which marks the read complete;
                    // on a failure the pages read before stay in the snapshot.
                    _ = Task.Run(() => read.Read(cursor => ReadDocumentPage(owner, executionOptions, sourceKey, cursor), CancellationToken.None));
                }

                // Waits up to ShortDelay for the first page so an early listing is not empty; the
                // read continues after the wait.
                read.WaitForFirstPage(ShortDelay);

                // The rows read so far, with a flag that says whether the last page has arrived.
                return read.Snapshot();
            }

            /// <summary>
            /// One page of documents of a source starting at <paramref name="cursor"/>,
            /// together with the cursor of the next page.
            /// </summary>
            private (IReadOnlyList<DocumentRecord> Rows, string? Next) ReadDocumentPage(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string sourceKey,
                string? cursor)
            {
                // Filled through the out parameter inside the lambda; it remains null when there
                // is no next page.
                string? nextCursor = null;

                // The gate is called with true here, unlike the removed-documents feed, which
                // passes false.
                IReadOnlyList<JsonObject> rows = readLane.ReadInBackground(
                    () => provider.IsRequestAllowed(owner, executionOptions, true),
                    () => provider.ReadDocumentChanges(owner, executionOptions, sourceKey, cursor, out nextCursor),
                    executionOptions.CancellationToken);

                List<DocumentRecord> reads = new List<DocumentRecord>(rows.Count);

                foreach (JsonObject row in rows)
                {
                    // Rows without entity_id are skipped because the id is the item's identity.
                    string? id = OpenBesluitvormingJson.GetString(row, "entity_id");

                    if (id == null)
                    {
                        continue;
                    }

                    // Without a storage URL the reference falls back to the entity's PDF endpoint,
                    // e.g. id "a b" gives "/api/entities/a%20b/pdf". Description4 holds the
                    // referencing entity, which IsOrganizationDocument and IsOtherReference test
                    // by prefix.
                    reads.Add(new DocumentRecord
                    {
                        EntityId = id,
                        Title = AppendExtensionForContentType(
                            OpenBesluitvormingJson.GetString(row, "file_name")
                            ?? OpenBesluitvormingJson.GetString(row, "name")
                            ?? id,
                            OpenBesluitvormingJson.GetString(row, "content_type")),
                        ReferenceCode = GetStorageUrl(OpenBesluitvormingJson.GetString(row, "storage_url"))
                            ?? provider.BuildApiUrl("/api/entities/" + Uri.EscapeDataString(id) + "/pdf"),
                        SortDate = ToUtc(OpenBesluitvormingJson.GetString(row, "date_modified")),
                        Description4 = OpenBesluitvormingJson.GetString(row, "referenced_by_entity_id")
                    });
                }

                return (reads, nextCursor);
            }

            /// <summary>
            /// Marks a path as complete, or as still pending while its read runs.
            /// </summary>
            private void SetPending(
                string name,
                bool isComplete)
            {
                // A path stays in incompleteSources until a listing of it runs with a completed
                // read.
                if (isComplete)
                {
                    incompleteSources.Remove(name);
                }
                else
                {
                    incompleteSources.Add(name);
                }
            }

            /// <summary>
            /// Whether the document is referenced by an organization.
            /// </summary>
            private static bool IsOrganizationDocument(DocumentRecord row) =>
                row.Description4 != null
                && row.Description4.StartsWith("organization:", StringComparison.Ordinal);

            /// <summary>
            /// Whether a document is not referenced by an organization, meeting or motion.
            /// </summary>
            private static bool IsOtherReference(DocumentRecord row) =>
                row.Description4 == null
                || (!row.Description4.StartsWith("organization:", StringComparison.Ordinal)
                    && !row.Description4.StartsWith("meeting:", StringComparison.Ordinal)
                    && !row.Description4.StartsWith("motion:", StringComparison.Ordinal));

            /// <summary>
            /// The years of the documents of an organization.
            /// </summary>
            private IEnumerable<FileTreeItem> ListRegisterYears(
                GlobalState owner,
                ExecutionOptions executionOptions,
                FileTreeNode node)
            {
                // For a register node the Id is the source key itself.
                string sourceKey = node.Id ?? string.Empty;

                (IReadOnlyList<DocumentRecord> reads, bool isComplete) = ReadSnapshot(owner, executionOptions, sourceKey);

                // The years folder is marked pending while the read is incomplete, because years
                // found on later pages are not in this listing.
                SetPending(node.Path, isComplete);

                // Ordinal ordering puts digits before letters, so {"2021", "2019", "onbekend"} is
                // listed as 2019, 2021, onbekend. Each Id is "source:year", which
                // ListDocumentsOfYear splits again.
                return reads
                    .Where(IsOrganizationDocument)
                    .Select(row => row.SortDate == DateTime.MinValue
                        ? "onbekend"
                        : row.SortDate.Year.ToString(CultureInfo.InvariantCulture))
                    .Distinct(StringComparer.Ordinal)
                    .OrderBy(s => s, StringComparer.Ordinal)
                    .Select(year => new FileTreeItem(year, true, "RegisterYear")
                    {
                        Id = sourceKey + ":" + year
                    })
                    .ToList();
            }

            /// <summary>
            /// The documents of an organization in one year.
            /// </summary>
            private IEnumerable<FileTreeItem> ListDocumentsOfYear(
                GlobalState owner,
                ExecutionOptions executionOptions,
                FileTreeNode node)
            {
                // The year stays a string so the "onbekend" folder can be matched;
                // ListMeetingsOfYear parses its year as a number instead.
                string key = node.Id ?? string.Empty;
                int index = key.LastIndexOf(':');
                string sourceKey = key[..index];
                string year = key[(index + 1)..];

                (IReadOnlyList<DocumentRecord> reads, bool isComplete) = ReadSnapshot(owner, executionOptions, sourceKey);

                // The year text must be built exactly as in ListRegisterYears, or documents would
                // not appear under the folder listed for them.
                List<FileTreeItem> items = reads
                    .Where(row =>
                        IsOrganizationDocument(row)
                        && (row.SortDate == DateTime.MinValue
                            ? "onbekend"
                            : row.SortDate.Year.ToString(CultureInfo.InvariantCulture)) == year)
                    .Select(ToDocumentItem)
                    .ToList();

                return ListAndMarkPending(
                    owner,
                    executionOptions,
                    node.Path,
                    items,
                    isComplete);
            }

            /// <summary>
            /// The documents of a source that are not referenced by an organization,
            /// meeting or motion.
            /// </summary>
            private IEnumerable<FileTreeItem> ListOrganizationDocuments(
                GlobalState owner,
                ExecutionOptions executionOptions,
                FileTreeNode node)
            {
                (IReadOnlyList<DocumentRecord> reads, bool isComplete) =
                    ReadSnapshot(owner, executionOptions, node.Id ?? string.Empty);

                // Documents with no reference, or one outside organization, meeting and motion,
                // are listed here.
                return ListAndMarkPending(
                    owner,
                    executionOptions,
                    node.Path,
                    reads.Where(IsOtherReference).Select(ToDocumentItem).ToList(),
                    isComplete);
            }

            /// <summary>
            /// Resolves the sizes of the items and marks the path as pending while its
            /// read is not complete.
            /// </summary>
            private List<FileTreeItem> ListAndMarkPending(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string path,
                List<FileTreeItem> items,
                bool isComplete)
            {
                List<FileTreeItem> list = ResolveItemSizes(owner, executionOptions, path, items);

                // ResolveItemSizes has taken the path off when every size is known; an incomplete
                // read puts it back.
                if (!isComplete)
                {
                    incompleteSources.Add(path);
                }

                return list;
            }

            /// <summary>
            /// A document as an item in the file tree.
            /// </summary>
            private static FileTreeItem ToDocumentItem(DocumentRecord row) =>
                new FileTreeItem(row.Title, false, "Document")
                {
                    Id = row.EntityId,
                    Version = ExtractStorageKey(row.ReferenceCode),
                    Tag = row.ReferenceCode,
                    ModifiedUtc = row.SortDate
                };

            /// <summary>
            /// The file tree reports a change interval of 15 seconds.
            /// </summary>
            public override TimeSpan ChangeInterval => TimeSpan.FromSeconds(15);
        }
    }
}
