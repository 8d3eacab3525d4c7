using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using App.Discretion;

using Draritix.Data.Providers.FileManagement;

namespace Draritix.Data.Providers.Pipedrive;

/// <summary>
/// Connects to a Pipedrive account, including the files attached to its records.
/// </summary>
public partial class PipedriveProvider : JsonProviderFromHttpWithOAuthBase,
    IFileManagementProvider
{
    /// <summary>
    /// Whether a personal API token is used.
    /// </summary>
    private bool ReadEnabled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) => UsePersonalApiToken;

    /// <summary>
    /// Sets whether a personal API token is used.
    /// </summary>
    private void SetEnabled(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) => UsePersonalApiToken = value;

    /// <summary>
    /// The API domain.
    /// </summary>
    private string? ReadStoredText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) => ApiDomain;

    /// <summary>
    /// Sets the API domain; a blank value clears it, other values are trimmed.
    /// </summary>
    private void SetStoredText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string? value) => ApiDomain = (string.IsNullOrWhiteSpace(value) ? null : value.Trim());

    /// <summary>
    /// A kind of record holding files at Pipedrive: the name of its folder, the column of a file
    /// identifying the record, the column holding the name to list the record under, the dedicated
    /// directory of its files with the column of that directory holding the record, and whether
    /// the record is filtered on by its numeric identifier.
    /// </summary>
    private sealed class RecordFileOwner
    {
        private readonly string ownerName;
        private readonly string idColumn;
        private readonly string nameColumn;
        private readonly string? filesTable;
        private readonly string? filesTableParameter;
        private readonly bool usesParentFilter;

        public RecordFileOwner(string ownerName, string idColumn, string nameColumn, string? filesTable, string? filesTableParameter, bool usesParentFilter)
        {
            this.ownerName = ownerName;
            this.idColumn = idColumn;
            this.nameColumn = nameColumn;
            this.filesTable = filesTable;
            this.filesTableParameter = filesTableParameter;
            this.usesParentFilter = usesParentFilter;
        }

        /// <summary>
        /// Name of the folder of this kind of record.
        /// </summary>
        public string Name => ownerName;

        /// <summary>
        /// Column of a file identifying the record it is attached to.
        /// </summary>
        public string IdColumn => idColumn;

        /// <summary>
        /// Column holding the name to list the record under.
        /// </summary>
        public string NameColumn => nameColumn;

        /// <summary>
        /// Dedicated directory of the files of the record, or <c>null</c> for a kind of record
        /// without one.
        /// </summary>
        public string? FilesTable => filesTable;

        /// <summary>
        /// Column of that directory identifying the record.
        /// </summary>
        public string? FilesTableParameter => filesTableParameter;

        /// <summary>
        /// Whether the record is filtered on by its numeric identifier.
        /// </summary>
        public bool UsesParentFilter => usesParentFilter;
    }

    /// <summary>
    /// Files of Pipedrive: a folder per kind of record, one folder per record below it and the
    /// files attached to that record.
    /// </summary>
    private sealed class FileManagementAdapter
        : FileTreeSource
    {
        /// <summary>
        /// Kind of the folder listing the files of one kind of record.
        /// </summary>
        private const string KindOwner = "OwnerKind";

        /// <summary>
        /// Kind of the folder holding the files of one record.
        /// </summary>
        private const string KindRecord = "Record";

        /// <summary>
        /// Kind of a file.
        /// </summary>
        private const string KindFile = "File";

        /// <summary>
        /// File at Pipedrive.
        /// </summary>
        private const string FilesEndpoint = "Files";

        /// <summary>
        /// File of a product.
        /// </summary>
        private const string ProductFilesEndpoint = "ProductFilesByProductId";

        private readonly PipedriveProvider provider;

        public FileManagementAdapter(PipedriveProvider provider) : base(provider, "Pipedrive")
        {
            this.provider = provider;
        }

        /// <summary>
        /// Whether the source is read-only - adding, renaming and removing a file are possible.
        /// </summary>
        public override bool IsReadOnly => false;

        /// <summary>
        /// What the source allows changing.
        /// </summary>
        public override string ChangeableDescription => "files can be added, renamed and deleted in the folder of a deal, lead, organisation, person, product or project; the folders are fixed.";

        /// <summary>
        /// Interval between checks for changes.
        /// </summary>
        public override TimeSpan ChangeInterval => TimeSpan.FromMinutes(15);

        /// <summary>
        /// The kinds of records at the root, the records of a kind of record, or the files of a
        /// record.
        /// </summary>
        public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode? folder) => folder?.Kind switch
        {
            null => OwnerKinds.Select(o => new FileTreeItem(o.Name, true, KindOwner) { Id = o.IdColumn }),
            KindOwner => ListOwnerFolders(owner, executionOptions, FindOwnerKind(owner, executionOptions, folder!)),
            KindRecord => ListRecordFiles(owner, executionOptions, folder!),
            _ => Array.Empty<FileTreeItem>()
        };

        /// <summary>
        /// Downloads the contents of a file.
        /// </summary>
        public override byte[]? ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file) => provider.DownloadFileBytes(owner, executionOptions, null, ParseRecordId(owner, executionOptions, file).ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// A file may only be attached to an existing record - a file at any other path is
        /// refused.
        /// </summary>
        public override FileTreeItem? WriteFile(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode? parent, string name, FileTreeNode? existing, byte[] content, string path)
        {
            // Only a record folder can receive files. The root, a kind-of-record folder and a file
            // are all refused.
            if (parent?.Kind != KindRecord)
            {
                throw NotChangeable(owner, executionOptions, path);
            }

            // Checked before uploading, so an empty file causes no request.
            if (content.Length == 0)
            {
                throw new ValidationException(owner, executionOptions, "itgenppd062",
                    StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_ppd062_msg_par1", "'{0}' cannot be stored: Pipedrive does not accept an empty file."),
                        path));
            }

            var fileOwner = FindOwnerKind(owner, executionOptions, parent);

            // The record is given by the id column of its kind and the record folder's id, which
            // ListOwnerFolders took from the files.
            var identifier = provider.UploadFileContents(owner, executionOptions, null, name, content, new[] { (fileOwner.IdColumn, parent.Id) });

            // Without an identifier the new file cannot be found again, so this is reported like a
            // file missing after the change.
            if (string.IsNullOrEmpty(identifier))
            {
                throw NotFoundAfterChange(owner, executionOptions, path);
            }

            // A new file replaces the file stored before under the same name.
            if (existing != null && !string.Equals(existing.Id, identifier, StringComparison.Ordinal))
            {
                // The earlier file is removed only after the upload returned an identifier, so a
                // failed upload leaves it in place. It is skipped when the identifiers match,
                // since deleting it then would remove the file just stored.
                Delete(owner, executionOptions, existing);
            }

            // Cached responses are dropped before the listing below, so that listing is read again
            // and can include the uploaded file.
            ForgetCachedResponses(owner, executionOptions);

            return FindChangedFile(owner, executionOptions, parent, identifier, path);
        }

        /// <summary>
        /// Removing a file record.
        /// </summary>
        public override void Delete(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node)
        {
            if (node.Kind != KindFile)
            {
                throw NotChangeable(owner, executionOptions, node.Path);
            }

            // Removal is by the numeric file id, and a non-numeric id throws itgenppd063 before
            // any request is sent.
            Delete(owner, executionOptions, FilesEndpoint, null, new (string, CompareOperator, object)[] { ("id", CompareOperator.Equals, ParseRecordId(owner, executionOptions, node)) });
        }

        /// <summary>
        /// Renaming the listed name of a file in its own folder only.
        /// </summary>
        /// <returns>
        /// <c>null</c> when the file is moved out of its owning record onto another one.
        /// </returns>
        public override FileTreeItem? Move(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node, FileTreeNode? targetParent, string targetName, string targetPath)
        {
            // Only files can be renamed, and only into a record folder.
            if (node.Kind != KindFile ||
                targetParent?.Kind != KindRecord)
            {
                throw NotChangeable(owner, executionOptions, node.Path);
            }

            // A move onto another record returns null without any request. Parents are compared by
            // path, ordinally.
            if (!string.Equals(node.Parent?.Path, targetParent.Path, StringComparison.Ordinal))
            {
                return null;
            }

            // Only the name is sent, so the file stays attached to the same record and keeps its
            // id.
            Update(owner, executionOptions, FilesEndpoint, null,
                new (string, CompareOperator, object)[] { ("id", CompareOperator.Equals, ParseRecordId(owner, executionOptions, node)) },
                new (string, object)[] { ("name", targetName) });

            return FindChangedFile(owner, executionOptions, targetParent, node.Id, targetPath);
        }

        /// <summary>
        /// The folders of a kind of records - one folder per record through which its files are
        /// reached.
        /// </summary>
        private IEnumerable<FileTreeItem> ListOwnerFolders(GlobalState owner, ExecutionOptions executionOptions, RecordFileOwner ownerKind)
        {
            var folders = new Dictionary<string, string>(StringComparer.Ordinal);

            // Each row holds the id column, the name column and active_flag, in that order, at
            // indexes 0 to 2.
            foreach (var values in Fetch(owner, executionOptions, FilesEndpoint, new[] { ownerKind.IdColumn, ownerKind.NameColumn, "active_flag" }, null, null, null, true, null))
            {
                var identifier = ToText(values[0]);

                // An empty identifier: the file is not attached to such a record.
                if (!string.IsNullOrEmpty(identifier) && IsNotFalse(values[2]))
                {
                    // The first non-blank name seen for a record wins, and later rows only fill a
                    // blank one. For example, rows (5, ""), (5, "Acme"), (5, "Beta") give the
                    // folder 5 the name "Acme".
                    folders.TryGetValue(identifier, out var name);

                    if (string.IsNullOrWhiteSpace(name))
                    {
                        folders[identifier] = ToText(values[1])!;
                    }
                }
            }

            // A record without a name is listed under its identifier. Two records may share a
            // name, since folders are told apart by Id, not Name.
            return folders
                .Select(o => new FileTreeItem(string.IsNullOrWhiteSpace(o.Value) ? o.Key : o.Value!, true, KindRecord) { Id = o.Key })
                .OrderBy(t => t.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// The files attached to one record - from the dedicated directory of such files when the
        /// kind of record has one, from the general one otherwise.
        /// </summary>
        private IEnumerable<FileTreeItem> ListRecordFiles(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode recordFolder)
        {
            var fileOwner = FindOwnerKind(owner, executionOptions, recordFolder);
            // Leads are not filtered by a numeric id, so their folder id is passed as text, with a
            // missing id becoming an empty string. Every other kind needs a numeric id and throws
            // itgenppd063 otherwise.
            object parameter = !fileOwner.UsesParentFilter ? recordFolder.Id ?? string.Empty : ParseRecordId(owner, executionOptions, recordFolder);

            // The dedicated directory is used only when both its name and its parameter are set.
            // Leads and projects have neither, so they read the general directory filtered on
            // their id column. Product rows carry only FileColumns, and every other source carries
            // FileAndRecordColumns.
            var values = fileOwner.FilesTable != null && fileOwner.FilesTableParameter != null
                ? Fetch(owner, executionOptions, fileOwner.FilesTable, fileOwner.FilesTable == ProductFilesEndpoint ? FileColumns : FileAndRecordColumns, null, new (string, object)[] { (fileOwner.FilesTableParameter, parameter) }, null, true, null)
                : Fetch(owner, executionOptions, FilesEndpoint, FileAndRecordColumns, null, null, new (string, CompareOperator, object)[] { (fileOwner.IdColumn, CompareOperator.Equals, parameter) }, true, null);

            return values
                .Where(row => IsNotFalse(row[6]))
                .Select(row => CreateFileItem(row, recordFolder, fileOwner))
                .OrderBy(t => t.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// The file attached to the record after a change, fetched again.
        /// </summary>
        private FileTreeItem FindChangedFile(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode recordFolder, string fileId, string path)
        {
            // A file that is not listed after the change is reported as not found instead of
            // returning null.
            return ListRecordFiles(owner, executionOptions, recordFolder).FirstOrDefault(n => string.Equals(n.Id, fileId, StringComparison.Ordinal))
                   ?? throw NotFoundAfterChange(owner, executionOptions, path);
        }

        /// <summary>
        /// File owner of one kind of record.
        /// </summary>
        private RecordFileOwner FindOwnerKind(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // The kind is found from the id column stored as Id on the kind-of-record folder at
            // the root listing.
            var ownerKind = folder.Ancestor(KindOwner)?.Id;
            return OwnerKinds.FirstOrDefault(o => string.Equals(o.IdColumn, ownerKind, StringComparison.Ordinal))
                ?? throw new DraritixSystemException(owner, executionOptions, "itgenppd061", $"The folder '{folder.Path}' does not belong to a kind of record of Pipedrive holding files.");
        }

        /// <summary>
        /// The file of a row as read above, the owning folder of the record completing it.
        /// </summary>
        private static FileTreeItem CreateFileItem(object?[] values, FileTreeNode recordFolder, RecordFileOwner fileOwner)
        {
            // Indexes follow FileColumns: 0 id, 1 name, 2 file_name, 3 file_size, 4 add_time, 5
            // update_time, 7 description, 8 url, 9 inline_flag, 10 remote_location.
            var identifier = ToText(values[0]);
            var named      = ToText(values[1]);
            var title      = ToText(values[2]);
            var created    = ToUtc(values[4]);
            var modified   = ToUtc(values[5]);
            // The name falls back from name to file_name to the id, and finally to an empty
            // string.
            var name       = string.IsNullOrWhiteSpace(named) ? (string.IsNullOrWhiteSpace(title) ? identifier ?? string.Empty : title)! : named!;

            var result = new FileTreeItem(name, false, KindFile)
            {
                Id          = identifier,
                Size        = ToSize(values[3]),
                CreatedUtc  = created,
                ModifiedUtc = modified == DateTime.MinValue ? created : modified,
                // Pipedrive has no versions - the identifier is the only stable mark available.
                Version     = identifier
            };

            // Every id column of OwnerKinds is matched here, so the empty default is never reached
            // for them.
            var parentType = fileOwner.IdColumn switch
            {
                "deal_id"    => "Deal",
                "lead_id"    => "Lead",
                "org_id"     => "Organisation",
                "person_id"  => "Person",
                "product_id" => "Product",
                "project_id" => "Project",
                _ => string.Empty
            };

            // The detail columns are only present when fetched from the general directory.
            var detailed = values.Length > 11;

            // The title is set only when name differs from file_name, because otherwise it would
            // repeat the listed name.
            result.Set("System.Title", string.Equals(named, title, StringComparison.Ordinal) ? null : named)
                .Set("System.Comment", ToText(values[7]))
                .Set("Draritix.Drive.SourceUrl", ToText(values[8]))
                .Set("Draritix.Drive.ParentType", parentType)
                .Set("Draritix.Drive.ParentName", recordFolder.Item.Name)
                .Set("System.Project", fileOwner.IdColumn == "project_id" ? recordFolder.Item.Name : null)
                .Set("Draritix.Drive.RelationName", detailed ? ToText(values[12]) : null)
                .Set("Draritix.Drive.ContactName", detailed ? ToText(values[13]) : null);

            AddExtraProperty(result, "Author ID", detailed ? ToText(values[11]) : null);
            // Only a boolean true is shown. False or missing values add no line.
            AddExtraProperty(result, "Inline", values[9] is bool inline && inline ? "yes" : null);
            AddExtraProperty(result, "External storage", ToText(values[10]));
            AddExtraProperty(result, "E-mail ID", detailed ? ToText(values[14]) : null);

            return result;
        }

        /// <summary>
        /// Adds a line to the extra properties of a file when the value is not blank.
        /// </summary>
        private static void AddExtraProperty(FileTreeItem item, string name, string? value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                item.Properties.TryGetValue("Draritix.Drive.Extra", out var current);
                // Lines are joined by a newline, and the first one has none in front of it.
                item.Properties["Draritix.Drive.Extra"] = (current == null ? string.Empty : current + "\n") + DocumentProperties.ExtraLine(name, value!);
            }
        }

        /// <summary>
        /// Whether a value is not the boolean <c>false</c>; a missing flag counts as active.
        /// </summary>
        private static bool IsNotFalse(object? value) => value is not bool active || active;

        /// <summary>
        /// The numeric identifier of a node - read from its identifier.
        /// </summary>
        private static long ParseRecordId(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node)
        {
            // NumberStyles.Integer accepts leading and trailing white space and a sign. The
            // invariant culture keeps parsing independent of the user's settings.
            if (!long.TryParse(node.Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out var identifier))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenppd063", $"'{node.Path}' has no numeric identifier in Pipedrive.");
            }

            return identifier;
        }

        /// <summary>
        /// Columns returned for a file.
        /// </summary>
        private static readonly string[] FileColumns = [
            "id", "name", "file_name", "file_size", "add_time", "update_time", "active_flag",
            "description", "url", "inline_flag", "remote_location" ];

        /// <summary>
        /// <see cref="FileColumns"/> completed by the details of the general directory.
        /// </summary>
        private static readonly string[] FileAndRecordColumns = FileColumns
            .Concat(new[] { "user_id", "org_name", "person_name", "mail_message_id" })
            .ToArray();

        /// <summary>
        /// The kinds of records holding files, in their display order.
        /// </summary>
        private static readonly RecordFileOwner[] OwnerKinds = [
            new("Deals", "deal_id", "deal_name", "DealFilesByDealId", "deal_id", true),
            new("Leads", "lead_id", "lead_name", null, null, false),
            new("Organisations", "org_id", "org_name", "OrganizationFilesByOrganizationId", "organization_id", true),
            new("Persons", "person_id", "person_name", "PersonFilesByPersonId", "person_id", true),
            new("Products", "product_id", "product_name", ProductFilesEndpoint, "product_id", true),
            new("Projects", "project_id", "project_name", null, null, true) ];
    }

    /// <summary>
    /// Context of a request on one entity: the endpoint, its object definition, the filters of the
    /// query and the parameters, used to fill in the placeholders of its URL and send the request.
    /// </summary>
    private sealed class EntityRequestContext
    {
        private readonly PipedriveProvider provider;
        private readonly GlobalState globalState;
        private readonly ExecutionOptions executionOptions;
        private readonly SqlExecutionStep executionStep;
        private readonly EndpointDefinition endpoint;
        private readonly ObjectDefinition objectSchema;
        private readonly QueryObject queryObject;
        private readonly ParameterList parameters;

        internal EntityRequestContext(PipedriveProvider provider, GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EndpointDefinition endpoint, ObjectDefinition objectSchema, QueryObject keys, ParameterList values)
        {
            this.provider = provider;
            this.globalState = globalState;
            this.executionOptions = executionOptions;
            this.executionStep = sqlExecutionStep;
            this.endpoint = endpoint;
            this.objectSchema = objectSchema;
            this.queryObject = keys;
            this.parameters = values;
        }

        internal PipedriveProvider Provider => provider;

        internal GlobalState Globals => globalState;

        internal ExecutionOptions Options => executionOptions;

        internal SqlExecutionStep Step => executionStep;

        internal EndpointDefinition Endpoint => endpoint;

        internal ObjectDefinition ObjectSchema => objectSchema;

        internal QueryObject Query => queryObject;

        internal ParameterList Parameters => parameters;

        /// <summary>
        /// The value of a column, taken from the filters of the query or else from the parameters.
        /// </summary>
        internal string? GetColumnValue(string columnName)
        {
            // A non-empty filter value takes precedence over a parameter of the same name.
            var value = PipedriveProvider.FindFilterValue(Globals, Options, Query, columnName);

            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Parameter names are matched ignoring case. A missing parameter list is treated as
            // having no parameters.
            if (Parameters is not null && Parameters.Any(p => string.Equals(p.Name, columnName, StringComparison.OrdinalIgnoreCase)))
            {
                var parameterValue = Parameters.GetValueOrDefault(Globals, Options, columnName);

                // A parameter that is present but null yields no value, like an absent one.
                if (parameterValue != null)
                {
                    return PipedriveProvider.FormatFilterValue(Globals, Options, parameterValue);
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// A validation error with a translated message.
        /// </summary>
        internal ValidationException CreateValidationError(string translationKey, params object[] arguments)
        {
            // Every such error carries the code itgenppd017, whichever message key is used.
            return new ValidationException(Globals, Options, "itgenppd017", StringifyFormat.FormatSafe(PipedriveProvider.TranslateKey(Globals, Options, translationKey), arguments));
        }

        /// <summary>
        /// The URL with its placeholders replaced by the escaped column values, prefixed by the
        /// path of the API version of the endpoint.
        /// </summary>
        internal string BuildUrl(string template)
        {
            var path = PlaceholderPattern.Replace(template, ReplaceColumnToken);

            // The version path is added after the replacement, so it is neither escaped nor
            // searched for placeholders.
            return PipedriveProvider.ApiVersionPath(Endpoint.Version) + path;
        }

        /// <summary>
        /// Sends a JSON request without caching.
        /// </summary>
        internal JsonNode SendRequest(string httpMethod, string url, JsonNode body)
        {
            // Caching is disabled for these requests.
            return Provider.ExecuteJsonRequest(Globals, Options, Step, httpMethod, url, body, true, false, Provider.GetDisabledCacheSettings(Globals, Options), ObjectSchema, Query, Parameters, null);
        }

        private string ReplaceColumnToken(Match match)
        {
            var columnName = match.Groups[1].Value;
            var value = GetColumnValue(columnName);

            // For an options endpoint a missing field_code is looked up from the label group of
            // the id column.
            if (string.IsNullOrEmpty(value) && columnName == "field_code" && Endpoint.Explode == "options")
            {
                value = Provider.FindLabelGroup(GetColumnValue("id"));
            }

            if (string.IsNullOrEmpty(value))
            {
                // Any placeholder left without a value stops the request with the column named, so
                // no URL with an empty segment is sent.
                throw CreateValidationError("fenladex_ppd_column_required_par1", columnName);
            }

            // Escaping keeps a value inside its segment. For example "a/b" becomes "a%2Fb" and
            // cannot add a path level.
            return Uri.EscapeDataString(value);
        }
    }
}
