using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Pipedrive;

/// <summary>
/// What the fetch and the writes call and no file declares, written from their callers: the kind of a column (the tag
/// that the writes read), the option labels of a custom field while a record is read, and the reading of the rows of an
/// endpoint (FetchDataOnePartition hands the records of FetchRecords to ToNamedArrays).
/// </summary>
public partial class PipedriveProvider
{
    /// <summary>
    /// The endpoints that Pipedrive's tables read and write (schema, route, result path, parameters, keys, columns): in no
    /// file. Only their foreign keys, glossary and custom-field paths (PipedriveProvider.RelationsAndGlossary.cs) and the sample SQL name
    /// them, so the provider lists no tables of them.
    /// </summary>
    private static readonly EndpointDefinition[] endpointDefinitions = [];

    /// <summary>
    /// Registers a table for each endpoint, tagged with its definition, after those of the base.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        foreach (EndpointDefinition endpoint in endpointDefinitions)
        {
            ODataObjectDefinition objectDefinition = AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, ProviderName, endpoint.Schema, endpoint.TableName,
                endpoint.Parameters == null ? "table" : "tablefunction", endpoint.TableName, ApiVersionPath(endpoint.Version) + endpoint.Method, null, null, false, endpoint.PrimaryKeyField,
                ODataFieldSelectionMethod.NotRequired, null, null, null, null, null, endpoint.ResultPath, endpoint.Parameters,
                canInsert: endpoint.InsertMapping.HasValue, canUpdate: endpoint.UpdateMapping.HasValue, canDelete: endpoint.DeleteMapping.HasValue, description: endpoint.Description, tag: endpoint);
            objectDefinition.CompositePrimaryKeyFields = endpoint.CompositePrimaryKeyFields;

            foreach (ColumnMapping column in endpoint.Columns ?? [])
            {
                AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, column.TargetName, column.TargetType, true, sourcePath: column.SourceName);
            }
        }
    }

    /// <inheritdoc/>
    public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions) => BusinessGlossary;

    /// <summary>
    /// How a column of an endpoint is written: its tag (BuildWritePayload).
    /// </summary>
    private enum CustomFieldKind
    {
        /// <summary>
        /// Not written; a value is taken only where it feeds the URL.
        /// </summary>
        ReadOnly,

        /// <summary>
        /// A date without a time of day.
        /// </summary>
        Date,

        /// <summary>
        /// A list of numbers, such as ids.
        /// </summary>
        NumericList,

        /// <summary>
        /// A list of texts, such as the options of a multiple option field.
        /// </summary>
        OptionList,

        /// <summary>
        /// A JSON object or array given as text.
        /// </summary>
        ObjectValue,

        /// <summary>
        /// A custom field, written in the form its type asks (GetWriteValue).
        /// </summary>
        CustomField,
    }

    /// <summary>
    /// The labels of the options of one custom field by option id (MapLabelledFields).
    /// </summary>
    private struct OptionLabelMap
    {
        internal Dictionary<string, string> optionLabels;

        /// <summary>
        /// The label of an option; the option itself when it has none.
        /// </summary>
        internal string GetOptionLabel(string option) => optionLabels != null && optionLabels.TryGetValue(option, out string label) ? label : option;
    }

    /// <summary>
    /// The rows of an endpoint, a page at a time; an endpoint the user may not read (IsAccessDeniedException) gives none.
    /// </summary>
    private IEnumerable<NamedArray> EnumerateNamedArrays(EndpointQueryContext expectation, List<JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
        List<JsonObject> records = new List<JsonObject>();
        using IEnumerator<JsonObject> enumerator = FetchRecords(expectation).GetEnumerator();

        while (true)
        {
            try
            {
                if (!enumerator.MoveNext())
                {
                    break;
                }
            }
            catch (Exception exception) when (IsAccessDeniedException(exception, expectation.Endpoint))
            {
                break;
            }

            records.Add(enumerator.Current.Parent == null ? enumerator.Current : enumerator.Current.DeepClone().AsObject());

            if (records.Count == PageSize)
            {
                foreach (NamedArray namedArray in ToNamedArrays(expectation, records, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
                {
                    yield return namedArray;
                }

                records = new List<JsonObject>();
            }
        }

        foreach (NamedArray namedArray in ToNamedArrays(expectation, records, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
        {
            yield return namedArray;
        }
    }
}
