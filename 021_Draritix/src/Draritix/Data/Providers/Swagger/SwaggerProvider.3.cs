/*
 * Turns an OpenAPI/Swagger description into PSQL metadata: function names, table-function
 * parameter lists, table names, namespaces and the JSON paths where response rows are found.
 * GetSwaggerTableFunctionParameters walks an operation's parameters. For each one it resolves a
 * JSON type through GetOpenApiSimpleObjectType and a column name through GetSwaggerParameterName,
 * then appends it with AddSwaggerTableFunctionSchemaParameter or AddSwaggerTableFunctionParameter.
 * GetResponsesToEnumerate picks the usable 200 responses of an operation.
 * GetEnumeratedPathsFromSchema and the two recursive AddOperationPaths overloads turn a response
 * schema into candidate row paths, sharing one stack of path parts that each level pushes and pops
 * in pairs. GetPsqlPackages builds the package list once and caches it in a field under a lock,
 * and GetSwaggerRows routes table-function calls back to the provider that defined them.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NJsonSchema;
using NSwag;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace Draritix.Data.Providers.Swagger
{
    public abstract
        partial class SwaggerProvider
        : JsonProviderFromHttpWithOAuthBase
    {
        #region Protected methods

        /// <summary>
        /// Retrieves the name of the PSQL function corresponding to the provided operation description.
        /// </summary>
        /// <param name="owner">            Connection owner.</param>
        /// <param name="executionOptions"> Options for the current execution.</param>
        /// <param name="operationDescription">Description of operation for which to retrieve name.</param>
        /// <param name="defaultPackageName">Default package name.</param>
        protected virtual
            (string name, bool enforceUniqueName, string exactName)
            GetPSqlFunctionName(
                GlobalState owner,
                ExecutionOptions executionOptions,
                OpenApiOperationDescription operationDescription,
                string defaultPackageName)
        {
            // The raw operation id is returned unchanged as the exact name, and its normalized
            // form becomes the function name. enforceUniqueName is always true here; an operation
            // id "Get Items" would keep that text as exactName next to whatever identifier
            // NormalizeNameAsIdentifier makes of it.
            var asIs = operationDescription.Operation.OperationId;

            var result = SqlUtility.NormalizeNameAsIdentifier(
                owner, executionOptions, asIs);

            return (result, true, asIs);
        }

        /// <summary>
        /// Builds the table-function parameter list for one operation, or returns null when the
        /// operation has no parameters or none remain after filtering. An optional partition column
        /// comes first. After that, each parameter becomes one column, except a single body
        /// parameter on a non-get method, whose schema properties are each flattened into their own
        /// columns. Body-property columns get swaggerParameterPrefixUpdate, all other columns get
        /// swaggerParameterPrefixInsert, and entityName is passed along for every column.
        /// </summary>
        private TableFunctionParameterList GetSwaggerTableFunctionParameters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string entityName,
            OpenApiOperationDescription operationDescription,
            string swaggerParameterPrefixInsert,
            string swaggerParameterPrefixUpdate)
        {
            // A missing or empty ActualParameters collection yields null rather than an empty
            // list, so callers must handle null.
            if (operationDescription
                .Operation
                .ActualParameters != null
                && operationDescription
                    .Operation
                    .ActualParameters.Count
                > 0)
            {
                OpenApiParameter[] parameters;

                if (this.SwaggerParametersIgnoreRequired != null)
                {
                    parameters = operationDescription
                        .Operation
                        .ActualParameters
                        .Where(
                            opm =>
                                this.SwaggerParametersIgnoreRequired.Contains(opm.Name))
                        .ToArray();
                }
                else
                {
                    parameters = operationDescription
                        .Operation
                        .ActualParameters
                        .ToArray();
                }

                // This check sees the list after the optional filter above, so filtering alone can
                // also lead to a null result.
                if (parameters.Length > 0)
                {
                    var resultBuilder = new TableFunctionParameterList();

                    // The partition column is added first, as a non-required string with no
                    // default and no source, and only when the operation is partition specific and
                    // a partition column name is configured.
                    if (IsPartitionSpecific(operationDescription)
                        && !string.IsNullOrEmpty(this.PartitionCodeColumnName))
                    {
                        AddSwaggerTableFunctionParameter(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            operationDescription,
                            resultBuilder,
                            this.PartitionCodeColumnName,
                            "string",
                            false,
                            null,
                            "Partition to retrieve data from.",
                            null);
                    }

                    // A null set means nothing is skipped; a HashSet gives constant-time lookups
                    // for the per-parameter check below.
                    var ignoreParameters = SwaggerParametersToIgnore != null
                                               ? new HashSet<string>(SwaggerParametersToIgnore)
                                               : null;

                    // parametersArray removes parameters whose name matches the literal
                    // "TOTALCOUNT" as compared below. It is used only as a count when deciding
                    // whether a body can be inlined, while the loop below still walks the full
                    // parameters array.
                    var parametersArray = parameters
                        .Where(
                            p =>
                                !"TOTALCOUNT".Equals(
                                    p.ActualParameter != null ? p.ActualParameter.Name : p.Name?.ToUpperInvariant()))
                        .ToArray();

                    // Each parameter is handled in its own try, so any failure carries that
                    // parameter's path and names in the exception data.
                    foreach (var parameter in parameters)
                    {
                        try
                        {
                            // [Swagger 2.0]
                            // bool: in "body", "header", "path", "query".
                            //
                            // [OpenAPI 3.0]
                            // bool: in "path", "query", "header", "cookie".

                            var actualParameter =
                                parameter.ActualParameter != null
                                    ? parameter.ActualParameter
                                    : parameter;

                            // The ignore set is checked against the resolved parameter, so a
                            // reference whose target name is listed is skipped as well.
                            if (ignoreParameters == null
                                || !ignoreParameters.Contains(actualParameter.Name))
                            {
                                // Inlined body.
                                //

                                if (actualParameter.Kind == OpenApiParameterKind.Body
                                    && "get" != operationDescription.Method
                                    // Exactly one body parameter for now.
                                    && parametersArray.Length == 1)
                                {
                                    // Reached only for a body parameter on a method other than
                                    // "get" (a case-sensitive comparison) when exactly one
                                    // parameter remains after the total-count filter. The cast
                                    // works because NSwag's OpenApiParameter derives from
                                    // NJsonSchema's JsonSchema.
                                    var parameterAsJsonSchema = (NJsonSchema.JsonSchema)actualParameter;

                                    var parameterActualTypeSchema = parameterAsJsonSchema.ActualTypeSchema;

                                    // The null-conditional steps give null when there is no actual
                                    // type schema or no property collection. Nothing is then added
                                    // for the body, and the continue below still skips the plain
                                    // handling, so such a body contributes no column at all.
                                    var innerParameters =
                                        parameterActualTypeSchema
                                            ?.GetActualPropertiesSafe()
                                            ?.Values
                                            ?.ToArray();

                                    if (innerParameters != null
                                        && innerParameters.Length > 0)
                                    {
                                        // Each body property becomes a column named with the
                                        // update prefix; prefix "upd_" and property "name" give
                                        // "upd_name". The schema passed for every property is the
                                        // outer parameter's ActualTypeSchema, not the property's
                                        // own schema.
                                        foreach (var innerParameter in innerParameters)
                                        {
                                            var simpleType =
                                                GetOpenApiSimpleObjectType(
                                                    owner,
                                                    executionOptions,
                                                    innerParameter);

                                            var swaggerParameterName =
                                                GetSwaggerParameterName(owner, executionOptions, innerParameter, swaggerParameterPrefixUpdate);

                                            AddSwaggerTableFunctionSchemaParameter(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                operationDescription,
                                                resultBuilder,
                                                entityName,

                                                swaggerParameterName,
                                                innerParameter.Name,
                                                innerParameter.Description,

                                                simpleType.type,
                                                simpleType.dataFormat,

                                                innerParameter.IsRequired,
                                                innerParameter.Default,
                                                parameter.ActualTypeSchema,
                                                innerParameter.Id,
                                                innerParameter.Type,
                                                innerParameter.Xml);
                                        }
                                    }

                                    // Must go to next parameter.
                                    //
                                    continue;
                                }

                                // Non-body parameters, and body parameters that fail the inlining
                                // conditions, become one column each, named with the insert
                                // prefix. A null or empty prefix leaves the name unchanged.
                                var simpleType =
                                    GetOpenApiSimpleObjectType(
                                        owner,
                                        executionOptions,
                                        actualParameter);

                                var swaggerParameterName =
                                    GetSwaggerParameterName(
                                        owner,
                                        executionOptions,
                                        actualParameter,
                                        swaggerParameterPrefixInsert);

                                AddSwaggerTableFunctionSchemaParameter(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    operationDescription,
                                    resultBuilder,
                                    entityName,

                                    swaggerParameterName,
                                    actualParameter.Name,
                                    actualParameter.Description,

                                    simpleType.type,
                                    simpleType.dataFormat,

                                    actualParameter.IsRequired,
                                    actualParameter.Default,
                                    actualParameter.ActualTypeSchema,
                                    actualParameter.Id,
                                    actualParameter.Type,
                                    actualParameter.Xml);
                            }
                        }
                        catch (Exception e)
                        {
                            // The parameter's document path, name and original name are attached
                            // to the exception's Data. The bare throw then rethrows the same
                            // exception with its original stack trace.
                            e.Data.AddOrKeepUntyped(owner, executionOptions
                                , "draritix-swagger-parameter-path", parameter.DocumentPath);
                            e.Data.AddOrKeepUntyped(owner, executionOptions
                                , "draritix-swagger-parameter-name", parameter.Name);
                            e.Data.AddOrKeepUntyped(owner, executionOptions
                                , "draritix-swagger-parameter-original-name", parameter.OriginalName);
                            throw;
                        }
                    }

                    // This can be an empty list when every parameter was ignored and no partition
                    // column was added; only the earlier checks produce null.
                    return resultBuilder;
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Retrieves the rows of a PSQL table function on a Swagger operation.
        /// </summary>
        /// <param name="owner">            Owner of provider.</param>
        /// <param name="executionOptions"> Options for the current execution.</param>
        /// <param name="sqlExecutionStep"> Execution step in which the table function is used.</param>
        /// <param name="cursor">           Cursor to retrieve rows from.</param>
        /// <param name="arguments">        Arguments passed from the Provider.FromClause.</param>
        /// <param name="calledProvider">   Provider implementing the table function.</param>
        /// <param name="tag">              Tag supplied with TableFunctionHelper.CreateTag.</param>
        private static object GetSwaggerRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IQueryStatePerExecution cursor,
            Dictionary<string, object> arguments,
            IDataProvider calledProvider,
            object tag)
        {
            // The tag must be a SwaggerPSqlOperationTag. Anything else, including null, fails the
            // pattern match and throws a system exception.
            if (!(tag is SwaggerPSqlOperationTag swaggerOperation))
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr172",
                        "Invalid tag.");
            }

            // The implementing provider must be a SwaggerProvider. Row retrieval is then delegated
            // to that instance, which receives the typed tag instead of the raw object.
            if (!(calledProvider is SwaggerProvider calledSwaggerProvider))
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr173",
                        "Invalid calling provider.");
            }

            return calledSwaggerProvider.CalledConfiguredTableFunction(
                owner, executionOptions, sqlExecutionStep, cursor, arguments, calledProvider, swaggerOperation);
        }

        /// <summary>
        /// Retrieves the PSQL packages, including the additional Swagger packages.
        /// </summary>
        /// <param name="owner">            Owner of provider.</param>
        /// <param name="executionOptions"> Options for the current execution.</param>
        /// <param name="sqlExecutionStep"> Execution step.</param>
        public override PredefinedPackages GetPsqlPackages(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Double-checked locking: the unlocked null test avoids the lock once duq is set. The
            // second test inside the lock stops two threads that both saw null from building the
            // list twice. Whatever the first caller's owner and execution options produced stays
            // cached for all later calls, whatever options those later calls pass.
            if (duq == null)
            {
                lock (dur)
                {
                    if (duq == null)
                    {
                        var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                        // The extra packages in dup, when present, are appended to the base
                        // packages before the list is stored.
                        if (dup != null)
                        {
                            packages.AddRange(owner, executionOptions, dup);
                        }

                        // Assigned last, once the extra packages are already in the list.
                        duq = packages;
                    }
                }
            }

            return duq;
        }

        /// <summary>
        /// Adds a parameter as a parameter/column in a table function.
        /// </summary>
        protected virtual void AddSwaggerTableFunctionParameter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            OpenApiOperationDescription selectOperation,
            TableFunctionParameterList tableFunctionParameters,
            string name,
            string dotnetDataType,
            bool isRequired,
            object defaultValue,
            string documentation,
            string source)
        {
            // Declared outside the try so the catch can report the name that was actually
            // attempted.
            var finalName = name;

            try
            {
                var counter = 1;

                // Appends a counter to the original name until it no longer clashes. With "id" and
                // "id1" already present, the loop tries "id1" and then settles on "id2". The
                // suffix always goes on the original name, never on an earlier candidate.
                while (tableFunctionParameters.Any(p => p.ParameterName == finalName))
                {
                    finalName = $"{name}{counter}";

                    counter++;
                }

                tableFunctionParameters.Add(
                    owner,
                    executionOptions,
                    finalName,
                    dotnetDataType,
                    isRequired,
                    defaultValue,
                    documentation,
                    null,
                    null,
                    source
                );
            }
            catch (Exception e)
            {
                // The final name, type and documentation are attached to the exception's Data, and
                // the exception is rethrown unchanged.
                e.Data.AddOrKeepUntyped(owner, executionOptions
                    , "draritix-swagger-add-tpr-name", finalName);
                e.Data.AddOrKeepUntyped(owner, executionOptions
                    , "draritix-swagger-add-tpr-type", dotnetDataType);
                e.Data.AddOrKeepUntyped(owner, executionOptions
                    , "draritix-swagger-add-tpr-documentation", documentation);
                throw;
            }
        }

        /// <summary>
        /// Returns the name of the Swagger operation as used in the service.
        /// </summary>
        /// <param name="owner">            Connection to get information from.</param>
        /// <param name="executionOptions"> Options for the current execution.</param>
        /// <param name="swaggerParameter"> Description of Swagger open API parameter.</param>
        /// <param name="prefix">         Prefix to prepend to parameter name; could be <b>null</b>.</param>
        /// <returns>               Name of parameter.</returns>
        protected virtual string GetSwaggerParameterName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            NSwag.OpenApiParameter swaggerParameter,
            string prefix)
        {
            // Both typed overloads reduce to the string overload using the object's Name.
            // Overriding the string overload therefore changes naming for parameters and body
            // properties alike.
            return GetSwaggerParameterName(owner, executionOptions, swaggerParameter.Name, prefix);
        }

        /// <summary>
        /// Returns the name of the Swagger operation as used in the service.
        /// </summary>
        /// <param name="owner">            Connection to get information from.</param>
        /// <param name="executionOptions"> Options for the current execution.</param>
        /// <param name="swaggerParameter"> Property description of Swagger OpenAPI parameter.</param>
        /// <param name="prefix">         Prefix to prepend to parameter name; could be <b>null</b>.</param>
        /// <returns>               Name of parameter.</returns>
        protected virtual string GetSwaggerParameterName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            NJsonSchema.JsonSchemaProperty swaggerParameter,
            string prefix)
        {
            return GetSwaggerParameterName(owner, executionOptions, swaggerParameter.Name, prefix);
        }

        /// <summary>
        /// Returns the name of the Swagger operation as used in the service.
        /// </summary>
        /// <param name="owner">            Connection to get information from.</param>
        /// <param name="executionOptions"> Options for the current execution.</param>
        /// <param name="swaggerParameterName">Name of Swagger parameter.</param>
        /// <param name="prefix">         Prefix to prepend to parameter name; could be <b>null</b>.</param>
        /// <returns>               Name of parameter.</returns>
        protected virtual string GetSwaggerParameterName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string swaggerParameterName,
            string prefix)
        {
            // A null or empty name is an error rather than producing a column named only by the
            // prefix.
            if (string.IsNullOrEmpty(swaggerParameterName))
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr203",
                        "Missing parameter name.");
            }

            // The prefix is prepended with no separator, so prefix "new" and name "Id" give
            // "newId"; a null or empty prefix leaves the name as is.
            if (!string.IsNullOrEmpty(prefix))
            {
                return prefix + swaggerParameterName;
            }

            return swaggerParameterName;
        }

        /// <summary>
        /// Returns the name of the primary key column of the operation if applicable.
        /// </summary>
        /// <param name="owner">             Connection to get information from.</param>
        /// <param name="executionOptions">  Options for the current execution.</param>
        /// <param name="sqlExecutionStep">  Execution step.</param>
        /// <param name="objectDefinition">  Object.</param>
        /// <param name="operationGroup">     Operation group to retrieve primary key column name from.</param>
        /// <param name="response">           Response to operation group to retrieve primary key column name from.</param>
        /// <param name="responseSchema">     Response schema.</param>
        /// <param name="topLevel">           <b>true</b> when at root of the document.</param>
        /// <returns>                 Primary key column name.</returns>
        protected virtual string GetPrimaryKeyFieldOfSwaggerOperation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition,
            SwaggerOperationGroup operationGroup,
            NSwag.OpenApiResponse response,
            NJsonSchema.JsonSchema responseSchema,
            bool topLevel)
        {
            // Only a root-level response can yield a key; below the root the method always returns
            // null.
            if (topLevel)
            {
                // The null-conditional operator skips the whole chain when the operation is
                // missing, so each array is null without its operation and otherwise holds only
                // that operation's path parameters.
                var updateParameters = operationGroup.UpdateOperation
                    ?.Operation.ActualParameters
                    .Where(
                        p =>
                            p.Kind == OpenApiParameterKind.Path)
                    .ToArray();

                var deleteParameters = operationGroup.DeleteOperation
                    ?.Operation.ActualParameters
                    .Where(
                        p =>
                            p.Kind == OpenApiParameterKind.Path)
                    .ToArray();

                // When both operations exist, a key is reported only if each has exactly one path
                // parameter and both share the same name. For example, PUT /items/{id} and DELETE
                // /items/{id} give "id". Differing names or extra path parameters give null.
                if (updateParameters != null
                    && deleteParameters != null)
                {
                    if (updateParameters.Length == 1
                        && deleteParameters.Length == 1)
                    {
                        var updateParameter = updateParameters[0];
                        var deleteParameter = deleteParameters[0];

                        if (updateParameter.Name == deleteParameter.Name)
                        {
                            return updateParameter.Name;
                        }
                    }
                }
                else if (updateParameters != null)
                {
                    // With only an update operation, its single path parameter is the key; zero or
                    // several path parameters give null.
                    if (updateParameters.Length == 1)
                    {
                        return updateParameters[0].Name;
                    }
                }
                else if (deleteParameters != null)
                {
                    // With only a delete operation, the same single-path-parameter rule applies.
                    if (deleteParameters.Length == 1)
                    {
                        return deleteParameters[0].Name;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Derives the PSQL namespace of a specification from its unique identifier. It uses
        /// MainCatalog when there is no identifier, the normalized identifier when it has no slash,
        /// and otherwise the normalized text after the last slash, provided that slash lies past
        /// index 9.
        /// </summary>
        private string GetPSqlNamespace(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SwaggerSpecification specification
            )
        {
            string Normalize(string name) => SqlUtility.NormalizeNameAsIdentifier(owner, executionOptions, name);

            var uid =
                specification.UniqueIdentifier;

            if (string.IsNullOrEmpty(uid))
            {
                return MainCatalog;
            }

            // Example: "inventory" has no slash and becomes Normalize("inventory").
            if (!uid.Contains('/'))
            {
                return Normalize(uid);
            }

            var lastSlashPosition = uid.LastIndexOf('/');

            // For "a/b" the last slash is at index 1, so lastPart is null and the whole "a/b" is
            // normalized. A trailing slash leaves an empty last part, which also falls back to the
            // whole identifier.
            var lastPart = lastSlashPosition > 9
                               ? uid.Substring(lastSlashPosition + 1)
                               : null;

            var result =
                !string.IsNullOrEmpty(lastPart)
                    ? Normalize(lastPart)
                    : Normalize(uid);

            return result;
        }

        /// <summary>
        /// Reads a parameter's JSON type and format, preferring its Schema over the parameter's own
        /// Type and Format.
        /// </summary>
        private (NJsonSchema.JsonObjectType type, string dataFormat) GetOpenApiSimpleObjectType(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OpenApiParameter parameter)
        {
            NJsonSchema.JsonObjectType type;
            string dataFormat;

            if (parameter.Schema != null)
            {
                type = parameter.Schema.Type;
                dataFormat = parameter.Schema.Format;
            }
            else
            {
                type = parameter.Type;
                dataFormat = parameter.Format;
            }

            // JsonObjectType is a flags enum, so a nullable string arrives as String | Null, and
            // clearing the Null bit leaves String. A type that is only Null becomes None.
            if ((type & NJsonSchema.JsonObjectType.Null) == NJsonSchema.JsonObjectType.Null)
            {
                type &= ~NJsonSchema.JsonObjectType.Null;
            }

            return (type, dataFormat);
        }

        /// <summary>
        /// Same resolution for a schema property, preferring its ActualSchema, which follows a
        /// reference to its target; the Null flag is removed the same way.
        /// </summary>
        private (NJsonSchema.JsonObjectType type, string dataFormat) GetOpenApiSimpleObjectType(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonSchemaProperty parameter)
        {
            NJsonSchema.JsonObjectType type;
            string dataFormat;

            if (parameter.ActualSchema != null)
            {
                type = parameter.ActualSchema.Type;
                dataFormat = parameter.ActualSchema.Format;
            }
            else
            {
                type = parameter.Type;
                dataFormat = parameter.Format;
            }

            if ((type & NJsonSchema.JsonObjectType.Null) == NJsonSchema.JsonObjectType.Null)
            {
                type &= ~NJsonSchema.JsonObjectType.Null;
            }

            return (type, dataFormat);
        }

        /// <summary>
        /// Overload for a plain schema; it reads ActualSchema once into a local and applies the
        /// same rules, including removal of the Null flag.
        /// </summary>
        private (NJsonSchema.JsonObjectType type, string dataFormat) GetOpenApiSimpleObjectType(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonSchema parameter)
        {
            var parameterSchema = parameter.ActualSchema;

            NJsonSchema.JsonObjectType type;
            string dataFormat;

            if (parameterSchema != null)
            {
                type = parameterSchema.Type;
                dataFormat = parameterSchema.Format;
            }
            else
            {
                type = parameter.Type;
                dataFormat = parameter.Format;
            }

            if ((type & NJsonSchema.JsonObjectType.Null) == NJsonSchema.JsonObjectType.Null)
            {
                type &= ~NJsonSchema.JsonObjectType.Null;
            }

            return (type, dataFormat);
        }

        /// <summary>
        /// Enumerates all responses from the provided operation.
        /// </summary>
        /// <param name="owner">            Owner of connection getting query.</param>
        /// <param name="executionOptions"> Options for the current execution.</param>
        /// <param name="operation">        Swagger operation description.</param>
        /// <returns>                       Enumeration with response code, response and schema.</returns>
        protected virtual IEnumerable<(string path, OpenApiResponse response, string responseContentType,
            JsonSchema schema)> GetResponsesToEnumerate(
                GlobalState owner,
                ExecutionOptions executionOptions,
                OpenApiOperationDescription operation)
        {
            // Deprecated operations produce nothing. Only the response keyed "200" is considered,
            // so other success codes such as "201" are skipped.
            if (!operation.IsDeprecated)
            {
                foreach (var openApiResponse in operation.Operation.Responses)
                {
                    if (new[] { "200" }.Contains(openApiResponse.Key))
                    {
                        var responseContentType = GetSwaggerResponseContentType(openApiResponse.Value);

                        // yield break ends the whole enumeration, not just this response. A 200
                        // response lacking a content type or schema therefore stops the operation
                        // from yielding anything.
                        if (responseContentType == null)
                        {
                            yield break;
                        }

                        var responseSchema = GetSwaggerResponseSchema(openApiResponse.Value);
                        if (responseSchema == null)
                        {
                            yield break;
                        }

                        // The resolved target schema replaces a reference, so the type checks and
                        // the yielded schema both describe the resolved schema.
                        if (responseSchema.ActualSchema != null)
                        {
                            responseSchema = responseSchema.ActualSchema;
                        }

                        var type = responseSchema.Type;

                        bool handled = false;

                        // The literal is the receiver here, so the test holds when operation.Path
                        // is a leading part of "/analytics/cubes", such as "/analytics" or the
                        // full string. In that case nothing is yielded for the operation.
                        if ("/analytics/cubes".StartsWith(operation.Path))
                        {
                            yield break;
                        }
                        else
                        {
                            bool topLevel;

                            // A response whose type includes the Array flag is treated as a list
                            // of rows at the root and is always yielded.
                            if ((type & NJsonSchema.JsonObjectType.Array) ==
                                NJsonSchema.JsonObjectType.Array)
                            {
                                topLevel = true;

                                handled = true;
                            }
                            else
                            {
                                topLevel = false;

                                // An object response is yielded whenever its property collection
                                // is not null, whatever the number of properties. When no
                                // collection is returned, handled stays false and the response is
                                // skipped.
                                var schemaProperties = responseSchema.GetActualPropertiesSafe();

                                if (schemaProperties != null)
                                {
                                    if (schemaProperties.Count == 1)
                                    {
                                        topLevel = !schemaProperties.First().Value.IsArray;
                                        handled = true;
                                    }
                                    else
                                    {
                                        handled = true;
                                    }
                                }
                            }
                        }

                        // Each yielded tuple carries the operation path, the response, its content
                        // type and the resolved schema.
                        if (handled)
                        {
                            yield return
                            (
                                operation.Path,
                                openApiResponse.Value,
                                responseContentType,
                                responseSchema
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the JSON paths at which rows can be read from a response schema. The base path
        /// itself always comes first, flagged true. The recursive AddOperationPaths then adds array
        /// paths found in the schema, flagged false, within depthLevel levels of nesting.
        /// </summary>
        private List<SwaggerObjectDefinitionPath> GetEnumeratedPathsFromSchema(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonSchema schema,
            string jsonBasePath,
            int depthLevel)
        {
            var result = new List<SwaggerObjectDefinitionPath>();

            result.Add(new SwaggerObjectDefinitionPath(jsonBasePath, jsonBasePath, true));

            if (schema != null)
            {
                // The base path is split into one part per level so the recursion can compare each
                // level's name against it. "][" becomes "].[" first, so adjacent bracket groups
                // land in separate parts, and "data.items" splits into "data" and "items". An
                // empty base path leaves the parts null, which makes every property match.
                var basePathParts = string.IsNullOrEmpty(jsonBasePath)
                                        ? null
                                        : jsonBasePath.Replace("][", "].[").Split('.');

                // The recursion starts at level 0 with an empty stack, and depthLevel is passed on
                // as the maximum depth.
                var baseIndex = 0;

                var path = new Stack<string>();

                AddOperationPaths(
                    owner,
                    executionOptions,
                    result,
                    schema, basePathParts, jsonBasePath, path, baseIndex,
                    depthLevel);
            }

            return result;
        }

        private void AddOperationPaths(
            GlobalState owner,
            ExecutionOptions executionOptions,
            List<SwaggerObjectDefinitionPath> enumeratedPaths,
            JsonSchema schema,
            string[] baseJsonPathParts,
            string absoluteBaseJsonPath,
            Stack<string> currentPath,
            int currentDepthLevel,
            int maxDepth)
        {
            // Once currentDepthLevel reaches maxDepth, nothing is added or pushed; with maxDepth 0
            // or less, the call does nothing.
            if (currentDepthLevel >= maxDepth)
            {
                return;
            }

            // An array schema pushes the array marker onto the shared stack, and the matching pop
            // happens at the end of this call. The pair must stay balanced, or sibling paths would
            // inherit a stale part.
            if (schema.Type == NJsonSchema.JsonObjectType.Array)
            {
                currentPath.Push(SwaggerProvider.JSON_PATH_ARRAY);

                // At depth 0 the array is the root, already covered by the base path the caller
                // added. Deeper arrays are recorded only once the level is past the base path, and
                // only if that path is not yet listed.
                if (currentDepthLevel > 0)
                {
                    if (baseJsonPathParts == null
                        || currentDepthLevel >= baseJsonPathParts.Length)
                    {
                        var absolutePath = ObtainCurrentJsonPath(currentPath, null);

                        if (!enumeratedPaths.Any(existing => existing.Path == absolutePath))
                        {
                            enumeratedPaths.Add(new SwaggerObjectDefinitionPath(absolutePath, absoluteBaseJsonPath, false));
                        }
                    }
                }

                // The increment is local to this call and applies to the nested reference, item
                // and property calls below.
                currentDepthLevel++;
            }

            // A reference is followed in preference to Item, so a schema with both only descends
            // through the reference.
            if (schema.Reference != null)
            {
                AddOperationPaths(
                    owner,
                    executionOptions,
                    enumeratedPaths, schema.Reference, baseJsonPathParts, absoluteBaseJsonPath, currentPath,
                    currentDepthLevel, maxDepth);
            }
            else if (schema.Item != null)
            {
                AddOperationPaths(
                    owner,
                    executionOptions,
                    enumeratedPaths, schema.Item, baseJsonPathParts, absoluteBaseJsonPath, currentPath,
                    currentDepthLevel, maxDepth);
            }

            // Properties are walked at the same depth as this schema. When no property collection
            // is returned, the path is either logged at debug level or rejected with an exception,
            // depending on IgnoreUnknownPathType. This applies to arrays too, after their item has
            // been processed.
            var properties = schema.GetActualPropertiesSafe();

            if (properties != null)
            {
                AddOperationPaths(
                    owner,
                    executionOptions,
                    enumeratedPaths, properties.Values, baseJsonPathParts, absoluteBaseJsonPath, currentPath,
                    currentDepthLevel, maxDepth);
            }
            else
            {
                var message = "Unknown path '" + absoluteBaseJsonPath + "' to retrieve operation paths from schema.";

                if (IgnoreUnknownPathType)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        message,
                        "itgensgr094",
                        loggingLevel: LoggingLevel.Debug);
                }
                else
                {
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensgr047",
                            message);
                }
            }

            // Pops exactly the marker pushed for an array at the start of this call.
            if (schema.Type == NJsonSchema.JsonObjectType.Array)
            {
                currentPath.Pop();
            }
        }

        /// <summary>
        /// Visits the properties of one object level. A property matches when there is no base
        /// path, when the level is past the end of the base path, or when the base path part at
        /// this level equals the property name. Array properties that match are also recorded as
        /// row paths.
        /// </summary>
        private void AddOperationPaths(
            GlobalState owner,
            ExecutionOptions executionOptions,
            List<SwaggerObjectDefinitionPath> enumeratedPaths,
            IEnumerable<JsonSchemaProperty> properties,
            string[] baseJsonPathParts,
            string absoluteBaseJsonPath,
            Stack<string> currentPath,
            int currentDepthLevel,
            int maxDepth)
        {
            foreach (var property in properties)
            {
                bool match;
                bool listAddition;
                string propertyName;

                // For an array property, the compared and pushed name carries the array marker, so
                // "orders" is matched and pushed as "orders" followed by the marker.
                if (property.IsArray)
                {
                    propertyName = property.Name + SwaggerProvider.JSON_PATH_ARRAY;

                    if (baseJsonPathParts == null)
                    {
                        match         = true;
                        listAddition  = true;
                    }
                    else if (currentDepthLevel >= baseJsonPathParts.Length)
                    {
                        match         = true;
                        listAddition  = true;
                    }
                    else if (baseJsonPathParts[currentDepthLevel] == propertyName)
                    {
                        match         = true;
                        listAddition  = true;
                    }
                    else
                    {
                        match        = false;
                        listAddition = false;
                    }
                }
                else
                {
                    propertyName = property.Name;

                    listAddition = false;

                    if (baseJsonPathParts == null)
                    {
                        match        = true;
                    }
                    else if (currentDepthLevel >= baseJsonPathParts.Length)
                    {
                        match        = true;
                    }
                    else if (baseJsonPathParts[currentDepthLevel] == propertyName)
                    {
                        match        = true;
                    }
                    else
                    {
                        match        = false;
                    }
                }

                // listAddition is set only together with match, so entries are recorded only for
                // matching array properties. A property that does not match is skipped together
                // with its whole subtree.
                var isBasePathElement = listAddition;

                if (match || isBasePathElement)
                {
                    // The recorded path is built from the stack parts plus the property's plain
                    // name and ends with the array marker; a path already listed is not added
                    // twice.
                    var absolutePath = ObtainCurrentJsonPath(currentPath, property.Name);

                    if (isBasePathElement
                        && !enumeratedPaths.Any(pd => pd.Path == absolutePath))
                    {
                        enumeratedPaths.Add(new SwaggerObjectDefinitionPath(absolutePath, absoluteBaseJsonPath, false));
                    }

                    var basePathJoinedWithoutArraysLength = currentPath.Count == 1
                                                                ? currentPath.First().Length
                                                                : StringifyFormat.JoinNull(".", currentPath)
                                                                                 .Length;

                    if (match)
                    {
                        // The property's name goes onto the shared stack before descending, so
                        // deeper paths include it. It is popped after both its item and its
                        // sub-properties have been visited.
                        currentPath.Push(propertyName);

                        // Array items and sub-properties are both visited one level deeper.
                        if (property.Item != null)
                        {
                            AddOperationPaths(
                                owner,
                                executionOptions,
                                enumeratedPaths, property.Item, baseJsonPathParts, absoluteBaseJsonPath, currentPath,
                                currentDepthLevel + 1, maxDepth);
                        }

                        var subProperties = property.GetActualPropertiesSafe();

                        if (subProperties != null
                            && subProperties.Count > 0)
                        {
                            AddOperationPaths(
                                owner,
                                executionOptions,
                                enumeratedPaths, subProperties.Values, baseJsonPathParts, absoluteBaseJsonPath, currentPath,
                                currentDepthLevel + 1, maxDepth);
                        }
                        else if (property.IsObject)
                        {
                            var p = StringifyFormat.JoinNull(".", currentPath);

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Unable to retrieve operations from path '" + p + "'.",
                                "itgensgr095",
                                loggingLevel: LoggingLevel.Warning);
                        }

                        currentPath.Pop();
                    }
                }
            }
        }

        /// <summary>
        /// Obtains the current JSON path.
        /// </summary>
        /// <param name="currentPath">Current path.</param>
        /// <param name="propertyName">Name of the current property to add; could be <b>null</b>.</param>
        /// <returns>                 Current JSON path.</returns>
        private string ObtainCurrentJsonPath(Stack<string> currentPath, string propertyName)

        {
            // The capacity of 32 per part is only a starting size. The stack enumerates from its
            // top, so Reverse yields the parts from the root outward. Parts starting with "[" are
            // appended without a dot, so they attach directly to the part before them.
            var absolutePathBuilder = new StringBuilder(currentPath.Count * 32);

            var isFirst = true;
            foreach (var part in currentPath.Reverse())
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    if (!part.StartsWith("["))
                    {
                        absolutePathBuilder.Append('.');
                    }
                }

                absolutePathBuilder.Append(part);
            }

            // Example: a stack with "data" pushed and then "items", plus property "id", gives
            // "data.items.id" followed by the array marker. An empty stack with "id" gives "id"
            // plus the marker.
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (absolutePathBuilder.Length > 0)
                {
                    absolutePathBuilder.Append('.');
                }

                absolutePathBuilder.Append(propertyName);
            }

            // Appended in every case, so every returned path ends with the array marker.
            absolutePathBuilder.Append(SwaggerProvider.JSON_PATH_ARRAY);

            var result = absolutePathBuilder.ToString();
            return result;
        }

        /// <summary>
        /// Retrieves the base path to retrieve the object from.
        /// </summary>
        /// <param name="owner">             Connection to get information from.</param>
        /// <param name="executionOptions">  Options for the current execution.</param>
        /// <param name="selectOperation">   Select operation to use to get path information.</param>
        /// <param name="successResponse">   Response to operation group to retrieve path from.</param>
        /// <param name="responseSchema">    Schema of response to operation group to retrieve path from.</param>
        protected virtual string GetBasePath(
            GlobalState owner,
            ExecutionOptions executionOptions,
            OpenApiOperationDescription selectOperation,
            OpenApiResponse successResponse,
            JsonSchema responseSchema)
        {
            // Returns the array marker for a root array, and the property name plus the marker
            // when the object has exactly one property and it is an array. Every other case
            // returns null, including a null schema and objects with several properties. A single
            // array property "persoon" yields "persoon" followed by the marker.
            if (responseSchema != null)
            {
                if (responseSchema.ActualSchema != null)
                {
                    responseSchema = responseSchema.ActualSchema;
                }

                if (responseSchema.IsArray)
                {
                    return SwaggerProvider.JSON_PATH_ARRAY;
                }

                var actualProperties = responseSchema.GetActualPropertiesSafe();

                if (actualProperties != null)
                {
                    if (actualProperties.Count == 1)
                    {
                        // {
                        //   "persoon": [
                        if (actualProperties.First().Value is JsonSchemaProperty property
                            && property.IsArray)
                        {
                            return property.Name + SwaggerProvider.JSON_PATH_ARRAY;
                        }

                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Cleans the Swagger specification before it is parsed.
        /// </summary>
        /// <param name="uncleanedSwaggerSpecification">Swagger specification as retrieved.</param>
        /// <returns>                                   Cleaned Swagger specification.</returns>
        protected virtual string GetCleanedSwaggerSpecification(string uncleanedSwaggerSpecification)
        {
            // Returns the text unchanged; an override can alter the specification text before it
            // is parsed.
            return uncleanedSwaggerSpecification;
        }

        /// <summary>
        /// Produces the table's schema path, unique identifier and exact name for an operation
        /// group. The path is the default schema name, and both identifier and exact name are the
        /// name from GetOperationGroupName for the select operation. enforceUniqueName is always
        /// true.
        /// </summary>
        protected virtual (
            string path,
            string uniqueIdentifier,
            bool enforceUniqueName,
            string exactName
            )
            GetTableName(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SwaggerOperationGroup entity,
                string responseContentType,
                string defaultSchemaName,
                string path)
        {
            var objectName =
                GetOperationGroupName(
                    owner,
                    executionOptions,
                    entity.SelectOperation,
                    path,
                    true);

            return (defaultSchemaName, objectName, true, objectName);
        }

        /// <summary>
        /// Retrieves a value from the additional result information.
        /// </summary>
        /// <param name="additionalInformation">Additional result information; could be <b>null</b>.</param>
        /// <param name="key">                  Key of the value to retrieve.</param>
        /// <returns>                           Value found or <b>null</b>.</returns>
        protected object GetValueFromAdditionalInformation(AdditionalResultInformation additionalInformation, string key)
        {
            // A null information object or a null or empty key returns null instead of throwing;
            // otherwise the lookup returns the stored value, or the default when the key is
            // absent.
            if (additionalInformation == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            return additionalInformation.TryGetValueOrDefault(key);
        }

        #endregion
    }
}
