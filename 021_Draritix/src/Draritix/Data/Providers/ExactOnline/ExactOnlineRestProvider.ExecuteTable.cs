/*
 * Extends the Exact Online REST provider with table execution, raw byte retrieval and JSON page
 * reading. ExecuteTable answers the "GetCurrentUserThumbnail" action itself with a one-row result
 * built from the cached current user, and hands every other action, or any call while the provider
 * is not opened, to the base provider. GetAndReadTextFromServiceResponse first asks
 * IsRetiredEndpoint, which uses the shared static regex and prefix list, whether the URL may be
 * skipped. Otherwise it fetches and deserializes one JSON response, checks it for errors, parses
 * its rows and returns the end-of-set string, logging and enriching any exception before
 * rethrowing it. GetAndReadBytesFromWebService fetches raw bytes and can unwrap an XML error body
 * that arrives inside an HTML page. CreateDivisionInfo turns a partition into named result
 * information, and the "division" table function parameter is kept out of request URLs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.Net.Http.Headers;

#nullable enable

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineRestProvider : ODataV2WithOAuthProviderBase, IDocumentManagement, IDmlProvider
    {
        /// <summary>
        /// Entries that IsRetiredEndpoint compares ordinally against a lower-cased operation path,
        /// so an entry with upper-case letters can never match. An entry ending in "/" is a plain
        /// prefix, and any other entry must match a whole path segment.
        /// </summary>
        private static readonly string[] AllowedPathPrefixes;
        /// <summary>
        /// Must define a "path" group and may define a "beta" group, because IsRetiredEndpoint
        /// builds the operation path from those two groups. A URL the regex does not match is never
        /// treated as retired.
        /// </summary>
        private static readonly Regex ApiPathRegex;

        /// <summary>
        /// Returns the status together with the result set, which is null whenever the base
        /// provider leaves it null. Only the thumbnail action is handled here, so adding another
        /// local action means adding a branch before the final else.
        /// </summary>
        public override (ActionResultStatus, ResultSet?) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string? callSafeNameOverrule = null)
        {
            ActionResultStatus actionResultStatus;
            ResultSet? result;

            // The local action needs the cached user of an open connection, so an unopened
            // provider leaves every action, the thumbnail included, to the base.
            if (!IsOpened)
            {
                (actionResultStatus, result) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
                return (actionResultStatus, result);
            }

            if (action == "GetCurrentUserThumbnail")
            {
                // Column order defines the value order of each row below: mimeType at 0, bytes at
                // 1 and pictureUrl at 2, with index running 0 to 2.
                DatabaseColumnDefinitionCollection databaseColumnDefinitionCollection = new DatabaseColumnDefinitionCollection(3);
                int index = 0;
                databaseColumnDefinitionCollection.Add(owner, executionOptions,
                       new DatabaseColumn(owner, executionOptions,
                           index++, "mimeType", "string", "varchar2")
                    );
                databaseColumnDefinitionCollection.Add(owner, executionOptions,
                       new DatabaseColumn(owner, executionOptions,
                           index++, "bytes", "byte[]", "blob")
                    );
                databaseColumnDefinitionCollection.Add(owner, executionOptions,
                       new DatabaseColumn(owner, executionOptions,
                           index++, "pictureUrl", "string", "varchar2")
                    );

                // The result always has exactly one row, either the user's picture data or three
                // nulls.
                List<ISparseArray> tableContents = new List<ISparseArray>(1);

                // Rows come from the execution's shared pool rather than being allocated one by
                // one.
                SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                // Example: a ThumbnailPictureFormat of "png" gives the MIME type "image/png", and
                // an empty ThumbnailPicture leaves the bytes column null instead of decoding
                // nothing.
                if (_currentUser != null)
                {
                    tableContents.Add(
                        SparseArray.CreateWithPooling(owner, executionOptions,
                            3, sparseArrayPool,
                            "image/" + _currentUser.ThumbnailPictureFormat,
                            string.IsNullOrEmpty(_currentUser.ThumbnailPicture)
                                ? null
                                : Encryption.FromBase64String(owner, executionOptions, _currentUser.ThumbnailPicture),
                            _currentUser.PictureUrl
                        ));
                }
                else
                {
                    // With no cached user the row still exists, so callers see one row of nulls
                    // rather than an empty table.
                    tableContents.Add(
                        SparseArray.CreateWithPooling(owner, executionOptions,
                            3, sparseArrayPool,
                            null,
                            null,
                            null
                    ));
                }

                // Marked as a non-deterministic table-valued function, since the row depends on
                // which user is logged in.
                result = new ResultSet(owner, executionOptions, Manager, "itgeneor835", QueryTreeType.NonDeterministicTableValuedFunction, databaseColumnDefinitionCollection, tableContents);
                actionResultStatus = ActionResultStatus.Successful;
            }
            else {
                (actionResultStatus, result) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
            }

            // The thumbnail branch always reports Successful, while the other paths return
            // whatever status the base provider gave.
            return (actionResultStatus, result);
        }

        /// <summary>
        /// Tells the base which table function parameters go into the request URL.
        /// </summary>
        protected override bool TableFunctionParameterIsUrlRelevant(TableFunctionParameter par)
        {
            switch (par.Name)
            {
                // The division is passed along as the partition instead, so it is kept out of the
                // URL, while every other parameter name returns true.
                case "division":
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the result information for one division: a null partition yields two entries and
        /// a non-null one yields fourteen.
        /// </summary>
        private AdditionalResultInformation CreateDivisionInfo(
            GlobalState owner, ExecutionOptions executionOptions,
            string serviceUrl, Partition partition)
        {
            AdditionalResultInformation additionalResultInformation;

            // A null partition skips parsing and records only the service URL with a null
            // DIVISION.
            if (partition != null)
            {
                int? partitionIdAsInt;

                try
                {
                    // Example: a code of "DEFAULT" stores a null division and "123" stores the
                    // number 123, while a code such as "12a" fails conversion and is wrapped
                    // below.
                    partitionIdAsInt =
                        partition.Code == "DEFAULT"
                            ? null
                            : DataUtility.ConvertToInt32(owner, executionOptions, partition.Code);
                }
                catch (Exception ex)
                {
                    // Wraps the conversion failure with its own message code and keeps the
                    // original exception as inner exception.
                    DraritixSystemException invakloException = new DraritixSystemException
                    (
                        owner, executionOptions,
                        "itgeneor628",
                        $"Could not parse the division code '{partition.Code}'.",
                        null, null, null,
                        ex
                    );

                    // Adds the raw code to the exception data so the bad value can be found in
                    // logs.
                    invakloException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-division-number",
                        partition.Code);

                    throw invakloException;
                }


                // Capacity matches the fourteen entries added below.
                additionalResultInformation = new AdditionalResultInformation(14);

                additionalResultInformation.AddSafe(owner, executionOptions, "INTERFACE_URL", serviceUrl);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION", partitionIdAsInt);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONLABEL", partition.Label);
                // This conversion sits outside the try block, so a short name that will not
                // convert to a long propagates without the division wrapper.
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONSHORTNAME", DataUtility.ConvertToLong(owner, executionOptions, partition.ShortName));
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONNAME", partition.Name);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONOWNERCOMPANYGUID", partition.OwnerCompanyGuid);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONOWNERCOMPANYNAME", partition.OwnerCompanyName);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONOWNERCOMPANYCODE", partition.OwnerCompanyCode);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONCOMPANYNAME", partition.CompanyName);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONCOMPANYRSINNUMBER", partition.CompanyRsinNumber);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONCOMPANYVATNUMBER", partition.CompanyVatNumber);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONCOMPANYWAGETAXNUMBER", partition.CompanyWageTaxNumber);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONCOMPANYCOCNUMBER", partition.CompanyCoCNumber);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISIONCOMPANYIBANNUMBER", partition.CompanyIbanNumber);
            }
            else
            {
                // Capacity matches the two entries of the no-partition case.
                additionalResultInformation = new AdditionalResultInformation(2);

                additionalResultInformation.AddSafe(owner, executionOptions, "INTERFACE_URL", serviceUrl);
                additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION", null);
            }

            return additionalResultInformation;
        }

        /// <summary>
        /// Retrieved bytes from the webserver including retry when the configuration supports that.
        /// </summary>
        protected byte[] GetAndReadBytesFromWebService
        (
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string url, ObjectDefinition? objectDefinition, QueryObject? queryObject,
            bool allowRetry, bool preventRetryOnAuthenticationFailure,
            string? mimeType,
            string? partitionCode,
            CacheSettings? cacheSettings,
            string? callSafeNameOverrule,
            bool allowTextRewrite,
            int? timeoutMs,
            // ----------------
            out ExecutionStatistics? executionStatistics
        )
        {
            // Stays null, so each call asks for the URL as given.
            ParameterList? parameters = null;

            // Stays 1, so it only feeds the page number in the failure message.
            int pagesRetrieved = 1;

            byte[]? bytes = null;

            executionStatistics = null;

            // The loop exits through isRead after the first successful GetBytes call, and any
            // exception is logged and rethrown, so the body runs once per call.
            int tryCount = 0;
            DateTime wallNow = DateTime.UtcNow;
            DateTime lastConnectionFailureNow = DateTime.UtcNow;
            bool isRead = false;

            while (!isRead)
            {
                DateTime requestNow = DateTime.UtcNow;
                tryCount++;

                try
                {
                    // Passes through the caller's retry and authentication flags and fills
                    // executionStatistics, whose headers the unwrapping below reads.
                    bytes = GetBytes(
                        owner, executionOptions, sqlExecutionStep,
                        url, objectDefinition, queryObject,
                        mimeType, partitionCode,
                        cacheSettings, true,
                        allowRetry, preventRetryOnAuthenticationFailure,
                        callSafeNameOverrule,
                        parameters, // No paging information.
                        true,
                        timeoutMs,
                        out
                        executionStatistics
                    );

                    // Set before the unwrapping, so a failure while unwrapping still counts as
                    // read and reaches the catch below.
                    isRead = true;

                    // Fix for the ridicilous behaviour on the server to return a 200-OK for a failed authentication, eg. 410 expired, but just as text/html anyway.
                    // <!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"><html xmlns="http://www.w3.org/1999/xhtml"><head><title></title>BVC_COMMON</head><body><pre style="font-size:x-small">
                    /*
                <?xml version="1.0" encoding="UTF-8" standalone="yes"?>
<error xmlns="http://docs.oasis-open.org/odata/ns/metadata"><code>401</code><message xml:lang="nl-NL">Invalid authentication.</message></error>
</pre></body></html>
                    */

                    if (allowTextRewrite && bytes != null)
                    {
                        // Cheap byte checks come first so normal binary or JSON bodies are never
                        // decoded to a string. The length of at least 10 also guarantees the
                        // seven-byte suffix check below stays inside the array.
                        if (bytes.Length >= 10 && bytes[0] == '<' && bytes[1] == '!' && bytes[2] == 'D' && bytes[3] == 'O' && bytes[4] == 'C' && bytes[5] == 'T' && bytes[6] == 'Y' && bytes[7] == 'P' && bytes[8] == 'E' && bytes[9] == ' ')
                        {
                            // Compares the last seven bytes with "</html>" before any decoding.
                            long byteLength = bytes.Length;
                            if (bytes[byteLength - 7] == '<' && bytes[byteLength - 6] == '/' &&
                                bytes[byteLength - 5] == 'h' && bytes[byteLength - 4] == 't' &&
                                bytes[byteLength - 3] == 'm' && bytes[byteLength - 2] == 'l' &&
                                bytes[byteLength - 1] == '>')
                            {
                                // Unwraps only when the response headers say text/html, so an
                                // HTML-looking body with another content type is returned
                                // unchanged.
                                if (executionStatistics?.Headers != null &&
                                     executionStatistics.Headers.TryGetValue(HeaderNames.ContentType, out string? contentType) &&
                                     !string.IsNullOrEmpty(contentType) &&
                                     contentType.StartsWith("text/html"))
                                {
                                    // Decodes as UTF-8 without a byte order mark, so any mark
                                    // would break the StartsWith test that follows.
                                    string rawResponse = EncodingUtility.Utf8NoBom.GetString(bytes);

                                    // Requires the exact page prefix and the closing pre, body and
                                    // html tags, so only this one wrapper shape is stripped.
                                    if (rawResponse.StartsWith(
                                            "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"><html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title></title>") &&
                                        rawResponse.EndsWith("</pre></body></html>"))
                                    {
                                        // The opening pre tag is 31 characters long and marks
                                        // where the inner content starts.
                                        int preIndex = rawResponse.IndexOf(
                                            "<pre style=\"font-size:x-small\">");
                                        // Looks for the tag only near the top, so a pre tag deep
                                        // inside the content is not used as the start.
                                        if (preIndex != -1 && preIndex < 1000)
                                        {
                                            // Keeps the text between the opening pre tag and the
                                            // 20-character closing suffix. Example: for a
                                            // 500-character response with the tag at 200, the
                                            // content starts at 231 and has length 500 − 200 − 31
                                            // − 20 = 249, ending just before the suffix at 480.
                                            rawResponse = rawResponse.Substring(
                                                preIndex + "<pre style=\"font-size:x-small\">".Length,
                                                rawResponse.Length -
                                                preIndex -
                                                "<pre style=\"font-size:x-small\">"
                                                    .Length -
                                                "</pre></body></html>"
                                                    .Length);

                                            // Callers then receive the inner XML error as UTF-8
                                            // bytes instead of the HTML page.
                                            bytes = EncodingUtility.Utf8NoBom.GetBytes(rawResponse);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Elapsed time is measured from before the first request, and the URL is
                    // anonymized before it is logged.
                    string message = $"Generic exception of type '{exception.GetType().Name}' when retrieving page {pagesRetrieved:N0} of partition '{partitionCode}' after {(DateTime.UtcNow - wallNow).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'. {exception}";

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        message,
                        "itgenexl184",
                        LoggingLevel.Warning,
                        partitionCode: partitionCode
                    );

                    // A bare throw keeps the original stack trace for the caller.
                    throw;
                }
            }

            // A non-null GetBytes result comes back either unchanged or as the unwrapped inner
            // text.
            return bytes;
        }

        /// <summary>
        /// Check if the URL defines a retired Exact Online endpoint which no longer returns any data.
        /// </summary>
        internal static bool IsRetiredEndpoint(string? url)
        {
            // A null or empty URL is never considered retired.
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            Match match = ApiPathRegex.Match(url);
            if (!match.Success)
            {
                return false;
            }

            // Example: with the beta group matched and a path of "CRM/Accounts", the operation
            // becomes "beta/crm/accounts".
            string operation = ((match.Groups["beta"].Success ? "beta/" : string.Empty)
                                + match.Groups["path"].Value).ToLowerInvariant();

            // Returns true at the first entry that matches, so the order of the entries does not
            // change the outcome.
            foreach (string retiredRootPath in AllowedPathPrefixes)
            {
                // An entry "crm/" matches any operation starting with it, while an entry "crm"
                // matches "crm" and "crm/accounts" but not "crmx".
                if (retiredRootPath.EndsWith("/", StringComparison.Ordinal) ? operation.StartsWith(retiredRootPath, StringComparison.Ordinal) : operation == retiredRootPath || operation.StartsWith($"{retiredRootPath}/", StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }

        protected override (bool, string?) GetAndReadTextFromServiceResponse(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, List<NamedArray?> rows,
            string basePath,
            List<JsonWalkInfo>? allFieldTypes, string url,
            string partitionCode,
            ObjectDefinition? objectDefinition,
            JsonDatabaseColumnDefinitionCollection? fields, QueryObject? queryObject,
            ParameterList? parameters,
            ref int pagesRetrieved, ref long rowsRetrieved, AdditionalResultInformation additionalInfo,
            string? callSafeNameOverrule,
            bool allowRetry,
            bool preventRetryOnAuthenticationFailure,
            // Output
            HashSet<string>? selectFields,
            out ExecutionStatistics? executionStatistics,
            out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
            NamedArrayPool namedArrayPool
        )
        {
            // Read once into a local so the whole call works with a single configuration instance.
            HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;

            // Both outputs start as null, so the early return for retired endpoints leaves them
            // null.
            executionStatistics = null;
            oDataErrorProcessingInstructions = null;

            // No request is sent for a retired endpoint. The Failure trace records why the object
            // returns no rows.
            if (IsRetiredEndpoint(url))
            {
                // Exact Online retired the whole endpoint, so the service no longer returns any (meta)data for it.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The endpoint of '{objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' is retired by Exact Online; no rows are read.",
                    "itgeneor933",
                    LoggingLevel.Failure,
                    partitionCode: partitionCode,
                    providerAlias: Name,
                    dataContainerAlias: DataContainerAlias
                );

                // Returns no end-of-set marker, so the caller gets neither rows nor a
                // continuation.
                return (false, null);
            }

            // Counts tries for the debug trace. Each call reaches at most one try, because an
            // exception leaves the loop.
            int retryCount = 0;

            try
            {
                DateTime wallNow = DateTime.UtcNow;
                DateTime lastConnectionFailureNow = DateTime.UtcNow;

                // Cache behaviour depends on the execution options and on whether this is a public
                // data source.
                CacheSettings? cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

                JsonValueRef? jsonValueRefData = null;
                bool isRead = false;

                // Exits after the first successful deserialization, and any exception leaves the
                // loop through a throw.
                while (!isRead)
                {
                    DateTime requestNow = DateTime.UtcNow;
                    retryCount++;

                    try
                    {
                        // Asks for JSON and may return null, in which case the OData error output
                        // is read further down.
                        jsonValueRefData = GetAndDeserializeJsonPlace(
                            owner, executionOptions, sqlExecutionStep,
                            url,
                            parameters, out executionStatistics, out oDataErrorProcessingInstructions,
                            objectDefinition, queryObject,
                            partitionCode,
                            cacheSettings,
                            allowRetry, preventRetryOnAuthenticationFailure,
                            "application/json",
                            callSafeNameOverrule
                        );

                        isRead = true;
                    }
                    catch (Exception exception)
                    {
                        // One known service message for this single object is replaced by a
                        // translated user message and hint. The new exception does not carry the
                        // original as inner exception.
                        if (exception is ValidationException vlException
                            && vlException.MessageCode == "itgenoda057"
                            && objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) == "ExactOnlineREST.Logistics.ItemExtraFields")
                        {
                            // https://support.exactonline.com/community/s/knowledge-base#All-All-DNO-Arch-K-Item-W_placeholders?name=ExactOnlineREST.Logistics.ItemExtraFields

                            throw new ValidationException(
                                owner, executionOptions,
                                "itgeneor195",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor195_user_message"),
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor195_hint"),
                                null, null,
                                null
                            );
                        }

                        // The message includes the full exception text, so the trace keeps details
                        // that are lost when the exception is replaced higher up.
                        string message = $"Generic exception of type '{exception.GetType().Name}' when retrieving page {pagesRetrieved:N0} of partition '{partitionCode}' after {(DateTime.UtcNow - wallNow).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'. {exception}";

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            message,
                            "itgeneor574",
                            LoggingLevel.Error,
                            partitionCode: partitionCode
                        );

                        // Rethrows to the outer handlers below, which add context data or map HTTP
                        // status codes.
                        throw;
                    }
                }

                // Incremented before logging, so the trace shows the number of the page that was
                // just read.
                ++pagesRetrieved;

                TimeSpan requestRetrievalTimeSpanSpan = DateTime.UtcNow - wallNow;

                double wallRetrievalMs = requestRetrievalTimeSpanSpan.TotalMilliseconds;

                // Passes the wall time and try count as separate trace values, so they can be read
                // without parsing the message.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {wallRetrievalMs:N0} ms using {retryCount:N0} tries on '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
                    "itgeneor373",
                    LoggingLevel.Debug,
                    null,
                    null,
                    wallRetrievalMs,
                    retryCount,
                    partitionCode: partitionCode
                );

                string? resultEndOfSet;

                // Only a deserialized body is checked for embedded errors and parsed into rows.
                if (jsonValueRefData != null)
                {
                    // Runs before row parsing, so an error payload is checked before any rows are
                    // read from it.
                    CheckTokenDataForError(owner, executionOptions, sqlExecutionStep, objectDefinition, jsonValueRefData);

                    (bool rowsHandled, resultEndOfSet) = ReadDataFromJsonToken(owner, executionOptions, sqlExecutionStep,
                        jsonValueRefData,
                        executionStatistics,
                        basePath,
                        allFieldTypes!,
                        rows,
                        objectDefinition!, fields!, queryObject!, parameters, ref rowsRetrieved, additionalInfo, url!,
                        partitionCode, selectFields,
                        callSafeNameOverrule, namedArrayPool);
                }
                else
                {
                    // With no JSON body, an OData 3 error message, if one was captured, is only
                    // logged as a warning and is not thrown.
                    string? odataError3 = oDataErrorProcessingInstructions?.oData3Error?.Error?.Message?.Value;

                    if (!string.IsNullOrEmpty(odataError3))
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieve OData 3 error: {odataError3}",
                            "itgeneor486",
                            LoggingLevel.Warning,
                            partitionCode: partitionCode
                        );
                    }

                    // A missing body ends the reading, because a null end-of-set makes the method
                    // return false.
                    resultEndOfSet = null;
                }

                // rowsRetrieved is the running total kept across pages by reference, not the count
                // of this page alone.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
                    "itgeneor375",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    rowsRetrieved,
                    partitionCode: partitionCode,
                    objectName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                );
                // The flag is true exactly when the end-of-set string is non-empty, and that
                // string is returned alongside it.
                return (!string.IsNullOrEmpty(resultEndOfSet), resultEndOfSet);
            }
            catch (DraritixHttpException draritixHttpException)
            {
                // Completes the execution option data tied to the exception's handler id before
                // any status mapping or rethrow.
                DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, draritixHttpException.GetNoExecutionOptionsHandlerId(), false);

                // An exception without a status code is rethrown unchanged.
                if (draritixHttpException.ResponsePayload?.StatusCode != null)
                {
                    switch (draritixHttpException.ResponsePayload.StatusCode)
                    {
                        // A 403 response is converted into the provider's response exception and
                        // given the request URL as context.
                        case HttpStatusCode.Forbidden:
                            {
                                Exception exceptionToThrow = CreateResponseException(
                                    owner, executionOptions, draritixHttpException,
                                    draritixHttpException.ResponsePayload);

                                // Exceptions thrown from this catch do not reach the generic catch
                                // below, so the URL is attached here.
                                exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-url", url);

                                throw exceptionToThrow;
                            }

                        // Every status other than 403 keeps the original HTTP exception.
                        default:
                            {
                                throw;
                            }
                    }
                }

                throw;
            }
            catch (Exception exception)
            {
                // Any other exception, including the translated ItemExtraFields validation error,
                // gets the base path, URL, partition and call-safe name override before it is
                // rethrown.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-rest-get-and-read-data-from-service-response-base-path", basePath);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-rest-get-and-read-data-from-service-response-url", url);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-rest-get-and-read-data-from-service-response-partition", partitionCode);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-rest-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);
                // A bare throw keeps the original stack trace while carrying the added context
                // data.
                throw;
            }
        }
    }
}
