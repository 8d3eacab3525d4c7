/*
 * Exposes the files of Gripp CRM as a browsable folder tree. The root lists one folder per kind of
 * record, a kind folder lists the records holding at least one attachment, and a record folder
 * lists that record's files. When a record folder is listed, the folder path is stored in the
 * shared recordFolderPaths map under each linked file id. GetChangedFolders later uses that map to
 * turn changed files back into folder paths, so file changes are only traced to record folders
 * that were listed before. File content is read separately by numeric file id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.GrippCrm;

/// <summary>
/// A provider to Gripp CRM.
/// </summary>
public partial class GrippCrmProvider
    : JsonProviderFromHttpBase,
    IFileManagementProvider
{
    /// <summary>
    /// Managed file system on top of the files and attachments of Gripp CRM: one folder per kind of record
    /// holding files, one folder per record and the files of that record within.
    /// </summary>
    private sealed partial class GrippCrmFileTree : FileTreeSource
    {
        /// <summary>
        /// Folder structure for the managed file system: one folder per kind of record of Gripp CRM holding files.
        ///   folder name, table, link pseudo-column, attachment table(s)
        /// </summary>
        private static readonly FileOwnerKind[] FileKinds =
            new FileOwnerKind[]
            {
                new FileOwnerKind("Companies", "Companies", "file", new[] { "CompanyFiles" }),
                new FileOwnerKind("Company dossiers", "CompanyDossiers", "file", new[] { "CompanyDossierFiles" }),
                new FileOwnerKind("Contracts", "Contracts", "file", new[] { "ContractFiles" }),
                new FileOwnerKind("Invoices", "Invoices", "file", new[] { "InvoiceFiles" }),
                new FileOwnerKind("Offers", "Offers", "file", new[] { "OfferFiles" }),
                new FileOwnerKind("Products", "Products", "attachment", new[] { "ProductAttachmentsInternal", "ProductAttachmentsExternal" }),
                new FileOwnerKind("Projects", "Projects", "file", new[] { "ProjectFiles" }),
                new FileOwnerKind("Purchase invoices", "PurchaseInvoices", "file", new[] { "PurchaseInvoiceFiles" }),
                new FileOwnerKind("Purchase orders", "PurchaseOrders", "file", new[] { "PurchaseOrderFiles" }),
                new FileOwnerKind("Tasks", "Tasks", "file", new[] { "TaskFiles" }),
                new FileOwnerKind("Timeline entries", "TimelineEntries", "file", new[] { "TimelineEntryFiles" }),
            };

        /// <summary>
        /// Singular name per table of a kind of record holding files.
        /// </summary>
        private static readonly Dictionary<string, string> KindSingularNames =
            new Dictionary<string, string>
            {
                { "Companies", "Company" },
                { "CompanyDossiers", "Company dossier" },
                { "Contracts", "Contract" },
                { "Invoices", "Invoice" },
                { "Offers", "Offer" },
                { "Products", "Product" },
                { "Projects", "Project" },
                { "PurchaseInvoices", "Purchase invoice" },
                { "PurchaseOrders", "Purchase order" },
                { "Tasks", "Task" },
                { "TimelineEntries", "Timeline entry" },
            };

        /// <summary>
        /// Chooses the children of a folder by its Kind, so each listed item must carry the Kind
        /// and Id set here for later calls to resolve it.
        /// </summary>
        public override IEnumerable<FileTreeItem> ListChildren(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // A null folder yields a null Kind and is treated as the root.
            switch (folder?.Kind)
            {
                // Each kind folder carries its table name as Id, which FindKind later matches
                // through the "OwnerKind" ancestor of deeper nodes.
                case null:
                    return
                        FileKinds.Select(kind => new FileTreeItem(kind.Folder, true, "OwnerKind") { Id = kind.Table });

                // An unknown table in the kind folder makes FindKind throw itgengrp060 before
                // anything is fetched.
                case "OwnerKind":
                    return
                        ListKindRecords(owner, executionOptions, FindKind(owner, executionOptions, folder));

                // Besides returning the files, this call fills recordFolderPaths, which change
                // detection relies on.
                case "Record":
                    return
                        ListRecordFiles(owner, executionOptions, folder);

                // File items and any other kind have no children.
                default:
                    return
                        Array.Empty<FileTreeItem>();
            }
        }

        public override byte[] ReadContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode file)
        {
            // Item ids are stored as invariant text, so a file whose Id does not parse as an
            // integer cannot be requested.
            var fileId = ParseId(file.Id);

            if (!fileId.HasValue)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgengrp062",
                    $"The file '{file.Path}' has no numeric identifier in Gripp CRM.");
            }

            // Requests only the data column for the single file id.
            var rows =
                Fetch(
                    owner,
                    executionOptions,
                    FileContentsEndpoint,
                    new[] { "data" },
                    null,
                    new (string, object)[] { ("id", fileId.Value) },
                    null,
                    true,
                    null);

            // Returns null when no row comes back or the first column is not a byte array.
            return
                rows.FirstOrDefault()?[0] as byte[];
        }

        /// <summary>
        /// Returns the paths of folders to list again, plus the latest update moment seen, which
        /// can serve as the next sinceUtc.
        /// </summary>
        public override (IReadOnlyCollection<string>, DateTime)? GetChangedFolders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime sinceUtc,
            IReadOnlyList<FileTreeNode> listedFolders)
        {
            // Both loops can report the same path, and the set keeps one entry per path regardless
            // of case.
            var changedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Starting from sinceUtc keeps the result from going backward: since 10:00 with rows
            // updated at 10:05 and 10:02 yields 10:05, and no rows yields 10:00.
            var latestUtc = sinceUtc;
            // The update filters compare against local time, so the UTC moment is converted once
            // here.
            var sinceLocal = sinceUtc.ToLocalTime();

            //
            // Changed files: the record folders they were listed in.
            //
            foreach (var row in FetchUpdatedSince(owner, executionOptions, FilesEntity, sinceLocal))
            {
                var updatedUtc = ToUtc(row[1]);
                // Every changed row advances the watermark, even when it maps to no folder.
                latestUtc = updatedUtc > latestUtc ? updatedUtc : latestUtc;

                var fileId = ParseId(row[0]);

                // Only file ids seen by an earlier ListRecordFiles have paths; a file id not in
                // the map only moves the watermark here.
                if (fileId.HasValue && recordFolderPaths.TryGetValue(fileId.Value, out var paths))
                {
                    // A file linked to several records marks each of their folders.
                    changedPaths.UnionWith(paths);
                }
            }

            //
            // Changed records: their folder or, when not listed yet, the folder of their kind.
            //
            foreach (var kindFolder in listedFolders.Where(f => f.Kind == "OwnerKind"))
            {
                // Only kinds whose folder was already listed are queried for changed records.
                var kind = FindKind(owner, executionOptions, kindFolder);

                foreach (var row in FetchUpdatedSince(owner, executionOptions, kind.Table, sinceLocal))
                {
                    var updatedUtc = ToUtc(row[1]);
                    latestUtc = updatedUtc > latestUtc ? updatedUtc : latestUtc;

                    // ListKindRecords set record folder ids with the same ToText conversion, so
                    // the ordinal text comparison matches them.
                    var recordId = ToText(row[0]);

                    var recordFolders =
                        listedFolders
                            .Where(f => f.Kind == "Record"
                                        && ReferenceEquals(f.Parent, kindFolder)
                                        && string.Equals(f.Id, recordId, StringComparison.Ordinal))
                            .ToList();

                    // A changed record with no listed folder of its own, such as one that has just
                    // gained its first file, marks its kind folder for relisting.
                    if (recordFolders.Count == 0)
                    {
                        changedPaths.Add(kindFolder.Path);
                    }

                    changedPaths.UnionWith(recordFolders.Select(f => f.Path));
                }
            }

            return
                (changedPaths, latestUtc);
        }

        /// <summary>
        /// Lists the records of a kind that hold at least one file.
        /// </summary>
        private IEnumerable<FileTreeItem> ListKindRecords(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileOwnerKind kind)
        {
            // A record linked from two attachment tables, as with the two product tables, is
            // listed once.
            var recordIds = new HashSet<int>();

            foreach (var attachmentTable in kind.Attachments)
            {
                // Reads the owning record id and the linked file id from each attachment row.
                foreach (var row in Fetch(owner, executionOptions, attachmentTable, new[] { ParentIdColumn, kind.Link + "_id" }, null, null, null, true, null))
                {
                    // Rows without a linked file do not count toward the record holding files.
                    if (row[1] == null)
                    {
                        continue;
                    }

                    var recordId = ParseId(row[0]);

                    if (recordId.HasValue)
                    {
                        recordIds.Add(recordId.Value);
                    }
                }
            }

            var result = new List<FileTreeItem>(recordIds.Count);

            // Only records found in the attachment tables are fetched, in batches of 100 ids.
            foreach (var row in FetchRowsByIds(owner, executionOptions, kind.Table, new[] { "id", "searchname" }, recordIds))
            {
                var id = ToText(row[0]);
                var searchName = ToText(row[1]);

                // Falls back to the id text when searchname is blank, so no folder has an empty
                // name unless the id is missing too.
                var name =
                    !string.IsNullOrWhiteSpace(searchName)
                    ? searchName
                    : id ?? string.Empty;

                result.Add(new FileTreeItem(name, true, "Record") { Id = id });
            }

            // Sorting uses the current culture and ignores case; records with equal names stay as
            // separate items.
            return
                result.OrderBy(item => item.Name, StringComparer.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Lists the files of a record.
        /// </summary>
        private IEnumerable<FileTreeItem> ListRecordFiles(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode recordFolder)
        {
            var kind = FindKind(owner, executionOptions, recordFolder);

            // Record folder ids come from ListKindRecords as text and must parse back to an
            // integer for the attachment filter.
            var recordId = ParseId(recordFolder.Id);

            if (!recordId.HasValue)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgengrp061",
                    $"The record '{recordFolder.Path}' has no numeric identifier in Gripp CRM.");
            }

            // Maps each linked file id to its searchname from the attachment row; if several
            // attachment tables link the same file, the last one read wins.
            var linkedNames = new Dictionary<int, string>();

            foreach (var attachmentTable in kind.Attachments)
            {
                // Restricts each attachment table to the rows owned by this record.
                var filters = new (string, CompareOperator, object)[] { (ParentIdColumn, CompareOperator.Equals, recordId.Value) };

                foreach (var row in Fetch(owner, executionOptions, attachmentTable, new[] { kind.Link + "_id", kind.Link + "_searchname" }, null, null, filters, true, null))
                {
                    var fileId = ParseId(row[0]);

                    if (fileId.HasValue)
                    {
                        linkedNames[fileId.Value] = ToText(row[1]);
                    }
                }
            }

            var result = new List<FileTreeItem>(linkedNames.Count);
            // Tracks file ids already turned into items, so a file returned twice yields one item
            // and the unmatched loop below can find the rest.
            var described = new HashSet<int>();

            foreach (var row in FetchRowsByIds(owner, executionOptions, FilesEntity, new[] { "id", "searchname", "title", "createdon_date", "updatedon_date", "extendedproperties" }, linkedNames.Keys))
            {
                var fileId = ParseId(row[0]);

                if (!fileId.HasValue || !described.Add(fileId.Value))
                {
                    continue;
                }

                var createdUtc = ToUtc(row[3]);
                var updatedUtc = ToUtc(row[4]);
                // A file without an update moment (DateTime.MinValue) takes its creation moment as
                // modified time.
                var modifiedUtc = updatedUtc == DateTime.MinValue ? createdUtc : updatedUtc;

                // Leaves linkedName null when the id has no entry.
                linkedNames.TryGetValue(fileId.Value, out var linkedName);

                var title = ToText(row[2]);

                // Name order: the file's own searchname, then the linked searchname, then the
                // title, then the numeric id.
                var item =
                    new FileTreeItem(ResolveRecordName(fileId.Value, ToText(row[1]) ?? linkedName, title), false, FileItemKind)
                    {
                        // Version follows the modified ticks, so any new update moment yields a
                        // new version string.
                        Id = fileId.Value.ToString(CultureInfo.InvariantCulture),
                        CreatedUtc = createdUtc,
                        ModifiedUtc = modifiedUtc,
                        Version = modifiedUtc.Ticks.ToString(CultureInfo.InvariantCulture)
                    };

                item.Set("System.Title", title);
                // The extended properties are added only when non-blank.
                AppendExtraProperty(item, "Extended properties", ToText(row[5]));
                SetParentProperties(item, kind, recordFolder);

                result.Add(item);
            }

            //
            // Files linked to the record but not returned as file.
            //
            foreach (var linked in linkedNames.Where(l => !described.Contains(l.Key)))
            {
                // Linked files that the file query did not return still appear, with only a name
                // and version "0", since no dates are known for them.
                var item =
                    new FileTreeItem(ResolveRecordName(linked.Key, linked.Value, null), false, FileItemKind)
                    {
                        Id = linked.Key.ToString(CultureInfo.InvariantCulture),
                        Version = "0"
                    };

                SetParentProperties(item, kind, recordFolder);

                result.Add(item);
            }

            // Stores this folder under every linked file id, including those not described, so a
            // later change to any of them marks this folder; paths are only added here, never
            // removed.
            foreach (var fileId in linkedNames.Keys)
            {
                if (!recordFolderPaths.TryGetValue(fileId, out var paths))
                {
                    paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    recordFolderPaths[fileId] = paths;
                }

                paths.Add(recordFolder.Path);
            }

            return
                result.OrderBy(item => item.Name, StringComparer.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Gets identifier and update moment of the rows changed since the moment given in local time.
        /// </summary>
        private List<object[]> FetchUpdatedSince(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string table,
            DateTime sinceLocal)
        {
            // MoreThanOrEqual includes rows updated exactly at the given moment, so a row at the
            // last watermark is reported again on the next call.
            var filters = new (string, CompareOperator, object)[] { ("updatedon_date", CompareOperator.MoreThanOrEqual, sinceLocal) };

            return
                Fetch(owner, executionOptions, table, new[] { "id", "updatedon_date" }, null, null, filters, true, null);
        }

        /// <summary>
        /// Finds the kind of record the folder belongs to.
        /// </summary>
        private FileOwnerKind FindKind(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode node)
        {
            // The table name comes from the Id of the node's "OwnerKind" ancestor; without one,
            // table is null and no kind matches.
            var table = node.Ancestor("OwnerKind")?.Id;

            // The match is ordinal and case-sensitive on the table name.
            var kind = FileKinds.FirstOrDefault(k => string.Equals(k.Table, table, StringComparison.Ordinal));

            if (kind == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgengrp060",
                    $"The folder '{node.Path}' does not belong to a kind of record of Gripp CRM holding files.");
            }

            return
                kind;
        }

        private static void SetParentProperties(
            FileTreeItem item,
            FileOwnerKind kind,
            FileTreeNode recordFolder)
        {
            // Uses the singular name of the table when known, else the kind's folder name, and the
            // record folder's displayed name as parent name.
            item
                .Set("Draritix.Drive.ParentType", KindSingularNames.TryGetValue(kind.Table, out var singularName) ? singularName : kind.Folder)
                .Set("Draritix.Drive.ParentName", recordFolder.Item.Name);
        }

        private static void AppendExtraProperty(
            FileTreeItem item,
            string label,
            string value)
        {
            // Blank values add nothing, not even an empty line.
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            // Each call appends one line after any earlier extra text, separated by a newline.
            item.Properties.TryGetValue("Draritix.Drive.Extra", out var existing);

            item.Properties["Draritix.Drive.Extra"] =
                (existing == null ? string.Empty : existing + "\n")
                + DocumentProperties.ExtraLine(label, value);
        }

        /// <summary>
        /// Name to show: the name, else the title, else the identifier.
        /// </summary>
        private static string ResolveRecordName(
            int id,
            string name,
            string title)
        {
            // Blank or whitespace-only values count as missing, so a name of spaces falls through
            // to the title.
            if (!string.IsNullOrWhiteSpace(name))
            {
                return
                    name;
            }

            if (!string.IsNullOrWhiteSpace(title))
            {
                return
                    title;
            }

            return
                id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a value to text and parses it as an invariant integer; null text or non-numeric
        /// text yields null instead of an exception.
        /// </summary>
        private static int? ParseId(object value)
        {
            return
                int.TryParse(ToText(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id)
                ? id
                : null;
        }

        /// <summary>
        /// Gets the rows with the given identifiers in batches of 100.
        /// </summary>
        private IEnumerable<object[]> FetchRowsByIds(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string table,
            IReadOnlyList<string> columns,
            IEnumerable<int> ids)
        {
            // Materialises the ids once so they can be counted and paged by offset.
            var idList = ids.ToList();

            // Pages through the ids 100 at a time: 250 ids give batches of 100, 100 and 50, and no
            // ids give no fetch at all.
            for (var offset = 0; offset < idList.Count; offset += 100)
            {
                // Ids are boxed to object for the In filter, and the set drops duplicates within a
                // batch.
                var batch = new HashSet<object>(idList.Skip(offset).Take(100).Select(id => (object)id));

                var filters = new (string, CompareOperator, object)[] { ("id", CompareOperator.In, batch) };

                // Rows are yielded lazily, so each batch is fetched only when the caller reaches
                // it.
                foreach (var row in Fetch(owner, executionOptions, table, columns, null, null, filters, true, null))
                {
                    yield return row;
                }
            }
        }
    }

    /// <summary>
    /// The public 200G throughput table.
    /// </summary>
    private static class ThroughputTables
    {
        /// <summary>
        /// Builds a static throughput table from default figures and a tab-separated list of values
        /// per table, keyed by provider and table name.
        /// </summary>
        internal static readonly StaticThroughputTable Table = new(
            new StaticThroughputFigures(null, null, null, 8930),
"""
GrippCrm..Companies				30500
GrippCrm..ContractLines				54900
GrippCrm..Contracts				29400
GrippCrm..CostHeadings				6430
GrippCrm..Employees				12800
GrippCrm..EmploymentContracts				54900
GrippCrm..Hours				10300
GrippCrm..InvoiceLines				9390
GrippCrm..Invoices				17200
GrippCrm..Ledgers				85200
GrippCrm..OfferProjectLines				5660
GrippCrm..Offers				928
GrippCrm..Products				674
GrippCrm..Projects				677
GrippCrm..PurchaseInvoiceLines				12000
GrippCrm..PurchaseInvoices				18800
GrippCrm..PurchaseOrderLines				26900
GrippCrm..PurchaseOrders				19900
GrippCrm..Tasks				19200

""");
    }
}
