using System;
using NJsonSchema;
using NSwag;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Describes a Swagger Rest object.
/// </summary>
public class SwaggerObjectDefinition:
    ODataObjectDefinition
{
    /// <summary>
    /// Initializes a new instance of <see cref="SwaggerObjectDefinition"/>.
    /// </summary>
    /// <param name="owner">Global context.</param>
    /// <param name="executionOptions">Execution options like verbosity.</param>
    /// <param name="catalog">Catalog to use or null for current catalog.</param>
    /// <param name="schema">Schema to use or null for current schema.</param>
    /// <param name="name">Name of the Rest object.</param>
    /// <param name="type">Type of the Rest object.</param>
    /// <param name="description">Description of the Rest object.</param>
    /// <param name="callSafeName">Escaped/quoted name suited for inclusion in the HTTP call.</param>
    /// <param name="primaryKeyField">Name of the Rest object field to use as primary key.</param>
    /// <param name="documentation">Link to more information on this table definition.</param>
    /// <param name="labelSingular">Singular label in UI instead of name.</param>
    /// <param name="labelPlural">Plural label in UI instead of name.</param>
    /// <param name="creationDate">Date and time of object creation.</param>
    /// <param name="lastUpdateDate">Date and time of last object change.</param>
    /// <param name="estimatedNumberOfRows">Estimated number of objects in the result.</param>
    /// <param name="estimatedSizeKb">Estimated size in thousands of bytes.</param>
    /// <param name="canSelect">True for tables which have SELECT rights.</param>
    /// <param name="canInsert">True for tables which have INSERT rights.</param>
    /// <param name="canUpdate">True for tables which have UPDATE rights.</param>
    /// <param name="canDelete">True for tables which have DELETE rights.</param>
    /// <param name="shortName">Short name or empty for name when no short name is available.</param>
    /// <param name="example">Draritix SQL(R) example script using the table.</param>
    /// <param name="valid">True when the definition of this table function is valid in Draritix SQL Server(R)-DQS.</param>
    /// <param name="isPartitionSpecific">True when the table can only be queried with a partition filter.</param>
    /// <param name="labelList">True-ish when this cube is type list, dimension list or is_key.</param>
    /// <param name="staticAverageAccessLatencyMs">Manually specified average access latency based on a benchmark in mllisecs per call.</param>
    /// <param name="staticAverageFullScanRowsPerMinute">Manually specified average number of rows to be full scanned per minute.</param>
    /// <param name="staticAveragePointQueryRowsPerMinute">Manually specified average number of rows to be queried using a query featuring the primary key per minute.</param>
    /// <param name="staticAverageWriteRowsPerMinute">Manually specified average number of rows to be written per minute.</param>
    /// <param name="parameters">List of parameters of the function. Only used for function with validFunction=true.</param>
    /// <param name="webhookTopic">Defined webhook topic to create or for which to subscribe in select operations.</param>
    /// <param name="serviceUrl">URL to use for objects reads.</param>
    /// <param name="serviceUrlForInsert">URL to use for objects insert.</param>
    /// <param name="serviceUrlForUpdate">URL to use for objects update.</param>
    /// <param name="serviceUrlForDelete">URL to use for objects delete.</param>
    /// <param name="serverSideFilterFields">
    /// Fields which should only be present when an impediment ("filtratiehindernis") is provided for a query on this table/function.
    /// 0: None, 1 through n: all fields present in serverSideFilterFields.
    /// </param>
    /// <param name="defaultFilters">
    /// Mandatory filter values which initialized to default values.
    /// </param>
    /// <param name="fieldSelectionMethod">Method for selecting which fields to retrieve on a request.</param>
    /// <param name="clientSideCacheable">When true, the result for this object can be cached for an excution of the provider.</param>
    /// <param name="basePath">Enterprise Server collection name or service unqualified base name plus optional main business object name.</param>
    /// <param name="selectOperation">NSwag SELECT operation description.</param>
    /// <param name="insertOperation">NSwag INSERT operation description.</param>
    /// <param name="updateOperation">NSwag UPDATE operation description.</param>
    /// <param name="deleteOperation">NSwag DELETE operation description.</param>
    /// <param name="responseSchema">Expected result schema.</param>
    /// <param name="responseContentType">Expected content type of the reply.</param>
    /// <param name="preMappingTableName">Expected selection for content before mapping.</param>
    /// <param name="tag">An object to associate with this definition.</param>
    public SwaggerObjectDefinition
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        //
        string serviceUrl,
        string serviceUrlForInsert,
        string serviceUrlForUpdate,
        string serviceUrlForDelete,
        string metadataUrl,
        //
        ServerSideFilters serverSideFilterFields,
        System.Collections.Generic.Dictionary<string, string> defaultFilters,
        ODataFieldSelectionMethod fieldSelectionMethod,
        string basePath,
        //
        string catalog,
        string schema,
        //
        string name,
        string type,
        string description,
        string callSafeName,
        string primaryKeyField,
        //
        string documentation,
        string labelSingular,
        string labelPlural,
        DateTime? creationDate,
        DateTime? lastUpdateDate,
        long? estimatedNumberOfRows,
        long? estimatedSizeKb,
        bool canSelect,
        bool canInsert,
        bool canUpdate,
        bool canDelete,
        string shortName,
        string example,
        bool? valid,
        //
        bool isPartitionSpecific,
        string labelList,
        //
        long? staticAverageAccessLatencyMs,
        int? staticAverageFullScanRowsPerMinute,
        int? staticAveragePointQueryRowsPerMinute,
        int? staticAverageWriteRowsPerMinute,
        //
        TableFunctionParameterList parameters,
        //
        string webhookTopic,
        //
        bool clientSideCacheable,
        //
        OpenApiOperationDescription selectOperation,
        OpenApiOperationDescription insertOperation,
        OpenApiOperationDescription updateOperation,
        OpenApiOperationDescription deleteOperation,
        //
        JsonSchema responseSchema,
        string responseContentType,
        //
        string preMappingTableName,
        //
        object tag = null
    ) : base(owner, executionOptions, serviceUrl, serviceUrlForInsert, serviceUrlForUpdate, serviceUrlForDelete, metadataUrl, serverSideFilterFields, defaultFilters, fieldSelectionMethod, basePath, catalog, schema, name, type, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural, creationDate, lastUpdateDate, estimatedNumberOfRows, estimatedSizeKb, canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters, webhookTopic, clientSideCacheable, false, false, tag)
    {
        // All four operations are stored as given without null checks, and their setters are
        // private, so the set is fixed once constructed. The canSelect, canInsert, canUpdate and
        // canDelete flags go to the base class separately, and nothing here checks that a flag
        // agrees with whether its operation is null.
        SelectOperation = selectOperation;
        InsertOperation = insertOperation;
        UpdateOperation = updateOperation;
        DeleteOperation = deleteOperation;

        // The schema may be null. Read its properties through GetActualPropertiesSafe so that a
        // null schema or a failing property read gives null rather than an exception.
        ResponseSchema = responseSchema;
        // This is kept as a plain string and is not checked against the schema, so a mismatch
        // between the two surfaces only when a reply is processed.
        ResponseContentType = responseContentType;

        // This is stored as given, and no check here ties it to the content type.
        PreMappingTableName = preMappingTableName;
    }

        /// <summary>
    /// The selection operation (REST HTTP GET).
    /// </summary>
    public OpenApiOperationDescription SelectOperation { get; private set; }

    /// <summary>
    /// The insert operation (REST HTTP POST).
    /// </summary>
    public OpenApiOperationDescription InsertOperation { get; private set; }

    /// <summary>
    /// The update operation (REST HTTP PATCH).
    /// </summary>
    public OpenApiOperationDescription UpdateOperation { get; private set; }

    /// <summary>
    /// The delete operation (REST HTTP DELETE).
    /// </summary>
    public OpenApiOperationDescription DeleteOperation { get; private set; }

    /// <summary>
    /// Expected JSON or XML definition of the output.
    /// </summary>
    /// <remarks>
    /// Only used for POST/PUT/PATCH/GET.
    /// </remarks>
    public JsonSchema ResponseSchema { get; private set; }

    /// <summary>
    /// Expected media or content type of the result.
    /// </summary>
    public string ResponseContentType { get; private set; }

    /// <summary>
    /// Content part containing the data (XML only).
    /// </summary>
    public string PreMappingTableName { get; private set; }
}
