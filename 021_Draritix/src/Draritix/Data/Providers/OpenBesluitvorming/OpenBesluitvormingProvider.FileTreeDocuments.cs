/*
 * Turns a meeting's nested agenda JSON into flat document rows and prefills each document's byte
 * size for the file tree over meetings and documents. The sizes come from probing each download
 * URL under a shared time budget. ResolveItemSizes takes file tree items whose Tag holds a URL and
 * probes the missing sizes through FetchItemSize. It copies the known lengths onto the items,
 * returns only the items whose size is known, and records per source key whether any were left
 * out. Lengths are kept in the contentLengths dictionary, so a URL with a stored length is not
 * probed again by later calls. Helper methods strip meeting prefixes, pull a version segment out
 * of storage paths and add a file extension from a content type.
 */
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// Provider for Open Besluitvorming data.
/// </summary>
public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// File tree source over meetings and their documents.
    /// </summary>
    private sealed partial class BesluitvormingFileTree : FileTreeSource
    {
        /// <summary>
        /// Document with title, reference code, sort date and description.
        /// </summary>
        private sealed class DocumentRecord
        {
            /// <summary>Create a new instance of the inner class <see cref="DocumentRecord"/></summary>
            public DocumentRecord()
            {
                // EntityId and Title start as empty strings, so reading them on an instance built
                // without initializers gives an empty string rather than null.
                entityId = string.Empty;
                title = string.Empty;
            }

            /// <summary>Gets or initializes the entity id.</summary>
            public string EntityId
            {
                get
                {
                    return entityId;
                }
                init
                {
                   entityId = value;
                }
            }

            /// <summary>Gets or initializes the title.</summary>
            public string Title
            {
                get
                {
                    return title;
                }
                init
                {
                   title = value;
                }
            }

            /// <summary>Gets or initializes the reference code.</summary>
            public string ReferenceCode
            {
                get
                {
                    return referenceCode;
                }
                init
                {
                   referenceCode = value;
                }
            }

            /// <summary>Gets or initializes the sort date.</summary>
            public DateTime SortDate
            {
                get
                {
                    return sortDate;
                }
                init
                {
                   sortDate = value;
                }
            }

            /// <summary>Gets or initializes the description.</summary>
            public string Description4
            {
                // Description4 reads and initializes the description field.
                get
                {
                    return description;
                }
                init
                {
                   description = value;
                }
            }

            /// <summary>
            /// These readonly fields are written only by the constructor and the init accessors, so
            /// a record cannot change once its object initializer completes.
            /// </summary>
            private readonly string entityId;
            private readonly string title;
            private readonly string referenceCode;
            private readonly DateTime sortDate;
            private readonly string description;
        }

        /// <summary>
        /// Returns the items whose size is known after probing, each with Size set from
        /// contentLengths; items without a string URL Tag pass through unchanged. sourceKey is
        /// added to incompleteSources when any item was dropped and removed once every item
        /// resolves; later calls probe only URLs still missing from contentLengths.
        /// </summary>
        private List<FileTreeItem> ResolveItemSizes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string sourceKey,
            List<FileTreeItem> items)
        {
            // Only items whose Tag is a URL string with no entry in contentLengths are probed.
            var pending = items.Where(item => item.Tag is string url && !contentLengths.ContainsKey(url)).ToList();

            if (pending.Count > 0)
            {
                // The linked source stops probing when the caller cancels or the budget runs out,
                // and it is disposed when the method returns.
                using var budget = CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken);
                // The budget is what remains of SizeLookupBudget since lastBatchStart, floored at
                // three seconds. At 40 s after the batch start 5 s remain, while at 50 s the
                // result is -5 s, which becomes 3 s, so every call gets some time to probe.
                var remaining = SizeLookupBudget - (DateTime.UtcNow - lastBatchStart);
                budget.CancelAfter(remaining < TimeSpan.FromSeconds(3) ? TimeSpan.FromSeconds(3) : remaining);
                // Items are split by whether the provider treats their URL as storage: API URLs
                // are probed one at a time, storage URLs in parallel.
                var viaApi = pending.Where(item => !provider.IsStorageUrl(item.Tag as string)).ToList();
                var viaStorage = pending.Where(item => provider.IsStorageUrl(item.Tag as string)).ToList();
                // The API loop runs on a pool thread, so it overlaps with the parallel storage
                // probes below. It checks the budget before each request and stops quietly once
                // the budget has expired.
                var apiTask = Task.Run(() =>
                                 {
                                     foreach (var item in viaApi)
                                     {
                                         if (budget.IsCancellationRequested)
                                         {
                                             return;
                                         }

                                         FetchItemSize(owner, executionOptions, item, budget.Token);
                                     }
                                 });

                // The exception filter lets cancellation through when the caller itself cancelled,
                // so only an expired budget is swallowed here.
                try
                {
                    // At most ten storage probes run at once, each followed by a 100 ms pause;
                    // when the budget token fires, Parallel.ForEach stops and throws
                    // OperationCanceledException.
                    Parallel.ForEach(viaStorage,
                                     new ParallelOptions { MaxDegreeOfParallelism = 10, CancellationToken = budget.Token },
                                     item =>
                                     {
                                         FetchItemSize(owner, executionOptions, item, budget.Token);
                                         Task.Delay(100)
                                             .GetAwaiter().GetResult();
                                     });
                }
                catch(OperationCanceledException) when(!executionOptions.CancellationToken.IsCancellationRequested)
                {
                    // only the metadata budget expired
                }

                try
                {
                    // Waiting for the API task after the storage loop ensures both groups have
                    // stopped before the results are read; the same filter applies as above.
                    apiTask.GetAwaiter()
                        .GetResult();
                }
                catch(OperationCanceledException) when(!executionOptions.CancellationToken.IsCancellationRequested)
                {
                    // API budget expired
                }
            }

            // Items without a URL stay in the result; items whose probe failed, timed out or got
            // no usable answer are left out because their URL has no entry.
            var resolved =
                items.Where(item =>
                        {
                            var url = item.Tag as string;

                            return url is null || contentLengths.ContainsKey(url);
                        })
                    .ToList();

            foreach(var item in resolved)
            {
                if (item.Tag is string url)
                {
                    // The lookup cannot miss, because the filter above kept only URLs present in
                    // contentLengths.
                    item.Size = contentLengths[url];
                }
            }

            // For example, 12 items of which 9 resolve mark the source incomplete; a later call
            // that resolves all 12 clears the mark.
            if (resolved.Count < items.Count)
            {
                incompleteSources.Add(sourceKey);
            }
            else
            {
                incompleteSources.Remove(sourceKey);
            }
            return resolved;
        }

        /// <summary>
        /// Probes one item's size with a one-byte ranged GET and stores the total length in
        /// contentLengths. It writes nothing when the response gives no length, for example a 429
        /// or 500 response. Network errors and timeouts are swallowed; only cancellation by the
        /// caller escapes.
        /// </summary>
        private void FetchItemSize(GlobalState owner, ExecutionOptions executionOptions, FileTreeItem item, CancellationToken cancellationToken)
        {
            if (item.Tag is not string url)
            {
                return;
            }

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, url);
                // Requesting bytes 0-0 asks for a single byte; a 206 reply then carries the full
                // size in Content-Range, e.g. "bytes 0-0/48213" gives 48213.
                request.Headers.Range = new RangeHeaderValue(0, 0);
                request.Headers.UserAgent
                    .ParseAdd(HttpHelper.GetDraritixProductUserAgent(owner, executionOptions) +
                              " (+https://www.vendor.example/)"); // Cost as little as possible.

                // ResponseHeadersRead returns as soon as the headers arrive, so a server that
                // ignores the range and sends the whole file does not have its body buffered;
                // disposing the response drops the rest.
                using var response = Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                            .GetAwaiter().GetResult();

                // ContentRange.Length is null when the header is missing or the total is given as
                // "*".
                var rangeLength = response.Content.Headers.ContentRange?.Length;

                // Order of checks: a Content-Range total wins; otherwise a 200 reply, where the
                // range was ignored, gives its Content-Length; otherwise 404, 403 and 410 are
                // stored as 0.
                if (rangeLength is { } length)
                {
                    contentLengths[url] = length;
                }
                else if (response.StatusCode == HttpStatusCode.OK
                      && response.Content.Headers.ContentLength is { } contentLength)
                {
                    contentLengths[url] = contentLength;
                }
                else if (response.StatusCode == HttpStatusCode.NotFound
                      || response.StatusCode == HttpStatusCode.Forbidden
                      || response.StatusCode == HttpStatusCode.Gone)
                {
                    // Unavailable — 0 bytes, so the column is prefilled and the
                    // document never has to be downloaded again.
                    contentLengths[url] = 0;
                }

                // Backs off 1.5 s when RateLimit-Remaining reports fewer than five requests left,
                // e.g. a value of 3; a 429 without such a low count waits 5 s instead. Both waits
                // use the budget token, so an expired budget ends them early with a swallowed
                // cancellation.
                if (response.Headers.TryGetValues("RateLimit-Remaining", out IEnumerable<string>? remainingValues)
                    && long.TryParse(remainingValues.FirstOrDefault(),
                                     NumberStyles.Integer,
                                     CultureInfo.InvariantCulture,
                                     out long remaining)
                    && remaining < 5)
                {
                    Task.Delay(1500, cancellationToken)
                        .GetAwaiter().GetResult();
                }
                else if (response.StatusCode == HttpStatusCode.TooManyRequests)
                {
                    Task.Delay(5000, cancellationToken)
                        .GetAwaiter().GetResult();
                }
            }
            catch(HttpRequestException)
            {
                // Metadata is merely a prefill — the error surfaces at download time.
            }
            catch(OperationCanceledException) when(!executionOptions.CancellationToken.IsCancellationRequested)
            {
                // Budget expired — keep the prefilled metadata.
            }
        }

        /// <summary>
        /// Removes a leading "meeting:" in any letter case, e.g. "Meeting:abc" becomes "abc"; other
        /// values are returned as given.
        /// </summary>
        private static string StripMeetingPrefix(string value)
        {
            if (!value.StartsWith("meeting:", StringComparison.OrdinalIgnoreCase))
            {
                return value;
            }

            return value.Substring("meeting:".Length);
        }

        /// <summary>
        /// Returns the version segment directly before the last path segment, e.g.
        /// "/files/v2-x7/report.pdf" gives "v2-x7". Values that do not match come back whole, and
        /// null or empty gives null.
        /// </summary>
        private static string? ExtractStorageKey(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var match = VersionPathRegex.Match(value);

            return match.Success
                ? match.Groups[1].Value
                : value;
        }

        /// <summary>
        /// Appends an extension derived from the MIME type unless the name already appears to have
        /// one.
        /// </summary>
        internal static string AppendExtensionForContentType(string fileName, string? contentType)
        {
            var dotPosition = fileName.LastIndexOf('.');

            // A name counts as having an extension when its last dot is not the first character
            // and at most five characters follow it. "report.pdf" (10 − 6 = 4) is kept and
            // "agenda.v2-final" (15 − 6 = 9) gets a suffix. ".env" does not count, because its dot
            // is at index 0.
            if (dotPosition > 0
                &&
                (fileName.Length - dotPosition) <= 6) // Extension exists already.
            {
                return fileName;
            }

            // The type is lower-cased first, so "Application/PDF" also maps to ".pdf"; a null or
            // unlisted type leaves the name unchanged.
            var extension = contentType?.ToLowerInvariant() switch
            {
                "application/pdf" => ".pdf",
                "application/msword" => ".doc",
                "application/vnd.openxmlformats-officedocument.wordprocessingml.document" => ".docx",
                "application/vnd.ms-excel" => ".xls",
                "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" => ".xlsx",
                "image/jpeg" => ".jpg",
                "image/png" => ".png",
                "text/plain" => ".txt",
                _ => null
            };

            return extension is not null
                       ? fileName + extension
                       : fileName;
        }

        private static readonly TimeSpan CacheDuration = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Column names for meeting change rows.
        /// </summary>
        private static readonly string[] MeetingFieldNames =
        {
            "seq",
            "operation",
            "entity_id",
            "entity_type",
            "changed_at",
            "removal_reason",
            "removed_from_meeting_entity_id",
            "payload"
        };
        /// <summary>
        /// Column names for agenda item rows.
        /// </summary>
        private static readonly string[] AgendaItemFieldNames =
        {
            "entity_id",
            "sort_date",
            "title"
        };
        /// <summary>
        /// Column names for document rows; ListDocumentRows stores each of these keys on every row
        /// it builds.
        /// </summary>
        private static readonly string[] DocumentFieldNames =
        {
            "document_entity_id",
            "name",
            "file_name",
            "content_type",
            "download_url"
        };
        /// <summary>
        /// Captures a segment of the form v&lt;digits&gt;-&lt;text&gt; that is followed only by a
        /// final path segment; ExtractStorageKey returns the captured group.
        /// </summary>
        private static readonly Regex VersionPathRegex =
            new(@"/(v\d+-[^/]+)/[^/]*$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly TimeSpan ShortDelay = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Time budget for prefilling document sizes, counted from the start of the last batch.
        /// </summary>
        private static readonly TimeSpan SizeLookupBudget = TimeSpan.FromSeconds(45);

        /// <summary>
        /// One static client is shared by all size probes across instances. Its 30 s timeout
        /// surfaces as a cancellation, which FetchItemSize swallows unless the caller cancelled.
        /// </summary>
        private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Maps a source value, with or without the meeting prefix, to its label in meetingLabels;
        /// returns null for a null value or an unknown key.
        /// </summary>
        private string? LookupSourceName(string value)
        {
            return value is not null
                   && meetingLabels.TryGetValue(StripMeetingPrefix(value), out var name)
                ? name
                : null;
        }
    }

    private static class ThroughputTables
    {
        /// <summary>
        /// Fixed figures for this provider, followed by one tab-separated line per data set name
        /// with four further fields, some left empty.
        /// </summary>
        internal static readonly StaticThroughputTable Table = new(new StaticThroughputFigures(118,
                                      58000,
                                      58,
                                      null),
                          "OpenBesluitvorming.Catalog.Sources\t85.0\t390\t\t\n" +
                          "OpenBesluitvorming.Catalog.SourceStatuses\t148.0\t390\t\t\n" +
                          "OpenBesluitvorming.Catalog.SourceCoverageMissingSamples\t148.0\t8000\t\t\n" +
                          "OpenBesluitvorming.Catalog.SupplierStatuses\t148.0\t4\t\t\n" +
                          "OpenBesluitvorming.Catalog.Statistics\t89.0\t1\t\t\n" +
                          "OpenBesluitvorming.Export.Meetings\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.MeetingAgendaItems\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.Documents\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.Motions\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.MotionVotes\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.Recordings\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.RecordingChapters\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.Committees\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.Parties\t497.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Export.ExportChanges\t464.0\t58000\t\t\n" +
                          "OpenBesluitvorming.Search.SearchResults\t318.0\t4400\t\t\n" +
                          "OpenBesluitvorming.Entities.MeetingById\t118.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.DocumentById\t117.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.MotionById\t109.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.MeetingAgendaItemsById\t118.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.MeetingDocumentsById\t118.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.MeetingMotionsById\t118.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.MeetingRecordingsById\t118.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.RecordingSegmentsById\t118.0\t\t58\t\n" +
                          "OpenBesluitvorming.Entities.DocumentTextById\t117.0\t\t58\t\n" +
                          "OpenBesluitvorming.Files.DocumentPdfById\t318.0\t\t58\t\n" +
                          "OpenBesluitvorming.Files.DocumentPageImageById\t201.0\t\t58\t\n");
    }

    /// <summary>
    /// Flattens an agenda tree into one row per document, depth first: an item's own documents come
    /// before those of its nested agenda_items, which are walked by a recursive call. Rows are
    /// produced lazily, so the JSON is read only as the caller enumerates.
    /// </summary>
    private static IEnumerable<JsonObject> ListDocumentRows(string meetingEntityId, JsonArray items)
    {
        foreach (var agendaItem in items)
        {
            // The agenda item id is read once and copied into each of its document rows, linking
            // every row to the item that holds it.
            var agendaItemId = OpenBesluitvormingJson.GetString(agendaItem, "id");

            foreach (var document in OpenBesluitvormingJson.GetArray(agendaItem, "documents"))
            {
                // The source key downloadUrl is stored under download_url, the name listed in
                // DocumentFieldNames.
                yield return new JsonObject
                             {
                                 ["meeting_entity_id"] = meetingEntityId,
                                 ["agenda_item_id"] = agendaItemId,
                                 ["document_entity_id"] =
                                 OpenBesluitvormingJson.GetString(document, "id"),
                                 ["name"] =
                                 OpenBesluitvormingJson.GetString(document, "name"),
                                 ["file_name"] = OpenBesluitvormingJson.GetString(document, "file_name"),
                                 ["content_type"] =
                                 OpenBesluitvormingJson.GetString(document,
                                                                  "content_type"),
                                 ["original_url"] =
                                 OpenBesluitvormingJson.GetString(document,
                                                                  "original_url"),
                                 ["download_url"] =
                                 OpenBesluitvormingJson.GetString(document,
                                                                  "downloadUrl")
                             };
            }

            // Nested agenda items keep the same meeting id; their rows come after this item's
            // documents and before those of the next sibling.
            foreach (var row in OpenBesluitvormingProvider.ListDocumentRows(meetingEntityId,
                                           OpenBesluitvormingJson.GetArray(agendaItem, "agenda_items")))
            {
                yield return row;
            }
        }
    }
}
