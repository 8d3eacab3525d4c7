/*
 * Walks an NJsonSchema/NSwag schema tree recursively and turns its leaf values into table function
 * parameters by calling the provider's AddSwaggerTableFunctionParameter. Each visit first resolves
 * the schema and notes any array in the running path. It may then descend through allOf, oneOf,
 * reference or item schemas, and hands object properties to CollectParameters or maps a scalar or
 * array type to a parameter. Finally it visits any additional-properties schema. The parameter
 * list and the processedFieldPaths set are shared and changed across the whole recursion; every
 * leaf branch checks that set before adding, so a path already recorded there yields no further
 * parameter. Depth is bounded by level against maxDepth, with one warning per provider and object
 * kept in the shared FunctionNames set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swagger;

using Microsoft.Extensions.ObjectPool;

using Newtonsoft.Json.Linq;

using NJsonSchema;
using NJsonSchema.Converters;
using NJsonSchema.References;
using NJsonSchema.Validation;

using NSwag;

using YamlDotNet.Core;
using YamlDotNet.Serialization;

#nullable disable

namespace App.Discretion
{
    internal static partial class SwaggerSchemaImporter
    {
        /// <summary>
        /// Within this method, parentFullPath, parentFullPathParts and level change only when an
        /// array is entered, and forceRequired can only turn from false to true on the way down;
        /// the other arguments are passed on unchanged.
        /// </summary>
        private static void CollectSwaggerFields(GlobalState state, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ISwaggerProvider provider, TableFunctionParameterList parameters, string objectName, JsonSchema schema, string fieldPath, string namePrefix, string[] objectBaseJsonPathParts, string[] basePathParts, int level, int maxDepth, bool forceRequired, bool additionalFlag, string basePath, string parentFullPath, string[] parentFullPathParts, HashSet<string> processedFieldPaths, int recursionDepth)
        {
            try
            {
                // Level grows in this method only when an array schema is entered, so maxDepth
                // bounds array nesting here; reaching it stops this branch without adding
                // anything. Example: with maxDepth 2 and level 2 from two enclosing arrays, the
                // method returns before the schema is even resolved.
                if (level >= maxDepth)
                {
                    // The key combines provider and object, so the cutoff is remembered per object
                    // of each provider rather than per field path.
                    string key = $"{provider.Name}#{objectName}";
                    // FunctionNames is a static set shared by all callers, so the check and the
                    // add happen under one lock; otherwise two threads could both miss the key and
                    // both log.
                    lock (SwaggerSchemaImporter.FunctionNames)
                    {
                        if (SwaggerSchemaImporter.FunctionNames.Contains(key))
                            return;
                        else
                        {
                            // After the first cutoff for a key, later cutoffs for the same object
                            // return at the Contains check without logging, so the warning appears
                            // once per provider and object.
                            _ = SwaggerSchemaImporter.FunctionNames.AddOrKeep(state, executionOptions, key);
                        }
                    }

                    // Logged outside the lock; parentFullPath and maxDepth go into the trace so
                    // the branch that was cut can be located.
                    DraritixTrace.WriteLine(
                        state, executionOptions,
                        $"Breaking of retrieving parameters for '{objectName}'.",
                        "itgensgr289", global::Draritix.Basics.LoggingLevel.Warning, null,
                        path: parentFullPath, count: maxDepth, dataProviderName: provider.Name,
                        objectName: objectName, dataContainerAlias: provider.DataContainerAlias);

                    return;
                }

                // Replaces a reference-bearing schema with the schema it resolves to, so the type,
                // item and property checks below see the actual definition.
                if (schema.ActualSchema is { } actualSchema)
                    schema = actualSchema;

                // Arrays add a path segment before anything else, so every parameter found beneath
                // them gets a relative path that marks the array.
                if (schema.IsArray)
                {
                    // Appends to an existing path; if either the string or the parts array is
                    // missing, the path restarts as just the array suffix, dropping any parts that
                    // were present.
                    if (!string.IsNullOrEmpty(parentFullPath) && parentFullPathParts is not null)
                    {
                        parentFullPath = $"{parentFullPath}{SwaggerSchemaImporter.ArrayPathSuffix}";
                        // Builds a new array rather than modifying the caller's, so sibling
                        // branches that share the same parts array are unaffected.
                        parentFullPathParts = [.. parentFullPathParts.Append(SwaggerSchemaImporter.ArrayPathSuffix)];
                    }
                    else
                    {
                        parentFullPath = SwaggerSchemaImporter.ArrayPathSuffix;
                        parentFullPathParts = [parentFullPath];
                    }

                    // This increment feeds both the maxDepth check in recursive calls and the
                    // comparison with objectBaseJsonPathParts below. Example: with
                    // objectBaseJsonPathParts null (length 0) and level 0, a top-level array
                    // reaches level 1, which is greater than 0, so it is treated as a leaf array.
                    ++level;
                }

                // The provider decides whether this object and field path are expanded; when it
                // declines, only the properties, scalar and additional-properties handling below
                // runs.
                if (provider.IsJsonPathToBeDescended(
                        state, executionOptions,
                        objectName, fieldPath))
                {
                    /*
                     * {"type": array, "items": { "type": "string" } }
                     */
                    if (level > (objectBaseJsonPathParts?.Length ?? 0)
                        && schema.Type == JsonObjectType.Array)
                    {
                        // An array without an item schema contributes nothing in this branch.
                        if (schema.Item is not null)
                        {
                            (JsonObjectType temporaryType, string temporaryFormat) = SwaggerSchemaImporter.GetSchemaTypeAndFormat(
                                state, executionOptions,
                                schema.Item);

                            // A nullable item type carries the Null flag alongside its base type;
                            // clearing it lets String|Null map the same way as String.
                            if ((temporaryType & JsonObjectType.Null) == JsonObjectType.Null)
                                temporaryType &= ~JsonObjectType.Null;

                            string name;
                            // Only named schemas can become parameters here; an anonymous array
                            // schema leaves the method through the return below.
                            if (schema is OpenApiParameter openApiParameter)
                            {
                                name = openApiParameter.Name;
                            }
                            else if (schema is JsonSchemaProperty jsonSchemaProperty)
                            {
                                name = jsonSchemaProperty.Name;
                            }
                            else
                            {
                                // Returning here also skips the properties and
                                // additional-properties steps further down for this schema.
                                return;
                            }

                            string parameterName;
                            // Nested fields are named prefix_name. Example: prefix "address" and
                            // property "lines" give "address_lines"; with no prefix the property
                            // name is used alone.
                            if (!string.IsNullOrEmpty(namePrefix))
                                parameterName = $"{namePrefix}_{name}";
                            else
                                parameterName = name;

                            string[] structuresParts = parentFullPathParts;
                            // The log code, object name and parameter name go along with the type
                            // and format; the returned text is used as the parameter's type
                            // description.
                            string description = SwaggerSchemaImporter.MapSwaggerType(
                                state, executionOptions,
                                temporaryType, temporaryFormat,
                                "itgensgr215",
                                objectName, parameterName,
                                provider.Name);

                            (string result, int cnt) = SwaggerSchemaImporter.BuildRelativeJsonPath(
                                state, executionOptions,
                                objectBaseJsonPathParts, structuresParts
                                );

                            // An empty relative path means the value sits at the object base
                            // itself; it is recorded under the marker "::self" so it still has a
                            // non-empty key in processedFieldPaths.
                            if (string.IsNullOrEmpty(result))
                                result = "::self";

                            // Only a JsonSchemaProperty can be optional; a plain schema or an
                            // OpenApiParameter always counts as required, and forceRequired
                            // overrides the property's own flag. AddSwaggerTableFunctionParameter
                            // receives the inverted value.
                            bool required =
                                forceRequired
                                || schema is not JsonSchemaProperty jsonSchemaProperty1
                                || jsonSchemaProperty1.IsRequired;

                            // Deduplication is by relative JSON path, not by name, so two
                            // differently named schemas that resolve to the same path yield only
                            // the first.
                            if (!processedFieldPaths.Contains(result))
                            {
                                provider.AddSwaggerTableFunctionParameter(
                                    state, executionOptions,
                                    sqlExecutionStep, null,
                                    parameters,
                                    parameterName,
                                    description,
                                    !required, schema.Default, schema.Description, result);

                                // Recording the path here also stops the Array case in the switch
                                // below from adding this same array again, because that case
                                // checks the set before adding.
                                processedFieldPaths.Add(result);
                            }
                        }
                    }
                    else
                    {
                        // allOf, oneOf, reference and item are tried in that order, and only the
                        // first one present is followed.
                        if (schema.AllOf is { } allOf && allOf.Count > 0)
                        {
                            foreach (JsonSchema allOfItem in allOf)
                            {
                                // Each allOf member is visited with the same path and level, so
                                // their fields merge into one parameter list. An unset
                                // IsNullableRaw counts as true and forces required; only an
                                // explicit false keeps the caller's value.
                                SwaggerSchemaImporter.CollectSwaggerFields(
                                    state, executionOptions,
                                    sqlExecutionStep,
                                    provider,
                                    parameters,
                                    objectName, allOfItem,
                                    fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, level, maxDepth,
                                    forceRequired || (allOfItem.IsNullableRaw ?? true),
                                    additionalFlag, basePath, parentFullPath, parentFullPathParts,
                                    processedFieldPaths, recursionDepth + 1);
                            }
                        }
                        else if (schema.OneOf is { } oneOf && oneOf.Count > 0)
                        {
                            // Every oneOf alternative is visited too, so parameters from all
                            // alternatives are collected, not just one.
                            foreach (JsonSchema oneOfItem in oneOf)
                            {
                                SwaggerSchemaImporter.CollectSwaggerFields(
                                    state, executionOptions,
                                    sqlExecutionStep,
                                    provider,
                                    parameters,
                                    objectName, oneOfItem,
                                    fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, level, maxDepth,
                                    forceRequired || (oneOfItem.IsNullableRaw ?? true),
                                    additionalFlag, basePath, parentFullPath, parentFullPathParts,
                                    processedFieldPaths, recursionDepth + 1);
                            }
                        }
                        else if (schema.Reference is { } reference)
                        {
                            // Level is not increased for a reference, so within this method the
                            // depth cutoff does not limit chains of references; recursionDepth is
                            // incremented but is not compared anywhere here.
                            SwaggerSchemaImporter.CollectSwaggerFields(
                                state, executionOptions,
                                sqlExecutionStep,
                                provider,
                                parameters,
                                objectName, reference,
                                fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, level, maxDepth,
                                forceRequired || (reference.IsNullableRaw ?? true),
                                additionalFlag, basePath, parentFullPath, parentFullPathParts,
                                processedFieldPaths, recursionDepth + 1);
                        }
                        else if (schema.Item is not null)
                        {
                            // The item schema is visited with the array path already extended
                            // above; if the item is itself an array, its own visit adds a further
                            // segment.
                            SwaggerSchemaImporter.CollectSwaggerFields(
                                state, executionOptions,
                                sqlExecutionStep,
                                provider,
                                parameters,
                                objectName, schema.Item,
                                fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, level, maxDepth,
                                forceRequired || (schema.Item.IsNullableRaw ?? true),
                                additionalFlag, basePath, parentFullPath, parentFullPathParts,
                                processedFieldPaths, recursionDepth + 1);
                        }
                    }
                }

                {
                    /*
                     * {"type": object, "properties": { "house": { "type": "object", "properties": { "number": { "type": "integer" }, "street": { "type": "string" } } } } }
                     */
                    IReadOnlyDictionary<string, JsonSchemaProperty> actualProperties = schema.GetActualPropertiesSafe();

                    // This block runs whether or not the descent above happened, so one schema can
                    // be handled by both.
                    if (actualProperties is not null
                        && actualProperties.Count > 0)
                    {
                        // An object with properties is handed to CollectParameters with all its
                        // property schemas; the object's own nullability, with unset counting as
                        // true, may force required on them.
                        SwaggerSchemaImporter.CollectParameters(
                            state, executionOptions,
                            sqlExecutionStep,
                            provider,
                            parameters,
                            objectName, actualProperties.Values,
                            fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, level, maxDepth,
                            forceRequired || (schema.IsNullableRaw ?? true),
                            additionalFlag, basePath, parentFullPath, parentFullPathParts,
                            processedFieldPaths, recursionDepth + 1);
                    }
                    else
                    {
                        (JsonObjectType temporaryType, string temporaryFormat) = SwaggerSchemaImporter.GetSchemaTypeAndFormat(
                            state, executionOptions,
                            schema);

                        // The same Null-flag stripping as above, so the switch can match a single
                        // base type.
                        if ((temporaryType & JsonObjectType.Null) == JsonObjectType.Null)
                            temporaryType &= ~JsonObjectType.Null;

                        // Cases match exact values, so a type that still combines several base
                        // flags after Null is removed falls to the default warning.
                        switch (temporaryType)
                        {
                            /*
                             * {"type": string}
                             */
                            case JsonObjectType.String
                                :

                            /*
                             * {"type": boolean}
                             */
                            case JsonObjectType.Boolean
                                :

                            case JsonObjectType.Integer
                                :

                            /*
                             * {"type": number}
                             */
                            case JsonObjectType.Number
                                :

                            case JsonObjectType.File
                                :
                            {
                                // The same required rule as for arrays: non-property schemas are
                                // always required.
                                bool required =
                                    forceRequired
                                    || schema is not JsonSchemaProperty jsonSchemaProperty2
                                    || jsonSchemaProperty2.IsRequired;

                                string nameCalculated = namePrefix;

                                string[] structuresParts = parentFullPathParts;

                                // Without a prefix a scalar has no name of its own here. The first
                                // parameter in the list becomes DOCUMENT for binary schemas or
                                // TEXT otherwise, and any later one becomes value.
                                if (string.IsNullOrEmpty(nameCalculated))
                                {
                                    if (parameters.Count == 0)
                                    {
                                        nameCalculated = schema.IsBinary ? "DOCUMENT" : "TEXT";
                                    }
                                    else
                                    {
                                        nameCalculated = "value";
                                    }
                                }

                                // The chosen name is passed through MakeUniqueParameterName with
                                // the current parameter list before it is used.
                                nameCalculated = SwaggerSchemaImporter.MakeUniqueParameterName(
                                    state, executionOptions,
                                    sqlExecutionStep,
                                    parameters, nameCalculated);


                                string description = SwaggerSchemaImporter.MapSwaggerType(
                                    state, executionOptions,
                                    temporaryType, temporaryFormat,
                                    "itgensgr210",
                                    objectName, nameCalculated,
                                    provider.Name);

                                (string result, int cnt) = SwaggerSchemaImporter.BuildRelativeJsonPath(
                                    state, executionOptions,
                                    objectBaseJsonPathParts, structuresParts
                                    );

                                // As above, an empty relative path is stored as "::self".
                                if (string.IsNullOrEmpty(result))
                                    result = "::self";

                                // Skipping an already recorded path means a scalar reached through
                                // several allOf or oneOf routes becomes one parameter.
                                if (!processedFieldPaths.Contains(result))
                                {
                                    provider.AddSwaggerTableFunctionParameter(
                                        state, executionOptions,
                                        sqlExecutionStep, null,
                                        parameters,
                                        nameCalculated,
                                        description,
                                        !required, schema.Default, schema.Description, result);

                                    processedFieldPaths.Add(result);
                                }

                                break;
                            }

                            /*
                             * {"type": array, "items": { "type": "string" } }
                             */
                            case JsonObjectType.Array
                                :
                            {
                                // An array that reaches this case without an item schema adds
                                // nothing.
                                if (schema.Item is not null)
                                {
                                    (JsonObjectType temporaryType2, string temporaryFormat2) = SwaggerSchemaImporter.GetSchemaTypeAndFormat(
                                        state, executionOptions,
                                        schema.Item);

                                    if ((temporaryType2 & JsonObjectType.Null) == JsonObjectType.Null)
                                        temporaryType2 &= ~JsonObjectType.Null;

                                    bool required =
                                        forceRequired
                                        || schema is not JsonSchemaProperty jsonSchemaProperty3
                                        || jsonSchemaProperty3.IsRequired;

                                    string name;
                                    // Naming mirrors the descent branch: the parameter or property
                                    // name, prefixed when namePrefix is set; unnamed array schemas
                                    // leave the method.
                                    if (schema is OpenApiParameter openApiParameter)
                                    {
                                        name = openApiParameter.Name;
                                    }
                                    else if (schema is JsonSchemaProperty jsonSchemaProperty)
                                    {
                                        name = jsonSchemaProperty.Name;
                                    }
                                    else
                                    {
                                        // As above, this return also skips the
                                        // additional-properties visit.
                                        return;
                                    }

                                    string parameterName;
                                    if (!string.IsNullOrEmpty(namePrefix))
                                        parameterName = $"{namePrefix}_{name}";
                                    else
                                        parameterName = name;

                                    // Unlike in the descent branch, this name passes through
                                    // MakeUniqueParameterName before use.
                                    parameterName = SwaggerSchemaImporter.MakeUniqueParameterName(
                                        state, executionOptions,
                                        sqlExecutionStep,
                                        parameters,
                                        parameterName);

                                    string[] structuresParts = parentFullPathParts;

                                    string description = SwaggerSchemaImporter.MapSwaggerType(
                                        state, executionOptions,
                                        temporaryType2, temporaryFormat2,
                                        "itgensgr348",
                                        objectName, parameterName,
                                        provider.Name);

                                    (string result, int cnt) = SwaggerSchemaImporter.BuildRelativeJsonPath(
                                        state, executionOptions,
                                        objectBaseJsonPathParts, structuresParts
                                        );

                                    if (string.IsNullOrEmpty(result))
                                        result = "::self";

                                    // A path already recorded, for example by the descent branch
                                    // for the same array, ends this case with no parameter.
                                    if (processedFieldPaths.Contains(result))
                                        break;

                                    provider.AddSwaggerTableFunctionParameter(
                                        state, executionOptions,
                                        sqlExecutionStep, null,
                                        parameters,
                                        parameterName,
                                        description,
                                        !required, schema.Default, schema.Description, result);
                                }

                                break;
                            }

                            // Reached for any type not listed, such as an object without
                            // properties or a type left as None once Null is removed. The field is
                            // skipped with a warning, and the walk goes on to additional
                            // properties.
                            default:
                            {
                                string format = $"Unknown path '{fieldPath}' to retrieve fields from schema on '{objectName}'.";

                                DraritixTrace.WriteLine(
                                    state, executionOptions,
                                    format,
                                    "itgensgr214", global::Draritix.Basics.LoggingLevel.Warning, null,
                                    dataProviderName: provider.Name,
                                    objectName: objectName, dataContainerAlias: provider.DataContainerAlias);

                                break;
                            }
                        }
                    }

                    // For dictionary-style schemas, the additionalProperties value schema is
                    // visited with the same path and level, so its fields land beside the declared
                    // ones.
                    if (schema.AdditionalPropertiesSchema is {} additionalPropertiesSchema)
                    {
                        // Resolved here because the recursive call reads IsNullableRaw from it
                        // before that call's own resolution step runs.
                        JsonSchema schemaInternal = additionalPropertiesSchema.ActualSchema;

                        {
                            SwaggerSchemaImporter.CollectSwaggerFields(
                                state, executionOptions,
                                sqlExecutionStep,
                                provider,
                                parameters,
                                objectName, schemaInternal,
                                fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, level, maxDepth,
                                forceRequired || (schemaInternal.IsNullableRaw ?? true),
                                additionalFlag, basePath, parentFullPath, parentFullPathParts,
                                processedFieldPaths, recursionDepth + 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failing frame attaches its context to the exception; as the exception
                // propagates up the recursion, each enclosing frame offers its own values under
                // the same keys, innermost first.
                _
                    = ex.Data.AddOrKeepUntyped(state, executionOptions, "draritix-swagger-get-fields-name-prefix", namePrefix);
                _
                    = ex.Data.AddOrKeepUntyped(state, executionOptions, "draritix-swagger-get-fields-field-path", fieldPath);
                _
                    = ex.Data.AddOrKeepUntyped(state, executionOptions, "draritix-swagger-get-fields-level", level);
                _
                    = ex.Data.AddOrKeepUntyped(state, executionOptions, "draritix-swagger-get-fields-max-depth", maxDepth);

                // Rethrows with the original stack trace, so callers see the first failure point.
                throw;
            }
        }

    }
}
