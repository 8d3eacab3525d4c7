using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Draritix.Basics;
using Draritix.SqlDotNet.SqlStatementExecution;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// ReSharper disable RedundantStringFormatCall
// ReSharper disable PossibleMultipleEnumeration
// ReSharper disable PossibleInvalidOperationException
// ReSharper disable RedundantAssignment
// ReSharper disable UsageOfDefaultStructEquality
// ReSharper disable CommentTypo
// ReSharper disable RedundantCast
// ReSharper disable StringCompareIsCultureSpecific.1

namespace Draritix.Data.Providers.Freshdesk
{
  /// <summary>
  /// Provider for Freshdesk Incoming Data, using the OData provider.
  /// </summary>
  public partial class FreshdeskProvider
    : ODataProvider
  {
    #region JSON data processing

    /// <summary>   Reads data from this FreshdeskProvider object. </summary>
    ////
    /// <param name="owner">                The owner.</param>
    /// <param name="executionOptions">     The sqlDotNetFormatterOptions to use.</param>
    /// <param name="sqlExecutionStep">     The SQL execution step.</param>
    /// <param name="token">                The token.</param>
    /// <param name="executionStatistics">  Information describing the physical statistics.</param>
    /// <param name="basePath">             Full pathname of the base file.</param>
    /// <param name="allFieldTypes">        List of all field types.</param>
    /// <param name="rows">                 The rows.</param>
    /// <param name="objectDefinition">     The table.</param>
    /// <param name="fields">               The fields.</param>
    /// <param name="queryObject">          The SQL query object.</param>
    /// <param name="parameters">           The parameters to use in table-valued functions.</param>
    /// <param name="rowsRetrieved">        [in,out] The number of rows retrieved.</param>
    /// <param name="additionalResultInformation">  Additional results information.</param>
    /// <param name="url">                  URL of the.</param>
    /// <param name="partitionCode">        Code defining the partition.</param>
    /// <param name="selectFields">         List of select fields.</param>
    /// <param name="fullQualifiedNameOverrule">    Overrules the qualifying prefix by putting a string in front of any representation of the default
    /// class name.</param>
    /// <returns>   The table data from json. </returns>
    ////
    protected override (
      bool
      ContinueWithNextUrl,
      string NextServiceUrl) ReadDataFromJsonToken(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      JToken token,
      ExecutionStatistics executionStatistics,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      List<NamedArray> rows,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalResultInformation,
      string url,
      string partitionCode,
      HashSet<string> selectFields,
      string fullQualifiedNameOverrule)
    {
      try
      {
        // An array response holds the rows directly. Any other token shape is walked by the
        // generic extractor below.
        JArray tokenAsArray = token as JArray;
        long rowsRetrievedBefore = rowsRetrieved;

        if (tokenAsArray != null)
        {
          long returnedRows =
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
              tokenAsArray,
              fields,
              additionalResultInformation,
              partitionCode,
              selectFields,
              url,
              fullQualifiedNameOverrule);

          // For an array, the statistics and the running total are raised once by the whole count.
          executionStatistics
            ?.IncreaseLogicalSessionIORows(
              owner,
              executionOptions,
              returnedRows);

          rowsRetrieved += returnedRows;
        }
        else
        {
          foreach (NamedArray namedArray in ExtractRowsFromJsonData(owner,
            executionOptions,
            sqlExecutionStep,
            basePath,
            allFieldTypes,
            token))
          {
            rows.Add(namedArray);

            // Here each row is counted separately as it is added.
            executionStatistics
              ?.IncreaseLogicalSessionIORows(
                owner,
                executionOptions,
                1);

            rowsRetrieved++;
          }
        }

        bool continueWithNextUrl;
        string nextServiceUrl;
        int additionalWaitMs;

        // The aM table is read in a single request; only the Retry-After wait is taken into
        // account.
        if (objectDefinition?.TableName == aM)
        {
          continueWithNextUrl = false;
          nextServiceUrl = null;

          additionalWaitMs = executionStatistics != null         // Test to shut up ReSharper
            ? GetAdditionalWaitMs(owner, executionOptions, executionStatistics)
            : 0;
        }
        else if (objectDefinition?.TableName == ak)
        {
          // rowsRetrieved is the running total over all pages read so far, not the size of this
          // page. A multiple of 30 means every page so far was full, so another one may follow.
          // Any other total means a short page ended the data.
          if (rowsRetrieved % 30 == 0 && rowsRetrieved > rowsRetrievedBefore)
          {
            // Increase the page number, more data might be available.
            url ??= "";
            // Example: 60 rows so far are two full pages, so page 3 is requested next.
            long pageNumber = (rowsRetrieved / 30) + 1;

            continueWithNextUrl = true;
            nextServiceUrl =
              HttpHelper.AddQueryParameterToUrl(
                url,
                "page",
                pageNumber.ToString());
          }
          else
          {
            // Last page has been read.
            continueWithNextUrl = false;
            nextServiceUrl = null;
          }

          additionalWaitMs = executionStatistics != null         // Test to shut up ReSharper
            ? GetAdditionalWaitMs(owner, executionOptions, executionStatistics)
            : 0;
        }
        else if (objectDefinition?.TableName == aK)
        {
          // This uses the same total-based test with the configured size. Example: a page size of
          // 100 and 200 rows so far ask for page 3.
          int pageSize = RequestedPageSize ?? PageSize;

          // Paging by page number only continues for page sizes up to 300. With a larger size, one
          // response is read and paging stops.
          if (rowsRetrieved % pageSize == 0 && rowsRetrieved > rowsRetrievedBefore &&
              pageSize <= 300)
          {
            // Increase the page number, more data might be available.
            long pageNumber = (rowsRetrieved / pageSize) + 1;

            url ??= "";

            nextServiceUrl =
              HttpHelper.AddQueryParameterToUrl(
                url,
                "page",
                pageNumber.ToString());

            // An empty address from the helper ends the paging instead of being requested.
            continueWithNextUrl = !string.IsNullOrEmpty(nextServiceUrl);
          }
          else
          {
            // Last page has been read.
            continueWithNextUrl = false;
            nextServiceUrl = null;
          }

          additionalWaitMs = executionStatistics != null         // Test to shut up ReSharper
            ? GetAdditionalWaitMs(owner, executionOptions, executionStatistics)
            : 0;
        }
        else if (objectDefinition != null && executionStatistics?.Headers != null)
        {
          // Tables not named above follow the "next" relation of the HTTP Link header. Without
          // that header, or without a "next" entry, the current page is the last.
          if (executionStatistics.Headers.TryGetValue("Link", out string linkInformation) &&
              !string.IsNullOrEmpty(linkInformation))
          {
            IDictionary<string, string> linkRelations =
              HttpHelper.GetLinkRelations(
                owner,
                executionOptions,
                linkInformation);

            linkRelations.TryGetValue("next", out nextServiceUrl);

            continueWithNextUrl = !string.IsNullOrEmpty(nextServiceUrl);
          }
          else
          {
            continueWithNextUrl = false;
            nextServiceUrl = null;
          }

          additionalWaitMs =
            executionStatistics != null
              ? GetAdditionalWaitMs(owner, executionOptions, executionStatistics)
              : 0;
        }
        else
        {
          // Without an object definition or response headers there is no way to find a next page,
          // and no wait is taken from Retry-After.
          continueWithNextUrl = false;
          nextServiceUrl = null;
          additionalWaitMs = 0;
        }

        // This is called on every path, including the last page, with 0 when no Retry-After value
        // was found.
        ReduceNextPreRequestDelayMs(
          owner,
          executionOptions,
          additionalWaitMs);

        return (continueWithNextUrl, nextServiceUrl);
      }
      catch (Exception exception)
      {
        // The base path is attached to the exception data before rethrowing, and "throw;" keeps
        // the original stack trace.
        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-freshdesk-read-data-from-json-token-base-path",
          basePath);

        throw;
      }
    }

    /// <summary>
    /// Returns the Retry-After header as whole seconds. It returns 0 when the header is missing,
    /// empty or does not convert to an int.
    /// </summary>
    private int GetAdditionalWaitMs(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ExecutionStatistics executionStatistics)
    {
      if (executionStatistics == null)
        return 0;

      int retryAfterSeconds;

      if (executionStatistics.Headers != null &&
          executionStatistics.Headers.TryGetValue(
            HeaderNames.RetryAfter,
            out string retryAfterHeaderValue)
          && !string.IsNullOrEmpty(retryAfterHeaderValue))
      {
        retryAfterSeconds =
          DataUtility
            .ConvertToInt32(
              owner,
              executionOptions,
              retryAfterHeaderValue) ?? 0;
      }
      else
      {
        retryAfterSeconds = 0;
      }

      return retryAfterSeconds;
    }

    #endregion

    #region Querying

    /// <summary>   Determines the Freshdesk server side filters. </summary>
    /// <remarks>   2022-07-19. </remarks>
    /// <param name="owner">                          The owner.</param>
    /// <param name="executionOptions">               The sqlDotNetFormatterOptions to use.</param>
    /// <param name="sqlExecutionStep">               The SQL execution step.</param>
    /// <param name="dataObject">                     The data object.</param>
    /// <param name="requestedObject">                The requested object.</param>
    /// <param name="objectDefinition">               The object definition.</param>
    /// <param name="fields">                         The fields.</param>
    /// <param name="queryObject">                    The SQL query object.</param>
    /// <param name="parameters">                     The parameters.
    ///                                               </param>
    /// <param name="baseServiceUrl">                 URL of the base service.</param>
    /// <param name="clientSideFilters">              [out] A filter specifying the client side.
    ///                                               </param>
    /// <param name="serviceUrls">                    [out] A filter specifying the primary server
    ///                                               side.</param>
    ////
    protected override void GetServerSideFilters(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string dataObject,
      string requestedObject,
      ODataObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      string baseServiceUrl,
      out Dictionary<string, List<SimpleFilter>> clientSideFilters,
      out string[] serviceUrls)
    {
      // The steps run in this order: query-string parameters are appended, then per_page, and only
      // then are {name} placeholders replaced on the full address.
      string filterUrl = baseServiceUrl;
      string queryParameters = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

      if (!string.IsNullOrEmpty(queryParameters))
      {
        // The separator depends on whether the address already carries a query string, so a base
        // address with its own query keeps it.
        if (filterUrl.Contains('?'))
        {
          filterUrl += "&" + queryParameters;
        }
        else
        {
          filterUrl += "?" + queryParameters;
        }
      }

      string dataObjectDefaulted = objectDefinition.TableName;

      if (!string.IsNullOrEmpty(dataObjectDefaulted))
      {
        switch (dataObjectDefaulted)
        {
          // These tables get no per_page parameter.
          case aD:
          case ac:
          case aF:
          case aj:
          case ai:
          case aI:
          case aJ:
          case ak:
            break;

          case r:
            {
              // This table is capped at 50 rows per page, so a requested size of 100 is sent as
              // per_page=50.
              int pageSize = Math.Min(RequestedPageSize ?? PageSize, 50);

              if (filterUrl.Contains('?'))
              {
                filterUrl += $"&per_page={pageSize}";
              }
              else
              {
                filterUrl += $"?per_page={pageSize}";
              }

              break;
            }

          case aM:
            {
              // This uses the requested size, or PageSize when none was requested, with no cap.
              int pageSize = RequestedPageSize ?? PageSize;

              if (filterUrl.Contains('?'))
              {
                filterUrl += $"&per_page={pageSize}";
              }
              else
              {
                filterUrl += $"?per_page={pageSize}";
              }

              break;
            }

          default:
            {
              int pageSize = RequestedPageSize ?? PageSize;

              if (filterUrl.Contains('?'))
              {
                filterUrl += $"&per_page={pageSize}";
              }
              else
              {
                filterUrl += $"?per_page={pageSize}";
              }

              break;
            }
        }
      }

      if (queryObject != null &&
          queryObject.FilterGroups != null &&
          queryObject.HasAnyFilter)
      {
        // The dictionary is created whenever any filter exists, but the recursive walk fills it
        // only when all filters are joined by AND. Otherwise it stays empty, not null.
        clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

        if (queryObject.AreAllFiltersAnd)
        {
          foreach (FilterGroup filterGroup in queryObject.FilterGroups)
          {
            GetServerSideFiltersRecursive(
              owner,
              executionOptions,
              filterGroup,
              fields,
              dataObject,
              clientSideFilters);
          }
        }
      }
      else
      {
        clientSideFilters = null;
      }

      if (parameters != null)
      {
        foreach (Parameter parameter in parameters)
        {
          string parameterName = parameter.Name;

          if (filterUrl.Contains("{" + parameterName + "}"))
          {
            string parameterValue = parameter.Value?.ToString();

            // A parameter with a null value makes Replace remove the placeholder, leaving nothing
            // in its place.
            filterUrl = filterUrl.Replace("{" + parameterName + "}", parameterValue);
          }
        }
      }

      // The result is always exactly one address.
      serviceUrls = new[] { filterUrl };
    }

    ////
    /// <summary>
    /// Determine the OData update url.
    /// </summary>
    ////
    /// <remarks>
    /// 2022-09-20: created.
    /// </remarks>
    ////
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="objectDefinition">The data definition.</param>
    /// <param name="queryObject">The SQL query object.</param>
    /// <param name="serviceBaseUrl">The SQL query object.</param>
    /// <returns>
    /// The OData update url.
    /// </returns>
    ////
    protected override (string, string) GetUpdateUrlFromFilter(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      string serviceBaseUrl)
    {
      // SingleOrDefault throws InvalidOperationException when there is more than one filter, so
      // only zero or one filter reach the check below.
      SimpleFilter filter = queryObject.GetAllFilters().SingleOrDefault();

      // The single filter must be on the primary key field. Its value becomes the last path
      // segment.
      if (filter == null || filter.Field?.Name != objectDefinition.PrimaryKeyField)
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenfpr001",
          "Only capable of filtering on a single ID filter.");

      object idValue = filter.Value;
      string idValuestring = $"{idValue}";

      // A slash is added only when missing, so it is never doubled. Example: "tickets" and id 42
      // give "tickets/42".
      if (!serviceBaseUrl.EndsWith("/"))
      {
        serviceBaseUrl += "/";
      }

      // The id is also returned on its own as text.
      return (serviceBaseUrl + idValuestring, idValuestring);
    }

    ////
    /// <summary>
    /// Determine the OData delete url.
    /// </summary>
    ////
    /// <remarks>
    /// 2019-04-06: created.
    /// </remarks>
    ////
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="objectDefinition">The data definition.</param>
    /// <param name="queryObject">The SQL query object.</param>
    /// <param name="serviceBaseUrl">The SQL query object.</param>
    /// <returns>
    /// The OData delete url.
    /// </returns>
    ////
    protected override string GetDeleteUrlFromFilter(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      string serviceBaseUrl)
    {
      // This follows the same single primary key filter rule as updates, with code itgenfpr014.
      SimpleFilter filter = queryObject.GetAllFilters().SingleOrDefault();

      if (filter == null || filter.Field?.Name != objectDefinition.PrimaryKeyField)
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenfpr014",
          "Only capable of filtering on a single ID filter.");

      object idValue = filter.Value;

      if (!serviceBaseUrl.EndsWith("/"))
      {
        serviceBaseUrl += "/";
      }

      return $"{serviceBaseUrl}{idValue}";
    }

    /// <summary>
    /// Converts the parameters to query string variant.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="objectDefinition">The data definition.</param>
    /// <param name="parameters">The parameters to use in table-valued functions.</param>
    /// <param name="parametersThatMaybeMissing">Optional.
    ///                                          </param>
    /// <returns>
    /// A string of parameters as used in a query string.
    /// </returns>
    protected override string GetParametersAsQueryString(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ODataObjectDefinition objectDefinition,
      ParameterList parameters,
      string[] parametersThatMaybeMissing = null)
    {
      string result;

      // The result is null when there are no parameters or the definition has no table function
      // parameters. It is an empty string when parameters exist but none qualify, and callers here
      // test with IsNullOrEmpty.
      if (parameters != null && objectDefinition != null && objectDefinition.TableFunctionParameters != null)
      {
        StringBuilder urlBuilder = new StringBuilder(128);

        bool firstParameter = true;
        int parameterNumber = 0;

        foreach (Parameter parameter in parameters)
        {
          TableFunctionParameter tableFunctionParameter = objectDefinition.TableFunctionParameters?[parameter.Name];

          // Parameters not declared on the definition, or not marked URL relevant, are left out.
          if (tableFunctionParameter != null &&
              TableFunctionParameterIsUrlRelevant(tableFunctionParameter))
          {
            string parameterValueString;

            // Dates are sent as RFC 3339 text with "Z" appended. A value that is not a DateTime
            // yields null, and the parameter is dropped.
            if (tableFunctionParameter.DataFormat == DataFormat.Iso8601DateTime)
            {
              // Rfc3339 supported by Freshdesk
              if (parameter.Value is DateTime value)
              {
                parameterValueString =
                  DataUtility
                    .ToRfc3339DateString(owner, executionOptions, value) + "Z";
              }
              else
              {
                parameterValueString = null;
              }
            }
            else if (tableFunctionParameter.DotnetDataType == "boolean")
            {
              // Lowercased, so "True" is sent as "true".
              parameterValueString =
                DataUtility
                  .ConvertToString(
                    owner,
                    executionOptions,
                    parameter.Value)
                  ?.ToLower();
            }
            else
            {
              parameterValueString =
                DataUtility
                  .ConvertToString(
                    owner,
                    executionOptions,
                    parameter.Value);
            }

            // A parameter whose {SourceDefaulted} placeholder appears in ServiceUrlForSelect is
            // left out of the query string.
            bool substitutedInServiceUrl =
              objectDefinition.ServiceUrlForSelect?.Contains("{" + tableFunctionParameter.SourceDefaulted + "}") ?? false;

            if (substitutedInServiceUrl)
              continue;

            // A null or empty value adds nothing, not even the name, so no bare "name=" pair is
            // sent.
            if (!string.IsNullOrEmpty(parameterValueString))
            {
              // "&" goes before every pair except the first. Example: a=1&b=2.
              if (!firstParameter)
              {
                urlBuilder.Append('&');
              }
              else
              {
                firstParameter = false;
              }

              urlBuilder.Append(parameter.Name);
              urlBuilder.Append('=');
              urlBuilder.Append(Uri.EscapeDataString(parameterValueString));
            }
          }

          parameterNumber++;
        }

        result = urlBuilder.ToString();
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Returns whether or not this data provider supports partitions.
    /// </summary>
    ////
    /// <value>
    /// True if data provider supports partitions, false if not.
    /// </value>
    ////
    /// <remarks>
    /// 2020-11-15: Created.
    /// </remarks>
    ////
    public override bool SupportsPartitions => false;

    /// <summary>
    /// Returns whether or not this data provider supports not selecting any partitions.
    /// </summary>
    ////
    /// <value>
    /// True if it supports no selected partitions, false if not.
    /// </value>
    ////
    /// <remarks>
    /// 2021-02-23: Created.
    /// </remarks>
    ////
    public override bool SupportsNoSelectedPartitions => false;

    /// <summary>
    /// Returns whether or not this data provider supports selecting multiple partitions.
    /// </summary>
    ////
    /// <value>
    /// True if it supports multiple selected partitions, false if not.
    /// </value>
    ////
    /// <remarks>
    /// 2021-02-27: Created.
    /// 2021-03-10: Fixed typo in comment
    /// </remarks>
    ////
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// Returns whether or not the structure of the data model is static.
    /// </summary>
    ////
    /// <value>
    /// True if data model is static, false if not.
    /// </value>
    ////
    /// <remarks>
    /// 2022-09-23: Created.
    /// </remarks>
    ////
    public override bool IsDataModelStatic => false;

    ////
    /// <summary>
    /// Returns the available partitions.
    /// </summary>
    ////
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="failWhenPartitionListNotAvailable">True to throw an exception when the list of
    ///                                                 partitions is not available.</param>
    /// <returns>
    /// </returns>
    ////
    protected override (
      ActionResultStatus ActionResultStatus,
      PartitionInfo PartitionsAvailable)
      GetPartitionsUncached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
      // The result is always a single PartitionInfo with a null list, in line with
      // SupportsPartitions being false.
      return (ActionResultStatus.Success,
        new PartitionInfo(
          owner,
          executionOptions,
          Manager,
          this,
          null));
    }

    /// <summary>
    ///  Returns a collection of sample SQL statements which provides a list of rows through the current provider.
    /// </summary>
    /// <param name="owner">                  The owner.</param>
    /// <param name="executionOptions">       Options for controlling the execution.</param>
    /// <param name="sqlExecutionStep">       The SQL execution step.</param>
    /// <param name="productBasedLimit">      Limit on the product based.</param>
    ////
    /// <returns>   An enumerator that allows foreach to be used to process the sample SQL statements in this collection. </returns>
    ////
    public override IEnumerable<string> GetSampleSqlStatements(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      long? productBasedLimit)
    {
      yield return "select * from " + aD + "(24);";
      yield return "select * from " + ac + "(24);";
      yield return "select * from " + aF + "(24);";
      yield return "select * from " + r;
      yield return "select * from " + aj + "(24);";
      yield return "select * from " + ai + "(24);";
      yield return "select * from " + aI + "(24);";
      yield return "select * from " + aJ + "(24);";
      yield return "select * from " + aK;
      yield return "select * from " + aK + " where type = 'Incident' and updated_since >= SYSDATE-T'1-0:0:0.0'";
    }

    #endregion

    private static readonly Random sharedRandom = new Random();

    private static TimeSpan timeSpanRetryMin = new TimeSpan(0, 0, 1);
    private static TimeSpan timeSpanRetryMax = new TimeSpan(0, 0, 5);

    private static TimeSpan timeSpanMinuteRateDelayBatchSize300 = new TimeSpan(0, 1, 0);
    private static TimeSpan timeSpanMinuteRateDelayBatchSize1000 = new TimeSpan(1, 0, 0);
    private static TimeSpan timeSpanMinuteRateDelayBatchSize3000 = new TimeSpan(1, 0, 0, 0);

    private string GetCurrentLogEntry(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      return logEntry;
    }

    private void SetCurrentLogEntry(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string logEntry)
    {
      this.logEntry = logEntry;
    }

    private partial class JsonExtractionState
    {
      private int? requestedPageSize;
      private bool isCacheable;
      private string logEntry;
      private Guid transactionId;
      private string partitionCode;
      private string objectName;
      private int retryCount;
      private long requestCount;
      private long rowCount;
      private int pageNumber;
      private DateTime? lastRequestAt;
      private long? rateLimitTotal;
      private long? rateLimitRemaining;
      private long? rateLimitUsedCurrentRequest;
      private long? retryAfterSeconds;
      private DateTime? firstRequestAt;
      private DateTime? lastResponseAt;
      private DateTime? waitUntil;
      private DateTime? resetAt;
      private long totalRequestCost;
      private long totalWaitMs;
      private long totalRows;
      private DateTime? startedAt;
      private DateTime? finishedAt;
      private DateTime? lastThrottledAt;
      private DateTime? lastErrorAt;
      private string lastUrl;
      private string nextUrl;
      private string lastErrorMessage;
      private bool isThrottled;
      private DateTime? cacheExpiresAt;

      public int? RequestedPageSize { get => requestedPageSize; set => requestedPageSize = value; }
      public bool IsCacheable { get => isCacheable; set => isCacheable = value; }
      public string LogEntry { get => logEntry; set => logEntry = value; }
      public Guid TransactionId { get => transactionId; set => transactionId = value; }
      public Guid TransactionOriginatorId => jsf;
      public DateTime TimestampSnapshot => jsg;
      public string PartitionCode { get => partitionCode; set => partitionCode = value; }
      public string ObjectName => objectName;
    }

    ////
    /// <summary>
    /// Extracts the requested field from the JSON structure.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="jsonWalkInfo">The JSON walk information.</param>
    /// <param name="valueToken">The value token.</param>
    /// <returns>
    /// An object.
    /// </returns>
    ////
    private new object ExtractTokenValue(
      GlobalState owner,
      ExecutionOptions executionOptions,
      JsonWalkInfo jsonWalkInfo,
      JToken valueToken)
    {
      object result;

      // An array is flattened into one text joined with ", ". Example: [1,2] gives "1, 2".
      JArray itemAsArray = valueToken as JArray;

      if (itemAsArray != null)
      {
        result = StringifyFormat.JoinNull(", ", itemAsArray.ToObject<object[]>());
      }
      else
      {
        // A declared data format takes priority. On this path neither the declared type nor the
        // converter is applied.
        if (jsonWalkInfo.DataFormat != null)
        {
          switch (jsonWalkInfo.DataFormat)
          {
            // Seconds since the Unix epoch; the next case takes milliseconds.
            case DataFormat.Unixepoch:
              {
                long? value = valueToken.ToObject<long?>();
                result = ConvertUnixEpochToDateTime(owner, executionOptions, value);
                break;
              }

            case DataFormat.Unixepochmilli:
              {
                long? value = valueToken.ToObject<long?>();
                result = ConvertUnixEpochMilliToDateTime(owner, executionOptions, value);
                break;
              }

            // The value is read as text and parsed with the fixed nl-nl culture, not the culture
            // of the running thread. Null or empty text gives null.
            case DataFormat.Number:
              {
                string value0 = valueToken.ToObject<string>();

                if (!string.IsNullOrEmpty(value0))
                {
                  result = DataUtility
                    .ConvertToDecimal(
                      owner,
                      executionOptions,
                      value0,
                      CultureInfo.GetCultureInfo("nl-nl"));
                }
                else
                {
                  result = null;
                }

                break;
              }

            // Any other data format is refused.
            default:
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenfpr015",
                $"Unspecified conversion for data format '{jsonWalkInfo.DataFormat}'.");
          }
        }
        else
        {
          try
          {
            object value;

            if (valueToken is JValue)
            {
              value = valueToken.ToObject(jsonWalkInfo.Type);
            }
            else if (valueToken is JObject)
            {
              // An object is passed on as the JToken itself, unconverted.
              value = valueToken;
            }
            else
            {
              // This exception is raised inside the try, so it reaches the caller wrapped as
              // itgenfpr011.
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoda086",
                "Unsupported JToken type " + valueToken.GetType().Name + ".");
            }

            if (jsonWalkInfo.Converter != null)
            {
              result = jsonWalkInfo.Converter(value);
            }
            else
            {
              result = value;
            }

            // Trimming happens after the converter, so the converter sees untrimmed text.
            if (result is string resultAsString)
            {
              result = resultAsString.Trim();
            }
          }
          catch (Exception ex)
          {
            string valueAsString = valueToken.Value<string>();

            DraritixSystemException wrapped =
              new DraritixSystemException(
                owner,
                executionOptions,
                "itgenfpr011",
                $"Can't convert field '{jsonWalkInfo.Name}' with value '{valueAsString}' to type '{jsonWalkInfo.Type.FullName}'.",
                ex);

            // The field name and type name are also attached to the exception data.
            wrapped.Data.AddOrKeepUntyped(owner, executionOptions,
              "draritix-odata-extract-field-name",
              jsonWalkInfo.Name);

            wrapped.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-odata-extract-field-type-name",
              jsonWalkInfo.Type.FullName);

            throw wrapped;
          }
        }
      }

      return result;
    }

    ////
    /// <summary>
    /// Gets the minute rate limit from response headers.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="headers">The headers.</param>
    ////
    /// <returns>
    /// The minute rate limit from response headers.
    /// </returns>
    ////
    private long? GetRequestsPerMinueRateLimitFromResponseHeaders(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Dictionary<string, string> headers)
    {
      long? totalCountThisMinuteAllowed = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, an);

      // Only the exact values 3000 and 5000 map to a divisor of 60. Every other value, including a
      // missing header, gives 1, so this method never returns null.
      switch (totalCountThisMinuteAllowed)
      {
        case 3000:
          // Very high limit.
          return 60;
        case 5000:
          // Very high limit.
          return 60;
      }

      // This only writes a trace; the divisor for these values stays 1.
      if (totalCountThisMinuteAllowed > 2700)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Very high number of API calls per minute: {totalCountThisMinuteAllowed}.",
          "itgenfpr213",
          additionalPropertyLong1: totalCountThisMinuteAllowed);
      }

      return 1;
    }

    ////
    /// <summary>
    /// Gets a safe request batch size from response HTTP header X-Ratelimit-Total, minus a safety margin of 5.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="headers">The headers.</param>
    ////
    /// <returns>
    /// The safety batch size from response headers.
    /// </returns>
    ////
    private long? GetSafetyBatchSizeFromResponseHeaders(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Dictionary<string, string> headers)
    {
      long? totalCountThisMinuteAllowed = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, an);
      long? maximumRequestsPerMinute = GetRequestsPerMinueRateLimitFromResponseHeaders(owner, executionOptions, headers);

      // Integer division of the header value by the divisor. Example: 3000 / 60 = 50, minus the
      // margin of 5 gives 45. 5000 / 60 = 83, which gives 78. Any other value, such as 700, is
      // divided by 1 and gives 695.
      long? maximumBatchSize =
        totalCountThisMinuteAllowed /
        maximumRequestsPerMinute;

      // A missing or unreadable header leaves the division null, so 50 is assumed, which becomes
      // 45 after the margin.
      if (maximumBatchSize == null)
        maximumBatchSize = 50;

      // The margin of 5 is subtracted here. The floor of 1 keeps a tiny limit usable: a header of
      // 4 gives 1 rather than -1.
      return Math.Max(maximumBatchSize.Value - 5, 1);
    }

    ////
    /// <summary>
    /// Gets the amount remaining to usable requests per minute from response headers.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="headers">The headers.</param>
    ////
    /// <returns>
    /// The request per minute remaining from response headers.
    /// </returns>
    ////
    private long? GetRequestPerMinuteRemainingFromResponseHeaders(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Dictionary<string, string> headers)
    {
      long? requestsRemainingTotal = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Remaining");
      long? maximumRequestsPerMinute = GetRequestsPerMinueRateLimitFromResponseHeaders(owner, executionOptions, headers);

      if (requestsRemainingTotal == null || maximumRequestsPerMinute == null)
        return null;

      // The same divisor as the batch size is applied, so both numbers share one unit. Example:
      // 1200 remaining under a 3000 limit gives 1200 / 60 = 20. The result is null only when
      // X-RateLimit-Remaining is absent, since the divisor is never null.
      return (requestsRemainingTotal / maximumRequestsPerMinute);
    }

    ////
    /// <summary>
    /// Gets the rate limit information.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The sqlDotNetFormatterOptions to use.</param>
    /// <param name="partitionCode">The partition code.</param>
    /// <param name="headers">The headers.</param>
    /// <param name="objectDefinition">The table data.</param>
    ////
    /// <returns>
    /// The rate limit information.
    /// </returns>
    ////
    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected override RateLimitInfo GetRateLimitInfo(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string partitionCode,
      Dictionary<string, string> headers,
      ObjectDefinition objectDefinition)
    {
      // Without headers an empty RateLimitInfo is returned, carrying neither the partition code
      // nor the object definition.
      if (headers == null)
        return new RateLimitInfo();

      // The value held here is the safety batch size, and it is passed to RateLimitInfo in the
      // per-minute maximum position.
      long? maximumRequestsPerMinute = GetSafetyBatchSizeFromResponseHeaders(owner, executionOptions, headers);
      long? requestsRemainingThisMinute = GetRequestPerMinuteRemainingFromResponseHeaders(owner, executionOptions, headers);
      long? thisRequestCostRequestCountFomHeader = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, aO);

      DateTime? waitUntil;

      // At least HTTP 429 was given, so a retry after header is available.
      if (HttpHelperExtended.GetHeaderLong(
          owner,
          executionOptions,
          headers,
          HeaderNames.RetryAfter) is long timeToWaitInSeconds)
      {
        // One second of margin is added, so a Retry-After of 30 yields a wait until 31 seconds
        // from now, in UTC.
        timeToWaitInSeconds += 1;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Wait {timeToWaitInSeconds:N0} seconds (minutely rate limit {maximumRequestsPerMinute:N0} calls, {thisRequestCostRequestCountFomHeader} calls consumed by last API call)",
          "itgenfpr149",
          additionalPropertyLong1: timeToWaitInSeconds,
          additionalPropertyLong2: maximumRequestsPerMinute,
          additionalPropertyLong3: requestsRemainingThisMinute,
          additionalPropertyLong4: thisRequestCostRequestCountFomHeader);

        waitUntil = DateTime.UtcNow.AddSeconds(timeToWaitInSeconds);
      }
      else
      {
        waitUntil = null;
      }

      return new RateLimitInfo(
        thisRequestCostRequestCountFomHeader,
        null,
        null,
        null,
        null,
        null,
        null,
        maximumRequestsPerMinute,
        requestsRemainingThisMinute,
        waitUntil,
        null,
        null,
        null,
        partitionCode,
        objectDefinition);
    }
  }
}
