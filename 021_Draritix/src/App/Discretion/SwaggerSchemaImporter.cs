/*
 * Turns a set of Swagger/OpenAPI specifications into metadata. For each specification, operations
 * are grouped per schema and then per entity. Each object path in a select operation's response
 * becomes a table or table function with fields, a primary key and insert, update and delete
 * flags. Operations that no table used are then grouped again and become pipelined table functions
 * inside packages. A failing entity or package can be logged and skipped up to a configured count.
 * The packages gathered so far, from all specifications handled until then, are handed to the
 * provider after each specification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using NJsonSchema;
using NSwag;

#pragma warning disable IDE0130
namespace App.Discretion;
#pragma warning restore IDE0130

/// <summary>
/// Helper class to manage Swagger interaction.
/// </summary>
internal static partial class SwaggerSchemaImporter
{
    private const int TOP_SKIP_MAX = 100;
    private const int TOP_MAX_ROWS = 500;


    /// <summary>
    /// Register a data container in the metadata.
    /// </summary>
    public static void RegisterDataContainerMetadataSwagger(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ISwaggerProvider helper,
        SwaggerSpecificationBase[] swaggerSpecifications,
        DataContainerMetadata dataContainerMetadata)
    {
        // Do the processing.
        //
        // The package functions of all specifications are gathered in one collection.
        PredefinedPackages extraPackages = new();

        // Specifications are handled one after another. With an empty array nothing is registered
        // and the provider never receives packages, because the hand-over of extraPackages sits
        // inside this loop.
        foreach (SwaggerSpecificationBase swaggerSpecification in swaggerSpecifications)
        {
            OpenApiDocument swaggerDocument = swaggerSpecification.SwaggerDocument;

            // This check runs before the try block, so this exception carries none of the document
            // values that the specification-level catch attaches.
            if (swaggerDocument is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensgr003",
                    "Swagger document undefined.");
            }

            try
            {
                // Logs base URL, Swagger version, schema type and OpenAPI version at debug level.
                // The catch at the end of this loop body attaches the same four values to any
                // exception.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{swaggerDocument.BaseUrl} Swagger {swaggerDocument.Swagger} Open API type '{swaggerDocument.SchemaType}' version {swaggerDocument.OpenApi}.",
                    "itgensgr090",
                    LoggingLevel.Debug);

                OpenApiInfo? info;

                // Info is optional. Without it, the title, contact, license and description traces
                // are skipped.
                if (swaggerDocument.Info is not null)
                {
                    info = swaggerDocument.Info;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Title: {info.Title}, version {info.Version}, contact: {info.Contact}, terms of service: {info.TermsOfService}, license: {info.License}.",
                        "itgensgr091",
                        LoggingLevel.Debug);

                    if (!string.IsNullOrEmpty(info.Description)) // "Short Description", to cut-out text that could be very long.
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            info.Description.CutOutWithEllipsis(512),
                            "itgensgr092",
                            LoggingLevel.Debug);
                    }
                }

                // With exactly one specification, all tables land in the provider's main catalog.
                // With two or more, each specification gets a catalog name from the helper. The
                // uniqueness lookup further down receives this catalog name, so equal schema and
                // table names from different specifications are checked in their own catalogs.
                string swaggerCatalogName = swaggerSpecifications.Length == 1
                    ? helper.MainCatalog
                    : helper.GetCatalogNameFromSwaggerSpecification(
                        owner,
                        executionOptions,
                        helper,
                        swaggerSpecification);

                // Collects every select, insert, update and delete operation that ends up backing
                // a table. It is created fresh for each specification. After all tables of the
                // specification are done, it is passed to
                // GroupOperationsPerSchemaForPackageFunction, so that step knows which operations
                // the tables already cover.
                var operationsUsedInFunctions = new List<OpenApiOperationDescription>();

                // Outer grouping: one group per schema key, each holding the operations the helper
                // assigns to that schema.
                foreach (IGrouping<string, OpenApiOperationDescription> operationsWithTheSameEntityName in helper.GroupOperationsPerSchemaForTable(
                             owner,
                             executionOptions,
                             swaggerSpecification))
                {
                    // The key may be null. The null-conditional call then keeps schemaName null,
                    // and that null is passed to GetTableName as the starting schema name.
                    string? schemaName = operationsWithTheSameEntityName.Key;

                    schemaName = schemaName?.GetCamelCaseName(owner, executionOptions);

                    // Some schemas groups can't lead to any table, definition file may be problematic
                    // or the issue could be at our end.

                    try
                    {
                        // The ignore counter and the exception list are reset for every schema
                        // group. So the tolerance in
                        // SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError applies per
                        // schema group, not to the whole specification.
                        int entitiesIgnored = 0;
                        var entityExceptions = new List<Exception>(0);

                        // Per entity we can have up till 4 associated HTTP operations.
                        //
                        foreach (SwaggerOperationGroup swaggerOperationGroup in helper.GroupOperationsPerEntity(
                                     owner,
                                     executionOptions,
                                     operationsWithTheSameEntityName))
                        {
                            // The select operation is dereferenced right away for its path, so
                            // each group needs one. The insert, update and delete operations are
                            // checked for null only where they are used.
                            OpenApiOperationDescription selectOperation = swaggerOperationGroup.SelectOperation;
                            OpenApiOperationDescription insertOperation = swaggerOperationGroup.InsertOperation;
                            OpenApiOperationDescription updateOperation = swaggerOperationGroup.UpdateOperation;
                            OpenApiOperationDescription deleteOperation = swaggerOperationGroup.DeleteOperation;

                            // The select path is the key passed to CreateObjectDefinition. It is
                            // also attached to any exception from this entity as
                            // "draritix-swagger-schema-url".
                            string selectOperationUrlAsKey = selectOperation.Path;

                            // Runs before parameters, descriptions and fields are derived from the
                            // group's operations, so whatever the helper completes in the group is
                            // in place before the later steps read it.
                            helper.CompleteOperations(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                swaggerOperationGroup);

                            // A table function result entity can have a select operation, but also insert, update and/or delete operations.
                            //
                            try
                            {
                                // Parameters come from the select operation only, with the entity
                                // name as the name argument. The two trailing arguments are null
                                // here, while the package-function step passes "p_" in both
                                // places.
                                TableFunctionParameterList? tableFunctionParameters = BuildTableFunctionParameters(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    helper,
                                    swaggerOperationGroup.Name,
                                    selectOperation,
                                    null,
                                    null);

                                // A select operation yielding at least one parameter makes the
                                // entity a "tablefunction"; a null or empty list gives "table".
                                // This type later decides whether required parameters block
                                // insert, update and delete.
                                string tableOrView =
                                    tableFunctionParameters != null && tableFunctionParameters.Count > 0
                                    ? "tablefunction"
                                    : "table";

                                // Summary and description are joined when both exist. For example,
                                // summary "List orders" and description "Returns all orders." give
                                // "List orders\nReturns all orders.". Otherwise whichever one is
                                // present is used, and with neither the description stays null.
                                string? description;

                                if (!string.IsNullOrEmpty(selectOperation.Operation.Description) &&
                                    !string.IsNullOrEmpty(selectOperation.Operation.Summary))
                                {
                                    description = selectOperation.Operation.Summary + "\n" +
                                                  selectOperation.Operation.Description;
                                }
                                else if (!string.IsNullOrEmpty(selectOperation.Operation.Description))
                                {
                                    description = selectOperation.Operation.Description;
                                }
                                else if (!string.IsNullOrEmpty(selectOperation.Operation.Summary))
                                {
                                    description = selectOperation.Operation.Summary;
                                }
                                else
                                {
                                    description = null;
                                }

                                if (!string.IsNullOrEmpty(description))
                                {
                                    // Line breaks written as "<br/>" become newlines first,
                                    // because the HTML parse below keeps only text and would drop
                                    // the break along with the tag. Only this exact spelling is
                                    // replaced; "<br>" or "<br />" are left to the parser.
                                    if (description.Contains("<br/>"))
                                    {
                                        description =
                                            description.Replace("<br/>", Environment.NewLine, StringComparison.Ordinal);
                                    }

                                    // Any remaining '<' triggers an HTML parse, and the document's
                                    // inner text replaces the description. So "<b>Orders</b> of
                                    // today" becomes "Orders of today". Text without '<' is never
                                    // parsed.
                                    if (description.Contains('<'))
                                    {
                                        var htmlDoc = new HtmlDocument();

                                        htmlDoc.LoadHtml(description);

                                        description = htmlDoc.DocumentNode.InnerText;
                                    }
                                }

                                (string? StatusCode, OpenApiResponse? Response, string? ResponseContentType,
                                    JsonSchema? JsonSchema)[] openApiResponsesWithStatusCode = helper
                                    .GetResponsesToEnumerate(
                                        owner,
                                        executionOptions,
                                        selectOperation)
                                    .ToArray();

                                // Each enumerated response is handled on its own. A response whose
                                // schema yields object paths gives one or more tables; otherwise
                                // the continue statements below skip it. The responses were copied
                                // into an array first, so their count is known for
                                // multipleResponseCodesPerOperation.
                                foreach ((string? statusCode,
                                             OpenApiResponse? openApiResponse,
                                             string? currentResponseContentType,
                                             JsonSchema? currentJsonSchema) in openApiResponsesWithStatusCode)
                                {
                                    // This try block only attaches the status code, content type
                                    // and document path of the response to a failing exception,
                                    // then rethrows.
                                    try
                                    {
                                        string? basePath;

                                        // A base path is requested only when the response entry
                                        // exists. With a null response, paths are collected
                                        // without a base path and the prefix filter below is
                                        // skipped.
                                        if (openApiResponse is not null)
                                        {
                                            basePath = helper.GetBasePath(
                                                owner,
                                                executionOptions,
                                                swaggerSpecification,
                                                selectOperation,
                                                openApiResponse,
                                                currentJsonSchema);
                                        }
                                        else
                                        {
                                            basePath = null;
                                        }

                                        // Lists the object definitions found in the response
                                        // schema. Each carries a top-level flag, its object base
                                        // path, a base path and, for nested ones, the list
                                        // property used for labels below.
                                        var objectDefinitionPathsReturnedInJson =
                                            CollectObjectDefinitionPaths(
                                                owner,
                                                executionOptions,
                                                helper,
                                                currentJsonSchema,
                                                basePath,
                                                5);

                                        if (objectDefinitionPathsReturnedInJson.Count == 0)
                                        {
                                            // Simple type like bool or integer without a title can't be used to name a table.
                                            //
                                            continue;
                                        }

                                        // With a base path, nested paths are kept only if their
                                        // object base path begins with it, ignoring case;
                                        // top-level paths always stay. With base path "data", an
                                        // object base path beginning with "Data" stays and one
                                        // beginning with "meta" goes. The result replaces the
                                        // list.
                                        if (!string.IsNullOrEmpty(basePath))
                                        {
                                            objectDefinitionPathsReturnedInJson = objectDefinitionPathsReturnedInJson
                                                .Where(objectDefinition =>
                                                    objectDefinition.TopLevel ||
                                                    objectDefinition.ObjectBasePath.StartsWith(
                                                        basePath,
                                                        StringComparison.OrdinalIgnoreCase))
                                                .ToList();
                                        }

                                        // Filtering can remove every path; then this response adds
                                        // no table.
                                        if (objectDefinitionPathsReturnedInJson.Count == 0)
                                        {
                                            continue;
                                        }

                                        // Both flags are the same for every path of this response.
                                        // The partition flag depends only on the select operation.
                                        // The second flag is true when two or more responses are
                                        // enumerated; with none, this loop does not run at all.
                                        bool isPartitionSpecific = helper.IsPartitionSpecific(selectOperation);
                                        bool multipleResponseCodesPerOperation = openApiResponsesWithStatusCode.Length != 1;

                                        foreach (SwaggerObjectDefinitionPath swaggerObjectDefinitionPath in
                                                 objectDefinitionPathsReturnedInJson)
                                        {
                                            // Declared per path so the catch below reports this
                                            // path's values. currentSchemaName restarts from the
                                            // group's schema name each time, because GetTableName
                                            // returns a schema name that may differ from the one
                                            // it received.
                                            string? tableName = null;
                                            string? tableNamePreMapping = null;
                                            string? currentSchemaName = schemaName;
                                            bool deduplicationDone;

                                            try
                                            {
                                                // For a top-level path, the name is requested with a
                                                // null object path; a nested path passes its object
                                                // base path. In both cases the response content type
                                                // is passed only when the select operation has
                                                // several enumerated responses, so a single response
                                                // never feeds its content type into the name.
                                                if (swaggerObjectDefinitionPath.TopLevel)
                                                {
                                                    (currentSchemaName,
                                                        tableName,
                                                        deduplicationDone,
                                                        tableNamePreMapping) =
                                                        helper.GetTableName(
                                                            owner,
                                                            executionOptions,
                                                            swaggerSpecification,
                                                            swaggerOperationGroup,
                                                            multipleResponseCodesPerOperation
                                                                ? currentResponseContentType
                                                                : null,
                                                            currentSchemaName,
                                                            null);
                                                }
                                                else
                                                {
                                                    (currentSchemaName,
                                                        tableName,
                                                        deduplicationDone,
                                                        tableNamePreMapping) =
                                                        helper.GetTableName(
                                                            owner,
                                                            executionOptions,
                                                            swaggerSpecification,
                                                            swaggerOperationGroup,
                                                            multipleResponseCodesPerOperation
                                                                ? currentResponseContentType
                                                                : null,
                                                            currentSchemaName,
                                                            swaggerObjectDefinitionPath.ObjectBasePath);
                                                }

                                                // Something is registered for this path only when
                                                // the helper reports deduplicationDone. Otherwise
                                                // the path yields no table, and none of its
                                                // operations are recorded as used.
                                                if (deduplicationDone)
                                                {
                                                    // A name still null or empty at this point fails the
                                                    // path with itgensgr133, naming the select
                                                    // operation's operation id.
                                                    if (string.IsNullOrEmpty(tableName))
                                                    {
                                                        throw new DraritixSystemException(
                                                            owner,
                                                            executionOptions,
                                                            "itgensgr133",
                                                            StringifyFormat.FormatSafe(
                                                                Helpers.Translations.GetTranslationOfKey(
                                                                    owner,
                                                                    executionOptions,
                                                                    "fenladex_could_not_determine_table_name_swagger_operation_par1"),
                                                                selectOperation.Operation.OperationId));
                                                    }

                                                    // The default label is a resource key built from the
                                                    // lowercased table name, for example
                                                    // "{res:fenladex_abc_orders_plural}" for short name
                                                    // "abc" and table "orders".
                                                    string label =
                                                        $"{{res:fenladex_{helper.ShortNameResourceLower}_{tableName.ToLower()}_plural}}";

                                                    // The extension "x-draritix-label-plural" on the
                                                    // select operation replaces the default label, but
                                                    // only when it holds a non-empty string. Values of
                                                    // other types are ignored.
                                                    if (selectOperation.Operation.ExtensionData is not null &&
                                                        selectOperation.Operation.ExtensionData.TryGetValue(
                                                            "x-draritix-label-plural",
                                                            out object? singularNewMapping))
                                                    {
                                                        if (singularNewMapping is string singularNewMappingAsString &&
                                                            !string.IsNullOrEmpty(singularNewMappingAsString))
                                                        {
                                                            label = singularNewMappingAsString;
                                                        }
                                                    }

                                                    // For nested paths, the same extension on the list
                                                    // property is checked afterwards, so when both are
                                                    // set the list property's label wins. Top-level
                                                    // paths never look at the list property.
                                                    if (!swaggerObjectDefinitionPath.TopLevel)
                                                    {
                                                        if (swaggerObjectDefinitionPath.ListProperty?.ExtensionData
                                                                is not null &&
                                                            swaggerObjectDefinitionPath.ListProperty.ExtensionData
                                                                .TryGetValue(
                                                                    "x-draritix-label-plural",
                                                                    out object? pluralNewMapping))
                                                        {
                                                            if (pluralNewMapping is string pluralNewMappingAsString &&
                                                                !string.IsNullOrEmpty(pluralNewMappingAsString))
                                                            {
                                                                label = pluralNewMappingAsString;
                                                            }
                                                        }
                                                    }

                                                    // This flag equals the top-level flag. Only a
                                                    // top-level table receives the insert, update and
                                                    // delete operations and can become writable; nested
                                                    // tables stay read-only.
                                                    bool selectOperationResponseCode200 = swaggerObjectDefinitionPath.TopLevel;

                                                    // Numbering starts at 2, and the unsuffixed name is
                                                    // kept in tableNameFixed. An existing "orders" in
                                                    // the same schema leads to "orders2", then
                                                    // "orders3", and never to "orders23".
                                                    int counter = 2;
                                                    var tableNameFixed = tableName;

                                                    // Check for unique name.
                                                    //
                                                    while (
                                                        dataContainerMetadata.GetObjectDefinitionsByName(
                                                            owner,
                                                            executionOptions,
                                                            swaggerCatalogName,
                                                            currentSchemaName,
                                                            tableName
                                                        )?
                                                        .Any(
                                                            existingObjectDefinition =>
                                                                existingObjectDefinition.SchemaName ==
                                                                currentSchemaName) is
                                                            true)
                                                    {
                                                        // The lookup is repeated for each candidate, and
                                                        // only matches with the same schema name count. A
                                                        // null result fails the "is true" test, so it means
                                                        // the name is free. The label built above keeps the
                                                        // unsuffixed name.
                                                        tableName = $"{tableNameFixed}{counter}";
                                                        counter++;
                                                    }

                                                    // Creates the object definition under the final
                                                    // catalog, schema and table name. Nested paths pass
                                                    // no insert, update or delete operation. A missing
                                                    // response content type falls back to
                                                    // "application/json; charset=utf-8". The raw
                                                    // description of the select operation and the
                                                    // cleaned description are passed in separate
                                                    // positions.
                                                    var objectDefinition = CreateObjectDefinition(
                                                        owner,
                                                        executionOptions,
                                                        sqlExecutionStep,
                                                        helper,
                                                        dataContainerMetadata,
                                                        swaggerCatalogName,
                                                        currentSchemaName,
                                                        tableName,
                                                        tableOrView,
                                                        label,
                                                        selectOperationUrlAsKey,
                                                        null,
                                                        null,
                                                        isPartitionSpecific,
                                                        null,
                                                        ODataFieldSelectionMethod.NotAllowed,
                                                        null,
                                                        GenericProvider.STATIC_AVG_LATENCY_MS,
                                                        GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                                                        GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                                                        GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                                                        selectOperation,
                                                        selectOperationResponseCode200 ? insertOperation : null,
                                                        selectOperationResponseCode200 ? updateOperation : null,
                                                        selectOperationResponseCode200 ? deleteOperation : null,
                                                        currentJsonSchema,
                                                        currentResponseContentType ??
                                                        "application/json; charset=utf-8",
                                                        swaggerObjectDefinitionPath.ObjectBasePath,
                                                        tableFunctionParameters,
                                                        null,
                                                        null,
                                                        null,
                                                        true,
                                                        false,
                                                        false,
                                                        false,
                                                        selectOperation.Operation.Description,
                                                        null,
                                                        null,
                                                        description,
                                                        null,
                                                        true,
                                                        tableNamePreMapping);

                                                    // The select operation is recorded right after
                                                    // creation, before any fields are added. It stays
                                                    // recorded even if a later step fails and the entity
                                                    // is ignored.
                                                    operationsUsedInFunctions.Add(selectOperation);

                                                    // The definition's field collection is filled in
                                                    // place by the schema walk and the AddField calls
                                                    // below. Its count after the schema walk decides
                                                    // whether a fallback column is needed.
                                                    DatabaseColumnDefinitionCollection fields =
                                                        objectDefinition.GetFields(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep);

                                                    // The quoted full name is passed with every AddField
                                                    // call and appears in the primary-key warning.
                                                    string objectIdentifierQuoted =
                                                        objectDefinition.GetFullQualifiedName(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep);

                                                    // Without a response schema, no fields come from a
                                                    // schema, which leads straight to the fallback
                                                    // columns below.
                                                    if (currentJsonSchema is not null)
                                                    {
                                                        // The depth limit is requested for this object
                                                        // definition. The package-function step requests it
                                                        // with null instead.
                                                        int maximumJsonPathLevel =
                                                            helper.GetMaxJsonPathLevelFields(
                                                                owner,
                                                                executionOptions,
                                                                sqlExecutionStep,
                                                                objectDefinition);

                                                        // The schema walk starts from the path's object base
                                                        // path and base path, with changeBasePath false,
                                                        // parent fields as configured on the helper, and an
                                                        // empty set of already added parents.
                                                        AddFieldsFromSwaggerSchema(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            helper,
                                                            fields,
                                                            objectIdentifierQuoted,
                                                            currentJsonSchema,
                                                            swaggerObjectDefinitionPath.ObjectBasePath,
                                                            swaggerObjectDefinitionPath.BasePath,
                                                            maximumJsonPathLevel,
                                                            false,
                                                            helper.AddParentFieldsOnNestedTables,
                                                            []);
                                                    }

                                                    // When the schema gave no fields, a single column is
                                                    // added so the table still has a shape. The choice
                                                    // depends on the content types of the select
                                                    // operation's responses.
                                                    if (fields.Count == 0)
                                                    {
                                                        // Fix schema definition with fixed result values, but no result schema defined.
                                                        List<string>? contentTypes = GetResponseContentTypes(selectOperation);

                                                        // The pattern is not anchored. A content type passes
                                                        // when it contains, anywhere, three to six letters,
                                                        // a space and three to six more letters: "Not found"
                                                        // passes, "application/json" fails for lack of a
                                                        // space. Every listed content type must pass, and an
                                                        // empty or null list never does.
                                                        if (contentTypes?.Any() is true &&
                                                            contentTypes.All(
                                                                type =>
                                                                    new Regex("[a-zA-Z]{3,6} [a-zA-Z]{3,6}").IsMatch(
                                                                        type)))
                                                        {
                                                            // Such responses get one string column, named by
                                                            // ResultType and described as the plain-text
                                                            // outcome.
                                                            helper.AddField(
                                                                owner,
                                                                executionOptions,
                                                                sqlExecutionStep,
                                                                fields,
                                                                objectIdentifierQuoted,
                                                                ResultType,
                                                                "string",
                                                                true,
                                                                description: "Outcome of operation as single plain text column.");
                                                        }
                                                        else
                                                        {
                                                            // Fixes certain APIs that don't provide a response schema and additionally a content type that doesn't match [char]+ [char]+.
                                                            //
                                                            List<string>? supportedContentTypes = GetResponseContentTypes(objectDefinition.SelectOperation);

                                                            bool isTextContentType = supportedContentTypes?.Contains("text/plain") is true;
                                                            bool isDocumentContentType  = supportedContentTypes?.Contains("application/pdf") is true || supportedContentTypes?.Contains("application/octet-stream") is true;

                                                            if (isTextContentType || isDocumentContentType)
                                                            {
                                                                string type;
                                                                string category;
                                                                string description2;

                                                                // When text and a document type are both listed,
                                                                // text wins because it is tested first.
                                                                if (isTextContentType)
                                                                {
                                                                    type = "string";
                                                                    category = TextType;
                                                                    description2 = "Plain text document.";
                                                                }
                                                                else
                                                                {
                                                                    type = "byte[]";
                                                                    category = DocumentType;
                                                                    description2 = "Binary document such as PDF.";
                                                                }

                                                                helper.AddField(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    fields,
                                                                    objectIdentifierQuoted,
                                                                    category,
                                                                    type,
                                                                    true,
                                                                    description: description2);

                                                            }
                                                            else
                                                            {
                                                                // With no usable content type, a column "DUMMY" is
                                                                // added whose value is always "X", with maximum
                                                                // length 1. The table then has a column even though
                                                                // the specification describes no returned data.
                                                                helper.AddField(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    fields,
                                                                    objectIdentifierQuoted,
                                                                    "DUMMY",
                                                                    "string",
                                                                    false,
                                                                    getValueMethod: (sgwtxt, _, _, _, _, _, _, row, _, _) => "X",
                                                                    maximumLength: 1,
                                                                    description:
                                                                    "Default column added since the specification specifies that no data is returned.");
                                                            }
                                                        }

                                                        if (isPartitionSpecific)
                                                        {
                                                            // A partition-specific table needs a partition code
                                                            // column name on the helper; otherwise the path
                                                            // fails with itgensgr036.
                                                            if (string.IsNullOrEmpty(helper.PartitionCodeColumnName))
                                                            {
                                                                throw new DraritixSystemException(
                                                                    owner,
                                                                    executionOptions,
                                                                    "itgensgr036",
                                                                    $"Table '{tableName}' is partition specific, but no partition code column name defined.");
                                                            }

                                                            // The partition code column gets its value from
                                                            // GetAdditionalResultValue with the key
                                                            // "partition_code", limited to
                                                            // PartitionCodeMaximumLength.
                                                            helper.AddField(
                                                                owner,
                                                                executionOptions,
                                                                sqlExecutionStep,
                                                                fields,
                                                                objectIdentifierQuoted,
                                                                $"{helper.PartitionCodeColumnName}",
                                                                "string",
                                                                false,
                                                                getValueMethod: (sgwtxt, _, _, _, _, _, information, row, _, _) => GetAdditionalResultValue(information, "partition_code"),
                                                                maximumLength:
                                                                helper.PartitionCodeMaximumLength,
                                                                description:
                                                                "Partition code, segmenting the data.");

                                                            // The partition name column is optional. It is added
                                                            // only when a column name is configured, and it is
                                                            // filled from the key "partition_name" with
                                                            // PartitionNameMaximumLength.
                                                            if (!string.IsNullOrEmpty(helper.PartitionNameColumnName))
                                                            {
                                                                helper.AddField(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    fields,
                                                                    objectIdentifierQuoted,
                                                                    $"{helper.PartitionNameColumnName}",
                                                                    "string",
                                                                    false,
                                                                    getValueMethod: (sgwtxt, _, _, _, _, _, information, row, _, _) =>
                                                                        GetAdditionalResultValue(information, "partition_name"),
                                                                    maximumLength:
                                                                    helper.PartitionNameMaximumLength,
                                                                    description: "Name of the partition.");
                                                            }
                                                        }
                                                    }

                                                    // Source fields are added after the other columns,
                                                    // for every table, whichever branch produced the
                                                    // columns above.
                                                    helper.AddSourceFields(
                                                        owner,
                                                        executionOptions,
                                                        sqlExecutionStep,
                                                        fields,
                                                        objectIdentifierQuoted);

                                                    // The primary key is requested only after all
                                                    // columns exist, because it is checked against the
                                                    // field collection below.
                                                    string? primaryKeyField =
                                                        helper.GetPrimaryKeyFieldOfSwaggerOperation(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            objectDefinition,
                                                            swaggerOperationGroup,
                                                            openApiResponse,
                                                            currentJsonSchema,
                                                            swaggerObjectDefinitionPath.TopLevel);

                                                    bool canInsert;
                                                    bool canUpdate;
                                                    bool canDelete;

                                                    // A table function with at least one required
                                                    // parameter gets no write actions at all. For
                                                    // example, a "tablefunction" whose select needs a
                                                    // mandatory parameter stays read-only even when
                                                    // insert, update and delete operations exist.
                                                    if (objectDefinition.TableType == "tablefunction" &&
                                                        objectDefinition.TableFunctionParameters?.Any(
                                                            parameter => parameter.IsPresenceRequired) is true)
                                                    {
                                                        canInsert = false;
                                                        canUpdate = false;
                                                        canDelete = false;
                                                    }
                                                    else
                                                    {
                                                        // Insert needs only a top-level path and an insert
                                                        // operation; it does not depend on a primary key.
                                                        canInsert = selectOperationResponseCode200 && insertOperation is not null;

                                                        // Update and delete need a primary key name that
                                                        // also exists as a column of this table.
                                                        if (!string.IsNullOrEmpty(primaryKeyField))
                                                        {
                                                            if (fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                                                                    owner,
                                                                    executionOptions,
                                                                    primaryKeyField,
                                                                    true) is not null)
                                                            {
                                                                // The key is stored on the definition only when its
                                                                // column was found.
                                                                objectDefinition.PrimaryKeyField = primaryKeyField;

                                                                canUpdate = selectOperationResponseCode200 && updateOperation is not null;
                                                                canDelete = selectOperationResponseCode200 && deleteOperation is not null;
                                                            }
                                                            else
                                                            {
                                                                // A key without a matching column is not an error.
                                                                // It is logged as warning itgensgr149 with the
                                                                // provider name and alias, and the table stays
                                                                // without update and delete.
                                                                DraritixTrace.WriteLine(
                                                                    owner,
                                                                    executionOptions,
                                                                    $"Primary key field '{primaryKeyField}' can't be found in the object metadata of '{objectIdentifierQuoted}'.",
                                                                    "itgensgr149",
                                                                    LoggingLevel.Warning,
                                                                    null,
                                                                    null,
                                                                    null,
                                                                    null,
                                                                    null,
                                                                    helper.Name,
                                                                    objectIdentifierQuoted,
                                                                    null,
                                                                    helper.DataContainerAlias);

                                                                canUpdate = false;
                                                                canDelete = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            canUpdate = false;
                                                            canDelete = false;
                                                        }
                                                    }

                                                    objectDefinition.CanInsert = canInsert;
                                                    objectDefinition.CanUpdate = canUpdate;
                                                    objectDefinition.CanDelete = canDelete;

                                                    // Only enabled operations are recorded. An insert,
                                                    // update or delete operation left disabled here is
                                                    // not recorded as used by a table.
                                                    if (canInsert && insertOperation is not null)
                                                    {
                                                        operationsUsedInFunctions.Add(insertOperation);
                                                    }

                                                    if (canUpdate && updateOperation is not null)
                                                    {
                                                        operationsUsedInFunctions.Add(updateOperation);
                                                    }

                                                    if (canDelete && deleteOperation is not null)
                                                    {
                                                        operationsUsedInFunctions.Add(deleteOperation);
                                                    }
                                                }
                                            }
                                            catch (Exception criErr)
                                            {
                                                // This is the innermost of five catch levels. Table,
                                                // response, entity, schema and specification each
                                                // attach their own context keys with
                                                // AddOrKeepUntyped as the exception travels up. Only
                                                // the entity level can stop the propagation.
                                                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-table-name", tableName);
                                                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-schema-name", currentSchemaName);
                                                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-table-name-premapping", tableNamePreMapping);

                                                throw;
                                            }
                                        }
                                    }
                                    catch (Exception criErr)
                                    {
                                        criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-status-code", statusCode);
                                        criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-response-content-type", currentResponseContentType);
                                        criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-response-path", openApiResponse?.DocumentPath);

                                        throw;
                                    }
                                } // Per select operation
                            }
                            catch (Exception criErr)
                            {
                                // The entity catch adds the select path and entity name. It then
                                // either rethrows, or counts the failure and continues with the
                                // next entity of the same schema group.
                                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-url", selectOperationUrlAsKey);
                                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-entity-name", swaggerOperationGroup.Name);

                                // A configured maximum of zero means no tolerance: the first
                                // failing entity ends the whole registration.
                                if (helper.SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError == 0)
                                {
                                    throw;
                                }

                                entitiesIgnored++;

                                entityExceptions.Add(criErr);

                                // The comparison is greater-than, so with a maximum of 2 the first
                                // two failures are logged and skipped and the third throws. The
                                // collected exceptions are simplified into one inner exception;
                                // when present, its message code replaces itgensgr206.
                                if (entitiesIgnored >
                                    helper.SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError)
                                {
                                    var criErrSimplified =
                                        ErrorConstants.SimplifyAggregateExceptions(
                                            owner,
                                            executionOptions,
                                            entityExceptions);

                                    string code2 = criErrSimplified == null
                                        ? "itgensgr206"
                                        : criErrSimplified.GetMessageCode(
                                            owner,
                                            executionOptions,
                                            "itgensgr206");

                                    // The user message receives the configured maximum and the
                                    // translated commercial name; the hint receives only the
                                    // commercial name.
                                    throw new DraritixSqlException(
                                        owner,
                                        executionOptions,
                                        code2,
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_sql_sgr206_user_message_par2"),
                                            helper.SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError,
                                            Helpers.Translations.GetTranslation(
                                                owner,
                                                executionOptions,
                                                helper.CommercialName)),
                                        StringifyFormat.FormatSafe(
                                            Helpers.Translations.GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_sql_sgr206_hint_par1"),
                                            Helpers.Translations.GetTranslation(
                                                owner,
                                                executionOptions,
                                                helper.CommercialName)),
                                        innerException: criErrSimplified);
                                }

                                // A skipped entity is only logged. Nothing here removes tables
                                // already created for its earlier paths.
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"The entity '{swaggerOperationGroup.Name}' is ignored due to: {criErr}.",
                                    "itgensgr204",
                                    LoggingLevel.Warning);
                            } // Per operative group
                        }
                    }
                    catch (Exception criErr)
                    {
                        // The schema catch adds the camel-cased schema name and always rethrows.
                        criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-name", schemaName);

                        throw;
                    }
                } // Per schema

                //
                // Check for functions for operations that could not be turned into tables.
                //

                // Step: add functions like 'supplier.get-information'.

                if (helper.AddPackageFunctionForTableFunctionDmlActions)
                {
                    // Unlike the entity counter, this counter and its list live for the whole
                    // specification, so the package tolerance spans all of the specification's
                    // schema groups.
                    int operationsIgnored = 0;
                    var operationExceptions = new List<Exception>(0);

                    // Per schema
                    //
                    foreach (IGrouping<string, OpenApiOperationDescription> operationUrlsPerSchema in helper
                                 .GroupOperationsPerSchemaForPackageFunction(
                                     owner,
                                     executionOptions,
                                     swaggerSpecification,
                                     operationsUsedInFunctions))
                    {
                        // The grouping key is normalized to an identifier, with "actions" used
                        // when normalization gives null. With abbreviation "abc" and a null
                        // result, the package is "abc_actions".
                        string operationsKeyNormalized =
                            SqlUtility.NormalizeNameAsIdentifier(
                                owner,
                                executionOptions,
                                operationUrlsPerSchema.Key) ?? "actions";

                        string packageName =
                            $"{helper.Abbreviation}_{operationsKeyNormalized}";

                        try
                        {
                            // Functions are gathered per package, so function names only need to
                            // be unique within one package.
                            var packageFunctions = new PredefinedPackageFunctions();

                            // Per operation.
                            //
                            foreach (OpenApiOperationDescription openApiOperationDescription in
                                     operationUrlsPerSchema)
                            {
                                string? psqlFunctionName = null;
                                string? psqlFunctionNameOriginal = null;

                                try
                                {
                                    // Operations without an operation id are skipped without any
                                    // trace.
                                    if (!string.IsNullOrEmpty(openApiOperationDescription.Operation.OperationId))
                                    {
                                        (psqlFunctionName, var mustBeCreated, string? fallbackFunctionName)
                                            = helper.GetPSqlFunctionName(
                                                owner,
                                                executionOptions,
                                                openApiOperationDescription,
                                                packageName);

                                        // When the helper reports that no function must be
                                        // created, the operation is skipped.
                                        if (!mustBeCreated)
                                        {
                                            continue;
                                        }

                                        // A function name still null or empty fails with
                                        // itgensgr208, naming the operation id.
                                        if (string.IsNullOrEmpty(psqlFunctionName))
                                        {
                                            throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgensgr208",
                                                StringifyFormat.FormatSafe(
                                                    Helpers.Translations.GetTranslationOfKey(
                                                        owner,
                                                        executionOptions,
                                                        "fenladex_could_not_determine_psql_function_name_swagger_operation_par1"),
                                                    openApiOperationDescription.Operation.OperationId));
                                        }

                                        // Clashes inside the package get an underscore and a
                                        // number starting at 2. A second "get_info" becomes
                                        // "get_info_2", a third "get_info_3". Tables use the same
                                        // counting but without the underscore.
                                        psqlFunctionNameOriginal = psqlFunctionName;

                                        int psqlFunctionNameSuffix = 2;

                                        while (packageFunctions.ContainsKey(psqlFunctionName))
                                        {
                                            psqlFunctionName = $"{psqlFunctionNameOriginal}_{psqlFunctionNameSuffix}";

                                            psqlFunctionNameSuffix++;
                                        }

                                        // The owner name for the columns joins the package and
                                        // function names with a dot, for example
                                        // "abc_actions.get_info".
                                        string tableOrViewNameQuoted =
                                            packageName + "." + psqlFunctionName;

                                        var columns = new DatabaseColumnDefinitionCollection();

                                        // Only the schema of the first response entry is analysed.
                                        // With no responses at all, FirstOrDefault gives a default
                                        // pair whose Value is null, so analyzeSchema is null and
                                        // no columns come from a schema.
                                        var analyzeSchema =
                                            openApiOperationDescription.Operation.ActualResponses.FirstOrDefault()
                                                .Value?.Schema;

                                        if (analyzeSchema is not null)
                                        {
                                            // Compared with the table step, this schema walk has
                                            // no base path and no sanitized base path. The depth
                                            // limit is requested for no particular definition,
                                            // with no base-path change and a fresh set of added
                                            // parents.
                                            string? basePath = null;
                                            string? sanitizedBasePath = null;
                                            int maximumJsonPathLevel = helper.GetMaxJsonPathLevelFields(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                null);
                                            bool changeBasePath = false;
                                            var addedParents = new HashSet<string>();

                                            AddFieldsFromSwaggerSchema(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                helper,
                                                columns,
                                                tableOrViewNameQuoted,
                                                analyzeSchema,
                                                basePath,
                                                sanitizedBasePath,
                                                maximumJsonPathLevel,
                                                changeBasePath,
                                                helper.AddParentFieldsOnNestedTables,
                                                addedParents);
                                        }

                                        // The same fallback as for tables picks one column from
                                        // the content types, here those of the operation itself.
                                        // Partition and source columns are not added for functions
                                        // here.
                                        if (columns.Count == 0)
                                        {
                                            // Fix schema definition with fixed result values, but no result schema defined.
                                            List<string>? contentTypes = GetResponseContentTypes(openApiOperationDescription);

                                            if (contentTypes?.Any() is true &&
                                                contentTypes.All(type => new Regex("[a-zA-Z]{3,6} [a-zA-Z]{3,6}").IsMatch(type)))
                                            {
                                                helper.AddField(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    columns,
                                                    tableOrViewNameQuoted,
                                                    ResultType,
                                                    "string",
                                                    true,
                                                    description: "Outcome of operation as single plain text column.");
                                            }
                                            else
                                            {
                                                // Fixes certain APIs that don't provide a response schema and additionally a content type that doesn't match [char]+ [char]+.
                                                //
                                                List<string>? supportedContentTypes = GetResponseContentTypes(openApiOperationDescription);

                                                bool isTextContentType = supportedContentTypes?.Contains("text/plain") is true;
                                                bool isDocumentContentType = supportedContentTypes?.Contains("application/pdf") is true || supportedContentTypes?.Contains("application/octet-stream") is true;

                                                if (isTextContentType || isDocumentContentType)
                                                {
                                                    string type;
                                                    string category;
                                                    string description;

                                                    // Text is preferred when both text and a document
                                                    // type are listed.
                                                    if (isTextContentType)
                                                    {
                                                        type = "string";
                                                        category = TextType;
                                                        description = "Plain text document.";
                                                    }
                                                    else
                                                    {
                                                        type = "byte[]";
                                                        category = DocumentType;
                                                        description = "Binary document such as PDF.";
                                                    }

                                                    helper.AddField(
                                                        owner,
                                                        executionOptions,
                                                        sqlExecutionStep,
                                                        columns,
                                                        tableOrViewNameQuoted,
                                                        category,
                                                        type,
                                                        true,
                                                        description: description);

                                                }
                                                else
                                                {
                                                    // The same "DUMMY" column with value "X" and length
                                                    // 1 as for tables.
                                                    helper.AddField(
                                                        owner,
                                                        executionOptions,
                                                        sqlExecutionStep,
                                                        columns,
                                                        tableOrViewNameQuoted,
                                                        "DUMMY",
                                                        "string",
                                                        false,
                                                        getValueMethod: (sgwtxt, _, _, _, _, _, _, row, _, _) => "X",
                                                        maximumLength: 1,
                                                        description:
                                                        "Default column added since the specification specifies that no data is returned.");
                                                }
                                            }
                                        }

                                        // Parameters come from this operation, with the package
                                        // name as name argument and "p_" in both positions where
                                        // the table step passes null.
                                        TableFunctionParameterList? parameters = BuildTableFunctionParameters(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            helper,
                                            packageName,
                                            openApiOperationDescription,
                                            "p_",
                                            "p_");

                                        // Create a PSQL function for the Swagger operation.
                                        //

                                        string? inputParameterDefaultValue = null;

                                        // The tag ties the operation to its function. The default
                                        // value passed is always null here.
                                        var swaggerOperation = new SwaggerOperationTag(
                                            openApiOperationDescription,
                                            inputParameterDefaultValue);

                                        // Registers the operation as a pipelined table function.
                                        // Its rows are produced by the helper's
                                        // CallSwaggerOperationPSqlFunction, its columns are the
                                        // collected ones wrapped in an SQL column collection, and
                                        // the tag travels with it.
                                        PredefinedPackageFunction predefinedPackageFunction = packageFunctions.AddPipelinedTableFunction(
                                            owner,
                                            executionOptions,
                                            psqlFunctionName,
                                            openApiOperationDescription.Operation.Description,
                                            null,
                                            new PSqlFunctionProjection(helper.CallSwaggerOperationPSqlFunction),
                                            parameters,
                                            new SqlColumnDefinitionCollection(
                                                owner,
                                                executionOptions,
                                                columns
                                            ),
                                            swaggerOperation);

                                        // The back reference can only be set once
                                        // AddPipelinedTableFunction has returned the function.
                                        // After this line, the tag and the function point at each
                                        // other.
                                        swaggerOperation.PredefinedPackageFunction = predefinedPackageFunction;
                                    }
                                }
                                catch (Exception criErr)
                                {
                                    // Adds the final and the unsuffixed function name. Both stay
                                    // null when the failure occurs before the name is known.
                                    criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-function", psqlFunctionName);
                                    criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-function-original", psqlFunctionNameOriginal);

                                    throw;
                                }
                            } // Per operation.

                            // The description names the grouping key when there is one, for
                            // example "Package for orders operations that could not be mapped to a
                            // table."
                            string packageDescription;

                            if (!string.IsNullOrEmpty(operationUrlsPerSchema.Key))
                            {
                                packageDescription =
                                    $"Package for {operationUrlsPerSchema.Key} operations that could not be mapped to a table.";
                            }
                            else
                            {
                                packageDescription =
                                    "Package for operations that could not be mapped to a table.";
                            }

                            // A package without any function, for instance because every operation
                            // was skipped, is not added.
                            if (packageFunctions.Count > 0)
                            {
                                // With 'PXschemas/401'.Replace("/","_") the resulting package 'PXschemas_401_' could exist.
                                //
                                extraPackages.AddSafe(
                                    owner,
                                    executionOptions,
                                    packageName,
                                    new PredefinedPackage(
                                        owner,
                                        executionOptions,
                                        packageName,
                                        packageDescription,
                                        null,
                                        packageFunctions));
                            }
                        }
                        catch (Exception criErr)
                        {
                            // A failure anywhere in one package, including a rethrown function
                            // error, happens before the package is added, so none of its functions
                            // reach extraPackages.
                            criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-operation-key", operationsKeyNormalized);
                            criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-schema-default-package", packageName);

                            // A maximum of zero rethrows at once.
                            if (helper.SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError == 0)
                            {
                                throw;
                            }

                            // Failures are counted with the same greater-than rule as entities. A
                            // maximum of 1 lets one failed package per specification pass and
                            // throws on the second, with itgensgr207 as default code.
                            operationsIgnored++;

                            operationExceptions.Add(criErr);

                            if (operationsIgnored >
                                helper.SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError)
                            {
                                var criErrSimplified =
                                    ErrorConstants.SimplifyAggregateExceptions(
                                        owner,
                                        executionOptions,
                                        operationExceptions);

                                string code2 = criErrSimplified == null
                                    ? "itgensgr207"
                                    : criErrSimplified.GetMessageCode(
                                        owner,
                                        executionOptions,
                                        "itgensgr207");

                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    code2,
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_sgr207_user_message_par2"),
                                        helper.SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError,
                                        Helpers.Translations.GetTranslation(
                                            owner,
                                            executionOptions,
                                            helper.CommercialName)),
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_sgr207_hint_par1"),
                                        Helpers.Translations.GetTranslation(
                                            owner,
                                            executionOptions,
                                            helper.CommercialName)),
                                    innerException: criErrSimplified);
                            }

                            // A skipped package is logged, and the loop goes on with the next
                            // grouping key.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"The package '{packageName}' is ignored due to: {criErr}.",
                                "itgensgr205",
                                LoggingLevel.Warning);
                        }
                    }
                }

                // The packages gathered so far are handed over once per specification, after all its
                // tables are registered.
                helper.SetPackagesForSwaggerActions(owner, executionOptions, extraPackages);
            }
            catch (Exception criErr)
            {
                // The outermost catch attaches the document's identifying values, plus the info
                // version and title when Info exists, and always rethrows.
                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-swagger", swaggerDocument.Swagger);
                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-base-url", swaggerDocument.BaseUrl);
                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-type", swaggerDocument.SchemaType);
                criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-open-api", swaggerDocument.OpenApi);

                if (swaggerDocument.Info is not null)
                {
                    criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-info-version", swaggerDocument.Info.Version);
                    criErr.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-info-title", swaggerDocument.Info.Title);
                }

                throw;
            }
        }
    }
}
