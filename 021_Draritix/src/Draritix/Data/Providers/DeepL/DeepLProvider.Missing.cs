using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

using BusinessData;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

/// <summary>
/// The members of the provider that its callers use and no file declares, written from those callers.
/// </summary>
public partial class DeepLProvider
{
    /// <summary>
    /// The state and options a parameter list of a request is built with (BuildDocumentParameters,
    /// BuildQualityEvaluationParameters).
    /// </summary>
    private struct RequestContext
    {
        internal GlobalState owner;

        internal ExecutionOptions executionOptions;
    }

    /// <summary>
    /// The state and options a parameter list of a call is built with (BuildVoiceJobParameters).
    /// </summary>
    private struct CallContext
    {
        internal GlobalState owner;

        internal ExecutionOptions executionOptions;
    }

    /// <summary>
    /// The options of a translation request while they are built from its parameters (BuildTranslateOptions and the
    /// SetOptional helpers).
    /// </summary>
    private struct OptionsBuilder
    {
        internal ParameterReader request;

        internal JsonObject options;
    }
}

public partial class DeepLProvider
{
    /// <summary>
    /// The lock of the billed characters (CharacterLimit, BilledCharacters, ReserveCharacters, AdjustBilledCharacters).
    /// </summary>
    private readonly object _usageRealLock = new();

    /// <summary>
    /// The fingerprints of the glossary dictionaries by glossary and language pair, with the moment each was fetched.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, (string Fingerprint, DateTime LastHitDate)> _glossaryFingerprintCache = new(StringComparer.Ordinal);

    /// <summary>
    /// The API key given as a connection attribute (ExplicitApiKey).
    /// </summary>
    private string afke;

    private sealed partial class FirstItemMatcher
    {
        /// <summary>
        /// The source text whose entry matches.
        /// </summary>
        public string sourceText;
    }

    /// <summary>
    /// The functions the readers hand to LINQ.
    /// </summary>
    private sealed class LambdaCache
    {
        internal static readonly LambdaCache Instance = new();

        /// <summary>
        /// The number of entries of a glossary dictionary.
        /// </summary>
        internal long GetEntryCount(JsonNode dictionary) => JsonHelpers.GetPropertyLong(dictionary, "entry_count") ?? 0L;
    }

    /// <summary>
    /// Reads the rows of a tagged table through the reader of its tag. An object that DeepL refuses or does not know
    /// answers no rows.
    /// </summary>
    private List<NamedArray> ReadNamedArrays(ParameterReader operationData, List<JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
        List<DeepLRow> rows = new();

        try
        {
            rows.AddRange(ReadObjectRows(operationData));
        }
        catch (Exception exception) when (IsNotFoundOrForbidden(exception))
        {
            DraritixTrace.WriteLine(operationData.GlobalState, operationData.ExecutionOptions, $"DeepL refuses or does not know '{operationData.Context}' for the call: {exception.Message}", "itgendpl037", LoggingLevel.Debug);
        }

        return ReadFetchedRows(operationData, rows, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool);
    }

