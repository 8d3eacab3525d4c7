/*
 * Presents a Visma.net company connection as a browsable file store, alongside its discovery and
 * licence settings. Every file operation is passed to one FileManagementTree, which is created on
 * first use around a VismaFileTreeSource. That source builds four levels: companies (partitions),
 * a fixed list of document kinds, documents, and their attachments. A document kind's attachment
 * rows are fetched once per partition and kind, then kept in RowCache. ListAttachments reads those
 * cached rows, and GetChangedFolders drops them when it finds newer changes. Attachment bytes are
 * fetched one at a time by Guid in ReadContent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Swagger.Http;

namespace Draritix.Data.Providers.VismaNet;

public partial class VismaNetProvider : SwaggerHttpProvider,
                                    IFileManagementProvider
{
    /// <summary>
    ///     Returns the provider identification including the tenant.
    /// </summary>
    private string BuildProviderId()
    {
        // Interpolating a null tenant gives an empty string, so the id then ends in the bare
        // "visma.net/" prefix.
        return $"visma.net/{Tenant}";
    }

    /// <summary>
    /// The tenant (company) of the connection: its data container.
    /// </summary>
    private string? Tenant => DataContainerId;

    /// <summary>
    /// Set by the FileManagement getter on first access and reused afterwards, so the tree and its
    /// source's row cache last as long as this provider instance.
    /// </summary>
    private FileManagementTree? fileManagementTree;

    /// <summary>
    /// Create a new instance.
    /// </summary>
    public VismaNetProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Identifier of the discovery group.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Name of the discovery group defined in the resource file.
    /// </summary>
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <summary>
    /// Sorting order of the group (ascending) within discovery phase.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    /// Icon for a 16x16 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <summary>
    /// Icon for a 32x32 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// Relative sorting order in a group for discovery phase.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 3118;

    /// <summary>
    /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
    /// with the licence message).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    /// <summary>
    /// The file tree of the documents and their attachments, made on the first file operation and kept.
    /// </summary>
    private FileManagementTree FileManagement => fileManagementTree ??= new FileManagementTree(new VismaFileTreeSource(this));

    /// <summary>
    /// Each IFileManagementProvider member below hands its arguments unchanged to the shared tree,
    /// which calls back into VismaFileTreeSource for listings, content and changes.
    /// </summary>
    public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        => FileManagement.ListFolder(owner, executionOptions, folderPath);

    public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
        => FileManagement.ReadFile(owner, executionOptions, filePath, version, offset, length);

    public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
        => FileManagement.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

    public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        => FileManagement.CreateFolder(owner, executionOptions, folderPath);

    public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
        => FileManagement.Delete(owner, executionOptions, path);

    public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
        => FileManagement.Move(owner, executionOptions, sourcePath, targetPath);

    public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
        => FileManagement.GetChanges(owner, executionOptions, cursor);

    /// <summary>
    /// The owner and options are not used here; the answer comes from the tree alone.
    /// </summary>
    public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
        => FileManagement.IsReadOnly;

    /// <summary>
    ///     Exposes the Visma.net documents with attachments as a file tree: company, document kind, document and attachment.
    /// </summary>
    private sealed class VismaFileTreeSource : FileTreeSource
    {
        /// <summary>
        ///     Folder kind for a company.
        /// </summary>
        private const string KindCompany = "Company";

        /// <summary>
        ///     Folder kind for a document kind.
        /// </summary>
        private const string KindDocumentKind = "DocumentKind";

        /// <summary>
        ///     Folder kind for one document.
        /// </summary>
        private const string KindDocument = "Document";

        /// <summary>
        ///     File kind for attachment content.
        /// </summary>
        private const string KindAttachment = "Attachment";

        /// <summary>
        /// API name to retrieve attachment by identifier.
        /// </summary>
        private const string AttachmentByIdQuery = "VismaNet.Attachment.AttachmentById";

        /// <summary>
        ///     Column name of the last modification moment.
        /// </summary>
        private const string LastModifiedColumn = "lastModifiedDateTime";

        /// <summary>
        ///     Parameter name of the comparison for the last modification moment.
        /// </summary>
        private const string LastModifiedCondition = "lastModifiedDateTimeCondition";

        /// <summary>
        /// Positions of the first six columns in an attachment row, matching the select order in
        /// FetchRows and the RowColumns constants below.
        /// </summary>
        private const int IdIndex = 0;
        private const int FileNameIndex = 1;
        private const int RevisionIndex = 2;
        private const int ParentCodeIndex = 3;
        private const int DocumentTypeIndex = 4;
        private const int RelationNameIndex = 5;

        /// <summary>
        ///     Data older than a year is not fetched.
        /// </summary>
        private static readonly TimeSpan LookbackWindow = TimeSpan.FromDays(366);

        /// <summary>
        ///     The document kinds with attachments.
        /// </summary>
        private static readonly DocumentKindDefinition[] DocumentKinds = new[]
                                                         {
                                                             new DocumentKindDefinition("Customer invoices", "VismaNet.CustomerInvoice.CustomerInvoiceAttachments", "VismaNet.CustomerInvoice.CustomerInvoices", "expandAttachments", "referenceNumber", "documentType", "customer_name", "createdDateTime", new[] { "documentDate", "documentDueDate", "status", "amount", "currencyId", null }),
                                                             new DocumentKindDefinition("Customer credit notes", "VismaNet.CustomerCreditNote.CustomerCreditNoteAttachments", "VismaNet.CustomerCreditNote.CustomerCreditNotes", "expandAttachments", "referenceNumber", "documentType", "customer_name", "createdDateTime", new[] { "documentDate", "documentDueDate", "status", "amount", "currencyId", null }),
                                                             new DocumentKindDefinition("Customer debit notes", "VismaNet.CustomerDebitNote.CustomerDebitNoteAttachments", "VismaNet.CustomerDebitNote.CustomerDebitNotes", "expandAttachments", "referenceNumber", "documentType", "customer_name", "createdDateTime", new[] { "documentDate", "documentDueDate", "status", "amount", "currencyId", null }),
                                                             new DocumentKindDefinition("Supplier invoices", "VismaNet.SupplierInvoice.SupplierInvoiceAttachments", "VismaNet.SupplierInvoice.SupplierInvoices", "expandAttachment", "referenceNumber", "documentType", "supplier_name", "createdDateTime", new[] { "date", "dueDate", "status", "amount", "currencyId", "description" }),
                                                             new DocumentKindDefinition("Sales orders", "VismaNet.SalesOrder.SalesOrderAttachments", "VismaNet.SalesOrder.SalesOrders", null, "orderNo", "orderType", "customer_name", null, new[] { "date", "dueDate", "status", "orderTotal", "currency", "description" })
                                                         };

        /// <summary>
        /// Attachment rows per partition and document kind, keyed by BuildRowKey.
        /// ListDocumentGroups always overwrites an entry, ListAttachments fills it only on a miss,
        /// and GetChangedFolders removes it when that kind has changes.
        /// </summary>
        private readonly Dictionary<string, List<object?[]>> RowCache = new Dictionary<string, List<object?[]>>(StringComparer.Ordinal);

        /// <summary>
        /// Passes the provider and the display label "Visma.net Financials" to the base source.
        /// </summary>
        public VismaFileTreeSource(VismaNetProvider provider) : base(provider, "Visma.net Financials")
        {
        }

        public override TimeSpan ChangeInterval => TimeSpan.FromMinutes(5.0);

        /// <summary>
        /// Chooses the child level from the parent's Kind: a null folder is the root, which lists
        /// companies, and an unknown kind has no children.
        /// </summary>
        public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode? folder)
        {
            switch (folder?.Kind)
            {
                case null:
                    // One folder per partition, named by its code and company name, for example "1
                    // Shop". Both Id and Partition hold the code.
                    return GetPartitions(owner, executionOptions).Select(
                        partition => new FileTreeItem(partition.Code + " " + GetCompanyName(partition), true, KindCompany)
                        {
                            Partition = partition.Code,
                            Id = partition.Code,
                        });
                case KindCompany:
                    // Every company gets the same five kind folders. The Id is the definition
                    // label, which FindDocumentKind later uses to map the folder back to its
                    // definition.
                    return DocumentKinds.Select(
                        definition => new FileTreeItem(definition.Label, true, KindDocumentKind)
                        {
                            Id = definition.Label,
                        });
                case KindDocumentKind:
                    return ListDocumentGroups(owner, executionOptions, folder);
                case KindDocument:
                    return ListAttachments(owner, executionOptions, folder);
                default:
                    return Array.Empty<FileTreeItem>();
            }
        }

        public override byte[]? ReadContent(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            FileTreeNode     file)
        {
            // Attachment ids are Guids, so any other id yields no content without a query.
            if (!Guid.TryParse(file.Id, out var attachmentId))
            {
                return null;
            }

            // Selects the DOCUMENT column of the single attachment with this id, inside the file's
            // partition.
            var row = Fetch(owner, executionOptions, AttachmentByIdQuery, new[] { "DOCUMENT" }, file.Partition, new (string Name, object? Value)[] { (@"attachmentId", attachmentId) }, null, false, null).FirstOrDefault();
            // Gives null when no row comes back or when the first column does not hold bytes.
            return row?[0] as byte[];
        }

        public override (IReadOnlyCollection<string> Paths, DateTime AskedUtc)? GetChangedFolders(
            GlobalState            owner,
            ExecutionOptions       executionOptions,
            DateTime               sinceUtc,
            IReadOnlyList<FileTreeNode> listedFolders)
        {
            // Case-insensitive, so a folder reached through several rows is reported only once.
            var changed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The returned high-water mark starts at the caller's moment and only moves forward to
            // the newest modification seen.
            var through = sinceUtc;
            // Changes are never asked for further back than 366 days. For example, a first call
            // with DateTime.MinValue queries from one year ago.
            var minimum = DateTime.UtcNow - LookbackWindow;
            var recentSince = sinceUtc > minimum ? sinceUtc : minimum;

            // Only document-kind folders are queried. Listed document folders are found below by
            // matching each changed row against them.
            foreach (var kindFolder in listedFolders.Where(folder => folder.Kind == KindDocumentKind))
            {
                var source = FindDocumentKind(kindFolder.Id);
                if (source == null)
                {
                    continue;
                }

                // Queries the document entity rather than the attachment entity. The three
                // selected columns arrive as row[0] number, row[1] type and row[2] modification
                // time.
                var rows = Fetch(
                    owner,
                    executionOptions,
                    source.EntityName,
                    new[] { source.NumberColumn, source.TypeColumn, LastModifiedColumn },
                    kindFolder.Partition,
                    new (string Name, object? Value)[]
                    {
                        (LastModifiedColumn, FormatModifiedTimestamp(recentSince)),
                        (LastModifiedCondition, ">="),
                    },
                    null,
                    true,
                    null);
                // No changes leaves this kind's cache and folder untouched.
                if (rows.Count == 0)
                {
                    continue;
                }

                // Forgets the cached attachment rows so that the next ListAttachments under this
                // kind fetches them again.
                RowCache.Remove(BuildRowKey(kindFolder.Partition, source));
                changed.Add(kindFolder.Path);

                foreach (var row in rows)
                {
                    var modifiedUtc = FileTreeSource.ToUtc(row[2]);
                    // Keeps the latest modification so far. For example, rows at 10:00 and 10:05
                    // after a since of 09:00 return 10:05.
                    through = modifiedUtc > through ? modifiedUtc : through;

                    var number = FileTreeSource.ToText(row[0]);
                    var type = FileTreeSource.ToText(row[1]);
                    // Only document folders directly under this kind folder, with the same number
                    // and type as the changed row, are marked.
                    foreach (var documentFolder in listedFolders.Where(folder =>
                                                                           folder.Kind == KindDocument &&
                                                                           string.Equals(folder.Parent?.Path, kindFolder.Path, StringComparison.OrdinalIgnoreCase) &&
                                                                           MatchesDocument(folder, number, type)))
                    {
                        changed.Add(documentFolder.Path);
                    }
                }
            }

            // The caller can pass the returned moment back as the next since value.
            return (changed, through);
        }

        /// <summary>
        ///     Returns the folders for one document kind in one partition.
        /// </summary>
        private IEnumerable<FileTreeItem> ListDocumentGroups(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // The kind folder's Id is the definition label. An unrecognised label lists nothing.
            var source = FindDocumentKind(folder.Id);
            if (source == null)
            {
                return Array.Empty<FileTreeItem>();
            }

            // Always fetches fresh rows and replaces the cache entry, so opening a kind folder
            // refreshes its documents' attachments too.
            var rows = FetchRows(owner, executionOptions, folder.Partition, source);
            RowCache[BuildRowKey(folder.Partition, source)] = rows;

            // Attachment rows are grouped by (type, number), so a document with three attachments
            // becomes one folder. Rows without a number are dropped, and folders are sorted by
            // name regardless of case.
            return rows.GroupBy(row => (FileTreeSource.ToText(row[4]), FileTreeSource.ToText(row[3])))
                       .Where(group => !string.IsNullOrEmpty(group.Key.Item2))
                       .Select(group => CreateDocumentItem(group.Key.Item1, group.Key.Item2, group.First()))
                       .OrderBy(item => item.Name, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        ///     Returns the attachments of one document, reusing the cached rows of its document kind when available.
        /// </summary>
        private IEnumerable<FileTreeItem> ListAttachments(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // The document folder's parent is its kind folder, whose Id selects the definition.
            var document = folder;
            var source = FindDocumentKind(document.Parent?.Id);
            if (source == null)
            {
                return Array.Empty<FileTreeItem>();
            }

            var cacheKey = BuildRowKey(document.Partition, source);
            // A miss happens when the kind folder was not listed first, or when GetChangedFolders
            // removed the entry. The rows are then fetched and cached here.
            if (!RowCache.TryGetValue(cacheKey, out var rows))
            {
                rows = FetchRows(owner, executionOptions, document.Partition, source);
                RowCache[cacheKey] = rows;
            }

            // Keeps the rows whose number (row[3]) and type (row[4]) equal the folder's Id and
            // Tag, as set in CreateDocumentItem.
            return rows.Where(row => MatchesDocument(document, FileTreeSource.ToText(row[3]), FileTreeSource.ToText(row[4]))).Select(row => CreateAttachmentItem(row, source));
        }

        /// <summary>
        ///     Returns the attachment rows of one document kind changed within the lookback window.
        /// </summary>
        private List<object?[]> FetchRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string partition,
            DocumentKindDefinition source)
        {
            // A date-only lower bound of 366 days before the local current date, compared with
            // ">=", so attachments of older documents never appear.
            var condition = new List<(string Name, object? Value)>
            {
                (LastModifiedColumn, (DateTime.Today - LookbackWindow).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                (LastModifiedCondition, ">=")
            };
            // Definitions with a null expand parameter, such as sales orders, send no expand flag.
            if (source.ExpandParameter != null)
            {
                condition.Add((source.ExpandParameter, true));
            }

            // The select order fixes the row indices used elsewhere: id 0, name 1, revision 2,
            // number 3, type 4, party 5 and modified 6. The created column, when there is one, is
            // 7, followed by the property columns.
            var select = new List<string>
            {
                "id",
                "name",
                "revision",
                source.NumberColumn,
                source.TypeColumn,
                source.PartyColumn,
                LastModifiedColumn
            };
            if (source.CreatedColumn != null)
            {
                select.Add(source.CreatedColumn);
            }

            // Null property slots are skipped, which is why GetColumnValue counts only the
            // non-null slots before the one it wants.
            select.AddRange(source.PropertyColumns.OfType<string>());

            return Fetch(owner, executionOptions, source.AttachmentEntity, select, partition, condition, null, true, null);
        }

        /// <summary>
        ///     Creates the folder item for one document.
        /// </summary>
        private static FileTreeItem CreateDocumentItem(string description, string reference, object?[] row)
        {
            // Joins type, number and party name, for example "INV 001234 Shop". Trim removes the
            // trailing space left when the party is null.
            return new FileTreeItem($"{description} {reference} {FileTreeSource.ToText(row[5])}".Trim(),
                                    true,
                                    KindDocument)
                   {
                       Id = reference,
                       Tag = description,
                       CreatedUtc = row.Length > 7 ? FileTreeSource.ToUtc(row[7]) : DateTime.MinValue,
                       ModifiedUtc = FileTreeSource.ToUtc(row[6]),
                   };
        }

        /// <summary>
        ///     Creates the file item for one attachment row.
        /// </summary>
        private static FileTreeItem CreateAttachmentItem(
            object?[]        row,
            DocumentKindDefinition source)
        {
            // The attachment Guid as text. ReadContent later parses it back to fetch the bytes.
            var attachmentId = FileTreeSource.ToText(row[0]);
            var fileName = FileTreeSource.ToText(row[1]) ?? string.Empty;
            // Keeps only the part after the last backslash or slash, so "scans/inv.pdf" shows as
            // "inv.pdf". A name ending in a separator gives an empty result, and the id is then
            // used as the name.
            var displayName = fileName[(fileName.LastIndexOfAny(new[] { '\\', '/' }) + 1)..];
            var item = new FileTreeItem(displayName.Length == 0 ? attachmentId ?? string.Empty : displayName, false, KindAttachment)
            {
                Id = attachmentId,
                CreatedUtc = row.Length > 7 ? FileTreeSource.ToUtc(row[7]) : DateTime.MinValue,
                ModifiedUtc = FileTreeSource.ToUtc(row[6]),
                Version = FileTreeSource.ToText(row[2]),
            };
            // Row[3] is the document number. It is stored both as the parent code and under the
            // kind-specific number property.
            var relatedPartyReference = FileTreeSource.ToText(row[3]);
            // Despite the variable name, row[5] is the party name column (customer or supplier),
            // stored as the relation name.
            var documentNumber = FileTreeSource.ToText(row[5]);
            item.Set("Draritix.Drive.DocumentType", FileTreeSource.ToText(row[4]))
                .Set("Draritix.Drive.ParentCode", relatedPartyReference)
                .Set("Draritix.Drive.RelationName", documentNumber)
                .Set(source.DocumentNumberProperty, relatedPartyReference)
                .SetDate("Draritix.Drive.DocumentDate", ToNullableDateTime(GetColumnValue(row, source, 0)))
                .SetDate("Draritix.Drive.DueDate", ToNullableDateTime(GetColumnValue(row, source, 1)))
                .Set("System.ContentStatus", FileTreeSource.ToText(GetColumnValue(row, source, 2)));
            // The revision, amount, currency and description are appended as extra-property lines,
            // and only those with text are kept.
            SetExtraProperty(item, "Revision", FileTreeSource.ToText(row[2]));
            SetExtraProperty(item, "Amount", FileTreeSource.ToText(GetColumnValue(row, source, 3)));
            SetExtraProperty(item, "Currency", FileTreeSource.ToText(GetColumnValue(row, source, 4)));
            SetExtraProperty(item, "Description", FileTreeSource.ToText(GetColumnValue(row, source, 5)));
            return item;
        }

        /// <summary>
        ///     Returns one optional property column from the fixed retrieval sequence.
        /// </summary>
        private static object? GetColumnValue(
            object?[]        row,
            DocumentKindDefinition source,
            int              property)
        {
            // A null slot means this kind did not select that property, so no column is read.
            if (source.PropertyColumns[property] == null)
            {
                return null;
            }

            // Counts past the seven fixed columns, the optional created column, and the non-null
            // slots before this one. For customer invoices, amount is 7+1+3=11. For sales orders,
            // orderTotal is 7+0+3=10.
            var index = 7 + (source.CreatedColumn != null ? 1 : 0) + source.PropertyColumns.Take(property).Count(column => column != null);
            // A row shorter than expected gives null instead of an index error.
            return index < row.Length ? row[index] : null;
        }

        /// <summary>
        ///     Converts a date, date with offset or text value to a date.
        /// </summary>
        private static DateTime? ToNullableDateTime(object? value)
        {
            switch (value)
            {
                case DateTime date:
                    return date;
                case DateTimeOffset date:
                    // The offset is dropped and the clock time is kept as it was.
                    return date.DateTime;
                // Text is parsed with the invariant culture. RoundtripKind keeps a "Z" or offset
                // suffix reflected in the parsed Kind.
                case string text when DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsed):
                    return parsed;
                default:
                    return null;
            }
        }

        /// <summary>
        ///     Appends an optional property to the extra properties text.
        /// </summary>
        private static void SetExtraProperty(FileTreeItem item, string name, string? value)
        {
            // Null, empty or whitespace-only values add no line.
            if (!string.IsNullOrWhiteSpace(value))
            {
                item.Properties.TryGetValue("Draritix.Drive.Extra", out var existing);
                // Each call appends one line, separated from earlier lines by "\n", so later
                // properties follow earlier ones in call order.
                item.Properties["Draritix.Drive.Extra"] = (existing == null ? string.Empty : existing + "\n") + DocumentProperties.ExtraLine(name, value);
            }
        }

        /// <summary>
        ///     Document ids in the visible hierarchy are references in a Visma.net partition. Their tag is the document type.
        /// </summary>
        private static bool MatchesDocument(FileTreeNode document, string? reference, string? documentKind)
            => string.Equals(document.Id, reference, StringComparison.Ordinal) &&
               string.Equals(document.Item.Tag as string, documentKind, StringComparison.Ordinal);

        /// <summary>
        ///     Maps a visible document kind folder to its endpoint.
        /// </summary>
        private static DocumentKindDefinition? FindDocumentKind(string? folderName)
            => DocumentKinds.FirstOrDefault(definition => string.Equals(definition.Label, folderName, StringComparison.Ordinal));

        /// <summary>
        /// The newline separates partition code from kind label in the combined cache key.
        /// </summary>
        private static string BuildRowKey(string partition, DocumentKindDefinition source) => partition + "\n" + source.Label;

        /// <summary>
        ///     Returns the company name of a partition without a "CWB:" prefix.
        /// </summary>
        private static string? GetCompanyName(Partition partition)
        {
            // Uses the first non-null of company name, description and name. If all are null, the
            // result is null and the partition folder label ends after the code.
            var company = partition.CompanyName ?? partition.Description ?? partition.Name;
            // The prefix check is case-sensitive, so "CWB:Shop" becomes "Shop", while "cwb:Shop"
            // is kept unchanged.
            return company != null && company.StartsWith("CWB:", StringComparison.Ordinal) ? company["CWB:".Length..] : company;
        }

        /// <summary>
        ///     Formats a recent change boundary for a strict greater-than-or-equal change source. The millisecond step avoids fetching the row at the previous maximum continuously.
        /// </summary>
        private static string FormatModifiedTimestamp(DateTime utc)
        {
            // Converts to local time and adds one millisecond. For example, 12:00:00.000 UTC on a
            // UTC+1 machine becomes "13:00:00.001", so a row modified exactly at the previous
            // high-water mark does not match again.
            var local = utc.ToLocalTime().AddMilliseconds(1.0);
            return local.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Describes one kind of document with attachments.
        /// </summary>
        private sealed class DocumentKindDefinition
        {
            /// <summary>
            /// Holds one row of the DocumentKinds table. The property slots are positional:
            /// document date, due date, status, amount, currency and description.
            /// </summary>
            public DocumentKindDefinition(
                string label,
                string attachmentEntity,
                string entityName,
                string? expandParameter,
                string numberColumn,
                string typeColumn,
                string partyColumn,
                string? createdColumn,
                string?[] propertyColumns)
            {
                this.Label = label;
                this.AttachmentEntity = attachmentEntity;
                this.EntityName = entityName;
                this.ExpandParameter = expandParameter;
                this.NumberColumn = numberColumn;
                this.TypeColumn = typeColumn;
                this.PartyColumn = partyColumn;
                this.CreatedColumn = createdColumn;
                this.PropertyColumns = propertyColumns;
            }

            /// <summary>
            /// Folder name and lookup key for FindDocumentKind and BuildRowKey.
            /// </summary>
            public string Label { get; }

            /// <summary>
            /// Query name that lists attachment rows, used by FetchRows.
            /// </summary>
            public string AttachmentEntity { get; }

            /// <summary>
            /// Query name of the documents themselves, used only for change detection.
            /// </summary>
            public string EntityName { get; }

            /// <summary>
            /// Optional boolean parameter added to the attachment query. It is null for sales
            /// orders.
            /// </summary>
            public string? ExpandParameter { get; }

            public string NumberColumn { get; }

            public string TypeColumn { get; }

            public string PartyColumn { get; }

            /// <summary>
            /// When null, the property columns start at index 7 instead of 8.
            /// </summary>
            public string? CreatedColumn { get; }

            /// <summary>
            /// Six positional slots. A null slot is not selected and reads back as null.
            /// </summary>
            public string?[] PropertyColumns { get; }

            /// <summary>
            /// Picked by substring of the attachment query name. Supplier invoices map to the
            /// purchase invoice number, sales orders to the sales order number, and all other kinds
            /// to the sales invoice number.
            /// </summary>
            public string DocumentNumberProperty => AttachmentEntity.Contains("SupplierInvoice", StringComparison.Ordinal)
                                                     ? "Draritix.Drive.PurchaseInvoiceNumber"
                                                     : AttachmentEntity.Contains("SalesOrder", StringComparison.Ordinal)
                                                         ? "Draritix.Drive.SalesOrderNumber"
                                                         : "Draritix.Drive.SalesInvoiceNumber";
        }

        /// <summary>
        ///     Column order of the attachment row queries.
        /// </summary>
        private static class RowColumns
        {
            /// <summary>
            /// Indices into a FetchRows row, in the order the select list is built.
            /// </summary>
            public const int IdColumn = 0;
            public const int NameColumn = 1;
            public const int RevisionColumn = 2;
            public const int ParentCodeColumn = 3;
            public const int DocumentTypeColumn = 4;
            public const int RelationNameColumn = 5;
            public const int ModifiedColumn = 6;
            /// <summary>
            /// Present only when the kind defines a created column. Otherwise this index holds the
            /// first property column.
            /// </summary>
            public const int CreatedDateColumn = 7;
        }
    }
}
