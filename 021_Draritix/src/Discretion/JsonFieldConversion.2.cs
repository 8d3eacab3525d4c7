/*
 * Turns JSON payloads into rows of named values, and turns parameter lists back into nested trees
 * for JSON request bodies. ExtractRowsFromJsonData walks the direct children of a payload and
 * passes each one to ExtractRowFromJsonData. That method resolves each field's path inside the
 * child and converts the node with ExtractAndConvertField. FillInPseudoColumnsDuringProcess then
 * computes the fields that carry a GetValue delegate, and the finished row is added to the
 * caller's list. Scalar nodes that no field consumed are collected per relative path in one
 * dictionary shared by all children of a call, and LogUnmappedJsonValues traces them once every
 * row is done. GetJsonWalkInfoList builds the per-field walk descriptions that extraction needs,
 * and the two ParametersToTree overloads place converted parameter values at dotted paths with [n]
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Discretion;

/// <summary>
/// Conversion between JSON payloads and rows for JSON-consuming providers.
/// </summary>
internal static class JsonFieldConversion
{
    /// <summary>
    /// Dot that separates the parts of a JSON field path.
    /// </summary>
    public const Char PathSeparator = '.';

    /// <summary>
    /// Base paths are split on both '.' and '[', so an array index counts as a part of its own. For
    /// example, "d.results[0]" splits into "d", "results" and "0]", which is 3 parts.
    /// ExtractRowFromJsonData compares this count with the number of parts in a field's path to
    /// decide whether to climb or descend from the row node.
    /// </summary>
    private static readonly Char[] BasePathSplitChars = new[] { '.', '[' };

    /// <summary>
    /// Scalar kinds that count as values in the unmapped-value check. Null is not among them, so
    /// JSON nulls are never reported as unmapped. Objects and arrays are containers rather than
    /// values, so they are not reported either.
    /// </summary>
    private static readonly HashSet<JsonValueKind> ValueNodeKinds =
        new HashSet<JsonValueKind>
        {
            JsonValueKind.String,
            JsonValueKind.Number,
            JsonValueKind.True,
            JsonValueKind.False
        };

    /// <summary>
    /// Writes one Debug trace line that lists the unmapped paths collected during extraction, after
    /// dropping the paths the provider ignores for this object. Nothing is written when the
    /// dictionary is empty or when every path in it is ignored.
    /// </summary>
    public static void LogUnmappedJsonValues(
        GlobalState                              owner,
        ExecutionOptions                         executionOptions,
        SqlExecutionStep                         sqlExecutionStep,
        IJsonConsumingProvider                   self,
        ObjectDefinition?                        objectDefinition,
        String?                                  partitionCode,
        String?                                  url,
        String?                                  callSafeNameOverrule,
        Dictionary<String, List<Object?>>        unmappedValuesPerPath)
    {
        // The call-safe name takes precedence over the object's qualified name. An empty overrule
        // counts as absent here, so the name falls back to the object definition and stays null
        // when neither is given.
        var objectDefinitionName =
            callSafeNameOverrule;

        if (String.IsNullOrEmpty(objectDefinitionName))
        {
            objectDefinitionName =
                objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        }

        // Nothing to report when no row left values behind.
        if (unmappedValuesPerPath.Any())
        {
            // The provider must also implement IBasicProviderInfo, or this cast throws
            // InvalidCastException. Its Name becomes the catalog of the trace line.
            var providerInfo = (IBasicProviderInfo)self;

            // Each collected path goes through the provider's ignore rules for this object and
            // name. The survivors are copied into a new dictionary, so the caller's dictionary is
            // left as it is.
            var unmappedPaths =
                unmappedValuesPerPath
                    .Where(u => !self.IsJsonPathIgnoredForFields(owner,
                                                                 executionOptions,
                                                                 sqlExecutionStep,
                                                                 objectDefinition,
                                                                 objectDefinitionName,
                                                                 u.Key)
                           )
                    .ToDictionary(
                                  u => u.Key,
                                  u => u.Value);

            // All paths may have been ignored, in which case no line is written.
            if (unmappedPaths.Any())
            {
                // Builds one entry per path, sorted by path. Each entry has the path, the number
                // of values, the .NET type name of the first value, and that value shortened with
                // CutOutWithEllipsis(30). For example, 12 string values under ".Code" whose first
                // value is "A1" give ".Code: 12 of String such as 'A1'". A null first value leaves
                // the type name and the example empty.
                var jsonPathsAndCounts =
                    String.Join(
                                ", ",
                                unmappedPaths
                                    .OrderBy(u => u.Key)
                                    .Select(u => $"{u.Key}: {u.Value.Count:N0} of {u.Value.FirstOrDefault()?.GetType().Name} such as '{u.Value.FirstOrDefault()?.ToString()?.CutOutWithEllipsis(30)}'")
                               );

                // Logged at Debug level only, so unmapped values help troubleshooting but never
                // stop extraction. The object name falls back to the table name when no qualified
                // name was found.
                DraritixTrace.WriteLine(
                                         owner,
                                         executionOptions,
                                         $"Unmapped JSON-values: {jsonPathsAndCounts}",
                                         "itgenjuy035",
                                         LoggingLevel.Debug,
                                         objectName:
                                         objectDefinitionName ?? objectDefinition?.TableName,
                                         catalog:
                                         providerInfo.Name,
                                         url:
                                         url,
                                         partitionCode:
                                         partitionCode
                                        );
            }
        }
    }

    /// <summary>
    /// Turns one JSON element into rows, each paired with the node it came from, which
    /// FillInPseudoColumnsDuringProcess reads later. With a base path, each non-null node the path
    /// selects yields one row. Without one, the element itself yields at most one row. As an
    /// iterator, it runs nothing until it is enumerated, so its exceptions surface in the
    /// consumer's MoveNext.
    /// </summary>
    public static IEnumerable<(
           NamedArray NamedArray,
           JsonNode?  Token
           )>
        ExtractRowFromJsonData(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            SqlExecutionStep                 sqlExecutionStep,
            IJsonConsumingProvider           self,
            ObjectDefinition?                objectDefinition,
            QueryObject?                     queryObject,
            ParameterList?                   parameters,
            String?                          basePath,
            List<JsonWalkInfo>               allFieldTypes,
            JsonNode?                        token,
            String?                          partitionCode,
            String?                          url,
            String?                          fullQualifiedNameOverrule,
            JsonCheckRules                   jsonCheckRules,
            Dictionary<String, List<Object?>> unmappedValuesPerPath,
            NamedArrayPool?                  namedArrayPool)
    {
        // Asked once per element rather than once per field. The answer is passed to every
        // ExtractAndConvertField call, where it decides whether provider-specific cleaning runs.
        var providerCanCleanSpecific =
            self.CanCleanFieldValueProviderSpecific(owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    objectDefinition,
                                                    fullQualifiedNameOverrule);

        // Row-per-node mode: the base path selects the nodes inside the element that hold the
        // rows.
        if (!String.IsNullOrEmpty(basePath))
        {
            // A null element gives no nodes, and so no rows and no error.
            var allNodes =
                token
                    ?.SelectNodesCached(basePath)
                ??
                Array.Empty<JsonNode>();

            var pathParts =
                basePath
                    .Split(BasePathSplitChars);

            // Used only by the path resolution for providers without the newer path syntax, where
            // it is compared with the number of parts in each field's path.
            var basePathPartsLength =
                pathParts
                    .Length;

            // Zero-based number of the row being built. It counts only the rows already yielded
            // from this element and appears only in the no-values error message.
            var rowsProcessedCountInToken =
                0L;

            // Nodes holding JSON null are skipped without producing a row and without raising the
            // empty-row error.
            foreach (var dataToken in
                     allNodes
                         .Where(t => t.Kind() != JsonValueKind.Null)
                    )
            {
                // Each row node gets a fresh row, which CreateWithPooling may take from the pool
                // when one is given.
                var newRow =
                    NamedArray.CreateWithPooling(owner,
                                                 executionOptions,
                                                 namedArrayPool);

                // Only objects and arrays can hold child values. A scalar row node therefore skips
                // both the path-prefix length and the unmapped-value scan.
                var mightBeArray =
                    dataToken is JsonObject ||
                    dataToken is JsonArray;

                // Length of the row node's JSON path string, used to strip that prefix from child
                // paths. For a row node at "$.d.results[3]" this is 14, so a leftover at
                // "$.d.results[3].Code" is reported as ".Code". That way the same field from every
                // row collects under one key.
                var keysConsumed =
                    mightBeArray
                    ?
                    dataToken.GetPath().Length
                    :
                    0;

                // Reporting is chosen per provider and applies only to container row nodes.
                var providerWantsJsonValueReports =
                    mightBeArray &&
                    self.ReportUnmappedJsonValues;

                // Collects the scalar nodes under the row node that take part in the usage check.
                // Each field that resolves to one of them removes it below, and whatever remains
                // is reported as unmapped. Rows that don't report get an empty list, so the later
                // Contains calls and loop do nothing.
                var unmappedTokenValues =
                    providerWantsJsonValueReports
                        ?
                        EnumSubtreeValueNodesIdentifiable(owner,
                                                          executionOptions,
                                                          jsonCheckRules,
                                                          keysConsumed,
                                                          dataToken,
                                                          0)
                            .ToList()
                        :
                        new List<JsonNode>(0);

                // The try covers field extraction and the empty-row check but not the yield. C#
                // does not allow yield return inside a try block that has a catch clause.
                try
                {
                    // Fields are handled in list order, and each is resolved from the row node on
                    // its own. A field that resolves to nothing leaves no entry in the row.
                    foreach (var fieldTypeInfo in allFieldTypes)
                    {
                        // Restarts the walk at the row node for every field, because the
                        // resolution below moves this variable.
                        JsonNode? tokenForPath = dataToken;

                        // Get page-relative path.
                        var path =
                            fieldTypeInfo.Path;

                        // A field without a source path is looked up by its own name.
                        if (String.IsNullOrEmpty(path))
                        {
                            path =
                                fieldTypeInfo.Name;
                        }

                        // Normal case.
                        if (!String.IsNullOrEmpty(path))
                        {
                            // With the newer syntax, the field path is resolved relative to the
                            // row node. The precompiled SimplePath is used when the field has one;
                            // otherwise SelectNodeIncludingAncestors is called with the path
                            // string.
                            if (self.UseNewJsonPathSyntax)
                            {
                                // Use simple path when available.
                                tokenForPath =
                                    fieldTypeInfo.SimplePath != null
                                    ?
                                    fieldTypeInfo.SimplePath.Select(tokenForPath)
                                    :
                                    tokenForPath
                                        .SelectNodeIncludingAncestors(
                                                                      owner,
                                                                      executionOptions,
                                                                      path
                                                                     );
                            }
                            else
                            {
                                // OData support which does not support simple path so takes the case into
                                // account that the node path can not be used to find the node directly.
                                var fieldPathParts =
                                    fieldTypeInfo
                                        .EffectivePathParts;

                                // When the field path and the base path have the same number of
                                // parts, the row node is already the node to select from, and only
                                // the last part is selected below.
                                if (basePathPartsLength != fieldPathParts.Length)
                                {
                                    // Evaluation based on number of difference array levels
                                    // between page and field, so we do not create artificial string concat
                                    // paths which resulted in #66279.
                                    var arrayLevelDifference =
                                        basePathPartsLength -
                                        fieldPathParts.Length +
                                        1;   // As we go up using .Parent we already move to the array level.

                                    // Path string of the current node. The climb below counts a
                                    // step only when the parent's path is shorter than this one.
                                    var pathForToken =
                                        tokenForPath!
                                            .GetPath();

                                    // A positive difference means the field lives above the row
                                    // node, so the walk climbs. For base path "d.results" (2
                                    // parts) and a field with 1 part, the difference is 2 - 1 + 1
                                    // = 2. From "$.d.results[3]", one step reaches the array
                                    // "$.d.results" and the next reaches the object "$.d", where
                                    // the last part is then selected.
                                    if (arrayLevelDifference > 0)
                                    {
                                        while (arrayLevelDifference > 0)
                                        {
                                            tokenForPath =
                                                tokenForPath
                                                    ?.Parent;

                                            // A step counts only when a parent exists and its path
                                            // is shorter, and then the shorter path becomes the
                                            // new reference.
                                            if (tokenForPath != null &&
                                                pathForToken.Length > tokenForPath.GetPath().Length)
                                            {
                                                --arrayLevelDifference;
                                                pathForToken =
                                                    tokenForPath.GetPath();
                                            }
                                        }
                                    }
                                    else if (arrayLevelDifference < 0)
                                    {
                                        // Return to where we were and go back to inner array level.

                                        arrayLevelDifference--;

                                        // A negative difference means the field lives deeper than
                                        // the row node. For a 1-part base path and a 3-part field,
                                        // the difference is 1 - 3 + 1 = -1, then -2 after the
                                        // decrement. So Skip(3 - 2 - 1 = 0) and Take(2) join the
                                        // first two field parts with "." and select that from the
                                        // current node, and the last part is selected below.
                                        tokenForPath =
                                            tokenForPath
                                                .SelectNodeCached(
                                                                  StringifyFormat.JoinNull(
                                                                                           ".",
                                                                                           fieldPathParts
                                                                                               .Skip(
                                                                                                     fieldPathParts.Length +
                                                                                                     arrayLevelDifference -
                                                                                                     1
                                                                                                    )
                                                                                               .Take(0 - arrayLevelDifference)
                                                                                          )
                                                                );
                                    }
                                }

                                // Last part.

                                if (tokenForPath != null)
                                {
                                    // Whatever level the walk ended on, the final path part is
                                    // resolved from it. If climbing or descending gave null, this
                                    // step is skipped and the field stays empty.
                                    var fieldPathPart =
                                        fieldPathParts.Last();

                                    tokenForPath =
                                        tokenForPath
                                            .SelectNodeCached(fieldPathPart);
                                }
                            }

                            // Crosses the resolved node off the unmapped list. Contains uses
                            // JsonNode's default equality, which compares references, so only the
                            // exact node instance is removed. A field that maps a whole object
                            // removes nothing, because objects are not in the list, and the
                            // scalars inside it are still reported.
                            if (tokenForPath != null &&
                                unmappedTokenValues.Contains(tokenForPath))
                            {
                                unmappedTokenValues.Remove(tokenForPath);
                            }

                            // A node holding JSON null, or a path that found nothing, leaves the
                            // column out of the row instead of storing null.
                            if (tokenForPath != null &&
                                tokenForPath.Kind() != JsonValueKind.Null)
                            {
                                // Tokens can exist but content may not.
                                var extract =
                                    self.ExtractAndConvertField(
                                                                owner,
                                                                executionOptions,
                                                                sqlExecutionStep,
                                                                objectDefinition,
                                                                queryObject,
                                                                parameters,
                                                                fieldTypeInfo,
                                                                tokenForPath,
                                                                partitionCode,
                                                                providerCanCleanSpecific,
                                                                fullQualifiedNameOverrule
                                                               );

                                // A null conversion result also leaves the column out. Examples
                                // are an empty string, or an RFC 3339 text that fails to parse.
                                if (extract != null)
                                {
                                    newRow
                                        .AddSafe(owner,
                                                 executionOptions,
                                                 fieldTypeInfo.Name,
                                                 extract);
                                }
                            }
                        }
                        else
                        {
                            // Reached only for a field with neither a path nor a name. The catch
                            // below adds context to the exception, and the enumeration ends.
                            throw
                                new DraritixSystemException(owner,
                                                             executionOptions,
                                                             "itgenjuy045",
                                                             "Path is empty.");
                        }
                    }

                    // In this mode, a row node where every field came back empty or missing is a
                    // payload error. This differs from the no-base-path mode, which may return an
                    // empty row or no row at all.
                    if (newRow.Count == 0)
                    {
                        // The full payload is kept for the exception data. The message gets a
                        // short single-line form built from it.
                        var payload =
                            dataToken
                                .ToString();

                        var payloadShort =
                            payload
                                .CutOutWithEllipsis(256)
                                .ReplaceLineEndings2(" ")
                                .RemoveDuplicateWhiteSpaces();

                        // Names the provider, the field count and the row number, and gives the
                        // object's qualified name when there is an object definition.
                        var exc =
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy002",
                                                         $"The {self.Name} API returned no values for any of the {allFieldTypes.Count:N0} fields in row #{rowsProcessedCountInToken}.",
                                                         $"Contact {self.Name} Support regarding the payload '{payloadShort}'.",
                                                         null,
                                                         objectDefinition
                                                             ?.GetFullQualifiedName(owner,
                                                                                    executionOptions,
                                                                                    sqlExecutionStep));

                        // The untruncated payload travels in Data, because the message carries
                        // only the short form.
                        exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-payload", payload);

                        // Adds the type and path of at most three non-nullable fields, then at
                        // most three others, as hints on which columns were expected. The counter
                        // is tested after each pair is added, so the third field is still written
                        // before the break.
                        int maxRetrivalHelpAdvices = 0;

                        // Together with the != false filter below, this covers every field: fields
                        // declared not nullable first, then all the rest under keys marked "opt".
                        foreach (var fieldTypeInfo in allFieldTypes.Where(f => f.Nullable == false))
                        {
                            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-column-" + fieldTypeInfo.Name + "-type", fieldTypeInfo.Type.GetReadableName());
                            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-column-" + fieldTypeInfo.Name + "-path", fieldTypeInfo.Path);

                            if (++maxRetrivalHelpAdvices >= 3)
                            {
                                break;
                            }
                        }

                        int maxRetrivalHelpAdvicesOptional = 0;
                        // Same cap of three for the fields not declared as non-nullable.
                        foreach (var fieldTypeInfo in allFieldTypes.Where(f => f.Nullable != false))
                        {
                            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-column-opt-" + fieldTypeInfo.Name + "-type", fieldTypeInfo.Type.GetReadableName());
                            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-column-opt-" + fieldTypeInfo.Name + "-path", fieldTypeInfo.Path);

                            if (++maxRetrivalHelpAdvicesOptional >= 3)
                            {
                                break;
                            }
                        }

                        throw exc;
                    }

                    // Whatever stayed in the list was never consumed by a field. Each leftover is
                    // filed under its path relative to the row node, so values from many rows of
                    // the same shape share one key and their counts add up.
                    foreach (var remainingToken in unmappedTokenValues)
                    {
                        var path =
                            remainingToken
                                .GetPath();

                        // keysConsumed is 0 for scalar row nodes, but those never reach this loop
                        // because their list is empty.
                        var pathOnLevelAfterBasePath =
                            path.Substring(keysConsumed);

                        // The dictionary comes from the caller and is shared across calls, which
                        // is what lets counts accumulate over all elements of a payload.
                        if (!unmappedValuesPerPath.TryGetValue(pathOnLevelAfterBasePath, out var valuesList))
                        {
                            valuesList = new List<Object?>();
                            unmappedValuesPerPath[pathOnLevelAfterBasePath] = valuesList;
                        }

                        // Stores the value read from the node rather than the node itself, so
                        // LogUnmappedJsonValues can show its .NET type and an example.
                        valuesList.Add(remainingToken.ValueOrDefault<Object?>(owner, executionOptions));
                    }
                }
                catch (Exception ex)
                {
                    // Any failure for this row node, including the exceptions thrown above, gains
                    // the table name, query, parameters, base path and partition in its Data.
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-table-name",
                                          objectDefinition?.GetFullQualifiedName(owner,
                                                                                 executionOptions,
                                                                                 sqlExecutionStep));
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-query-object",
                                          queryObject
                                              ?.ToString());
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-parameters",
                                          parameters
                                              ?.ToString());
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-base-path",
                                          basePath);
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-partition-code",
                                          partitionCode);
                    // throw; rethrows the same exception with its original stack trace.
                    throw;
                }

                // A row is yielded only after all its fields are in and the checks have passed.
                yield return
                    (newRow,
                     dataToken);

                // Runs when the consumer asks for the next row, so the number in the error message
                // matches the position among the rows yielded.
                rowsProcessedCountInToken++;
            }
        }
        else
        {
            // No base path: the token itself holds the row.
            var newRow =
                NamedArray
                    .CreateWithPooling(owner,
                                       executionOptions,
                                       namedArrayPool);

            // Becomes true once any field finds a node in the payload, even a node holding JSON
            // null. It separates an element that lacks every field of this object, which gives no
            // row and only a trace line, from one where fields exist but all came back empty.
            var nodesFoundForJsonWalkingInfo = false;

            // Only objects and arrays get a path length and an unmapped scan.
            var mightBeArray =
                token is JsonObject ||
                token is JsonArray;

            // Same role as keysConsumed in the base-path mode: the length of the element's own
            // path, stripped from leftover paths before they are reported.
            var pathLength =
                mightBeArray
                    ?
                    token!.GetPath().Length
                    :
                    0;

            // Computed before the null check below. A null token is not a container, so it just
            // gets an empty set.
            var unmappedTokenValues =
                mightBeArray &&
                self.ReportUnmappedJsonValues
                    ?
                    EnumSubtreeValueNodesIdentifiable(owner, executionOptions, jsonCheckRules, pathLength, token!, 0).ToHashSet()
                    :
                    new HashSet<JsonNode>(0);

            // A null element produces no row, only the trace line at the end.
            if (token != null)
            {
                try
                {
                    // A field's node is found in one of three ways: by its path, by treating a
                    // scalar element as the value itself, or by looking up the field name as a
                    // property of the element.
                    foreach (var fieldTypeInfo in allFieldTypes)
                    {
                        var fieldName =
                            fieldTypeInfo.Name;

                        var path =
                            fieldTypeInfo.Path;

                        JsonNode? walkNode;
                        Object?   extract;

                        // Normal case.
                        if (!String.IsNullOrEmpty(path))
                        {
                            // The inner catch adds only the path, and the outer catch adds the
                            // object context.
                            try
                            {
                                // The precompiled SimplePath is used when present; otherwise the
                                // path string goes to SelectNodeIncludingAncestors.
                                walkNode =
                                    fieldTypeInfo.SimplePath != null
                                    ?
                                    fieldTypeInfo.SimplePath.Select(token)
                                    :
                                    token
                                        .SelectNodeIncludingAncestors(
                                                                      owner,
                                                                      executionOptions,
                                                                      path
                                                                     );

                                // When Select returns null but Exists reports the path, the
                                // property is taken as present with a null value, since
                                // System.Text.Json represents a JSON null as a null node. The
                                // element then counts as found, so empty values don't make the
                                // object look absent.
                                if (walkNode == null &&
                                    fieldTypeInfo.SimplePath != null &&
                                    fieldTypeInfo.SimplePath.Exists(token))
                                {
                                    nodesFoundForJsonWalkingInfo = true;
                                }

                                // A node holding JSON null gives a null extract, which leaves the
                                // column out of the row.
                                if (walkNode != null &&
                                    walkNode.Kind() != JsonValueKind.Null)
                                {
                                    // Tokens can exist but content may not.
                                    extract =
                                        self.ExtractAndConvertField(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    objectDefinition,
                                                                    queryObject,
                                                                    parameters,
                                                                    fieldTypeInfo,
                                                                    walkNode,
                                                                    partitionCode,
                                                                    providerCanCleanSpecific,
                                                                    fullQualifiedNameOverrule
                                                                   );
                                }
                                else
                                {
                                    // No node or a null node: nothing to convert.
                                    extract =
                                        null;
                                }
                            }
                            catch (Exception exc)
                            {
                                // Records which field path was being resolved when the failure
                                // happened.
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-odata-extract-row-path",
                                                      path);

                                // throw; keeps the original stack trace.
                                throw;
                            }
                        }
                        else if (token is JsonValue jsonValue)
                        {
                            // Top-level value.
                            extract =
                                self.ExtractAndConvertField(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            objectDefinition,
                                                            queryObject,
                                                            parameters,
                                                            fieldTypeInfo,
                                                            jsonValue,
                                                            partitionCode,
                                                            providerCanCleanSpecific,
                                                            fullQualifiedNameOverrule
                                                           );

                            // Marks the scalar element as found, so the row counts as present even
                            // when its conversion returned null.
                            walkNode =
                                jsonValue;
                        }
                        else
                        {
                            // Name lookup for fields without a path. Its catch adds more context
                            // because no path identifies the field.
                            try
                            {
                                // The string indexer reads a property of an object. On an array it
                                // throws InvalidOperationException, which the catch below
                                // decorates. A property present with a JSON null also reads as
                                // null here.
                                walkNode =
                                    token[fieldName];

                                // The indexer gives null both for a missing property and for one
                                // holding JSON null, so ContainsKey tells the two apart.
                                if (walkNode == null &&
                                    token is JsonObject jo &&
                                    jo.ContainsKey(fieldName))
                                {
                                    // #66219: Signal rows are not missing, but that all fields had empty values.

                                    nodesFoundForJsonWalkingInfo = true;
                                }

                                // Same rule as in the path case: only a non-null node is
                                // converted.
                                if (walkNode != null &&
                                    walkNode.Kind() != JsonValueKind.Null)
                                {
                                    extract =
                                        self.ExtractAndConvertField(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    objectDefinition,
                                                                    queryObject,
                                                                    parameters,
                                                                    fieldTypeInfo,
                                                                    walkNode,
                                                                    partitionCode,
                                                                    providerCanCleanSpecific,
                                                                    fullQualifiedNameOverrule
                                                                   );
                                }
                                else
                                {
                                    extract =
                                        null;
                                }
                            }
                            catch (Exception exc)
                            {
                                // Adds the table, query, partition, base path, path and field
                                // name, plus the element's text cut to 800 characters.
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-odata-extract-row-table",
                                                      objectDefinition
                                                          ?.TableName);
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-odata-extract-row-query",
                                                      queryObject
                                                          ?.ToString());
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-exception-partition",
                                                      partitionCode);
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-odata-extract-row-base-path",
                                                      basePath);
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-odata-extract-row-path",
                                                      path);
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-odata-extract-row-field",
                                                      fieldName);
                                exc.Data
                                    .AddOrKeepUntyped(owner,
                                                      executionOptions,
                                                      "draritix-odata-extract-row-payload",
                                                      token.ToString().CutOutWithEllipsis(800));

                                // throw; keeps the original stack trace.
                                throw;
                            }
                        }

                        // A null extract means the row gets no entry for this column.
                        if (extract != null)
                        {
                            newRow
                                .AddSafe(owner,
                                         executionOptions,
                                         fieldTypeInfo.Name,
                                         extract);
                        }

                        // Any node found, even one whose value came back null, marks the element
                        // as present and removes that exact node from the unmapped set.
                        if (walkNode != null)
                        {
                            nodesFoundForJsonWalkingInfo = true;

                            if (unmappedTokenValues.Contains(walkNode))
                            {
                                unmappedTokenValues.Remove(walkNode);
                            }
                        }
                    }

                    // Nothing was found at all, so the element lacks every field of the object.
                    // This is not an error: a trace line is written, and the yield break below
                    // returns no row.
                    if (newRow.Count == 0 &&
                        !nodesFoundForJsonWalkingInfo)
                    {
                        var payloadShort =
                            token
                                .ToString()
                                .CutOutWithEllipsis(256)
                                .ReplaceLineEndings2(" ")
                                .RemoveDuplicateWhiteSpaces();

                        // An array here means the specification declares a single object while the
                        // API sent a list. The message says so and passes the list length as the
                        // metric.
                        if (token is JsonArray array)
                        {
                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     $"The {self.Name} API returned a list of {array.Count:N0} for '{objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}', whose specification declares a single object; no rows are returned. Correct the specification to declare an array. Payload: '{payloadShort}'.",
                                                     "itgenjuy044",
                                                     LoggingLevel.Debug,
                                                     perfMetricEachCall: array.Count);
                        }
                        else
                        {
                            // Any other element without a single field gets a general trace line,
                            // with the field count as the metric.
                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     $"The {self.Name} API returned none of the {allFieldTypes.Count:N0} columns of '{objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' on payload '{payloadShort}'; no row.",
                                                     "itgenjuy043",
                                                     LoggingLevel.Debug,
                                                     perfMetricEachCall: allFieldTypes.Count);
                        }
                    }
                    else if (newRow.Count == 0)
                    {
                        // Some node was found but every value came back empty. Three outcomes
                        // follow. When every field of the object is NullableDefaulted or
                        // IsVirtualField, a trace line is written and the empty row is still
                        // yielded. One fixed error payload gets its own exception. Anything else
                        // throws the general exception.
                        var payload =
                            token
                                .ToString();

                        // The fixed error text below is compared with this shortened single-line
                        // form, not with the raw payload, so that form must match the literal
                        // character for character.
                        var payloadShort =
                            payload
                                .CutOutWithEllipsis(256)
                                .ReplaceLineEndings2(" ")
                                .RemoveDuplicateWhiteSpaces();

                        // GetFields and the All check run only when there is an object definition.
                        // Without one, the code moves on to the payload checks.
                        if (objectDefinition is not null &&
                            objectDefinition
                                .GetFields(owner,
                                           executionOptions,
                                           sqlExecutionStep
                                          ).All(
                                                f =>
                                                    f.NullableDefaulted ||
                                                    f.IsVirtualField))
                        {
                            // Only traced. The empty row is still yielded below, because nodes
                            // were found.
                            DraritixTrace.WriteLine(owner,
                                                     executionOptions,
                                                     $"The {self.Name} API returned no values for any of the {allFieldTypes.Count:N0} fields of '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' on payload '{payloadShort}'.",
                                                     "itgenjuy004",
                                                     LoggingLevel.Debug,
                                                     perfMetricEachCall: allFieldTypes.Count);
                        }
                        else if (
                            payloadShort ==
                            "{ \"error\": { \"code\": \"\", \"message\": { \"lang\": \"\", \"value\": \"A problem has occurred. The cause of this issue will be investigated as soon as possible.\" } } }")
                        {
                            // This case does not say anything concerning correctness of the specification.
                            throw new
                                DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy005",
                                                         "The Exact Online API can not handle this API request.",
                                                         $"Contact {self.Name} Support regarding the payload '{payloadShort}' on URL '{url}'.",
                                                         null,
                                                         objectDefinition?.GetFullQualifiedName(owner,
                                                                                                executionOptions,
                                                                                                sqlExecutionStep));
                        }
                        else
                        {
                            // General case for an element whose fields exist but are all empty.
                            // The message uses the short payload.
                            var exc =
                                new DraritixSystemException(owner,
                                                             executionOptions,
                                                             "itgenjuy006",
                                                             $"The {self.Name} API returned no values for any of the {allFieldTypes.Count:N0} fields.",
                                                             $"Contact {self.Name} Support regarding the payload '{payloadShort}'.",
                                                             null,
                                                             objectDefinition?.GetFullQualifiedName(owner,
                                                                                                    executionOptions,
                                                                                                    sqlExecutionStep));

                            // The raw payload goes into Data as well, because the message carries
                            // only the short form.
                            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-row-payload", payload);

                            throw exc;
                        }
                    }

                    // Leftovers are reported only for an element that held at least one field.
                    // Without this check, every scalar of an element that shares no field with the
                    // object would be reported.
                    if (nodesFoundForJsonWalkingInfo)
                    {
                        var pathOnLevelAfterBasePath =
                            pathLength;

                        // Remaining un-processed values are reported.
                        foreach (var remainingToken in unmappedTokenValues)
                        {
                            // Strips the element's own path prefix. For an element at "$[2]"
                            // (length 4), a leftover at "$[2].Extra" is filed as ".Extra".
                            var pathOfRemainingToken =
                                remainingToken
                                    .GetPath()
                                    .Substring(pathOnLevelAfterBasePath);

                            // A path seen for the first time gets a new list in the shared
                            // dictionary.
                            if (!unmappedValuesPerPath.TryGetValue(pathOfRemainingToken, out var valuesList))
                            {
                                valuesList = new List<Object?>();
                                unmappedValuesPerPath[pathOfRemainingToken] = valuesList;
                            }

                            // Stores the value, not the node, for the type and example in the log.
                            valuesList.Add(remainingToken.ValueOrDefault<Object?>(owner, executionOptions));
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Same context as in the base-path mode. Inner catches have already added the
                    // field details.
                    exc.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-table-name",
                                          objectDefinition?.GetFullQualifiedName(owner,
                                                                                 executionOptions,
                                                                                 sqlExecutionStep));
                    exc.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-query-object",
                                          queryObject
                                              ?.ToString());
                    exc.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-parameters",
                                          parameters
                                              ?.ToString());
                    exc.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-base-path",
                                          basePath);
                    exc.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-extract-row-partition-code",
                                          partitionCode);
                    throw;
                }

                // No field node at all means no row, not even an empty one. An element where nodes
                // were found is yielded even with zero columns, as in the NullableDefaulted case
                // above.
                if (!nodesFoundForJsonWalkingInfo)
                {
                    yield break;
                }

                // The element itself is returned as the source node for the computed columns.
                yield return
                    (newRow,
                     token);
            }
            else
            {
                // Not even a null result set.

                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         "No rows returned in result set.",
                                         "itgenjuy007",
                                         LoggingLevel.Debug);
            }
        }
    }

    /// <summary>
    /// Extracts rows from every direct child of the payload into the caller's list and returns how
    /// many were added. Children are the property values of an object or the elements of an array.
    /// A scalar or null payload has none and gives 0. Each row goes through ExtractRowFromJsonData,
    /// then FillInPseudoColumnsDuringProcess, and only then is added to the list.
    /// </summary>
    public static long ExtractRowsFromJsonData(
        GlobalState                            owner,
        ExecutionOptions                       executionOptions,
        SqlExecutionStep                       sqlExecutionStep,
        IJsonConsumingProvider                 self,
        ObjectDefinition?                      objectDefinition,
        QueryObject?                           queryObject,
        ParameterList?                         parameters,
        List<NamedArray>                       rows,
        String?                                basePath,
        List<JsonWalkInfo>                     allFieldTypes,
        JsonNode?                              dataToken,
        JsonDatabaseColumnDefinitionCollection fields,
        AdditionalResultInformation            additionalInfo,
        String?                                partitionCode,
        HashSet<String>?                       selectFields,
        String?                                url,
        String?                                callSafeNameOverrule,
        JsonCheckRules                         jsonCheckRules,
        NamedArrayPool?                        namedArrayPool)
    {
        try
        {
            // A long, so the parallel path can count it with Interlocked.Increment.
            var rowsRetrieved =
                0L;

            // Above 1, children are processed concurrently with at most this many at a time. At 1
            // or below, the sequential loop runs.
            var maxParallelFillPseudoColumns =
                self.GetMaxParallelFillPseudoColumns(owner, executionOptions);

            // Keep track of the unmapped values per path to be able to report
            // their types and examples afterwards.

            var unmappedValuesPerPath =
                new Dictionary<String, List<Object?>>();

            // The parallel and sequential paths do the same work per row: extract, fill computed
            // columns, add, count.
            if (maxParallelFillPseudoColumns > 1)
            {
                // List<T> needs outside locking for concurrent Add, hence this lock. Rows may land
                // in the order workers finish rather than in payload order.
                var rowLock =
                    new Object();

                // Caps the concurrency at the provider's setting.
                var parallelOptions =
                    new ParallelOptions
                    {
                        MaxDegreeOfParallelism =
                            maxParallelFillPseudoColumns
                    };

                // Worker failures arrive as one AggregateException. ErrorConstants simplifies it,
                // and ExceptionDispatchInfo rethrows the result so the simplified exception keeps
                // its own stack trace.
                try
                {
                    // SelectMany flattens the children into one sequence of rows that are already
                    // extracted, each paired with its source node. The computed-column fill and
                    // the add run inside the worker callback.
                    ParallelUtility
                        .ForEachWithAggregatedExceptions(owner,
                                                         executionOptions,
                                                         EnumDataElements(dataToken)
                                                             .SelectMany(t =>
                                                                             ExtractRowFromJsonData(owner,
                                                                                                    executionOptions,
                                                                                                    sqlExecutionStep,
                                                                                                    self,
                                                                                                    objectDefinition,
                                                                                                    queryObject,
                                                                                                    parameters,
                                                                                                    basePath,
                                                                                                    allFieldTypes,
                                                                                                    t,
                                                                                                    partitionCode,
                                                                                                    url,
                                                                                                    callSafeNameOverrule,
                                                                                                    jsonCheckRules,
                                                                                                    unmappedValuesPerPath,
                                                                                                    namedArrayPool)),
                                                         parallelOptions,
                                                         (rs, pls, index) =>
                                                         {
                                                             // The row is completed before it enters the shared
                                                             // list, so the list only ever receives finished
                                                             // rows.
                                                             FillInPseudoColumnsDuringProcess(owner,
                                                                                              executionOptions,
                                                                                              sqlExecutionStep,
                                                                                              objectDefinition,
                                                                                              rs.Token,
                                                                                              rs.NamedArray,
                                                                                              fields,
                                                                                              additionalInfo,
                                                                                              selectFields,
                                                                                              callSafeNameOverrule);
                                                             // Only the Add is locked, so computed-column work
                                                             // stays concurrent.
                                                             lock (rowLock)
                                                             {
                                                                 rows
                                                                     .Add(rs.NamedArray);
                                                             }

                                                             // Atomic, because several workers can finish rows at
                                                             // the same moment.
                                                             Interlocked.Increment(ref rowsRetrieved);
                                                         },
                                                         false,
                                                         true,
                                                         false
                                                        );
                }
                catch (AggregateException ae)
                {
                    // Strip stack traces which are not useful for troubleshooting.
                    ExceptionDispatchInfo
                        .Capture(ErrorConstants
                                     .SimplifyAggregateException(owner,
                                                                 executionOptions,
                                                                 ae))
                        .Throw();
                }
            }
            else
            {
                // Sequential path: the same steps as above, in payload order.
                foreach (var token
                         in
                         EnumDataElements(dataToken)
                        )
                {
                    foreach (var valueInfo
                             in
                             ExtractRowFromJsonData(owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    self,
                                                    objectDefinition,
                                                    queryObject,
                                                    parameters,
                                                    basePath,
                                                    allFieldTypes,
                                                    token,
                                                    partitionCode,
                                                    url,
                                                    callSafeNameOverrule,
                                                    jsonCheckRules,
                                                    unmappedValuesPerPath,
                                                    namedArrayPool)
                            )
                    {
                        // Fills computed columns from the source node before the row is stored.
                        FillInPseudoColumnsDuringProcess(owner,
                                                         executionOptions,
                                                         sqlExecutionStep,
                                                         objectDefinition,
                                                         valueInfo.Token,
                                                         valueInfo.NamedArray,
                                                         fields,
                                                         additionalInfo,
                                                         selectFields,
                                                         callSafeNameOverrule);

                        rows
                            .Add(valueInfo.NamedArray);

                        rowsRetrieved++;
                    }
                }
            }

            // Runs once after all children, so each path is listed once with its total count
            // across the payload. A failure above skips it, so nothing is logged for a failed
            // extraction.
            LogUnmappedJsonValues(owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  self,
                                  objectDefinition,
                                  partitionCode,
                                  url,
                                  callSafeNameOverrule,
                                  unmappedValuesPerPath);

            // Counts the rows added by this call, not the size of the list, which may have held
            // rows before.
            return
                rowsRetrieved;
        }
        catch (Exception ex)
        {
            // Tags any failure with the base path. Inner handlers have already added row and field
            // details.
            ex.Data
                .AddOrKeepUntyped(owner,
                                  executionOptions,
                                  "draritix-odata-extract-rows-from-data-base-path",
                                  basePath);

            throw;
        }
    }

    /// <summary>
    /// Wraps the source node in a JsonValueRef, or passes null when there is no node, and delegates
    /// to the overload below.
    /// </summary>
    public static void FillInPseudoColumnsDuringProcess(
        GlobalState                            owner,
        ExecutionOptions?                      executionOptions,
        SqlExecutionStep                       sqlExecutionStep,
        ObjectDefinition?                      objectDefinition,
        JsonNode?                              token,
        NamedArray                             newRow,
        JsonDatabaseColumnDefinitionCollection fields,
        AdditionalResultInformation            additionalInfo,
        HashSet<String>?                       selectFields,
        String?                                callSafeNameOverrule)
    {
        // JsonValueRef.Of runs only for a non-null node.
        FillInPseudoColumnsDuringProcess(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            token is not null ? JsonValueRef.Of(owner, executionOptions, token) : null,
            newRow,
            fields,
            additionalInfo,
            selectFields,
            callSafeNameOverrule);
    }

    /// <summary>
    /// Computes each post-process field that has a GetValue delegate and stores the result in the
    /// row under the field's name. Any value already under that name is replaced. When selectFields
    /// is given, only the fields it contains are handled; a null selection means all of them.
    /// </summary>
    public static void FillInPseudoColumnsDuringProcess(
        GlobalState                            owner,
        ExecutionOptions?                      executionOptions,
        SqlExecutionStep                       sqlExecutionStep,
        ObjectDefinition?                      objectDefinition,
        JsonValueRef?                          place,
        NamedArray                             newRow,
        JsonDatabaseColumnDefinitionCollection fields,
        AdditionalResultInformation            additionalInfo,
        HashSet<String>?                       selectFields,
        String?                                callSafeNameOverrule)
    {
        // Object name for error messages: the call-safe overrule when it isn't null, otherwise the
        // qualified name. Unlike LogUnmappedJsonValues, an empty overrule is used as it stands,
        // and the result may be null.
        var jo =
            callSafeNameOverrule
            ??
            objectDefinition
                ?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Checked up front, so a missing collection ends in a coded exception rather than a
        // NullReferenceException inside the loop.
        if (fields is null)
        {
            throw
                new DraritixSystemException(owner,
                                             executionOptions,
                                             "itgenjuy009",
                                             "Missing fields.");
        }

        // Same guard for the row that receives the values.
        if (newRow is null)
        {
            throw
                new DraritixSystemException(owner,
                                             executionOptions,
                                             "itgenjuy010",
                                             "Missing new row.");
        }

        var placeChecked =
            place;

        try
        {
            // Only PostProcessFields are considered. The selection is matched by the field's Name
            // through the set's own comparer.
            foreach (var field in
                     fields
                         .PostProcessFields
                         .Where(
                                aa =>
                                    selectFields is null ||
                                    selectFields
                                        .Contains(aa.Name)))
            {
                try
                {
                    // Fields marked PostProcessGetValue are left alone here even when they have a
                    // GetValue. Fields without a GetValue were already read from JSON.
                    if (!field.PostProcessGetValue &&
                        field.GetValue is not null)
                    {
                        var fieldName =
                            field.Name;

                        try
                        {
                            // The delegate receives the source node, the row built so far and all
                            // fields, so it can derive its value from JSON or from columns already
                            // extracted. Fields are filled in collection order, so a computed
                            // field sees the results of the ones before it.
                            newRow[fieldName] =
                                field
                                    .GetValue
                                    .Invoke(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            objectDefinition,
                                            placeChecked,
                                            fieldName,
                                            additionalInfo,
                                            newRow,
                                            fields,
                                            field);
                        }
                        catch (ValidationException ve)
                        {
                            // A ValidationException keeps its message code but gets a translated
                            // message naming the field and the object. The first 256 characters of
                            // the row become the parameter, and the original becomes the inner
                            // exception.
                            throw
                                new ValidationException(owner,
                                                        executionOptions,
                                                        ve.MessageCode,
                                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_could_not_retrieve_the_value_par2").FormatSafe(fieldName, jo),
                                                        innerException: ve,
                                                        parameter1: newRow.ToString().CutOutWithEllipsis(256)
                                                       );
                        }
                        catch (Exception ex)
                        {
                            // Any other failure also becomes a ValidationException. Code
                            // itgenjuy011 marks a JsonException, and itgenjuy012 marks everything
                            // else.
                            var msgCode =
                                ex is JsonException
                                    ?
                                    "itgenjuy011"
                                    :
                                    "itgenjuy012";

                            throw
                                new ValidationException(owner,
                                                        executionOptions,
                                                        msgCode,
                                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_could_not_retrieve_value_par2").FormatSafe(fieldName, jo),
                                                        innerException: ex,
                                                        parameter1: newRow.ToString().CutOutWithEllipsis(256)
                                                       );
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Adds the field's name, type and nullability, plus the object, columns and
                    // row, to the exception data. This also catches the ValidationExceptions
                    // thrown just above.
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-fill-pseudo-columns-field-name",
                                          field.Name);
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-fill-pseudo-columns-field-type",
                                          field.DotnetDataType);
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-fill-pseudo-columns-field-nullable",
                                          field.Nullable);
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-fetch-cfield-table-name",
                                          jo);
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-fetch-cfield-columns",
                                          fields?.ToString());
                    ex.Data
                        .AddOrKeepUntyped(owner,
                                          executionOptions,
                                          "draritix-odata-fetch-cfield-row",
                                          newRow.ToString());

                    // throw; keeps the exception and its stack trace as they are.
                    throw;
                }
            }
        }
        catch (Exception exc)
        {
            // Adds the object name at the outer level, for failures outside a single field's try,
            // such as while evaluating the selection.
            exc.Data
                .AddOrKeepUntyped(
                                  owner,
                                  executionOptions,
                                  "draritix-odata-fill-pseudo-columns-object-name",
                                  jo);

            throw;
        }
    }

    /// <summary>
    /// Converts one JSON node to the column's value. A DataFormat selects an explicit conversion.
    /// Otherwise, arrays become joined strings for String columns, scalars are converted to the
    /// column type, and objects pass through as nodes. Every result goes through CheckFieldValue,
    /// and any failure is rethrown as a DraritixSqlException naming the field and type, with the
    /// original as the inner exception.
    /// </summary>
    public static Object? ExtractAndConvertField(
        GlobalState              owner,
        ExecutionOptions?        executionOptions,
        SqlExecutionStep         sqlExecutionStep,
        IJsonConsumingProvider   self,
        ObjectDefinition?        objectDefinition,
        QueryObject?             queryObject,
        ParameterList?           parameters,
        JsonWalkInfo             fieldType,
        JsonNode                 token,
        String?                  partitionCode,
        Boolean                  providerCanCleanSpecific,
        String?                  callSafeNameOverrule)
    {
        // Cents per unit for CentsToDecimal: 1234 cents becomes 12.34.
        var multiplier =
            100;

        // A missing field description throws. A null node only means there is no value.
        if (fieldType is null)
        {
            throw new
                DraritixSystemException(owner,
                                         executionOptions,
                                         "itgenjuy013",
                                         "JSON field info is missing.");
        }

        // Checked before the try, so a null node never reaches the wrapping catch.
        if (token is null)
        {
            return null;
        }

        Object? result;

        try
        {
            // With a DataFormat, the conversion in this switch is the whole pipeline. The
            // Converter, CleanFieldValue, provider-specific cleaning and the DateTime kind
            // adjustment are skipped, and only CheckFieldValue runs afterwards.
            if (fieldType.DataFormat != null)
            {
                switch (fieldType.DataFormat.Value)
                {
                    case DataFormat.DateTimeAsUnixEpoch:
                    {
                        // A value that is an empty string counts as no date. Anything else is read
                        // as a nullable Int64 and passed to the provider's
                        // ConvertUnixEpochToDateTime.
                        var value =
                            token is JsonValue jv &&
                            jv.RawValue() is String s
                            &&
                            s.Length == 0
                                ? (Int64?)null
                                : token.ValueOrDefault<Int64?>(
                                                               owner,
                                                               executionOptions);

                        result =
                            self.ConvertUnixEpochToDateTime(
                                                            owner,
                                                            executionOptions,
                                                            value
                                                           );

                        break;
                    }

                    case DataFormat.DateTimeAsUnixMilliEpoch:
                    {
                        // Same empty-string rule. The number goes to the millisecond conversion of
                        // the provider.
                        var value =
                            token is JsonValue jv &&
                            jv.RawValue() is String s
                            &&
                            s.Length == 0
                                ? (Int64?)null
                                : token.ValueOrDefault<Int64?>(
                                                               owner,
                                                               executionOptions);

                        result =
                            self.ConvertUnixEpochMilliToDateTime(
                                                                 owner,
                                                                 executionOptions,
                                                                 value
                                                                );

                        break;
                    }

                    case DataFormat.DateTimeAsDDMMYYYY:
                    {
                        // An empty string gives null without a parse attempt. Any other text is
                        // parsed with the exact day-first format below.
                        var str =
                            token is JsonValue jv &&
                            jv.RawValue() is String s
                            &&
                            s.Length == 0
                                ? null
                                : token.ValueOrDefault<String>(owner, executionOptions);

                        // DATE as dd/MM/yyyy, not ISO 8601 / RFC3339.

                        result =
                            String.IsNullOrEmpty(str)
                                ? null
                                : DataUtility.ConvertToDateTime(
                                                                owner,
                                                                executionOptions,
                                                                str,
                                                                "dd/MM/yyyy"
                                                               );

                        break;
                    }

                    case DataFormat.DateTimeAsMMDDYYYY:
                    {
                        // Month-first counterpart of the case above. The same text gives a
                        // different date here than there whenever both day and month are 12 or
                        // below.
                        var str =
                            token is JsonValue jv &&
                            jv.RawValue() is String s
                            &&
                            s.Length == 0
                                ? null
                                : token.ValueOrDefault<String>(owner, executionOptions);

                        // DATE as MM/dd/yyyy, not ISO 8601 / RFC3339.

                        result =
                            String.IsNullOrEmpty(str)
                                ? null
                                : DataUtility.ConvertToDateTime(
                                                                owner,
                                                                executionOptions,
                                                                str,
                                                                "MM/dd/yyyy"
                                                               );

                        break;
                    }

                    case DataFormat.DateTimeAsYYYYMMDD:
                    {
                        var str =
                            token is JsonValue jv &&
                            jv.RawValue() is String s
                            &&
                            s.Length == 0
                                ? null
                                : token.ValueOrDefault<String>(owner, executionOptions);

                        // The format is chosen by length. Exactly 14 characters, the length of
                        // "yyyyMMddHHmmss", includes a time of day. Any other length is parsed as
                        // date only, so an 8-character value fits and other lengths are left to
                        // ConvertToDateTime.
                        if (String.IsNullOrEmpty(str))
                        {
                            result =
                                null;
                        }
                        else if (str.Length == "yyyyMMddHHmmss".Length)
                        {
                            // Date and time from a 14-character value.
                            result =
                                DataUtility.ConvertToDateTime(
                                                              owner,
                                                              executionOptions,
                                                              str,
                                                              "yyyyMMddHHmmss"
                                                             );
                        }
                        else
                        {
                            // Date-only parse for every other length.
                            result =
                                DataUtility.ConvertToDateTime(
                                                              owner,
                                                              executionOptions,
                                                              str,
                                                              "yyyyMMdd"
                                                             );
                        }

                        break;
                    }

                    case DataFormat.DateTimeAsRfc3339:
                    {
                        var str =
                            token is JsonValue jv &&
                            jv.RawValue() is String s
                            &&
                            s.Length == 0
                                ? null
                                : token.ValueOrDefault<String>(owner, executionOptions);

                        // DATE[TIME] in OData RFC 3339.

                        if (String.IsNullOrEmpty(str))
                        {
                            result =
                                null;
                        }
                        else
                        {
                            // The declared .NET type picks the parser. A "datetimeoffset" column,
                            // compared without regard to case, keeps the offset through
                            // DateTimeOffset.TryParse; other columns go through
                            // TryParseRfc3339Date.
                            var isDateTimeOffset =
                                String.Equals(
                                              fieldType.DotnetDataType,
                                              "datetimeoffset",
                                              StringComparison.OrdinalIgnoreCase
                                             );

                            if (isDateTimeOffset)
                            {
                                // Parsed with DataBasicUtility.DefaultCulture. Text that doesn't
                                // parse becomes null rather than an error.
                                if (DateTimeOffset.TryParse(
                                                            str,
                                                            DataBasicUtility.DefaultCulture,
                                                            DateTimeStyles.None,
                                                            out var dateTimeOffsetResult
                                                           ))
                                {
                                    result =
                                        dateTimeOffsetResult;
                                }
                                else
                                {
                                    result =
                                        null;
                                }
                            }
                            else
                            {
                                // Same rule: a failed parse gives null, so a malformed date
                                // silently leaves the column out.
                                if (DataUtility.TryParseRfc3339Date(owner, executionOptions, str, out var dateResult))
                                {
                                    result =
                                        dateResult;
                                }
                                else
                                {
                                    result =
                                        null;
                                }
                            }
                        }

                        break;
                    }

                    case DataFormat.DecimalCommaAsSeparator:
                    {
                        // ConvertToDecimal is passed the nl-NL culture, where the comma is the
                        // decimal separator and the period groups thousands, so "1.234,56" is
                        // meant to read as 1234.56.
                        var str =
                            token.ValueOrDefault<String>(owner, executionOptions);

                        result =
                            String.IsNullOrEmpty(str)
                                ? null
                                : DataUtility.ConvertToDecimal(
                                                               owner,
                                                               executionOptions,
                                                               str,
                                                               CultureInfo.GetCultureInfo("nl-nl")
                                                              );

                        break;
                    }

                    case DataFormat.HtmlDecode:
                    {
                        var str =
                            token.ValueOrDefault<String>(owner, executionOptions);

                        // Decoding comes before Trim, so an encoded space such as &nbsp; at either
                        // end is removed as well.
                        result =
                            String.IsNullOrEmpty(str)
                                ? null
                                : WebUtility.HtmlDecode(str)?.Trim();

                        break;
                    }

                    case DataFormat.Base64Decode:
                    {
                        // Text that isn't valid Base64 makes FromBase64String throw
                        // FormatException, which the catch at the end wraps as a field error. The
                        // result is a byte array, not a string.
                        var str =
                            token.ValueOrDefault<String>(owner, executionOptions);

                        result =
                            String.IsNullOrEmpty(str)
                                ? null
                                : Convert.FromBase64String(str);

                        break;
                    }

                    case DataFormat.ArrayAsSortedCommaSeparatedString:
                    case DataFormat.ArrayAsCommaSeparatedString:
                    {
                        // Each element becomes text through ToString: strings without quotes,
                        // nested objects as JSON text, and JSON nulls as null entries. A node that
                        // isn't an array gives null. The parts are joined with a plain comma.
                        if (token is JsonArray dataFormatArray)
                        {
                            var resultingList =
                                dataFormatArray
                                .Select(aa => aa is null ? null : aa.ToString())
                                .ToList();

                            // Sorting uses the default string comparer, which is
                            // culture-sensitive, before the join.
                            if (fieldType.DataFormat == DataFormat.ArrayAsSortedCommaSeparatedString)
                            {
                                resultingList.Sort();
                            }

                            result =
                                StringifyFormat.JoinNull(",", resultingList);
                        }
                        else
                        {
                            result =
                                null;
                        }

                        break;
                    }

                    case DataFormat.ArrayAsSortedCommaSeparatedInt64:
                    case DataFormat.ArrayAsCommaSeparatedInt64:
                    {
                        if (token is JsonArray)
                        {
                            // EnumDataElements skips JSON-null elements here, unlike the string
                            // case above, which keeps them as null entries. Each element is read
                            // as a nullable Int64.
                            var resultingList =
                                EnumDataElements(token)
                                    .Select(
                                            aa =>
                                                aa
                                                    .ValueOrDefault<Int64?>(owner, executionOptions)
                                           )
                                    .ToList();

                            // Sorting a list of nullable Int64 puts null values first.
                            if (fieldType.DataFormat == DataFormat.ArrayAsSortedCommaSeparatedInt64)
                            {
                                resultingList.Sort();
                            }

                            result =
                                StringifyFormat.JoinNull(",", resultingList);
                        }
                        else
                        {
                            result =
                                null;
                        }

                        break;
                    }

                    case DataFormat.BooleanAs01String:
                    {
                        // Only "0" and "1" are accepted. Any other non-empty text throws and is
                        // reported as a conversion error for the field.
                        var str =
                            token.ValueOrDefault<String>(owner, executionOptions);

                        if (String.IsNullOrEmpty(str))
                        {
                            result =
                                null;
                        }
                        else
                        {
                            if (str == "0")
                            {
                                result =
                                    false;
                            }
                            else if (str == "1")
                            {
                                result =
                                    true;
                            }
                            else
                            {
                                throw
                                    new DraritixSystemException(owner,
                                                                 executionOptions,
                                                                 "itgenjuy015",
                                                                 $"Unexpected value for data format '{fieldType.DataFormat}': '{str}'.");
                            }
                        }

                        break;
                    }

                    case DataFormat.CentsToDecimal:
                    {
                        decimal? decimalResult;
                        // The JSON kind picks how the value is read. Strings are parsed as
                        // decimal; numbers are read as integers when the raw value is an Int64 and
                        // through Single otherwise. Other kinds, such as a boolean, throw.
                        switch (token.Kind())
                        {
                            case JsonValueKind.String:
                                var str =
                                    token.ValueOrDefault<String>(owner, executionOptions);

                                decimalResult =
                                    String.IsNullOrEmpty(str)
                                        ? null
                                        : DataUtility.ConvertToDecimal(owner, executionOptions, str);

                                break;

                            case JsonValueKind.Number:
                                // An integral raw value is read through Int32?.
                                if (token.RawValue() is Int64)
                                {
                                    decimalResult =
                                        token.ValueOrDefault<Int32?>(owner, executionOptions);
                                }
                                else
                                {
                                    // Non-integral numbers go through Single, which carries about
                                    // seven significant digits, before becoming a decimal.
                                    var floatValue =
                                        token.ValueOrDefault<Single?>(owner, executionOptions);

                                    decimalResult =
                                        floatValue.HasValue
                                            ? (Decimal)floatValue.Value
                                            : null;
                                }

                                break;

                            default:
                                throw
                                    new DraritixSystemException(owner,
                                                                 executionOptions,
                                                                 "itgenjuy016",
                                                                 $"Unexpected value for data format '{fieldType.DataFormat}': '{token}'.");
                        }

                        // The division is done in decimal, so cents come out exactly: 1234 becomes
                        // 12.34, and 5 becomes 0.05.
                        result =
                            decimalResult == null
                                ?
                                null
                                :
                                decimalResult.Value / multiplier;

                        break;
                    }

                    case DataFormat.DurationToSeconds:
                    {
                        // TimeSpan.TryParse uses the current culture and accepts forms such as
                        // "01:30:00", which gives 5400 seconds; ISO 8601 durations such as
                        // "PT1H30M" are accepted too, and anything else gives null. The cast
                        // drops fractions of a second.
                        if (token is not null &&
                            token.Kind() == JsonValueKind.String &&
                            TryParseDuration(
                                              token.ValueOrDefault<String>(owner, executionOptions),
                                              out var odataDuration
                                             ))
                        {
                            result =
                                (Int64)odataDuration.TotalSeconds;
                        }
                        else
                        {
                            result =
                                null;
                        }

                        break;
                    }

                    default:
                    {
                        // A DataFormat not handled above is an error when reading. This includes
                        // formats supported only when writing, such as DateTimeAsYYYYMMDDDashed.
                        throw
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy017",
                                                         $"Unspecified conversion for data format '{fieldType.DataFormat}'.");
                    }
                }
            }
            else if (token is JsonArray jsonArray &&
                     fieldType.Type == typeof(String)
                    )
            {
                // An array mapped to a String column without a DataFormat becomes its elements'
                // raw values joined with a comma and a space. JSON-null elements are skipped by
                // EnumDataElements. Like the DataFormat cases, this branch skips the converter and
                // cleaning.
                result =
                    StringifyFormat.JoinNull(
                                             ", ",
                                             EnumDataElements(jsonArray)
                                                 .Select(aa => (Object?)aa.RawValue())
                                            );
            }
            else
            {
                // The node was checked for null on entry, so this mainly catches values whose kind
                // is Null.
                if (
                    token == null ||
                    token.Kind() == JsonValueKind.Null)
                {
                    result =
                        null;
                }
                else if (token is JsonValue jsonValue)
                {
                    if (jsonValue.Kind() == JsonValueKind.String)
                    {
                        // A value parsed from a payload is backed by a JsonElement, which can
                        // compare its text in place. A value built from a .NET object has no
                        // element and is read as a string instead. Either way, an empty string
                        // becomes null.
                        var gotElement =
                            jsonValue.TryGetValue<JsonElement>(out var nodeAsJsonElement);

                        // Read as a string only when there is no JsonElement.
                        var nodeString =
                            gotElement ? null : jsonValue.ValueOrDefault<String>(owner, executionOptions);

                        // Empty text gives null for every column type, before any type conversion
                        // is tried.
                        if (gotElement ?
                                nodeAsJsonElement.ValueEquals(ReadOnlySpan<Char>.Empty) :
                                String.IsNullOrEmpty(nodeString))
                        {
                            result =
                                null;
                        }
                        else
                        {
                            // Special case.
                            if (fieldType.Type == typeof(Boolean) ||
                                fieldType.Type == typeof(Boolean?))
                            {
                                // Boolean as string: "0" is false and "1" is true.

                                var isBooleanFalse =
                                    gotElement ? nodeAsJsonElement.ValueEquals("0") : nodeString == "0";

                                var isBooleanTrue =
                                    gotElement ? nodeAsJsonElement.ValueEquals("1") : nodeString == "1";

                                // "0" and "1" map directly to false and true. Any other text, such
                                // as "true", is left to ValueAs for the Boolean type.
                                if (isBooleanFalse)
                                {
                                    result =
                                        false;
                                }
                                else if (isBooleanTrue)
                                {
                                    result =
                                        true;
                                }
                                else
                                {
                                    // ValueAs decides whether the other text is a valid Boolean.
                                    result =
                                        jsonValue.ValueAs(owner, executionOptions, fieldType.Type);
                                }
                            }
                            else
                            {
                                result =
                                    jsonValue.ValueAs(owner, executionOptions, fieldType.Type);
                            }
                        }
                    }
                    else if (jsonValue.Kind() == JsonValueKind.Number &&
                             jsonValue.RawValue() is not Int64)
                    {
                        // Non-integral numbers can not be stored in an integral type without loss.

                        if (fieldType.Type == typeof(Int16) ||
                            fieldType.Type == typeof(Int16?) ||
                            fieldType.Type == typeof(Int32) ||
                            fieldType.Type == typeof(Int32?) ||
                            fieldType.Type == typeof(Int64) ||
                            fieldType.Type == typeof(Int64?))
                        {
                            // A number whose raw value isn't an Int64 is refused for an Int16,
                            // Int32 or Int64 column, rather than truncated by the conversion. The
                            // exception carries field, path, type, object and partition in its
                            // Data.
                            var exc =
                                new DraritixSystemException(owner,
                                                             executionOptions,
                                                             "itgenjuy018",
                                                             $"The data type of '{fieldType.Name}' ({fieldType.Type.GetReadableName()}) is missing precision, which results in the value being truncated. Value '{jsonValue.RawValue()}'.");

                            exc.Data
                                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-name", fieldType.Name);
                            exc.Data
                                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-path", fieldType.Path);
                            exc.Data
                                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-type-name", fieldType.Type.FullName);
                            exc.Data
                                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-table-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                            exc.Data
                                .AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);

                            throw exc;
                        }

                        // Non-integral numbers pass on to columns of other types, such as Decimal
                        // or Double.
                        result =
                            jsonValue.ValueAs(owner, executionOptions, fieldType.Type);
                    }
                    else
                    {
                        result =
                            jsonValue.ValueAs(owner, executionOptions, fieldType.Type);
                    }
                }
                else if (token is JsonObject)
                {
                    // Nested objects are returned as is.
                    result =
                        token;
                }
                else
                {
                    // JsonNode's subclasses are JsonValue, JsonObject and JsonArray. So this is
                    // reached by an array mapped to a non-String column without a DataFormat.
                    throw
                        new DraritixSystemException(owner,
                                                     executionOptions,
                                                     "itgenjuy019",
                                                     "Unsupported JsonNode type " + token.GetType().Name + ".");
                }

                // Applies only to a GenericProvider, only to an Unspecified value, and only when
                // the provider's configured kind differs. Other values are left untouched.
                if (result is DateTime dt)
                {
                    // Apply the date time kind of the provider to a value that states none.

                    if (self is GenericProvider gp &&
                        dt.Kind == DateTimeKind.Unspecified &&
                        gp.DateTimeKindWhenPlatformStatesNone != dt.Kind)
                    {
                        // SpecifyKind changes only the kind label, not the clock time.
                        result =
                            DateTime.SpecifyKind(dt,
                                                 gp.DateTimeKindWhenPlatformStatesNone);
                    }
                }

                // The field's converter runs after the DateTime adjustment and before cleaning, so
                // it sees the adjusted value.
                if (fieldType.Converter != null)
                {
                    result =
                        fieldType.Converter(result);
                }

                // General cleaning runs first on every non-DataFormat value.
                result =
                    self.CleanFieldValue(owner,
                                         executionOptions,
                                         fieldType,
                                         result);

                // Provider-specific cleaning runs only when the provider reported support for this
                // object at the start of the row extraction.
                if (providerCanCleanSpecific)
                {
                    result =
                        self.CleanFieldValueProviderSpecific(owner,
                                                             executionOptions,
                                                             sqlExecutionStep,
                                                             fieldType,
                                                             result,
                                                             objectDefinition,
                                                             callSafeNameOverrule);
                }
            }

            // Every branch, with or without a DataFormat, ends in this check. A value rejected
            // here is reported through the catch below like a conversion failure.
            self
                .CheckFieldValue(owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 fieldType,
                                 result,
                                 objectDefinition);
        }
        catch (Exception exc)
        {
            // Any failure, including a rejection by CheckFieldValue, is wrapped. The translated
            // message names the field and the simplified type, and the node's text cut to 128
            // characters becomes the parameter.
            var typeName =
                DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, fieldType.Type);

            String? value;
            String? valueConvertFailureException;

            Exception throwable;

            // Building the wrapper calls ToString on the node again. If that itself throws, a
            // system exception is built instead, with the secondary error's message in Data and a
            // Debug trace line.
            try
            {
                value = token?.ToString();

                throwable =
                    new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenjuy020",
                        ((ITranslator)Helpers.Translations)
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_juy020_msg_par2")
                            .FormatSafe(fieldType.Name, typeName),
                        innerException:
                        exc,
                        parameter1:
                        value
                            ?.CutOutWithEllipsis(128)
                    );
            }
            catch (Exception newError)
            {
                // No text is available for the value in this case.
                value = null;
                valueConvertFailureException = newError.Message;

                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         "Parse exception when converting to string: " + valueConvertFailureException,
                                         "itgenjuy021",
                                         LoggingLevel.Debug);

                // The original failure stays the inner exception even in this fallback.
                throwable =
                    new DraritixSystemException(owner,
                                                 executionOptions,
                                                 "itgenjuy022",
                                                 $"Can't convert field '{fieldType.Name}' with non-parseable value to type '{typeName}'.",
                                                 innerException:
                                                 exc);

                throwable.Data
                    .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-exception", valueConvertFailureException);
            }

            // Context is added for both outcomes. The value is null when the node could not be
            // turned into text.
            throwable.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-value", value);
            throwable.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-name", fieldType.Name);
            throwable.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-path", fieldType.Path);
            throwable.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-type-name", typeName);
            throwable.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-table-overrule", callSafeNameOverrule);
            throwable.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-table-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            throwable.Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);

            // The wrapper replaces the original, which stays reachable as the inner exception.
            throw throwable;
        }

        return result;
    }

    /// <summary>
    /// Builds the nested request body for a write from a parameter list. Each parameter lands at a
    /// dotted path, and a part such as "lines[2]" addresses a list position. Values are converted
    /// by the column's DataFormat or, failing that, to the type listed in allFieldTypes. List
    /// parameters become sequences of nested trees built by recursion.
    /// </summary>
    public static Tree<String, Object> ParametersToTree(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep, IJsonConsumingProvider self, String fullQualifiedName,
                                                        ParameterList               parameterList,
                                                        JsonDatabaseColumnDefinitionCollection allFields,
                                                        Dictionary<String, (Type? Type, String? Name)> allFieldTypes)
    {
        var resultTree =
            new Tree<String, Object>();

        foreach (var parameter in parameterList)
        {
            var originalFieldName = parameter.Name;

            try
            {
                // Finds the column matching the parameter name using
                // SqlUtility.ColumnNameComparer. SingleOrDefault throws InvalidOperationException
                // when two columns match. No match gives null, which is fatal below except for
                // list parameters.
                var field = allFields.Fields.Where(aa => SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName))
                                     .SingleOrDefault();

                String  resultName;
                Object? value;

                if (parameter is ListParameter listParameter)
                {
                    var listType =
                        listParameter.ListType;

                    // A list parameter describes rows of another object, so that object's metadata
                    // is fetched to learn the nested fields.
                    var (listResultStatus, listObjectDefinitions, _, _, _) =
                        self.GetObjectMetadata(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            listType,
                            true
                        );

                    // A failing status or missing definitions stop the conversion.
                    if (listObjectDefinitions == null ||
                        !listResultStatus.IsSuccessState())
                    {
                        throw
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy023",
                                                         "Requesting the metadata for object '" +
                                                         listType +
                                                         "' resulted in an invalid status.");
                    }

                    // Takes the first definition returned. On an empty set, FirstOrDefault gives a
                    // default pair whose Value is null, which the check below catches.
                    var listObjectDefinition =
                        listObjectDefinitions.FirstOrDefault().Value;

                    if (listObjectDefinition == null)
                    {
                        throw
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy024",
                                                         "Can't find object '" +
                                                         listType +
                                                         "'.");
                    }

                    // List parameters are placed under the parameter's own name, not under a
                    // column path.
                    resultName =
                        parameter.Name;

                    if (parameter.Value is ParameterList[] compositeNested)
                    {
                        // Each nested parameter list becomes its own tree against the list
                        // object's fields. The type dictionary is empty, so nested values without
                        // a DataFormat are passed unconverted. The Select is not materialised, so
                        // these trees are built when the value is enumerated.
                        value =
                            compositeNested.Select(aa => ParametersToTree(owner,
                                                                          executionOptions,
                                                                          sqlExecutionStep,
                                                                          self,
                                                                          listObjectDefinition
                                                                              .GetFullQualifiedName(owner,
                                                                                                    executionOptions,
                                                                                                    sqlExecutionStep),
                                                                          aa,
                                                                          new JsonDatabaseColumnDefinitionCollection(
                                                                              owner,
                                                                              executionOptions,
                                                                              listObjectDefinition
                                                                                  .GetFields(owner,
                                                                                             executionOptions,
                                                                                             sqlExecutionStep)
                                                                          ),
                                                                          new Dictionary<String, (Type? Type, String? Name)>()
                                                                         )
                                                  );
                    }
                    else
                    {
                        // A list parameter whose value isn't an array of parameter lists is
                        // written as null.
                        value = null;
                    }
                }
                else
                {
                    // An unknown column is a user error. The ValidationException names the
                    // parameter and the object, and adds similar column names from
                    // GetHintsForColumn when there are any.
                    if (field is null)
                    {
                        var hintsForColumn =
                            GetHintsForColumn(owner, executionOptions, allFields, originalFieldName);

                        throw new
                            ValidationException(owner,
                                                executionOptions,
                                                "itgenjuy025",
                                                ((ITranslator)Helpers.Translations)
                                                    .GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3")
                                                    .FormatSafe(
                                                                originalFieldName,
                                                                fullQualifiedName,
                                                                String.IsNullOrEmpty(hintsForColumn)
                                                                    ? String.Empty
                                                                    : " " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(hintsForColumn)
                                                               )
                                               );
                    }

                    Object? result2;

                    var fieldName =
                        field.Name;

                    // The column's DataFormat drives the conversion from a .NET value to a
                    // JSON-ready value.
                    var dataFormat =
                        field.DataFormat;

                    if (dataFormat != null)
                    {
                        switch (dataFormat.Value)
                        {
                            // A comma-separated string is written as an array of strings: "a,b"
                            // becomes ["a", "b"], and empty text becomes null. The sorted string
                            // variant has no case in this switch and falls into the default error.
                            case DataFormat.ArrayAsCommaSeparatedString:
                            {
                                if (parameter.Value != null)
                                {
                                    var stringValue =
                                        DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                    result2 =
                                        String.IsNullOrEmpty(stringValue)
                                            ? null
                                            : stringValue.Split(',');
                                }
                                else
                                {
                                    result2 =
                                        null;
                                }

                                break;
                            }

                            case DataFormat.ArrayAsSortedCommaSeparatedInt64:
                            case DataFormat.ArrayAsCommaSeparatedInt64:
                            {
                                // Empty text gives null. Otherwise each part goes through
                                // ConvertToLong.
                                if (parameter.Value != null)
                                {
                                    var stringValue =
                                        DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                    var gotValue =
                                        !String.IsNullOrEmpty(stringValue);

                                    if (gotValue)
                                    {
                                        // "3,1,2" becomes [3, 1, 2], or [1, 2, 3] for the sorted
                                        // variant.
                                        var lst =
                                            stringValue!
                                                .Split(',')
                                                .Select(aa => DataUtility.ConvertToLong(owner, executionOptions, aa))
                                                .ToList();

                                        if (field.DataFormat == DataFormat.ArrayAsSortedCommaSeparatedInt64)
                                        {
                                            lst.Sort();
                                        }

                                        result2 =
                                            lst.ToArray();
                                    }
                                    else
                                    {
                                        result2 =
                                            null;
                                    }
                                }
                                else
                                {
                                    result2 =
                                        null;
                                }

                                break;
                            }

                            case DataFormat.CentsToDecimal:
                            {
                                // Reverse of reading: the amount is multiplied by 100 to give
                                // cents. Only Decimal and Int32 values are accepted; any other
                                // type throws.
                                if (parameter.Value != null)
                                {
                                    switch (parameter.Value)
                                    {
                                        case Decimal pdValue3:
                                        {
                                            const Int32 multiplier = 100;

                                            // The cast to Int32 drops fractions of a cent, so
                                            // 12.345 becomes 1234. An amount beyond the Int32
                                            // range makes the cast throw OverflowException.
                                            var result3 = (Int32)(pdValue3 * multiplier);

                                            result2 =
                                                result3;
                                            break;
                                        }

                                        case Int32 pdValue4:
                                        {
                                            const Int32 multiplier = 100;

                                            // checked makes an overflow throw OverflowException.
                                            // For example, 30000000 times 100 is beyond Int32.
                                            var result4 = checked(pdValue4 * multiplier);

                                            result2 =
                                                result4;
                                            break;
                                        }

                                        default:
                                            throw new
                                                DraritixSystemException(owner,
                                                                         executionOptions,
                                                                         "itgenjuy026",
                                                                         $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                                    }
                                }
                                else
                                {
                                    result2 =
                                        null;
                                }

                                break;
                            }

                            // DataFormats without a write rule in this overload are refused,
                            // including every date format.
                            default:
                                throw new
                                    DraritixSystemException(
                                                             owner,
                                                             executionOptions,
                                                             "itgenjuy027",
                                                             $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                        }
                    }
                    else if (allFieldTypes.TryGetValue(fieldName, out var fieldTypeInfo) &&
                             fieldTypeInfo.Type != null)
                    {
                        // Without a DataFormat, a type listed in allFieldTypes drives
                        // DataUtility.ConvertTo. The column name is passed for its messages.
                        result2 =
                            DataUtility.ConvertTo(
                                                  owner,
                                                  executionOptions,
                                                  fieldTypeInfo.Type,
                                                  parameter.Value,
                                                  fieldTypeInfo.Name,
                                                  false
                                                 );
                    }
                    else
                    {
                        // Otherwise the value is written as given.
                        result2 =
                            parameter.Value;
                    }

                    value =
                        result2;

                    // Target path preference: UpdatePath, then SourcePath, then the column name.
                    // Empty strings count as absent.
                    resultName =
                        field.UpdatePath;

                    if (String.IsNullOrEmpty(resultName))
                    {
                        resultName =
                            field.SourcePath;
                    }

                    if (String.IsNullOrEmpty(resultName))
                    {
                        resultName =
                            field.Name;
                    }
                }

                // Every part but the last names a nested tree, and the last part receives the
                // value. For "lines[1].amount", "lines" gets a list whose position 0 is null and
                // whose position 1 holds a tree with "amount" set to the value.
                var fieldPathParts =
                    resultName
                        .Split('.');

                // The walk starts at the root of the result, which all parameters share.
                var tree =
                    resultTree;

                // Handles all parts except the last one.
                foreach (var fieldPathPart in fieldPathParts.Take(fieldPathParts.Length - 1))
                {
                    // A part with '[' addresses a list position under a property.
                    var openBracket =
                        fieldPathPart.IndexOf('[');

                    if (openBracket >= 0)
                    {
                        var closeBracket =
                            fieldPathPart.IndexOf(']');

                        // A '[' needs a ']' after it, so "a[1" or "a]1[" is rejected.
                        if (closeBracket < 0 ||
                            closeBracket < openBracket)
                        {
                            throw
                                new
                                    DraritixSystemException(
                                                             owner,
                                                             executionOptions,
                                                             "itgenjuy028",
                                                             "Invalid property array format '" + fieldPathPart + "'.");
                        }

                        var property =
                            fieldPathPart.Substring(0, openBracket);

                        // Text between the brackets: "lines[12]" gives "12".
                        var arrayPart =
                            fieldPathPart
                                .Substring(openBracket + 1,
                                           closeBracket - openBracket - 1);

                        // The position must convert to Int32. A null result from ConvertToInt32
                        // throws below.
                        var position =
                            DataUtility.ConvertToInt32(owner, executionOptions, arrayPart);

                        if (position == null)
                        {
                            throw
                                new DraritixSystemException(owner,
                                                             executionOptions,
                                                             "itgenjuy029",
                                                             "Invalid array position '" + arrayPart + "'.");
                        }

                        List<Tree<String, Object>?> lowerTreeList;

                        // A property's subtrees are kept as a list in the node's Value. A property
                        // already holding a plain subtree, or a list of final values, can't be
                        // reused this way and throws.
                        if (!tree.TryGetValue(property, out var lowerTree))
                        {
                            lowerTree =
                                new Tree<String, Object>();

                            tree
                                .Add(property,
                                     lowerTree);

                            lowerTreeList =
                                new List<Tree<String, Object>?>();

                            lowerTree.Value =
                                lowerTreeList;
                        }
                        else if (lowerTree.Value is List<Tree<String, Object>?> existingTreeList)
                        {
                            // Reuses the list created by an earlier parameter with the same
                            // property.
                            lowerTreeList =
                                existingTreeList;
                        }
                        else
                        {
                            throw new
                                DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy030",
                                                         $"Invalid array position '{arrayPart}' on property '{property}'.");
                        }

                        var k =
                            lowerTreeList.Count;

                        // Pads with nulls up to the index, then reuses the subtree at the index or
                        // places a fresh one there. For example, on an empty list, index 2 gives
                        // [null, null, subtree].
                        while (k < position)
                        {
                            lowerTreeList
                                .Add(null);
                            k++;
                        }

                        // A negative position skips the padding and fails this test, so a new
                        // subtree is appended at the end instead.
                        if (position >= 0 && position < lowerTreeList.Count)
                        {
                            // ??= fills a null padding slot with a fresh subtree. Paths with the
                            // same index therefore share one subtree: "lines[0].a" and
                            // "lines[0].b" end up in one object.
                            tree =
                                lowerTreeList[position.Value] ??= new Tree<String, Object>();
                        }
                        else
                        {
                            // Reached only for a negative position.
                            var newTree =
                                new Tree<String, Object>();

                            lowerTreeList
                                .Add(newTree);

                            tree =
                                newTree;
                        }
                    }
                    else
                    {
                        // A plain part reuses an existing child of that name, so paths with a
                        // common prefix, such as "a.b" and "a.c", share the "a" subtree.
                        if (!tree.TryGetValue(fieldPathPart, out var lowerTree))
                        {
                            lowerTree = new Tree<String, Object>();

                            tree
                                .Add(fieldPathPart,
                                     lowerTree);
                        }

                        tree =
                            lowerTree;
                    }
                }

                // The last part holds the value itself, either in a list at a position or directly
                // under its name.
                var fieldPathPart2 = fieldPathParts.Last();
                var openBracket2   = fieldPathPart2.IndexOf('[');

                // Same bracket checks as for the inner parts, with their own message codes.
                if (openBracket2 >= 0)
                {
                    var closeBracket =
                        fieldPathPart2.IndexOf(']');

                    if (closeBracket < 0 ||
                        closeBracket < openBracket2)
                    {
                        throw
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy031",
                                                         "Invalid property array format '" + fieldPathPart2 + "'.");
                    }

                    var property =
                        fieldPathPart2.Substring(0, openBracket2);

                    var arrayPart =
                        fieldPathPart2.Substring(openBracket2 + 1, closeBracket - openBracket2 - 1);

                    var position =
                        DataUtility.ConvertToInt32(owner, executionOptions, arrayPart);

                    if (position == null)
                    {
                        throw new
                            DraritixSystemException(
                                                     owner,
                                                     executionOptions,
                                                     "itgenjuy032",
                                                     "Invalid array position '" + arrayPart + "'.");
                    }

                    // Lists of final values are List<Object?>, separate from the subtree lists
                    // above. One property can't be both a final array and an intermediate one.
                    List<Object?> lowerTreeList;

                    // The first parameter for this property creates the node and its value list.
                    if (!tree.TryGetValue(property, out var lowerTree))
                    {
                        lowerTree =
                            new Tree<String, Object>();

                        tree
                            .Add(property, lowerTree);

                        lowerTreeList =
                            new List<Object?>();

                        lowerTree.Value =
                            lowerTreeList;
                    }
                    else if (lowerTree.Value is List<Object?> existingList)
                    {
                        lowerTreeList =
                            existingList;
                    }
                    else
                    {
                        throw new
                            DraritixSystemException(owner,
                                                     executionOptions,
                                                     "itgenjuy033",
                                                     $"Invalid array position '{arrayPart}' on property '{property}'.");
                    }

                    // An existing position is overwritten. Beyond the end, the list is first
                    // padded with nulls.
                    if (position < lowerTreeList.Count)
                    {
                        lowerTreeList[position.Value] =
                            value;
                    }
                    else
                    {
                        // For an empty list and "codes[2]", the padding and the Add give [null,
                        // null, value].
                        var j =
                            lowerTreeList.Count;

                        while (j < position)
                        {
                            lowerTreeList
                                .Add(null);
                            j++;
                        }

                        lowerTreeList
                            .Add(value);
                    }
                }
                else
                {
                    // A plain last part puts the value directly under the part's name in the
                    // current subtree.
                    tree
                        .Add(fieldPathPart2,
                             value);
                }
            }
            catch (Exception exc)
            {
                // Tags the failure with the parameter name. The partial tree is local, so it is
                // dropped as the exception leaves the method.
                exc.Data
                    .AddOrKeepUntyped(owner,
                                      executionOptions,
                                      "draritix-odata-parameters-to-tree-field-name",
                                      originalFieldName);

                throw;
            }
        }

        return
            resultTree;
    }

    /// <summary>
    /// Same tree building for table-function parameters. Definitions come from
    /// tableFunctionParameters, and each target path is the parameter's SourceDefaulted.
    /// DataFormats additionally cover writing dates as yyyyMMdd, yyyy-MM-dd or RFC 3339 text. List
    /// parameters recurse into the column-based overload above.
    /// </summary>
    public static Tree<String, Object> ParametersToTree(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep, IJsonConsumingProvider self, String fullQualifiedName,
                                                        ParameterList              parameterList,
                                                        TableFunctionParameterList tableFunctionParameters)
    {
        var resultTree =
            new Tree<String, Object>();

        foreach (var parameter in parameterList)
        {
            var originalFieldName = parameter.Name;
            try
            {
                // Matched with SqlUtility.ColumnNameComparer as in the other overload. Two matches
                // make SingleOrDefault throw.
                var field = tableFunctionParameters.Where(aa => SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName))
                                                   .SingleOrDefault();
                String sourceDefaulted;
                Object? result3;

                // List parameters are handled as in the other overload, with their own message
                // codes.
                if (parameter is ListParameter listParameter)
                {
                    var listType = listParameter.ListType;

                    var (listResultStatus, listObjectDefinitions, _, _, _) =
                        self.GetObjectMetadata(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            listType,
                            true
                        );

                    if (listObjectDefinitions == null ||
                        !listResultStatus.IsSuccessState())
                    {
                        throw
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy066",
                                                         "Requesting the metadata for object '" +
                                                         listType +
                                                         "' resulted in an invalid status.");
                    }

                    var listObjectDefinition =
                        listObjectDefinitions.FirstOrDefault().Value;

                    if (listObjectDefinition == null)
                    {
                        throw
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy069",
                                                         "Can't find object '" +
                                                         listType +
                                                         "'.");
                    }

                    // List parameters go under the parameter's own name.
                    sourceDefaulted =
                        parameter.Name;

                    if (parameter.Value is ParameterList[] compositeNested)
                    {
                        // Nested rows are described by the list object's columns rather than by
                        // table-function parameters, which is why this recursion uses the column
                        // overload.
                        result3 =
                            compositeNested.Select(aa => ParametersToTree(owner,
                                                                          executionOptions,
                                                                          sqlExecutionStep,
                                                                          self,
                                                                          listObjectDefinition
                                                                              .GetFullQualifiedName(owner,
                                                                                                    executionOptions,
                                                                                                    sqlExecutionStep),
                                                                          aa,
                                                                          new JsonDatabaseColumnDefinitionCollection(
                                                                              owner,
                                                                              executionOptions,
                                                                              listObjectDefinition
                                                                                  .GetFields(owner,
                                                                                             executionOptions,
                                                                                             sqlExecutionStep)
                                                                          ),
                                                                          new Dictionary<String, (Type? Type, String? Name)>()
                                                                         )
                                                  );
                    }
                    else
                    {
                        result3 = null;
                    }
                }
                else
                {
                    // An unknown parameter is a user error, as in the other overload.
                    if (field is null)
                    {
                        // The parameter-list overload of GetHintsForColumn suggests similar
                        // parameter names.
                        var hintsForColumn =
                            GetHintsForColumn(owner, executionOptions, tableFunctionParameters, originalFieldName);

                        throw new
                            ValidationException(owner,
                                                executionOptions,
                                                "itgenjuy072",
                                                ((ITranslator)Helpers.Translations)
                                                    .GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3")
                                                    .FormatSafe(
                                                                originalFieldName,
                                                                fullQualifiedName,
                                                                String.IsNullOrEmpty(hintsForColumn)
                                                                    ? String.Empty
                                                                    : " " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(hintsForColumn)
                                                               )
                                               );
                    }

                    var dataFormat =
                        field.DataFormat;

                    if (dataFormat != null)
                    {
                        // The array and cents formats behave as in the column overload; the date
                        // formats are added here.
                        switch (dataFormat.Value)
                        {
                            // "a,b" becomes ["a", "b"], and empty text becomes null.
                            case DataFormat.ArrayAsCommaSeparatedString:
                            {
                                if (parameter.Value != null)
                                {
                                    var stringValue =
                                        DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                    result3 =
                                        String.IsNullOrEmpty(stringValue)
                                            ? null
                                            : stringValue.Split(',');
                                }
                                else
                                {
                                    result3 =
                                        null;
                                }

                                break;
                            }

                            case DataFormat.ArrayAsSortedCommaSeparatedInt64:
                            case DataFormat.ArrayAsCommaSeparatedInt64:
                            {
                                // The parts are converted with ConvertToLong and sorted for the
                                // sorted variant.
                                if (parameter.Value != null)
                                {
                                    var stringValue =
                                        DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                    var gotValue =
                                        !String.IsNullOrEmpty(stringValue);

                                    if (gotValue)
                                    {
                                        var lst =
                                            stringValue!
                                                .Split(',')
                                                .Select(aa => DataUtility.ConvertToLong(owner, executionOptions, aa))
                                                .ToList();

                                        if (field.DataFormat == DataFormat.ArrayAsSortedCommaSeparatedInt64)
                                        {
                                            lst.Sort();
                                        }

                                        result3 =
                                            lst.ToArray();
                                    }
                                    else
                                    {
                                        result3 =
                                            null;
                                    }
                                }
                                else
                                {
                                    result3 =
                                        null;
                                }

                                break;
                            }

                            // The cents conversion is the same as in the column overload: a
                            // Decimal amount times 100 with the fraction dropped, or an Int32
                            // amount times 100 in a checked context.
                            case DataFormat.CentsToDecimal:
                            {
                                if (parameter.Value != null)
                                {
                                    switch (parameter.Value)
                                    {
                                        case Decimal pdValue3:
                                        {
                                            const Int32 multiplier = 100;

                                            var result4 = (Int32)(pdValue3 * multiplier);

                                            result3 =
                                                result4;
                                            break;
                                        }

                                        case Int32 pdValue4:
                                        {
                                            const Int32 multiplier = 100;

                                            var result5 = checked(pdValue4 * multiplier);

                                            result3 =
                                                result5;
                                            break;
                                        }

                                        default:
                                            throw new
                                                DraritixSystemException(owner,
                                                                         executionOptions,
                                                                         "itgenjuy075",
                                                                         $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                                    }
                                }
                                else
                                {
                                    result3 =
                                        null;
                                }

                                break;
                            }

                            // Only DateTime and DateTimeOffset values are accepted. Other types,
                            // such as a string already in this form, are refused.
                            case DataFormat.DateTimeAsYYYYMMDD:
                            {
                                if (parameter.Value != null)
                                {
                                    switch (parameter.Value)
                                    {
                                        // Formatting with the invariant culture keeps the digits
                                        // and calendar independent of the current culture.
                                        case DateTime pdValue:
                                            result3 =
                                                pdValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                                            break;
                                        case DateTimeOffset pdValue:
                                            result3 =
                                                pdValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                                            break;
                                        default:
                                            throw new
                                                DraritixSystemException(owner,
                                                                         executionOptions,
                                                                         "itgenjuy037",
                                                                         $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                                    }
                                }
                                else
                                {
                                    result3 =
                                        null;
                                }

                                break;
                            }

                            // Same rules as above, with dashes between the parts.
                            case DataFormat.DateTimeAsYYYYMMDDDashed:
                            {
                                if (parameter.Value != null)
                                {
                                    switch (parameter.Value)
                                    {
                                        case DateTime pdValue:
                                            // Year, month and day as yyyy-MM-dd, invariant
                                            // culture.
                                            result3 =
                                                pdValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                                            break;
                                        case DateTimeOffset pdValue:
                                            result3 =
                                                pdValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                                            break;
                                        default:
                                            throw new
                                                DraritixSystemException(owner,
                                                                         executionOptions,
                                                                         "itgenjuy038",
                                                                         $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                                    }
                                }
                                else
                                {
                                    result3 =
                                        null;
                                }

                                break;
                            }

                            // Same accepted types as the other date formats.
                            case DataFormat.DateTimeAsRfc3339:
                            {
                                if (parameter.Value != null)
                                {
                                    switch (parameter.Value)
                                    {
                                        case DateTime pdValue:
                                            // Seconds precision, with the offset written as +hh:mm
                                            // by zzz. Fractions of a second are dropped, and a
                                            // DateTimeOffset is written with its own offset.
                                            result3 =
                                                pdValue.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
                                            break;
                                        case DateTimeOffset pdValue:
                                            result3 =
                                                pdValue.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
                                            break;
                                        default:
                                            throw new
                                                DraritixSystemException(owner,
                                                                         executionOptions,
                                                                         "itgenjuy039",
                                                                         $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                                    }
                                }
                                else
                                {
                                    result3 =
                                        null;
                                }

                                break;
                            }

                            default:
                                throw new
                                    DraritixSystemException(
                                                             owner,
                                                             executionOptions,
                                                             "itgenjuy036",
                                                             $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                        }

                        // The target path is SourceDefaulted in both the DataFormat and the plain
                        // case.
                        sourceDefaulted =
                            field.SourceDefaulted;
                    }
                    else
                    {
                        // Without a DataFormat, a non-empty DotnetDataType drives
                        // DataUtility.ConvertTo, with IsArray passed along. An empty type writes
                        // the value unchanged.
                        result3 =
                            !String.IsNullOrEmpty(field.DotnetDataType)
                                ? DataUtility
                                    .ConvertTo(
                                               owner,
                                               executionOptions,
                                               field.DotnetDataType,
                                               parameter.Value,
                                               null,
                                               field.IsArray
                                              )
                                : parameter.Value;

                        sourceDefaulted =
                            field.SourceDefaulted;
                    }
                }

                // From here the path handling matches the column overload: nested subtrees per
                // part, [n] positions padded with nulls, and the value on the last part.
                var fieldPathParts =
                    sourceDefaulted
                        .Split('.');

                var tree =
                    resultTree;

                // Same rules as the column overload for inner parts.
                foreach (var fieldPathPart in fieldPathParts.Take(fieldPathParts.Length - 1))
                {
                    var openBracket =
                        fieldPathPart.IndexOf('[');

                    if (openBracket >= 0)
                    {
                        var closeBracket =
                            fieldPathPart.IndexOf(']');

                        if (closeBracket < 0 ||
                            closeBracket < openBracket)
                        {
                            throw new
                                DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy079",
                                                         "Invalid property array format '" +
                                                         fieldPathPart +
                                                         "'.");
                        }

                        var property =
                            fieldPathPart.Substring(0, openBracket);

                        var arrayPart =
                            fieldPathPart
                                .Substring(openBracket + 1,
                                           closeBracket - openBracket - 1);

                        var position =
                            DataUtility.ConvertToInt32(owner, executionOptions, arrayPart);

                        if (position == null)
                        {
                            throw
                                new DraritixSystemException(owner,
                                                             executionOptions,
                                                             "itgenjuy082",
                                                             "Invalid array position '" +
                                                             arrayPart +
                                                             "'.");
                        }

                        List<Tree<String, Object>?> lowerTreeList;

                        if (!tree.TryGetValue(property, out var lowerTree))
                        {
                            lowerTree =
                                new Tree<String, Object>();

                            tree
                                .Add(property,
                                     lowerTree);

                            lowerTreeList =
                                new List<Tree<String, Object>?>();

                            lowerTree.Value =
                                lowerTreeList;
                        }
                        else if (lowerTree.Value is List<Tree<String, Object>?> existingTreeList)
                        {
                            lowerTreeList =
                                existingTreeList;
                        }
                        else
                        {
                            throw new
                                DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy085",
                                                         $"Invalid array position '{arrayPart}' on property '{property}'.");
                        }

                        var k =
                            lowerTreeList.Count;

                        while (k < position)
                        {
                            lowerTreeList
                                .Add(null);
                            k++;
                        }

                        // Negative positions append a new subtree at the end, as in the column
                        // overload.
                        if (position >= 0 && position < lowerTreeList.Count)
                        {
                            // Shared subtrees for equal indexes, through ??= on the padding slot.
                            tree =
                                lowerTreeList[position.Value] ??= new Tree<String, Object>();
                        }
                        else
                        {
                            var newTree =
                                new Tree<String, Object>();

                            lowerTreeList
                                .Add(newTree);

                            tree =
                                newTree;
                        }
                    }
                    else
                    {
                        if (!tree.TryGetValue(fieldPathPart, out var lowerTree))
                        {
                            lowerTree =
                                new Tree<String, Object>();

                            tree
                                .Add(fieldPathPart,
                                     lowerTree);
                        }

                        tree =
                            lowerTree;
                    }
                }

                var fieldPathPart2 = fieldPathParts.Last();
                var openBracket2 = fieldPathPart2.IndexOf('[');

                // The last part holds the value, in a list or directly under its name.
                if (openBracket2 >= 0)
                {
                    var closeBracket =
                        fieldPathPart2.IndexOf(']');

                    if (closeBracket < 0 ||
                        closeBracket < openBracket2)
                    {
                        throw new
                            DraritixSystemException(owner,
                                                     executionOptions,
                                                     "itgenjuy088",
                                                     "Invalid property array format '" +
                                                     fieldPathPart2 +
                                                     "'.");
                    }

                    var property =
                        fieldPathPart2.Substring(0, openBracket2);

                    var arrayPart =
                        fieldPathPart2.Substring(openBracket2 + 1, closeBracket - openBracket2 - 1);

                    var position =
                        DataUtility.ConvertToInt32(owner, executionOptions, arrayPart);

                    if (position == null)
                    {
                        throw
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenjuy091",
                                                         "Invalid array position '" +
                                                         arrayPart +
                                                         "'.");
                    }

                    // Final-value lists are separate from subtree lists, as in the column
                    // overload.
                    List<Object?> lowerTreeList;

                    if (!tree.TryGetValue(property, out var lowerTree))
                    {
                        lowerTree =
                            new Tree<String, Object>();

                        tree
                            .Add(property, lowerTree);

                        lowerTreeList =
                            new List<Object?>();

                        lowerTree.Value =
                            lowerTreeList;
                    }
                    else if (lowerTree.Value is List<Object?> existingList)
                    {
                        lowerTreeList =
                            existingList;
                    }
                    else
                    {
                        throw new
                            DraritixSystemException(owner,
                                                     executionOptions,
                                                     "itgenjuy094",
                                                     $"Invalid array position '{arrayPart}' on property '{property}'.");
                    }

                    // Existing positions are overwritten. Later positions are padded with nulls
                    // first.
                    if (position < lowerTreeList.Count)
                    {
                        lowerTreeList[position.Value] =
                            result3;
                    }
                    else
                    {
                        var j =
                            lowerTreeList.Count;

                        while (j < position)
                        {
                            lowerTreeList
                                .Add(null);
                            j++;
                        }

                        lowerTreeList
                            .Add(result3);
                    }
                }
                else
                {
                    tree
                        .Add(fieldPathPart2,
                             result3);
                }
            }
            catch (Exception exc)
            {
                // Tags the failure with the parameter name before rethrowing.
                exc.Data
                    .AddOrKeepUntyped(owner,
                                      executionOptions,
                                      "draritix-odata-parameters-to-tree-field-name",
                                      originalFieldName);

                throw;
            }
        }

        return
            resultTree;
    }

    /// <summary>
    /// Suggests column names similar to the unknown one, for the error message. maxLengthHints, 128
    /// by default, is passed to GetSimilarAlternatives. A null collection passes null names along.
    /// </summary>
    public static String? GetHintsForColumn(GlobalState owner, ExecutionOptions? executionOptions, JsonDatabaseColumnDefinitionCollection fields, String fieldName, Int32 maxLengthHints = 128)
    {
        var columnNames =
            fields?.Fields
                  .Select(aa => aa.Name)
                  .ToArray();

        // Returns whatever GetSimilarAlternatives finds, and the callers treat null or empty as no
        // hint.
        return
            fieldName.GetSimilarAlternatives(owner, executionOptions, columnNames, maxLengthHints
                                            );
    }

    /// <summary>
    /// Parameter-list counterpart: suggestions come from the table function's parameter names.
    /// </summary>
    public static String? GetHintsForColumn(GlobalState owner, ExecutionOptions? executionOptions, TableFunctionParameterList tableFunctionParameters, String name, Int32 maxLengthHints = 128)
    {
        var columnNames =
            tableFunctionParameters?
                  .Select(aa => aa.Name)
                  .ToArray();

        return
            name.GetSimilarAlternatives(owner, executionOptions, columnNames, maxLengthHints
                                       );
    }

    /// <summary>
    /// Builds the extraction description for each field that is read straight from JSON. Fields
    /// with a GetValue delegate are left out, because FillInPseudoColumnsDuringProcess computes
    /// them after extraction. Every entry carries the resolved .NET type and a converter for
    /// ExtractAndConvertField.
    /// </summary>
    public static List<JsonWalkInfo> GetJsonWalkInfoList(GlobalState owner, ExecutionOptions? executionOptions, JsonDatabaseColumnDefinitionCollection allFields)
    {
        // The capacity is the full field count, an upper bound because computed fields are
        // skipped.
        var result =
            new List<JsonWalkInfo>(allFields.Count);

        // Fields keep their collection order, which is the order ExtractRowFromJsonData resolves
        // them in.
        foreach (var fieldType in
                 allFields
                     .Fields
                     .Where(aa => aa.GetValue is null)
                )
        {
            // Resolves the declared type name to a Type.
            var type =
                TypeUtility.GetType(owner, executionOptions, fieldType.DotnetDataTypeChecked, true);

            // A type that can't be resolved stops the whole list, with the type text as the
            // parameter.
            if (type is null)
            {
                throw new
                    DraritixSystemException(owner,
                                             executionOptions,
                                             "itgenjuy034",
                                             "To type can't be determined.",
                                             parameter1:
                                             fieldType.DotnetDataTypeChecked);
            }

            // The converter is looked up from the field and its type. It later runs in
            // ExtractAndConvertField, but only for values without a DataFormat.
            var converter =
                TypeUtility
                    .GetTypeConverter(
                                      owner,
                                      executionOptions,
                                      fieldType,
                                      type,
                                      null,
                                      null
                                     );

            // SourcePath becomes the walk path. ExtractRowFromJsonData falls back to the name when
            // the path is empty.
            result
                .Add(new JsonWalkInfo(
                                      fieldType.Name,
                                      fieldType.SourcePath,
                                      fieldType.DotnetDataTypeChecked,
                                      fieldType.DataFormat,
                                      type,
                                      fieldType.Nullable,
                                      converter,
                                      fieldType
                                     ));
        }

        return
            result;
    }

    /// <summary>
    /// Parses a duration as a TimeSpan string or as an ISO 8601 duration.
    /// </summary>
    internal static Boolean TryParseDuration(String? text, out TimeSpan duration)
    {
        // The TimeSpan form is tried first, so "2.03:00:00" gives two days and three hours. ISO
        // 8601 text fails here and goes on to XmlConvert.
        if (TimeSpan.TryParse(text, out duration))
        {
            return true;
        }

        // Null or empty text fails here. TryParse above has already set duration to its default
        // value.
        if (String.IsNullOrEmpty(text))
        {
            return false;
        }

        try
        {
            // XmlConvert.ToTimeSpan reads XML Schema durations, such as "P1DT2H" for one day and
            // two hours.
            duration = System.Xml.XmlConvert.ToTimeSpan(text);
            return true;
        }
        catch (FormatException)
        {
            // Malformed text and durations too large for a TimeSpan both count as no duration
            // rather than as errors.
            duration = default;
            return false;
        }
        catch (OverflowException)
        {
            duration = default;
            return false;
        }
    }

    /// <summary>
    /// Enumerates the non-null values of an object or the non-null elements of an array.
    /// </summary>
    private static IEnumerable<JsonNode> EnumDataElements(JsonNode? container)
    {
        // JSON nulls are null nodes in System.Text.Json, so the null checks drop them. A scalar or
        // null container yields nothing.
        if (container is JsonObject jsonObject)
        {
            foreach (var property in jsonObject)
            {
                if (property.Value != null)
                {
                    yield return property.Value;
                }
            }
        }
        else if (container is JsonArray jsonArray)
        {
            foreach (var element in jsonArray)
            {
                if (element != null)
                {
                    yield return element;
                }
            }
        }
    }

    /// <summary>
    /// Enumerates the non-null children with their property name; array elements have no name.
    /// </summary>
    private static IEnumerable<(String? Name, JsonNode Node)> EnumNamedChildren(JsonNode container)
    {
        // Same null rule as EnumDataElements. The name lets the usage check test whether a
        // property name can end an excluded path.
        if (container is JsonObject jsonObject)
        {
            foreach (var property in jsonObject)
            {
                if (property.Value != null)
                {
                    // Object properties come with their key; array elements come with a null name.
                    yield return (property.Key, property.Value);
                }
            }
        }
        else if (container is JsonArray jsonArray)
        {
            foreach (var element in jsonArray)
            {
                if (element != null)
                {
                    yield return (null, element);
                }
            }
        }
    }

    /// <summary>
    /// Enumerates the value nodes in the subtree which take part in the usage check.
    /// </summary>
    private static IEnumerable<JsonNode> EnumSubtreeValueNodesIdentifiable(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        JsonCheckRules   jsonCheckRules,
        Int32            pathPrefixLengthToIgnore,
        JsonNode         container,
        Int32            recursionLevel)
    {
        // The container itself counts when it is a scalar whose path the rules include.
        // pathPrefixLengthToIgnore is handed to the rules together with each full path, so the
        // rules can match paths relative to the row node.
        if (ValueNodeKinds.Contains(container.Kind()) &&
            jsonCheckRules.IsPathIncludedInUsageCheck(owner, executionOptions, pathPrefixLengthToIgnore, container.GetPath()))
        {
            yield return container;
        }

        // Every non-null child is tested as a value and, when it is an object, walked into.
        foreach (var (name, child) in EnumNamedChildren(container))
        {
            // A scalar child is included when its name can't end an excluded path, which spares
            // the full path check, or when the rules include its full path.
            if (ValueNodeKinds.Contains(child.Kind()) &&
                (!jsonCheckRules.CanNameEndAnExcludedPath(owner, executionOptions, name) ||
                 jsonCheckRules.IsPathIncludedInUsageCheck(owner, executionOptions, pathPrefixLengthToIgnore, child.GetPath())))
            {
                yield return child;
            }

            // Only objects are walked into: a child whose Kind() is Array is skipped. Scalars
            // inside nested arrays are therefore not enumerated, while scalars directly in the top
            // container are.
            if ((child is JsonObject || child is JsonArray) &&
                child.Kind() != JsonValueKind.Array)
            {
                foreach (var node in EnumSubtreeValueNodesIdentifiable(owner,
                                                                       executionOptions,
                                                                       jsonCheckRules,
                                                                       pathPrefixLengthToIgnore,
                                                                       child,
                                                                       recursionLevel + 1))
                {
                    yield return node;
                }
            }
        }
    }
}
