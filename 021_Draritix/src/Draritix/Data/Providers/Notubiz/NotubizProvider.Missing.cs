using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

using Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Notubiz;

/// <summary>
/// The members of the provider that its callers use and no file declares, written from those callers.
/// </summary>
public partial class NotubizProvider
{
    /// <summary>
    /// One read of a table of the provider: the state of the call, the table's kind (its tag), its definition, the query,
    /// the parameters and the partition (the organisation) the read is for. FetchDataOnePartition and the aggregates
    /// create it; the readers take what they need from it.
    /// </summary>
    internal sealed class ParameterReader(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ColumnKind2 kind, ObjectDefinition definition, QueryObject query, ParameterList parameters, string partitionCode)
    {
        internal GlobalState State { get; } = owner;

        internal ExecutionOptions Options { get; } = executionOptions;

        internal SqlExecutionStep ExecutionStep { get; } = sqlExecutionStep;

        /// <summary>The kind of the table read.</summary>
        internal ColumnKind2 Context { get; } = kind;

        internal ObjectDefinition Definition { get; } = definition;

        internal QueryObject Query { get; } = query;

        internal ParameterList Parameters { get; } = parameters;

        /// <summary>The partition read: the id of the organisation as text.</summary>
        internal string ContextName { get; } = partitionCode;

        /// <summary>
        /// The value of a parameter of the table function as a number; null when the call does not give it.
        /// </summary>
        internal long? ReadNullableLong(string name)
        {
            object value = Parameters?.GetValueOrDefault(State, Options, name);

            return value is null || value is string { Length: 0 } ? null : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value of a parameter of the table function as a number; a call without it is refused.
        /// </summary>
        internal long ReadRequiredLong(string name)
            => ReadNullableLong(name)
               ?? throw new ValidationException(State, Options, "itgennbz027",
                   Translate(State, Options, "fenladex_nbz_parameter_required_par1", "The table function needs a value for its parameter {0}.").FormatSafe(name));
    }

    /// <summary>
    /// The filters of a query that Notubiz applies itself (BuildFilters): the window of dates, the gremia, the registers
    /// and the archive state.
    /// </summary>
    private sealed class EventFilters
    {
        internal DateTime? DateFrom { get; set; }

        internal DateTime? DateTo { get; set; }

        internal List<long> GremiumIds { get; set; }

        internal List<long> ModuleIds { get; set; }

        /// <summary>
        /// The ids the rows are narrowed to (GetFilteredIds); BuildFilters gives them as the ids of the registers.
        /// </summary>
        internal List<long> Ids => ModuleIds;

        internal string ArchiveState { get; set; }
    }

