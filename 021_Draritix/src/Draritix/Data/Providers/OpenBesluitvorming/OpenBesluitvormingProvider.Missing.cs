using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// The members of the provider that its callers use and no file declares, written from those callers.
/// </summary>
public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
    /// <summary>
    /// The search of the platform (EnumerateSearchResults) as the table function SearchResults of the schema Search,
    /// with the filters it hands on as parameters and the columns it returns.
    /// </summary>
    private void DefineSearchObjects(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        var parameters = new TableFunctionParameterList(6)
        {
            CreateTableFunctionParameter(owner, executionOptions, "query", false, "The words to search for."),
            CreateTableFunctionParameter(owner, executionOptions, "organization", false, "The organisation, such as organization:nl:gemeente:houten."),
            CreateTableFunctionParameter(owner, executionOptions, "entity_type", false, "The kind of result."),
            CreateTableFunctionParameter(owner, executionOptions, "sort", false, "The order of the results."),
        };
        parameters.Add(new TableFunctionParameter(owner, executionOptions, "date_from", "datetime", "date", false, null, "The first day."));
        parameters.Add(new TableFunctionParameter(owner, executionOptions, "date_to", "datetime", "date", false, null, "The last day."));

        var searchResults = AddObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            SearchSchema, "SearchResults", ExportEntity.SearchResults, "fenladex_obv_search_results", "/api/search", false,
            null, null, parameters, null,
            "The results of the search of the platform, best first, 100 per request.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "rank", "int32", false, "The position of the result, from 1.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "entity_id", "string", true, "The result.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "entity_type", "string", true, "The kind of result.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "entity_type_label", "string", true, "The name of that kind.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "organization", "string", true, "The organisation.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "sort_date", "datetime", true, "The date the results are sorted on, UTC.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "title", "string", true, "The title.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "summary", "string", true, "The summary.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "download_url", "string", true, "The file.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "matched_page", "int32", true, "The page that matched.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "page_count", "int32", true, "The number of pages.");
        AddFieldDefinition(owner, executionOptions, sqlExecutionStep, searchResults, "preview_image_url", "string", true, "The image of the page that matched.");
    }

    /// <summary>
    /// The one parameter of a table of the schema Entities or Files: the id of the entity, of the kind given.
    /// </summary>
    private static TableFunctionParameterList CreateEntityIdParameters(GlobalState owner, ExecutionOptions executionOptions, string entityKind)
        => new TableFunctionParameterList(1) { CreateTableFunctionParameter(owner, executionOptions, "entity_id", true, "The " + entityKind + ".") };

    /// <summary>
    /// Reads the rows of a tagged table through the reader of its tag. A removed or unknown id answers no rows.
    /// </summary>
    private IEnumerable<NamedArray> ReadNamedArrays(QueryContext2 context, List<JsonWalkInfo> jsonAttributeList, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
        JsonArray rows = new();

        try
        {
            foreach (JsonObject row in ReadObjectsByKind(context))
                rows.Add(row);
        }
        catch (Exception exception) when (IsNotFoundError(exception))
        {
            DraritixTrace.WriteLine(context.GlobalState, context.ExecutionOptions, $"Open Besluitvorming has no '{context.Mode}' for the call: {exception.Message}", "itgenobv026", LoggingLevel.Debug);
        }

        return ReadRows(context, rows, jsonAttributeList, fields, partitionCode, null, selectFields, namedArrayPool);
    }

    private sealed partial class BesluitvormingFileTree
    {
        /// <summary>
        /// Whether a row of Sources (source_key, label, is_aggregate, implemented) is a source of its own that the platform
        /// still imports: the partitions, as the partition list takes them.
        /// </summary>
        private static bool HasTrueFlag(object[] row)
            => row[3] is true && row[2] is not true;
    }
}
