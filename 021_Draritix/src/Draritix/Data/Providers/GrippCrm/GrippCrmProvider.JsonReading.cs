/*
 * Reads responses from the remote CRM API into rows and builds the requests that feed it. The two
 * field-conversion overrides blank out a special string form before the base converter sees it.
 * BuildServerFilters translates a query's filters into server-side filter parameters and reports
 * through its out flag whether every filter could be sent. FetchFileContents sends one batch
 * request of content calls for rows that carry a file id and copies the returned name and data
 * back onto those rows by position. ReadDataFromJsonToken sorts the per-call error entries of a
 * response into ignorable ones, which are logged, and real ones, which are thrown. It then turns
 * the remaining result into rows in one of several shapes, appending to the caller's row list and
 * raising rowsRetrieved and the session IO counters as it goes.
 */
namespace Draritix.Data.Providers.GrippCrm;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;

public partial class GrippCrmProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Newtonsoft path: a string token starting with "0000-" (ordinal comparison) becomes null
    /// instead of being converted. Every other token, including other strings, goes unchanged to
    /// the base converter.
    /// </summary>
    protected override object ExtractAndConvertField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        ParameterList parameters,
        JsonWalkInfo fieldType,
        JToken token,
        string partitionCode,
        bool providerCanCleanSpecific,
        string? callSafeNameOverrule)
    {
        // Only string tokens are inspected, so numbers, booleans, objects and arrays are never
        // nulled here.
        if (token.Type == JTokenType.String)
        {
            // ToObject<string> can yield null; the "?? false" sends that case on to the base
            // converter rather than returning null here.
            if (token.ToObject<string>()?.StartsWith("0000-", StringComparison.Ordinal) ?? false)
            {
                return null;
            }
        }

        return base.ExtractAndConvertField(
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
            callSafeNameOverrule);
    }
    
    /// <summary>
    /// System.Text.Json counterpart of the override above, applying the same "0000-" rule so that
    /// both JSON readers give the same result for the same text.
    /// </summary>
    protected override object? ExtractAndConvertField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        ParameterList parameters,
        JsonWalkInfo fieldType,
        JsonNode token,
        string partitionCode,
        bool providerCanCleanSpecific,
        string? callSafeNameOverrule)
    {
        // Only value nodes are checked; JsonObject and JsonArray nodes go straight to the base
        // converter.
        if (token is JsonValue jsonValue)
        {
            // TryGetValue<string> fails for values that are not strings, such as numbers, so those
            // fall through to the base converter as well.
            if (jsonValue.TryGetValue<string>(out string? str) && str.StartsWith("0000-", StringComparison.Ordinal))
            {
                return null;
            }
        }

        return base.ExtractAndConvertField(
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
            callSafeNameOverrule);
    }
    
    /// <summary>
    /// Recursively reports whether any string inside the value has leading or trailing whitespace.
    /// The string case must stay before the IEnumerable case because a string is itself enumerable
    /// and would otherwise be walked char by char, and chars hit the default false. A null value
    /// matches no type pattern and returns false.
    /// </summary>
    private static bool ContainsUntrimmedText(object i)
    {
        switch (i)
        {
        case string str:
            
            // Whitespace is detected by comparing lengths: " abc" has length 4 but trims to length
            // 3, so it counts as untrimmed.
            return str.Length != str.Trim()
                       .Length;
        case IEnumerable enumerable:
            
            // For a list value, such as one used with IN, a single padded element is enough to
            // make the whole value count as untrimmed. Nested lists are searched recursively.
            return enumerable.Cast<object>().Any(ContainsUntrimmedText);
        default:
            return false;
        }
    }
    
    /// <summary>
    /// Starts from an empty parameter list and adds one entry per filter that the server can take.
    /// Any filter that is skipped sets queryObjectFullyAppliedByServerSideFilters to false, so a
    /// true result means the returned parameters express the whole query object.
    /// </summary>
    private Request.FilterParams BuildServerFilters(GrippCrmObjectDefinition grippObject, QueryObject? queryObject, out bool queryObjectFullyAppliedByServerSideFilters)
    {
        Request.FilterParams filterParams = new ();
        // The flag starts out optimistic, and each rejection below clears it.
        queryObjectFullyAppliedByServerSideFilters = true;
        
        // With no query object or no filters there is nothing to send, so an empty list comes back
        // and the flag stays true.
        if (queryObject == null || !queryObject.HasAnyFilter)
        { 
            return filterParams;
        }
        
        // Only queries whose filters are all joined by AND are translated. Otherwise no filter at
        // all is sent and the flag is false.
        if (!queryObject.AreAllFiltersAnd)
        { 
            queryObjectFullyAppliedByServerSideFilters = false;
            
            return filterParams;
        }

        foreach (SimpleFilter simpleFilter in queryObject.GetAllFilters())
        {
            // A filter on an unknown field or on a field not marked as server-filterable is
            // skipped. The loop still goes on to the remaining filters.
            if (simpleFilter.Field == null || !simpleFilter.Field.CanFilterServerSide)
            {
                queryObjectFullyAppliedByServerSideFilters = false;
                
                continue;
            }
            
            object? parameterValue = simpleFilter.Value;

            // A field counts as an id when its source path ends in ".id", compared ordinally. For
            // example, "company.id" matches but "company.ID" does not.
            bool isFieldId = simpleFilter.Field.SourcePath != null && simpleFilter.Field.SourcePath.EndsWith(".id", StringComparison.Ordinal);
            bool isString = simpleFilter.Field.DotnetDataTypeChecked == "string";

            // Maps the compare operator onto the server's filter type name. IsNull depends on the
            // filter value: true gives "isnull", false gives "isnotnull", and a non-bool value
            // gives null. Contains shares "like" with Like, and any operator that is not listed
            // gives null, which rejects the filter further down.
            string? filterType = simpleFilter.CompareOperator switch
                                 {
                                     CompareOperator.Equals => "equals",
                                     CompareOperator.NotEqual => "notequals",                  
                                     CompareOperator.In => "in", 
                                     CompareOperator.NotIn => "notin", 
                                     CompareOperator.Between => "between",  
                                     CompareOperator.IsNull => simpleFilter.Value is bool parameterBool ? (parameterBool ? "isnull" : "isnotnull") : null,
                                     CompareOperator.MoreThanOrEqual => "greaterequals", 
                                     CompareOperator.MoreThan => "greater",       
                                     CompareOperator.LessThanOrEqual => "lessequals",    
                                     CompareOperator.LessThan => "less",                  
                                     CompareOperator.Like => "like",             
                                     CompareOperator.Contains => "like", 
                                     _ => null
                                 }; 

            // Contains is turned into a like pattern by wrapping the value, so abc becomes
            // "%abc%". A Like filter passes its value unchanged.
            if (simpleFilter.CompareOperator == CompareOperator.Contains)
            {
                parameterValue = $"%{parameterValue}%";
            }
            
            // Id fields keep only equals, isnull and isnotnull. For example, an In or Between
            // filter on "x.id" is dropped and left unapplied.
            if (!string.IsNullOrEmpty(filterType) && filterType != "equals" && filterType != "isnull" && filterType != "isnotnull" && isFieldId)
            {
                filterType = null;
            }
            
            // String fields keep only equals, in and like. This also drops isnull, isnotnull,
            // between and the range comparisons on strings.
            if (!string.IsNullOrEmpty(filterType) && filterType != "equals" && filterType != "in" && filterType != "like" && isString)
            {
                filterType = null;
            }
            
            // Like patterns containing an underscore are not sent. This also catches Contains,
            // because its value has already been wrapped: "a_b" became "%a_b%" and is rejected
            // here.
            if (!string.IsNullOrEmpty(filterType) && filterType == "like")
            {
                if (parameterValue?.ToString()?.Contains('_') ?? false)
                {
                    filterType = null;
                }
            }

            // A string filter whose value, or any element of its list value, has surrounding
            // whitespace is not sent to the server.
            if (!string.IsNullOrEmpty(filterType) && isString)
            {
                if (ContainsUntrimmedText(parameterValue))
                {
                    filterType = null;
                }
            }
            
            // Every rejection above ends here: the filter is skipped and the flag records that the
            // query was not fully applied.
            if (string.IsNullOrEmpty(filterType))
            {
                queryObjectFullyAppliedByServerSideFilters = false;
                
                continue;
            }

            // The server field name is chosen in this order: SourceAdditionalInfo1 if set, then
            // SourcePath, then the column Name. It is prefixed with the object's class name and a
            // dot, so class "x" with SourcePath "company.id" gives "x.company.id".
            string fieldNameSource = !string.IsNullOrEmpty(simpleFilter.Field.SourceAdditionalInfo1)
                                         ? simpleFilter.Field.SourceAdditionalInfo1
                                         : !string.IsNullOrEmpty(simpleFilter.Field.SourcePath)
                                             ? simpleFilter.Field.SourcePath
                                             : simpleFilter.Field.Name;

            // The filter's second value is forwarded unchanged whatever the filter type is. The
            // first value may be the wrapped Contains pattern built above.
            filterParams.Add(
                new Request.FilterParam(
                    grippObject.GrippClassName + "." + fieldNameSource,
                    filterType,
                    parameterValue,
                    simpleFilter.Value2));
        }

        return filterParams;
    }
    
    /// <summary>
    /// Fills in file contents for the given rows using one batch request instead of one request per
    /// file. Only rows with a non-null "id" take part. Responses are matched back to those rows
    /// purely by position, so request order and response order must agree.
    /// </summary>
    private void FetchFileContents(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        List<NamedArray> workArrays,
        List<JsonWalkInfo> currentWalkInfos,
        string? currentUrl,
        Dictionary<string, string> inHeaders,
        string basePath,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject,
        ParameterList parameters,
        AdditionalResultInformation additionalResultInformation,
        string? callSafeNameOverrule,
        HashSet<string>? selectFields,
        NamedArrayPool namedArrayPool)
    {
        // Rows that have no "id" key, or whose id is null, are left untouched and are not sent.
        List<NamedArray> rowsWithFileIds = workArrays.Where(
                                                          aa =>
                                                          {
                                                              if (aa.TryGetValue("id", out object? currentFileId) && currentFileId != null)
                                                              {
                                                                  return true;
                                                              }
                                                              
                                                              return false;
                                                          })
                                                      .ToList();

        // Returning here avoids posting an empty batch when no row has an id.
        if (rowsWithFileIds.Count == 0)
        {
            // no rows with a file id to fetch contents for.
            
            return;
        }
        
        // One content call is added per row, in the same order as rowsWithFileIds. The index
        // pairing after the post relies on this order.
        Request.Root root = [];

        foreach (NamedArray fileRow in rowsWithFileIds)
        {
            root.Add(new Request.Get
                     {
                         Method = "file.getContent",
                         Params = [fileRow["id"]]
                     });
        }
        
        // The batch is serialized with Newtonsoft and encoded as UTF-8 without a BOM. The JSON
        // text itself is also passed as the last argument of the post.
        string newQuery = JsonConvert.SerializeObject(root);
        byte[] involvedData = EncodingUtility.Utf8NoBom.GetBytes(newQuery);
        // The status code and row count are locals that are dropped after the call, so they do not
        // change the caller's rowsRetrieved.
        List<NamedArray> responseRows = [];
        int lastHttpResponseStatusCode = 0;
        long rowsRetrieved = 0;

        // Posts the whole batch once, and the parsed response rows are collected into
        // responseRows.
        PostAndReadDataFromServiceResponse(
            owner,
            executionOptions,
            sqlExecutionStep,
            responseRows,
            null,
            currentWalkInfos,
            currentUrl,
            inHeaders,
            ref involvedData,
            null,
            basePath,
            objectDefinition,
            fields,
            queryObject,
            parameters,
            ref lastHttpResponseStatusCode,
            ref rowsRetrieved,
            additionalResultInformation,
            callSafeNameOverrule,
            true,
            selectFields,
            namedArrayPool,
            "application/json",
            false,
            newQuery);

        // A count mismatch would pair contents with the wrong files, so it stops the read. For
        // example, 3 files answered with 2 contents throws itgengrp059.
        if (responseRows.Count != rowsWithFileIds.Count)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgengrp059", $"Gripp CRM answered {responseRows.Count:N0} contents for {rowsWithFileIds.Count:N0} files.");
        }

        // Pairs response i with file row i. Name and data are overwritten only when the response
        // carries them, so a missing key keeps the row's existing value.
        for (int grp = 0; grp < rowsWithFileIds.Count; grp++)
        {
            if (responseRows[grp].TryGetValue("name", out object? fileName))
            {
                rowsWithFileIds[grp]["name"] = fileName;
            }  
            
            if (responseRows[grp].TryGetValue("data", out object? fileData))
            {
                rowsWithFileIds[grp]["data"] = fileData;
            }        
        }
    }
    
    /// <summary>
    /// Appends rows parsed from one response token to rows and raises rowsRetrieved. Every path
    /// that completes returns (false, null), and errors are reported only by throwing. An array
    /// token is treated as the list of per-call results in a batch response, while any other token
    /// is enumerated directly as row data.
    /// </summary>
    protected override (bool, string?) ReadDataFromJsonToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonValueRef token,
        ExecutionStatistics executionStatistics,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject? queryObject,
        ParameterList parameters,
        ref long rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        string? url,
        string? partitionCode,
        HashSet<string>? selectFields,
        string? fullQualifiedNameOverrule,
        NamedArrayPool? namedArrayPool)
    {
        // Any exception from the parsing below gets the base path attached to its Data before
        // being rethrown. The plain throw keeps the original stack trace.
        try
        { 
            // A null token or a null pool is a caller error and is rejected up front, before any
            // parsing.
            if (token is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengrp052", "Missing token.");
            }
            
            if (namedArrayPool is null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgengrp054", "Missing named array pool.");
            }
            
            // In an array response, each child is the answer to one call and may hold either a
            // result or an error.
            if (token.IsArray)
            {
                // Collects only the children with a non-empty "error" text. Each is projected to
                // its id, error code, raw result JSON text and error text.
                var grippResults = token.Children
                                        .Where(i => !string.IsNullOrEmpty(i["error"]?.ToObject<string>()))
                                        .Select(i => new
                                                     {
                                                         Id = i["id"]?.ToObject<string>(),
                                                         Code = i["error_code"]?.ToObject<string>(),
                                                         Result = i["result"]?.ToString(),
                                                         Text = i["error"]?.ToObject<string>()
                                                     })
                                        .ToArray();
                
                // Error code "1007" with the insufficient-rights text means the API role cannot
                // read this table. These entries are logged at Info level and removed instead of
                // being thrown.
                var grippResultAccessErrors = grippResults
                                            .Where(e => e.Code == "1007" && (e.Text?.StartsWith(InsufficientRightsMessage) ?? false))
                                            .ToArray();                
                
                if (grippResultAccessErrors.Length > 0)
                {              
                    foreach (var grippResult in grippResultAccessErrors)
                    {   
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "No rows returned for '" + objectDefinition?.TableName + "' since the API role has no read right: " + grippResult.Text,
                            "itgengrp030",
                            LoggingLevel.Info);
                    }

                    // Except compares the anonymous objects by value and returns distinct
                    // elements, so identical error entries also collapse into one.
                    grippResults = grippResults.Except(grippResultAccessErrors)
                                               .ToArray();

                    // When only access errors were present, the method returns at once without
                    // reading any child result, so the caller gets no rows from this token.
                    if (grippResults.Length == 0)
                    {
                        return (false, null);
                    }
                }

                GrippCrmObjectDefinition? grippObjectDefinition = objectDefinition as GrippCrmObjectDefinition;

                // Only for the "get" method, a 1007 error about a missing referenced entity is
                // treated as an empty result rather than a failure. For other methods it stays in
                // the list and is thrown below.
                var grippResultRefererFilterError = grippObjectDefinition?.GrippMethodName == "get"
                                                        ? grippResults
                                                            .Where(e => e.Code == "1007" && (e.Text?.StartsWith("Could not find entity for field ") ?? false))
                                                            .ToArray()
                                                        : [];                

                if (grippResultRefererFilterError.Length > 0)
                { 
                    foreach (var grippResult in grippResultRefererFilterError)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "No rows returned for '" + objectDefinition?.TableName + "' since the filter refers to an entity which does not exist: " + grippResult.Text,
                            "itgengrp029",
                            LoggingLevel.Info);
                    }

                    grippResults = grippResults.Except(grippResultRefererFilterError)
                                               .ToArray();

                    if (grippResults.Length == 0)
                    { 
                        return (false, null);
                    }
                }
                
                // Each remaining error becomes a DraritixSqlException. The Select is lazy, so the
                // Error-level logging in it runs while SimplifyAggregateExceptions enumerates the
                // sequence.
                if (grippResults.Any())
                {
                    Exception? ex = ErrorConstants.SimplifyAggregateExceptions(
                        owner,
                        executionOptions,
                        grippResults
                            .Select(e =>
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Format error with ID '{e.Id}', code '{e.Code}', result '{e.Result}' and text '{e.Text}'.",
                                            "itgengrp028",
                                            LoggingLevel.Error,
                                            code: e.Code);

                                        string message;
                                        string error;

                                        // Each error code and text prefix gets its own error id.
                                        // The message is mostly the server text; for example, code
                                        // 1002 with "API not available…" gives itgengrp046 with
                                        // that text.
                                        if (e.Code == "1002")
                                        {
                                            // For 1002 with empty text the message stays empty
                                            // here and is replaced by the generic translated
                                            // message after the chain.
                                            if (string.IsNullOrEmpty(e.Text))
                                            {
                                                message = e.Text;
                                                error = "itgengrp045";
                                            }
                                            else if (e.Text.StartsWith("API not available at this moment. Gripp is being updated. Try again later."))
                                            {
                                                message = e.Text;
                                                error = "itgengrp046";
                                            }
                                            else
                                            {
                                                message = e.Text;
                                                error = "itgengrp047";
                                            }
                                        }                                        
                                        else if (e.Code == "1007")
                                        {
                                            // For 1007 with no text, a translated user message is
                                            // used, since the server gave nothing to show.
                                            if (string.IsNullOrEmpty(e.Text))
                                            {
                                                message = ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                                    owner,
                                                    executionOptions,
                                                    "fenladex_sql_grp002_user_message");
                                                
                                                error = "itgengrp024";
                                            }
                                            else if (e.Text.StartsWith(InsufficientRightsMessage))
                                            {
                                                message = e.Text;

                                                error = "itgengrp030";
                                            }
                                            else if (e.Text.StartsWith("Could not find entity for field \"onderdeel\" with id "))
                                            {
                                                message = e.Text;
                                                error = "itgengrp031";
                                            }
                                            else if (e.Text.StartsWith("Filtering on an unknown property "))
                                            {
                                                message = e.Text;
                                                error = "itgengrp037";
                                            }
                                            else if (e.Text.StartsWith("Property ") && e.Text.Contains("does not exist"))
                                            {
                                                message = e.Text;
                                                error = "itgengrp049";
                                            }
                                            else
                                            {
                                                message = e.Text;
                                                error = "itgengrp029";
                                            }
                                        }
                                        else if (e.Code == "1003")
                                        {
                                            message = e.Text;
                                            error = "itgengrp023";
                                        }
                                        else if (e.Code == "1004")
                                        {
                                            message = e.Text;
                                            error = "itgengrp032";
                                        }
                                        else if (e.Code == "1009")
                                        {
                                            // Code 1009 follows the same pattern: no text gives a
                                            // translated message, the invalid API key text gives
                                            // its own id, and any other text gives itgengrp036.
                                            if (string.IsNullOrEmpty(e.Text))
                                            {
                                                message = ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                                    owner,
                                                    executionOptions,
                                                    "fenladex_sql_grp002_user_message");
                                                
                                                error = "itgengrp034";
                                            }
                                            else if (e.Text.StartsWith("Invalid or non-existing API-key"))
                                            {
                                                message = e.Text;
                                                error = "itgengrp035";
                                            }
                                            else
                                            {
                                                message = e.Text;
                                                error = "itgengrp036";
                                            }
                                        }
                                        else if (!string.IsNullOrEmpty(e.Code) && !string.IsNullOrEmpty(e.Result) && !string.IsNullOrEmpty(e.Text))
                                        {
                                            // For an unknown code that has both text and a result,
                                            // the raw result is included but shortened to 100
                                            // characters with "..." appended, for example "1234:
                                            // failed (first 100 chars...)".
                                            message = $"{e.Code}: {e.Text} ({e.Result.CutOutWithEllipsis(100, "...")})";
                                            error = "itgengrp010";
                                        }
                                        else if (!string.IsNullOrEmpty(e.Code) && !string.IsNullOrEmpty(e.Text))
                                        {
                                            message = e.Code + ": " + e.Text;
                                            error = "itgengrp027";
                                        }
                                        else if (!string.IsNullOrEmpty(e.Text))
                                        {
                                            message = e.Text;
                                            error = "itgengrp026";
                                        }
                                        else
                                        {
                                            // With no usable text at all, a generic translated
                                            // message is formatted with the translated commercial
                                            // name.
                                            message = StringifyFormat.FormatSafe(
                                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_unspecified_api_error_dot_par1"),
                                                ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, CommercialName));
                                            
                                            error = "itgengrp025";
                                        }

                                        // Catches branches that copied empty text, such as 1003 or
                                        // 1004 without text, so an exception never carries an
                                        // empty message.
                                        if (string.IsNullOrEmpty(message))
                                        {
                                            message = StringifyFormat.FormatSafe(
                                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_unspecified_api_error_dot_par1"),
                                                ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, CommercialName));
                                        }
                                        
                                        // The server's call id is passed as the natural key, which
                                        // ties the exception to the call that failed.
                                        return new DraritixSqlException(owner, executionOptions, error, message, naturalKey: e.Id);
                                    }));

                    // SimplifyAggregateExceptions may return null, and in that case reading
                    // continues with the results.
                    if (ex != null)
                    {
                        // too common to log. already logged when found.
                        
                        throw ex;
                    }
                }
                
                // Several children are accepted only when the object definition is for file
                // contents. Each child's "result" is enumerated into rows, and children without a
                // result are skipped silently.
                if (token.Children.Count > 1 &&
                    (objectDefinition as GrippCrmObjectDefinition)?.IsFileContents == true)
                {
                    // only file contents should be retrieving multiple rows in one batch request.

                    foreach (JsonValueRef tokenResult in token.Children)
                    {
                        JsonValueRef? fileContent = tokenResult["result"];

                        if (fileContent is not null)
                        {
                            foreach (NamedArray workArray in EnumerateNamedArrays(
                                                                         owner,
                                                                         executionOptions,
                                                                         sqlExecutionStep,
                                                                         basePath,
                                                                         allFieldTypes,
                                                                         fileContent,
                                                                         namedArrayPool, objectDefinition, queryObject, parameters, partitionCode, url, fullQualifiedNameOverrule))
                            {
                                rows.Add(workArray);

                                // Each row is counted once in the session IO statistics and once
                                // in rowsRetrieved.
                                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                rowsRetrieved += 1;
                            }
                        }
                    }

                    return (false, null);
                }

                // Any other object definition must get exactly one child; more than one throws
                // itgengrp011 and none throws itgengrp012.
                if (token.Children.Count > 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgengrp011", $"No support for batch requests. Expecting 1 result, got {token.Children.Count:N0}.");
                }
                
                if (token.Children.Count == 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgengrp012", $"No support for batch requests. Expecting 1 result, got {token.Children.Count:N0}.");
                }

                JsonValueRef tokenOfInterest = token.Children.First();
                // A child without a "result" key is enumerated itself as row data in the else
                // branch below.
                JsonValueRef? result = tokenOfInterest["result"];

                if (result != null)
                {
                    // "rows" is present only for list-style results, so it is null for single
                    // objects and for the working-hours shape.
                    JsonValueRef? rowsInResult = result["rows"];

                    // Working hours arrive as an object keyed by employee id, each holding
                    // "perdatum" keyed by date. These are pivoted into one row per employee per
                    // date; for example, {"12": {"perdatum": {d: 8}}} gives employee_id 12,
                    // work_date d and working_hours 8.
                    if ((objectDefinition as GrippCrmObjectDefinition)?.GrippMethodName == "getWorkingHours")
                    {
                        foreach (KeyValuePair<string, JsonValueRef> grpTimeReg in result.Properties)
                        {
                            JsonValueRef? dates = grpTimeReg.Value["perdatum"];

                            // An employee entry without "perdatum" produces no rows.
                            if (dates is not null)
                            {
                                // dates contain employee date and hours object.

                                JsonValueRef? dates2 = grpTimeReg.Value["perdatum_excl_feestdagen"];
                                // These two sibling objects are looked up with the same date key;
                                // when either one or the key is missing, the matching column is
                                // null.
                                JsonValueRef? dates3 = grpTimeReg.Value["perdatum_locaties"];

                                foreach (KeyValuePair<string, JsonValueRef> grpDate in dates.Properties)
                                {
                                    // The pool capacity of 5 matches the five columns set below.
                                    NamedArray workArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 5);
                                    // Object keys are strings, so the employee id and the date are
                                    // converted from the property names.
                                    workArray["employee_id"] = DataUtility.ConvertToInt32(owner, executionOptions, grpTimeReg.Key);
                                    workArray["work_date"] = DataUtility.ConvertToDateTime(owner, executionOptions, grpDate.Key);
                                    workArray["working_hours"] = grpDate.Value?.ToObject<decimal?>();

                                    workArray["working_hours_excl_public_holidays"] = dates2?[grpDate.Key]
                                                                                           ?.ToObject<decimal?>();

                                    JsonValueRef? location_ids = dates3?[grpDate.Key];
                                    
                                    // Location ids are joined into text, so [3, 7] becomes "3, 7".
                                    // An absent or JSON-null value gives null, while an empty
                                    // array gives an empty string.
                                    workArray["location_ids"] = location_ids == null || location_ids.Kind == JsonRefKind.Null ? null : string.Join(", ", location_ids.Children.Select(i => i.ToObject<string>()));
                                    
                                    rows.Add(workArray);

                                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                    rowsRetrieved += 1;
                                }
                            }
                        }
                    } 
                    else if (result != null)
                    {
                        // The server-side total from "count" is recorded whenever a rows list
                        // exists, on both the custom-field path and the plain path.
                        if (rowsInResult != null)
                        {
                            additionalResultInformation["gripp-total-count"] = result["count"]?.ToObject<long?>();
                        }
                        
                        // Custom field values are unpivoted: each "customfield_" property of an
                        // item becomes its own row. For example, {"id": 5, "customfield_abc": "x"}
                        // gives parent_id 5, key "abc" and value "x".
                        if (rowsInResult != null && (objectDefinition as GrippCrmObjectDefinition)?.IsCustomFieldValues == true)
                        {
                            foreach (JsonValueRef item in rowsInResult.Children)
                            {
                                int? parentId = item["id"]?.ToObject<int?>();
                                
                                foreach (KeyValuePair<string, JsonValueRef> customField2Item in
                                         item.Properties.Where(i => i.Key.StartsWith("customfield_", StringComparison.Ordinal)))
                                {
                                    NamedArray workArray = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 3);
                                    workArray["parent_id"] = parentId;
                                    workArray["key"] = customField2Item.Key.Substring("customfield_".Length);
                                    // Scalars are stored as their string value, objects and arrays
                                    // as their JSON text, and JSON null as null.
                                    workArray["value"] = customField2Item.Value == null || customField2Item.Value.Kind == JsonRefKind.Null ? null : customField2Item.Value.IsScalar ? customField2Item.Value.ToObject<string?>() : customField2Item.Value.ToString();
                                    
                                    rows.Add(workArray);

                                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                }
                            }

                            // rowsRetrieved grows by the number of source items, while the IO
                            // counter grows per generated row. Two items with three custom fields
                            // each add 6 to IO but 2 to rowsRetrieved.
                            rowsRetrieved += rowsInResult.Children.Count;
                        }
                        else  if (rowsInResult != null)
                        {
                            // Plain list results are handed to the shared row extraction, and both
                            // counters are then raised by the item count in a single step.
                            ExtractRowsFromJsonData(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                queryObject,
                                parameters,
                                rows,
                                basePath,
                                allFieldTypes,
                                rowsInResult,
                                fields,
                                additionalResultInformation,
                                partitionCode,
                                selectFields,
                                url,
                                fullQualifiedNameOverrule,
                                namedArrayPool);

                            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsInResult.Children.Count);
                            rowsRetrieved += rowsInResult.Children.Count;
                        }
                        else
                        {
                            // A result with no "rows" list is enumerated itself, which covers
                            // calls that return a single object.
                            foreach (NamedArray workArray in EnumerateNamedArrays(
                                                                         owner,
                                                                         executionOptions,
                                                                         sqlExecutionStep,
                                                                         basePath,
                                                                         allFieldTypes,
                                                                         result,
                                                                         namedArrayPool, objectDefinition, queryObject, parameters, partitionCode, url, fullQualifiedNameOverrule))
                            {
                                rows.Add(workArray);

                                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                                rowsRetrieved += 1;
                            }
                        }
                    }
                }
                else
                {
                    // A single child with no "result" key is enumerated as it stands.
                    foreach (NamedArray workArray in EnumerateNamedArrays(
                                                                 owner,
                                                                 executionOptions,
                                                                 sqlExecutionStep,
                                                                 basePath,
                                                                 allFieldTypes,
                                                                 tokenOfInterest,
                                                                 namedArrayPool, objectDefinition, queryObject, parameters, partitionCode, url, fullQualifiedNameOverrule))
                    {
                        rows.Add(workArray);

                        IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                        rowsRetrieved += 1;
                    }
                }
            }
            else
            {
                // A token that is not an array is not checked for error entries and is enumerated
                // directly as row data.
                foreach (NamedArray workArray in EnumerateNamedArrays(
                                                             owner,
                                                             executionOptions,
                                                             sqlExecutionStep,
                                                             basePath,
                                                             allFieldTypes,
                                                             token,
                                                             namedArrayPool, objectDefinition, queryObject, parameters, partitionCode, url, fullQualifiedNameOverrule))
                {
                    rows.Add(workArray);

                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                    rowsRetrieved += 1;
                }
            }
        }
        catch (Exception ex)
        {
            // AddOrKeepUntyped is used, so the key is added to the exception's Data only if it is
            // not already there.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-grippcrm-read-data-from-json-token-base-path", basePath);
            
            throw;
        }

        return (false, null);
    }
}