    /// <summary>
    /// The rows of a table tagged with its kind (FetchDataOnePartition): the rows GetRows makes for the read, turned into
    /// the table's rows by ReadRows a page (PageSize rows) at a time.
    /// </summary>
    private IEnumerable<NamedArray> GetNamedArrays(ParameterReader context, List<JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
        var page = new JsonArray();

        foreach (JsonObject row in GetRows(context))
        {
            // A row taken from an answer still belongs to it; the page takes a copy.
            page.Add(row.Parent is null ? row : row.DeepClone());

            if (page.Count >= PageSize)
            {
                foreach (NamedArray namedArray in ReadRows(context, page, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
                {
                    yield return namedArray;
                }

                page = new JsonArray();
            }
        }

        foreach (NamedArray namedArray in ReadRows(context, page, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
        {
            yield return namedArray;
        }
    }

    /// <summary>
    /// The reader of OrganisationDetails, OrganisationDomains, OrganisationFeatures and GremiumTypes (GetRows). No file
    /// gives how the answer of /organisations/{id} maps to their rows: declared absent, a read of them is refused.
    /// </summary>
    private IEnumerable<JsonObject> FlattenJsonProperties(ParameterReader reader)
        => throw new ValidationException(reader.State, reader.Options, "itgennbz028",
            Translate(reader.State, reader.Options, "fenladex_nbz_table_not_read_par1", "The driver does not read the table {0}.").FormatSafe(reader.Definition?.GetFullQualifiedName(reader.State, reader.Options, reader.ExecutionStep)));

    /// <summary>
    /// A text of a person as Notubiz gives it, without the spaces around it; null when nothing remains (as
    /// NotubizJson.GetTrimmed reads a property).
    /// </summary>
    private static string NormalizeText(string text)
    {
        string trimmed = text?.Trim();

        return string.IsNullOrEmpty(trimmed) ? null : trimmed;
    }

    /// <summary>
    /// The state of a registration that DefineDocumentTables passes to argument.
    /// </summary>
    private struct CallContext
    {
        public GlobalState owner;
        public ExecutionOptions executionOptions;
    }

    /// <summary>
    /// The parameter of the document tables of DefineDocumentTables: the id of the document, as DocumentFileById
    /// declares it.
    /// </summary>
    private static TableFunctionParameterList argument(ref CallContext context)
        => CreateIdParameters(context.owner, context.executionOptions, "document_id", "The id of the document.");

    /// <summary>
    /// The state of the registration that DefineKeys passes to FindObjectDefinition.
    /// </summary>
    private struct ContainerRegistration
    {
        public DataContainerMetadata dataContainerMetadata;
        public GlobalState owner;
        public ExecutionOptions executionOptions;
        public SqlExecutionStep sqlExecutionStep;
    }

    /// <summary>
    /// The registered table of the schema and name; null when none is (DefineKeys skips it).
    /// </summary>
    private static ObjectDefinition FindObjectDefinition(string schemaName, string tableName, ref ContainerRegistration registration)
    {
        foreach (ObjectDefinition definition in registration.dataContainerMetadata.Values)
        {
            if (string.Equals(definition.SchemaName, schemaName, StringComparison.Ordinal) && string.Equals(definition.TableName, tableName, StringComparison.Ordinal))
            {
                return definition;
            }
        }

        return null;
    }

    /// <summary>
    /// The HTTP settings of the provider (workerConfig). No file gives settings of its own: the worker's defaults.
    /// </summary>
    private sealed class NotubizHttpWorkerConfig : HttpWorkerConfig
    {
    }

    // The getters and setters of the settings events-from-date and events-to-date, in the form yyyy-MM-dd that
    // ParseDateSetting reads.

    private string GetEventsFromDateText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => EventsFromDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    private void SetEventsFromDateText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
        => EventsFromDate = ParseDateSetting(owner, executionOptions, "events-from-date", value) ?? DefaultWindowStart;

    private string GetEventsToDateText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => EventsToDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? string.Empty;

    private void SetEventsToDateText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
        => EventsToDate = ParseDateSetting(owner, executionOptions, "events-to-date", value);

    /// <summary>
    /// The file tree of the provider: the organisations (the partitions), their gremia with the years and meetings of the
    /// events, the documents of a meeting and of its agenda items and its transcript, and the registers with the entries
    /// of a year. The kinds are those the listings of NotubizProvider.FileTreeSource.cs give their items; the names of the kinds they
    /// name by constant are those of NotubizProvider.Files.cs (Module, ModuleYear, ModuleItem, Transcript).
    /// </summary>
    internal sealed partial class NotubizFileTreeSource
    {
        private const string ModuleKind = "Module";
        private const string ModuleYearKind = "ModuleYear";
        private const string ModuleItemKind = "ModuleItem";
        private const string TranscriptKind = "Transcript";
        private const string TranscriptFileName = "transcript.srt";
        private const string OrganisationKind = "Organisation";

        /// <summary>The provider whose tables the listings read.</summary>
        private readonly NotubizProvider provider;

        public NotubizFileTreeSource(NotubizProvider provider)
            : base(provider, "Notubiz")
        {
            this.provider = provider;
        }

        public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            switch (folder?.Kind)
            {
                case null:
                    return GetPartitions(owner, executionOptions)
                        .Select(partition => new FileTreeItem(partition.Name ?? partition.Code, true, OrganisationKind) { Partition = partition.Code, Id = partition.Code })
                        .ToList();
                case OrganisationKind:
                    return ListGremia(owner, executionOptions, folder);
                case "Gremium":
                case ModuleKind:
                    return ListYearFolders(folder);
                case "Year":
                    return ListEventsByYear(owner, executionOptions, folder);
                case "Assembly":
                    return ListAssemblyMeetings(owner, executionOptions, folder);
                case "Meeting":
                    return ListMeetingContents(owner, executionOptions, folder);
                case "Registers":
                    return ListModules(owner, executionOptions, folder);
                case ModuleYearKind:
                    return ListModuleItems(owner, executionOptions, folder);
                // An agenda item and an entry of a register carry their documents on the item (Tag).
                case "AgendaItem":
                case ModuleItemKind:
                    return folder.Item.Tag as List<FileTreeItem> ?? new List<FileTreeItem>();
                default:
                    return Array.Empty<FileTreeItem>();
            }
        }

        public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
        {
            switch (file.Kind)
            {
                case TranscriptKind:
                    return BuildSubtitleBytes(owner, executionOptions, file);
                case "Document" when file.Item.Tag is ValueTuple<long, long> document:
                    // The file of the version of the document, as DocumentFileById reads it.
                    object contents = Fetch(owner, executionOptions, "DocumentFileById", ["contents"], file.Partition,
                                            [("document_id", document.Item1), ("version", document.Item2)], null, true)
                                      .FirstOrDefault()?[0];

                    return contents as byte[] ?? (contents is string text ? Convert.FromBase64String(text) : null);
                default:
                    return null;
            }
        }
    }
}
