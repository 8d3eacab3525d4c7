/*
 * Reads OData query results one page at a time and turns them into rows, for both GET and POST
 * requests. FetchDataOnePartition loops over GetAndReadTextFromServiceResponse and yields each
 * page's rows. It keeps following the next-page URL for as long as a page supplies one. Each page
 * comes back as either an Atom XML feed or JSON, depending on ServiceReturnsXmlAtomsRss, and is
 * parsed by ReadDataFromXmlDocument or ReadDataFromJsonToken. The readers append rows to a
 * caller-supplied list and add to the shared rowsRetrieved counter. They return a (more pages,
 * next URL) tuple that drives the paging loop. An HTTP 403 is turned into a ValidationException,
 * and other failures are rethrown with the URL, base path and partition details attached to
 * Exception.Data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.Http;
using Draritix.Data.Quantity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.OData
{
  /// <summary>
  /// Base class for OData services.
  /// </summary>
  public abstract partial class ODataProvider : HttpBasedProvider
  {

    /// <summary>
    /// Fetches the data for a partition using recursion.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">Options to use in executions.</param>
    /// <param name="serviceUrl"></param>
    /// <param name="partitionCode"></param>
    /// <param name="basePath"></param>
    /// <param name="allFieldTypes"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="fields"></param>
    /// <param name="queryObject"></param>
    /// <param name="parameters"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="callSafeNameOverrule">Overrule of name for partition selection information.</param>
    /// <param name="selectFields"></param>
    /// <returns></returns>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual IEnumerable<NamedArray> FetchDataOnePartition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string serviceUrl,
      string partitionCode,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      SqlExecutionStep sqlExecutionStep,
      string callSafeNameOverrule,
      HashSet<string> selectFields)
    {
      // Iterator methods cannot take ref parameters, so the page and row totals live in locals
      // here and are passed by ref to each page call. That way they add up across every page of
      // the partition.
      int pagesRetrieved = 0;
      long rowsRetrieved = 0;

      // Each pass fetches one page. The loop ends only when a page reports no next URL, or when an
      // exception leaves the iterator.
      while (true)
      {
        ExecutionStatistics executionStatistics;

        ODataErrorProcessingInstructions oDataErrorProcessingInstructions;

        // A new list is used for every page, so each list holds only that page's rows, and a
        // page's rows are not kept once the consumer moves past them.
        var rows = new List<NamedArray>();

        // Retries are off for these calls (allowRetry and preventRetryOnAuthenticationFailure are
        // both false). The shared _additionalResultInformation field receives the result details
        // for every page. The out values are not used here.
        var complete = GetAndReadTextFromServiceResponse(
          owner, executionOptions, sqlExecutionStep,
          rows, basePath, allFieldTypes, serviceUrl,
          partitionCode,
          objectDefinition, fields, queryObject, parameters,
          ref pagesRetrieved, ref rowsRetrieved,
          _additionalResultInformation,
          callSafeNameOverrule, false, false, selectFields,
          out executionStatistics, out oDataErrorProcessingInstructions
        );

        // A whole page is fetched and parsed before any of its rows reach the consumer. Because
        // the method is lazy, the next HTTP request is sent only once the consumer has read past
        // the last row of this page.
        foreach (var row in rows)
        {
          yield return row;
        }

        // Item1 is true only when the reader found a non-empty next URL. That URL replaces
        // serviceUrl, so the next pass requests it exactly as given and does not rebuild the
        // query.
        if (complete.Item1)
        {
          serviceUrl = complete.Item2;
        }
        else
          break;
      }
    }

    /// <summary>
    /// Retrieves and reads the service response.
    /// </summary>
    /// <param name="owner">Data container instance.</param>
    /// <param name="executionOptions">Options to use in executions.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="rows">Target list of result rows.</param>
    /// <param name="basePath"></param>
    /// <param name="allFieldTypes"></param>
    /// <param name="url"></param>
    /// <param name="partitionCode"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="fields"></param>
    /// <param name="queryObject">Query fields.</param>
    /// <param name="parameters">Parameters for value resolution.</param>
    /// <param name="pagesRetrieved"></param>
    /// <param name="rowsRetrieved"></param>
    /// <param name="additionalInfo"></param>
    /// <param name="callSafeNameOverrule">Overrule of name for partition selection information.</param>
    /// <param name="allowRetry"></param>
    /// <param name="preventRetryOnAuthenticationFailure"></param>
    /// <param name="selectFields"></param>
    /// <param name="executionStatistics">Statistical information about the execution.</param>
    /// <param name="oDataErrorProcessingInstructions">Processing, correction and continuation instructions.</param>
    /// <returns></returns>
    protected virtual ValueTuple<bool, string> GetAndReadTextFromServiceResponse(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      List<NamedArray> rows,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      string url,
      string partitionCode,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      ref int pagesRetrieved,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalInfo,
      string callSafeNameOverrule,
      bool allowRetry,
      bool preventRetryOnAuthenticationFailure,
      HashSet<string> selectFields,
      out ExecutionStatistics executionStatistics,
      out ODataErrorProcessingInstructions oDataErrorProcessingInstructions)
    {
      // Remains null when no reader runs or when a reader finds no continuation, and then the
      // method returns (false, null).
      string nextUrl;

      try
      {

        string callSafeName;
        // A non-empty override wins over the object's fully qualified name. The resulting name
        // only labels trace lines and the 403 exception.
        if (string.IsNullOrEmpty(callSafeNameOverrule))
        {
          callSafeName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        }
        else
        {
          callSafeName = callSafeNameOverrule;
        }

        try
        {
          // The start time is taken before the request, so the logged milliseconds cover both the
          // download and the deserialization.
          var startedUtc = DateTime.UtcNow;

          var cacheSettings = GetCacheSettingsFromExecutionOptions(owner, executionOptions);

          // The XML branch always ends paging after one page, because ReadDataFromXmlDocument
          // returns a null next URL. It also leaves pagesRetrieved unchanged.
          if (ServiceReturnsXmlAtomsRss)
          {
            var xmlDocument = GetAndDeserializeXml(
              owner, executionOptions, sqlExecutionStep, url, parameters,
              out executionStatistics, out oDataErrorProcessingInstructions,
              objectDefinition, queryObject,
              partitionCode,
              cacheSettings, allowRetry, preventRetryOnAuthenticationFailure, "application/xml",
              callSafeNameOverrule, null, null
            );

            // A null document means nothing was read, so no rows are added and no next URL is
            // returned.
            if (xmlDocument != null)
            {
              nextUrl = ReadDataFromXmlDocument(
                owner, executionOptions, sqlExecutionStep, xmlDocument, executionStatistics, basePath,
                allFieldTypes,
                rows, objectDefinition,
                fields, queryObject, parameters,
                ref rowsRetrieved,
                additionalInfo,
                url,
                partitionCode,
                selectFields
              ).Item2;
            }
            else
            {
              nextUrl = null;
            }
          }
          else
          {
            // The response is parsed as a generic JToken because its shape varies: a bare array,
            // an object with a "results" array, or a single entity. ReadDataFromJsonToken tells
            // these apart.
            var jsonToken = GetAndDeserializeJson<JToken>(
              owner, executionOptions, sqlExecutionStep, url, parameters,
              out executionStatistics, out oDataErrorProcessingInstructions,
              objectDefinition, queryObject,
              partitionCode,
              cacheSettings, allowRetry, preventRetryOnAuthenticationFailure, "application/json", callSafeNameOverrule
            );

            // The count goes up before the trace line, so the first page is logged as page 1.
            pagesRetrieved++;

            // The two trace messages differ only in whether the partition code is mentioned.
            if (string.IsNullOrEmpty(partitionCode))
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page {pagesRetrieved:N0} in {(DateTime.UtcNow - startedUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.", "itgenoda397", partitionCode: partitionCode, callSafeName: callSafeName);
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - startedUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.", "itgenoda398", partitionCode: partitionCode, callSafeName: callSafeName);
            }

            // Only Item2 of the reader's tuple is kept. Whether another page follows is worked out
            // again from that URL at the end of the method.
            if (jsonToken != null)
            {
              nextUrl = ReadDataFromJsonToken(
                owner, executionOptions, sqlExecutionStep, jsonToken, executionStatistics, basePath,
                allFieldTypes,
                rows, objectDefinition,
                fields, queryObject, parameters,
                ref rowsRetrieved,
                additionalInfo,
                url,
                partitionCode,
                selectFields,
                callSafeNameOverrule
              ).Item2;
            }
            else
            {
              nextUrl = null;
            }
          }

          // The row total here is the running total across all pages so far. RetrievedBytes comes
          // from the statistics returned by the last fetch, and the message shows no figure if
          // those statistics are null.
          DraritixTrace.WriteLine(owner, executionOptions, $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.", "itgenoda399", partitionCode: partitionCode, callSafeName: callSafeName);
        }
        catch (WebException wex)
        {
          // Only a 403 that carries an HttpWebResponse gets special treatment. Timeouts,
          // connection failures and any other status codes are rethrown unchanged.
          if (wex.Response != null)
          {
            var httpResponse = wex.Response as HttpWebResponse;

            if (httpResponse != null)
            {
              // A 403 becomes a ValidationException with a translated user message. The original
              // WebException is kept as the inner exception, and the URL is stored under its own
              // data key.
              if (httpResponse.StatusCode == HttpStatusCode.Forbidden)
              {
                var exception = new ValidationException(owner, executionOptions, "itgenoda275", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda275_user_message"), exception: wex, partitionCode: partitionCode, callSafeName: callSafeName);

                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-url", url);

                throw exception;
              }
              else
              {
                // A bare throw keeps the original stack trace of the WebException.
                throw;
              }
            }
            else
            {
              throw;
            }
          }
          else
          {
            throw;
          }
        }
      }
      catch (Exception e)
      {
        // This outer handler also sees the ValidationException created above, so that exception
        // gets the same context before it propagates: base path, URL, override name, natural key
        // and partition properties.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-base-path", basePath);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-url", url);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-and-read-data-from-service-response-call-safe-name-overrule", callSafeNameOverrule);
        AddNaturalKeyToException(owner, executionOptions, e, partitionCode, objectDefinition, queryObject, parameters);
        AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);
        throw;
      }

      // Example: a next URL ending in a $skiptoken gives (true, thatUrl), and
      // FetchDataOnePartition requests it next. Null or "" gives (false, null), which ends the
      // loop.
      return new ValueTuple<bool, string>(!string.IsNullOrEmpty(nextUrl), nextUrl);
    }

    /// <summary>
    /// Retrieves and reads the service response.
    /// </summary>
    /// <param name="owner">Data container instance.</param>
    /// <param name="executionOptions">Options to use in executions.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="rows">Target list of result rows.</param>
    /// <param name="basePath"></param>
    /// <param name="allFieldTypes"></param>
    /// <param name="url"></param>
    /// <param name="inHeaders"></param>
    /// <param name="postData"></param>
    /// <param name="anonymizedPostData"></param>
    /// <param name="partitionCode"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="fields"></param>
    /// <param name="queryObject"></param>
    /// <param name="pagesRetrieved">Total pages retrieved in all calls.</param>
    /// <param name="rowsRetrieved">Total rows retrieved in all calls.</param>
    /// <param name="additionalInfo"></param>
    /// <param name="callSafeNameOverrule">Overrule of name for partition selection information.</param>
    /// <param name="allowRetry"></param>
    /// <param name="selectFields"></param>
    /// <param name="parameters">Parameters for value resolution.</param>
    /// <param name="acceptMimeType"></param>
    /// <param name="preventRetryOnAuthenticationFailure">Prevent retry on obtaining a new token if the prior one is invalid.</param>
    /// <param name="publicQueryParameters">Public query parameters; part of url.</param>
    /// <returns>Tuple with first item is true if replay; and second if yes the redirect URL.</returns>
    protected virtual ValueTuple<bool, string> PostAndReadDataFromServiceResponse(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      List<NamedArray> rows,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      string url,
      Dictionary<string, string> inHeaders,
      ref byte[] postData,
      string anonymizedPostData,
      string partitionCode,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      ref int pagesRetrieved,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalInfo,
      string callSafeNameOverrule,
      bool allowRetry,
      HashSet<string> selectFields,
      string acceptMimeType = "application/json",
      bool preventRetryOnAuthenticationFailure = false,
      string publicQueryParameters = null)
    {
      // Both values come from the JSON reader. Item1 is documented as a replay request and Item2
      // as the URL for it. Both stay false and null when the response body is null.
      bool restart;
      string redirectUrl;

      try
      {
        var startedUtc = DateTime.UtcNow;

        string callSafeName;
        if (string.IsNullOrEmpty(callSafeNameOverrule))
        {
          callSafeName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        }
        else
        {
          callSafeName = callSafeNameOverrule;
        }

        // Cache settings come from the execution options and are applied to the POST just as they
        // are to the GET path.
        var cacheSettings = GetCacheSettingsFromExecutionOptions(owner, executionOptions);

        // The body is sent as UTF-8 JSON. The accepted response type defaults to JSON but the
        // caller may change it, and publicQueryParameters is passed through so it can be added to
        // the request.
        var jsonToken = PostTyped<JToken>(
          owner, executionOptions, sqlExecutionStep, url, inHeaders, postData, anonymizedPostData,
          cacheSettings, objectDefinition, queryObject, allowRetry, parameters,
          out var executionStatistics, out var dataControlInstructions,
          partitionCode, null, acceptMimeType, "application/json; charset=utf-8", callSafeNameOverrule, preventRetryOnAuthenticationFailure, publicQueryParameters
        );

        // Unlike the GET path, the trace here runs before the increment, so it shows
        // pagesRetrieved + 1 to report the same page number.
        if (string.IsNullOrEmpty(partitionCode))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page {pagesRetrieved + 1:N0} in {(DateTime.UtcNow - startedUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.", "itgenoda400", partitionCode: partitionCode, callSafeName: callSafeName);
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page {pagesRetrieved + 1:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - startedUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.", "itgenoda401", partitionCode: partitionCode, callSafeName: callSafeName);
        }

        pagesRetrieved++;

        // postData is passed by ref, so an override of the reader can replace the request body,
        // and the caller sees the new body when it replays the request.
        if (jsonToken != null)
        {
          var result = ReadDataFromJsonToken(
            owner, executionOptions, sqlExecutionStep, jsonToken, executionStatistics, basePath,
            allFieldTypes, rows, ref postData, objectDefinition, fields, queryObject, parameters, ref rowsRetrieved,
            additionalInfo,
            url,
            partitionCode,
            selectFields,
            callSafeNameOverrule
          );

          // The restart flag is passed on exactly as the reader set it. Unlike the GET path, it is
          // not derived from whether the URL is empty.
          restart = result.Item1;
          redirectUrl = result.Item2;
        }
        else
        {
          restart = false;
          redirectUrl = null;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.", "itgenoda402", partitionCode: partitionCode, callSafeName: callSafeName);
      }
      catch (WebException wex)
      {
        // Same 403 mapping as the GET path, with its own message key and URL data key. There is no
        // outer handler here, so other exceptions propagate without extra context.
        if (wex.Response != null)
        {
          var httpResponse = wex.Response as HttpWebResponse;

          if (httpResponse != null)
          {
            if (httpResponse.StatusCode == HttpStatusCode.Forbidden)
            {
              var exception = new ValidationException(owner, executionOptions, "itgenoda493", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda493_user_message"), exception: wex);

              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-postandreaddatafromserviceresponse-url", url);

              throw exception;
            }
            else
            {
              throw;
            }
          }
          else
          {
            throw;
          }
        }
        else
        {
          throw;
        }
      }

      return new ValueTuple<bool, string>(restart, redirectUrl);
    }

    /// <summary>
    /// Read data from JSON token.
    /// </summary>
    /// <param name="owner">Data container instance.</param>
    /// <param name="executionOptions">Options to use in executions.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="token"></param>
    /// <param name="executionStatistics">Statistical information about the execution.</param>
    /// <param name="basePath"></param>
    /// <param name="allFieldTypes"></param>
    /// <param name="rows"></param>
    /// <param name="postData"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="fields"></param>
    /// <param name="queryObject"></param>
    /// <param name="parameters"></param>
    /// <param name="rowsRetrieved">Total rows retrieved in all calls.</param>
    /// <param name="additionalInfo"></param>
    /// <param name="url"></param>
    /// <param name="partitionCode"></param>
    /// <param name="selectFields"></param>
    /// <param name="callSafeNameOverrule">Overrule of name for partition selection information.</param>
    /// <returns></returns>
    protected virtual ValueTuple<bool, string> ReadDataFromJsonToken(
      GlobalState owner, ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep, JToken token, ExecutionStatistics executionStatistics, string basePath, List<JsonWalkInfo> allFieldTypes,
      List<NamedArray> rows, ref byte[] postData, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject, ParameterList parameters,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalInfo,
      string url,
      string partitionCode,
      HashSet<string> selectFields,
      string callSafeNameOverrule)
    {
      // Forwards to the overload without post data and ignores postData. Because the method is
      // virtual, a derived provider can override it to use or rewrite the request body.
      return ReadDataFromJsonToken(owner, executionOptions, sqlExecutionStep, token, executionStatistics, basePath, allFieldTypes, rows, objectDefinition, fields, queryObject, parameters,
        ref rowsRetrieved, additionalInfo, url, partitionCode, selectFields, callSafeNameOverrule);
    }

    /// <summary>
    /// Read data from JSON token.
    /// </summary>
    /// <param name="owner">Data container instance.</param>
    /// <param name="executionOptions">Options to use in executions.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="token">JSON data to read.</param>
    /// <param name="executionStatistics">Statistical information about the execution.</param>
    /// <param name="basePath"></param>
    /// <param name="allFieldTypes"></param>
    /// <param name="rows">Target list of result rows.</param>
    /// <param name="objectDefinition">Definition of object at hand.</param>
    /// <param name="fields"></param>
    /// <param name="queryObject">Query fields.</param>
    /// <param name="rowsRetrieved"></param>
    /// <param name="parameters">Parameters for value resolution.</param>
    /// <param name="additionalResultInformation"></param>
    /// <param name="url">URL requested.</param>
    /// <param name="partitionCode"></param>
    /// <param name="selectFields"></param>
    /// <param name="fullQualifiedNameOverrule"></param>
    protected virtual ValueTuple<bool, string> ReadDataFromJsonToken(
      GlobalState owner, ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep, JToken token, ExecutionStatistics executionStatistics, string basePath, List<JsonWalkInfo> allFieldTypes,
      List<NamedArray> rows, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject, ParameterList parameters,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalResultInformation,
      string url,
      string partitionCode,
      HashSet<string> selectFields,
      string fullQualifiedNameOverrule)
    {
      try
      {
        if (token != null)
        {
          // Responses in the older verbose OData JSON format wrap their payload in a "d" property.
          // When it is present, the reader works on that inner value instead.
          var token2 = token["d"];
          if (token2 != null)
          {
            token = token2;
          }

          // A bare array holds all of its rows with no continuation link, so this shape always
          // ends paging.
          var tokenAsArray = token as JArray;
          if (tokenAsArray != null)
          {
            // count is the number of rows the extractor appended. It updates both the session I/O
            // statistics and the caller's running total.
            var count = ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes,
              tokenAsArray, fields, additionalResultInformation, partitionCode, selectFields, url, fullQualifiedNameOverrule);

            executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, count);
            rowsRetrieved += count;

            return new ValueTuple<bool, string>(false, null);
          }
          else
          {
            // An object with a "results" array is a paged collection. Its "__next" sibling, if
            // present, holds the URL of the next page.
            var resultsValue = token["results"] as JArray;
            if (resultsValue != null)
            {
              var count = ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes,
                resultsValue, fields, additionalResultInformation, partitionCode, selectFields, url, fullQualifiedNameOverrule);

              executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, count);
              rowsRetrieved += count;

              try
              {
                // A missing "__next" means this is the last page, and the method returns (false,
                // null) further down.
                var nextUrlQuery = token["__next"];

                if (nextUrlQuery != null)
                {
                  var nextUrlQueryAsJValue = nextUrlQuery as JValue;

                  // A plain value is taken as the next-page link. An empty string still counts as
                  // no next page, because Item1 tests for a non-empty string.
                  if (nextUrlQueryAsJValue != null)
                  {
                    var nextUrl = nextUrlQueryAsJValue.Value<string>();

                    return new ValueTuple<bool, string>(!string.IsNullOrEmpty(nextUrl), nextUrl);
                  }
                  else
                  {
                    // When "__next" is an object or array rather than a string, the service has
                    // put an error structure there. Its JSON text is kept for diagnostics and the
                    // page is treated as failed.
                    var jsonText = $"{nextUrlQuery}";

                    string suberr;
                    string subterr;
                    string submsg;

                    // One specific service error text maps to its own code with a hint. Any other
                    // structure gets a general code and no hint.
                    if (jsonText.Contains(
                          "\"value\": \"A problem has occurred. The cause of this issue will be investigated as soon as possible.\"")
                    )
                    {
                      suberr = "itgenoda491";
                      subterr = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor491_user_message");
                      submsg = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor491_hint");
                    }
                    else
                    {
                      suberr = "itgenoda456";
                      subterr = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda456");
                      submsg = null;
                    }

                    var exception = new DraritixSystemException(
                      owner, executionOptions,
                      suberr,
                      subterr,
                      submsg,
                      detail: null,
                      callSafeName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                      inner: null
                    );

                    // Both kinds of exception carry the raw "__next" JSON under a data key, so the
                    // payload can be examined after the failure.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-text", jsonText);

                    throw exception;
                  }
                }
              }
              catch (InvalidCastException)
              {
                throw;
              }

              return new ValueTuple<bool, string>(false, null);
            }
            else
            {
              JToken token2Select;
              // Neither an array nor a "results" collection, so the token is read as a single
              // entity. An object that has "__metadata" is the entity itself; otherwise its first
              // child is used as the root.
              if (token.SelectToken("__metadata") != null)
              {
                token2Select = token;
              }
              else
              {
                // FirstOrDefault returns null for a token with no children, and that null root is
                // what gets passed to ExtractRowFromJsonData.
                token2Select = token.FirstOrDefault();
              }

              // The parallel path runs only when the configured maximum is above 1. With 1 or
              // less, rows are filled one after another in source order.
              if (GetMaxParallelFillPseudoColumns(owner, executionOptions) > 1)
              {
                // List<T> is not thread-safe, so every Add from the worker threads takes this
                // lock.
                var lockObjectCount = new object();

                try
                {
                  var parallelOptions = new ParallelOptions
                  {
                    MaxDegreeOfParallelism = GetMaxParallelFillPseudoColumns(owner, executionOptions)
                  };

                  // The rows from ExtractRowFromJsonData are spread across workers. Exceptions are
                  // collected into an AggregateException, which is simplified before it is
                  // rethrown.
                  ParallelUtility.ForEachWithAggregatedExceptions(
                    owner,
                    executionOptions,
                    ExtractRowFromJsonData(
                      owner, executionOptions, sqlExecutionStep,
                      objectDefinition, queryObject, parameters, basePath, allFieldTypes,
                      token2Select, partitionCode, url, fullQualifiedNameOverrule
                    ),
                    parallelOptions,
                    (tv, _, count) =>
                    {
                      owner.RethrowNewExceptions(executionOptions, "itgenoda505");

                      var rowAndToken = tv;

                      try
                      {
                        FillInPseudoColumnsDuringProcess(
                          owner, executionOptions, sqlExecutionStep,
                          objectDefinition, rowAndToken.Item2, rowAndToken.Item1, fields, additionalResultInformation,
                          selectFields, fullQualifiedNameOverrule
                        );
                      }
                      catch (Exception ex)
                      {
                        // The original exception is wrapped so that its message says the failure
                        // happened while fixing values or filling pseudo columns.
                        throw new InvalidOperationException($"Error fixing values or filling additional columns: {ex.Message}", ex);
                      }
                      finally
                      {
                        // Because the Add sits in finally, a row is added even when filling its
                        // pseudo columns failed. The wrapped exception still propagates.
                        lock (lockObjectCount)
                        {
                          rows.Add(rowAndToken.Item1);
                        }
                      }
                    }
                  );
                }
                catch (AggregateException ae)
                {
                  throw owner.SimplifyAggregateException(executionOptions, ae);
                }

                // The count is taken from rows.Count rather than per row. It matches the rows
                // added here only when the list was empty on entry, as it is for each page in
                // FetchDataOnePartition.
                var count = rows.Count;
                executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, count);
                rowsRetrieved += count;
              }
              else
              {
                // Each (row, token) pair is completed with its pseudo columns before the row is
                // added. Statistics and the running total go up by one row at a time.
                foreach (var rowAndToken in ExtractRowFromJsonData(
                           owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token2Select,
                           partitionCode,
                           url,
                           fullQualifiedNameOverrule
                         ))
                {
                  FillInPseudoColumnsDuringProcess(
                    owner, executionOptions, sqlExecutionStep, objectDefinition, rowAndToken.token, rowAndToken.row, fields,
                    additionalResultInformation,
                    selectFields,
                    fullQualifiedNameOverrule
                  );

                  rows.Add(rowAndToken.row);
                  executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, 1);
                  rowsRetrieved++;
                }
              }

              // A single entity never has a continuation link.
              return new ValueTuple<bool, string>(false, null);
            }
          }
        }
        else
        {
          // A null token adds no rows and ends paging.
          return new ValueTuple<bool, string>(false, null);
        }
      }
      catch (Exception e)
      {
        // The rows retrieved so far are recorded along with the URL, base path and partition, so a
        // failure can be placed within a multi-page read.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-data-from-json-token-base-path", basePath);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-rows-retrieved", rowsRetrieved);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-url", url);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-partition-code", partitionCode);

        throw;
      }
    }

    /// <summary>
    /// Read data from XML document.
    /// </summary>
    /// <param name="owner">Data container instance.</param>
    /// <param name="executionOptions">Options to use in executions.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="xmlDocument"></param>
    /// <param name="executionStatistics">Statistical information about the execution.</param>
    /// <param name="basePath"></param>
    /// <param name="allFieldTypes"></param>
    /// <param name="rows"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="fields"></param>
    /// <param name="queryObject"></param>
    /// <param name="parameters"></param>
    /// <param name="rowsRetrieved"></param>
    /// <param name="additionalResultInformation"></param>
    /// <param name="url"></param>
    /// <param name="partitionCode"></param>
    /// <param name="selectFields"></param>
    /// <returns></returns>
    protected virtual ValueTuple<bool, string> ReadDataFromXmlDocument(
      GlobalState owner, ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep, XmlDocument xmlDocument, ExecutionStatistics executionStatistics, string basePath, List<JsonWalkInfo> allFieldTypes,
      List<NamedArray> rows, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject, ParameterList parameters,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalResultInformation,
      string url,
      string partitionCode,
      HashSet<string> selectFields)
    {
      try
      {
        if (xmlDocument != null)
        {
          // Binds the Atom, OData metadata and OData data-services namespaces to the prefixes that
          // the XPath query and the row extractor use.
          var nsmgr = new XmlNamespaceManager(xmlDocument.NameTable);
          nsmgr.AddNamespace("atom", "http://www.w3.org/2005/Atom");
          nsmgr.AddNamespace("m", "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata");
          nsmgr.AddNamespace("d", "http://schemas.microsoft.com/ado/2007/08/dataservices");

          // Picks every entry element directly under the root feed element. A document whose root
          // is a single entry, not a feed, therefore yields no rows.
          var xmlFeed = xmlDocument.SelectNodes("/atom:feed/atom:entry", nsmgr);

          if (xmlFeed != null)
          {
            // Each entry becomes a row. Field lookups use the same namespace manager, so the "m"
            // and "d" prefixes resolve inside the entries too.
            var count = ExtractRowsFromXmlData(owner, executionOptions, objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes,
              xmlFeed, nsmgr, fields, additionalResultInformation, partitionCode, selectFields, url);

            executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, count);
            rowsRetrieved += count;
          }

          // Atom next links are not read, so a single XML page is all that is ever processed for
          // one request.
          return new ValueTuple<bool, string>(false, null);
        }
        else
        {
          return new ValueTuple<bool, string>(false, null);
        }
      }
      catch (Exception e)
      {
        // This uses the same context keys as the JSON reader, but under "xml" names so the failing
        // format can be told apart.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-xml-base-path", basePath);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-xml-rows-retrieved", rowsRetrieved);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-xml-url", url);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-xml-partition-code", partitionCode);

        throw;
      }
    }
  }
}
