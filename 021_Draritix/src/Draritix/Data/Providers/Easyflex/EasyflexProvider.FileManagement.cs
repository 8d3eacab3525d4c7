/*
 * Exposes Easyflex documents through a file-management interface and adds one Easyflex sample
 * query ahead of the base provider's samples. Every file operation is forwarded to one
 * FileManagementTree, created on first use, whose nodes come from the nested
 * EasyflexFileTreeSource. That source builds three levels on request: document-type folders at the
 * root, flex worker and relation folders under a type, and documents under those. Each level is
 * fetched through data-service queries on the document views and narrowed by the type and owner
 * ids that the parent nodes carry. Content sizes learned while reading documents are kept in the
 * source and reused when documents are listed again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections;
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Soap;


namespace Draritix.Data.Providers.Easyflex;

/// <summary>
/// Data provider for Easyflex.
/// </summary>
public partial class EasyflexProvider : SoapProvider, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    private static readonly DateTime DRIVER_CREATED_ON =
        new(2017, 12, 27);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON =
        new(2017, 12, 27);
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON =
        new(2026, 12, 5);

    /// <summary>
    /// HTTP Workers.
    /// </summary>
    internal class
        HttpWorkerSettings
    :
        HttpWorkerConfig
    {
        /// <summary>
        /// Both thresholds are 1,000 × 90 = 90,000 ms, so a single page retrieval may run 90
        /// seconds before it is traced or logged.
        /// </summary>
        public long MaxDurationHttpRetrievalOnePageMsBeforeTrace => 
            1_000 * 90;
        
        public long MaxDurationHttpRetrievalOnePageMsecBeforeLogging => 
            1_000 * 90;
    }

    /// <summary>
    /// Iterator method: nothing, including the company-details sample, is built until the caller
    /// enumerates the result. The Easyflex sample always comes first, followed by whatever the base
    /// provider yields.
    /// </summary>
    public override IEnumerable<string> GetSampleSqlStatements(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        long? productBasedLimit)
    {
        // Limited to 1,000 rows regardless of productBasedLimit, which is passed only to the base
        // samples below.
        yield return ConstructSampleSqlStatement(
            owner,
            executionOptions,
            sqlExecutionStep: sqlExecutionStep,
            catalogName: MainCatalog,
            schemaName: ProviderCode,
            tableName: CompanyDetailsTable,
            transientMessage: null,
            maxRows: 1_000,
            @"{res:fenladex_efx_sample_query_company_data}",
            documentationUrl:
            "https://docs.vendor.example/2017R2/easyflex-data-model/webhelp/easyflex-connector-dataservice-relatie-bedrijfsgegevens.html",
            $"https://forum.vendor.example/t/what-are-table-functions-and-table-function-parameters/1868"
        );

        // Each base sample is passed on unchanged and in its original order.
        foreach (var sample in base.GetSampleSqlStatements(
            owner,
            executionOptions,
            sqlExecutionStep,
            productBasedLimit))
        {
            yield return sample;
        }
    }

    #region File management settings

    /// <summary>
    /// The null-coalescing assignment creates the tree only on first access, so every file
    /// operation below shares the same tree and the same source instance, including its cached
    /// content sizes and content column name.
    /// </summary>
    private FileManagementTree FileTree =>
        fileTree ??= new FileManagementTree(new EasyflexFileTreeSource(this));

    /// <summary>
    /// This method and the ones down to GetChanges only forward their arguments to the shared tree,
    /// which turns paths into nodes and calls the source's ListChildren, ReadContent and
    /// GetChangedFolders.
    /// </summary>
    public IReadOnlyList<FileManagementEntry> ListFolder(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folderPath)
        => FileTree.ListFolder(owner, executionOptions, folderPath);

    public byte[]? ReadFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string filePath,
        string version,
        long offset,
        int length)
        => FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);

    public FileManagementEntry WriteFile(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string filePath,
        long offset,
        long size,
        byte[] data,
        bool newVersion)
        => FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

    public FileManagementEntry CreateFolder(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string folderPath)
        => FileTree.CreateFolder(owner, executionOptions, folderPath);

    public void Delete(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string path)
        => FileTree.Delete(owner, executionOptions, path);

    public FileManagementEntry Move(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string sourcePath,
        string targetPath)
        => FileTree.Move(owner, executionOptions, sourcePath, targetPath);

    public FileManagementChanges GetChanges(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string cursor)
        => FileTree.GetChanges(owner, executionOptions, cursor);

    /// <summary>
    /// The answer comes from the tree alone; owner and executionOptions do not affect it.
    /// </summary>
    public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions) => FileTree.IsReadOnly;

    /// <summary>
    /// File tree over Easyflex documents: the document types, below each type the flex
    /// workers and relations having documents of that type, and below those the documents.
    /// </summary>
    /// <remarks>
    /// The size of a document is only known after its content has been read.
    /// </remarks>
    private sealed partial class EasyflexFileTreeSource : FileTreeSource
    {
        // Kinds of the nodes in the tree.
        private const string AxisDocumentType = "DocumentType";
        /// <summary>
        /// Kinds are compared in ListChildren to choose the next level, and folder ids of kind
        /// FlexWorker or Relation hold the owner number as invariant text.
        /// </summary>
        private const string AxisFlexWorker = "FlexWorker";
        private const string AxisRelation = "Relation";
        private const string KindDocument = "Document";

        // Easyflex data service tables used.
        private const string ViewDocumentTypes = "DataService.Werkmaatschappij.DocumentTypes";
        /// <summary>
        /// The three document-type sources map to the parameter names below; Folder stores the
        /// matching name in the Tag of each type folder.
        /// </summary>
        private const string ViewOnboardingTypes = "DataService.Werkmaatschappij.DocumentOvkPlb";
        private const string ViewDocuments = "DataService.Combinatie.Documenten";
        private const string ViewDocumentContent = "DataService.Combinatie.Documentinhoud";

        // Names of the document type parameters and columns of the three document type sources.
        private const string TypeCustom = "type_custom";
        /// <summary>
        /// These strings serve both as query parameter names in DocumentRecords and as column names
        /// in GetChangedFolders, and Matches compares folder Tags against them.
        /// </summary>
        private const string TypeTypical = "type_vast";
        private const string TypeOnboarding = "type_ovk";

        // Columns retrieved per document; the indexes used below rely on this order.
        private static readonly string[] DocumentBaseColumns =
        {
            "documentnummer", "flexwerkernummer", "relatienummer", "datum", "onderwerp",
            "bestandsnaam", "gewijzigd", "verwijderd", "informatie", "mimetype",
            "geldig_tot", "dh_status", "hidden", "belangrijk", "herkomst", "reden",
            "contractnummer", "plaatsingnummer"
        };

        // Fixed document types.
        private static readonly (int Code, string Name)[] OnboardingDocumentNames =
        {
            (13020, "Identiteitsbewijs"),
            (13021, "Loonbelastingverklaring"),
            (13022, "VAR-verklaring"),
            (13023, "Rijbewijs"),
            (13024, "Tewerkstellingsvergunning"),
            (13025, "Verblijfsvergunning"),
            (13026, "Studentenregeling aanvang"),
            (13027, "Studentenregeling einde"),
            (13028, "Diploma"),
            (13029, "A1-verklaring")
        };

        /// <summary>
        /// Used only to read the connection's table metadata when looking up the content column.
        /// </summary>
        private readonly EasyflexProvider _provider;

        /// <summary>
        /// Name of the content column in the document content view, found once by ContentColumn and
        /// reused afterwards.
        /// </summary>
        private string? _contentColumn;
        /// <summary>
        /// Byte length of each document read so far, keyed by the document id; CreateDocument uses
        /// it as the listed size and falls back to 0 for documents not yet read.
        /// </summary>
        private readonly Dictionary<string, long> _contentSizes = new(StringComparer.Ordinal);

        public EasyflexFileTreeSource(EasyflexProvider provider) : base(provider, ProviderCode)
        {
            _provider = provider;
        }

        /// <summary>
        /// Change detection is polled every 15 minutes, each time asking GetChangedFolders with the
        /// previous watermark.
        /// </summary>
        public override TimeSpan ChangeInterval => TimeSpan.FromMinutes(15);

        public override IEnumerable<FileTreeItem> ListChildren(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // A null folder means the root. A non-null folder whose Kind is null also lands on the
            // root listing.
            switch (folder?.Kind)
            {
                case null:
                    return ListDocumentTypes(owner, executionOptions);

                case AxisDocumentType:
                    return ListParty(owner, executionOptions, folder!);

                case AxisFlexWorker:
                case AxisRelation:
                    return ListDocuments(owner, executionOptions, folder!);

                // Document nodes and unknown kinds have no children.
                default:
                    return Array.Empty<FileTreeItem>();
            }
        }

        public override byte[]? ReadContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode file)
        {
            // Document ids that do not parse, or that parse to zero, cannot be looked up, so the
            // read yields null.
            if (ParseNumericId(file.Id) is not { } number)
            {
                return null;
            }

            // Only the first row is used, and it holds the single content column, so index 0 below
            // is that content.
            var contentTab = (object[]?)Fetch(
                    owner,
                    executionOptions,
                    ViewDocumentContent,
                    new[] { ContentColumn(owner, executionOptions) },
                    null,
                    new (string, object)[] { ("documentnummer", number) },
                    null,
                    true,
                    null)
                .FirstOrDefault();

            // A missing row gives null content; the file path appears only in the error message
            // for invalid base64.
            var content = Decode(
                    owner,
                    executionOptions,
                    (contentTab != null
                        ? contentTab[0]
                        : null),
                    file.Path);

            // Recording the length here makes later listings of the same document report the real
            // size in place of 0.
            if (content != null && file.Id != null)
            {
                _contentSizes[file.Id] = content.Length;
            }

            return content;
        }

        /// <summary>
        /// Folders whose contents may have changed since <paramref name="sinceUtc"/>, plus
        /// the new watermark.
        /// </summary>
        public override (IReadOnlyCollection<string> Paths, DateTime AskedUtc)? GetChangedFolders(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime sinceUtc,
            IReadOnlyList<FileTreeNode> listedFolders)
        {
            // Paths are collected case-insensitively, so a folder reached through several rows is
            // reported once.
            var folders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The watermark only moves forward. With no newer rows it stays at sinceUtc, so the
            // next poll asks from the same point.
            var watermark = sinceUtc;

            // Only folders that have been listed before can be reported.
            if (listedFolders.Count == 0)
            {
                return (folders, watermark);
            }

            // The service filter is given local time, while the rows are compared in UTC below.
            // Column order here fixes the indexes used in the loop: 0 change time, 1 to 3 the
            // three type ids, 4 flex worker, 5 relation.
            var rows = Fetch(
                owner,
                executionOptions,
                ViewDocuments,
                new[]
                {
                    "gewijzigd", TypeCustom, TypeTypical, TypeOnboarding,
                    "flexwerkernummer", "relatienummer"
                },
                null,
                new (string, object)[] { ("datumtijdgewijzigd", sinceUtc.ToLocalTime()) },
                null,
                true,
                null);

            foreach (var row in rows)
            {
                var changed = ToUtc(row[0]);

                // Rows not strictly newer than sinceUtc are skipped, so a row changed exactly at
                // the watermark is not reported twice.
                if (changed <= sinceUtc)
                {
                    continue;
                }

                // Example: with sinceUtc at 10:00 and rows changed at 10:05 and 10:03, the
                // watermark ends at 10:05.
                watermark = changed > watermark
                    ? changed
                    : watermark;

                // A document belongs to its flex worker when it has one, else to its relation.
                var flexWorker = ToNumber(row[4]);
                // Relation is set only without a flex worker, mirroring ListParty, so each changed
                // document marks just the one owner folder it is listed under.
                var relation = flexWorker == null
                    ? ToNumber(row[5])
                    : null;

                // Matches only succeeds for listed type folders whose Tag and Id fit the row's id
                // for that type source. Owner folders carry no Tag and never match here.
                foreach (var type in listedFolders.Where(y => Matches(y, ToNumber(row[1]), ToNumber(row[2]), ToNumber(row[3]))))
                {
                    folders.Add(type.Path);

                    // For example, a row with type_custom 7 and flex worker 42 adds the custom
                    // type folder with Id "7" and, if it has been listed, its child FlexWorker
                    // folder with Id "42".
                    foreach (var party in listedFolders
                        .Where(y => y.Parent == type &&
                                    ((y.Kind == AxisFlexWorker && y.Id == flexWorker) ||
                                     (y.Kind == AxisRelation && y.Id == relation))))
                    {
                        folders.Add(party.Path);
                    }
                }
            }

            return (folders, watermark);
        }

        /// <summary>
        /// Each of the three sources is mapped to a type folder tagged with its parameter name.
        /// ToList runs both queries at once, so the root listing never re-queries lazily.
        /// </summary>
        private IEnumerable<FileTreeItem> ListDocumentTypes(GlobalState owner, ExecutionOptions executionOptions)
        {
            // 1) Document types defined in Easyflex.
            IEnumerable<FileTreeItem> library = Fetch(
                owner,
                executionOptions,
                ViewDocumentTypes,
                new[] { "nummer", "naam" },
                null,
                null,
                null,
                true,
                null)
                .Select(values => Folder(ToText(values[1]), ToNumber(values[0]), TypeCustom));

            // 2) Fixed document types.
            IEnumerable<FileTreeItem> onboarding = OnboardingDocumentNames
                .Select(t => Folder(
                    t.Name,
                    t.Code.ToString(CultureInfo.InvariantCulture),
                    TypeTypical));

            // 3) Onboarding document types.
            IEnumerable<FileTreeItem> onboarding2 = Fetch(
                owner,
                executionOptions,
                ViewOnboardingTypes,
                new[] { "code", "naam" },
                null,
                null,
                null,
                true,
                null)
                .Select(values => Folder(ToText(values[1]), ToNumber(values[0]), TypeOnboarding));

            // Folders without an id can not be addressed.
            return library
                .Concat(onboarding)
                .Concat(onboarding2)
                .Where(folder => folder.Id != null)
                .ToList();
        }

        /// <summary>
        /// Reads every non-deleted document of the type to collect its owners; SortedSet removes
        /// duplicates and orders the numbers, so folders appear in ascending order.
        /// </summary>
        private IEnumerable<FileTreeItem> ListParty(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // A document belongs to its flex worker when it has one, else to its relation.
            var flexWorkers = new SortedSet<long>();
            var relations = new SortedSet<long>();

            foreach (var values in DocumentRecords(owner, executionOptions, folder, null))
            {
                var flexWorker = ParseNumericId(values[1]);
                var relation = ParseNumericId(values[2]);

                if (flexWorker != null)
                {
                    flexWorkers.Add(flexWorker.Value);
                }
                else if (relation != null)
                {
                    relations.Add(relation.Value);
                }
            }

            // The folder Id is the bare number in invariant text, which ParseNumericId in
            // ListDocuments and the Id comparison in GetChangedFolders both rely on.
            IEnumerable<FileTreeItem> flexFolders = flexWorkers.Select(y => new FileTreeItem(
                "Flexwerker " + y.ToString(CultureInfo.InvariantCulture),
                true,
                AxisFlexWorker) { Id = y.ToString(CultureInfo.InvariantCulture) });
            IEnumerable<FileTreeItem> partyFolders = relations.Select(r => new FileTreeItem(
                "Relatie " + r.ToString(CultureInfo.InvariantCulture),
                true,
                AxisRelation) { Id = r.ToString(CultureInfo.InvariantCulture) });

            // Flex worker folders are listed before relation folders.
            return flexFolders.Concat(partyFolders).ToList();
        }

        /// <summary>
        /// Expects an owner folder whose parent is a document-type folder, because the type filter
        /// comes from that parent.
        /// </summary>
        private IEnumerable<FileTreeItem> ListDocuments(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode ownerFolder)
        {
            // A missing parent or an owner id that is not a non-zero number yields an empty
            // listing, not an error.
            var typeNode = ownerFolder.Parent;
            var ownerNumber = ParseNumericId(ownerFolder.Id);

            if (typeNode == null || ownerNumber == null)
            {
                return Array.Empty<FileTreeItem>();
            }

            // Any kind other than FlexWorker is treated as a relation here.
            var isFlexWorker = ownerFolder.Kind == AxisFlexWorker;
            var ownerParameter = isFlexWorker
                ? ("flexwerkernummer", ownerNumber.Value)
                : ("relatienummer", ownerNumber.Value);

            // Documents of a flex worker are not shown under the relation.
            return DocumentRecords(owner, executionOptions, typeNode, (ownerParameter.Item1, ownerParameter.Item2))
                .Where(y => isFlexWorker || ParseNumericId(y[1]) == null)
                .Select(values => CreateDocument(values, ownerFolder))
                .ToList();
        }

        /// <summary>
        /// Queries the document view for one type, optionally narrowed to one owner, returning rows
        /// in DocumentBaseColumns order.
        /// </summary>
        private IEnumerable<object[]> DocumentRecords(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode typeFolder,
            (string, object)? ownerParameter)
        {
            // A type folder without a string Tag is queried as a custom document type.
            var typeParameter = (typeFolder.Item.Tag as string) ?? TypeCustom;
            // A folder id that is not numeric becomes 0 through GetValueOrDefault and is sent as
            // type number 0.
            var typeNumber = (int)ParseNumericId(typeFolder.Id).GetValueOrDefault();

            // The type parameter always comes first; the owner parameter is appended only when
            // given.
            var parameters = new List<(string, object)> { (typeParameter, typeNumber) };

            if (ownerParameter != null)
            {
                parameters.Add(ownerParameter.Value);
            }

            // Deleted documents are left out.
            return Fetch(
                    owner,
                    executionOptions,
                    ViewDocuments,
                    DocumentBaseColumns,
                    null,
                    parameters,
                    null,
                    true,
                    null)
                .Where(y => ParseNumericId(y[7]).GetValueOrDefault() == 0L);
        }

        /// <summary>
        /// Values follow DocumentBaseColumns. The id at index 0 becomes the node id, the name comes
        /// from the bestandsnaam column at index 5, and the gewijzigd column at index 6 sets the
        /// modification time and version.
        /// </summary>
        private FileTreeItem CreateDocument(object?[] values, FileTreeNode ownerFolder)
        {
            var id = ToNumber(values[0]);
            var subject = ToText(values[5]);
            // The name falls back to the onderwerp column at index 4, then to the document id, and
            // finally to an empty string.
            var fileName = !string.IsNullOrWhiteSpace(subject)
                ? subject
                : ToText(values[4]) ?? id ?? string.Empty;
            var modified = ToUtc(values[6]);

            // Size is 0 until ReadContent has stored a length for this id.
            var document = new FileTreeItem(fileName, false, KindDocument) { Id = id, Size = id != null && _contentSizes.TryGetValue(id, out var size) ? size : 0 };
            document.CreatedUtc = ToUtc(values[3]);
            document.ModifiedUtc = modified;
            // The version is the tick count of the modification time, so it changes whenever the
            // gewijzigd value changes.
            document.Version = modified.Ticks.ToString(CultureInfo.InvariantCulture);

            // Type names come from the grandparent type folder. A missing parent leaves the
            // DocumentType and Category properties null.
            var typeName = ownerFolder.Parent?.Item.Name;
            var isFlexWorker = ownerFolder.Kind == AxisFlexWorker;

            document
                .Set("System.Title", ToText(values[4]))
                .Set("System.Comment", ToText(values[8]))
                .Set("System.MIMEType", ToText(values[9]))
                .Set("Draritix.Drive.DocumentType", typeName)
                .Set("System.Category", typeName)
                .Set("Draritix.Drive.Code", id)
                .SetDate("Draritix.Drive.DocumentDate", ConvertToUtcFootprintDate(values[3]))
                .SetDate("Draritix.Drive.ExpiryDate", ConvertToUtcFootprintDate(values[10]))
                .Set("Draritix.Drive.ParentType", isFlexWorker ? "Flex worker" : "Relation")
                .Set("Draritix.Drive.ParentCode", ownerFolder.Id);

            // Only relation-owned documents carry a RelationCode. Flex worker documents get the
            // flex worker number as an extra line below.
            if (!isFlexWorker)
            {
                document.Set("Draritix.Drive.RelationCode", ownerFolder.Id);
            }

            // Under a flex worker folder the folder id is used; under a relation the row's flex
            // worker column is used, which ListDocuments has already narrowed to rows without one.
            AddExtra(document, "Flex worker number", isFlexWorker ? ownerFolder.Id : ToNumber(values[1]));
            AddExtra(document, "Status ID", ToNumber(values[11]));
            AddExtra(document, "Origin", ToNumber(values[14]));
            // Only a boolean true counts; any other value, including the string "true", adds no
            // line.
            AddExtra(document, "Important", values[13] is true ? "yes" : null);
            AddExtra(document, "Reason", ToText(values[15]));
            AddExtra(document, "Contract number", ToNumber(values[16]));
            AddExtra(document, "Placement number", ToNumber(values[17]));
            AddExtra(document, "Hidden", values[12] is true ? "yes" : null);

            return document;
        }

        /// <summary>
        /// Empty and whitespace-only values add nothing, so optional fields leave no blank lines
        /// behind.
        /// </summary>
        private static void AddExtra(FileTreeItem document, string name, string? value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            // Lines gather under one property, separated by "\n": the first call stores its line
            // alone, and later calls append to it.
            document.Properties.TryGetValue("Draritix.Drive.Extra", out var extra);
            document.Properties["Draritix.Drive.Extra"] =
                (extra == null ? string.Empty : extra + "\n") + DocumentProperties.ExtraLine(name, value);
        }

        /// <summary>
        /// ToUtc giving DateTime.MinValue is taken to mean no date, and null is returned. Other
        /// values are turned back to local time and cut to the date, dropping the time of day.
        /// </summary>
        private static DateTime? ConvertToUtcFootprintDate(object? value)
        {
            var utc = ToUtc(value);
            return utc == DateTime.MinValue
                ? null
                : utc.ToLocalTime().Date;
        }

        /// <summary>
        /// Looks up the content column once per source instance and caches its name in
        /// _contentColumn. A failed lookup throws and is tried again on the next call.
        /// </summary>
        private string ContentColumn(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (_contentColumn == null)
            {
                // The view must exist in the connection's metadata; otherwise the read fails with
                // itgenefx042.
                var definition = (ObjectDefinition?)_provider.GetDataContainerMetadata(owner, executionOptions, null)
                    .GetObjectDefinitionByName(owner, executionOptions, null, ViewDocumentContent);

                if (definition == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenefx042",
                        $"The table '{ViewDocumentContent}' is not known to this connection to Easyflex.");
                }

                // The content column is recognised by its type, else by its name.
                var columns = definition.GetFields(owner, executionOptions, null).ToList();
                // The first byte[] column wins; only if none exists is a column whose name
                // contains "inhoud", in any case, chosen, else itgenefx043 is thrown.
                var column = columns.FirstOrDefault(y => y.DotnetDataType == "byte[]")
                    ?? columns.FirstOrDefault(y => y.Name.Contains("inhoud", StringComparison.OrdinalIgnoreCase))
                    ?? throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenefx043",
                        $"The table '{ViewDocumentContent}' of Easyflex has no column holding the content of a document.");

                _contentColumn = column.Name;
            }

            return _contentColumn;
        }

        /// <summary>
        /// The display name falls back to the id when the name is empty or whitespace.
        /// ListDocumentTypes drops folders whose id is null.
        /// </summary>
        private static FileTreeItem Folder(string? name, string? id, string easyflexType)
        {
            return new FileTreeItem(
                    !string.IsNullOrWhiteSpace(name)
                        ? name ?? string.Empty
                        : id ?? string.Empty,
                    true,
                    AxisDocumentType)
                { Id = id, Tag = easyflexType };
        }

        /// <summary>
        /// Compares the row's id for the folder's own type source with the folder Id as ordinal
        /// text, so both sides must be the invariant digits produced by ToNumber.
        /// </summary>
        private static bool Matches(
            FileTreeNode type,
            string? custom,
            string? typical,
            string? onboarding)
        {
            // A Tag that is not one of the three type names yields null, and the folder does not
            // match.
            var expected = type.Item.Tag is string easyflexType
                ? easyflexType switch
                {
                    TypeCustom => custom,
                    TypeTypical => typical,
                    TypeOnboarding => onboarding,
                    _ => null
                }
                : null;

            return expected != null && string.Equals(expected, type.Id, StringComparison.Ordinal);
        }

        /// <summary>
        /// The numeric value; null means not numeric or zero.
        /// </summary>
        private static long? ParseNumericId(object? value)
        {
            // A string that does not parse gives 0. Other IConvertible values are converted
            // directly, so a boolean true gives 1, and a value outside the long range makes
            // ToInt64 throw.
            long number = value switch
            {
                null => 0,
                string s => long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsed) ? parsed : 0,
                IConvertible convertible => convertible.ToInt64(CultureInfo.InvariantCulture),
                _ => 0
            };

            // Zero is folded into null, so an id of 0 is treated the same as a missing id
            // throughout the source.
            return number == 0
                ? null
                : number;
        }

        /// <summary>
        /// The key as used in the path; null means not known.
        /// </summary>
        private static string? ToNumber(object? value)
        {
            // Example: the string "0042" parses to 42 and returns "42"; a value of 0 or "abc"
            // returns null.
            var number = ParseNumericId(value);

            return number == null
                ? null
                : number.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The fileName argument is used only in the message of the validation error.
        /// </summary>
        private static byte[]? Decode(GlobalState owner, ExecutionOptions executionOptions, object? value, string fileName)
        {
            switch (value)
            {
                case null:
                    return null;

                case byte[] bytes:
                    return bytes;

                // Text content is read as base64; invalid input raises a ValidationException with
                // code itgenefx044 instead of the raw FormatException.
                case string text:
                    try
                    {
                        return Convert.FromBase64String(text);
                    }
                    catch (FormatException exception)
                    {
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenefx044",
                            TranslationsUtility.GetTranslationOfKeyWithDefault(
                                    owner,
                                    executionOptions,
                                    "fenladex_efx044_msg_par2",
                                    "The content of '{0}' as returned by Easyflex is not valid base64 ({1}).")
                                .FormatSafe(fileName, exception.Message));
                    }

                // Any other value type is treated as having no content.
                default:
                    return null;
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns the provider's cachedFlag field as it stands; none of the arguments affect the
    /// result.
    /// </summary>
    private bool GetCachedFlag(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? _sqlExecutionStep)
    {
        return cachedFlag;
    }

    /// <summary>
    /// Overwrites the provider's cachedFlag field; the other arguments are not used.
    /// </summary>
    private void SetCachedFlag(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? _sqlExecutionStep, bool cached)
    {
        cachedFlag = cached;
    }
}
