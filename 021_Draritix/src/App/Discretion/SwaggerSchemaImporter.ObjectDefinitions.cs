/*
 * Turns parsed OpenAPI operations and JSON schemas into what a Swagger-backed table needs: a
 * grouping name, table function parameters, the JSON paths where rows or nested arrays sit, and a
 * registered object definition. The type helpers strip the null flag so callers see one base type,
 * and BuildTableFunctionParameters feeds those types to MapSwaggerType and the provider.
 * CollectObjectDefinitionPaths starts a mutual recursion between CollectSchemaPaths and
 * CollectPropertyPaths that shares one stack of path segments and one result list, and each push
 * is matched by a pop before the next sibling is visited. Depth cut-offs are logged once per
 * provider and base path through two shared name sets guarded by locks.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;

using NJsonSchema;

using NSwag;

namespace App.Discretion
{
    internal static partial class SwaggerSchemaImporter
    {
        /// <summary>
        /// Gets the OpenApi tag to use for grouping.
        /// </summary>
        public static string GetCatalogName(GlobalState owner, ExecutionOptions executionOptions, ISwaggerProvider helper, SwaggerSpecificationBase operationDescription)
        {
            string result;

            // UniqueIdentifier serves as the tag; when it is null or empty the provider's
            // MainCatalog is returned as is, without camel casing.
            string? tag = operationDescription.UniqueIdentifier;

            if (!string.IsNullOrEmpty(tag))
            {
                /*
                 * Ignore / in class name tag since it is quite common to include paths and verbs in it,
                 * while a simple [table_name]_[verb] would suffice to have unique table names.
                 */
                if (tag.Contains('/'))
                {
                    int indexOfLastSlash = tag.LastIndexOf('/');

                    // Only a last slash at index 10 or later leads to the tail being used: for
                    // "abcdefghij/items" the slash sits at index 10 and the result comes from
                    // "items", while for "ab/items" the whole tag is camel cased.
                    if (indexOfLastSlash > 9)
                    {
                        string endPartOfPath = tag.Substring(indexOfLastSlash + 1);

                        // A tag ending in a slash leaves an empty tail, so the full tag is used
                        // instead.
                        if (!string.IsNullOrEmpty(endPartOfPath))
                        {
                            result = ToCamelCaseName(endPartOfPath, owner, executionOptions);
                        }
                        else
                        {
                            result = ToCamelCaseName(tag, owner, executionOptions);
                        }
                    }
                    else
                    {
                        // With the last slash at index 9 or lower, the whole tag, slashes
                        // included, goes to ToCamelCaseName.
                        result = ToCamelCaseName(tag, owner, executionOptions);
                    }
                }
                else
                {
                    result = ToCamelCaseName(tag, owner, executionOptions);
                }
            }
            else
            {
                result = helper.MainCatalog;
            }

            return result;
        }

        /// <summary>
        /// Prefers the schema's Type and Format and falls back to the parameter's own Type and
        /// Format only when Schema is null. The owner and options arguments are not read.
        /// </summary>
        public static (JsonObjectType, string?) GetParameterTypeAndFormat(GlobalState owner, ExecutionOptions executionOptions, OpenApiParameter swaggerParameter)
        {
            JsonObjectType value;
            string? format;

            if (swaggerParameter.Schema is not null)
            {
                value = swaggerParameter.Schema.Type;
                format = swaggerParameter.Schema.Format;
            }
            else
            {
                value = swaggerParameter.Type;
                format = swaggerParameter.Format;
            }

            // Swagger can give it up as nullable; remove the null flag.
            if ((value & JsonObjectType.Null) == JsonObjectType.Null)
            {
                // JsonObjectType is a flags enum, so only the Null bit is cleared and the other
                // bits stay: String|Null becomes String, and Integer|Number|Null becomes
                // Integer|Number, with the format untouched.
                value = value & (~JsonObjectType.Null);
            }

            return (value, format);
        }

        /// <summary>
        /// Same resolution as GetParameterTypeAndFormat but for an object property: ActualSchema,
        /// the schema after NJsonSchema follows references, is read first, and the property's own
        /// Type and Format are used only if ActualSchema is null.
        /// </summary>
        public static (JsonObjectType type, string? format) GetPropertyTypeAndFormat(GlobalState owner, ExecutionOptions executionOptions, JsonSchemaProperty swaggerParameter)
        {
            JsonObjectType value;
            string? format;

            if (swaggerParameter.ActualSchema is not null)
            {
                value = swaggerParameter.ActualSchema.Type;
                format = swaggerParameter.ActualSchema.Format;
            }
            else
            {
                value = swaggerParameter.Type;
                format = swaggerParameter.Format;
            }

            // Swagger can give it up as nullable; remove the null flag.
            if ((value & JsonObjectType.Null) == JsonObjectType.Null)
            {
                value = value & (~JsonObjectType.Null);
            }
            
            return (value, format);
        }

        /// <summary>
        /// Variant for a bare JsonSchema with no property or parameter around it; same preference
        /// order and null-bit removal, so the three helpers give matching results for the same
        /// underlying schema.
        /// </summary>
        public static (JsonObjectType type, string? format) GetSchemaTypeAndFormat(GlobalState owner, ExecutionOptions executionOptions, JsonSchema jsonSchema)
        {
            JsonObjectType value;
            string? format;

            if (jsonSchema.ActualSchema is not null)
            {
                value = jsonSchema.ActualSchema.Type;
                format = jsonSchema.ActualSchema.Format;
            }
            else
            {
                value = jsonSchema.Type;
                format = jsonSchema.Format;
            }

            // Swagger can give it up as nullable; remove the null flag.
            if ((value & JsonObjectType.Null) == JsonObjectType.Null)
            {
                value = value & (~JsonObjectType.Null);
            }
            
            return (value, format);
        }

        /// <summary>
        /// Builds the table function parameter list for one operation, or returns null when the
        /// operation has no parameters or the ignore-required filter dropped them all. A sole body
        /// parameter on a non-get operation is flattened so each body property becomes its own
        /// parameter named with prefixForBody; other parameters become one entry each, named with
        /// prefixForParameter. A partition code parameter, when it applies, goes in before all
        /// others. Types go through MapSwaggerType with the entity and provider names.
        /// </summary>
        private static TableFunctionParameterList? BuildTableFunctionParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ISwaggerProvider helper, string entityName, OpenApiOperationDescription operationDescription, string? prefixForParameter, string? prefixForBody)
        {
            TableFunctionParameterList? result;

            if (operationDescription.Operation.ActualParameters is not null && operationDescription.Operation.ActualParameters.Count > 0)
            {
                OpenApiParameter[] operationParameters;

                // Skip required parameters that are configured to be ignored.
                if (helper.SwaggerParametersIgnoreRequired is not null)
                {
                    // A parameter is dropped only when it is required and its name is listed in
                    // SwaggerParametersIgnoreRequired; optional parameters with such a name stay.
                    // This filter reads the unresolved Name, while the ignore set below is matched
                    // against the resolved parameter's name.
                    operationParameters = operationDescription.Operation.ActualParameters.
                        Where(td => !td.IsRequired || !helper.SwaggerParametersIgnoreRequired.Contains(td.Name)).ToArray();
                }
                else
                {
                    operationParameters = operationDescription.Operation.ActualParameters.ToArray();
                }

                // If the filter removed everything, null is returned rather than an empty list,
                // just as for an operation without parameters.
                if (operationParameters.Length != 0)
                {
                    result = new TableFunctionParameterList();

                    // Added only when the operation is partition specific and a column name is
                    // configured: a non-required string with no default, placed first so it
                    // precedes every operation parameter.
                    if (helper.IsPartitionSpecific(operationDescription) && !string.IsNullOrEmpty(helper.PartitionCodeColumnName))
                    {
                        helper.AddSwaggerTableFunctionParameter(owner, executionOptions, sqlExecutionStep, operationDescription, result, helper.PartitionCodeColumnName, "string", false, null, "Partition to retrieve data from.", null);
                    }

                    // Copied into a HashSet for constant-time lookups inside the loop; null means
                    // no parameter is skipped by name.
                    var parametersToIgnore = helper.SwaggerParametersToIgnore is not null ? new HashSet<string>(helper.SwaggerParametersToIgnore) : null;

                    // Counted up front because a body is flattened only when it is the sole body
                    // parameter of the operation.
                    var bodyParameters = operationParameters.Where(td => td.Kind == OpenApiParameterKind.Body).ToArray();

                    foreach (var operationParameter in operationParameters)
                    {
                        try
                        {
                            // Resolve referenced parameters.
                            OpenApiParameter topParameter;

                            // ActualParameter follows a reference to a shared parameter
                            // definition, so name, kind, type, default and description below come
                            // from that definition.
                            if (operationParameter.ActualParameter is not null)
                            {
                                topParameter = operationParameter.ActualParameter;
                            }
                            else
                            {
                                topParameter = operationParameter;
                            }

                            if (parametersToIgnore is not null && parametersToIgnore.Contains(topParameter.Name))
                            {
                                continue;
                            }

                            bool hasProcessedBody;

                            // Method is compared with the lowercase literal, so only an exact
                            // "get" blocks flattening. With two or more body parameters none is
                            // flattened, and each is added whole in the branch below.
                            if (topParameter.Kind == OpenApiParameterKind.Body && operationDescription.Method != "get" && bodyParameters.Length == 1)
                            {
                                var bodyActualSchema = topParameter.ActualTypeSchema;

                                var bodyActualProperties = bodyActualSchema?.GetActualPropertiesSafe()?.Values?.
                                    ToArray();

                                // When the body schema has no properties nothing is added, yet
                                // hasProcessedBody is still set, so such a body never appears as a
                                // parameter at all.
                                if (bodyActualProperties is not null && bodyActualProperties.Length > 0)
                                {
                                    foreach (var propertyValueInfo in bodyActualProperties)
                                    {
                                        var (propertyValuePropertyTyp, propertyValueFormat) = GetPropertyTypeAndFormat(owner, executionOptions, propertyValueInfo);

                                        var parameterName = 
                                            helper.GetSwaggerParameterName(owner, executionOptions, propertyValueInfo, prefixForBody);

                                        // An empty name from the provider skips only this
                                        // property; the remaining body properties are still added.
                                        if (string.IsNullOrEmpty(parameterName))
                                        {
                                            continue;
                                        }
                                        
                                        // Required flag, default and description are taken from
                                        // the body property, not from the body parameter that
                                        // contains it.
                                        helper.AddSwaggerTableFunctionParameter(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            operationDescription,
                                            result,
                                            parameterName,
                                            MapSwaggerType(owner, executionOptions, propertyValuePropertyTyp, propertyValueFormat, "itgensgr215", entityName, parameterName, helper.Name),
                                            propertyValueInfo.IsRequired,
                                            propertyValueInfo.Default,
                                            propertyValueInfo.Description,
                                            propertyValueInfo.Name);
                                    }
                                }

                                hasProcessedBody = true;
                            }
                            else
                            {
                                hasProcessedBody = false;
                            }

                            if (!hasProcessedBody)
                            {
                                // Non-body parameters, bodies of get operations and bodies of
                                // operations with several body parameters all arrive here and are
                                // mapped from the resolved parameter's type and format.
                                var (parameterPropertyType, parameterFormat) = GetParameterTypeAndFormat(owner, executionOptions, topParameter);

                                var parameterName = 
                                    helper.GetSwaggerParameterName(owner, executionOptions, topParameter, prefixForParameter);
                                
                                if (string.IsNullOrEmpty(parameterName))
                                {
                                    continue;
                                }
                                
                                helper.AddSwaggerTableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    operationDescription,
                                    result,
                                    parameterName,
                                    MapSwaggerType(owner, executionOptions, parameterPropertyType, parameterFormat, "itgensgr215", entityName, parameterName, helper.Name),
                                    topParameter.IsRequired,
                                    topParameter.Default,
                                    topParameter.Description,
                                    topParameter.Name);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Attaches the unresolved parameter's document path, name and original
                            // name to the exception data, then rethrows without resetting the
                            // stack trace; one failing parameter stops the whole list.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-parameter-path", operationParameter.DocumentPath);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-parameter-name", operationParameter.Name);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-parameter-original-name", operationParameter.OriginalName);
                            throw;
                        }
                    }
                }
                else
                {
                    result = null;
                }
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Returns the JSON paths from which rows can be read or written for one schema. The first
        /// entry is always the base path itself, flagged true, and it stays alone when schema is
        /// null. Further entries are nested array paths found by walking the schema to at most
        /// maxDepth levels, with the base path acting as a filter so only branches on or below it
        /// are collected.
        /// </summary>
        private static List<SwaggerObjectDefinitionPath> CollectObjectDefinitionPaths(GlobalState owner, ExecutionOptions executionOptions, ISwaggerProvider provider, JsonSchema schema, string absoluteBaseJsonPath, int maxDepth)
        {
            var result = new List<SwaggerObjectDefinitionPath>();

            result.Add(new SwaggerObjectDefinitionPath(absoluteBaseJsonPath, absoluteBaseJsonPath, true));
            
            if (schema is not null)
            {
                // Splitting on dots alone would keep adjacent bracket parts together, so "]["
                // first gains a dot: "items[0][1].name" becomes the parts "items[0]", "[1]" and
                // "name". Each part then lines up with one depth level, because an array schema
                // pushes its bracket segment and raises the depth by one. An empty base path gives
                // null, which turns the filtering off.
                var baseJsonPathParts = !string.IsNullOrEmpty(absoluteBaseJsonPath) 
                    ? (absoluteBaseJsonPath.Contains("][") ? absoluteBaseJsonPath.Replace("][", "].[") : absoluteBaseJsonPath).Split('.')
                    : null;

                var depthLevel = 0;

                var propertyNameStack = new Stack<string>();

                CollectSchemaPaths(owner, executionOptions, provider, result, schema, baseJsonPathParts, absoluteBaseJsonPath, propertyNameStack, depthLevel, maxDepth);
            }

            return result;
        }
        
        /// <summary>
        /// Visits one schema node at depthLevel, which doubles as the index into baseJsonPathParts.
        /// An array node pushes the array suffix as its own segment, records a path for it and adds
        /// one level before its reference or item schema and its properties are visited; the
        /// segment is popped at the end so the caller's stack is as it was. A node whose property
        /// lookup returns null is logged when the provider ignores unknown path types and otherwise
        /// raises DraritixSystemException.
        /// </summary>
        private static void CollectSchemaPaths(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            ISwaggerProvider helper, 
            List<SwaggerObjectDefinitionPath> result, 
            JsonSchema jsonSchema, 
            string[]? baseJsonPathParts, 
            string absoluteBaseJsonPath, Stack<string> 
            propertyNameStack, 
            int depthLevel, 
            int maxDepth)
        {
            // Breaking recursion if at max depth reached.
            if (depthLevel >= maxDepth)
            {
                // Key combines provider name and base path, so each provider logs a cut-off once
                // per base path; the lock makes the check and the add one step so two threads
                // cannot both see the key as new.
                var providerSpecificReferenceKey = helper.Name + "#" + absoluteBaseJsonPath;

                bool isNotSeenYet;
                
                lock(ParameterNames)
                {
                    if (!ParameterNames.Contains(providerSpecificReferenceKey))
                    {
                        isNotSeenYet = true;

                        ParameterNames.AddOrKeep(owner, executionOptions, providerSpecificReferenceKey);
                    }
                    else
                    {
                        isNotSeenYet = false;
                    }
                }
                
                if (isNotSeenYet)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Breaking recursion on '{absoluteBaseJsonPath}' since meets JSON path level {maxDepth:N0}.",
                        "itgensgr220",
                        LoggingLevel.Debug,
                        providerName: helper.Name,
                        path: absoluteBaseJsonPath,
                        count: maxDepth,
                        dataContainerAlias: helper.DataContainerAlias);
                }

                return; 
            }
            
            if (jsonSchema.Type == JsonObjectType.Array)
            {
                propertyNameStack.Push(ArrayPathSuffix);

                // At depth 0 the array is the root, already covered by the base entry, so no path
                // is added. Deeper, a path is added only past the end of the base path parts, and
                // at most once per ObjectBasePath.
                if (depthLevel > 0)
                {
                    if (baseJsonPathParts is null || depthLevel >= baseJsonPathParts.Length)
                    {
                        // With no property name BuildJsonPath appends no extra suffix, so this
                        // path ends with the suffix just pushed.
                        var path = BuildJsonPath(propertyNameStack, null);
                        
                        if (!result.Any(td => td.ObjectBasePath == path))
                        {
                            result.Add(
                                new SwaggerObjectDefinitionPath(
                                    path,
                                    absoluteBaseJsonPath,
                                    false));
                        }
                    }
                }

                // Local increment only: the reference, item and property visits below run one
                // level deeper, while the caller's own depth is untouched.
                depthLevel++;
            }

            // Reference and Item are exclusive: a referenced schema is followed instead of the
            // item schema. The properties below are read from this node in either case.
            if (jsonSchema.Reference is not null)
            {
                // See https://github.com/RicoSuter/NJsonSchema/blob/master/NJsonSchema.Tests/Schemas/specification-validation-draft-4.json.
                CollectSchemaPaths(owner, executionOptions, helper, result, jsonSchema.Reference, baseJsonPathParts, absoluteBaseJsonPath, propertyNameStack, depthLevel, maxDepth);
            }
            else if (jsonSchema.Item is not null)
            {
                CollectSchemaPaths(owner, executionOptions, helper, result, jsonSchema.Item, baseJsonPathParts, absoluteBaseJsonPath, propertyNameStack, depthLevel, maxDepth);
            }

            // This lookup alone decides the unknown-path handling: a node whose Reference or Item
            // was already walked still reaches the log or the exception if it yields no property
            // collection.
            var actualProperties = jsonSchema.GetActualPropertiesSafe();

            if (actualProperties is not null)
            {
                CollectPropertyPaths(owner, executionOptions, helper, result, actualProperties.Values, baseJsonPathParts, absoluteBaseJsonPath, propertyNameStack, depthLevel, maxDepth);
            }
            else
            {
                var message = "Unknown path '" + absoluteBaseJsonPath + "' to retrieve operation paths from schema.";

                if (helper.IgnoreUnknownPathType)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        message,
                        "itgensgr094",
                        LoggingLevel.Debug);
                }
                else
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgensgr047",
                        message);
                }
            }

            // Pops only the suffix pushed above, keeping the stack as deep as on entry, so sibling
            // properties in the caller build their paths from the right prefix.
            if (jsonSchema.Type == JsonObjectType.Array)
            {
                propertyNameStack.Pop();
            }
        }
        
        /// <summary>
        /// Visits the properties of one object at depthLevel and decides per property whether to
        /// descend, using baseJsonPathParts[depthLevel] as the filter while the depth is still
        /// inside the base path. Array properties add an intermediate path that carries the
        /// property as ListProperty. Descending pushes the property's segment, walks its item
        /// schema, then its own properties or those of its ActualSchema, and pops the segment
        /// again.
        /// </summary>
        private static void CollectPropertyPaths(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            ISwaggerProvider helper, 
            List<SwaggerObjectDefinitionPath> result, 
            IEnumerable<JsonSchemaProperty> jsonSchemaProperties, 
            string[]? baseJsonPathParts, 
            string absoluteBaseJsonPath, 
            Stack<string> propertyNameStack, 
            int depthLevel, 
            int maxDepth)
        {
            // Breaking recursion if at max depth reached.
            if (depthLevel >= maxDepth)
            {
                // Same once-only cut-off logging as in CollectSchemaPaths, but tracked in
                // ColumnNames and written at warning level instead of debug.
                var providerSpecificReferenceKey = helper.Name + "#" + absoluteBaseJsonPath;

                bool isNotSeenYet;
                
                lock(ColumnNames)
                {
                    if (!ColumnNames.Contains(providerSpecificReferenceKey))
                    {
                        isNotSeenYet = true;

                        ColumnNames.AddOrKeep(owner, executionOptions, providerSpecificReferenceKey);
                    }
                    else
                    {
                        isNotSeenYet = false;
                    }
                }
                
                if (isNotSeenYet)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Breaking recursion on '{absoluteBaseJsonPath}' since meets JSON path level {maxDepth:N0}.",
                        "itgensgr223",
                        LoggingLevel.Warning,
                        providerName: helper.Name,
                        path: absoluteBaseJsonPath,
                        count: maxDepth,
                        dataContainerAlias: helper.DataContainerAlias);
                }

                return; 
            }
            
            foreach (var jsonSchemaProperty in jsonSchemaProperties)
            {
                bool processThisNode;
                bool doAddIntermediatePath;

                string propertyNameForCurrentPart;

                // The comparison with the base part below uses the suffixed name, so the base part
                // for an array property has to include the suffix as well.
                if (jsonSchemaProperty.IsArray)
                {
                    propertyNameForCurrentPart = jsonSchemaProperty.Name + ArrayPathSuffix;

                    // Without a base path every property is walked. Inside the base path only the
                    // property named by the part at this depth is walked: for base "data.items"
                    // only data is followed at depth 0 and only an items match at depth 1; past
                    // the end of the parts every property is walked again.
                    if (baseJsonPathParts is null)
                    {
                        processThisNode = true;
                        doAddIntermediatePath = true;
                    } 
                    else if (depthLevel >= baseJsonPathParts.Length)
                    {
                        processThisNode = true;

                        // We do not know whether the result of the call to CollectPropertyPaths will add another, namely the processed array.
                        doAddIntermediatePath = true;
                    } 
                    else if (baseJsonPathParts[depthLevel] == propertyNameForCurrentPart)
                    {
                        processThisNode = true;
                        doAddIntermediatePath = true;
                    } 
                    else
                    {
                        processThisNode = false;
                        doAddIntermediatePath = false;
                    }
                }
                else
                {
                    propertyNameForCurrentPart = jsonSchemaProperty.Name;
                    doAddIntermediatePath = false;

                    if (baseJsonPathParts is null)
                    {
                        processThisNode = true;
                    }
                    else if (depthLevel >= baseJsonPathParts.Length)
                    {
                        processThisNode = true;
                    } 
                    else if (baseJsonPathParts[depthLevel] == propertyNameForCurrentPart)
                    {
                        processThisNode = true;
                    }
                    else
                    {
                        processThisNode = false;
                    }
                }

                if (processThisNode || doAddIntermediatePath)
                {
                    // Built from the parent segments plus the plain property name, and
                    // BuildJsonPath appends the suffix itself: with parent segment "data" and
                    // array property "items" the result is "data.items" followed by the suffix.
                    var path = BuildJsonPath(propertyNameStack, jsonSchemaProperty.Name);

                    // Add a branch of the tree with [*] to be able to send data back via the API.
                    if (doAddIntermediatePath && !result.Any(td => td.ObjectBasePath == path))
                    {
                        result.Add(
                            new SwaggerObjectDefinitionPath(
                                path,
                                absoluteBaseJsonPath,
                                false) 
                            {
                                // Assume nested arrays are preceded by the array itself, only this level is known.
                                ListProperty = jsonSchemaProperty
                            });
                    }

                    // The pushed segment is the suffixed name for arrays, so child paths already
                    // contain this array's suffix; the depth passed on rises by one per property,
                    // matching one base part each.
                    if (processThisNode)
                    {
                        propertyNameStack.Push(propertyNameForCurrentPart);

                        // Many swagger documents do not point to the inner schema via GetActualProperties, resulting in no update operations.
                        if (jsonSchemaProperty.Item is not null)
                        {
                            // Item is walked first and the property's own or resolved properties
                            // afterwards, so both can add paths under the same property.
                            CollectSchemaPaths(owner, executionOptions, helper, result, jsonSchemaProperty.Item, baseJsonPathParts, absoluteBaseJsonPath, propertyNameStack, depthLevel + 1, maxDepth);
                        }

                        var actualRecursiveProperties = jsonSchemaProperty.GetActualPropertiesSafe();

                        // Properties declared on the property come first; only when there are none
                        // is the resolved ActualSchema tried, and only an object property with
                        // neither gets a warning, while scalar properties end here silently.
                        if (actualRecursiveProperties?.Count > 0)
                        {
                            CollectPropertyPaths(owner, executionOptions, helper, result, actualRecursiveProperties.Values, baseJsonPathParts, absoluteBaseJsonPath, propertyNameStack, depthLevel + 1, maxDepth);
                        }
                        else
                        {
                            var actualRecursiveSchema = jsonSchemaProperty.ActualSchema;

                            actualRecursiveProperties = actualRecursiveSchema?.GetActualPropertiesSafe();

                            if (actualRecursiveProperties?.Count > 0)
                            {
                                CollectPropertyPaths(owner, executionOptions, helper, result, actualRecursiveProperties.Values, baseJsonPathParts, absoluteBaseJsonPath, propertyNameStack, depthLevel + 1, maxDepth);
                            }
                            else if (jsonSchemaProperty.IsObject)
                            {
                                // The warning shows the stack as it stands, this property's
                                // segment included, joined with dots.
                                var currentPath = Draritix.Basics.StringifyFormat.JoinNull(".", propertyNameStack);

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Unable to retrieve operations from path '" + currentPath + "'.",
                                    "itgensgr095",
                                    LoggingLevel.Warning,
                                    providerName: helper.Name,
                                    dataContainerAlias: helper.DataContainerAlias);
                            }
                        }

                        // Mirrors the push above, so the next sibling in this loop starts again
                        // from the parent's segments.
                        propertyNameStack.Pop();
                    }
                }
            }
        }

        /// <summary>
        /// Joins the stack from bottom to top: Stack enumerates newest first, so Reverse restores
        /// push order. Segments starting with "[" attach directly and others after a dot, so pushes
        /// "a" then "[0]" give "a[0]", and a property "b" then makes "a[0].b" plus the suffix. The
        /// capacity is only a starting size.
        /// </summary>
        private static string BuildJsonPath(Stack<string> stack, string? propertyName)
        {
            var builder = new StringBuilder(stack.Count * 32);

            var isFirst = true;

            foreach (var part in stack.Reverse())
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else if (!part.StartsWith("["))
                {
                    builder.Append('.');
                }

                builder.Append(part);
            }

            if (!string.IsNullOrEmpty(propertyName))
            {
                if (builder.Length > 0)
                {
                    builder.Append('.');
                }

                builder.Append(propertyName);

                // Every path built here names an array. A property gets the suffix here; without
                // one, the stack already ends with the suffix of its array. With an empty stack
                // and property "orders" the result is "orders" followed by the suffix.
                builder.Append(ArrayPathSuffix);
            }
            
            return builder.ToString();
        }

        /// <summary>
        /// Returns null without any lookup when the information object is null or the key is null
        /// or empty; otherwise whatever TryGetValueOrDefault yields for the key.
        /// </summary>
        public static object? GetAdditionalResultValue(AdditionalResultInformation? additionalInformationOrNull, string key)
        {
            if (additionalInformationOrNull is null)
            {
                return null;
            }
            
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            return additionalInformationOrNull.TryGetValueOrDefault(key);
        }

        /// <summary>
        /// Builds the Swagger object definition for one table and registers it in
        /// dataContainerMetadata under its fully qualified name before returning it, so the
        /// definition is in the metadata as soon as it is created. Label, timestamps, element
        /// counts and documentation comment are always passed as null, the anonymized flag as true,
        /// and the last constructor argument as null.
        /// </summary>
        public static SwaggerObjectDefinition CreateObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ISwaggerProvider helper, DataContainerMetadata dataContainerMetadata, string? schemaNameOrNull, string? packageName, string tableName, string? tableType, string? labelPlural, string serviceUrl, string? restPath, ServerSideFilters serverSideFilters, bool isLogicalTable, string? fieldSelectionFilter, ODataFieldSelectionMethod fieldSelectionMethod, Dictionary<string, string>? defaultFilters, double? rateLimit, int? pageSize, int? rateLimitPageSize, int? rateLimitRequestBurst, OpenApiOperationDescription? selectOperation, OpenApiOperationDescription? insertOperation, OpenApiOperationDescription? updateOperation, OpenApiOperationDescription? deleteOperation, JsonSchema? structureSchema, string? responseContentType, string? contentKeyOrNull = null, TableFunctionParameterList? tableFunctionParameterListOrNull = null, string? nextLinkPath = null, string? rateLimitKeyTemplate = null, string? packageUrlOrNull = null, bool canExportCsv = true, bool canExportXml = false, bool shouldUseTargetAsRestPath = false, bool supportsGetByNext = false, string? specificationPathElementOrNull = null, string? metadataVersionOrNull = null, string? selectServerSidePathDataElementOrNull = null, string? staticDescriptionOrNull = null, string? insertDataElementOrNull = null, bool hasPaging = true, string? continuationTokenKeyName = null)
        {
            string? labelOrNull = null;
            DateTime? databaseTimeStampOrNull = null;
            DateTime? metadataTimeStampOrNull = null;
            long? databaseElementCountOrNull = null;
            long? metadataElementCountOrNull = null;
            string? documentationComment = null;
            bool isAnonymizedFormat = true;

            var label = labelOrNull;
            var identifierName = tableName;

            // Qualified from schema, package and table name; the registration key further down
            // comes from the result's GetFullQualifiedName rather than from this value.
            var qualifiedObjectName = ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, schemaNameOrNull, packageName, tableName, helper);

            // Next link path, rate limit key template and package URL are each given serviceUrl as
            // the IfNullOrEmpty fallback. A static description is translated only when non-empty;
            // otherwise null is passed.
            var result = new SwaggerObjectDefinition(
                owner, 
                executionOptions, 
                serviceUrl, 
                nextLinkPath.IfNullOrEmpty(serviceUrl),
                rateLimitKeyTemplate.IfNullOrEmpty(serviceUrl),
                packageUrlOrNull.IfNullOrEmpty(serviceUrl), 
                restPath, 
                serverSideFilters, 
                defaultFilters, 
                fieldSelectionMethod,
                contentKeyOrNull,
                schemaNameOrNull,
                packageName,
                tableName,
                tableType,
                !string.IsNullOrEmpty(staticDescriptionOrNull) ? Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, staticDescriptionOrNull) : null,
                qualifiedObjectName,
                fieldSelectionFilter,
                specificationPathElementOrNull,
                label,
                labelPlural, 
                databaseTimeStampOrNull,
                metadataTimeStampOrNull,
                databaseElementCountOrNull,
                metadataElementCountOrNull,
                canExportCsv, 
                canExportXml, 
                shouldUseTargetAsRestPath, 
                supportsGetByNext, 
                documentationComment, 
                metadataVersionOrNull, 
                isAnonymizedFormat,
                isLogicalTable,
                identifierName,
                rateLimit,
                pageSize, 
                rateLimitPageSize,
                rateLimitRequestBurst, 
                tableFunctionParameterListOrNull, 
                selectServerSidePathDataElementOrNull, 
                insertDataElementOrNull, 
                hasPaging,
                selectOperation, 
                insertOperation, 
                updateOperation, 
                deleteOperation, 
                structureSchema, 
                responseContentType, 
                continuationTokenKeyName, 
                helper.SupportsColumnFiltering,
                null);

            dataContainerMetadata.Add(
                owner, executionOptions, sqlExecutionStep, result.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), result);

            return result;
        }

        /// <summary>
        /// Renders a value without culture influence: strings unchanged, DateTime and
        /// DateTimeOffset in a fixed pattern, other IFormattable values with the invariant culture,
        /// null as null, and anything else through ToString. Dates are IFormattable too, so their
        /// arms have to come before the IFormattable one or they would get the general format.
        /// </summary>
        private static string? ToInvariantString(object? value)
        {
            // FFFFFFF drops trailing zero fraction digits, and the dot when the fraction is zero,
            // so half a second ends in ".5" and a whole second in no fraction; K writes "Z" for
            // UTC, the offset for local times and for DateTimeOffset, and nothing for an
            // unspecified kind.
            return value switch
            {
                string stringValue => stringValue,
                DateTime dateTime => dateTime.ToString(
                    "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK",
                    System.Globalization.CultureInfo.InvariantCulture),
                DateTimeOffset dateTimeOffset => dateTimeOffset.ToString(
                    "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK",
                    System.Globalization.CultureInfo.InvariantCulture),
                IFormattable formattable => formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
                null => null,
                _ => value.ToString()
            };
        }
    }
}
