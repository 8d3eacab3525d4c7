/*
 * Turns OpenAPI operation descriptions into method names and walks NJsonSchema schemas recursively
 * to register result columns on an ISwaggerProvider. The public-facing wrapper splits the dotted
 * base paths into arrays and starts the recursive overload at level 0 and call depth 0. The
 * recursive overload resolves references, records array nesting in the parent path, and descends
 * through allOf, oneOf, references and array items. It then hands object properties to
 * AddFieldsFromSchemaProperties, or adds a typed scalar column or a JSON-text column. A shared
 * pathsAlreadyAdded set keeps a value path from being added twice across the whole walk, and a
 * lock on the static TableNames set makes each recursion-limit trace appear once per provider and
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swagger;
using NJsonSchema;
using NSwag;

namespace App.Discretion;

internal static partial class SwaggerSchemaImporter
{
    #region Entity Schema Retrieval

    #region OperationDescription to canonical name

    /// <summary>
    /// Builds the name for an operation in one of two ways. When pascalCasing is on and an
    /// OperationId exists, the name is that id. Otherwise the name is built from the lower-cased
    /// HTTP method plus the camel-cased segments of the operation path. In both cases, when path is
    /// given, its camel-cased form is appended after an underscore.
    /// </summary>
    public static string BuildOperationName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        OpenApiOperationDescription operationDescription,
        string path,
        bool pascalCasing,
        string apiUrlPrefixTrim = null)
    {
        // A missing description cannot be named at all, so this fails early with a system
        // exception instead of returning null.
        if (operationDescription == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensgr131",
                "Missing operation.");
        }

        string fieldName;
        string suffix;

        // Every occurrence of ArrayPathSuffix is removed first, because Replace with null deletes
        // the text. The remaining dotted path is then camel-cased with '.' as separator, giving
        // the suffix that tells apart the fields of one operation.
        if (!string.IsNullOrEmpty(path))
        {
            path = path.Replace(ArrayPathSuffix, null);
            suffix = path.GetCamelCaseName(owner, executionOptions, '.');
        }
        else
        {
            suffix = null;
        }

        // All three conditions must hold to use the OperationId; an operation without an id falls
        // back to the path-based name even when pascalCasing is set.
        if (pascalCasing
            && operationDescription.Operation != null
            && !string.IsNullOrEmpty(operationDescription.Operation.OperationId))
        {
            // Custom operation/method name.
            if (!string.IsNullOrEmpty(suffix))
            {
                // Example: OperationId "listOrders" with suffix S gives "listOrders_S"; the id
                // itself is used as written and is not camel-cased.
                fieldName = operationDescription.Operation.OperationId + "_" + suffix;
            }
            else
            {
                fieldName = operationDescription.Operation.OperationId;
            }
        }
        else
        {
            var operationPath = operationDescription.Path;

            // The prefix is cut only when the operation path actually starts with it. Example:
            // prefix "/api" and path "/api/users/{id}/orders" leave "/users/{id}/orders".
            if (!string.IsNullOrEmpty(apiUrlPrefixTrim)
                && operationPath.StartsWith(apiUrlPrefixTrim))
            {
                operationPath = operationPath.Substring(apiUrlPrefixTrim.Length);
            }

            // Leading slashes are removed so that the LastIndexOf check below sees only inner
            // separators.
            operationPath = operationPath
                .TrimStart('/');

            // Get rid of odata.nextLink, among others.
            var queryIndex = operationPath.IndexOf('?');
            // Only a '?' after the first character cuts the path, so the query part never reaches
            // the name.
            if (queryIndex > 0)
            {
                operationPath = operationPath.Substring(0, queryIndex);
            }

            // The method text is lower-cased, so "GET" becomes "get". A null Method yields null,
            // which the concatenation and Append calls below treat as empty.
            var operation = operationDescription.Method?.ToLower();
            var lastIndexOfSlash = operationPath.LastIndexOf('/');
            // After the leading slashes are trimmed, a single-segment path such as "users" has no
            // inner slash and gives -1. It then goes to the simple branch at the end, producing
            // "get" plus the camel-cased segment.
            var obtainSuffix = lastIndexOfSlash > 0;

            if (obtainSuffix)
            {
                // pathSuffix is the last segment, and operationPath keeps everything before it.
                // Example: "users/{id}/orders" splits into "orders" and "users/{id}".
                var pathSuffix = operationPath.Substring(lastIndexOfSlash + 1);

                operationPath = operationPath.Substring(0, lastIndexOfSlash);

                // pathSuffix comes after the last slash and so holds no '/'. The split therefore
                // yields exactly one part.
                var pathSuffixParts = pathSuffix.Split('/');

                if (pathSuffixParts.Length != 0)
                {
                    var methodBuilder = new StringBuilder(256);

                    methodBuilder.Append(operation);

                    // Ensures "By" is inserted at most once, before the first segment whose length
                    // changed when braces were trimmed, i.e. the first path parameter.
                    var appendedBy = false;

                    if (!string.IsNullOrEmpty(operationPath))
                    {
                        var pathParts = operationPath.Split('/');

                        foreach (var pathPart in pathParts)
                        {
                            var trimmed = pathPart.Trim('{', '}');

                            // Example trace for GET "users/{id}/orders": the builder holds "get",
                            // then camel("users"), then "By" because "{id}" lost its braces, then
                            // camel("id"). The loop below then adds camel("orders").
                            if (!appendedBy
                                && trimmed.Length != pathPart.Length)
                            {
                                appendedBy = true;

                                methodBuilder.Append("By");
                            }

                            trimmed = trimmed.GetCamelCaseName(owner, executionOptions, CamelCaseSeparators);

                            methodBuilder.Append(trimmed);
                        }

                        // The suffix is placed between the leading path parts and the last
                        // segment, and only when a leading part exists. A path with an empty
                        // leading part gets no suffix in this branch.
                        if (!string.IsNullOrEmpty(suffix))
                        {
                            methodBuilder.Append("_");
                            methodBuilder.Append(suffix);
                        }
                    }

                    foreach (var pathSuffixPart in pathSuffixParts)
                    {
                        // A dot after the first character ends the name segment, so "orders.json"
                        // contributes only "orders". A leading dot keeps the whole part.
                        var nameSegmentIndex = pathSuffixPart.IndexOf('.');

                        string nameSegment;
                        if (nameSegmentIndex > 0)
                        {
                            nameSegment = pathSuffixPart.Substring(0, nameSegmentIndex);
                        }
                        else
                        {
                            nameSegment = pathSuffixPart;
                        }

                        nameSegment = nameSegment.Trim('{', '}');

                        // A parameter as the last segment, such as "users/{id}", gets "By" here if
                        // no earlier part has already received it.
                        if (!appendedBy
                            && nameSegment.Length != pathSuffixPart.Length)
                        {
                            appendedBy = true;

                            methodBuilder.Append("By");
                        }

                        nameSegment = nameSegment.GetCamelCaseName(owner, executionOptions, CamelCaseSeparators);

                        methodBuilder.Append(nameSegment);
                    }

                    fieldName = methodBuilder.ToString();
                }
                else
                {
                    // Same shape as the single-segment branch below: the method plus the
                    // camel-cased remaining path, with the suffix after an underscore when
                    // present.
                    if (!string.IsNullOrEmpty(suffix))
                    {
                        fieldName = operation
                                    + operationPath.GetCamelCaseName(owner, executionOptions, CamelCaseSeparators)
                                    + "_"
                                    + suffix;
                    }
                    else
                    {
                        fieldName = operation + operationPath.GetCamelCaseName(owner, executionOptions, CamelCaseSeparators);
                    }
                }
            }
            else
            {
                // Example: GET "users" with suffix S gives "get" + camel("users") + "_S"; without
                // a suffix, the underscore part is left out.
                if (!string.IsNullOrEmpty(suffix))
                {
                    fieldName = operation
                                + operationPath.GetCamelCaseName(owner, executionOptions, CamelCaseSeparators)
                                + "_"
                                + suffix;
                }
                else
                {
                    fieldName = operation + operationPath.GetCamelCaseName(owner, executionOptions, CamelCaseSeparators);
                }
            }
        }

        return fieldName;
    }

    #endregion

    #region Adding fields

    /// <summary>
    /// Traverse the schema and return all properties on all levels.
    /// </summary>
    /// <param name="owner">Who is asking? Contains data like cancellation status.</param>
    /// <param name="executionOptions">What is asked? Options set for this execution.</param>
    /// <param name="sqlExecutionStep">For what part of the SQL statement? Used for progress and traces.</param>
    /// <param name="helper">Whom to provide? Where to store results.</param>
    /// <param name="objectDefinitionFields">Where to store the fields?</param>
    /// <param name="fullQualifiedName">For what qualified name in the source?</param>
    /// <param name="schema">Based on which schema metadata?</param>
    /// <param name="objectBaseJsonPath">At which point within JSON data?</param>
    /// <param name="basePath">At what path to obtain the source.</param>
    /// <param name="maxJsonPathLevel">Until which maximum depth to iterate?</param>
    /// <param name="hasNullableParent">Should parent nullable fields be included as nullable or not?</param>
    /// <param name="addParentFieldsOnNestedTables">Should the parents be added to nested tables too?</param>
    /// <param name="pathsAlreadyAdded">Names of paths to prevent adding multiple representations for a field.</param>
    static void AddFieldsFromSwaggerSchema(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ISwaggerProvider helper,
        DatabaseColumnDefinitionCollection objectDefinitionFields,
        string fullQualifiedName,
        JsonSchema schema,
        string objectBaseJsonPath,
        string basePath,
        int maxJsonPathLevel,
        bool hasNullableParent,
        bool addParentFieldsOnNestedTables,
        HashSet<string> pathsAlreadyAdded)
    {
        // Splits the JSON base path into parts at dots. Adjacent indexers are first separated by a
        // dot, so "a[0][1].b" becomes ["a[0]", "[1]", "b"] and each indexer counts as a level. An
        // empty or null path gives null, which later counts as zero parts.
        var objectBaseJsonPathParts = string.IsNullOrEmpty(objectBaseJsonPath)
            ? null
            : objectBaseJsonPath.Contains("][")
                ? objectBaseJsonPath.Replace("][", "].[").Split('.')
                : objectBaseJsonPath.Split('.');

        // basePath is split at both "][" and ".". In the recursive method these parts are used
        // only for their count, in the main-table check.
        var basePathParts = string.IsNullOrEmpty(basePath)
            ? null
            : basePath.Contains("][")
                ? basePath.Split(["][", "."], StringSplitOptions.None)
                : basePath.Split('.');

        // Starts the recursion at JSON path level 0 and call depth 0, with no field path, name
        // prefix or parent path. The root is treated as nullable when the caller says so or when
        // the schema leaves nullability unset, because a missing IsNullableRaw counts as true.
        AddFieldsFromSwaggerSchema(
            owner,
            executionOptions,
            sqlExecutionStep,
            helper,
            objectDefinitionFields,
            fullQualifiedName,
            schema,
            null,
            null,
            objectBaseJsonPathParts,
            basePathParts,
            0,
            maxJsonPathLevel,
            hasNullableParent
                            || (schema.IsNullableRaw ?? true),
            addParentFieldsOnNestedTables,
            basePath,
            null, // full path
            null, // full path array
            pathsAlreadyAdded,
            0);
    }

    /// <summary>
    /// Recursive worker. jsonPathLevel counts array nestings and is capped by maxJsonPathLevel.
    /// callDepth counts schema hops through combinators, references and properties and is capped by
    /// helper.MaximumCallDepth. parentFullPath and parentFullPathParts describe where the current
    /// value sits in the JSON, and objectDefinitionFields and pathsAlreadyAdded collect results
    /// across every frame.
    /// </summary>
    static void AddFieldsFromSwaggerSchema(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ISwaggerProvider helper,
        DatabaseColumnDefinitionCollection objectDefinitionFields,
        string fullQualifiedName,
        JsonSchema schema,
        string fieldPath,
        string namePrefix,
        string[] objectBaseJsonPathParts,
        string[] basePathParts,
        int jsonPathLevel,
        int maxJsonPathLevel,
        bool hasNullableParent,
        bool addParentFieldsOnNestedTables,
        string basePath,
        string parentFullPath,
        string[] parentFullPathParts,
        HashSet<string> pathsAlreadyAdded,
        int callDepth)
    {
        try
        {
            // The level cap ends this branch silently for the caller: no columns are added below
            // this point. With maxJsonPathLevel 0, the first call already returns and the whole
            // walk adds nothing.
            if (jsonPathLevel >= maxJsonPathLevel)
            {
                // One key per provider name and qualified name, so the trace below appears only
                // for the first break on that pair.
                var key = $"{helper.Name}#{fullQualifiedName}";

                bool shouldTrace;
                // TableNames is static and shared, so the check and the insert happen under one
                // lock. Otherwise two threads could both see the key as missing and both trace.
                lock (TableNames)
                {
                    if (!TableNames.Contains(key))
                    {
                        shouldTrace = true;

                        TableNames
                            .AddOrKeep(
                                owner,
                                executionOptions,
                                key);
                    }
                    else
                    {
                        shouldTrace = false;
                    }
                }

                // Tracing happens outside the lock so that the logging call does not hold it.
                if (shouldTrace)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Breaking recursion on '{parentFullPath}' for '{fullQualifiedName}' since meets JSON path level {maxJsonPathLevel:N0}.",
                        "itgensgr221",
                        LoggingLevel.Debug,
                        null,
                        parentFullPath,
                        null,
                        maxJsonPathLevel,
                        null,
                        helper.Name,
                        fullQualifiedName,
                        null,
                        helper.DataContainerAlias);
                }

                return;
            }

            // Follows $ref links to the resolved schema so the checks below see real types and
            // properties rather than the reference wrapper.
            if (schema.ActualSchema != null)
            {
                schema = schema.ActualSchema;
            }

            // An array adds one level and marks the parent path with ArrayPathSuffix. Example:
            // parentFullPath "items" with parts ["items"] becomes "items" + ArrayPathSuffix, with
            // parts ["items", ArrayPathSuffix]. The dynamic-array test further down relies on this
            // last element.
            if (schema.IsArray)
            {
                if (!string.IsNullOrEmpty(parentFullPath)
                    && parentFullPathParts != null)
                {
                    parentFullPath = parentFullPath + ArrayPathSuffix;
                    parentFullPathParts = parentFullPathParts.Append(ArrayPathSuffix).ToArray();
                }
                else
                {
                    // At the root, or when the path is missing, the array marker alone becomes the
                    // path and its single part.
                    parentFullPath = ArrayPathSuffix;
                    parentFullPathParts = [parentFullPath];
                }

                jsonPathLevel = jsonPathLevel + 1;
            }

            // Descends into combinators and references while the level is still within the base
            // path, or when the schema is not array-typed. Example: with two base path parts, an
            // array at level 1 is still descended, while an array at level 3 is not.
            if (jsonPathLevel <= (objectBaseJsonPathParts?.Length ?? 0)
                || schema.Type != JsonObjectType.Array)
            {
                // The provider decides per qualified name and field path whether to go deeper. A
                // refusal skips only the descent; the property and scalar handling below still
                // runs for this schema.
                if (helper.IsJsonPathToBeDescended(
                        owner,
                        executionOptions,
                        fullQualifiedName,
                        fieldPath))
                {
                    if (schema.AllOf != null
                        && schema.AllOf.Count > 0)
                    {
                        // This return leaves the whole frame, so the schema's own properties and
                        // additionalProperties are skipped as well when the call-depth cap is hit
                        // on allOf.
                        if (callDepth >= helper.MaximumCallDepth)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Breaking of retrieving fields for {fullQualifiedName} due to excessive recursion on AllOf.",
                                "itgensgr218",
                                LoggingLevel.Debug,
                                null,
                                parentFullPath,
                                null,
                                maxJsonPathLevel,
                                null,
                                helper.Name,
                                fullQualifiedName,
                                null,
                                helper.DataContainerAlias);

                            return;
                        }

                        // When any allOf member is complex, the simple scalar members are skipped
                        // so they do not add a column for the composite itself. Example: allOf
                        // [ref Base, {type: string}] visits only Base, while allOf [{type:
                        // string}] visits the string.
                        var hasComplexSchemas = schema.AllOf.Any(aa => !IsSimpleScalarSchema(aa));

                        foreach (var allOfSchema in schema.AllOf)
                        {
                            if (!hasComplexSchemas
                                || !IsSimpleScalarSchema(allOfSchema))
                            {
                                // Each member keeps the same field path and prefix, so its fields
                                // merge into the current object. A member with unset nullability
                                // makes its fields nullable.
                                AddFieldsFromSwaggerSchema(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    helper,
                                    objectDefinitionFields,
                                    fullQualifiedName,
                                    allOfSchema,
                                    fieldPath,
                                    namePrefix,
                                    objectBaseJsonPathParts,
                                    basePathParts,
                                    jsonPathLevel,
                                    maxJsonPathLevel,
                                    hasNullableParent || allOfSchema.IsNullableRaw.GetValueOrDefault(true),
                                    addParentFieldsOnNestedTables,
                                    basePath,
                                    parentFullPath,
                                    parentFullPathParts,
                                    pathsAlreadyAdded,
                                    callDepth + 1);
                            }
                        }
                    }
                    else if (schema.OneOf != null
                        && schema.OneOf.Count > 0)
                    {
                        // OneOf is just an anyOf with exactly one
                        // match.
                        //
                        // See https://json-schema.org/understanding-json-schema/reference/combining.html#anyof

                        if (callDepth >= helper.MaximumCallDepth)
                        {
                            // As with allOf, reaching the cap ends the whole frame, including the
                            // property handling below.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Breaking of retrieving fields for '{fullQualifiedName}' due to excessive recursion on OneOf.",
                                "itgensgr219",
                                LoggingLevel.Debug,
                                null,
                                parentFullPath,
                                null,
                                maxJsonPathLevel,
                                null,
                                helper.Name,
                                fullQualifiedName,
                                null,
                                helper.DataContainerAlias);

                            return;
                        }

                        // Every alternative is visited, so the columns form the union of all oneOf
                        // shapes. A value path that occurs in several alternatives is kept once,
                        // from the first alternative, because pathsAlreadyAdded blocks later ones.
                        var oneOfSchemas = schema.OneOf;

                        foreach (var oneOfSchema in oneOfSchemas)
                        {
                            AddFieldsFromSwaggerSchema(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                helper,
                                objectDefinitionFields,
                                fullQualifiedName,
                                oneOfSchema,
                                fieldPath,
                                namePrefix,
                                objectBaseJsonPathParts,
                                basePathParts,
                                jsonPathLevel,
                                maxJsonPathLevel,
                                hasNullableParent || oneOfSchema.IsNullableRaw.GetValueOrDefault(true),
                                addParentFieldsOnNestedTables,
                                basePath,
                                parentFullPath,
                                parentFullPathParts,
                                pathsAlreadyAdded,
                                callDepth + 1);
                        }
                    }
                    else
                    {
                        // Only reached without allOf or oneOf. A reference takes priority over
                        // array items, and only one of the two is followed.
                        if (schema.Reference != null)
                        {
                            AddFieldsFromSwaggerSchema(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                helper,
                                objectDefinitionFields,
                                fullQualifiedName,
                                schema.Reference,
                                fieldPath,
                                namePrefix,
                                objectBaseJsonPathParts,
                                basePathParts,
                                jsonPathLevel,
                                maxJsonPathLevel,
                                hasNullableParent
                                || (schema.Reference.IsNullableRaw ?? true),
                                addParentFieldsOnNestedTables,
                                basePath,
                                parentFullPath,
                                parentFullPathParts,
                                pathsAlreadyAdded,
                                callDepth + 1);
                        }
                        else if (schema.Item != null)
                        {
                            // Array items are walked at the level already raised above, with the
                            // array marker in the parent path, so item fields get paths below the
                            // array.
                            AddFieldsFromSwaggerSchema(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                helper,
                                objectDefinitionFields,
                                fullQualifiedName,
                                schema.Item,
                                fieldPath,
                                namePrefix,
                                objectBaseJsonPathParts,
                                basePathParts,
                                jsonPathLevel,
                                maxJsonPathLevel,
                                hasNullableParent
                                || (schema.Item.IsNullableRaw ?? true),
                                addParentFieldsOnNestedTables,
                                basePath,
                                parentFullPath,
                                parentFullPathParts,
                                pathsAlreadyAdded,
                                callDepth + 1);
                        }
                    }
                }
            }

            {
                // This block runs after any descent above. A schema with both allOf and its own
                // properties therefore contributes both sets of fields.
                var actualProperties = schema.GetActualPropertiesSafe();

                if (actualProperties != null
                    && actualProperties.Count > 0)
                {
                    // Object properties go to AddFieldsFromSchemaProperties with call depth raised
                    // by one. Nullability carries on from this schema when its flag is unset.
                    AddFieldsFromSchemaProperties(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        helper,
                        objectDefinitionFields,
                        fullQualifiedName,
                        actualProperties.Values,
                        fieldPath,
                        namePrefix,
                        objectBaseJsonPathParts,
                        basePathParts,
                        jsonPathLevel,
                        maxJsonPathLevel,
                        hasNullableParent
                            || (schema.IsNullableRaw ?? true),
                        addParentFieldsOnNestedTables,
                        basePath,
                        parentFullPath,
                        parentFullPathParts,
                        pathsAlreadyAdded,
                        callDepth + 1);
                }
                else
                {
                    // Without properties, the schema is treated as a single value. The Null flag
                    // is removed so that a type such as String|Null matches the String case below.
                    var (jsonType, format) = GetSchemaTypeAndFormat(owner, executionOptions, schema);

                    if ((jsonType & JsonObjectType.Null) == JsonObjectType.Null)
                    {
                        jsonType = jsonType & ~JsonObjectType.Null;
                    }

                    switch (jsonType)
                    {
                        case JsonObjectType.Array:
                        {
                            // An array without properties adds nothing here; its items were
                            // handled by the Item descent above.
                            break;
                        }
                        case JsonObjectType.Boolean:
                        case JsonObjectType.Integer:
                        case JsonObjectType.Number:
                        case JsonObjectType.String:
                        case JsonObjectType.File:
                        {
                            // A scalar is nullable when any parent is nullable or when it is not a
                            // required property. Only a required property under non-nullable
                            // parents gives a non-nullable column.
                            var nullable = hasNullableParent
                                            || (!(schema is JsonSchemaProperty jsp) || !jsp.IsRequired);

                            var flattenedFieldPathParts = parentFullPathParts;

                            var fieldName = ResolveColumnName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinitionFields,
                                namePrefix,
                                schema.IsBinary);

                            var dataType = MapSwaggerType(
                                owner,
                                executionOptions,
                                jsonType,
                                format,
                                "itgensgr347",
                                fullQualifiedName,
                                fieldName,
                                helper.Name);

                            // The value path is the parent path relative to the base path. cut is
                            // used below to tell whether the column belongs to the main table.
                            var (valuePath, cut) = BuildRelativeJsonPath(
                                owner,
                                executionOptions,
                                objectBaseJsonPathParts,
                                flattenedFieldPathParts);

                            // An empty relative path means the scalar is the current element
                            // itself, as in an array of strings, and "::self" stands for that
                            // element.
                            if (string.IsNullOrEmpty(valuePath))
                            {
                                valuePath = "::self";
                            }

                            // The first column added for a value path wins; later schemas that
                            // reach the same path, for example through another oneOf alternative,
                            // add nothing.
                            if (pathsAlreadyAdded.Contains(valuePath))
                            {
                                break;
                            }

                            // Main table when base parts minus basePath parts minus cut is zero.
                            // Example: three base parts, two basePath parts and cut 1 give 0, so
                            // it is the main table; cut 0 gives 1, so it is not.
                            var isMainTable = (objectBaseJsonPathParts?.Length ?? 0)
                                            - (basePathParts?.Length ?? 0)
                                            - cut
                                           == 0;

                            // The maximum length is passed only for text types; other types get
                            // null.
                            helper.AddField(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinitionFields,
                                fullQualifiedName,
                                fieldName,
                                dataType,
                                nullable,
                                null,
                                null,
                                null,
                                valuePath,
                                null,
                                schema.Title,
                                null,
                                null,
                                isMainTable,
                                IsTextType(dataType)
                                    ? schema.MaxLength
                                    : null,
                                schema.Description,
                                ToInvariantString(schema.Example));

                            // Recorded only after the field is added, so a failing AddField leaves
                            // the path free.
                            pathsAlreadyAdded.Add(valuePath);

                            break;
                        }
                        default:
                        {
                            // Objects without properties, and any other type, become one string
                            // column holding the value as text or JSON.
                            var relativeJsonPath = BuildRelativeJsonPath(
                                owner,
                                executionOptions,
                                objectBaseJsonPathParts,
                                parentFullPathParts).Item1;

                            // isRoot means the value is the current element itself rather than a
                            // nested one.
                            var isRoot = string.IsNullOrEmpty(relativeJsonPath);

                            // True when the last parent part ends with the array marker, i.e. the
                            // value is an element of an array.
                            var parentIsDynamicArray = parentFullPathParts?.Length > 0
                                                       && parentFullPathParts[^1]
                                                           .EndsWith(ArrayPathSuffix, StringComparison.Ordinal);

                            var hasAdditionalProperties = schema.AdditionalPropertiesSchema != null;

                            // A root object that is not an array element and has no
                            // additionalProperties adds no column. That would only duplicate the
                            // row itself.
                            if (!isRoot
                                || parentIsDynamicArray
                                || hasAdditionalProperties)
                            {
                                var valuePath = isRoot ? "::self" : relativeJsonPath;

                                if (pathsAlreadyAdded.Contains(valuePath))
                                {
                                    break;
                                }

                                var fieldName = ResolveColumnName(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectDefinitionFields,
                                    namePrefix,
                                    false);

                                // The accessor is built here because there is no value path to
                                // hand to AddField. Both lambdas capture the local valuePath and
                                // return null for a missing or JSON null value.
                                JsonGetValueDelegate getValue;

                                if (isRoot)
                                {
                                    getValue =
                                        (
                                            GlobalState _owner,
                                            ExecutionOptions _executionOptions,
                                            SqlExecutionStep _sqlExecutionStep,
                                            ObjectDefinition _objectDefinition,
                                            JsonValueRef jsonObject,
                                            string _fieldName,
                                            AdditionalResultInformation _additionalInformation,
                                            NamedArray _dynamicFieldNames,
                                            JsonDatabaseColumnDefinitionCollection _fields,
                                            JsonDatabaseColumnDefinition _field) =>
                                        {
                                            if (jsonObject != null
                                                && !jsonObject.IsNull)
                                            {
                                                // At the root the whole current element is returned
                                                // as text.
                                                return jsonObject.ToString();
                                            }

                                            return null;
                                        };
                                }
                                else
                                {
                                    getValue =
                                        (
                                            GlobalState _owner,
                                            ExecutionOptions _executionOptions,
                                            SqlExecutionStep _sqlExecutionStep,
                                            ObjectDefinition _objectDefinition,
                                            JsonValueRef jsonObject,
                                            string _fieldName,
                                            AdditionalResultInformation _additionalInformation,
                                            NamedArray _dynamicFieldNames,
                                            JsonDatabaseColumnDefinitionCollection _fields,
                                            JsonDatabaseColumnDefinition _field) =>
                                        {
                                            // Elsewhere the captured relative path is looked up
                                            // from the current element through
                                            // SelectIncludingAncestors.
                                            var jsonValue = jsonObject?.SelectIncludingAncestors(valuePath);

                                            if (jsonValue == null
                                                || jsonValue.IsNull)
                                            {
                                                return null;
                                            }

                                            return jsonValue.ToString();
                                        };
                                }

                                // Always a nullable "string" column outside the main table, with
                                // no value path or length limit. Reading goes through getValue,
                                // and a fixed sentence is appended to the schema description.
                                helper.AddField(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectDefinitionFields,
                                    fullQualifiedName,
                                    fieldName,
                                    "string",
                                    true,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    schema.Title,
                                    null,
                                    getValue,
                                    false,
                                    null,
                                    string.IsNullOrEmpty(schema.Description)
                                        ? "The value, as text or as JSON when it is an object or a list."
                                        : schema.Description + " The value, as text or as JSON when it is an object or a list.",
                                    ToInvariantString(schema.Example));

                                // Recorded after a successful add, as with scalars, so later
                                // representations of the same path are skipped.
                                pathsAlreadyAdded.Add(valuePath);
                            }

                            break;
                        }
                    }
                }
                
                // A dictionary-like object also walks the schema of its values with the same field
                // path and prefix. This can run after the JSON-text column above, and
                // pathsAlreadyAdded prevents a duplicate path.
                if (schema.AdditionalPropertiesSchema != null)
                {
                    // The schema is resolved through ActualSchema before its nullability flag is
                    // read for the call below.
                    var additionalSchema = schema.AdditionalPropertiesSchema.ActualSchema;

                    AddFieldsFromSwaggerSchema(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        helper,
                        objectDefinitionFields,
                        fullQualifiedName,
                        additionalSchema,
                        fieldPath,
                        namePrefix,
                        objectBaseJsonPathParts,
                        basePathParts,
                        jsonPathLevel,
                        maxJsonPathLevel,
                        hasNullableParent
                        || (additionalSchema.IsNullableRaw ?? true),
                        addParentFieldsOnNestedTables,
                        basePath,
                        parentFullPath,
                        parentFullPathParts,
                        pathsAlreadyAdded,
                        callDepth + 1);
                }
            }
        }
        catch (Exception ex)
        {
            // Each frame that the exception passes through records its name prefix, field path and
            // both levels in the exception data under fixed keys.
            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-swagger-get-fields-name-prefix",
                    namePrefix);

            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-swagger-get-fields-field-path",
                    fieldPath);

            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-swagger-get-fields-level",
                    jsonPathLevel);

            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-swagger-get-fields-max-level",
                    maxJsonPathLevel);

            // A bare throw rethrows the same exception with its original stack trace, so callers
            // see the first failure together with the attached context.
            throw;
        }
    }

    #endregion Adding fields

    #endregion Entity Schema Retrieval
}
