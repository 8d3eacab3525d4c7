/*
 * Fetches OData result pages over HTTP and turns them into rows. FetchDataOnePartition drives the
 * paging for one partition: it puts the partition code into the service URL, then calls
 * GetAndReadTextFromServiceResponse once per page. It yields that page's rows and follows the
 * returned next URL until none comes back or the requested row count is reached.
 * GetAndReadTextFromServiceResponse sends one GET, reads the reply as XML or JSON, and hands the
 * payload to the matching reader, which fills the row list and reports the next URL.
 * PostAndReadDataFromServiceResponse does the same for a single POST with a JSON body. Page and
 * row counters are passed by reference so their totals build up across calls, and an HTTP 403
 * failure is rethrown as a ValidationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq.Expressions;
using System.Net;
using System.Runtime;

using ICSharpCode.SharpZipLib.Zip;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;

using Microsoft.OData;
using Microsoft.OData.Edm;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NJsonSchema.Generation;

using YamlDotNet.Core;
using YamlDotNet.Serialization.EventEmitters;

using Exception = System.Exception;


namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider : HttpBasedProvider, IJsonConsumingProvider
{
  /// <summary>
  /// Because this is an iterator method using yield return, none of its body runs when it is
  /// called; validation, the span and the first request start only on the first MoveNext of the
  /// returned sequence.
  /// </summary>
  protected virtual IEnumerable<NamedArray> FetchDataOnePartition(
    GlobalState                  owner,
    ExecutionOptions             executionOptions,
    string                       serviceUrl,
    string                       partitionCode,
    string                       basePath,
    List<JsonWalkInfo>           allFieldTypes,
    ObjectDefinition             objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject                  queryObject,
    ParameterList                parameters,
    SqlExecutionStep             sqlExecutionStep,
    string                       callSafeNameOverrule,
    HashSet<string>              selectFields,
    NamedArrayPool               namedArrayPool)
  {
    // Runs on the first enumeration step, so a partition that fails validation throws from the
    // consumer's foreach rather than from the call to this method.
    ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject, parameters, true);
    
    string nextUrl;

    // With a placeholder set, every occurrence is replaced by the partition code; for example a
    // placeholder inside ".../{code}/Items" with partition "A" gives ".../A/Items".
    if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
    {
      nextUrl = serviceUrl.
        Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
    }
    else
    {
      // Without a placeholder the service URL is used unchanged for this partition.
      nextUrl = serviceUrl;
    }
    
    // One instance is shared by all pages of this partition, so readers can carry information from
    // one page to the next.
    AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();
    
    // Both counters live across loop iterations and are updated by reference inside the reader.
    // rowsRetrieved is therefore the running total for the partition, which the row-limit check
    // below relies on.
    long rowsRetrieved   = 0;
    int  pagesRetrieved = 0;

    // No tracing span is opened for the partition code "DEFAULT"; spanStart stays null then, and
    // the finally block skips ending it.
    var spanStart = partitionCode == "DEFAULT"
      ? null
      : executionOptions.
          StartElasticApmSpanLocked(
            owner,
            $"Partition {partitionCode}",
            "request",
            "http",
            null,
            "itgenoda820");
    
    // In an iterator the finally block also runs when the consumer disposes the enumerator early,
    // for example by breaking out of foreach, so the span is closed in that case too.
    try
    {
      bool shouldContinue;

      do
      {
        // A fresh list per page means only one page of rows is held here at a time.
        var  rows           = new List<NamedArray>();
        // The current URL is copied because nextUrl is overwritten by the call's result on the
        // same statement.
        var  url            = nextUrl;

        (shouldContinue, nextUrl) = GetAndReadTextFromServiceResponse(
          owner,
          executionOptions,
          sqlExecutionStep,
          rows,
          basePath,
          allFieldTypes,
          url,
          partitionCode,
          objectDefinition,
          fields,
          queryObject,
          parameters,
          ref pagesRetrieved,
          ref rowsRetrieved,
          additionalResultInformation,
          callSafeNameOverrule,
          true,
          false,
          selectFields,
          out ExecutionStatistics executionStatistics,
          out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
          namedArrayPool);

        // Rows are yielded only after the whole page has been read. The next HTTP request is sent
        // only when the consumer asks for the row after the last one of this page.
        foreach (var namedArray in rows)
        {
          yield return namedArray;
        }

        // The limit is checked after the page has been yielded, so the last page is passed on in
        // full. For example, with NumberOfRows 100 and pages of 60 rows, page two brings the total
        // to 120 ≥ 100: all 120 rows are yielded and paging stops. A NumberOfRows of zero or less
        // means no limit.
        if (queryObject != null && queryObject.NumberOfRows > 0 && rowsRetrieved >= queryObject.NumberOfRows)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Requested number of rows {queryObject.NumberOfRows:N0} has been fetched: {rowsRetrieved:N0} rows.",
            "itgenoda396",
            codeLocation: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
            partitionName: partitionCode,
            remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

          // Clearing both values ends the do-while loop even if the service offered another page.
          nextUrl = null;
          shouldContinue = false;
        }
      }
      while (shouldContinue);
    }
    finally
    {
      // spanStart is null for the DEFAULT partition, so there is nothing to end.
      if (spanStart != null)
      {
        executionOptions.
          EndElasticApmSpanLocked(
            owner,
            spanStart);
      }
    }
  }

  /// <summary>
  /// Sends one GET for a single page, appends its rows to the given list and returns the next page
  /// URL. shouldContinue depends only on whether that URL is non-empty; the reader's own boolean
  /// result is discarded.
  /// </summary>
  protected virtual (bool shouldContinue, string nextUrl) GetAndReadTextFromServiceResponse(
    GlobalState                  owner,
    ExecutionOptions             executionOptions,
    SqlExecutionStep             sqlExecutionStep,
    List<NamedArray>             rows,
    string                       basePath,
    List<JsonWalkInfo>           allFieldTypes,
    string                       url,
    string                       partitionCode,
    ObjectDefinition             objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject                  queryObject,
    ParameterList                parameters,
    ref int                      pagesRetrieved,
    ref long                     rowsRetrieved,
    AdditionalResultInformation  additionalInfo,
    string                       callSafeNameOverrule,
    bool                         allowRetry,
    bool                         preventRetryOnAuthenticationFailure,
    HashSet<string>              selectFields,
    out ExecutionStatistics      executionStatistics,
    out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
    NamedArrayPool               namedArrayPool)
  {
    var httpWorkerConfig = HttpWorkerConfig;

    string nextUrl;

    try
    {
      // A non-empty override wins; otherwise the object's fully qualified name is used. The result
      // serves as the code location in traces and in the 403 exception.
      var callSafeName =
        string.
          IsNullOrEmpty(callSafeNameOverrule)
            ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
            : callSafeNameOverrule;

      try
      {
        // Used only to report the elapsed milliseconds in the per-page trace.
        var startTimeUtc =
          DateTime.
            UtcNow;

        // Cache settings come from the execution options and depend on whether this provider is a
        // public data source.
        var cacheSettings =
          httpWorkerConfig.
            GetCacheSettingsFromExecutionOptions(
              owner,
              executionOptions,
              IsPublicDataSource);
          
        // A per-object setting on an ODataObjectDefinition takes precedence when it is not null;
        // otherwise the provider-wide ServiceReturnsXml decides. For example, an object value of
        // null with a provider value of true selects XML.
        bool serviceReturnsXml = 
          objectDefinition is ODataObjectDefinition oDataObjectDefinition
            ? oDataObjectDefinition.ServiceReturnsXml ?? ServiceReturnsXml
            : ServiceReturnsXml;

        if (serviceReturnsXml)
        {
          var xmlDocument =
            GetAndDeserializeXml(
              owner,
              executionOptions,
              sqlExecutionStep,
              url,
              parameters,
              out executionStatistics,
              out oDataErrorProcessingInstructions,
              objectDefinition,
              queryObject,
              partitionCode,
              cacheSettings,
              allowRetry,
              preventRetryOnAuthenticationFailure,
              "application/xml",
              callSafeNameOverrule);

          // A null document adds no rows and yields a null next URL, which ends paging.
          if (xmlDocument != null)
          {
            (_, nextUrl) =
              ReadDataFromXmlDocument(
                owner,
                executionOptions,
                sqlExecutionStep,
                xmlDocument,
                executionStatistics,
                basePath,
                allFieldTypes,
                rows,
                objectDefinition,
                fields,
                queryObject,
                parameters,
                ref rowsRetrieved,
                additionalInfo,
                url,
                partitionCode,
                selectFields,
                namedArrayPool);
          }
          else
            nextUrl = null;
        }
        else
        {
          // JSON path. Unlike the XML path, it counts the page and writes per-page traces.
          var getAndDeserializeJson =
            GetAndDeserializeJson<JToken>(
              owner,
              executionOptions,
              sqlExecutionStep,
              url,
              parameters,
              out executionStatistics,
              out oDataErrorProcessingInstructions,
              objectDefinition,
              queryObject,
              partitionCode,
              cacheSettings,
              allowRetry,
              preventRetryOnAuthenticationFailure,
              "application/json",
              callSafeNameOverrule);

          // Incremented right after the request, even when the deserialized token is null.
          pagesRetrieved++;

          // Same trace in both branches; the second variant only adds the partition code to the
          // message.
          if (String.IsNullOrEmpty(partitionCode))
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Retrieved page {pagesRetrieved:N0} in {(DateTime.UtcNow - startTimeUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
              "itgenoda397",
              codeLocation: callSafeName,
              partitionName: partitionCode,
              remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Retrieved page {pagesRetrieved:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - startTimeUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'.",
              "itgenoda398",
              codeLocation: callSafeName,
              partitionName: partitionCode,
              remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
          }

          // A null token adds no rows and sets nextUrl to null, which ends paging.
          if (getAndDeserializeJson != null)
          {
            (_, nextUrl) =
              ReadDataFromJsonToken(
                owner,
                executionOptions,
                sqlExecutionStep,
                getAndDeserializeJson,
                executionStatistics,
                basePath,
                allFieldTypes,
                rows,
                objectDefinition,
                fields,
                queryObject,
                parameters,
                ref rowsRetrieved,
                additionalInfo,
                url,
                partitionCode,
                selectFields,
                callSafeNameOverrule,
                namedArrayPool);
          }
          else
            nextUrl = null;
        }

        // Written after every page, so rowsRetrieved here is the running total for the partition.
        // The byte count is empty when no statistics were returned.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition?.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
          "itgenoda399",
          codeLocation: callSafeName,
          partitionName: partitionCode,
          remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
      }
      catch (WebException webException)
      {
        // Completes the execution option data for the handler id carried by the exception, passing
        // false, before the failure is classified.
        DraritixTrace.
          CompleteExecutionOptionData(
            owner,
            executionOptions,
            webException.GetNoExecutionOptionsHandlerId(),
            false);

        // The cast gives null when the exception has no response or a non-HTTP one; the pattern
        // below then fails and the original exception is rethrown.
        var httpWebResponse = webException.Response as HttpWebResponse;

        // Only 403 Forbidden is turned into a ValidationException with a translated user message.
        // The original WebException is kept as its inner exception.
        if (httpWebResponse is
              {
                StatusCode: HttpStatusCode.Forbidden,
              })
        {
          ValidationException validationException =
            new ValidationException(
              owner,
              executionOptions,
              "itgenoda275",
              ((ITranslator)Helpers.Translations).
                GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_oda275_user_message"),
              webException,
              codeLocation: callSafeName,
              partitionName: partitionCode);
            // The page URL is attached so the failing request can be traced from the exception.
            validationException.
              Data.
              AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-url",
                url);
            
          // This throw leaves the inner try, so the outer catch (Exception) also adds base path,
          // URL, key and partition data to the ValidationException.
          throw validationException;
        }
        else
          throw;
      }
    }
    catch (Exception exception)
    {
      // The outer catch sees every failure of this method, including non-web errors and the
      // ValidationException above, and adds the same context keys to each before rethrowing.
      exception.
        Data.
        AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-odata-get-and-read-data-from-service-response-base-path",
          basePath);
      exception.
        Data.
        AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-odata-get-and-read-data-from-service-response-url",
          url);
      exception.
        Data.
        AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-odata-get-and-read-data-from-service-response-call-safe-name-overrule",
          callSafeNameOverrule);

      // Adds the natural key and partition properties of the current object and parameters to the
      // exception data.
      AddNaturalKeyToException(owner, executionOptions, exception, partitionCode, objectDefinition, queryObject, parameters);
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, exception, partitionCode, objectDefinition, queryObject, parameters);

      // A bare throw keeps the original stack trace.
      throw;
    }
    
    // For example, a null or empty nextUrl returns (false, nextUrl) and ends the caller's loop.
    return (!string.IsNullOrEmpty(nextUrl), nextUrl);
  }

  /// <summary>
  /// Sends one POST with a JSON body for a single page and appends its rows. postData is passed by
  /// reference to the reader, so changes the reader makes are visible to the caller. Unlike the GET
  /// path, the reader's own boolean is returned as shouldContinue, and only WebException is
  /// handled; other failures get no extra context data.
  /// </summary>
  protected virtual (bool shouldContinue, string nextUrl) PostAndReadDataFromServiceResponse(
    GlobalState                  owner,
    ExecutionOptions             executionOptions,
    SqlExecutionStep             sqlExecutionStep,
    List<NamedArray>             rows,
    string                       basePath,
    List<JsonWalkInfo>           allFieldTypes,
    string                       url,
    Dictionary<string, string>   inHeaders,
    ref byte[]                   postData,
    string                       anonymizedPostData,
    string                       partitionCode,
    ObjectDefinition             objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject                  queryObject,
    ParameterList                parameters,
    ref int                      pagesRetrieved,
    ref long                     rowsRetrieved,
    AdditionalResultInformation  additionalInfo,
    string                       callSafeNameOverrule,
    bool                         allowRetry,
    HashSet<string>              selectFields,
    NamedArrayPool               namedArrayPool,
    string                       acceptMimeType = "application/json",
    bool                         preventRetryOnAuthenticationFailure = false,
    string                       publicQueryParameters = null)
  {
    var httpWorkerConfig = HttpWorkerConfig;

    // Both values are assigned on every path that reaches the return, because the catch block
    // always throws.
    bool result;
    string nextUrl;

    try
    {
      var startTimeUtc =
        DateTime.
          UtcNow;

      var callSafeName =
        string.
          IsNullOrEmpty(callSafeNameOverrule)
            ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
            : callSafeNameOverrule;

      var cacheSettings =
        httpWorkerConfig.
          GetCacheSettingsFromExecutionOptions(
            owner,
            executionOptions,
            IsPublicDataSource);

      // The content type is fixed to UTF-8 JSON, while the accepted reply type comes from
      // acceptMimeType, which defaults to JSON.
      var jToken =
        PostTyped<JToken>(
          owner,
          executionOptions,
          sqlExecutionStep,
          url,
          inHeaders,
          postData,
          anonymizedPostData,
          cacheSettings,
          objectDefinition,
          queryObject,
          allowRetry,
          parameters,
          out ExecutionStatistics executionStatistics,
          out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
          partitionCode,
          httpMethod: null,
          acceptMimeType: acceptMimeType,
          contentType: "application/json; charset=utf-8",
          callSafeNameOverrule: callSafeNameOverrule,
          preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure, 
          publicQueryParameters: publicQueryParameters);

      // The counter is incremented only after these traces, so pagesRetrieved + 1 gives the number
      // of the page just fetched. objectDefinition is dereferenced without a null check here, so
      // it must not be null on this path.
      if (String.IsNullOrEmpty(partitionCode))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieved page {pagesRetrieved + 1:N0} in {(DateTime.UtcNow - startTimeUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.",
          "itgenoda400",
          codeLocation: callSafeName,
          partitionName: partitionCode,
          remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Retrieved page {pagesRetrieved + 1:N0} of partition '{partitionCode}' in {(DateTime.UtcNow - startTimeUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition.CallSafeName}'.",
          "itgenoda401",
          codeLocation: callSafeName,
          partitionName: partitionCode,
          remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
      }

      // Counted whether or not a token came back.
      pagesRetrieved++;

      // Calls the overload that takes postData by reference, so a service-specific override can
      // change the body the caller holds afterwards.
      if (jToken != null)
      {
        (result, nextUrl) =
          ReadDataFromJsonToken(
            owner,
            executionOptions,
            sqlExecutionStep,
            jToken,
            executionStatistics,
            basePath,
            allFieldTypes,
            rows,
            ref postData,
            objectDefinition,
            fields,
            queryObject,
            parameters,
            ref rowsRetrieved,
            additionalInfo,
            url,
            partitionCode,
            selectFields,
            callSafeNameOverrule, 
            namedArrayPool);
      }
      else
      {
        // A null reply stops paging.
        result = false;
        nextUrl = null;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Total number of retrieved rows is {rowsRetrieved:N0} in partition '{partitionCode}' of '{objectDefinition.CallSafeName}', total bytes {executionStatistics?.RetrievedBytes:N0}.",
        "itgenoda402",
        codeLocation: callSafeName,
        partitionName: partitionCode,
        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
    }
    catch (WebException webException)
    {
      // Completes the execution option data for the exception's handler id, as the GET path does.
      DraritixTrace.
        CompleteExecutionOptionData(
          owner,
          executionOptions,
          webException.GetNoExecutionOptionsHandlerId(),
          false);

      var httpWebResponse = webException.Response as HttpWebResponse;

      if (httpWebResponse is
            {
              StatusCode: HttpStatusCode.Forbidden,
            })
      {
        // Unlike the GET path, no code location or partition name is passed, and because this
        // method has no outer catch, no further context data is added.
        ValidationException validationException =
          new ValidationException(
            owner,
            executionOptions,
            "itgenoda493",
            ((ITranslator)Helpers.Translations).
              GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_oda493_user_message"),
            webException);
          // Only the URL is attached here; the posted data is not added to the exception.
          validationException.
            Data.
            AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-odata-postandreaddatafromserviceresponse-url",
              url);
          
        throw validationException;
      }
      else
        throw;
    }

    return (result, nextUrl);
  }

  /// <summary>
  /// Defined for overrule by specific services.
  /// </summary>
  protected virtual (bool shouldContinue, string nextUrl) ReadDataFromJsonToken(
    GlobalState                  owner,
    ExecutionOptions             executionOptions,
    SqlExecutionStep             sqlExecutionStep,
    JToken                       token,
    ExecutionStatistics          executionStatistics,
    string                       basePath,
    List<JsonWalkInfo>           allFieldTypes,
    List<NamedArray>             rows,
    ref byte[]                   postData,
    ObjectDefinition             objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject                  queryObject,
    ParameterList                parameters,
    ref long                     rowsRetrieved,
    AdditionalResultInformation  additionalInfo,
    string                       url,
    string                       partitionCode,
    HashSet<string>              selectFields,
    string                       callSafeNameOverrule,
    NamedArrayPool               namedArrayPool)
  {
    // By default the postData reference is not used: the call goes to the overload without it, so
    // postData keeps its current value unless an override changes it.
    return
      ReadDataFromJsonToken(
        owner,
        executionOptions,
        sqlExecutionStep,
        token,
        executionStatistics,
        basePath,
        allFieldTypes,
        rows,
        objectDefinition,
        fields,
        queryObject,
        parameters,
        ref rowsRetrieved,
        additionalInfo,
        url,
        partitionCode,
        selectFields,
        callSafeNameOverrule, 
        namedArrayPool);
  }
}
