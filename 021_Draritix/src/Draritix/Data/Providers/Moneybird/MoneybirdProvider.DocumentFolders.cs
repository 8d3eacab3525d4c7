/*
 * Presents a Moneybird administration as a drive: it lists year folders of records, attachment
 * folders per record and an Exports folder of downloads, and it detects which of those folders
 * changed. Listing writes state into each node's Item.Tag: a year folder gets a LongValueMap of
 * record versions, an Exports folder gets an ExportFolderState of download ids, and an attachment
 * folder gets the record JSON. GetChangedFolders compares fresh data against exactly these tags
 * and overwrites them, so a folder is only checked for changes after it has been listed. Exports
 * are fetched in pages of 100, and their content is downloaded with a POST that returns bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

using Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird;

#nullable enable

/// <summary>
/// <para>
/// Data provider for Moneybird with its REST API interface, the transactions as a file drive with subfolders for
/// Attachment and Exports. The administration is the partition to select in a query.
/// </para>
/// </summary>
public partial class MoneybirdProvider :
    JsonProviderFromHttpWithOAuthBase,

    // Direct management of files in a file system metaphor.
    IFileManagementProvider
{
    /// <summary>
    /// <para>
    /// The file tree source of the Moneybird drive.
    /// </para>
    /// </summary>
    private sealed partial class DocumentFileTreeSource : FileTreeSource
    {
        /// <summary>
        /// Only the node kind decides the outcome; the target parent, name and path are never read.
        /// Nothing is actually moved: either null comes back or an error is thrown.
        /// </summary>
        public override FileTreeItem? Move(
            GlobalState owner,
            ExecutionOptions? executionOptions,
            FileTreeNode    node,
            FileTreeNode?   targetParent,
            string?         targetName,
            string?         targetPath)
        {
            switch (node.Kind)
            {
                // Attachment nodes yield null rather than an error.
                case "Attachment":
                    return null;

                // Generated files and exports are produced by Moneybird, so they get the
                // generated-file error.
                case "Generated":
                case "Export":
                    throw CreateGeneratedFileError(owner, executionOptions, node.Path);

                // Every other kind, such as years, records and Exports folders, is part of the
                // fixed layout and gets the folder-fixed error.
                default:
                    throw CreateFolderFixedError(owner, executionOptions, node.Path);
            }
        }

        /// <summary>
        /// <para>
        /// The folders whose contents changed since the last listing: the years with new, changed or removed records,
        /// the changed records themselves and the Exports folders with other downloads.
        /// </para>
        /// </summary>
        /// <param name="owner">The owning global state.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        /// <param name="sinceUtc">The moment since which changes are searched.</param>
        /// <param name="listedFolders">The folders listed before.</param>
        /// <returns>The paths of the changed folders and the moment of the check.</returns>
        public override (IReadOnlyCollection<string>, DateTime)? GetChangedFolders(
            GlobalState       owner,
            ExecutionOptions? executionOptions,
            DateTime          sinceUtc,
            IReadOnlyList<FileTreeNode> listedFolders)
        {
            // Case-insensitive, so a path that is reached both as a year and through its records
            // is reported once.
            HashSet<string> changedFolders = new(StringComparer.OrdinalIgnoreCase);

            // Years are gathered directly and as the parents of listed records, deduplicated by
            // path and capped at ChangeFolderLimit. Example: year "2024" listed together with two
            // of its records gives a single entry for "2024".
            List<FileTreeNode> years = listedFolders
                .Where(j => j.Kind == "Year")
                .Concat(listedFolders
                    .Select(j => j.Kind == "Record" && j.Parent?.Kind == "Year" ? j.Parent : null)
                    .OfType<FileTreeNode>())
                .GroupBy(j => j.Path, StringComparer.OrdinalIgnoreCase)
                .Select(j => j.First())
                .Take(ChangeFolderLimit)
                .ToList();

            foreach (FileTreeNode year in years)
            {
                // Years whose tag is not a LongValueMap have not been listed by ListRecords yet,
                // so there is no earlier snapshot to compare with.
                if (year.Item.Tag is not LongValueMap state || year.Partition == null)
                {
                    continue;
                }

                DocumentKind kind = FindDocumentKind(owner, executionOptions, year);

                (TableDescriptor metaObject, ObjectDefinition objectDefinition) = ResolveDocumentKindObject(owner, executionOptions, kind);

                // Caching is disabled so the versions are fetched fresh and not replayed from an
                // earlier listing.
                Dictionary<string, long?>? versions = GetRecordVersions(
                    owner,
                    executionOptions,
                    year.Partition,
                    kind,
                    metaObject,
                    objectDefinition,
                    ParseYearOfNode(year),
                    provider.GetDisabledCacheSettings(owner, executionOptions));

                // When no versions are returned, the year is skipped and its stored snapshot stays
                // unchanged.
                if (versions == null)
                {
                    continue;
                }

                // An id counts as changed if it is new or its version differs. Example: previous
                // {a:1, b:2} and now {a:1, b:3, c:1} gives {b, c}.
                HashSet<string> changedIds = new(
                    versions
                        .Where(j => !state.Values.TryGetValue(j.Key, out long? previous) || previous != j.Value)
                        .Select(j => j.Key),
                    StringComparer.Ordinal);

                // Removals must be checked against the old snapshot before it is replaced on the
                // next line.
                bool removed = state.Values.Keys.Any(j => !versions.ContainsKey(j));

                // The fresh map becomes the baseline for the next call, so the same change is not
                // reported twice.
                state.Values = versions;

                if (changedIds.Count != 0 || removed)
                {
                    changedFolders.Add(year.Path);

                    // Only records that were listed under this year and whose id changed are
                    // refreshed. A brand-new id with no listed node only marks the year path.
                    List<FileTreeNode> changedRecords = listedFolders
                        .Where(j => j.Kind == "Record"
                            && j.Id != null
                            && changedIds.Contains(j.Id)
                            && string.Equals(j.Parent?.Path, year.Path, StringComparison.OrdinalIgnoreCase))
                        .ToList();

                    if (changedRecords.Count > 0)
                    {
                        // Refreshes the record JSON cached in each node's tag, which
                        // ListAttachments reuses. An id missing from the response keeps its old
                        // tag, but its path is still reported.
                        Dictionary<string, JsonObject> records = GetRecordsByIds(
                            owner,
                            executionOptions,
                            year.Partition,
                            metaObject,
                            objectDefinition,
                            changedRecords.Select(j => j.Id!).ToList(),
                            provider.GetDisabledCacheSettings(owner, executionOptions));

                        foreach (FileTreeNode changedRecord in changedRecords)
                        {
                            if (records.TryGetValue(changedRecord.Id!, out JsonObject? json))
                            {
                                changedRecord.Item.Tag = json;
                            }

                            changedFolders.Add(changedRecord.Path);
                        }
                    }
                }
            }

            // Only Exports folders that ListExports has already tagged with an ExportFolderState
            // are checked, up to ChangeFolderLimit of them.
            foreach (FileTreeNode exports in listedFolders
                .Where(j => j.Kind == "Exports" && j.Partition != null && j.Item.Tag is ExportFolderState)
                .Take(ChangeFolderLimit))
            {
                ExportFolderState exportState = (ExportFolderState) exports.Item.Tag;

                // Downloads without an "id" are dropped from the comparison set.
                HashSet<string> ids = new(
                    FetchExportDownloads(owner, executionOptions, exports.Partition!, provider.GetDisabledCacheSettings(owner, executionOptions))
                        .Select(j => JsonNodeHelpers.GetPropertyText(j, "id"))
                        .OfType<string>(),
                    StringComparer.Ordinal);

                // The set comparison ignores order, so only added or removed downloads mark the
                // folder as changed.
                if (!ids.SetEquals(exportState.Ids))
                {
                    exportState.Ids = ids;
                    changedFolders.Add(exports.Path);
                }
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Moneybird Drive found {changedFolders.Count:N0} changed folder(s) since {sinceUtc:yyyy-MM-dd HH:mm:ss} UTC.", "itgenmbd038", LoggingLevel.Info, quantity: changedFolders.Count);

            // The time is taken after all checks have run.
            return (changedFolders.ToList(), DateTime.UtcNow);
        }

        /// <summary>
        /// <para>
        /// The web page on which the folder or record can be inspected in Moneybird.
        /// </para>
        /// </summary>
        /// <param name="owner">The owning global state.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        /// <param name="node">The folder, record or export to render as web page.</param>
        /// <returns>The web page; <i>null</i> for the partition root.</returns>
        public override string? GetWebAddress(
            GlobalState    owner,
            ExecutionOptions? executionOptions,
            FileTreeNode   node)
        {
            // Nodes without a partition, such as the root, have no page.
            if (node.Partition == null)
            {
                return null;
            }

            // The escaped administration is the base of every address, and Exports nodes link to
            // it directly.
            string address = "https://moneybird.com/" + Uri.EscapeDataString(node.Partition);

            if (node.Kind is "Exports" or "Export")
            {
                return address;
            }

            // Attachment and generated files carry an AttachmentRef that gives their record; a
            // Record node uses its own Id. Any other node falls back to the administration page.
            string? recordId = node.Item.Tag is AttachmentRef exportId
                ? exportId.RecordId
                : node.Kind == "Record" ? node.Id : null;

            // The record page lies under the document kind's ParentEndpoint, for example
            // "/{administration}/{endpoint}/{id}".
            return recordId == null
                ? address
                : $"{address}/{FindDocumentKind(owner, executionOptions, node).ParentEndpoint}/{Uri.EscapeDataString(recordId)}";
        }

        /// <summary>
        /// <para>
        /// The files of a year folder: the records of the kind in that year.
        /// </para>
        /// </summary>
        /// <param name="owner">The owning global state.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        /// <param name="ftn">The node of the year folder.</param>
        /// <returns>The record files.</returns>
        private IEnumerable<FileTreeItem> ListRecords(
            GlobalState     owner,
            ExecutionOptions? executionOptions,
            FileTreeNode    ftn)
        {
            // Without a partition there is no administration to query.
            if (ftn.Partition == null)
            {
                return [];
            }

            DocumentKind kind = FindDocumentKind(owner, executionOptions, ftn);

            (TableDescriptor metaObject, ObjectDefinition objectDefinition) = ResolveDocumentKindObject(owner, executionOptions, kind);

            // The year comes from the folder node and filters the records below.
            int year = ParseYearOfNode(ftn);

            // Listing uses the normal cache settings, unlike change detection.
            CacheSettings? cacheSettings = provider.GetCacheSettings(owner, executionOptions);

            Dictionary<string, long?>? versions = GetRecordVersions(owner, executionOptions, ftn.Partition, kind, metaObject, objectDefinition, year, cacheSettings);

            if (versions == null)
            {
                return [];
            }

            // The version map is stored before the records are fetched, and it is the baseline
            // that GetChangedFolders compares against.
            ftn.Item.Tag = new LongValueMap(versions);

            // Records are fetched for every id in the version map.
            Dictionary<string, JsonObject> records = GetRecordsByIds(owner, executionOptions, ftn.Partition, metaObject, objectDefinition, versions.Keys.ToList(), cacheSettings);

            DraritixTrace.WriteLine(owner, executionOptions, $"Moneybird Drive lists {records.Count:N0} record(s) of {metaObject.TableName} for {year} in administration '{ftn.Partition}'.", "itgenmbd030", LoggingLevel.Info, quantity: records.Count);

            // Only records whose GetRecordYear equals the folder year become files; the stored map
            // still holds every returned id. Names are sorted case-insensitively in the current
            // culture.
            return records.Values
                .Where(j => GetRecordYear(kind, j) == year)
                .Select(j => CreateRecordItem(kind, j))
                .OrderBy(j => j.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// <para>
        /// The files of an Attachment folder: the attachments on a record.
        /// </para>
        /// </summary>
        /// <param name="owner">The owning global state.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        /// <param name="ftn">The node of the Attachment folder.</param>
        /// <returns>The attachment files.</returns>
        private IEnumerable<FileTreeItem> ListAttachments(
            GlobalState     owner,
            ExecutionOptions? executionOptions,
            FileTreeNode    ftn)
        {
            // The folder's Id is the record id, and both it and the administration are needed to
            // load the record.
            if (ftn.Id == null || ftn.Partition == null)
            {
                return [];
            }

            DocumentKind kind = FindDocumentKind(owner, executionOptions, ftn);

            // Reuses the record JSON cached in the tag, whether from an earlier listing or
            // refreshed by GetChangedFolders; otherwise it fetches the record once and caches it.
            if (ftn.Item.Tag is not JsonObject record)
            {
                (TableDescriptor metaObject, ObjectDefinition objectDefinition) = ResolveDocumentKindObject(owner, executionOptions, kind);

                record = GetRecord(owner, executionOptions, ftn.Partition, metaObject, objectDefinition, ftn.Id);

                ftn.Item.Tag = record;
            }

            List<FileTreeItem> result = [];

            // These values are computed once and copied as properties onto every file of the
            // record.
            string parentCode = GetRecordName(kind, record);
            string? contactName = GetContactName(record);
            DateTime? documentDate = GetRecordDate(kind, record);

            // A record without an "attachments" array still gets its generated files below.
            if (record["attachments"] is JsonArray attachments)
            {
                foreach (JsonObject attachment in attachments.OfType<JsonObject>())
                {
                    // Attachments without an id are skipped.
                    if (JsonNodeHelpers.GetPropertyText(attachment, "id") == null)
                    {
                        continue;
                    }

                    FileTreeItem item = CreateAttachmentItem(attachment, ftn.Id);

                    item.Set("Draritix.Drive.ParentType", kind.Title)
                        .Set("Draritix.Drive.ParentCode", parentCode)
                        .Set("Draritix.Drive.ContactName", contactName)
                        .SetDate("Draritix.Drive.DocumentDate", documentDate);

                    result.Add(item);
                }
            }

            // Only the exact lowercase state "draft" counts as a draft.
            bool isDraft = string.Equals(JsonNodeHelpers.GetPropertyText(record, "state"), "draft", StringComparison.Ordinal);

            string? version = JsonNodeHelpers.GetPropertyText(record, "version");

            // Drafts only get the variants marked Required, and every variant must also apply to
            // the record. Each file is named parentCode + Key, has the id recordId + "/" + Label,
            // and carries the record's version, so any update of the record changes the version of
            // its generated files.
            foreach (AttachmentVariant generated in kind.GeneratedFields.Where(m => (!isDraft || m.Required) && m.AppliesTo(record)))
            {
                FileTreeItem item = new(parentCode + generated.Key, false, GeneratedKind)
                {
                    Id          = ftn.Id + "/" + generated.Label,
                    Tag         = new AttachmentRef(ftn.Id, generated.Label),
                    CreatedUtc  = ToUtc(JsonNodeHelpers.GetPropertyText(record, "created_at")),
                    ModifiedUtc = ToUtc(JsonNodeHelpers.GetPropertyText(record, "updated_at")),
                    Version     = version
                };

                item.Set("Draritix.Drive.ParentType", kind.Title)
                    .Set("Draritix.Drive.ParentCode", parentCode)
                    .Set("Draritix.Drive.ContactName", contactName)
                    .Set("System.ContentStatus", JsonNodeHelpers.GetPropertyText(record, "state"))
                    .SetDate("Draritix.Drive.DocumentDate", documentDate);

                result.Add(item);
            }

            // Uploaded and generated files are merged and then sorted by name.
            return result.OrderBy(j => j.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// <para>
        /// The files of an Exports folder: the downloadable exports of the administration.
        /// </para>
        /// </summary>
        /// <param name="owner">The owning global state.</param>
        /// <param name="executionOptions">The execution options to use.</param>
        /// <param name="ftn">The node of the Exports folder.</param>
        /// <returns>The export files.</returns>
        private IEnumerable<FileTreeItem> ListExports(
            GlobalState     owner,
            ExecutionOptions? executionOptions,
            FileTreeNode    ftn)
        {
            // Without a partition there is no administration to list downloads for.
            if (ftn.Partition == null)
            {
                return [];
            }

            List<JsonObject> downloads = FetchExportDownloads(owner, executionOptions, ftn.Partition, provider.GetCacheSettings(owner, executionOptions));

            // The stored id set includes failed downloads and is built before filtering, matching
            // what GetChangedFolders compares.
            ftn.Item.Tag = new ExportFolderState(new HashSet<string>(
                downloads.Select(j => JsonNodeHelpers.GetPropertyText(j, "id")).OfType<string>(),
                StringComparer.Ordinal));

            // Downloads whose "failed" text is "true" in any casing are left out.
            List<JsonObject> successful = downloads
                .Where(j => !string.Equals(JsonNodeHelpers.GetPropertyText(j, "failed"), "true", StringComparison.OrdinalIgnoreCase))
                .ToList();

            // Duplicate filenames among the successful downloads are found case-insensitively, and
            // a missing filename is grouped under the empty string.
            HashSet<string> duplicates = new(
                successful
                    .GroupBy(j => JsonNodeHelpers.GetPropertyText(j, "filename") ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                    .Where(j => j.Count() > 1)
                    .Select(j => j.Key),
                StringComparer.OrdinalIgnoreCase);

            List<FileTreeItem> list = [];

            foreach (JsonObject json in successful)
            {
                string? id = JsonNodeHelpers.GetPropertyText(json, "id");

                if (id == null)
                {
                    continue;
                }

                // A download without a filename is named by its id.
                string filename = JsonNodeHelpers.GetPropertyText(json, "filename") ?? id;

                // Duplicates get their id before the extension. Example: two "export.csv" files
                // with ids 11 and 12 become "export 11.csv" and "export 12.csv".
                string name = duplicates.Contains(filename)
                    ? Path.GetFileNameWithoutExtension(filename) + " " + id + Path.GetExtension(filename)
                    : filename;

                DateTime created = FileTreeSource.ToUtc(JsonNodeHelpers.GetPropertyText(json, "created_at"));
                DateTime modified = FileTreeSource.ToUtc(JsonNodeHelpers.GetPropertyText(json, "updated_at"));

                // ModifiedUtc falls back to the creation time when updated_at yields
                // DateTime.MinValue. The id also serves as the version.
                FileTreeItem export = new(name, false, ExportKind)
                {
                    Id          = id,
                    Tag         = new ExportRef(id),
                    CreatedUtc  = created,
                    ModifiedUtc = modified == DateTime.MinValue ? created : modified,
                    Version     = id
                };

                // The MIME type and the download type are exposed as file properties.
                export.Set("System.MIMEType", JsonNodeHelpers.GetPropertyText(json, "content_type"))
                    .Set("Draritix.Drive.ParentType", JsonNodeHelpers.GetPropertyText(json, "download_type"));

                list.Add(export);
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Moneybird Drive lists {list.Count:N0} export(s) of {downloads.Count:N0} download(s) in administration '{ftn.Partition}'.", "itgenmbd030", LoggingLevel.Info, quantity: list.Count);

            return list.OrderBy(j => j.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// Pages of 100 are requested from page 1 until a page holds fewer than 100 entries; a
        /// response that is not an array counts as an empty page and ends the loop. Example: 250
        /// downloads take pages 1, 2 and 3 (100, 100, 50), while exactly 200 take a third, empty
        /// request.
        /// </summary>
        private List<JsonObject> FetchExportDownloads(
            GlobalState     owner,
            ExecutionOptions? executionOptions,
            string          administration,
            CacheSettings?  cacheSettings)
        {
            (TableDescriptor metaObject, ObjectDefinition objectDefinition) = ResolveTableObject(owner, executionOptions, DownloadsSettingName);

            List<JsonObject> list = [];

            try
            {
                for (int page = 1; ; page++)
                {
                    JsonArray? json = provider.SendJsonRequest(
                        owner,
                        executionOptions,
                        null,
                        "GET",
                        $"/{Uri.EscapeDataString(administration)}{metaObject.Path}.json?per_page={100.ToString(CultureInfo.InvariantCulture)}&page={page.ToString(CultureInfo.InvariantCulture)}",
                        null,
                        false,
                        true,
                        cacheSettings,
                        objectDefinition,
                        null,
                        null,
                        administration,
                        metaObject.TableName + "-list") as JsonArray;

                    json ??= [];

                    List<JsonObject> downloadPage = json.OfType<JsonObject>().ToList();

                    list.AddRange(downloadPage);

                    if (downloadPage.Count < 100)
                    {
                        break;
                    }
                }
            }
            catch (Exception refused) when (MoneybirdProvider.IsFatalError(refused, metaObject))
            {
                // Errors that IsFatalError accepts are logged at Info level, and the pages already
                // collected are returned. All other exceptions propagate to the caller.
                DraritixTrace.WriteLine(owner, executionOptions, $"Moneybird refused the downloads of administration '{administration}'; the folder Exports stays empty: {refused.Message}", "itgenmbd040", LoggingLevel.Info);
            }

            return list;
        }

        /// <summary>
        /// POSTs to "/{administration}{path}/{exportId}/download" with both parts escaped, and
        /// returns the response body as bytes under the provider's normal cache settings.
        /// </summary>
        private byte[] DownloadExport(
            GlobalState     owner,
            ExecutionOptions? executionOptions,
            string          administration,
            ExportRef       export)
        {
            (TableDescriptor metaObject, ObjectDefinition objectDefinition) = ResolveTableObject(owner, executionOptions, DownloadsSettingName);

            return HttpWorker.PostReturningBytes(
                owner,
                executionOptions,
                null,
                provider,
                "READ",
                $"/{Uri.EscapeDataString(administration)}{metaObject.Path}/{Uri.EscapeDataString(export.ExportId)}/download",
                null,
                null,
                null,
                provider.GetCacheSettings(owner, executionOptions),
                objectDefinition,
                null,
                true,
                null,
                out _,
                "*/*",
                null,
                true,
                false,
                administration,
                null,
                metaObject.TableName + "-download",
                true,
                null);
        }
    }
}
