/*
 * Turns JSON responses into rows, and turns parameter lists into nested trees for request bodies.
 * ExtractRowsFromJsonData walks the children of a response token and hands each one to
 * ExtractRowFromJsonData. That method builds one NamedArray per data token by finding each field's
 * token and converting it through ExtractAndConvertField. FillInPseudoColumnsDuringProcess then
 * fills the computed columns, and the row is appended to the caller's list. While rows are read,
 * scalars found by EnumerateContainers that no field used are gathered per relative path in one
 * shared dictionary, which LogUnmappedJsonValues reports in one warning after the last row. In the
 * other direction, the two ParametersToTree overloads convert each parameter, follow its dotted
 * update path and place the value in a Tree, creating nested nodes and null-padded arrays on the
 * way, while GetJsonWalkInfoList prepares the field descriptions the row reader consumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


using Encoding = System.Text.Encoding;


namespace Discretion;

internal static class ParameterTreeBuilder
{
    /// <summary>
    /// Splits an update path into levels in both ParametersToTree overloads. A level may carry a
    /// bracketed position, so "lines[2].amount" gives the levels "lines[2]" and "amount", and the
    /// first one refers to element 2 of the array property "lines".
    /// </summary>
    public const char PathSeparator = '.';

    /// <summary>
    /// Splits a base path on dots and opening brackets so that its level count can be compared with
    /// a field's path parts in the old path syntax. For example "d.results[0]" gives three parts:
    /// "d", "results" and "0]". The trailing bracket stays on the last part because only opening
    /// brackets split.
    /// </summary>
    private static readonly char[] SplitCharactersPath = new[] { '.', '[' };
    private static readonly char[] SplitCharactersX = new[] { '/', '.' };

    /// <summary>
    /// Log the unmapped JSON values which are not ignored by the provider.
    /// </summary>
    /// <param name="owner">Database which started the request.</param>
    /// <param name="executionOptions">Options to use during the execution of the request.</param>
    /// <param name="sqlExecutionStep">Execution step where the query is shown.</param>
    /// <param name="self">Provider to use.</param>
    /// <param name="objectDefinition">Object being retrieved.</param>
    /// <param name="partitionCode">Partition to be processed.</param>
    /// <param name="url">Source url of the data.</param>
    /// <param name="fullQualifiedNameOverrule">Optional overrule for the fully qualified object name.</param>
    /// <param name="unmappedValuesPerPath">Map of JSON path to list of values encountered for those paths.</param>
    public static void LogUnmappedJsonValues(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IJsonConsumingProvider self,
        ObjectDefinition? objectDefinition,
        string? partitionCode,
        string? url,
        string? fullQualifiedNameOverrule,
        Dictionary<string, List<object?>> unmappedValuesPerPath)
    {
        // An explicit name wins. Only when it is null or empty is the object's fully qualified
        // name computed, and that name is then used both for the ignore check of each path and as
        // the object name in the log line.
        if (string.IsNullOrEmpty(fullQualifiedNameOverrule))
        {
            fullQualifiedNameOverrule = objectDefinition?.GetFullQualifiedName(
                owner,
                executionOptions,
                sqlExecutionStep);
        }

        // Nothing is filtered or written when no row left any scalar unused, which is also the
        // result when the provider doesn't report unmapped values at all.
        if (unmappedValuesPerPath
            .Any())
        {
            // Paths the provider declares as ignored for this object are dropped before logging,
            // so an ignored path adds nothing to the warning even when it went unused in every
            // row. The filter runs once per path, not once per value.
            var unmappedValuePerPath = unmappedValuesPerPath
                .Where(
                    uv =>
                        !self.IsJsonPathIgnoredForFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            fullQualifiedNameOverrule,
                            uv.Key))
                .ToDictionary(
                    uv => uv.Key,
                    uv => uv.Value);

            // If every collected path was ignored, the filtered dictionary is empty and no warning
            // is written.
            if (unmappedValuePerPath
                .Any())
            {
                // Paths are sorted so the text is the same from run to run. Each entry gives the
                // number of values seen, the runtime type name of the first value and that value
                // cut to 30 characters. For example a path ".note" seen in 12 rows whose first
                // value is the string "abc" gives ".note: 12 of String such as 'abc'".
                string unmappedValues = StringifyFormat.JoinNull(
                    ", ",
                    unmappedValuePerPath
                        .OrderBy(
                            p => p.Key)
                        .Select(
                            up =>
                                $"{up.Key}: {up.Value.Count:N0} of {up.Value.FirstOrDefault()?.GetType().Name} such as '{up.Value.FirstOrDefault()?.ToString()?.CutOutWithEllipsis(30)}'"));

                // One warning covers all unmapped paths of the request. It is tagged with the
                // source url, the provider name, the object name (falling back to the table name
                // when no name was found) and the partition code.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Unmapped JSON-values: {unmappedValues}",
                    "itgenjuy098",
                    LoggingLevel.Warning,
                    null,
                    url,
                    null,
                    null,
                    null,
                    self.Name,
                    fullQualifiedNameOverrule ?? objectDefinition?.TableName,
                    partitionCode);
            }
        }
    }

    /// <summary>
    /// Yields rows lazily, each paired with the JSON token it came from, so nothing runs until the
    /// caller enumerates. With a base path, every non-null token it selects becomes a row, and an
    /// empty row fails unless empty rows are allowed for an object. Without a base path, token
    /// itself is the one candidate, and whether a missing row is logged, kept or rejected depends
    /// on whether any field found a token. Scalars that no field read are appended to
    /// unmappedValuesPerPath under their path relative to the data token.
    /// </summary>
    public static IEnumerable<(NamedArray newRow, JToken? originalToken)> ExtractRowFromJsonData(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IJsonConsumingProvider self,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        string? basePath,
        List<JsonWalkInfo> allFieldTypes,
        JToken? token,
        string? partitionCode,
        string? url,
        string? fullQualifiedNameOverrule,
        JsonCheckRules? jsonCheckRules,
        Dictionary<string, List<object?>> unmappedValuesPerPath,
        NamedArrayPool? namedArrayPool,
        bool rowWithoutValuesAllowed = false)
    {
        // Asked once per call rather than once per field. The flag is passed to every
        // ExtractAndConvertField call below, where it decides whether the provider-specific
        // cleaning step runs after the general one.
        var providerCanCleanSpecific = self.CanCleanFieldValueProviderSpecific(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            fullQualifiedNameOverrule);

        if (!string.IsNullOrEmpty(basePath))
        {
            // Selects every token the base path matches under token. A null token gives an empty
            // sequence, so the loop below runs zero times and no row is yielded.
            var allDataTokens =
                token?.SelectTokensCached(basePath)
                ?? [];

            // The level count of the base path is only used by the old path syntax, where it is
            // compared with the part count of each field to decide how far to move through the
            // hierarchy.
            string[] basePathParts = basePath.Split(SplitCharactersPath);
            int basePathPartsLength = basePathParts.Length;

            // Zero-based position of the row among the rows of this token. It appears only in the
            // message of the error raised for a row without values.
            int rowsProcessedCountInToken = 0;

            // Tokens holding JSON null are skipped, so they give neither a row nor an error.
            foreach (var dataToken in allDataTokens.Where(
                         dt =>
                             dt.Type != JTokenType.Null))
            {
                // Each row starts empty and may come from the pool. Fields are added by name
                // below, and a field whose value is missing or converts to null is simply left out
                // of the row.
                NamedArray newRow =
                    NamedArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        namedArrayPool,
                        0);

                int tokenPathLength;
                List<JToken> unusedTokensInPath;

                // Only a container can hold unused scalars. The path length of the data token is
                // later cut from the path of every unused token, so the same property in different
                // rows is collected under one key.
                if (dataToken is JContainer tokenContainer)
                {
                    tokenPathLength = dataToken.Path.Length;
                    // When the provider doesn't report unmapped values the list stays empty, so
                    // the removals during the field loop and the recording after it do nothing.
                    unusedTokensInPath = self.ReportUnmappedJsonValues
                        ? EnumerateContainers(
                                owner,
                                executionOptions,
                                jsonCheckRules,
                                tokenPathLength,
                                tokenContainer,
                                0)
                            .ToList()
                        : new List<JToken>(0); // Capacity unknown in this case.
                }
                else
                {
                    // A scalar data token has no children to track, so no prefix length is needed
                    // and the list stays empty.
                    tokenPathLength = 0;
                    unusedTokensInPath = new List<JToken>(0);
                }

                // C# forbids yield return inside a try block that has a catch clause, so the row
                // is completed inside the try and yielded after it.
                try
                {
                    // Fields are handled in list order. Each field starts again from the data
                    // token, so navigation done for one field never changes where the next one
                    // starts.
                    foreach (JsonWalkInfo fieldType in allFieldTypes)
                    {
                        JToken? fieldToken = dataToken;

                        // The JSON path is preferred. The column name serves as path when no path
                        // is set, and a field with neither ends the whole extraction through the
                        // throw further down.
                        string? fieldName =
                            fieldType.Path;

                        if (string.IsNullOrEmpty(fieldName))
                        {
                            fieldName =
                                fieldType.Name;
                        }

                        if (!string.IsNullOrEmpty(fieldName))
                        {
                            // New syntax: a precompiled simple path is applied to the data token
                            // when the field has one; otherwise the text path is resolved from the
                            // data token with SelectTokenIncludingAncestors.
                            if (self.UseNewJsonPathSyntax)
                            {
                                fieldToken = fieldType.SimplePath is not null
                                    ? fieldType.SimplePath!.Select(fieldToken)
                                    : fieldToken.SelectTokenIncludingAncestors(
                                        owner,
                                        executionOptions,
                                        fieldName);
                            }
                            else
                            {
                                // Old syntax: the field's path is compared level by level with the
                                // base path, and the token is first moved up or down the hierarchy
                                // so that only the last field part remains to be selected.
                                string[] fieldParts =
                                    fieldType.EffectivePathParts;

                                // Equal counts leave the token at the data token, and only the
                                // last field part is selected from there.
                                if (basePathPartsLength != fieldParts.Length)
                                {
                                    // Worked numbers: with 3 base parts and 2 field parts the
                                    // value is 2, so the token rises two levels; with 3 base parts
                                    // and 4 field parts it is 0, so neither branch runs and only
                                    // the last part is selected; with 2 base parts and 4 field
                                    // parts it is -1 and the token goes down.
                                    int partsToDrop = basePathPartsLength - fieldParts.Length + 1;
                                    string pathSoFar = fieldToken.Path;

                                    if (partsToDrop > 0)
                                    {
                                        // Rise from token in hierarchy.
                                        while (partsToDrop > 0 && fieldToken is not null)
                                        {
                                            // Rising past the root leaves a null token, which ends
                                            // the loop; the field then finds no value and is left
                                            // out of the row.
                                            fieldToken = fieldToken?.Parent;
                                            if (fieldToken is not null)
                                            {
                                                // A property and its value share the same path in
                                                // JSON.NET, so a step counts as a level only when
                                                // the path actually gets shorter.
                                                if (pathSoFar.Length > fieldToken.Path.Length)
                                                {
                                                    partsToDrop--;
                                                    pathSoFar =
                                                        fieldToken!.Path;
                                                }
                                            }
                                        }
                                    }
                                    else if (partsToDrop < 0)
                                    {
                                        // The extra decrement widens the slice. With 2 base parts
                                        // and 4 field parts the value goes from -1 to -2, Skip(4 -
                                        // 2 - 1) skips one part and Take(2) keeps parts 1 and 2,
                                        // which are joined with dots and selected below the data
                                        // token before the last part is applied.
                                        partsToDrop--;

                                        // Parts will be dropped by the relative path.
                                        string relativeFieldName = StringifyFormat.JoinNull(
                                            ".",
                                            fieldParts
                                                .Skip(
                                                    fieldParts.Length + partsToDrop - 1)
                                                .Take(
                                                    0 - partsToDrop));

                                        // Lower down in hierarchy.
                                        fieldToken = fieldToken!.SelectTokenCached(
                                            relativeFieldName);
                                    }
                                }

                                // Every old-syntax field ends by selecting its final path part
                                // from wherever the token now stands. A token lost while rising or
                                // going down stays null and gives no value.
                                if (fieldToken is not null)
                                {
                                    var lastFieldPath = fieldParts.Last();

                                    fieldToken = fieldToken.SelectTokenCached(
                                        lastFieldPath);
                                }
                            }

                            // The selected token is struck from the candidates, so a scalar read
                            // by any field of this row is never reported as unmapped. Remove on a
                            // List drops only the first occurrence.
                            if (fieldToken is not null)
                            {
                                if (unusedTokensInPath.Contains(fieldToken))
                                {
                                    unusedTokensInPath.Remove(fieldToken);
                                }
                            }

                            // A missing token and an explicit JSON null both leave the field out
                            // of the row instead of storing a null value.
                            if (fieldToken is not null
                                && fieldToken.Type != JTokenType.Null)
                            {
                                object? newValue =
                                    self.ExtractAndConvertField(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        objectDefinition,
                                        queryObject,
                                        parameters,
                                        fieldType,
                                        fieldToken,
                                        partitionCode,
                                        providerCanCleanSpecific,
                                        fullQualifiedNameOverrule);

                                // A conversion that yields null also leaves the column out, which
                                // keeps newRow.Count equal to the number of fields that produced a
                                // value.
                                if (newValue is not null)
                                {
                                    newRow.AddSafe(
                                        owner,
                                        executionOptions,
                                        fieldType.Name,
                                        newValue);
                                }
                            }
                        }
                        else
                        {
                            // A field with neither path nor name has nothing to look for, so the
                            // whole extraction stops here; the catch below adds the request
                            // context before the exception leaves.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy046",
                                "Path is empty.");
                        }
                    }

                    // An empty row fails unless the caller allows rows without values and the data
                    // token is a JSON object; an empty array or scalar fails even when empty rows
                    // are allowed.
                    if (newRow.Count == 0)
                    {
                        if (!rowWithoutValuesAllowed
                            || dataToken.Type != JTokenType.Object)
                        {
                            // The full token text goes into the exception data, while the message
                            // shows it cut to 256 characters, on one line, with repeated spaces
                            // collapsed.
                            string jsonFragment = dataToken.ToString();

                            var exception = new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy047",
                                $"The {self.Name}" +
                                $" API returned no values for any of the {allFieldTypes.Count:N0}" +
                                $" fields in row #{rowsProcessedCountInToken}.",
                                $"Contact {self.Name} Support regarding the payload '{jsonFragment.CutOutWithEllipsis(256).ReplaceLineEndings2(" ").RemoveDuplicateWhiteSpaces()}'.",
                                null,
                                objectDefinition
                                    ?.GetFullQualifiedName(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep));

                            exception.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-odata-extract-row-payload",
                                jsonFragment);

                            // At most three required and three optional fields are described in
                            // the exception data, each by readable type name and path, so a wide
                            // table doesn't flood the data.
                            const int maximumNumberOfFields = 3;

                            int nonNullableFieldsCount = 0;
                            // Fields whose Nullable is exactly false count as required. Fields
                            // with Nullable null or true belong to the optional group below, whose
                            // keys carry the extra "opt-" segment.
                            foreach (var nonNullableFieldType in allFieldTypes
                                         .Where(
                                             aft =>
                                                 aft.Nullable is false))
                            {
                                exception.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-column-" +
                                    nonNullableFieldType.Name +
                                    "-type",
                                    nonNullableFieldType.Type.GetReadableName());

                                exception.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-column-" +
                                    nonNullableFieldType.Name +
                                    "-path",
                                    nonNullableFieldType.Path);

                                nonNullableFieldsCount++;
                                if (nonNullableFieldsCount >= maximumNumberOfFields)
                                {
                                    break;
                                }
                            }

                            int nullableFieldsCount = 0;
                            foreach (var nullableFieldType in allFieldTypes
                                         .Where(
                                             aft =>
                                                 aft.Nullable is not false))
                            {
                                exception.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-column-opt-" +
                                    nullableFieldType.Name +
                                    "-type",
                                    nullableFieldType.Type.GetReadableName());

                                exception.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-column-opt-" +
                                    nullableFieldType.Name +
                                    "-path",
                                    nullableFieldType.Path);

                                nullableFieldsCount++;
                                if (nullableFieldsCount >= maximumNumberOfFields)
                                {
                                    break;
                                }
                            }

                            throw exception;
                        }
                    }

                    // Whatever scalars remain were read by no field. Example: the data token path
                    // "value[3]" has length 8, so an unused token at "value[3].extra.code" is
                    // recorded under ".extra.code", the same key that "value[4].extra.code" gives
                    // in the next row.
                    foreach (var unusedToken in unusedTokensInPath)
                    {
                        var unusedPath = unusedToken.Path.Substring(tokenPathLength);

                        // The list for a path is created the first time the path is seen. Every
                        // later row appends to it, so the count in the log equals the number of
                        // rows in which the path went unused.
                        if (!unmappedValuesPerPath.TryGetValue(unusedPath, out var unmappedValues))
                        {
                            unmappedValues = [];
                            unmappedValuesPerPath[unusedPath] = unmappedValues;
                        }

                        // Value<object>() stores the underlying scalar, such as a string, number
                        // or boolean, rather than the token itself.
                        unmappedValues.Add(unusedToken.Value<object>());
                    }
                }
                catch (Exception ex)
                {
                    // The object name, query, parameters, base path and partition are attached to
                    // whatever failed, keeping keys already set deeper down, and the original
                    // exception is rethrown unchanged.
                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-table-name",
                        objectDefinition?.GetFullQualifiedName(
                            owner,
                            executionOptions,
                            sqlExecutionStep));

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-query-object",
                        queryObject?.ToString());

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-parameters",
                        parameters?.ToString());

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-base-path",
                        basePath);

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-partition-code",
                        partitionCode);

                    throw;
                }

                // The consumer gets the row before the next data token is read. The row counter
                // only advances when the consumer asks for the next row.
                yield return (newRow, dataToken);

                rowsProcessedCountInToken++;
            }
        }
        else
        {
            // Without a base path the passed token itself is the one candidate row, taken from the
            // pool like the rows above.
            var newRow = NamedArray.CreateWithPooling(
                owner,
                executionOptions,
                namedArrayPool,
                0);

            // Set when any field finds a token, even one holding JSON null. It separates the case
            // where no field matched anything from the case where fields matched but gave no
            // values.
            bool anyValueRetrieved = false;

            // A set here rather than the list used with a base path. It stays empty when the
            // provider doesn't report unmapped values.
            HashSet<JToken> unusedTokensInPath;

            int tokenPathLength;
            if (token is JContainer tokenContainer)
            {
                // Same prefix rule as in the base path branch, so unused paths are stored relative
                // to this token.
                tokenPathLength = token.Path.Length;
                unusedTokensInPath = self.ReportUnmappedJsonValues
                    ? EnumerateContainers(
                            owner,
                            executionOptions,
                            jsonCheckRules,
                            tokenPathLength,
                            tokenContainer,
                            0)
                        .ToHashSet()
                    : new HashSet<JToken>(0); // Capacity unknown in this case.
            }
            else
            {
                tokenPathLength = 0;
                unusedTokensInPath = [];
            }

            // JTokens like property go one level deeper.
            if (token is JProperty && allFieldTypes.Count == 1)
            {
                // With a single field the property token is handed whole to
                // ExtractAndConvertField, which converts the property's value. This branch does no
                // unmapped tracking.
                var fieldType = allFieldTypes[0];

                object? newValue = self.ExtractAndConvertField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    queryObject,
                    parameters,
                    fieldType,
                    token,
                    partitionCode,
                    providerCanCleanSpecific,
                    fullQualifiedNameOverrule);

                if (newValue is not null)
                {
                    newRow.AddSafe(
                        owner,
                        executionOptions,
                        fieldType.Name,
                        newValue);
                }

                // Unlike the general branch, a null conversion here is always an error, whatever
                // rowWithoutValuesAllowed says.
                if (newRow.Count == 0)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenjuy003",
                        "Row has no values.");
                }

                yield return (newRow, token);
            }
            else if (token is not null)
            {
                // Empty rows are allowed only for JSON objects, matching the rule of the base path
                // branch.
                bool rowWithoutValues = rowWithoutValuesAllowed
                                        && token.Type == JTokenType.Object;

                try
                {
                    foreach (var fieldType in allFieldTypes)
                    {
                        string fieldName =
                            fieldType.Name;

                        object? newValue;

                        JToken? name;

                        // Lookup order per field: the path when set; without a path, a property or
                        // scalar token is converted as a whole; otherwise the field name is used
                        // as a key on the token.
                        string? fieldPath =
                            fieldType.Path;

                        if (!string.IsNullOrEmpty(fieldPath))
                        {
                            try
                            {
                                // Path selection and conversion share this catch, which records
                                // the failing path on the exception before it reaches the outer
                                // catch.
                                name =
                                    fieldType.SimplePath is not null
                                        ? fieldType.SimplePath!.Select(token)
                                        : token.SelectTokenIncludingAncestors(
                                            owner, executionOptions,
                                            fieldPath);

                                // A missing token and an explicit JSON null both give no value,
                                // yet a found null token still marks the row as having retrieved
                                // something below.
                                if (name is not null
                                    && name.Type != JTokenType.Null)
                                {
                                    newValue = self.ExtractAndConvertField(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        objectDefinition,
                                        queryObject,
                                        parameters,
                                        fieldType,
                                        name,
                                        partitionCode,
                                        providerCanCleanSpecific,
                                        fullQualifiedNameOverrule);
                                }
                                else
                                {
                                    newValue = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-path",
                                    fieldPath);

                                throw;
                            }
                        }
                        else if (token is JProperty jp)
                        {
                            // Without a path, a property or scalar token is converted as a whole
                            // for every field, so each such field gets a value from the same
                            // token.
                            newValue = self.ExtractAndConvertField(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                queryObject,
                                parameters,
                                fieldType,
                                jp,
                                partitionCode,
                                providerCanCleanSpecific,
                                fullQualifiedNameOverrule);

                            name = jp;
                        }
                        else if (token is JValue jv)
                        {
                            newValue = self.ExtractAndConvertField(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                queryObject,
                                parameters,
                                fieldType,
                                jv,
                                partitionCode,
                                providerCanCleanSpecific,
                                fullQualifiedNameOverrule);

                            name = jv;
                        }
                        else
                        {
                            try
                            {
                                // The field name is used as a key. On an object an absent key
                                // gives null, and a key holding JSON null gives a token of type
                                // Null.
                                name =
                                    token[fieldName];

                                if (name is not null
                                    && name.Type != JTokenType.Null)
                                {
                                    newValue =
                                        self.ExtractAndConvertField(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            objectDefinition,
                                            queryObject,
                                            parameters,
                                            fieldType,
                                            name,
                                            partitionCode,
                                            providerCanCleanSpecific,
                                            fullQualifiedNameOverrule);
                                }
                                else
                                {
                                    newValue = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                // This catch records more than the path catch above, including the
                                // field name and the first 800 characters of the token text,
                                // before the outer catch adds the rest.
                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-table",
                                    objectDefinition
                                        ?.TableName);

                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-query",
                                    queryObject
                                        ?.ToString());

                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-exception-partition",
                                    partitionCode);

                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-base-path",
                                    basePath);

                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-path",
                                    fieldPath);

                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-field",
                                    fieldName);

                                ex.Data.AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-odata-extract-row-payload",
                                    token.ToString().CutOutWithEllipsis(800));

                                throw;
                            }
                        }

                        // A null result leaves the column out of the row, as in the base path
                        // branch.
                        if (newValue is not null)
                        {
                            newRow.AddSafe(owner, executionOptions, fieldType.Name, newValue);
                        }

                        // A found token counts as retrieved even when its conversion gave null,
                        // and it is removed from the unmapped candidates.
                        if (name is not null)
                        {
                            anyValueRetrieved = true;

                            if (unusedTokensInPath.Contains(name))
                            {
                                unusedTokensInPath.Remove(name);
                            }
                        }
                    }

                    // First case: no field found any token. This is only logged, never thrown, and
                    // the row is then dropped by the yield break below unless empty rows are
                    // allowed.
                    if (newRow.Count == 0 && !anyValueRetrieved && !rowWithoutValues)
                    {
                        string jsonFragment = token.ToString();
                        string shortJsonFragment = jsonFragment.CutOutWithEllipsis(256).ReplaceLineEndings2(" ").RemoveDuplicateWhiteSpaces();

                        // It it's an array, this is persistent and therefore mentioned.
                        if (token is JArray ta)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"The {self.Name}" +
                                $" API returned a list of {ta.Count:N0}" +
                                $" for '{objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}',"+
                                $" whose specification declares a single object; no rows are returned. Correct the specification to declare an array."+
                                $" Payload: '{shortJsonFragment}'.",
                                "itgenjuy104",
                                level: LoggingLevel.Warning,
                                totalRows: ta.Count);
                        }
                        else
                        {                         
                            // Any other token shape with no matching field only gets a debug line,
                            // with the field count as the row total.
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"The {self.Name}" +
                                $" API returned none of the {allFieldTypes.Count:N0}" +
                                $" columns of '{objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'" +
                                $" on payload '{shortJsonFragment}'; no row.",
                                "itgenjuy103",
                                level: LoggingLevel.Debug,
                                totalRows: allFieldTypes.Count);
                        }
                    }
                    else if (newRow.Count == 0 && !rowWithoutValues)
                    {
                        // Second case: fields found tokens, but every value was JSON null or
                        // converted to null.
                        string jsonFragment = token.ToString();

                        string shortJsonFragment = jsonFragment.CutOutWithEllipsis(256).ReplaceLineEndings2(" ").RemoveDuplicateWhiteSpaces();

                        // When every column of the object is nullable by default or virtual, an
                        // all-null row is legal: only a warning is written, and the row is still
                        // yielded because a field found a token.
                        var allColumnsAllowNull = objectDefinition is not null
                            && objectDefinition
                                .GetFields(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep)
                                .All(
                                    c =>
                                        c.NullableDefaulted || c.IsVirtualField);

                        if (allColumnsAllowNull)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"The {self.Name}" +
                                $" API returned no values for any of the {allFieldTypes.Count:N0}" +
                                $" fields of '{objectDefinition!.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'" +
                                $" on payload '{shortJsonFragment}'.",
                                "itgenjuy048",
                                level: LoggingLevel.Warning,
                                totalRows: allFieldTypes.Count);
                        }
                        else
                        {
                            // One exact error payload, compared after cutting and flattening the
                            // text, gets its own message that includes the url; any other payload
                            // falls through to the generic error below.
                            if (shortJsonFragment == "{ \"error\": { \"code\": \"\", \"message\": { \"lang\": \"\", \"value\": \"A problem has occurred. The cause of this issue will be investigated as soon as possible.\" } } }")
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenjuy049",
                                    $"The Exact Online API can not handle this API request.",
                                    $"Contact {self.Name} Support regarding the payload '{shortJsonFragment}' on URL '{url}'.",
                                    null,
                                    objectDefinition
                                        ?.GetFullQualifiedName(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep));
                            }

                            // The short text goes in the message and the full token text in the
                            // exception data.
                            var emptyResultException = new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy050",
                                $"The {self.Name}" +
                                $" API returned no values for any of the {allFieldTypes.Count:N0}" +
                                " fields.",
                                $"Contact {self.Name} Support regarding the payload '{shortJsonFragment}'.",
                                null,
                                objectDefinition?.GetFullQualifiedName(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep)
                            );

                            emptyResultException.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-odata-extract-row-payload",
                                jsonFragment);

                            throw emptyResultException;
                        }
                    }

                    // Unused scalars are recorded only for a row that matched at least one field,
                    // so a token that matched nothing adds nothing to the unmapped log.
                    if (anyValueRetrieved)
                    {
                        foreach (var unusedToken in unusedTokensInPath)
                        {
                            var unusedPath = unusedToken.Path.Substring(tokenPathLength);

                            if (!unmappedValuesPerPath.TryGetValue(unusedPath, out var unmappedValues))
                            {
                                unmappedValues = [];
                                unmappedValuesPerPath[unusedPath] = unmappedValues;
                            }

                            unmappedValues.Add(unusedToken.Value<object>());
                        }
                    }
                    else if (!rowWithoutValues)
                    {
                        // No field matched and empty rows aren't allowed, so the iterator ends
                        // without yielding a row.
                        yield break;
                    }
                }
                catch (Exception ex)
                {
                    // Adds the same context keys as the base path branch, then rethrows the
                    // original exception.
                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-table-name",
                        objectDefinition?.GetFullQualifiedName(
                            owner,
                            executionOptions,
                            sqlExecutionStep));

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-query-object",
                        queryObject?.ToString());

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-parameters",
                        parameters?.ToString());

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-base-path",
                        basePath);

                    ex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-extract-row-partition-code",
                        partitionCode);

                    throw;
                }

                // The yield sits outside the try because C# forbids yield return in a try with a
                // catch; the case with neither flag set already ended above through yield break.
                if (anyValueRetrieved || rowWithoutValues)
                {
                    yield return (newRow, token);
                }
            }
            else
            {
                // A null token yields nothing; only a debug line records the empty result.
                DraritixTrace.WriteLine(owner, executionOptions,
                    "No rows returned in result set.",
                    "itgenjuy052",
                    level: LoggingLevel.Debug);
            }
        }
    }

    /// <summary>
    /// Appends one row per extracted data token to rows and returns a count. Each child of
    /// dataToken goes through ExtractRowFromJsonData, each resulting row gets its computed columns
    /// from FillInPseudoColumnsDuringProcess, and the unmapped scalars collected across all
    /// children are logged once at the end. dataToken must not be null, since its children are
    /// enumerated directly. callSafeNameOverrule is passed on as the fully qualified name overrule
    /// for extraction, logging and computed columns.
    /// </summary>
    public static long ExtractRowsFromJsonData(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IJsonConsumingProvider self,
        ObjectDefinition objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        List<NamedArray> rows,
        string? basePath,
        List<JsonWalkInfo> allFieldTypes,
        JToken? dataToken,
        JsonDatabaseColumnDefinitionCollection? fields,
        AdditionalResultInformation? additionalInfo,
        string? partitionCode,
        HashSet<string>? selectFields,
        string? url,
        string? callSafeNameOverrule,
        JsonCheckRules? jsonCheckRules,
        NamedArrayPool? namedArrayPool
    )
    {
        // Shared by every call to ExtractRowFromJsonData for this request, so values from all rows
        // gather under their relative paths before the single log call.
        Dictionary<string, List<object?>> unmappedValuesPerPath;

        try
        {
            long rowsRetrieved = 0;

            // A provider value above 1 selects the parallel branch, with that value as the degree
            // of parallelism; 1 or less handles the children one by one in order.
            int maxParallelFillPseudoColumns = self
                .GetMaxParallelFillPseudoColumns(
                    owner,
                    executionOptions);

            unmappedValuesPerPath = new Dictionary<string, List<object?>>();

            if (maxParallelFillPseudoColumns > 1)
            {
                // Guards the caller's rows list, which is appended from the loop body; the count
                // uses Interlocked for the same reason.
                object rowLock = new();

                var po = new ParallelOptions
                {
                    MaxDegreeOfParallelism = maxParallelFillPseudoColumns
                };

                try
                {
                    // SelectMany flattens the rows of all children into one lazy sequence;
                    // extraction happens as the loop consumes it, and the body fills computed
                    // columns and stores each row.
                    ParallelUtility.ForEachWithAggregatedExceptions(
                        owner,
                        executionOptions,
                        dataToken!.SelectMany(
                            dt => ExtractRowFromJsonData(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                self,
                                objectDefinition,
                                queryObject,
                                parameters,
                                basePath,
                                allFieldTypes,
                                dt,
                                partitionCode,
                                url,
                                callSafeNameOverrule,
                                jsonCheckRules,
                                unmappedValuesPerPath,
                                namedArrayPool)),
                        po,
                        (
                            rt,
                            parallelLoopState,
                            index) =>
                        {
                            FillInPseudoColumnsDuringProcess(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                rt.originalToken,
                                rt.newRow,
                                fields,
                                additionalInfo,
                                selectFields,
                                callSafeNameOverrule);

                            lock (rowLock)
                            {
                                rows.Add(rt.newRow);
                            }

                            // In this branch the count grows once for each row stored.
                            Interlocked.Increment(
                                ref rowsRetrieved);
                        });
                }
                catch (AggregateException ex)
                {
                    // The aggregate is reduced to a simpler exception, and ExceptionDispatchInfo
                    // rethrows it with its original stack trace kept.
                    ExceptionDispatchInfo.Capture(
                            ErrorConstants.SimplifyAggregateException(owner, executionOptions, ex))
                        .Throw();
                }
            }
            else
            {
                // Enumerating a JToken visits its direct children, so a top-level array gives one
                // call per element and an object one call per property.
                foreach (JToken dto in dataToken!)
                {
                    foreach (var rt in ExtractRowFromJsonData(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 self,
                                 objectDefinition,
                                 queryObject,
                                 parameters,
                                 basePath,
                                 allFieldTypes,
                                 dto,
                                 partitionCode,
                                 url,
                                 callSafeNameOverrule,
                                 jsonCheckRules,
                                 unmappedValuesPerPath,
                                 namedArrayPool))
                    {
                        FillInPseudoColumnsDuringProcess(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectDefinition,
                            rt.originalToken,
                            rt.newRow,
                            fields,
                            additionalInfo,
                            selectFields,
                            callSafeNameOverrule);

                        // Rows keep the order of the children and, within a child, the order in
                        // which its rows were yielded.
                        rows.Add(rt.newRow);
                    }

                    // This counter advances once per child token, whether that child yielded zero,
                    // one or several rows.
                    rowsRetrieved++;
                }
            }

            // Logging happens only after every child was processed; an exception skips it, so
            // unmapped values of a failed request are not reported.
            LogUnmappedJsonValues(
                owner,
                executionOptions,
                sqlExecutionStep,
                self,
                objectDefinition,
                partitionCode,
                url,
                callSafeNameOverrule,
                unmappedValuesPerPath);

            return rowsRetrieved;
        }
        catch (Exception ex)
        {
            // Adds the base path to any failure, including those already enriched deeper down, and
            // rethrows it unchanged.
            ex.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-extract-rows-from-data-base-path",
                basePath);

            throw;
        }
    }

    /// <summary>
    /// Fill in the computed columns of a row using the value getters of the post-processed fields.
    /// </summary>
    /// <param name="owner">Database which started the request.</param>
    /// <param name="executionOptions">Options to use during the execution of the request.</param>
    /// <param name="sqlExecutionStep">Execution step where the query is shown.</param>
    /// <param name="objectDefinition">OData definition.</param>
    /// <param name="token">JSON object.</param>
    /// <param name="newRow">Row to be updated with additional fields.</param>
    public static void FillInPseudoColumnsDuringProcess(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition? objectDefinition,
        JToken? token,
        NamedArray newRow,
        JsonDatabaseColumnDefinitionCollection? fields,
        AdditionalResultInformation? additionalInfo,
        HashSet<string>? selectFields,
        string? callSafeNameOverrule)
    {
        // The overrule wins over the computed name. The result is used only in messages and
        // exception data.
        string objectName = callSafeNameOverrule
                            ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)!;

        // Both checks run before any field is touched, so a missing column set or row fails before
        // any work starts.
        if (fields == null)
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy053",
                $"Missing fields.");

        if (newRow == null)
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy054",
                $"Missing new row.");

        // The wrapper is created on the first computed field and reused for the rest of this row,
        // so a row without such fields never builds it.
        JsonValueRef? tokenRef = null;

        try
        {
            // selectFields limits the work to requested columns; null means every post-process
            // field is considered.
            foreach (var field in
                     fields
                         .PostProcessFields
                         .Where(
                             aa =>
                                 selectFields == null || selectFields.Contains(aa.Name)))
            {
                try
                {
                    // Fields marked PostProcessGetValue or lacking a getter are skipped here, so
                    // only getters meant to run while reading fill values now.
                    if (!field.PostProcessGetValue
                        && field.GetValue is not null)
                    {
                        string fieldName =
                            field.Name;

                        try
                        {
                            tokenRef ??= JsonValueRef.Of(
                                owner,
                                executionOptions,
                                token);

                            // Fields run in collection order and the row is passed in, so a getter
                            // sees the values already set by earlier computed fields of the same
                            // row.
                            newRow[fieldName] = field.GetValue(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                tokenRef,
                                fieldName,
                                additionalInfo,
                                newRow,
                                fields,
                                field);
                        }
                        catch (ValidationException vex)
                        {
                            // A validation failure keeps its message code but gets a message
                            // naming the field and the object, with the row text cut to 256
                            // characters as parameter.
                            throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    vex.MessageCode,
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_sql_could_not_retrieve_the_value_par2"),
                                        fieldName,
                                        objectName),
                                    parameter1:
                                    newRow.ToString()!.CutOutWithEllipsis(
                                        256),
                                    innerException: vex);
                        }
                        catch (Exception ex)
                        {
                            // Other failures also become validation exceptions; the message code
                            // tells JSON errors apart from everything else.
                            string messageKey = ex is JsonException
                                ? "itgenjuy055"
                                : "itgenjuy056";

                            throw new ValidationException(
                                owner,
                                executionOptions,
                                messageKey,
                                StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_could_not_retrieve_value_par2"),
                                    fieldName,
                                    objectName),
                                parameter1:
                                newRow.ToString()!.CutOutWithEllipsis(
                                    256),
                                innerException: ex);
                        }
                    }
                }
                catch (Exception rex)
                {
                    // The rewrapped exception passes through this catch too, collecting the
                    // field's name, type, nullability, the object name, the column list and the
                    // full row text.
                    rex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-fill-pseudo-columns-field-name",
                        field.Name);

                    rex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-fill-pseudo-columns-field-type",
                        field.DotnetDataType);

                    rex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-fill-pseudo-columns-field-nullable",
                        field.Nullable);

                    rex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-fetch-cfield-table-name",
                        objectName);

                    rex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-fetch-cfield-columns",
                        fields?.ToString());

                    rex.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-odata-fetch-cfield-row",
                        newRow.ToString());

                    throw;
                }
            }
        }
        catch (Exception ex)
        {
            // The object name is added once more at the outermost level; keys that are already
            // present are kept.
            ex.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-fill-pseudo-columns-object-name",
                objectName);

            throw;
        }
    }

    /// <summary>
    /// Converts one JSON token into the value of one field. A DataFormat on the field selects a
    /// fixed conversion. Otherwise an array for a string field is joined, and any other token is
    /// converted to the field's .NET type, passed through the field's converter and cleaned, with
    /// provider-specific cleaning only when providerCanCleanSpecific is set. Every result, null
    /// included, goes through CheckFieldValue, and any failure inside the try is wrapped in one
    /// exception carrying the token text and the field details.
    /// </summary>
    public static object? ExtractAndConvertField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IJsonConsumingProvider self,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        ParameterList? parameters,
        JsonWalkInfo fieldType,
        JToken token,
        string? partitionCode,
        bool providerCanCleanSpecific,
        string? callSafeNameOverrule)
    {
        // Divisor for CentsToDecimal, so 1999 cents become 19.99.
        const int scaleFactor = 100;

        // These checks run before the try, so they throw their own exceptions instead of the
        // wrapped one built in the catch.
        if (fieldType is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy057",
                $"JSON field info is missing.");
        }

        if (token is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy014",
                $"JSON token is missing.");
        }

        try
        {
            object? newValue;

            if (fieldType.DataFormat is not null)
            {
                switch (fieldType.DataFormat)
                {
                    case DataFormat.DateTimeAsUnixEpoch:
                        {
                            // An empty string means no date; any other token must convert to a
                            // whole number of seconds, which the provider turns into a date and
                            // time.
                            long? epochSeconds =
                                token is JValue jsv
                                    && jsv.Value is string jsvs
                                    && string.IsNullOrEmpty(jsvs)
                                        ? null
                                        : token
                                            .ToObject<long?>();

                            newValue = self.ConvertUnixEpochToDateTime(owner, executionOptions, epochSeconds);
                        }
                        break;
                    case DataFormat.DateTimeAsUnixMilliEpoch:
                        {
                            // Same rule as the seconds case, with the number read as milliseconds.
                            long? epochMilliseconds =
                                token is JValue jsv
                                    && jsv.Value is string jsvs
                                    && string.IsNullOrEmpty(jsvs)
                                        ? null
                                        : token
                                            .ToObject<long?>();

                            newValue = self.ConvertUnixEpochMilliToDateTime(owner, executionOptions, epochMilliseconds);
                        }
                        break;
                    case DataFormat.DateTimeAsDDMMYYYY:
                        {
                            // A string value is used as it is, an empty string gives null, and any
                            // other token is first converted to text before day/month/year
                            // parsing.
                            string? stringValue =
                                token is JValue jsv
                                    && jsv.Value is string jsvs
                                    ? string.IsNullOrEmpty(jsvs)
                                        ? null
                                        : jsvs
                                    : token
                                        .ToObject<string>();

                            newValue = !string.IsNullOrEmpty(stringValue)
                                ? DataUtility.ConvertToDateTime(
                                    owner,
                                    executionOptions,
                                    stringValue!,
                                    "dd/MM/yyyy"
                                )
                                : null;
                        }
                        break;
                    case DataFormat.DateTimeAsMMDDYYYY:
                        {
                            // Same text rule, parsed as month/day/year.
                            string? stringValue =
                                token is JValue jsv
                                    && jsv.Value is string jsvs
                                    ? string.IsNullOrEmpty(jsvs)
                                        ? null
                                        : jsvs
                                    : token
                                        .ToObject<string>();

                            newValue = !string.IsNullOrEmpty(stringValue)
                                ? DataUtility.ConvertToDateTime(
                                    owner,
                                    executionOptions,
                                    stringValue!,
                                    "MM/dd/yyyy"
                                )
                                : null;
                            break;
                        }
                    case DataFormat.DateTimeAsYYYYMMDD:
                        {
                            string? stringValue =
                                token is JValue jsv
                                    && jsv.Value is string jsvs
                                    ? string.IsNullOrEmpty(jsvs)
                                        ? null
                                        : jsvs
                                    : token
                                        .ToObject<string>();

                            // The text length picks the pattern: exactly 14 characters are parsed
                            // with the time of day, any other length as a bare date.
                            newValue = !string.IsNullOrEmpty(stringValue)
                                ? stringValue!.Length == "yyyyMMddHHmmss".Length
                                    ? DataUtility.ConvertToDateTime(
                                        owner,
                                        executionOptions,
                                        stringValue,
                                        "yyyyMMddHHmmss"
                                    )
                                    : DataUtility.ConvertToDateTime(
                                        owner,
                                        executionOptions,
                                        stringValue,
                                        "yyyyMMdd"
                                    )
                                : null;
                            break;
                        }
                    case DataFormat.DateTimeAsRfc3339:
                        {
                            string? stringValue = token is JValue jsv
                                    && jsv.Value is string jsvs
                                    ? string.IsNullOrEmpty(jsvs)
                                            ? null
                                            : jsvs
                                    : token
                                            .ToObject<string>();

                            // A parse failure leaves null here instead of throwing.
                            newValue = null;

                            if (!string.IsNullOrEmpty(stringValue))
                            {
                                // Fields declared as datetimeoffset keep their offset through
                                // DateTimeOffset parsing with the default culture; all other
                                // fields use the RFC 3339 parser.
                                if (string.Equals(
                                        fieldType.DotnetDataType,
                                        "datetimeoffset",
                                        StringComparison.OrdinalIgnoreCase))
                                {
                                    if (DateTimeOffset.TryParse(
                                            stringValue,
                                            DataBasicUtility.DefaultCulture,
                                            DateTimeStyles.None,
                                            out var dateTimeOffsetValue))
                                    {
                                        newValue = dateTimeOffsetValue;
                                    }
                                }
                                else
                                {
                                    if (DataUtility.TryParseRfc3339Date(
                                            owner: owner,
                                            executionOptions: executionOptions,
                                            rfc3339text: stringValue!,
                                            result: out var parsedNullableDateTime))
                                    {
                                        newValue = parsedNullableDateTime;
                                    }
                                }
                            }
                        }
                        break;
                    case DataFormat.DecimalCommaAsSeparator:
                        {
                            // The text is parsed with the nl-NL culture, whose decimal separator
                            // is a comma; null or empty text gives null.
                            string? stringValue = token.ToObject<string>();

                            newValue = !string.IsNullOrEmpty(stringValue)
                                ? DataUtility.ConvertToDecimal(
                                    owner,
                                    executionOptions, stringValue!,
                                    CultureInfo.GetCultureInfo("nl-nl"))
                                : null;
                        }
                        break;
                    case DataFormat.HtmlDecode:
                        {
                            string? stringValue = token.ToObject<string>();

                            // Entity references are decoded and surrounding whitespace is trimmed.
                            // Example: " a &amp; b " becomes "a & b".
                            newValue = !string.IsNullOrEmpty(stringValue)
                                ? WebUtility.HtmlDecode(stringValue!)?
                                    .Trim()
                                : null;
                        }
                        break;
                    case DataFormat.Base64Decode:
                        {
                            string? stringValue = token.ToObject<string>();

                            // Produces a byte array. Text that isn't valid Base64 throws
                            // FormatException, which the catch below wraps.
                            newValue = !string.IsNullOrEmpty(stringValue)
                                ? Convert.FromBase64String(
                                    stringValue!)
                                : null;
                        }
                        break;
                    case DataFormat.ArrayAsCommaSeparatedString:
                    case DataFormat.ArrayAsSortedCommaSeparatedString:
                        {
                            // Only an array converts; any other token, a single string included,
                            // gives null.
                            if (token is JArray jta)
                            {
                                // Each element's text is taken, so a string element gives its raw
                                // text without quotes and a nested object its JSON text.
                                var listAsStringList = jta
                                    .Children()
                                    .Select(
                                        aa =>
                                            aa.ToString())
                                    .ToList();

                                if (fieldType.DataFormat == DataFormat.ArrayAsSortedCommaSeparatedString)
                                {
                                    // Sorted with the default string comparer, so ["b","a"]
                                    // becomes "a,b".
                                    listAsStringList.Sort();
                                }

                                newValue = StringifyFormat.JoinNull(
                                    ",",
                                    listAsStringList);
                            }
                            else
                            {
                                newValue = null;
                            }
                        }
                        break;
                    case DataFormat.ArrayAsCommaSeparatedInt64:
                    case DataFormat.ArrayAsSortedCommaSeparatedInt64:
                        {
                            if (token is JArray jta)
                            {
                                // Elements are read as nullable longs, so the sorted variant
                                // orders by number: [30,4,12] becomes "4,12,30" rather than the
                                // text order.
                                var listAsLongs = jta
                                    .Values()
                                    .Select(
                                        jv => jv.Value<long?>())
                                    .ToList();

                                if (fieldType.DataFormat == DataFormat.ArrayAsSortedCommaSeparatedInt64)
                                {
                                    listAsLongs.Sort();
                                }

                                newValue = StringifyFormat.JoinNull(
                                    ",",
                                    listAsLongs);
                            }
                            else
                            {
                                newValue = null;
                            }
                        }
                        break;
                    case DataFormat.BooleanAs01String:
                        {
                            string? stringValue = token.ToObject<string>();

                            // Only "0" and "1" are accepted; an empty value gives null and any
                            // other text throws, which the catch below wraps.
                            if (!string.IsNullOrEmpty(stringValue))
                            {
                                if (stringValue == "0")
                                {
                                    newValue = false;
                                }
                                else if (stringValue == "1")
                                {
                                    newValue = true;
                                }
                                else
                                {
                                    throw new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgenjuy058",
                                        $"Unexpected value for data format '{fieldType.DataFormat}': '{stringValue}'.");
                                }
                            }
                            else
                            {
                                newValue = null;
                            }
                        }
                        break;
                    case DataFormat.CentsToDecimal:
                        {
                            // A float passes through single precision before becoming a decimal,
                            // an integer is read as int, and text is parsed by ConvertToDecimal;
                            // any other token type throws.
                            decimal? pd = token.Type switch
                            {
                                JTokenType.Float =>
                                    token
                                        .ToObject<float?>().HasValue
                                            ? (decimal)token.ToObject<float?>()!.Value
                                            : null,
                                JTokenType.Integer =>
                                    (decimal?)(token.ToObject<int?>() ?? 0),
                                JTokenType.String =>
                                    DataUtility.ConvertToDecimal(
                                        owner,
                                        executionOptions,
                                        token
                                            .ToObject<string>())
                                    , // Including null for empty string.
                                _ => throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenjuy059",
                                    $"Unexpected value for data format '{fieldType.DataFormat}': '{token}'.")
                            };

                            // A null amount stays null; otherwise it is divided by 100, so 250
                            // becomes 2.5.
                            newValue = pd is not null
                                ? pd / scaleFactor
                                : null;
                            break;
                        }
                    case DataFormat.DurationToSeconds:
                        if (token is not null
                            && token.Type == JTokenType.String)
                        {
                            // TimeSpan or ISO 8601 text becomes whole seconds with fractions
                            // dropped. Example: "01:30:00" and "PT1H30M" become 5400. Unparseable
                            // text or a non-string token gives null.
                            newValue = JsonFieldConversion.TryParseDuration(
                                    token.Value<string>(),
                                    out var ts)
                                ? (long)ts.TotalSeconds
                                : null;
                        }
                        else
                        {
                            newValue = null;
                        }

                        break;
                    default:
                        // A format value without a case here stops the conversion with an error
                        // naming that format.
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy060",
                            $"Unspecified conversion for data format '{fieldType.DataFormat}'.");
                }
            }
            else if (token is JArray jaf
                     && fieldType.Type == typeof(string))
            {
                // Only string fields without a format get here. Values are joined with a comma and
                // a space, so [1,"x"] becomes "1, x".
                newValue = StringifyFormat.JoinNull(", ",
                    token
                        .Values<object>());
            }
            else
            {
                object? realValue;

                if (token is JValue valueJToken)
                {
                    // Empty text counts as no value for every target type, before any conversion
                    // is tried.
                    if (valueJToken.Type == JTokenType.String)
                    {
                        string? stringValue =
                            valueJToken
                                .Value<string>();

                        if (string.IsNullOrEmpty(stringValue))
                        {
                            realValue = null;
                        }
                        else if (fieldType.Type == typeof(bool) || fieldType.Type == typeof(bool?))
                        {
                            // Boolean fields accept "0" and "1" in addition to the text that
                            // ToObject understands.
                            if (stringValue == "0")
                            {
                                realValue = false;
                            }
                            else if (stringValue == "1")
                            {
                                realValue = true;
                            }
                            else
                            {
                                realValue = token.ToObject(fieldType.Type);
                            }
                        }
                        else
                        {
                            realValue = token.ToObject(fieldType.Type);
                        }
                    }
                    else if (valueJToken.Type == JTokenType.Float)
                    {
                        // A JSON float bound for a 16, 32 or 64-bit integer field is refused
                        // rather than truncated, so 1.5 for an int column raises an error naming
                        // the field and the value.
                        if (fieldType.Type == typeof(short) || fieldType.Type == typeof(short?) ||
                            fieldType.Type == typeof(int) || fieldType.Type == typeof(int?) ||
                            fieldType.Type == typeof(long) || fieldType.Type == typeof(long?))
                        {
                            var e = new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy061",
                                $"The data type of '{fieldType.Name}' ({fieldType.Type.GetReadableName()}) is missing precision, which results in the value being truncated. Value '{valueJToken.Value}'.");

                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-odata-extract-field-name",
                                fieldType.Name);

                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-odata-extract-field-path",
                                fieldType.Path);

                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-odata-extract-field-type-name",
                                fieldType.Type.FullName);

                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-odata-extract-table-full-name",
                                objectDefinition?.GetFullQualifiedName(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep));

                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                "draritix-exception-partition",
                                partitionCode);

                            throw e;
                        }

                        realValue = token.ToObject(fieldType.Type);
                    }
                    else
                    {
                        // Integers, booleans, dates and other scalars are handed straight to
                        // ToObject for the field's type.
                        realValue = token.ToObject(fieldType.Type);
                    }
                }
                else if (token is JProperty jp)
                {
                    // A property converts its value, with the same empty-text rule as plain
                    // values.
                    if (jp.Value.Type == JTokenType.String)
                    {
                        realValue = string.IsNullOrEmpty(jp.Value
                                .Value<string>())
                            ? null
                            : jp.Value.ToObject(fieldType.Type);
                    }
                    else
                    {
                        realValue = jp.Value.ToObject(fieldType.Type);
                    }
                }
                else if (token is JObject obj)
                {
                    // An object is passed on as the token itself, leaving its handling to the
                    // converter and the cleaning steps.
                    realValue = token;
                }
                else
                {
                    // Arrays for non-string fields and any other token type end here.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenjuy062",
                        $"Unsupported JToken type {token.GetType().Name}.");
                }

                // The converter prepared in GetJsonWalkInfoList, when set, sees the raw converted
                // value first; general cleaning and then optional provider cleaning follow.
                if (fieldType.Converter != null)
                {
                    newValue = fieldType.Converter(realValue);
                }
                else
                {
                    newValue = realValue;
                }

                newValue = self.CleanFieldValue(
                    owner,
                    executionOptions,
                    fieldType,
                    newValue);

                if (providerCanCleanSpecific)
                {
                    newValue = self
                        .CleanFieldValueProviderSpecific(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            fieldType,
                            newValue,
                            objectDefinition,
                            callSafeNameOverrule);
                }
            }

            // The check also covers values from the DataFormat branches, which skip the converter
            // and both cleaning steps.
            self.CheckFieldValue(
                owner,
                executionOptions,
                sqlExecutionStep,
                fieldType,
                newValue,
                objectDefinition);

            return newValue;
        }
        catch (Exception ex)
        {
            // Every failure in the try, including the errors thrown on purpose above, is wrapped
            // with the field name and the simplified type name.
            string? jsonContent;
            string? messageExceptionChecking;
            Exception wrappingException;

            string fieldTypeName = DataBasicUtility.GetSimplifiedTypeName(
                owner,
                executionOptions,
                fieldType.Type);

            try
            {
                // Turning the token into text can itself fail; then a different exception is built
                // without the value, carrying the text error message instead.
                jsonContent = token.ToString();

                messageExceptionChecking = null;

                wrappingException =
                    new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgenjuy063",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_juy020_msg_par2"),
                            fieldType.Name,
                            fieldTypeName),
                        parameter1:
                        jsonContent is null
                            ? null
                            : jsonContent.CutOutWithEllipsis(128),
                        innerException: ex);
            }
            catch (Exception tex)
            {
                jsonContent = null;
                messageExceptionChecking = tex.Message;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Parse exception when converting to string: {messageExceptionChecking}",
                    "itgenjuy064");

                wrappingException =
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenjuy065",
                        $"Can't convert field '{fieldType.Name}' with non-parseable value to type '{fieldTypeName}'.",
                        innerException: ex);

                wrappingException.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-odata-extract-field-exception",
                    messageExceptionChecking);
            }

            // The remaining details are added to whichever exception was built; the value entry is
            // null when the token text couldn't be produced.
            wrappingException.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-extract-field-value",
                jsonContent);

            wrappingException.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-extract-field-name",
                fieldType.Name);

            wrappingException.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-extract-field-path",
                fieldType.Path);

            wrappingException.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-extract-field-type-name",
                fieldTypeName);

            wrappingException.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-extract-table-overrule",
                callSafeNameOverrule);

            wrappingException.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-extract-table-full-name",
                objectDefinition?.GetFullQualifiedName(
                    owner,
                    executionOptions,
                    sqlExecutionStep));

            wrappingException.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-exception-partition",
                partitionCode);

            throw wrappingException;
        }
    }

    /// <summary>
    /// Builds the request body tree for an insert or update from a parameter list checked against
    /// the object's columns. Each parameter is matched to a column by name, its value is converted
    /// by DataFormat or by the type in allFieldTypes, and it is stored under the column's update
    /// path, source path or name, in that order of preference. A ListParameter becomes a sequence
    /// of child trees built by this same overload for the listed object type.
    /// </summary>
    public static Tree<string, object?> ParametersToTree(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IJsonConsumingProvider self,
        string fullQualifiedName,
        ParameterList parameterList,
        JsonDatabaseColumnDefinitionCollection allFields,
        Dictionary<string, (Type type, string? format)> allFieldTypes)
    {
        Tree<string, object?> result =
            new Tree<string, object?>();

        foreach (var parameter in parameterList)
        {
            string originalFieldName = parameter.Name;

            try
            {
                // Matching uses the SQL column name comparer; SingleOrDefault throws when two
                // columns match the same name.
                var field =
                    allFields.Fields
                        .Where(
                            aa =>
                                SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName))
                        .SingleOrDefault();

                string fieldUpdatePath;
                object? subResult;
                if (parameter is ListParameter lp)
                {
                    // The list type is resolved through the provider's metadata to describe the
                    // child object.
                    string childListType = lp.ListType;

                    (ActionResultStatus actionResultStatus, DataContainerColumnMetadata columns, string, string, string) childMetadata = self.GetObjectMetadata(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        childListType,
                        false);

                    // A missing column set or a status that isn't a success stops the write, since
                    // the child object can't be described.
                    if (childMetadata.columns is null
                        || !childMetadata.actionResultStatus.IsSuccessState())
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy067",
                            $"Requesting the metadata for object '{childListType}' resulted in an invalid status.");
                    }

                    var fc =
                        childMetadata
                            .columns
                            .FirstOrDefault();

                    // The object definition is taken from the first metadata entry; a null
                    // definition throws next.
                    var listObjectDefinition = fc.Value;

                    if (listObjectDefinition is null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy070",
                            $"Can't find object '{childListType}'.");
                    }

                    // A list parameter is stored under its own name, which the path walk below
                    // still splits on dots.
                    fieldUpdatePath =
                        parameter.Name;

                    // A value that isn't an array of parameter lists gives a null entry in the
                    // tree.
                    var childParameters = lp.Value as ParameterList[];

                    if (childParameters is not null)
                    {
                        // The Select isn't materialized, so each child tree is built only when the
                        // stored sequence is enumerated later, outside this loop's catch. Children
                        // get a fresh column collection and an empty type map, so their values are
                        // stored unconverted unless a DataFormat applies.
                        subResult = childParameters
                            .Select(
                                aa => ParametersToTree(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    self,
                                    listObjectDefinition.GetFullQualifiedName(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep),
                                    aa,
                                    new JsonDatabaseColumnDefinitionCollection(
                                        owner,
                                        executionOptions,
                                        listObjectDefinition.GetFields(
                                            owner, executionOptions, sqlExecutionStep)),
                                    new Dictionary<string, (Type type, string? format)>()));
                    }
                    else
                    {
                        subResult = null;
                    }
                }
                else
                {
                    if (field is null)
                    {
                        // An unknown name fails with similar column names offered as a hint; when
                        // none are close the hint part of the message is empty.
                        string? hints = 
                            GetHintsForColumn(
                                owner,
                                executionOptions,
                                allFields,
                                originalFieldName);

                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenjuy073",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_unknown_column_with_tip_par3"),
                                originalFieldName,
                                fullQualifiedName,
                                string.IsNullOrEmpty(hints)
                                ?string.Empty
                                : " " + StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_unknown_column_tip_par1"),
                                    hints)
                                ));
                    }

                    var fieldName =
                        field.Name;

                    if (field.DataFormat is not null)
                    {
                        // Only the formats with a case below are written; any other, including the
                        // sorted string variant, reaches the default and throws.
                        switch (field.DataFormat)
                        {
                            case DataFormat.ArrayAsCommaSeparatedString:
                                {
                                    string? commaSeparatedString = parameter.Value is not null
                                        ? DataBasicUtility.ConvertToString(
                                            owner,
                                            executionOptions,
                                            parameter.Value!)
                                        : null;

                                    // Text "a,b" becomes the array ["a","b"]; null or empty text
                                    // gives null. Pieces are not trimmed.
                                    subResult = !string.IsNullOrEmpty(commaSeparatedString)
                                        ? commaSeparatedString!.Split(',')
                                        : null;
                                }
                                break;
                            case DataFormat.ArrayAsCommaSeparatedInt64
                                or DataFormat.ArrayAsSortedCommaSeparatedInt64:
                                {
                                    string? commaSeparatedString = parameter.Value is not null
                                        ? DataBasicUtility.ConvertToString(
                                            owner,
                                            executionOptions,
                                            parameter.Value!)
                                        : null;

                                    if (!String.IsNullOrEmpty(commaSeparatedString))
                                    {
                                        // Each piece is converted to a long, so "3,1,2" becomes
                                        // [3,1,2], or [1,2,3] for the sorted variant.
                                        var longs = commaSeparatedString!
                                            .Split(',')
                                            .Select(
                                                aa =>
                                                    DataUtility.ConvertToLong(
                                                        owner,
                                                        executionOptions,
                                                        aa))
                                            .ToList();

                                        if (field.DataFormat is DataFormat.ArrayAsSortedCommaSeparatedInt64)
                                        {
                                            longs.Sort();
                                        }

                                        subResult = longs.ToArray();
                                    }
                                    else
                                    {
                                        subResult = null;
                                    }
                                }
                                break;
                            case DataFormat.CentsToDecimal:
                                {
                                    if (parameter.Value is not null)
                                    {
                                        if (parameter.Value is decimal dv)
                                        {
                                            // Decimal amounts become whole cents, with the cast
                                            // dropping any remaining fraction: 19.995 gives 1999.
                                            // A result outside the int range throws
                                            // OverflowException.
                                            int ci = (int)(dv * 100M);

                                            subResult =
                                                ci;
                                        }
                                        else if (parameter.Value is int iv)
                                        {
                                            // Whole numbers are scaled in checked arithmetic, so a
                                            // value above int.MaxValue / 100 throws
                                            // OverflowException instead of wrapping around.
                                            int ci = checked(iv * 100);

                                            subResult =
                                                ci;
                                        }
                                        else
                                        {
                                            throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgenjuy076",
                                                $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                                        }
                                    }
                                    else
                                    {
                                        subResult =
                                            null;
                                    }
                                }
                                break;
                            default:
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenjuy078",
                                    $"Unsupported data format '{field.DataFormat}' on field '{field.Name}' while inserting/updating '{fullQualifiedName}'.");
                        }
                    }
                    else
                    {
                        // Without a format, a type registered for the column name converts the
                        // value with its format string; otherwise the value is stored unchanged.
                        if (allFieldTypes.TryGetValue(fieldName, out var fieldTypeInfo)
                            && fieldTypeInfo.type is not null)
                        {
                            subResult = DataUtility.ConvertTo(
                                owner,
                                executionOptions,
                                fieldTypeInfo.type,
                                parameter.Value,
                                fieldTypeInfo.format,
                                false);
                        }
                        else
                        {
                            subResult = parameter.Value;
                        }
                    }

                    // Update path first, then source path, then the column name; the first
                    // non-empty one is used.
                    fieldUpdatePath =
                        field.UpdatePath;

                    if (string.IsNullOrEmpty(fieldUpdatePath))
                    {
                        fieldUpdatePath =
                            field.SourcePath;
                    }

                    if (string.IsNullOrEmpty(fieldUpdatePath))
                    {
                        fieldUpdatePath =
                            field.Name;
                    }
                }

                // Every part except the last names an intermediate object, optionally indexed with
                // brackets; the last part holds the value.
                string[] pathParts =
                    fieldUpdatePath.Split(PathSeparator);

                Tree<string, object?> node =
                    result;

                foreach (var arrayPart in
                         pathParts.Take(pathParts.Length - 1))
                {
                    // A bracket makes this level an array of child trees: "lines[2]" refers to
                    // element 2 of property "lines".
                    int openingSpecifier = arrayPart.IndexOf('[');

                    if (openingSpecifier >= 0)
                    {
                        int closingSpecifier = arrayPart.IndexOf(']');

                        // The closing bracket must come after the opening one; any text after it
                        // is ignored.
                        if (closingSpecifier < 0 || closingSpecifier < openingSpecifier)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy080",
                                "Invalid property array format '" + arrayPart + "'.");
                        }

                        string arrayProperty =
                            arrayPart.Substring(0, openingSpecifier);

                        string specifiedArrayPositions =
                            arrayPart.Substring(
                                openingSpecifier + 1,
                                closingSpecifier - openingSpecifier - 1);

                        // The text between the brackets must convert to a number, or the next
                        // check throws.
                        var arrayPosition = DataUtility.ConvertToInt32(
                            owner,
                            executionOptions,
                            specifiedArrayPositions);

                        if (arrayPosition is null)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy083",
                                "Invalid array position '" + specifiedArrayPositions + "'.");
                        }

                        List<Tree<string, object?>> items;

                        // The array lives in the Value of a tree node stored under the property
                        // name. A node created for a leaf array holds a List<object?> instead, and
                        // the type check below rejects that mix.
                        if (!node.TryGetValue(arrayProperty, out var itemsTree))
                        {
                            itemsTree =
                                new Tree<string, object?>();

                            node.Add(arrayProperty, itemsTree);
                            items =
                                new List<Tree<string, object?>>();

                            itemsTree.Value =
                                items;
                        }
                        else if (itemsTree.Value is List<Tree<string, object?>> ltree)
                        {
                            items = ltree;
                        }
                        else
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy086",
                                $"Invalid array position '{specifiedArrayPositions}' on property '{arrayProperty}'.");
                        }

                        // Missing slots up to the position are filled with null. Example: an empty
                        // list and position 2 gets two nulls, and the new child then lands at
                        // index 2.
                        int diff = items.Count;

                        while (diff < arrayPosition)
                        {
                            items.Add(null!);
                            diff++;
                        }

                        // A negative position never pads and counts as absent, so a new child is
                        // appended at the end.
                        bool positionExists = arrayPosition >= 0 && arrayPosition < items.Count;

                        Tree<string, object?> subNode;

                        // An existing child at that position is reused, so several parameters
                        // whose paths start with "lines[0]." fill the same element.
                        if (positionExists
                            && items[arrayPosition.Value] is not null)
                        {
                            subNode =
                                items[arrayPosition.Value];
                        }
                        else
                        {
                            subNode =
                                new Tree<string, object?>();

                            if (positionExists)
                            {
                                items[arrayPosition.Value] = subNode;
                            }
                            else
                            {
                                items.Add(
                                    subNode);
                            }
                        }

                        node =
                            subNode;
                    }
                    else
                    {
                        // Plain parts reuse or create a nested node, so parameters sharing a
                        // prefix end up in the same object.
                        if (!node.TryGetValue(arrayPart, out var subNode))
                        {
                            subNode =
                                new Tree<string, object?>();

                            node.Add(arrayPart, subNode);
                        }

                        node =
                            subNode;
                    }
                }

                string lastPathPart =
                    pathParts.Last();

                // The last part can also carry a position; the value then goes into a list of
                // plain values instead of being a named entry.
                int openingSpecifierL = lastPathPart.IndexOf('[');

                if (openingSpecifierL >= 0)
                {
                    int closingSpecifier = lastPathPart.IndexOf(']');

                    if (closingSpecifier < 0 || closingSpecifier < openingSpecifierL)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy089",
                            "Invalid property array format '" + lastPathPart + "'.");
                    }

                    string arrayProperty =
                        lastPathPart.Substring(0, openingSpecifierL);

                    string specifiedArrayPositions =
                        lastPathPart.Substring(
                            openingSpecifierL + 1,
                            closingSpecifier - openingSpecifierL - 1);

                    var arrayPosition = DataUtility.ConvertToInt32(
                        owner,
                        executionOptions,
                        specifiedArrayPositions);

                    if (arrayPosition is null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy092",
                            "Invalid array position '" + specifiedArrayPositions + "'.");
                    }

                    // Leaf arrays hold List<object?>, unlike the intermediate arrays above, so one
                    // property can't serve as both.
                    List<object?> items;

                    if (!node.TryGetValue(arrayProperty, out var itemsTree))
                    {
                        itemsTree =
                            new Tree<string, object?>();

                        node.Add(arrayProperty, itemsTree);

                        items =
                            new List<object?>();

                        itemsTree.Value =
                            items;
                    }
                    else if (itemsTree.Value is List<object?> ltree)
                    {
                        items =
                            ltree!;
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy095",
                            $"Invalid array position '{specifiedArrayPositions}' on property '{arrayProperty}'.");
                    }

                    // A position inside the list overwrites that slot, so a later parameter with
                    // the same path replaces the earlier value.
                    if (arrayPosition < items!.Count)
                    {
                        items[arrayPosition.Value] = subResult;
                    }
                    else
                    {
                        // Beyond the end the list is padded with nulls: a list of 1 and position 3
                        // gets two nulls, and the value lands at index 3.
                        int diffL = items!.Count;

                        while (diffL < arrayPosition)
                        {
                            items.Add(null);
                            diffL++;
                        }

                        items.Add(subResult);
                    }
                }
                else
                {
                    // Without brackets the value is added under the part name in the current node.
                    node.Add(lastPathPart, subResult);
                }
            }
            catch (Exception ex)
            {
                // The parameter's name is attached to any failure, keeping a name already set
                // deeper down.
                ex.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-odata-parameters-to-tree-field-name",
                    originalFieldName);

                throw;
            }
        }

        // Keys of the tree are path parts; values are converted parameter values, sequences of
        // child trees or lists.
        return result;
    }

    /// <summary>
    /// Builds the same kind of tree for a table function call, matching parameters against
    /// tableFunctionParameters instead of columns. Besides the formats of the other overload it
    /// writes dates as yyyyMMdd, yyyy-MM-dd or RFC 3339 text, and converts other values by the
    /// parameter's .NET type name and array flag. A plain parameter is always stored under its
    /// defaulted source, while list parameters build their children with the column-based overload.
    /// </summary>
    public static Tree<string, object?> ParametersToTree(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IJsonConsumingProvider self,
        string fullQualifiedName,
        ParameterList parameterList,
        TableFunctionParameterList? tableFunctionParameters)
    {
        Tree<string, object?> result =
            new Tree<string, object?>();

        foreach (var parameter in parameterList)
        {
            string originalFieldName = parameter.Name;

            try
            {
                // With no parameter list the lookup is null, so every plain parameter fails as
                // unknown.
                var tableFunctionParameter =
                    tableFunctionParameters
                        ?.Where(
                            aa =>
                                SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName))
                        .SingleOrDefault();

                string fieldUpdatePath;
                object? subResult;
                if (parameter is ListParameter lp)
                {
                    string childListType = lp.ListType;

                    (ActionResultStatus actionResultStatus, DataContainerColumnMetadata columns, string, string, string) childMetadata = self.GetObjectMetadata(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        childListType,
                        false);

                    // The same child metadata rules as in the column-based overload apply.
                    if (childMetadata.columns is null
                        || !childMetadata.actionResultStatus.IsSuccessState())
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy068",
                            $"Requesting the metadata for object '{childListType}' resulted in an invalid status.");
                    }

                    var fc =
                        childMetadata
                            .columns
                            .FirstOrDefault();

                    var listObjectDefinition = fc.Value;

                    if (listObjectDefinition is null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy071",
                            $"Can't find object '{childListType}'.");
                    }

                    fieldUpdatePath =
                        parameter.Name;

                    var childParameters = lp.Value as ParameterList[];

                    if (childParameters is not null)
                    {
                        // Children are built lazily by the column-based overload against the child
                        // object's fields.
                        subResult = childParameters
                            .Select(
                                aa => ParametersToTree(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    self,
                                    listObjectDefinition.GetFullQualifiedName(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep),
                                    aa,
                                    new JsonDatabaseColumnDefinitionCollection(
                                        owner,
                                        executionOptions,
                                        listObjectDefinition.GetFields(
                                            owner, executionOptions, sqlExecutionStep)),
                                    new Dictionary<string, (Type type, string? format)>()));
                    }
                    else
                    {
                        subResult = null;
                    }
                }
                else
                {
                    if (tableFunctionParameter is null)
                    {
                        // Hints come from the table function's parameter names.
                        string? hints = 
                            GetHintsForColumn(
                                owner,
                                executionOptions,
                                tableFunctionParameters,
                                originalFieldName);

                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgenjuy074",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_unknown_column_with_tip_par3"),
                                originalFieldName,
                                fullQualifiedName,
                                string.IsNullOrEmpty(hints)
                                ?string.Empty
                                : " " + StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_unknown_column_tip_par1"),
                                    hints)
                                ));
                    }

                    if (tableFunctionParameter.DataFormat is not null)
                    {
                        switch (tableFunctionParameter.DataFormat)
                        {
                            case DataFormat.ArrayAsCommaSeparatedString:
                                {
                                    string? commaSeparatedString = parameter.Value is not null
                                        ? DataBasicUtility.ConvertToString(
                                            owner,
                                            executionOptions,
                                            parameter.Value!)
                                        : null;

                                    subResult = !string.IsNullOrEmpty(commaSeparatedString)
                                        ? commaSeparatedString!.Split(',')
                                        : null;
                                }
                                break;
                            case DataFormat.ArrayAsCommaSeparatedInt64
                                or DataFormat.ArrayAsSortedCommaSeparatedInt64:
                                {
                                    string? commaSeparatedString = parameter.Value is not null
                                        ? DataBasicUtility.ConvertToString(
                                            owner,
                                            executionOptions,
                                            parameter.Value!)
                                        : null;

                                    if (!String.IsNullOrEmpty(commaSeparatedString))
                                    {
                                        var longs = commaSeparatedString!
                                            .Split(',')
                                            .Select(
                                                aa =>
                                                    DataUtility.ConvertToLong(
                                                        owner,
                                                        executionOptions,
                                                        aa))
                                            .ToList();

                                        if (tableFunctionParameter.DataFormat is DataFormat.ArrayAsSortedCommaSeparatedInt64)
                                        {
                                            longs.Sort();
                                        }

                                        subResult = longs.ToArray();
                                    }
                                    else
                                    {
                                        subResult = null;
                                    }
                                }
                                break;
                            case DataFormat.CentsToDecimal:
                                {
                                    if (parameter.Value is not null)
                                    {
                                        if (parameter.Value is decimal dv)
                                        {
                                            int ci = (int)(dv * 100M);

                                            subResult =
                                                ci;
                                        }
                                        else if (parameter.Value is int iv)
                                        {
                                            int ci = checked(iv * 100);

                                            subResult =
                                                ci;
                                        }
                                        else
                                        {
                                            throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgenjuy077",
                                                $"Unsupported data format '{tableFunctionParameter.DataFormat}' on field '{tableFunctionParameter.Name}' while inserting/updating '{fullQualifiedName}'.");
                                        }
                                    }
                                    else
                                    {
                                        subResult =
                                            null;
                                    }
                                }
                                break;
                            case DataFormat.DateTimeAsYYYYMMDD:
                                {
                                    if (parameter.Value is not null)
                                    {
                                        if (parameter.Value is DateTime dv)
                                        {
                                            // Dates are written as eight digits with the invariant
                                            // culture; the time of day and any offset are dropped.
                                            subResult =
                                                dv.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                                        }
                                        else if (parameter.Value is DateTimeOffset dov)
                                        {
                                            subResult =
                                                dov.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgenjuy100",
                                                $"Unsupported data format '{tableFunctionParameter.DataFormat}' on field '{tableFunctionParameter.Name}' while inserting/updating '{fullQualifiedName}'.");
                                        }
                                    }
                                    else
                                    {
                                        subResult =
                                            null;
                                    }
                                }
                                break;
                            case DataFormat.DateTimeAsYYYYMMDDDashed:
                                {
                                    if (parameter.Value is not null)
                                    {
                                        if (parameter.Value is DateTime dv)
                                        {
                                            // Same as above, with dashes between year, month and
                                            // day.
                                            subResult =
                                                dv.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        }
                                        else if (parameter.Value is DateTimeOffset dov)
                                        {
                                            subResult =
                                                dov.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgenjuy101",
                                                $"Unsupported data format '{tableFunctionParameter.DataFormat}' on field '{tableFunctionParameter.Name}' while inserting/updating '{fullQualifiedName}'.");
                                        }
                                    }
                                    else
                                    {
                                        subResult =
                                            null;
                                    }
                                }
                                break;
                            case DataFormat.DateTimeAsRfc3339:
                                {
                                    if (parameter.Value is not null)
                                    {
                                        if (parameter.Value is DateTime dv)
                                        {
                                            // Seconds and the UTC offset are written and fractions
                                            // dropped; for a DateTime the zzz offset comes from
                                            // the local time zone, for a DateTimeOffset from its
                                            // own offset.
                                            subResult =
                                                dv.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
                                        }
                                        else if (parameter.Value is DateTimeOffset dov)
                                        {
                                            subResult =
                                                dov.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            throw new DraritixSystemException(
                                                owner,
                                                executionOptions,
                                                "itgenjuy102",
                                                $"Unsupported data format '{tableFunctionParameter.DataFormat}' on field '{tableFunctionParameter.Name}' while inserting/updating '{fullQualifiedName}'.");
                                        }
                                    }
                                    else
                                    {
                                        subResult =
                                            null;
                                    }
                                }
                                break;
                            default:
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenjuy099",
                                    $"Unsupported data format '{tableFunctionParameter.DataFormat}' on field '{tableFunctionParameter.Name}' while inserting/updating '{fullQualifiedName}'.");
                        }
                    }
                    else
                    {
                        // A declared .NET type name drives the conversion, together with the array
                        // flag; no format string is used here.
                        if (!String.IsNullOrEmpty(tableFunctionParameter.DotnetDataType))
                        {
                            subResult = DataUtility.ConvertTo(
                                owner,
                                executionOptions,
                                tableFunctionParameter.DotnetDataType,
                                parameter.Value,
                                null,
                                tableFunctionParameter.IsArray);
                        }
                        else
                        {
                            subResult = parameter.Value;
                        }
                    }

                    // The path is the parameter's defaulted source, with no fallback chain as in
                    // the column-based overload.
                    fieldUpdatePath =
                        tableFunctionParameter.SourceDefaulted;
                }

                // From here the path walk follows the column-based overload step for step.
                string[] pathParts =
                    fieldUpdatePath.Split(PathSeparator);

                Tree<string, object?> node =
                    result;

                foreach (var arrayPart in
                         pathParts.Take(pathParts.Length - 1))
                {
                    int openingSpecifier = arrayPart.IndexOf('[');

                    if (openingSpecifier >= 0)
                    {
                        int closingSpecifier = arrayPart.IndexOf(']');

                        if (closingSpecifier < 0 || closingSpecifier < openingSpecifier)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy081",
                                "Invalid property array format '" + arrayPart + "'.");
                        }

                        string arrayProperty =
                            arrayPart.Substring(0, openingSpecifier);

                        string specifiedArrayPositions =
                            arrayPart.Substring(
                                openingSpecifier + 1,
                                closingSpecifier - openingSpecifier - 1);

                        var arrayPosition = DataUtility.ConvertToInt32(
                            owner,
                            executionOptions,
                            specifiedArrayPositions);

                        if (arrayPosition is null)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy084",
                                "Invalid array position '" + specifiedArrayPositions + "'.");
                        }

                        List<Tree<string, object?>> items;

                        if (!node.TryGetValue(arrayProperty, out var itemsTree))
                        {
                            itemsTree =
                                new Tree<string, object?>();

                            node.Add(arrayProperty, itemsTree);
                            items =
                                new List<Tree<string, object?>>();

                            itemsTree.Value =
                                items;
                        }
                        else if (itemsTree.Value is List<Tree<string, object?>> ltree)
                        {
                            items = ltree;
                        }
                        else
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjuy087",
                                $"Invalid array position '{specifiedArrayPositions}' on property '{arrayProperty}'.");
                        }

                        // Missing slots are padded with null in the same way, so position 2 in an
                        // empty list puts the child at index 2.
                        int diff = items.Count;

                        while (diff < arrayPosition)
                        {
                            items.Add(null!);
                            diff++;
                        }

                        bool positionExists = arrayPosition >= 0 && arrayPosition < items.Count;

                        Tree<string, object?> subNode;

                        if (positionExists
                            && items[arrayPosition.Value] is not null)
                        {
                            subNode =
                                items[arrayPosition.Value];
                        }
                        else
                        {
                            subNode =
                                new Tree<string, object?>();

                            if (positionExists)
                            {
                                items[arrayPosition.Value] = subNode;
                            }
                            else
                            {
                                items.Add(
                                    subNode);
                            }
                        }

                        node =
                            subNode;
                    }
                    else
                    {
                        if (!node.TryGetValue(arrayPart, out var subNode))
                        {
                            subNode =
                                new Tree<string, object?>();

                            node.Add(arrayPart, subNode);
                        }

                        node =
                            subNode;
                    }
                }

                string lastPathPart =
                    pathParts.Last();

                int openingSpecifierL = lastPathPart.IndexOf('[');

                if (openingSpecifierL >= 0)
                {
                    int closingSpecifier = lastPathPart.IndexOf(']');

                    if (closingSpecifier < 0 || closingSpecifier < openingSpecifierL)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy090",
                            "Invalid property array format '" + lastPathPart + "'.");
                    }

                    string arrayProperty =
                        lastPathPart.Substring(0, openingSpecifierL);

                    string specifiedArrayPositions =
                        lastPathPart.Substring(
                            openingSpecifierL + 1,
                            closingSpecifier - openingSpecifierL - 1);

                    var arrayPosition = DataUtility.ConvertToInt32(
                        owner,
                        executionOptions,
                        specifiedArrayPositions);

                    if (arrayPosition is null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy093",
                            "Invalid array position '" + specifiedArrayPositions + "'.");
                    }

                    List<object?> items;

                    if (!node.TryGetValue(arrayProperty, out var itemsTree))
                    {
                        itemsTree =
                            new Tree<string, object?>();

                        node.Add(arrayProperty, itemsTree);

                        items =
                            new List<object?>();

                        itemsTree.Value =
                            items;
                    }
                    else if (itemsTree.Value is List<object?> ltree)
                    {
                        items =
                            ltree!;
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenjuy096",
                            $"Invalid array position '{specifiedArrayPositions}' on property '{arrayProperty}'.");
                    }

                    // The same rule as in the other overload: overwrite inside the list, pad with
                    // nulls beyond it.
                    if (arrayPosition < items!.Count)
                    {
                        items[arrayPosition.Value] = subResult;
                    }
                    else
                    {
                        int diffL = items!.Count;

                        while (diffL < arrayPosition)
                        {
                            items.Add(null);
                            diffL++;
                        }

                        items.Add(subResult);
                    }
                }
                else
                {
                    node.Add(lastPathPart, subResult);
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-odata-parameters-to-tree-field-name",
                    originalFieldName);

                throw;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns hints for potentially misspelt column names.
    /// </summary>
    /// <param name="owner">Database handling this request.</param>
    /// <param name="executionOptions">Options to use during the execution of the request.</param>
    /// <param name="fields">Column names to search through.</param>
    /// <param name="fieldName">User specified field name.</param>
    /// <param name="maxLengthHints">Maximum text lenth of the hints string to return.</param>
    public static string? GetHintsForColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonDatabaseColumnDefinitionCollection? fields,
        string fieldName,
        int maxLengthHints = 128)
    {
        // A null collection passes null names on, leaving the outcome to GetSimilarAlternatives.
        var columnNames = fields?.Fields
            .Select(
                aa => aa.Name)
            .ToArray();

        // The limit is forwarded so the hint text stays short enough for an error message.
        return fieldName.GetSimilarAlternatives(
            owner,
            executionOptions,
            columnNames,
            maxLengthHints:
            maxLengthHints);
    }

    /// <summary>
    /// Returns hints for potentially misspelt column names.
    /// </summary>
    /// <param name="owner">Database handling this request.</param>
    /// <param name="executionOptions">Options to use during the execution of the request.</param>
    /// <param name="tableFunctionParameters">Column names to search through.</param>
    /// <param name="name">User specified field name.</param>
    /// <param name="maxLengthHints">Maximum text lenth of the hints string to return.</param>
    public static string? GetHintsForColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableFunctionParameterList? tableFunctionParameters,
        string name,
        int maxLengthHints = 128)
    {
        // Same as the column overload, using the parameter names.
        var columnNames = tableFunctionParameters?
            .Select(
                aa =>
                    aa.Name)
            .ToArray();

        return name.GetSimilarAlternatives(
            owner,
            executionOptions,
            columnNames,
            maxLengthHints:
            maxLengthHints);
    }


    /// <summary>
    /// Fill the required type information to walk through the result columns during reading.
    /// </summary>
    /// <param name="owner">Database used to retrieve.</param>
    /// <param name="executionOptions">Options to use during the execution of the request.</param>
    /// <param name="allFields">All fields (physical, virtual and post-processed).</param>
    /// <returns>Walk paths, used to clearly see unmapped data in the JSON-file.</returns>
    public static List<JsonWalkInfo> GetJsonWalkInfoList(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonDatabaseColumnDefinitionCollection allFields)
    {
        // The capacity covers every field, an upper bound since fields with a getter are skipped.
        List<JsonWalkInfo> result = new List<JsonWalkInfo>(allFields.Count);

        // Only fields without a getter are read from JSON; fields with a getter are filled later
        // by FillInPseudoColumnsDuringProcess.
        var noGetValueFields =
            allFields.Fields
                .Where(
                    aa =>
                        aa.GetValue is null);

        foreach (var field in noGetValueFields)
        {
            // The checked .NET type name is resolved to a Type; a name that can't be resolved
            // throws.
            var fieldType = TypeUtility.GetType(
                owner,
                executionOptions,
                field.DotnetDataTypeChecked,
                true);

            if (fieldType is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenjuy097",
                    $"To type can't be determined.",
                    parameter1: field.DotnetDataTypeChecked);
            }

            // The converter is built for the field and its resolved type; ExtractAndConvertField
            // applies it to the raw value.
            var converter = TypeUtility.GetTypeConverter(
                owner,
                executionOptions,
                field,
                fieldType,
                null,
                null
            );

            // The walk info records name, source path, type name, data format, resolved type,
            // nullability, converter and the field itself, in that argument order.
            JsonWalkInfo fi = new JsonWalkInfo(
                field.Name,
                field.SourcePath,
                field.DotnetDataTypeChecked,
                field.DataFormat,
                fieldType,
                field.Nullable,
                converter,
                field);

            result.Add(fi);
        }

        return result;
    }

    /// <summary>
    /// JSON whitelist filter to stop processing when reaching the end, other values are JSON.NET-internal type information. 
    /// </summary>
    private static readonly HashSet<JTokenType> IgnoreJsonTokenTypes = new HashSet<JTokenType>(
        new JTokenType[]
        {
            JTokenType.Boolean, JTokenType.Date, JTokenType.Float, JTokenType.Guid,
            JTokenType.Integer,
            JTokenType.String,
            JTokenType.TimeSpan, JTokenType.Uri
        });

    /// <summary>
    /// Yields the scalar tokens under container that take part in the unmapped check. Objects and
    /// properties are walked recursively, arrays are never entered. A scalar is yielded when the
    /// rules don't let its property name end an excluded path, or when its path, minus the ignored
    /// prefix, is included in the usage check. The caller removes the scalars its fields read, and
    /// whatever remains is reported as unmapped.
    /// </summary>
    private static IEnumerable<JToken> EnumerateContainers(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonCheckRules? jsonCheckRules,
        int pathPrefixLengthToIgnore,
        JContainer container,
        int recursionLevel = 0)
    {
        if (IgnoreJsonTokenTypes.Contains(container.Type)
            && jsonCheckRules.IsPathIncludedInUsageCheck(owner, executionOptions, pathPrefixLengthToIgnore, container.Path))
        {
            yield return container;
        }

        // A property is a container whose one child is its value, so the property name checked
        // below belongs to the scalar's own property.
        foreach (JToken token in container.Children())
        {
            // Sometimes the amount and type of nesting varies.
            // This cuts it off.
            if (IgnoreJsonTokenTypes.Contains(token.Type)
                && (!
                        jsonCheckRules!.CanNameEndAnExcludedPath(
                            owner,
                            executionOptions,
                            (container as JProperty)?.Name)
                    || jsonCheckRules.IsPathIncludedInUsageCheck(owner, executionOptions, pathPrefixLengthToIgnore, token.Path)))
            {
                yield return token;
                continue;
            }

            // Arrays and non-container tokens stop the descent here, so scalars that failed the
            // test above are neither yielded nor walked.
            if (token is not JContainer containerChild || containerChild.Type == JTokenType.Array)
            {
                continue;
            }

            // Nested results are passed up one by one, so the recursion depth follows the depth of
            // the JSON.
            foreach (JToken nested in EnumerateContainers(
                         owner,
                         executionOptions,
                         jsonCheckRules,
                         pathPrefixLengthToIgnore,
                         containerChild,
                         recursionLevel + 1)) yield return nested;
        }
    }
}