    /// <summary>
    /// The tables of Languages and Account. No file holds their registration: none is registered.
    /// </summary>
    private void DefineTables2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
    }

    /// <summary>
    /// The tables of Glossaries. No file holds their registration: none is registered.
    /// </summary>
    private void DefineGlossaryTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
    }

    /// <summary>
    /// The tables of TranslationMemories. No file holds their registration: none is registered.
    /// </summary>
    private void RegisterDefinitions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
    }

    /// <summary>
    /// The tables of Voice. No file holds their registration: none is registered.
    /// </summary>
    private void RegisterVoiceTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
    }

    /// <summary>
    /// The rows of the voice translation jobs. No file holds their reading: the read fails as an object without a reader
    /// does.
    /// </summary>
    private IEnumerable<DeepLRow> ReadVoiceRows(ParameterReader operation)
        => throw new DraritixSystemException(operation.GlobalState, operation.ExecutionOptions, "itgendpl004", $"No reader for DeepL object '{operation.Context}'.");

    /// <summary>
    /// The usage per key. No file holds where the answer of the analytics holds its rows: the read fails as an object
    /// without a reader does.
    /// </summary>
    private IEnumerable<DeepLRow> ReadKeyUsageRows(ParameterReader operation)
        => throw new DraritixSystemException(operation.GlobalState, operation.ExecutionOptions, "itgendpl004", $"No reader for DeepL object '{operation.Context}'.");

    /// <summary>
    /// The style rule lists: the list of the style_id filter (GET /v3/style_rules/{style_id}, as GetConfiguredRules reads
    /// it). No file holds the answer of the list of all of them: without the filter the read fails as an object without
    /// a reader does.
    /// </summary>
    private IEnumerable<JsonNode> GetStyles(ParameterReader request)
    {
        string styleId = request.Translate("style_id")
            ?? throw new DraritixSystemException(request.GlobalState, request.ExecutionOptions, "itgendpl004", $"No reader for DeepL object '{request.Context}'.");

        return [GetJson(request, "/v3/style_rules/" + EscapeId(styleId), false)];
    }

    /// <summary>
    /// The translation memories. No file holds their reading: the read fails as an object without a reader does.
    /// </summary>
    private IEnumerable<JsonNode> GetTranslationMemories(ParameterReader request)
        => throw new DraritixSystemException(request.GlobalState, request.ExecutionOptions, "itgendpl004", $"No reader for DeepL object '{request.Context}'.");

    /// <summary>
    /// The columns the translation tables return (Translate's rows).
    /// </summary>
    private void AddTranslationFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition)
    {
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "translated_text", "string", true, documentation: "The translated text.");
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "detected_source_language", "string", true, documentation: "The language detected in the text.");
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "billed_characters", "int64", true, documentation: "The characters billed for the text.");
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "model_type_used", "string", true, documentation: "The model used.");
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "tag_handling_version", "string", true, documentation: "The version of the tag handling used.");
    }

    /// <summary>
    /// The columns of the tables of a list of texts: each element's key, ordinal and text, and the request it went in.
    /// </summary>
    private void AddTextListFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition)
    {
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "key", "string", true, documentation: "The key of the element.");
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "ordinal", "int32", false, documentation: "The position of the element in the list, from 1.");
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "text", "string", true, documentation: "The text of the element.");
        AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, "request_ordinal", "int32", true, documentation: "The request the element was sent in, from 1.");
    }

    /// <summary>
    /// A table of the style rule lists: its key column (rowsPath) or the columns of its key (arrayParameters). The base
    /// has no counterpart of defaultColumns, hasLimit and hasOffset.
    /// </summary>
    private ODataObjectDefinition AddDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string schemaName, string objectName, DeepLOperation operation, string resourceKey, string uri, string rowsPath = null, string[] arrayParameters = null, bool defaultColumns = false, bool hasLimit = false, bool hasOffset = false, string description = null)
        => CreateODataObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, schemaName, objectName, operation, resourceKey, uri, rowsPath, arrayParameters, null, false, false, false, description);

    /// <summary>
    /// A column of a style rule table (nullable unless stated). The base has no counterpart of
    /// hasIdentifierFormatConstraint and explicitSortOrder.
    /// </summary>
    private JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, string fieldName, string edmDataType, bool hasIdentifierFormatConstraint, bool isNullable = true, bool explicitSortOrder = false, string comment = null)
        => AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, fieldName, edmDataType, isNullable, documentation: comment);

    /// <summary>
    /// A column of an Admin table. The base has no counterpart of isPartOfKey and isExceptOnWrite.
    /// </summary>
    private JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, string fieldName, string edmDataType, bool nullable, string description = null, bool isPartOfKey = false, bool isExceptOnWrite = false)
        => AddField(owner, executionOptions, sqlExecutionStep, (ObjectDefinition)objectDefinition, fieldName, edmDataType, nullable, documentation: description);
}

/// <summary>
/// The entries of a glossary dictionary as DeepL takes and answers them: one entry a line, the source and target term
/// separated by a tab.
/// </summary>
internal static class DeepLGlossaryEntries
{
    /// <summary>
    /// The entries of a TSV text (an empty list for none).
    /// </summary>
    internal static List<(string sourceTerm, string targetTerm)> ParseTsv(string text)
        => Parse(text, '\t');

    /// <summary>
    /// The entries a user gives, as TSV or, with the format csv, separated by a comma.
    /// </summary>
    internal static List<(string, string)> ParseUserEntries(string entries, string entriesFormat)
        => Parse(entries, string.Equals(entriesFormat, "csv", StringComparison.OrdinalIgnoreCase) ? ',' : '\t');

    /// <summary>
    /// The entries as TSV, checked first: every term must be given and hold no tab or line break.
    /// </summary>
    internal static string ToCheckedTsv(GlobalState owner, ExecutionOptions executionOptions, List<(string, string)> entries, string what)
    {
        foreach ((string source, string target) in entries)
        {
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(target) || source.IndexOfAny(['\t', '\r', '\n']) >= 0 || target.IndexOfAny(['\t', '\r', '\n']) >= 0)
            {
                throw new ValidationException(owner, executionOptions, "itgendpl038", $"The entry '{source}' of {what} has an empty term or a term with a tab or line break.");
            }
        }

        return string.Join("\n", entries.Select(entry => entry.Item1 + "\t" + entry.Item2));
    }

    private static List<(string, string)> Parse(string text, char separator)
    {
        List<(string, string)> result = new();

        foreach (string line in (text ?? string.Empty).Split('\n'))
        {
            string entry = line.TrimEnd('\r');
            int position = entry.IndexOf(separator);

            if (position > 0)
            {
                result.Add((entry.Substring(0, position), entry.Substring(position + 1)));
            }
        }

        return result;
    }
}
