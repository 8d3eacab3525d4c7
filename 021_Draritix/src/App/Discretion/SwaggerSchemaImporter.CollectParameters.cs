/*
 * Walks a JSON schema's properties recursively and turns the leaf fields into table-function
 * parameters for a Swagger provider. The same code also holds the naming, path and type-mapping
 * helpers that this walk relies on. CollectParameters first follows objectBaseJsonPathParts one
 * segment per depth, handing referenced or item schemas to CollectSwaggerFields. Where basePath
 * allows, it then adds one parameter per leaf property and recurses into nested objects, using the
 * parameter name as the new prefix. Names pass through MakeUniqueParameterName and field paths
 * through BuildRelativeJsonPath. The addedFieldPaths set, shared by every recursive call, keeps a
 * field path from being added twice during one walk.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swagger;
using NJsonSchema;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;

namespace App.Discretion
{
    internal static partial class SwaggerSchemaImporter
    {
        /// <summary>
        /// Adds parameters for one level of properties and recurses for deeper ones. depth is
        /// checked against maximumDepth and also indexes objectBaseJsonPathParts; nestingLevel is
        /// only incremented and passed on. isNullable is inherited downward: once an ancestor is
        /// nullable, or its nullability is unknown (GetValueOrDefault(true)), every descendant is
        /// added as optional. addedFieldPaths must be non-null because it is read and written
        /// without a check.
        /// </summary>
        static void CollectParameters
                    (GlobalState state,
                    ExecutionOptions options,
                    SqlExecutionStep sqlExecutionStep,
                     ISwaggerProvider provider,
                     TableFunctionParameterList parameters,
                     string tableName,
                     IEnumerable<JsonSchemaProperty> properties,
                     string fieldPath,
                     string namePrefix,
                     string[] objectBaseJsonPathParts,
                     string[] basePathParts,
                     int depth,
                     int maximumDepth,
                     bool isNullable,
                     bool includeAllLevels,
                     string basePath,
                     string parentFullPath,
                     string[] parentFullPathParts,
                     HashSet<string> addedFieldPaths,
                     int nestingLevel)
        {
            // With maximumDepth 3, calls at depth 0, 1 and 2 do work, while a call at depth 3
            // returns before adding anything from its level.
            if (depth >= maximumDepth)
            {
                // Limit reached; not retrieving sub-properties any more.

                var breakKey      = $"{((IBasicProviderInfo)provider).Name}#{tableName}";

                // The warning is logged once per key of provider name and table, such as
                // name#table, so a schema that hits the limit on many branches produces one trace
                // line.
                bool isFirstBreak;

                // The lookup and the insert happen under the same lock on the shared KeywordNames
                // collection, so concurrent callers see the check and the add as one step for a
                // given key.
                lock (KeywordNames)
                {
                    isFirstBreak = !KeywordNames.Contains(breakKey);
                    if (isFirstBreak)
                    {
                        KeywordNames.AddOrKeep(state, options, breakKey);
                    }
                }

                // The trace call runs after the lock is released, so logging does not hold the
                // shared collection.
                if (isFirstBreak)
                    DraritixTrace.WriteLine(state, options, $"Breaking of retrieving parameters for '{tableName}'.", "itgensgr290", LoggingLevel.Warning, null, parentFullPath, null, maximumDepth, null, ((IBasicProviderInfo)provider).Name, tableName, null, ((IBasicProviderInfo)provider).DataContainerAlias);

                return;
            }

            // fieldPath is the relative path the caller built for this level; when the provider
            // declines it, nothing at this level or below is added.
            if (!provider.IsJsonPathToBeDescended(state, options, tableName, fieldPath))
            {
                // No unexpanded references to this entity, so we won't process it further.
                return;
            }

            // Holds the property descended into along the base path so that the emitting loop
            // below can leave it out.
            JsonSchemaProperty followedProperty = null;

            // A base path makes the walk follow one named property per level first: segment number
            // depth names the property at this level. Calls whose depth has passed the last
            // segment skip this block and emit parameters normally.
            if (objectBaseJsonPathParts != null)
            {
                if (depth < objectBaseJsonPathParts.Length)
                {
                    string requestedPropertyName;
                    var pathPart      = objectBaseJsonPathParts[depth];
                    // Any bracket suffix is dropped for the name lookup but kept in the paths. For
                    // segment orders[*], the property orders is looked up, while orders[*] is what
                    // gets appended to the full path.
                    var bracketPosition      = pathPart.IndexOf('[');

                    if (bracketPosition >= 0)
                    {
                        requestedPropertyName = pathPart.Substring(0, bracketPosition);
                    }
                    else
                    {
                        requestedPropertyName = pathPart;
                    }

                    // Names are compared with ==, so the match is exact and case-sensitive; if
                    // nothing matches, no property is followed at this level.
                    var requestedProperty     = properties.FirstOrDefault(candidate => candidate.Name == requestedPropertyName);
                    if (requestedProperty != null)
                    {
                        // With parent customer and segment orders[*] the full path becomes
                        // customer.orders[*]; with no parent it is just orders[*].
                        var sb = new StringBuilder(256);
                        if (!string.IsNullOrEmpty(parentFullPath))
                        {
                            sb.Append(parentFullPath);
                            sb.Append(".");
                        }

                        sb.Append(pathPart);

                        string requestedFullPath = sb.ToString();

                        string[] actualFullPathParts;
                        if (parentFullPathParts != null)
                        {
                            // Append plus ToArray builds a new array, so the parent's parts array
                            // handed to sibling calls is left unchanged.
                            actualFullPathParts = parentFullPathParts.Append(pathPart).ToArray();
                        }
                        else
                        {
                            actualFullPathParts = new[] { pathPart };
                        }

                        followedProperty = requestedProperty;

                        // A referenced schema and an array item schema both go to
                        // CollectSwaggerFields one level deeper with the same base path. These two
                        // branches exclude each other, but either can run together with the
                        // sub-property step below.
                        if (requestedProperty is {Reference: not null })
                        {
                            // A reference to another object.
                            CollectSwaggerFields(state, options, sqlExecutionStep, provider, parameters, tableName, requestedProperty.Reference, fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, depth + 1, maximumDepth, isNullable || requestedProperty.Reference.IsNullableRaw.GetValueOrDefault(true), includeAllLevels, basePath, requestedFullPath, actualFullPathParts, addedFieldPaths, nestingLevel + 1);
                        }
                        else if (requestedProperty.Item != null)
                        {
                            CollectSwaggerFields(state, options, sqlExecutionStep, provider, parameters, tableName, requestedProperty.Item, fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, depth + 1, maximumDepth, isNullable || requestedProperty.Item.IsNullableRaw.GetValueOrDefault(true), includeAllLevels, basePath, requestedFullPath, actualFullPathParts, addedFieldPaths, nestingLevel + 1);
                        }

                        // Sub-properties are read whichever branch ran above, so a property may be
                        // walked by two routes; addedFieldPaths then keeps a field path reached by
                        // both from being added twice.
                        var subProperties = requestedProperty.GetActualPropertiesSafe();

                        if (subProperties != null)
                        {
                            // A type with its own properties.
                            CollectParameters(state, options, sqlExecutionStep, provider, parameters, tableName, subProperties.Values, fieldPath, namePrefix, objectBaseJsonPathParts, basePathParts, depth + 1, maximumDepth, isNullable || requestedProperty.IsNullableRaw.GetValueOrDefault(true), includeAllLevels, basePath, requestedFullPath, actualFullPathParts, addedFieldPaths, nestingLevel + 1);
                        }
                        else
                        {
                            // A followed property without sub-properties cannot carry the base
                            // path further; IgnoreUnknownPathType chooses between an info trace
                            // and an exception.
                            var unknownPathMessage = $"Unknown path '{fieldPath}' to retrieve fields from properties on '{tableName}'.";

                            if (provider.IgnoreUnknownPathType)
                            {
                                DraritixTrace.WriteLine(state, options, unknownPathMessage, "itgensgr211", LoggingLevel.Info, null, null, null, null, null, null, tableName);
                            }
                            else
                            {
                                throw new DraritixSystemException(state, options, "itgensgr212", unknownPathMessage, null, null, null);
                            }
                        }
                    }

                    // Without includeAllLevels, a level that lies on the base path adds no
                    // parameters of its own, whether or not the segment was found. Only calls with
                    // depth at or past the base path's length reach the loop below.
                    if (!includeAllLevels)
                    {
                        return;
                    }
                }
            }

            // Decides whether this level may add parameters. With basePath data, a parent full
            // path of data.items passes the prefix test, while an empty parent full path fails it,
            // so top-level properties are skipped unless basePath is empty or one of the two array
            // markers.
            bool canYield;
            if (string.IsNullOrEmpty(basePath))
            {
                canYield = true;
            }
            else if (!string.IsNullOrEmpty(parentFullPath)
                     && parentFullPath.StartsWith(basePath))
            {
                canYield = true;
            }
            else
            {
                if (basePath == ArrayPathSuffix
                    || basePath == "[*][*]")
                {
                    canYield = true;
                }
                else
                {
                    canYield = false;
                }
            }

            if (canYield)
            {
                // Each property other than the followed one is classified by type below. Arrays of
                // objects, or of items that are neither integer nor string, add nothing.
                foreach (var property in properties)
                {
                    if (followedProperty != property)
                    {
                        // Skip the property attaching the reference to solely the reference to prevent duplicate column names (id).

                        var propertyName = property.Name;

                        string parameterName;
                        // Names chain through nesting: prefix customer and property address give
                        // customer_address. A nested object passes that name down, so its child
                        // city becomes customer_address_city.
                        if (!string.IsNullOrEmpty(namePrefix))
                        {
                            parameterName = $"{namePrefix}_{propertyName}";
                        }
                        else
                        {
                            parameterName = propertyName;
                        }

                        // Uniqueness is checked against the parameters already in the list, so two
                        // properties that normalize to the same name get id and id_2. This runs
                        // before the type is known, even for properties that end up adding
                        // nothing.
                        parameterName = MakeUniqueParameterName(state, options, sqlExecutionStep, parameters, parameterName);

                        // The full path uses dotted property names and is passed down as the next
                        // parentFullPath; for parent customer and property id it is customer.id.
                        StringBuilder sb = new StringBuilder(256);
                        if (!string.IsNullOrEmpty(parentFullPath))
                        {
                            sb.Append(parentFullPath);
                            sb.Append(".");
                        }

                        sb.Append(property.Name);

                        string propertyFullPath = sb.ToString();

                        string[] actualFullPathParts;
                        if (parentFullPathParts != null)
                        {
                            actualFullPathParts = parentFullPathParts.Append(propertyName).ToArray();
                        }
                        else
                        {
                            actualFullPathParts = new[] { property.Name };
                        }

                        // The relative path serves three purposes: it is the parameter's field
                        // path, the duplicate key in addedFieldPaths, and the fieldPath of any
                        // recursion, where IsJsonPathToBeDescended checks it.
                        var relativePath = BuildRelativeJsonPath(state, options, objectBaseJsonPathParts, actualFullPathParts);
                        var propertyFieldPath = relativePath.actualParentFullPath;

                        var typeAndFormat = GetPropertyTypeAndFormat(state, options, property                           );
                        var propertyType = typeAndFormat.type;
                        var propertyFormat = typeAndFormat.format;

                        // An object either recurses into its children or, when neither the
                        // property nor its resolved schema declares any properties, becomes a
                        // single string parameter.
                        if (propertyType == JsonObjectType.Object)
                        {
                            // Inline properties take precedence over those of ActualSchema; each
                            // set is used only when it is non-empty, and null means neither has
                            // any.
                            var childProperties = (property.Properties.Count > 0
                                        ? property.Properties.Values
                                        : property.ActualSchema.Properties.Count > 0
                                        ? property.ActualSchema.Properties.Values
                                        : null);
                            if (childProperties != null)
                            {
                                CollectParameters(state,
                                  options,
                                  sqlExecutionStep,
                                  provider,
                                  parameters,
                                  tableName,
                                  childProperties,
                                  propertyFieldPath,
                                  parameterName, // namePrefix
                                  objectBaseJsonPathParts,
                                  basePathParts,
                                  depth + 1,
                                  maximumDepth,
                                  isNullable || property.IsNullableRaw.GetValueOrDefault(true),
                                  includeAllLevels,
                                  basePath,
                                  propertyFullPath, // parentFullPath
                                  actualFullPathParts,
                                  addedFieldPaths,
                                  nestingLevel + 1);
                            }
                            else
                            {
                                // A required property under a nullable ancestor is still optional,
                                // because isOptional ORs the inherited flag with !IsRequired and
                                // the provider receives the negation as its required flag.
                                if (!addedFieldPaths.Contains(propertyFieldPath))
                                {
                                    var isOptional = (isNullable || !property.IsRequired);
                                    provider.AddSwaggerTableFunctionParameter(state, options, sqlExecutionStep, null, parameters, parameterName, "string", !isOptional, property.Default, property.Description, propertyFieldPath);
                                    addedFieldPaths.Add(propertyFieldPath);
                                }
                            }
                        }
                        else if (propertyType == JsonObjectType.Array)
                        {
                            // An array of something.

                            if (property.Item               != null
                                && property.Item.IsObject == false)
                            {
                                // The item type is read separately from the array's own type. Only
                                // integer or string items are kept, and they become one string
                                // parameter for the whole array.
                                var itemTypeAndFormat = GetSchemaTypeAndFormat(state, options, property.Item               );
                                var itemType = itemTypeAndFormat.type;

                                var isOptional = (isNullable || !property.IsRequired);

                                if (itemType == JsonObjectType.Integer || itemType == JsonObjectType.String)
                                {
                                    if (!addedFieldPaths.Contains(propertyFieldPath))
                                    {
                                        provider.AddSwaggerTableFunctionParameter(state, options, sqlExecutionStep, null, parameters, parameterName, "string", !isOptional, property.Default, property.Description, propertyFieldPath);
                                        addedFieldPaths.Add(propertyFieldPath);
                                    }
                                }
                            }
                        }
                        else if (propertyType == JsonObjectType.None && string.IsNullOrEmpty(propertyFormat)
                                 && property.ActualTypeSchema != null)
                        {
                            // A property with neither a type nor a format but with a resolvable
                            // type schema is delegated to CollectSwaggerFields. Its parameter name
                            // becomes the prefix and its relative path becomes the field path.
                            CollectSwaggerFields(state, options, sqlExecutionStep, provider, parameters, tableName, property.ActualTypeSchema, propertyFieldPath, parameterName, objectBaseJsonPathParts, basePathParts, depth + 1, maximumDepth, isNullable || property.ActualTypeSchema.IsNullableRaw.GetValueOrDefault(true), includeAllLevels, basePath, propertyFullPath, actualFullPathParts, addedFieldPaths, nestingLevel + 1);
                        }
                        else
                        {
                            // Remaining properties are scalars. MapSwaggerType receives the error
                            // code together with the table, parameter and provider names for its
                            // diagnostics.
                            var dataType = MapSwaggerType(state, options, propertyType, propertyFormat
                                                                            , "itgensgr213", tableName, parameterName, ((IBasicProviderInfo)provider).Name);

                            // The field-path check comes after the name was already made unique,
                            // so a skipped duplicate leaves the parameter list unchanged.
                            if (!addedFieldPaths.Contains(propertyFieldPath))
                            {
                                var isOptional = (isNullable || !property.IsRequired);

                                provider.AddSwaggerTableFunctionParameter(state, options, sqlExecutionStep, null, parameters, parameterName, dataType, !isOptional, property.Default, property.Description, propertyFieldPath);
                                addedFieldPaths.Add(propertyFieldPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Normalizes the suggestion and, while the name is already taken among the column
        /// definitions, tries suggestion_2, suggestion_3 and so on. With id and id_2 present, a
        /// suggestion of id yields id_3. The suffixed candidates are built from nameSuggestion as
        /// passed, not from its normalized form.
        /// </summary>
        static string MakeUniqueColumnName
                    (GlobalState state,
                    ExecutionOptions options,
                     SqlExecutionStep sqlExecutionStep,
                     DatabaseColumnDefinitionCollection columnDefinitions,
                     string nameSuggestion)
        {
            var columnName = DataUtility.NormalizeObjectName(state, options, nameSuggestion, null, "c");

            var definitionColumn = columnDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(state, options, columnName, true);

            var hasUniqueName = definitionColumn == null;

            if (!hasUniqueName)
            {
                // The loop ends only when a lookup returns null, and index grows by one per
                // attempt.
                int index = 2;

                while (!hasUniqueName)
                {
                    columnName = $@"{nameSuggestion}_{index}";

                    definitionColumn = columnDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(state, options, columnName, true);
                    hasUniqueName = definitionColumn == null;
                    index++;
                }
            }

            return columnName;
        }

        /// <summary>
        /// Uses the same numbering scheme as MakeUniqueColumnName, but checks names against the
        /// parameter list with TryGetTableFunctionParameterByName.
        /// </summary>
        static string MakeUniqueParameterName
            (GlobalState state,
            ExecutionOptions options,
             SqlExecutionStep sqlExecutionStep,
             TableFunctionParameterList parameters,
             string nameSuggestion)
        {
            var parameterName = DataUtility.NormalizeObjectName(state, options, nameSuggestion, null, "c");

            var found = parameters.TryGetTableFunctionParameterByName(parameterName, out var _);
            if (found)
            {
                // A parameter with this name already exist, likely due to a conflict between normalized column names.

                int index = 2;

                while (found)
                {
                    parameterName = $@"{nameSuggestion}_{index}";

                    found = parameters.TryGetTableFunctionParameterByName(parameterName, out var _);
                    index++;
                }
            }

            return parameterName;
        }

        static bool IsTextType(string dataType)
        {
            // Delegates the text check for a type name string entirely to
            // DotnetDataType.IsTextDataType.
            if (DotnetDataType.IsTextDataType(dataType))
                return true;

            return false;
        }

        /// <summary>
        /// Treats a schema as simple when it has no reference, properties, item or items, allOf,
        /// oneOf, anyOf or additional-properties schema, and its type is None or Object. A bare
        /// object-or-null schema counts as simple, while one typed string does not.
        /// </summary>
        static bool IsSimpleScalarSchema(JsonSchema schema)
        {
            if (!schema.HasReference
                   && schema.Properties.Count == 0
                   && schema.Item               == null
                   && schema.Items.Count == 0
                   && schema.AllOf.Count == 0
                   && schema.OneOf.Count == 0
                   && schema.AnyOf.Count == 0
                   && schema.AdditionalPropertiesSchema == null)
            {
                // Masking off the Null flag keeps a nullable marker from changing the result:
                // Object | Null becomes Object, and Null alone becomes None.
                var typeWithoutNull = schema.Type & ~JsonObjectType.Null;

                return typeWithoutNull == JsonObjectType.None || typeWithoutNull == JsonObjectType.Object;
            }
            else
                return false;
        }

        /// <summary>
        /// Picks the schema describing a property's shape. For allOf lists of two or more entries,
        /// entries that IsSimpleScalarSchema accepts are ignored; if exactly one remains, its
        /// ActualSchema wins. So a reference combined with a bare object-typed entry resolves to
        /// the referenced schema. With a single entry, or zero or several structured ones,
        /// ActualTypeSchema is returned.
        /// </summary>
        static JsonSchema GetEffectiveSchema(JsonSchemaProperty property)
        {
            if (property.AllOf.Count > 1)
            {
                var nonSpecificTypes = property.AllOf.Where(schema => !IsSimpleScalarSchema(schema)).ToArray();

                if (nonSpecificTypes.Length == 1)
                    return nonSpecificTypes[0].ActualSchema;
            }

            return property.ActualTypeSchema;

        }

        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        /// <param name="columnDefinitions"></param>
        /// <param name="namePrefix"></param>
        /// <param name="isDocument"></param>
        /// <returns></returns>
        static string ResolveColumnName
                    (GlobalState state,
                    ExecutionOptions options,
                     SqlExecutionStep sqlExecutionStep,
                     DatabaseColumnDefinitionCollection columnDefinitions,
                     string namePrefix, bool isDocument)
        {
            // An empty prefix gets a default name. The first column is called DOCUMENT or TEXT,
            // depending on isDocument, and later ones are called value. Each name is then made
            // unique, so a second unnamed column after an existing value column becomes value_2.
            string nameSuggestion = namePrefix;

            if (string.IsNullOrEmpty(namePrefix))
            {
                if (columnDefinitions.Count == 0)
                {
                    nameSuggestion = isDocument ? "DOCUMENT" : "TEXT";
                }
                else
                {
                    nameSuggestion = "value";
                }
            }

            return MakeUniqueColumnName(state, options, sqlExecutionStep, columnDefinitions, nameSuggestion);
        }


        /// <summary>
        /// Builds a field path relative to the base path, returning it with the number of
        /// ::ancestor steps it starts with. Without a base path, it simply joins the actual parts
        /// with dots.
        /// </summary>
        static (string actualParentFullPath, int actualNumberOfAncestorJumps) BuildRelativeJsonPath
                (GlobalState state,
                ExecutionOptions options,
                 string[] objectBaseJsonPathParts,
                 string[] actualFullPathParts)
        {
            // Remove ancestors that match the actual path.
            var sb = new StringBuilder(256);

            int extraAncestorsJumps = 0;

            // -1 means not even the first part matched; the ancestor loop below then adds one step
            // per base part, and every actual part is kept.
            int indexOfParentMatch = -1;

            // Controls separators so the result never starts with a dot.
            var firstPart = true;

            // Max 'parent' selectable by current column.
            if (objectBaseJsonPathParts != null)
            {
                if (actualFullPathParts != null)
                {
                    // Compute matching path from base path with actual path.
                    for (int i = 0; i < objectBaseJsonPathParts.Length; i++)
                    {
                        // Parts beyond the end of the shorter array are not compared; a shorter
                        // actual path just ends the comparison without a break.
                        if (i < actualFullPathParts.Length)
                        {
                            if (objectBaseJsonPathParts[i] == actualFullPathParts[i])
                            {
                                // Still matching.
                                indexOfParentMatch = i;
                            }
                            else
                            {
                                // No match any longer; no matching part any more.
                                break;
                            }
                        }
                    }
                }

                // Append all additional 'jumps' for the base.
                for (int i = indexOfParentMatch; i < objectBaseJsonPathParts.Length - 1; i++)
                {
                    if (firstPart)
                    {
                        firstPart = false;
                    }
                    else
                    {
                        sb.Append(".");
                    }
                    
                    // Steps run from the deepest base part up to the last matched one. For base
                    // a.b.c and actual a.x, only a matches, giving ::ancestor.::ancestor and two
                    // jumps.
                    sb.Append("::ancestor");

                    extraAncestorsJumps++;
                }

            }

            // Append what is left of column and actual parents.
            if (actualFullPathParts != null)
            {
                // Appends the actual parts after the last match. The example above ends as
                // ::ancestor.::ancestor.x, while base a.b with actual a.b.c gives c with zero
                // jumps.
                for (int i = indexOfParentMatch + 1; i < actualFullPathParts.Length; i++)
                {
                    if (firstPart)
                    {
                        firstPart = false;
                    }
                    else
                    {
                        sb.Append(".");
                    }

                    var actualPart = actualFullPathParts[i];

                    // A part containing a space is wrapped in bracket-quote form, so first name
                    // becomes ['first name']; other parts are appended unchanged.
                    if (actualPart.Contains(" "))
                    {
                        sb.Append("['");
                        sb.Append(actualPart);
                        sb.Append("']");
                    }
                    else
                    {
                        sb.Append(actualPart);
                    }
                }
            }

            return (sb.ToString(), extraAncestorsJumps);
        }

        /// <summary>
        /// Maps JSON schema type to row value provider type.
        /// </summary>
        /// <param name="jsonSchemaType"></param>
        /// <param name="format"></param>
        /// <param name="parameterContext"></param>
        /// <param name="columnName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static string MapSwaggerTypeToSqlType
                            (GlobalState state,
                            ExecutionOptions options,
                            NJsonSchema.JsonObjectType jsonSchemaType,
                            string format,
                                        string parameterContext,
                                        string columnName, string tableName)
        {
            // Maps a JSON type and an optional format to a type name string. A known format, or a
            // null one, sets formatApplied; an unknown format logs a warning and falls back to a
            // default type without setting it. parameterContext is only stored in exception data.
            string dataType;
            var formatApplied = false;

            // The try also covers the method's own throws, so any exception leaving the mapping
            // carries type, format, context, table and column in its Data.
            try
            {
                switch (jsonSchemaType)
                {
                    // Values not listed, including combined flags such as String | Null, match no
                    // case and throw here.
                    default:
                        throw new DraritixSystemException(state, options, "itgensgr073", $@"Unsupported Swagger data type '{jsonSchemaType}' on {tableName}.{columnName} (format '{format}').");
                    // Arrays are rejected with their own error code, and the table name is passed
                    // to the exception.
                    case JsonObjectType.Array:
                        throw new DraritixSystemException(state, options, "itgensgr008", $@"Unsupported Swagger data type '{jsonSchemaType}' on {tableName}.{columnName} (format '{format}').", null, null, null, null, false, null, false, null, null, tableName);
                    // Boolean, Null and Object leave formatApplied false. They map only without a
                    // format; boolean with any non-empty format throws itgensgr074 below.
                    case JsonObjectType.Boolean:
                        dataType = "boolean";
                        break;
                    case JsonObjectType.File:
                        // File sets formatApplied regardless of format, so any format on a file
                        // type is accepted.
                        dataType = "byte[]";
                        formatApplied = true;
                        break;
                    case JsonObjectType.Integer:
                        // An integer without a format defaults to int64.
                        switch (format)
                        {
                            case "int32":
                                dataType = "int32";
                                formatApplied = true;
                                break;
                            case "int64": // Swashbuckle
                                dataType = "int64";
                                formatApplied = true;
                                break;
                            case null:
                                dataType = "int64";
                                formatApplied = true;
                                break;
                            default:
                                // The warning is followed by the itgensgr074 throw for a non-empty
                                // format. An empty-string format does not match the null case
                                // either, so it logs the warning but still returns int64.
                                DraritixTrace.WriteLine(state, options, $@"Unsupported format '{format}' of an integer on {tableName}.{columnName}.", "itgensgr188", LoggingLevel.Warning, default, null, default, default, null, null, tableName);
                                dataType = "int64";
                                break;
                        }
                        break;
                    case JsonObjectType.None:
                        // None, meaning no declared type, is read from the format alone and
                        // becomes string when there is no format.
                        switch (format)
                        {
                            case "int32":
                                dataType = "int32";
                                formatApplied = true;
                                break;
                            case "int64": // Swashbuckle
                                dataType = "int64";
                                formatApplied = true;
                                break;
                            case "float":
                                dataType = "float";
                                formatApplied = true;
                                break;
                            case "double":
                                dataType = "double";
                                formatApplied = true;
                                break;
                            case null:
                                dataType = "string";
                                formatApplied = true;
                                break;
                            default:
                                DraritixTrace.WriteLine(state, options, $@"Unsupported format '{format}' of a string on {tableName}.{columnName}.", "itgensgr189", LoggingLevel.Warning, default, null, default, default, null, null, tableName);
                                dataType = "string";
                                break;
                        }
                        break;                        
                    case JsonObjectType.Null:
                        dataType = "null";
                        break;
                    case JsonObjectType.Number:
                        // A number without a format maps to decimal; float64 is treated as double.
                        switch (format)
                        {
                            case "float":
                                dataType = "float";
                                formatApplied = true;
                                break;
                            case "double":
                                dataType = "double";
                                formatApplied = true;
                                break;
                            case null:
                                dataType = "decimal";
                                formatApplied = true;
                                break;
                            case "decimal": // Swashbuckle
                                dataType = "decimal";
                                formatApplied = true;
                                break;
                            case "float64": // Swashbuckle
                                dataType = "double";
                                formatApplied = true;
                                break;
                            default:
                                DraritixTrace.WriteLine(state, options, $@"Unsupported format '{format}' of a number on {tableName}.{columnName}.", "itgensgr190", LoggingLevel.Warning, default, null, default, default, null, null, tableName);
                                dataType = "decimal";
                                break;
                        }
                        break;
                    case JsonObjectType.Object:
                        dataType = "object";
                        break;
                    case JsonObjectType.String:
                        // Most string formats only refine meaning and stay string. Date-like ones
                        // map to datetime, uuid and uuidv4 to guid, byte and binary to byte[], and
                        // int and int64 to integer types.
                        switch (format)
                        {
                            case "binary": // Swashbuckle
                            case "byte":
                                dataType = "byte[]";
                                formatApplied = true;
                                break;
                            case "date": // Attendio
                            case "date-time":
                            case "yyyy-MM-dd":
                            case "date-time-yyyy-mm-dd-plain":
                            case "date-time-yyyy-mm-dd-hh24-mi-plain":
                                dataType = "datetime";
                                formatApplied = true;
                                break;
                            case "password": // Swashbuckle
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case "uuid":
                                dataType = "guid";
                                formatApplied = true;
                                break;
                            case "int64": // Swashbuckle
                                dataType = "int64";
                                formatApplied = true;
                                break;
                            case "repo.nwo": // GitHub
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case "uri":
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case "metadata":
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case "email":
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case "url":
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case "uuidv4":
                                dataType = "guid";
                                formatApplied = true;
                                break;
                            case "datetime":
                                dataType = "datetime";
                                formatApplied = true;
                                break;
                            case "int":
                                dataType = "int32";
                                formatApplied = true;
                                break;
                            case "mobile": // Github
                            case "objectID":
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case "b64url": // Github
                                dataType = "string";
                                formatApplied = true;
                                break;
                            case null:
                                dataType = "string";
                                formatApplied = true;
                                break;
                            default:
                                DraritixTrace.WriteLine(state, options, $@"Unsupported format '{format}' of a string on {tableName}.{columnName}.", "itgensgr191", LoggingLevel.Warning, default, null, default, default, null, null, tableName);
                                dataType = "string";
                                break;
                        }

                        break;
                }

                // Unrecognised formats reach this check with formatApplied still false; a null or
                // empty format passes and keeps its fallback type.
                if (!string.IsNullOrEmpty(format)
                    && !formatApplied)
                {
                    throw new DraritixSystemException(state, options, "itgensgr074", $@"Unsupported Swagger data type '{jsonSchemaType}' on {tableName}.{columnName} with format '{format}'.");
                }
            }
            catch (Exception ex)
            {
                // AddOrKeepUntyped attaches the mapping inputs to the exception's Data; the bare
                // throw below rethrows the same exception with its original stack trace.
                ex.Data.AddOrKeepUntyped(state, options, "draritix-swagger-map-swagger-type-type", jsonSchemaType);
                ex.Data.AddOrKeepUntyped(state, options, "draritix-swagger-map-swagger-type-format", format);
                ex.Data.AddOrKeepUntyped(state, options, "draritix-swagger-map-swagger-type-context", parameterContext);
                ex.Data.AddOrKeepUntyped(state, options, "draritix-swagger-map-swagger-type-table", tableName);
                ex.Data.AddOrKeepUntyped(state, options, "draritix-swagger-map-swagger-type-column", columnName);

                throw;
            }

            return dataType;
        }
    }
}
