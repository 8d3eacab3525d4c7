/*
 * Turns one or more parsed Swagger or OpenAPI specifications into Draritix metadata. Each group of
 * operations that describes one entity becomes a table or table function in the supplied metadata
 * container, with fields, optional partition columns, a primary key and insert, update and delete
 * permissions. When AddPackageFunctionForTableFunctionDmlActions is on, operations are also
 * grouped per schema into predefined packages of pipelined table functions, which are kept in
 * _defaultPackages. Control runs one specification at a time: the table pass records every
 * operation it used in operationDescriptors, and that list is handed to the package pass. Errors
 * per entity or per package are tolerated up to configured limits; all other errors gain context
 * in Exception.Data at each nesting level and are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Base functionality for Swagger or OpenAPI providers.
/// </summary>
public abstract partial class SwaggerProvider: JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Adds Draritix SQL entities based on the provided specification.
    /// </summary>
    private void AddSwaggerObjectDefinitionsToMetadata(GlobalState          globalState
    ,                                                  ExecutionOptions executionOptions
    ,                                                  SqlExecutionStep     sqlExecutionStep
    ,                                                  DataContainerMetadata dbms_metadata)
    {
        // Specifications are fetched with the container's connection attributes; when
        // DataContainer is null the null-conditional call passes null in their place. The Length
        // of the result later decides whether every specification shares MainCatalog or gets its
        // own catalog.
        var swaggerSpecifications =
            GetSwaggerSpecification
            (
                globalState
            ,   executionOptions
            ,   sqlExecutionStep
            ,   DataContainer?.GetConnectionAttributes
                (
                    globalState
                ,   executionOptions
                ,   true
                ,   out var insertPlaceholderToSaveChangesCommittedByCaller
                )
            );

        // Created once for all specifications, even when package functions are disabled; the
        // packages then stay empty.
        _defaultPackages =
            new PredefinedPackages();

        // Every specification adds to the same dbms_metadata and the same _defaultPackages, so
        // entities and packages from all specifications end up together after the loop.
        foreach (var swaggerSpecification in swaggerSpecifications)
        {
            // The parsed document supplies the trace data here and the error context attached in
            // the outermost catch below.
            var swaggerDocument = swaggerSpecification.SwaggerDocument;

            // A specification without a parsed document ends the run with itgensgr003 at once,
            // before any of its entities are added; it is not counted against the ignore limits.
            if (swaggerDocument == null)
            {
                throw new
                    DraritixSystemException
                    (
                        globalState
                    ,   executionOptions
                    ,   "itgensgr003"
                    ,   "Swagger document undefined."
                    );
            }

            // This try covers all work on one document, so any exception leaving it, including the
            // aggregated ones thrown when an ignore limit is exceeded, carries the document's
            // version and info fields in its Data.
            try
            {
                // Debug-level trace of the base URL, Swagger version, schema type and OpenAPI
                // version; it has no effect on the metadata built.
                DraritixTrace.WriteLine
                (
                    globalState
                ,   executionOptions
                ,   $"{swaggerDocument.BaseUrl} Swagger {swaggerDocument.Swagger} Open API type '{swaggerDocument.SchemaType}' version {swaggerDocument.OpenApi}."
                ,   "itgensgr090"
                ,   loggingLevel: LoggingLevel.Debug
                );

                // Info is optional in a document, so both the info trace and the later info
                // context in the catch only run when it is present.
                if (swaggerDocument.Info != null)
                {
                    var info = swaggerDocument.Info;

                    DraritixTrace.WriteLine
                    (
                        globalState
                    ,   executionOptions
                    ,   $"Title: {info.Title}, version {info.Version}, contact: {info.Contact}, terms of service: {info.TermsOfService}, license: {info.License}."
                    ,   "itgensgr091"
                    ,   loggingLevel: LoggingLevel.Debug
                    );

                    // Long descriptions are trimmed to 512 characters by CutOutWithEllipsis before
                    // tracing, which keeps one debug line bounded for large specification texts.
                    if (!string.IsNullOrEmpty(info.Description))
                    {
                        DraritixTrace.WriteLine
                        (
                            globalState
                        ,   executionOptions
                        ,   info.Description.CutOutWithEllipsis(512)
                        ,   "itgensgr092"
                        ,   loggingLevel: LoggingLevel.Debug
                        );
                    }
                }

                // The catalog is chosen once per specification and shared by every table created
                // from it; it is also part of the key used in the duplicate-name check below.
                string schemaCatalog;

                // With a single specification all entities go into MainCatalog; with two or more,
                // DetermineSchemaCatalog picks a catalog per specification, which keeps equally
                // named entities from different specifications in separate catalogs.
                if (swaggerSpecifications.Length == 1)
                {
                    schemaCatalog = MainCatalog;
                }
                else
                {
                    schemaCatalog = DetermineSchemaCatalog(globalState, executionOptions, swaggerSpecification);
                }

                // Collects every operation used by a table of this specification: the select
                // operation for each object added, plus insert, update and delete only when the
                // object was granted that capability. The list is then passed to
                // GroupOperationsPerSchemaForPackageFunction.
                var operationDescriptors =
                    new List<OpenApiOperationDescription>();

                // Operations arrive grouped by a schema key, which may be null; that key becomes
                // the SQL schema of the tables built from the group.
                foreach (var operationsPerSchema in GroupOperationsPerSchemaForTable(globalState
                                                                                   , executionOptions
                                                                                   , swaggerSpecification))
                {
                    // The raw group key is kept in the grouping; only this local copy is changed
                    // to its camel-case form.
                    var schemaForOperation = operationsPerSchema.Key;

                    // A null key stays null, so entities of an ungrouped set of operations get no
                    // schema name from this step; GetTableName may still return one.
                    schemaForOperation =
                        schemaForOperation == null
                            ? null
                            : schemaForOperation.GetCamelCaseName(globalState
                                                                , executionOptions);

                    // This try only tags escaping exceptions with the schema name, so failures
                    // that pass the per-entity tolerance can be traced to their schema group.
                    try
                    {
                        // statusCodeSsl counts entities skipped for specification errors and
                        // statusCodeExceptions keeps those errors. Both are recreated for each
                        // schema group, so the
                        // SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError limit
                        // applies per group and not per document.
                        int    statusCodeSsl     = 0;
                        var statusCodeExceptions = new List<Exception>();

                        // Each group carries one entity's name and its select, insert, update and
                        // delete operations; the select operation is read without a null check,
                        // while the other three are tested against null before use.
                        foreach (var operationGroup in GroupOperationsPerEntity(globalState
                                                                              , executionOptions, operationsPerSchema))
                        {
                            // The select operation drives table naming, columns, parameters and
                            // description; the others only matter for top-level objects further
                            // down.
                            var selectOperationDescription = operationGroup.SelectOperation;
                            var insertOperationDescription = operationGroup.InsertOperation;
                            var updateOperationDescription = operationGroup.UpdateOperation;
                            var deleteOperationDescription = operationGroup.DeleteOperation;

                            // The entity's path comes from the select operation; it is passed to
                            // AddSwaggerEntity and added as error context when the entity fails.
                            var path = selectOperationDescription.Path;

                            // One failing entity is handled by the catch below: it is either
                            // rethrown or skipped, and a skip also drops any objects of the entity
                            // that had not been added yet.
                            try
                            {
                                // Parameters of the select operation, without a name prefix; a
                                // non-empty list turns the entity into a table function, and the
                                // same list is stored on the object definition.
                                TableFunctionParameterList selectFunctionParameterList =
                                    GetTableFunctionParameterListFromSwaggerOperation
                                    (
                                        globalState
                                    ,   executionOptions
                                    ,   sqlExecutionStep
                                    ,   operationGroup.Name
                                    ,   selectOperationDescription, null, null
                                    );

                                // When both texts exist they are joined with a newline, summary
                                // first; otherwise whichever is non-empty is used, else null.
                                // Example: summary "List orders" and description "Returns all
                                // orders" give "List orders\nReturns all orders".
                                var description =
                                    !string.IsNullOrEmpty(selectOperationDescription.Operation.Description)
                                 && !string.IsNullOrEmpty(selectOperationDescription.Operation.Summary)
                                        ? selectOperationDescription.Operation.Summary + "\n" + selectOperationDescription.Operation.Description
                                        : !string.IsNullOrEmpty(selectOperationDescription.Operation.Description)
                                            ? selectOperationDescription.Operation.Description
                                            : !string.IsNullOrEmpty(selectOperationDescription.Operation.Summary)
                                                ? selectOperationDescription.Operation.Summary
                                                : null;

                                // An entity whose select operation takes at least one parameter
                                // becomes "tablefunction"; with no parameters, or a null list, it
                                // is a plain "table". The type later decides whether DML is
                                // blocked for body or path parameters.
                                var tableType =
                                    selectFunctionParameterList != null
                                 && selectFunctionParameterList.Count > 0
                                        ? "tablefunction"
                                        : "table";

                                if (!string.IsNullOrEmpty(description))
                                {
                                    // Line breaks written as <br/> are turned into real newlines
                                    // first, so they survive the markup stripping in the next
                                    // step.
                                    if (description.Contains("<br/>"))
                                    {
                                        description = description.Replace("<br/>", Environment.NewLine);
                                    }

                                    // Any remaining '<' is treated as HTML: the text is parsed by
                                    // HtmlAgilityPack and only the document's inner text is kept.
                                    // Example: "<b>Orders</b> list" becomes "Orders list".
                                    if (description.Contains('<'))
                                    {
                                        var doc = new HtmlDocument();
                                        doc.LoadHtml(description);
                                        description = doc.DocumentNode.InnerText;
                                    }
                                }

                                // Each tuple holds a status code, the response, its content type
                                // and its JSON schema. Materialising them to an array lets the
                                // Length check below tell whether the operation has just one
                                // response to map.
                                var statusAndResponses =
                                    GetResponsesToEnumerate(globalState, executionOptions, selectOperationDescription).ToArray();

                                // Each enumerated response may produce its own set of objects, so
                                // one select operation can give rise to several tables.
                                foreach (var statusAndResponse in statusAndResponses)
                                {
                                    var statusCode      = statusAndResponse.Item1;
                                    var response        = statusAndResponse.Item2;
                                    var contentType     = statusAndResponse.Item3;
                                    var responseSchema = statusAndResponse.Item4;

                                    // This try adds status code, content type and response path to
                                    // any failure for this response before it reaches the
                                    // entity-level handling.
                                    try
                                    {
                                        // A base path is only worked out when a response object
                                        // exists; without one, the object list is not filtered by
                                        // path.
                                        var basePathAbsolute =
                                            response != null
                                                ? GetBasePath(globalState, executionOptions, selectOperationDescription, response, responseSchema)
                                                : null;

                                        // Lists the object definitions found in the response
                                        // schema, each with its base path, its object base path
                                        // and a TopLevel flag.
                                        var objects = GetObjectDefinitionsFromJsonSchema(globalState
                                                                                       , executionOptions, responseSchema, basePathAbsolute, 5);

                                        // A response whose schema yields no objects adds nothing;
                                        // the loop moves on to the next status code.
                                        if (objects.Count == 0)
                                        {
                                            continue;
                                        }

                                        // With a base path, objects are kept only when
                                        // CaseInsensitiveSw holds between the object's base path
                                        // and the absolute base path in either order, which drops
                                        // objects from unrelated branches of the schema.
                                        if (!string.IsNullOrEmpty(basePathAbsolute))
                                        {
                                            objects =
                                                objects
                                                   .Where(tluple => tluple.BasePath.CaseInsensitiveSw(basePathAbsolute)
                                                                 || basePathAbsolute.CaseInsensitiveSw(
                                                                        tluple.BasePath))
                                                   .ToList();

                                            // When filtering removes every object, this response
                                            // contributes nothing and the next one is tried.
                                            if (objects.Count == 0)
                                            {
                                                continue;
                                            }
                                        }

                                        // Partition specificity depends only on the select
                                        // operation, so every object of this response is treated
                                        // the same way.
                                        var isPartitionSpecific =
                                            IsPartitionSpecific(selectOperationDescription);

                                        // When the operation has exactly one enumerated response,
                                        // the content type is not passed to GetTableName; with
                                        // several responses it is passed, giving GetTableName a
                                        // value that differs between responses of one operation.
                                        var singleObjectFoundFromStatusCodes =
                                            statusAndResponses.Length == 1;

                                        // Each remaining object becomes its own entity; names,
                                        // schema and context variables are reset per object so
                                        // error data always describes the current object.
                                        foreach (var objectBasePathTuple in objects)
                                        {
                                            // Declared outside the try so that the catch can
                                            // attach the name, schema and pre-mapping name worked
                                            // out so far, null if naming had not finished.
                                            string? tableFunctionName   = null;
                                            string? tableNamePremapping = null;

                                            // Starts from the group's camel-case schema;
                                            // GetTableName may replace it with another schema
                                            // name.
                                            var schemaName = schemaForOperation;

                                            try
                                            {
                                                bool shouldAdd;

                                                // Top-level objects are named without an object base
                                                // path, nested ones with their ObjectBasePath; in
                                                // both cases GetTableName returns the schema, the
                                                // table name, whether to add it and the pre-mapping
                                                // name.
                                                if (objectBasePathTuple.TopLevel)
                                                {
                                                    (schemaName, tableFunctionName, shouldAdd, tableNamePremapping)
                                                        = GetTableName
                                                        (
                                                            globalState
                                                        ,   executionOptions
                                                        ,   operationGroup
                                                        ,   !singleObjectFoundFromStatusCodes
                                                                ? contentType
                                                                : null
                                                        ,   schemaName
                                                        ,   null
                                                        );
                                                }
                                                else
                                                {
                                                    (schemaName, tableFunctionName, shouldAdd, tableNamePremapping)
                                                        = GetTableName
                                                        (
                                                            globalState
                                                        ,   executionOptions
                                                        ,   operationGroup
                                                        ,   !singleObjectFoundFromStatusCodes
                                                                ? contentType
                                                                : null
                                                        ,   schemaName
                                                        ,   objectBasePathTuple.ObjectBasePath
                                                        );
                                                }

                                                // GetTableName can exclude an object, which adds
                                                // nothing for it and moves straight to the next
                                                // object.
                                                if (!shouldAdd)
                                                {
                                                    continue;
                                                }

                                                // A name that is still empty after an add decision
                                                // is a specification error, reported with the select
                                                // operation's id in a translated message.
                                                if (string.IsNullOrEmpty(tableFunctionName))
                                                {
                                                    throw new
                                                        DraritixSystemException
                                                        (
                                                            globalState
                                                        ,   executionOptions
                                                        ,   "itgensgr133"
                                                        ,   ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey
                                                            (
                                                                globalState
                                                        ,   executionOptions
                                                        ,   "fenladex_could_not_determine_table_name_swagger_operation_par1"
                                                            )
                                                               .FormatSafe
                                                                (
                                                                    selectOperationDescription.Operation.OperationId
                                                                )
                                                        );
                                                }

                                                // Resource key for the plural caption, built from
                                                // the lower-cased name. Example: resource "crm" and
                                                // table "Orders" give
                                                // "{res:fenladex_crm_orders_plural}".
                                                var schemaNamePlural =
                                                    $"{{res:fenladex_{ShortNameResourceLower}_{tableFunctionName.ToLower()}_plural}}";

                                                // Only top-level objects act as updatable tables;
                                                // nested objects never receive the insert, update or
                                                // delete operations.
                                                var inUseAsTable     = objectBasePathTuple.TopLevel;
                                                // The unsuffixed name is kept so that each retry
                                                // builds its suffix from it rather than from an
                                                // already suffixed name.
                                                var oriTableFunctionName = tableFunctionName;

                                                // Counts up until no object with this catalog, this
                                                // name and a schema equal to schemaName ignoring
                                                // case exists; a null lookup result compares as not
                                                // true and ends the loop at once.
                                                for (var duplicate = 1;
                                                     dbms_metadata.GetObjectDefinitionsByName
                                                                   (globalState
                                                                  , executionOptions
                                                                  , schemaCatalog, schemaName, tableFunctionName)?.Any(objectDefinition => string.Equals(objectDefinition.Schema, schemaName, StringComparison.OrdinalIgnoreCase)) == true;
                                                     duplicate++)
                                                {
                                                    // The suffix is duplicate + 1, so numbering starts
                                                    // at 2: with "Orders" taken, the first retry tries
                                                    // "Orders2", then "Orders3". The plural resource key
                                                    // was built before this loop and keeps the
                                                    // unsuffixed name.
                                                    tableFunctionName = $"{oriTableFunctionName}{duplicate + 1}";
                                                }

                                                // Registers the entity in dbms_metadata under the
                                                // chosen catalog, schema and unique name; insert,
                                                // update and delete operations are passed only for
                                                // top-level objects, and a missing content type
                                                // falls back to "application/json; charset=utf-8".
                                                var swaggerObjectDefinition =
                                                    AddSwaggerEntity(
                                                        globalState
                                                    ,   executionOptions
                                                    ,   sqlExecutionStep
                                                    ,   dbms_metadata
                                                    ,   schemaCatalog
                                                    ,   schemaName
                                                    ,   tableFunctionName
                                                    ,   tableType
                                                    ,   schemaNamePlural
                                                    ,   path
                                                    ,   null /* createTableStatement */
                                                    ,   null
                                                    ,   isPartitionSpecific
                                                    ,   null
                                                    ,   ODataFieldSelectionMethod.All
                                                    ,   null
                                                    ,   null
                                                    ,   null
                                                    ,   null
                                                    ,   null
                                                    ,   selectOperationDescription
                                                    ,   inUseAsTable
                                                            ? insertOperationDescription
                                                                     : null
                                                    ,   inUseAsTable
                                                            ? updateOperationDescription
                                                                     : null
                                                    ,   inUseAsTable
                                                            ? deleteOperationDescription
                                                                     : null
                                                    ,   responseSchema
                                                    ,   contentType ?? "application/json; charset=utf-8"
                                                    ,   objectBasePathTuple.ObjectBasePath
                                                    ,   selectFunctionParameterList, null
                                                    ,   null
                                                    ,   null, true, false, false, false, null
                                                   ,   null
                                                   ,   null
                                                   ,   description
                                                   ,     true /* verifyFilterForPrimaryKeyInMetadataRequest */
                                                   ,   tableNamePremapping);

                                                // The select operation is recorded once per object
                                                // added, so an operation that produced several
                                                // objects appears several times in the list.
                                                operationDescriptors.Add(selectOperationDescription);

                                                // Without a response schema there are no JSON fields
                                                // to add; the empty-field fallback below then
                                                // supplies a column.
                                                if (responseSchema != null)
                                                {
                                                    // The entity's full qualified name is the parent
                                                    // name for the columns and subtables created from
                                                    // the schema.
                                                    var fullQualifiedName = swaggerObjectDefinition.GetFullQualifiedName(globalState
                                                                                                                 , executionOptions
                                                                                                                 , sqlExecutionStep);

                                                    // The depth limit for nested fields is taken from
                                                    // the object definition itself.
                                                    var maxDepthFields = GetMaxDepthFields(globalState
                                                                                          , executionOptions
                                                                                          , sqlExecutionStep
                                                                                          , swaggerObjectDefinition);

                                                    // A fresh set is passed for each object, so
                                                    // duplicate tracking of parent fields never carries
                                                    // over between objects.
                                                    AddFieldAndSubtableFieldsFromJsonSchema(globalState
                                                                                            , executionOptions
                                                                                            , sqlExecutionStep
                                                                                            , swaggerObjectDefinition
                                                                                            , fullQualifiedName, responseSchema
                                                                                            , objectBasePathTuple
                                                                                            .ObjectBasePath
                                                                                            , objectBasePathTuple
                                                                                            .BasePath
                                                                                            , maxDepthFields
                                                                                            , false, AddParentFieldsOnNestedTables, new HashSet<string>());
                                                }

                                                // These fields serve both the empty check and,
                                                // later, the primary key lookup; they are read
                                                // before any fallback or partition column is added.
                                                var fieldDefinitions = swaggerObjectDefinition
                                                    .GetFields(globalState, executionOptions
                                                             , sqlExecutionStep);

                                                // An entity always ends up with at least one column:
                                                // when the schema gave none, the media types
                                                // declared for the select operation choose a
                                                // fallback column.
                                                if (fieldDefinitions.Count == 0)
                                                {
                                                    // See SAP for examples of types that could not be defined.
                                                    var types = GetResponseConstraintMediaTypes(swaggerObjectDefinition
                                                                                               .SelectOperation);

                                                    // When every declared type is a problem JSON type, a
                                                    // nullable RESULT string column is added. If the
                                                    // media type list is empty, All is true for it, so
                                                    // RESULT is chosen too; a null list makes the test
                                                    // false.
                                                    if (types?.All(type => type.IsApplicationProblemJson()) == true)
                                                    {
                                                        AddField(globalState
                                                               , executionOptions
                                                               , sqlExecutionStep
                                                               , swaggerObjectDefinition
                                                               , "RESULT"
                                                               , "string"
                                                               , true /* nullable */
                                                               , defaultValue: null
                                                               , description: "Outcome of operation as single plain text column.");
                                                    } else if (types?.Contains("text/plain") == true
                                                            || types?.Contains("application/pdf") == true
                                                            || types?.Contains("application/octet-stream") == true)
                                                    {
                                                        // Document download.
                                                        var resultType = types.Contains("text/plain")
                                                                                   ? "string"
                                                                                   : "byte[]";
                                                        // text/plain takes precedence: a list with both
                                                        // "text/plain" and "application/pdf" gives a
                                                        // nullable TEXT string column, while
                                                        // "application/pdf" or "application/octet-stream"
                                                        // alone gives a DOCUMENT byte[] column.
                                                        var resultName = types.Contains("text/plain")
                                                                                   ? "TEXT"
                                                                                   : "DOCUMENT";
                                                        var resultDescription = types.Contains("text/plain")
                                                                                    ? "Plain text document."
                                                                                    : "Binary document such as PDF.";

                                                        // The download column is nullable with no value
                                                        // getter, unlike the DUMMY column below.
                                                        AddField(globalState
                                                               , executionOptions
                                                               , sqlExecutionStep
                                                               , swaggerObjectDefinition
                                                               , resultName
                                                               , resultType
                                                               , true /* nullable */
                                                               , defaultValue: null
                                                               , description: resultDescription);
                                                    }
                                                    else
                                                    {
                                                        // NetSuite Financial report returns a single word 'OK'
                                                        // which results in No fields for the object.
                                                        // NetSuite scripting returns no content at all.
                                                        // Both examples don't return JSON, so we just return the standard 'DUMMY'.
                                                        AddField(globalState
                                                               , executionOptions
                                                               , sqlExecutionStep
                                                               , swaggerObjectDefinition
                                                               , "DUMMY"
                                                               , "string"
                                                               , false /* nullable */
                                                               , defaultValue: null
                                                               , getValueDelegate:
                                                                                   (globalState
                                                                                  , executionOptions
                                                                                  , sqlExecutionStep
                                                                                  , databaseColumn) => "X"
                                                               , maximumSize: "X".Length
                                                               , description:
                                                               "Default column added since the specification specifies that no data is returned.");
                                                    }
                                                }

                                                // Partition-specific tables get two extra
                                                // non-nullable string columns whose values come from
                                                // GetPartitionCode and GetPartitionName, limited to
                                                // the configured maximum lengths.
                                                if (isPartitionSpecific)
                                                {
                                                    // Both column names must be configured; either one
                                                    // missing stops with itgensgr036 or itgensgr037,
                                                    // naming the table.
                                                    if (string.IsNullOrEmpty(PartitionCodeColumnName)){
                                                          throw new
                                                              DraritixSystemException
                                                              (
                                                                  globalState
                                                              ,   executionOptions
                                                              ,   "itgensgr036"
                                                              ,   $"Table '{tableFunctionName}' is partition specific, but no partition code column name defined."
                                                              );
                                                    }

                                                    if (string.IsNullOrEmpty(PartitionNameColumnName)){
                                                          throw new
                                                              DraritixSystemException
                                                              (
                                                                  globalState
                                                              ,   executionOptions
                                                              ,   "itgensgr037"
                                                              ,   $"Table '{tableFunctionName}' is partition specific, but no partition name column name defined."
                                                              );
                                                    }

                                                    // The partition code column comes first, before the
                                                    // name column, in the order fields are added.
                                                    AddField(globalState
                                                           , executionOptions
                                                           , sqlExecutionStep
                                                           , swaggerObjectDefinition
                                                           , PartitionCodeColumnName
                                                           , "string"
                                                           , false /* nullable */
                                                           , defaultValue: null
                                                           , getValueDelegate: GetPartitionCode
                                                           , maximumSize: PartitionCodeMaximumLength
                                                           , description: "Partition code, segmenting the data.");

                                                    AddField(globalState
                                                           , executionOptions
                                                           , sqlExecutionStep
                                                           , swaggerObjectDefinition
                                                           , PartitionNameColumnName
                                                           , "string"
                                                           , false /* nullable */
                                                           , defaultValue: null
                                                           , getValueDelegate: GetPartitionName
                                                           , maximumSize: PartitionNameMaximumLength
                                                           , description: "Name of the partition.");
                                                }

                                                // The primary key field name is derived from the
                                                // operation group and response; top-level and nested
                                                // objects may get different answers through the last
                                                // argument.
                                                var primaryKeyField =
                                                    GetPrimaryKeyFieldOfSwaggerOperation
                                                    (
                                                        globalState
                                                    ,   executionOptions
                                                    ,   sqlExecutionStep
                                                    ,   swaggerObjectDefinition
                                                    ,   operationGroup
                                                    ,   response
                                                    ,   responseSchema
                                                    ,   objectBasePathTuple.TopLevel
                                                    );

                                                // A table function with any body or path parameter
                                                // never gets insert, update or delete, whatever
                                                // operations the group offers.
                                                if (swaggerObjectDefinition.TableType == "tablefunction"
                                                 && swaggerObjectDefinition.TableFunctionParameters != null
                                                 && swaggerObjectDefinition.TableFunctionParameters.Any(o =>
                                                        o.In == "body" || o.In == "path"))
                                                {
                                                    // No function insert, update or delete for these objects.
                                                    // A body could be for a function, but the function has path parameter(s).
                                                    // - SAP
                                                    swaggerObjectDefinition.CanInsert = false;
                                                    swaggerObjectDefinition.CanUpdate = false;
                                                    swaggerObjectDefinition.CanDelete = false;
                                                }
                                                else
                                                {
                                                    // Insert needs a top-level object and an insert
                                                    // operation; it does not depend on a primary key.
                                                    swaggerObjectDefinition.CanInsert = inUseAsTable && insertOperationDescription != null;

                                                    // Update and delete need a primary key field name;
                                                    // when none is found both are off.
                                                    if (!string.IsNullOrEmpty(primaryKeyField))
                                                    {
                                                        // The primary key must match a column of the entity;
                                                        // only then is it stored on the definition and
                                                        // update and delete enabled.
                                                        if (fieldDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(globalState
                                                                                                                         , executionOptions
                                                                                                                         , primaryKeyField
                                                                                                                         , true) != null)
                                                        {
                                                            // PrimaryKeyField is set only on this branch, so
                                                            // entities without a matching key column keep
                                                            // whatever value the definition had from
                                                            // construction.
                                                            swaggerObjectDefinition.PrimaryKeyField = primaryKeyField;

                                                            // Like insert, update and delete also need a
                                                            // top-level object and the matching operation.
                                                            swaggerObjectDefinition.CanUpdate = inUseAsTable && updateOperationDescription != null;
                                                            swaggerObjectDefinition.CanDelete = inUseAsTable && deleteOperationDescription != null;
                                                        }
                                                        else
                                                        {
                                                            // The full name is looked up only to label the
                                                            // warning and to tie it to the entity through
                                                            // swaggerObjectFullName.
                                                            var fqn = swaggerObjectDefinition.GetFullQualifiedName(globalState
                                                                                                                 , executionOptions
                                                                                                                 , sqlExecutionStep);

                                                            // A named key that is missing from the columns is
                                                            // not an error: the entity stays readable and
                                                            // insertable, with a warning.
                                                            DraritixTrace.WriteLine
                                                            (
                                                                globalState
                                                            ,   executionOptions
                                                            ,   $"Primary key field '{primaryKeyField}' can't be found in the object metadata of '{fqn}'."
                                                            ,   "itgensgr149"
                                                            ,   loggingLevel:           LoggingLevel.Warning
                                                            ,   swaggerObjectFullName: fqn
                                                            );

                                                            // Without a matching key column there is no way to
                                                            // address a row, so update and delete are turned
                                                            // off.
                                                            swaggerObjectDefinition.CanUpdate = false;
                                                            swaggerObjectDefinition.CanDelete = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // No key name at all also turns update and delete
                                                        // off.
                                                        swaggerObjectDefinition.CanUpdate = false;
                                                        swaggerObjectDefinition.CanDelete = false;
                                                    }
                                                }

                                                // Only operations that the entity may actually
                                                // perform are recorded; a DML operation of an object
                                                // without that capability is left out of
                                                // operationDescriptors.
                                                if (swaggerObjectDefinition.CanInsert
                                                 && insertOperationDescription != null)
                                                {
                                                    operationDescriptors.Add(insertOperationDescription);
                                                }

                                                if (swaggerObjectDefinition.CanUpdate
                                                 && updateOperationDescription != null)
                                                {
                                                    operationDescriptors.Add(updateOperationDescription);
                                                }

                                                if (swaggerObjectDefinition.CanDelete
                                                 && deleteOperationDescription != null)
                                                {
                                                    operationDescriptors.Add(deleteOperationDescription);
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                // Object-level context: table name, schema and
                                                // pre-mapping name as far as they were worked out
                                                // before the failure.
                                                e.Data.AddOrKeepUntyped(globalState
                                                                      , executionOptions
                                                                      , "draritix-swagger-schema-table-name"
                                                                      , tableFunctionName);

                                                e.Data.AddOrKeepUntyped(globalState
                                                                      , executionOptions
                                                                      , "draritix-swagger-schema-schema-name"
                                                                      , schemaName);

                                                e.Data.AddOrKeepUntyped(globalState
                                                                      , executionOptions
                                                                      , "draritix-swagger-schema-table-name-premapping"
                                                                      , tableNamePremapping);

                                                // A bare throw keeps the original stack trace; the
                                                // exception then reaches the response-level catch,
                                                // which adds its own context.
                                                throw;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Response-level context: status code, content type and
                                        // the response's document path, null when there was no
                                        // response.
                                        e.Data.AddOrKeepUntyped(globalState
                                                              , executionOptions
                                                              , "draritix-swagger-schema-status-code"
                                                              , statusCode);

                                        e.Data.AddOrKeepUntyped(globalState
                                                              , executionOptions
                                                              , "draritix-swagger-schema-response-content-type"
                                                              , contentType);

                                        e.Data.AddOrKeepUntyped(globalState
                                                              , executionOptions
                                                              , "draritix-swagger-schema-response-path"
                                                              , response?.DocumentPath);

                                        // Rethrown to the entity-level catch, which decides
                                        // between skipping the entity and aborting.
                                        throw;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Entity-level context: the select operation's path and the
                                // group's entity name.
                                e.Data.AddOrKeepUntyped(globalState
                                                      , executionOptions
                                                      , "draritix-swagger-schema-url"
                                                      , path);

                                e.Data.AddOrKeepUntyped(globalState
                                                      , executionOptions
                                                      , "draritix-swagger-schema-entity-name"
                                                      , operationGroup.Name);

                                // A limit of 0 means no tolerance: the first failing entity aborts
                                // the whole run.
                                if (SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError == 0)
                                {
                                    throw;
                                }
                                else
                                {
                                    // Otherwise the failure is counted and kept. Example with a
                                    // limit of 2: the first and second failures are traced and
                                    // skipped, and the third makes the count 3, which exceeds 2
                                    // and aborts. A negative limit makes even the first failure
                                    // exceed it.
                                    statusCodeSsl++;
                                    statusCodeExceptions.Add(e);

                                    if (statusCodeSsl > SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError)
                                    {
                                        // All kept errors of this schema group, including the one
                                        // just caught, are condensed into one inner exception.
                                        var exceptionCondensed =
                                            ErrorConstants.SimplifyAggregateExceptions
                                            (
                                                globalState
                                            ,   executionOptions
                                            ,   statusCodeExceptions
                                            );

                                        // itgensgr206 reports the configured limit formatted with
                                        // thousands separators, with the condensed errors as inner
                                        // exception.
                                        throw
                                            new DraritixSystemException
                                            (
                                                globalState
                                            ,   executionOptions
                                            ,   "itgensgr206"
                                            ,   $"There are more errors than the {SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError:N0} allowed when handling the entities."
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   exceptionCondensed
                                            );
                                    }

                                    // Within the limit, the entity is dropped, and the trace
                                    // carries the full exception text; processing moves on to the
                                    // next entity.
                                    DraritixTrace.WriteLine
                                    (
                                        globalState
                                    ,   executionOptions
                                    ,   $"The entity '{operationGroup.Name}' is ignored due to: {e}."
                                    ,   "itgensgr204"
                                    );
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Schema context is attached before rethrowing; entity errors that were
                        // skipped never reach this catch.
                        e.Data.AddOrKeepUntyped(globalState
                                              , executionOptions
                                              , "draritix-swagger-schema-name"
                                              , schemaForOperation);

                        throw;
                    }
                }

                // The package pass runs only when this option is on; otherwise _defaultPackages
                // stays empty for this specification.
                if (AddPackageFunctionForTableFunctionDmlActions)
                {
                    // operationSsl and operationExceptions are created once per specification, so
                    // the package error limit counts across all packages of one document, unlike
                    // the per-group entity counter.
                    int    operationSsl     = 0;
                    var operationExceptions = new List<Exception>();

                    // Groups are built from the specification together with the operations already
                    // used by tables.
                    foreach (var operationsPerSchema in GroupOperationsPerSchemaForPackageFunction(globalState
                                                                                                 , executionOptions, swaggerSpecification, operationDescriptors)){
                        // The group key is normalised into an identifier; a null result falls back
                        // to "actions".
                        var schema = SqlUtility.NormalizeNameAsIdentifier
                            (globalState, executionOptions, operationsPerSchema.Key) ?? "actions";

                        // Example: Abbreviation "crm" and a null normalised key give
                        // "crm_actions". The same name is the dictionary key in _defaultPackages
                        // and the prefix of each function's declared type name.
                        var defaultPackageName = Abbreviation + "_" + schema;

                        // This try covers the whole package, so a failure in any one function
                        // discards the package: the package is only added after its loop finishes.
                        try
                        {
                            // Functions of one package are collected here; the function name
                            // uniqueness check below only looks inside this collection.
                            var functions = new PredefinedPackageFunctions();

                            // Each operation of the group may become one pipelined table function
                            // of the package.
                            foreach (var operationDescriptor in operationsPerSchema)
                            {
                                // Kept outside the try so that the catch can record the final and
                                // the unsuffixed function name, null when naming had not been
                                // reached.
                                string? psqlFunctionName = null;
                                string? originalPsqlFunctionName = null;

                                // This try only attaches function names to a failure before
                                // passing it to the package-level catch.
                                try
                                {
                                    // An operation without an OperationId is passed over silently:
                                    // it gets no function and no error.
                                    if (!string.IsNullOrEmpty(operationDescriptor.Operation.OperationId))
                                    {
                                        (psqlFunctionName, var shouldAdd, _) = GetPSqlFunctionName(globalState, executionOptions, operationDescriptor, defaultPackageName);

                                        // GetPSqlFunctionName can exclude an operation, which
                                        // leaves it out of the package.
                                        if (!shouldAdd)
                                        {
                                            continue;
                                        }

                                        // An empty name after an add decision is reported with the
                                        // operation id in a translated message.
                                        if (string.IsNullOrEmpty(psqlFunctionName))
                                        {
                                            throw new
                                                DraritixSystemException
                                                (
                                                    globalState
                                                ,   executionOptions
                                                ,   "itgensgr208"
                                                ,   ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey
                                                    (
                                                        globalState
                                                ,   executionOptions
                                                ,   "fenladex_could_not_determine_psql_function_name_swagger_operation_par1"
                                                    )
                                                       .FormatSafe
                                                        (
                                                            operationDescriptor.Operation.OperationId
                                                        )
                                                );
                                        }

                                        // The unsuffixed name is kept so each retry builds its
                                        // suffix from it.
                                        originalPsqlFunctionName = psqlFunctionName;

                                        // Retries until the name is unused in this package's
                                        // functions.
                                        for (var duplicate = 1;
                                             functions.ContainsKey(psqlFunctionName);
                                             duplicate++)
                                        {
                                            // Numbering starts at 2 with an underscore: with
                                            // "get_orders" taken, the next tries are
                                            // "get_orders_2", then "get_orders_3".
                                            psqlFunctionName = $"{originalPsqlFunctionName}_{duplicate + 1}";
                                        }

                                        // CANNOT get meaningful name usable for function producing table.
                                        var declaredTypeName
                                            = defaultPackageName + "." + psqlFunctionName;

                                        // This definition is not added to dbms_metadata; it only
                                        // collects the result columns of the function. Its name
                                        // and description are the declared type name, and it is
                                        // given the operation together with the first response's
                                        // schema.
                                        SwaggerObjectDefinition objectDefinition =
                                            new SwaggerObjectDefinition
                                            (
                                                globalState
                                            ,   executionOptions
                                            ,   "x" /* Provider */
                                            ,   "x" /* Name */
                                            ,   "x" /* Catalog */
                                            ,   "x" /* Schema */
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   ODataFieldSelectionMethod.All
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   declaredTypeName
                                            ,   "table" /* TableType */
                                            ,   null
                                            ,   declaredTypeName /* Description */
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   "x"
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   true
                                            ,   false
                                            ,   false
                                            ,   false
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   false
                                            ,   "x"
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   false
                                            ,   operationDescriptor
                                            ,   null
                                            ,   null
                                            ,   null
                                            ,   operationDescriptor.Operation.ActualResponses.FirstOrDefault().Value?.Schema /* Input for DDL Metadata */
                                            ,   "x" /* ContentType */
                                            ,   null
                                            ,   null
                                            );

                                        // ActualResponses is read with FirstOrDefault; when there
                                        // are no responses the default pair has a null Value, so
                                        // the null-conditional gives a null schema and no JSON
                                        // fields are added.
                                        var jsonSchema = operationDescriptor.Operation.ActualResponses.FirstOrDefault().Value?.Schema;

                                        // Only a schema that exists yields columns; otherwise the
                                        // fallback below provides one.
                                        if (jsonSchema != null)
                                        {
                                            // Function results are a root level: there is no
                                            // parent column path and no parent qualified name.
                                            string fullQualifiedNameParent   = null;
                                            string columnPathParent          = null;

                                            // Depth limits come from the temporary definition,
                                            // just as for tables.
                                            var maxDepthFields =
                                                GetMaxDepthFields(globalState, executionOptions, sqlExecutionStep, objectDefinition);

                                            // Passed as false: the function's result fields are
                                            // built without path parameter handling.
                                            var hasPathParameters = false;

                                            // A fresh set per function, so parent fields are never
                                            // shared between functions.
                                            HashSet<string> parentFieldsExcludingDuplicates = new();

                                            AddFieldAndSubtableFieldsFromJsonSchema
                                            (
                                                globalState
                                            ,   executionOptions
                                            ,   sqlExecutionStep
                                            ,   objectDefinition
                                            ,   declaredTypeName
                                            ,   jsonSchema
                                            ,   columnPathParent
                                            ,   fullQualifiedNameParent
                                            ,   maxDepthFields
                                            ,   hasPathParameters
                                            ,   AddParentFieldsOnNestedTables, parentFieldsExcludingDuplicates
                                            );
                                        }

                                        // Same fallback rule as for tables: with no fields, the
                                        // operation's media types choose RESULT, TEXT, DOCUMENT or
                                        // DUMMY.
                                        var fieldDefinitions = objectDefinition.GetFields(globalState, executionOptions, sqlExecutionStep);

                                        if (fieldDefinitions.Count == 0)
                                        {
                                            // See SAP for examples of types that could not be defined.
                                            var types = GetResponseConstraintMediaTypes(operationDescriptor);

                                            // As for tables, an empty media type list also
                                            // satisfies All and leads to the RESULT column.
                                            if (types?.All(type => type.IsApplicationProblemJson()) == true)
                                            {
                                                AddField(
                                                    globalState
                                                ,   executionOptions
                                                ,   sqlExecutionStep
                                                ,   objectDefinition
                                                ,   "RESULT"
                                                ,   "string"
                                                ,   true /* nullable */
                                                ,   defaultValue: null
                                                ,   description: "Outcome of operation as single plain text column."
                                                );
                                            }
                                            else if (types?.Contains("text/plain") == true
                                                  || types?.Contains("application/pdf") == true
                                                  || types?.Contains("application/octet-stream") == true)
                                            {
                                                // Document download.
                                                var resultType = types.Contains("text/plain")
                                                                     ? "string"
                                                                     : "byte[]";
                                                // text/plain wins when present next to a binary
                                                // type, giving TEXT as string; otherwise DOCUMENT as
                                                // byte[].
                                                var resultName = types.Contains("text/plain")
                                                                     ? "TEXT"
                                                                     : "DOCUMENT";
                                                var resultDescription = types.Contains("text/plain")
                                                                    ? "Plain text document."
                                                                    : "Binary document such as PDF.";

                                                // A nullable column without a value getter, the same
                                                // as the table variant.
                                                AddField(globalState
                                                       , executionOptions
                                                       , sqlExecutionStep
                                                       , objectDefinition
                                                       , resultName
                                                       , resultType
                                                       , true /* nullable */
                                                       , defaultValue: null
                                                       , description: resultDescription);
                                            }
                                            else
                                            {
                                                // NetSuite Financial report returns a single word 'OK'
                                                // which results in No fields for the object.
                                                // NetSuite scripting returns no content at all.
                                                // Both examples don't return JSON, so we just return the standard 'DUMMY'.
                                                AddField(globalState
                                                       , executionOptions
                                                       , sqlExecutionStep
                                                       , objectDefinition
                                                       , "DUMMY"
                                                       , "string"
                                                       , false /* nullable */
                                                       , defaultValue: null
                                                       , getValueDelegate: (globalState
                                                                          , executionOptions
                                                                          , sqlExecutionStep
                                                                          , databaseColumn) => "X"
                                                       , maximumSize: "X".Length
                                                       , description:
                                                       "Default column added since the specification specifies that no data is returned.");
                                            }
                                        }

                                        // Fields are read again after the fallback step, and these
                                        // become the result columns of the pipelined function.
                                        var objectDefinitionFieldDescriptors =
                                            objectDefinition.GetFields(globalState, executionOptions, sqlExecutionStep);

                                        // The operation's parameters become the function's input
                                        // parameters, each prefixed with "p_", with the package
                                        // name given where the table pass uses the entity name.
                                        var inDatabaseColumnDefinitionCollection =
                                            GetTableFunctionParameterListFromSwaggerOperation
                                            (
                                                globalState
                                            ,   executionOptions
                                            ,   sqlExecutionStep
                                            ,   defaultPackageName  /* Cannot use something useful. */
                                            ,   operationDescriptor
                                            ,   "p_"                /* parameterPrefix */
                                            ,   null                /* outsideOperationPath */
                                            );

                                        // No function schema is set here, so the tag is created
                                        // with a null schema name.
                                        string? functionSchemaName = null;

                                        // The tag carries the operation into the function and must
                                        // exist first, because it is an argument of the function's
                                        // creation.
                                        var functionTag =
                                            new SwaggerFunctionTag(operationDescriptor, functionSchemaName);

                                        // Registers a pipelined table function with the
                                        // operation's description, input parameters, result
                                        // columns and the tag; ExecuteSwaggerPackageFunction is
                                        // the delegate run for it.
                                        PredefinedPackageFunction function =
                                            functions.AddPipelinedTableFunction
                                            (
                                                globalState
                                            ,
                                                executionOptions
                                            ,   psqlFunctionName
                                            ,
                                                operationDescriptor.Operation.Description
                                            ,   null
                                            ,   ExecuteSwaggerPackageFunction
                                            ,   inDatabaseColumnDefinitionCollection
                                            ,   objectDefinitionFieldDescriptors
                                            ,   functionTag
                                            );

                                        // Closes the link in the other direction: the tag now
                                        // refers back to the function built with it.
                                        functionTag.DefaultPackageFunction = function;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Function context is added before the failure reaches the
                                    // package-level catch.
                                    e.Data.AddOrKeepUntyped(globalState
                                                          , executionOptions
                                                          , "draritix-swagger-schema-function"
                                                          , psqlFunctionName);

                                    e.Data.AddOrKeepUntyped(globalState
                                                          , executionOptions
                                                          , "draritix-swagger-schema-function-original"
                                                          , originalPsqlFunctionName);

                                    // Rethrown so the package-level handling decides between
                                    // skipping the package and aborting.
                                    throw;
                                }
                            }

                            // The description names the group key when it is non-empty, else it
                            // uses the general wording.
                            var description =
                                !string.IsNullOrEmpty(operationsPerSchema.Key)
                                    ? $"Package for {operationsPerSchema.Key} operations that could not be mapped to a table."
                                    : "Package for operations that could not be mapped to a table.";

                            // A package with no functions, for instance when every operation
                            // lacked an id or was excluded, is not added.
                            if (functions.Count > 0)
                            {
                                // The package is stored under its name in the shared
                                // _defaultPackages created at the start of the method.
                                _defaultPackages.Add
                                (
                                    defaultPackageName
                                ,   new PredefinedPackage
                                    (
                                        globalState
                                    ,   executionOptions
                                    ,   defaultPackageName
                                    ,   description
                                    ,   null
                                    ,   functions
                                    )
                                );
                            }
                        }
                        catch (Exception e)
                        {
                            // Package context: the normalised schema and the package name.
                            e.Data.AddOrKeepUntyped(globalState
                                                  , executionOptions
                                                  , "draritix-swagger-schema-operation-key"
                                                  , schema);

                            e.Data.AddOrKeepUntyped(globalState
                                                  , executionOptions
                                                  , "draritix-swagger-schema-default-package"
                                                  , defaultPackageName);

                            // A limit of 0 means the first failing package aborts the run.
                            if (SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError == 0)
                            {
                                throw;
                            }
                            else
                            {
                                // Otherwise the failure is counted across the whole specification.
                                // Example with a limit of 1: the first failing package is skipped,
                                // and the second makes the count 2, which exceeds 1 and aborts.
                                operationSsl++;
                                operationExceptions.Add(e);

                                // Exceeding the limit condenses all kept package errors into one
                                // inner exception.
                                if (operationSsl > SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError)
                                {
                                    var exceptionCondensed =
                                        ErrorConstants.SimplifyAggregateExceptions
                                        (
                                            globalState
                                        ,   executionOptions
                                        ,   operationExceptions
                                        );

                                    // itgensgr207 reports the configured operation limit, with the
                                    // condensed errors as inner exception.
                                    throw
                                        new DraritixSystemException
                                        (
                                            globalState
                                        ,   executionOptions
                                        ,   "itgensgr207"
                                        ,   $"There are more errors than the {SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError:N0} allowed when handling the operations."
                                        ,   null
                                        ,   null
                                        ,   null
                                        ,   exceptionCondensed
                                        );
                                }

                                // Within the limit, the whole package is dropped with a trace of
                                // the full exception, and the next group is processed.
                                DraritixTrace.WriteLine
                                (
                                    globalState
                                ,   executionOptions
                                ,   $"The package '{defaultPackageName}' is ignored due to: {e}."
                                ,   "itgensgr205"
                                );
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Document context is attached to every exception leaving the specification,
                // whether it came from tables, packages or an exceeded limit.
                exception.Data.AddOrKeepUntyped(globalState
                                              , executionOptions
                                              , "draritix-swagger-swagger"
                                              , swaggerDocument.Swagger);

                exception.Data.AddOrKeepUntyped(globalState
                                              , executionOptions
                                              , "draritix-swagger-base-url"
                                              , swaggerDocument.BaseUrl);

                exception.Data.AddOrKeepUntyped(globalState
                                              , executionOptions
                                              , "draritix-swagger-type"
                                              , swaggerDocument.SchemaType);

                exception.Data.AddOrKeepUntyped(globalState
                                              , executionOptions
                                              , "draritix-swagger-open-api"
                                              , swaggerDocument.OpenApi);

                // Info fields are only added when the document has an Info section, matching the
                // trace at the start.
                if (swaggerDocument.Info != null)
                {
                    exception.Data.AddOrKeepUntyped(globalState
                                                  , executionOptions
                                                  , "draritix-swagger-info-version"
                                                  , swaggerDocument.Info.Version);

                    exception.Data.AddOrKeepUntyped(globalState
                                                  , executionOptions
                                                  , "draritix-swagger-info-title"
                                                  , swaggerDocument.Info.Title);
                }

                // No document-level tolerance: after adding context the exception always ends the
                // method, leaving later specifications unprocessed.
                throw;
            }
        }
    }

    /// <summary>
    /// Functionality for a single Swagger definition.
    /// </summary>
    private class SwaggerFunctionTag
    {
        /// <summary>
        /// Keeps the operation that a generated package function was built from.
        /// </summary>
        public SwaggerFunctionTag(OpenApiOperationDescription openApiOperationDescriptor
        ,                         string?                     schemaName)
        {
            // The descriptor is fixed at construction and has no setter.
            OpenApiOperationDescriptor = openApiOperationDescriptor;
        }

        /// <summary>
        /// Read-only link from the tag to its OpenAPI operation.
        /// </summary>
        internal OpenApiOperationDescription OpenApiOperationDescriptor { get; }

        /// <summary>
        /// Null until the package function has been created; it is set straight after
        /// AddPipelinedTableFunction returns.
        /// </summary>
        internal PredefinedPackageFunction? DefaultPackageFunction { get; set; }
    }
}
