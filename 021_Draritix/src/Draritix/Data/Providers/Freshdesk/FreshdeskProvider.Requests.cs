using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Text.Json;
using Draritix.Basics;
using System.Globalization;
using Draritix.Data;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Microsoft.Net.Http.Headers;
using System.Xml.Linq;

namespace Draritix.Data.Providers.Freshdesk;

/// <summary>
/// Data Provider for 'Freshdesk'.
/// </summary>
public partial class FreshdeskProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  private static readonly DateTime DRIVER_CREATED_ON            = new(2017, 12, 27);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON   = new(2017, 12, 27);
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new(2026, 12, 5);


  static TimeSpan oneSecond = new TimeSpan(0, 0, 1);
  static TimeSpan fiveSeconds = new TimeSpan(0, 0, 5);
  static TimeSpan oneMinute = new TimeSpan(0, 1, 0);
  static TimeSpan halfDayRoundingStep = new TimeSpan(1, 0, 0);
  static TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);

  private string GetStoredValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return CompanyName;
  }

  private void SetStoredValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
  {
    CompanyName = value;
  }



  /// <summary>
  /// Reads data from a single token which should have been deserialized from JSON.
  /// </summary>
  /// <param name="owner">Owner of the requests, providing context.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="token">Deserialized token originating from JSON.</param>
  /// <param name="executionStatistics">Statistics about execution.</param>
  /// <param name="basePath">Base path in the JSON structure where the token is a member of.</param>
  /// <param name="allFieldTypes">Types for JSON walker per field name.</param>
  /// <param name="rows">List of rows which will be added.</param>
  /// <param name="objectDefinition">Container as described in metadata.</param>
  /// <param name="fields">Collection of fields to store data in.</param>
  /// <param name="queryObject">Object from the query model used to construct the execution plan.</param>
  /// <param name="parameters">Parameters used for the current request.</param>
  /// <param name="rowsRetrieved">Number of rows retrieved so far.</param>
  /// <param name="additionalResultInformation">Additional result information like element to store relationships.</param>
  /// <param name="url">URL from which the data was retrieved.</param>
  /// <param name="partitionCode">Code of the partition.</param>
  /// <param name="selectFields">Fields to retrieve from the OO.</param>
  /// <param name="namedArrayPool">Pool with named arrays that may be used to retrieve from the pool of a result set. If not specified, the includes allocations.</param>
  /// <param name="fullQualifiedNameOverrule">Overrules the qualified name of the object with a custom variant, if specified.</param>
  protected override (bool, string?) ReadDataFromJsonToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    JsonValueRef token,
    ExecutionStatistics executionStatistics, string basePath,
    List<JsonWalkInfo> allFieldTypes,
    List<NamedArray> rows,
    ObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject, ParameterList parameters,
    ref long rowsRetrieved,
    AdditionalResultInformation additionalResultInformation, string url, string partitionCode, HashSet<string> selectFields, string fullQualifiedNameOverrule, NamedArrayPool namedArrayPool)
  {
    try
    {
      bool   shouldFetchNextPage;
      string nextPageUrl;
      long   waitMilliSecondsNeeded;
      long   rowsBeforeThisPage = rowsRetrieved;

      if (token != null && token.IsArray )
      {
        var rowsExtracted =
            this.ExtractRowsFromJsonData(
                owner, executionOptions, sqlExecutionStep,
                objectDefinition,
                queryObject, parameters,
                rows, basePath, allFieldTypes,
                token,
                fields,
                additionalResultInformation, partitionCode, selectFields, url, fullQualifiedNameOverrule, namedArrayPool);

        this.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, rowsExtracted);
        rowsRetrieved += rowsExtracted;
      }
      else
      {
        // Non-array tokens go through ReadTicketPages. The row counters are raised one row at a
        // time so they stay equal to the rows added.
        foreach (var namedArray in ReadTicketPages(owner, executionOptions, sqlExecutionStep, basePath, allFieldTypes, token, namedArrayPool))
        {
          rows.Add(namedArray);
          this.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
          rowsRetrieved++;
        }
      }

      if (objectDefinition is not null)
      {
        // Incremental tickets never request a further page from here; only the Retry-After delay
        // is taken into account.
        if (objectDefinition.TableName == IncrementalTicketsResource)
        {
          shouldFetchNextPage = false;
          nextPageUrl         = null;

          waitMilliSecondsNeeded = executionStatistics is null ? 0 : RetryAfterMilliseconds(owner, executionOptions, executionStatistics);
        }
        else if (objectDefinition.TableName == SearchTicketsResource)
        {
          // Search results come in fixed pages of 30. A total that is a whole multiple of 30 is
          // taken to mean another page may follow. Any remainder means the last page was short,
          // and paging stops.
          if (rowsRetrieved > rowsBeforeThisPage && (rowsRetrieved % 30) == 0)
          {
            // Page size is fixed at 30.
            //
            url ??= "";

            var calculatedPageSize = 30;
            // The next page number follows from the rows read so far, e.g. 60 rows gives page 3.
            long pageNumber = (rowsRetrieved / calculatedPageSize) + 1;

            shouldFetchNextPage =
                true;

            nextPageUrl =
                HttpHelper.AddQueryParameterToUrl(url, "page", pageNumber.ToString());
          }
          else
          {
            shouldFetchNextPage = false;
            nextPageUrl         = null;
          }

          waitMilliSecondsNeeded = executionStatistics is null ? 0 : RetryAfterMilliseconds(owner, executionOptions, executionStatistics);
        }
        else if (objectDefinition.TableName == TicketsResource)
        {
          var calculatedPageSize = GetCalculatedPageSize(owner, executionOptions);

          // Same rule as search, but with the configured page size. With 100 per page, 200 rows
          // request page 3 and 250 rows stop.
          if (rowsRetrieved > rowsBeforeThisPage && (rowsRetrieved % calculatedPageSize) == 0)
          {
            long pageNumber = (rowsRetrieved / calculatedPageSize) + 1;

            // Above 300 no page parameter is added, so reading stops after the first page.
            if (calculatedPageSize <= 300)
            {
              // A null URL is treated as empty before the page parameter is added.
              url ??= "";

              nextPageUrl =
                HttpHelper.AddQueryParameterToUrl(url, "page", pageNumber.ToString());
              shouldFetchNextPage =
                !string.IsNullOrEmpty(nextPageUrl);
            }
            else
            {
              // Freshdesk only works with page numbers, no other pagination is currently possible.
              //
              shouldFetchNextPage = false;
              nextPageUrl         = null;
            }
          }
          else
          {
            shouldFetchNextPage = false;
            nextPageUrl = null;
          }

          waitMilliSecondsNeeded = executionStatistics is null ? 0 : RetryAfterMilliseconds(owner, executionOptions, executionStatistics);
        }
        else if (executionStatistics?.Headers != null)
        {
          if (executionStatistics.Headers.TryGetValue("Link", out var linkRelations) && !String.IsNullOrEmpty(linkRelations))
          {
            var rels = HttpHelper.GetLinkRelations(owner, executionOptions, linkRelations);

            // Other resources page only by following the "next" relation from the Link header.
            // Without that header, or without a "next" entry, reading stops.
            if (rels.TryGetValue("next", out nextPageUrl))
            {
              // Freshdesk does support parameter page to indicate page for paging over data.
              // However, the server doesn't provide when the page is the last one so we
              // sometimes have to query for real data to see that the actual page was empty.
              // The disadvantage is that we have to write some mechanism to see when the end is there.
              // This is particularly difficult without explicit row counts per page; what to do e.g. if
              // a page is returned which adds zero visible rows?
              //

              shouldFetchNextPage = !String.IsNullOrEmpty(nextPageUrl);
            }
            else
            {
              shouldFetchNextPage = false;
            }
          }
          else
          {
            shouldFetchNextPage = false;
            nextPageUrl         = null;
          }

          waitMilliSecondsNeeded = executionStatistics is null ? 0 : RetryAfterMilliseconds(owner, executionOptions, executionStatistics);
        }
        else
        {
          shouldFetchNextPage = false;
          nextPageUrl         = null;

          waitMilliSecondsNeeded = 0;
        }
      }
      else
      {
        shouldFetchNextPage = false;
        nextPageUrl         = null;

        waitMilliSecondsNeeded = 0;
      }

      // Every branch assigns a wait, zero when there is no definition or no headers, so this runs
      // once for each page read.
      ReduceNextPreRequestDelayMs(owner, executionOptions, waitMilliSecondsNeeded);

      return (shouldFetchNextPage, nextPageUrl);
    }
    catch (Exception exception)
    {
      // Records the base path on the exception and rethrows with "throw;" so the original stack
      // trace is kept.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-read-data-from-json-token-base-path", basePath);
      throw;
    }
  }

  private int RetryAfterMilliseconds(GlobalState owner, ExecutionOptions executionOptions, ExecutionStatistics executionStatistics)
  {
    String retryAfter = null;

    // Returns 0 when statistics, headers or the Retry-After header are absent, and also when the
    // header can't be parsed.
    if (!(executionStatistics?.Headers?.TryGetValue(HeaderNames.RetryAfter, out retryAfter) ?? false))
    {
      return 0;
    }

    if (!RetryAfterUtility.TryParseRetryAfterHeader(owner, executionOptions, retryAfter, out int delayMs))
    {
      return 0;
    }

    return delayMs * 1000;
  }

  /// <param name="clientSideFilters">Filters to apply for individual fields.</param>
  protected override void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject, ParameterList parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls)
  {
    var serviceUrl = baseServiceUrl;

    // Append additional parameters to the URL.
    //
    string parametersInUrl = this.GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

    if (!string.IsNullOrEmpty(parametersInUrl))
    {
      if (serviceUrl.Contains('?'))
      {
        serviceUrl += $"&{parametersInUrl}";
      }
      else
      {
        serviceUrl += $"?{parametersInUrl}";
      }
    }

    var tableName = objectDefinition.TableName;

    if (!string.IsNullOrEmpty(tableName))
    {
      switch (tableName)
      {
        // These resources receive no per_page parameter. An empty table name skips the switch
        // entirely, so no per_page is added then either.
        case TicketByIdResource:
        case TicketAttachmentsByIdResource:
        case TicketCcEmailsByIdResource:
        case TicketToEmailsByIdResource:
        case TicketReplyCcEmailsByIdResource:
        case TicketFwdEmailsByIdResource:
        case TicketTagsByIdResource:
        case SearchTicketsResource:
          {
            // No extra parameters possible.
            //

            break;
          }
        case TicketFormsResource:
          {
            var calculatedPageSize = GetCalculatedPageSize(owner, executionOptions);
            // Ticket forms get per_page capped at 50: a page size of 100 yields per_page=50, while
            // 20 stays 20.
            var maximumPageSize    = Math.Min(calculatedPageSize, 50);

            if (serviceUrl.Contains('?'))
            {
              serviceUrl += $"&per_page={maximumPageSize}";
            }
            else
            {
              serviceUrl += $"?per_page={maximumPageSize}";
            }

            break;
          }
        case IncrementalTicketsResource:
          {
            var calculatedPageSize = GetCalculatedPageSize(owner, executionOptions);

            if (serviceUrl.Contains('?'))
            {
              serviceUrl += $"&per_page={calculatedPageSize}";
            }
            else
            {
              serviceUrl += $"?per_page={calculatedPageSize}";
            }

            break;
          }
        default:
          var simpleCalculatedPageSize = GetCalculatedPageSize(owner, executionOptions);
          if (serviceUrl.Contains('?'))
          {
            serviceUrl += $"&per_page={simpleCalculatedPageSize}";
          }
          else
          {
            serviceUrl += $"?per_page={simpleCalculatedPageSize}";
          }

          break;
      }
    }

    if (queryObject != null && queryObject.FilterGroups != null && queryObject.HasAnyFilter)
    {
      // Any filter which is done server-side, might thus be removed.
      // This occurs in all cases except for any OR predicates having more than one statement.
      //

      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      // The dictionary is created whenever there is a filter, but it is filled only when all
      // filters are combined with AND. Otherwise it stays empty rather than null.
      if (queryObject.AreAllFiltersAnd)
      {
        foreach (var filterGroup in queryObject.FilterGroups)
        {
          this.GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
        }
      }
    }
    else
    {
      clientSideFilters = null;
    }

    // Parameters used in the service URL are directly applied to the string.
    //
    if (parameters is not null)
    {
      // Placeholders such as {name} are replaced after the query string has been appended. A null
      // parameter value removes the placeholder, as string.Replace does with a null replacement.
      foreach (var parameter in parameters)
      {
        string parameterName = parameter.Name;

        if (serviceUrl.Contains("{" + parameterName + "}"))
        {
          var value = parameter.Value?.ToString();

          serviceUrl = serviceUrl.Replace("{" + parameterName + "}", value);
        }
      }
    }

    serviceUrls = new[] { serviceUrl };
  }

  /// <summary>
  /// Gets the URL to use to update a singleton row.
  ///
  /// An update of multiple rows is currently not supported.
  /// </summary>
  protected override (string serviceUrl, string primaryKeyValue) GetUpdateUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string serviceBaseUrl)
  {
    // Exactly one filter on the primary key is accepted. No filter, or a filter on another field,
    // raises itgenfpr001, and SingleOrDefault throws when there is more than one filter.
    var filter = queryObject.GetAllFilters().SingleOrDefault();

    if (filter is null || filter.Field?.Name != objectDefinition.PrimaryKeyField)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenfpr001", "Only capable of filtering on a single ID filter.");
    }

    object idKey = filter.Value;

    string referenceId = $"{idKey}";

    // Ensures exactly one separator, so a base of ".../tickets" or ".../tickets/" with id 42
    // becomes ".../tickets/42".
    if (!serviceBaseUrl.EndsWith("/"))
    {
      serviceBaseUrl += "/";
    }

    return (serviceBaseUrl + referenceId, referenceId);
  }

  /// <summary>
  /// Gets the URL to use to delete a singleton row.
  ///
  /// An delete of multiple rows is currently not supported.
  /// </summary>
  protected override string? GetDeleteUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string serviceBaseUrl)
  {
    // Same single primary-key rule as for updates, raising itgenfpr014 instead.
    var filter = queryObject.GetAllFilters().SingleOrDefault();

    if (filter is null || filter.Field?.Name != objectDefinition.PrimaryKeyField)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenfpr014", "Only capable of filtering on a single ID filter.");
    }

    object idKey = filter.Value;

    if (!serviceBaseUrl.EndsWith("/"))
    {
      serviceBaseUrl += "/";
    }

    return serviceBaseUrl + idKey;
  }

  /// <param name="parametersThatMaybeMissing"> List of parameters that may be missing instead of a neutral filter ignoring it is expected. </param>
  protected override string GetParametersAsQueryString(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, ParameterList parameters, string[] parametersThatMaybeMissing = null)
  {
    // Returns null when the parameters, the definition or its table function parameters are
    // missing. Returns an empty text when none of the parameters ends up in the query string.
    if (parameters != null && objectDefinition != null && objectDefinition.TableFunctionParameters != null)
    {
      var result = new StringBuilder(128);
      bool first = true;

      foreach (var parameter in parameters)
      {
        var tablefunctionParameter = objectDefinition.TableFunctionParameters?[parameter.Name];

        if (tablefunctionParameter != null && TableFunctionParameterIsUrlRelevant(tablefunctionParameter))
        {
          string value;

          // A value that is not a DateTime yields null, and the parameter is then left out.
          if (tablefunctionParameter.DataFormat == DataFormat.DateTimeAsRfc3339)
          {
            if (parameter.Value is DateTime dt)
            {
              // Always UTC times are expected.
              // So no offset calculation and conversion.
              value = DataUtility.ToRfc3339DateString(owner, executionOptions, dt) + "Z";
            }
            else
            {
              value = null;
            }
          }
          else if (tablefunctionParameter.DotnetDataType == "boolean")
          {
            // Bug in parsing since results in lower case true/false.
            //
            value = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value)?.ToLower();
          }
          else
          {
            value = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);
          }

          // Parameters that already appear as a placeholder in the select URL are skipped here,
          // since that placeholder is filled in when the service URL is built.
          if (objectDefinition.ServiceUrlForSelect?.Contains("{" + tablefunctionParameter.SourceDefaulted + "}") ?? false)
          {
            // Already added in the URL so don't repeat.
            continue;
          }

          // Empty and null values are omitted, and '&' is written only between entries.
          if (!string.IsNullOrEmpty(value))
          {
            if (!first)
            {
              result.Append('&');
            }
            else
            {
              first = false;
            }

            result.Append(parameter.Name);
            result.Append('=');
            result.Append(Uri.EscapeDataString(value));
          }
        }
      }

      return result.ToString();
    }

    return null;
  }


  /// <summary>
  /// Suppoting partitions?
  /// </summary>
  public override bool SupportsPartitions
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Falls back to all partitions maintaining a common list of projects if unable to
  /// retrieve the list of all partitions.
  /// </summary>
  public override bool SupportsNoSelectedPartitions
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Zero or more selected partitions?
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Might the available tables at runtime be different?
  /// </summary>
  public override bool IsDataModelStatic
  {
    get
    {
      return false;
    }
  }



  /// <summary>
  /// Gets the available partitions and caches it.
  /// </summary>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
  {
    return
      (
        ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null)
      );
  }

  /// <summary>
  /// Gets sample SQL statements.
  /// </summary>
  /// <param name="owner">Owner of the requests, providing context.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="productBasedLimit">Maximum number of objects to be able to export dependening on the product in use; <code>null</code> if unlimited.</param>
  /// <returns>SQL statements.</returns>
  public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
  {
    yield return
      this.ConstructSampleSqlStatement(owner, executionOptions, sqlExecutionStep, MainCatalog, "Freshdesk", AgentsResource, null,
        productBasedLimit, "{res:fenladex_fdk_sample_query_agents}", "https://docs.vendor.example/2017R2/freshdesk-data-model/webhelp/freshdesk-connector-freshdesk-agents.html");
    yield return
      this.ConstructSampleSqlStatement(owner, executionOptions, sqlExecutionStep, MainCatalog, "Freshdesk", RecentTicketsResource, null,
        productBasedLimit, "{res:fenladex_fdk_sample_query_recent_tickets}", "https://docs.vendor.example/2017R2/freshdesk-data-model/webhelp/freshdesk-connector-freshdesk-recent_tickets.html", "https://forums.vendor.example/t/most-popular-freshdesk-tables-for-2022/2347");

    foreach (var additionalSample in base.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
    {
      yield return additionalSample;
    }
  }

  /// <param name="owner">Owner of the requests, providing context.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  private object ConvertJsonValue(GlobalState owner, ExecutionOptions executionOptions, JsonWalkInfo queryInfo, JsonValueRef value)
  {
    object result;

    // Arrays become one text with their elements joined by ", ".
    if (value.IsArray)
    {
      result = StringifyFormat.JoinNull(", ", value.Values<object>());
    }
    else
    {
      if (queryInfo.DataFormat != null)
      {
        switch (queryInfo.DataFormat)
        {
          case DataFormat.DateTimeAsUnixEpoch:
            long? epochSeconds = value.ToObject<long?>();
            result = ConvertUnixEpochToDateTime(owner, executionOptions, epochSeconds);
            break;
          case DataFormat.DateTimeAsUnixMilliEpoch:
            long? epochMilliSeconds = value.ToObject<long?>();
            result = ConvertUnixEpochMilliToDateTime(owner, executionOptions, epochMilliSeconds);
            break;
          case DataFormat.DecimalCommaAsSeparator:
            string europeanDecimal = value.ToObject<string>();
            // Null or empty text gives null. The nl-nl culture is used because its decimal
            // separator is a comma.
            if (!string.IsNullOrEmpty(europeanDecimal))
            {
              result = DataUtility.ConvertToDecimal(owner, executionOptions, europeanDecimal, CultureInfo.GetCultureInfo("nl-nl"));
            }
            else
            {
              result = null;
            }

            break;
          // Any other data format is rejected rather than passed through unconverted.
          default:
            throw new DraritixSystemException(owner, executionOptions, "itgenfpr015", "Unspecified conversion for data format '" + queryInfo.DataFormat + "'.");
        }
      }
      else
      {
        try
        {
          object child;

          // Scalars are converted to the field type and objects are kept as the token itself. Any
          // other kind raises itgenfpr226, which the catch below wraps.
          if (value != null && value.IsScalar)
          {
            child = value.ToObject(queryInfo.Type);
          }
          else if (value != null && value.IsObject)
          {
            child = value;
          }
          else
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenfpr226", "Unsupported JToken type " + value.GetType().Name + ".");
          }

          if (queryInfo.Converter != null)
          {
            result = queryInfo.Converter(child);
          }
          else
          {
            result = child;
          }

          // Text results are trimmed of surrounding whitespace after any converter has run.
          if (result is string resultAsString)
          {
            result = resultAsString.Trim();
          }
        }
        catch (Exception exception)
        {
          // Every conversion failure becomes itgenfpr011, carrying the field name and type name in
          // the exception data, with the original as inner exception.
          string failedValue = value.ToObject<string>();
          var    ex          = new DraritixSystemException(owner, executionOptions, "itgenfpr011",
              $"Can't convert field '{queryInfo.Name}' with value '{failedValue}' to type '{queryInfo.Type.GetReadableName()}'.", innerException: exception);

          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-name", queryInfo.Name);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-type-name", queryInfo.Type.FullName);
          
          throw ex;
        }
      }
    }

    return result;
  }


  /// <summary>
  /// Gets the rate limit window dependent on the total number of calls allowed.
  /// </summary>
  /// <param name="owner">Owner of the requests, providing context.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="headers">Headers received for the current API call.</param>
  private long? RateLimitTotalWindow(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> headers)
  {
      var rateLimit =
          (long?)HttpHelperExtended.GetHeaderDecimal(owner, executionOptions, headers, RateLimitTotalHeader);

      // Only these two totals are treated as per-minute limits. Any other total uses a window of
      // 1, so this method never returns null.
      if (rateLimit == 3000 || rateLimit == 5000)
      {
        return 60;
      }

      if (rateLimit > 2700)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Very high number of API calls per minute: {rateLimit}.", "itgenfpr213", LoggingLevel.Warning, null, null, null, rateLimit);
      }

      // Unknown.
      //
      return 1;
  }

  /// <param name="owner">Owner of the requests, providing context.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="headers">Headers of a HTTP response.</param>
  private long? SafePageSize(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> headers)
  {
    var rateLimit = (long?)HttpHelperExtended.GetHeaderDecimal(owner, executionOptions, headers, RateLimitTotalHeader);

    // Operator precedence makes this (limit / window) ?? 50, so 50 is used only when the limit
    // header is missing. For example, 3000 per minute over a window of 60 gives 50, and the result
    // below becomes 45.
    var maxNumberMovingInTimeFrame = rateLimit / RateLimitTotalWindow(owner, executionOptions, headers) ?? 50;

    // Keeps a margin of 5 under the computed count and never returns less than 1.
    return Math.Max(maxNumberMovingInTimeFrame - 5, 1);
  }

  /// <param name="owner">Owner of the requests, providing context.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="headers">Headers of a HTTP response.</param>
  private long? RemainingRequestRatio(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> headers)
  {
      var rateLimitRemaining =
          (long?)HttpHelperExtended.GetHeaderDecimal(owner, executionOptions, headers, "X-RateLimit-Remaining");

      var maxConcurrency = RateLimitTotalWindow(owner, executionOptions, headers);
      if (rateLimitRemaining == null || maxConcurrency == null)
      {
        return null;
      }

    // Integer division: 2400 remaining over a window of 60 gives 40. Returns null only when the
    // remaining header is missing.
    return rateLimitRemaining.Value / maxConcurrency.Value;
  }

  protected override RateLimitInfo GetRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, Dictionary<string, string> headers, ObjectDefinition objectDefinition,
    string remoteCorrelationIds)
  {
    // Without headers an empty rate-limit info is returned and none of the headers below are read.
    if (headers == null)
    {
      return new RateLimitInfo(owner, executionOptions);
    }

    var maxConcurrency = SafePageSize(owner, executionOptions, headers);

    var throttleWaitingTimeInSeconds = RemainingRequestRatio(owner, executionOptions, headers);

    var requestsUsedThisCall = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, RateLimitUsedHeader);

    DateTime? nextPossibleRequestStartsOn;

    var retryAfterSeconds =
      HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, HeaderNames.RetryAfter);

    if (retryAfterSeconds != null)
    {
      // One second is added on top of Retry-After, so a value of 30 schedules the next request 31
      // seconds from now in UTC.
      var windowToWait = retryAfterSeconds.Value + 1;

      DraritixTrace.WriteLine(owner, executionOptions, $"Wait {windowToWait:N0} seconds (minutely rate limit {maxConcurrency:N0} calls, {requestsUsedThisCall} calls consumed by last API call)",
        "itgenfpr149", LoggingLevel.Debug, null, null, null, windowToWait, null, null, null, null, null, remoteCorrelationIds, maxConcurrency, throttleWaitingTimeInSeconds, requestsUsedThisCall);

      // Freshdesk could ask to wait a while.
      //
      nextPossibleRequestStartsOn = DateTime.UtcNow.AddSeconds(windowToWait);
    }
    else
    {
      nextPossibleRequestStartsOn = null;
    }

    return new RateLimitInfo(owner, executionOptions, requestsUsedThisCall, null, null,
      null, null, null, null,
      maxConcurrency, throttleWaitingTimeInSeconds, nextPossibleRequestStartsOn, null, null,
      null, partitionCode, objectDefinition, remoteCorrelationIds);
  }

  /// <summary>
  /// Gets the string representation of a remote processing request identifier.
  /// </summary>
  /// <param name="owner">Owner of the requests, providing context.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  public override string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders)
  {
    string requestId = null;
    string traceId = null;

    bool fetchedRequestId = httpHeaders?.TryGetValue(RequestIdHeader, out requestId) ?? false;

    bool fetchedTraceId = httpHeaders?.TryGetValue(TraceIdHeader, out traceId) ?? false;

    // Null, rather than an empty text, signals that neither id header was received.
    if (!fetchedRequestId && !fetchedTraceId)
    {
      return null;
    }

    // When only one header is present, the other id appears as an empty text after its label.
    return "request: " + requestId + ", trace: " + traceId;
  }

  public static StaticThroughputTable StaticThroughputOfFreshdeskProvider
  {
    get => ThroughputTables.ThroughputTable;
  }

  public override StaticThroughputTable StaticThroughput
  {
    get => StaticThroughputOfFreshdeskProvider;
  }

  /// <summary>
  /// <see cref="IDataProvider.GetPreemptiveLoadCandidates"/>
  /// </summary>
  public override IEnumerable<PreemptiveLoadCandidate>? GetPreemptiveLoadCandidates(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    SqlExecutionStep      sqlExecutionStep)
  {
    // Returns null both here and when no table matches below, never an empty list.
    if (!IsDataContainerMetadataLoaded)
    {
      // Do not force a full model-discovery round trip just for preemption planning.
      return null;
    }

    var dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
    List<PreemptiveLoadCandidate>? candidates = null;

    // Freshdesk exposes distinct prefetchable sets:
    // - tickets_incremental: ticket governance, later joined to statistics
    // - statistics_incremental: statistics governance, later joined back to tickets
    foreach (var od in dataContainerMetadata.ObjectDefinitions)
    {
      // Table names are matched case-insensitively.
      bool isTicketsIncremental =
        string.Equals(od.TableName, IncrementalTicketsResource, StringComparison.OrdinalIgnoreCase);

      bool isStatisticsIncremental =
        string.Equals(od.TableName, IncrementalStatisticsResource, StringComparison.OrdinalIgnoreCase);

      if (!isTicketsIncremental && !isStatisticsIncremental)
      {
        continue;
      }

      candidates ??= new List<PreemptiveLoadCandidate>();
      // Incremental tickets get high priority and weight 0.9; incremental statistics get normal
      // priority and 0.4.
      candidates.Add(new PreemptiveLoadCandidate(
        owner,
        executionOptions,
        od,
        PreemptiveLoadKind.WholeTable,
        PreemptiveLoadPartitionScope.All,
        null,
        isTicketsIncremental ? PreemptiveLoadPriority.Always : PreemptiveLoadPriority.Normal,
        null,
        od.EstimatedNumberOfRows,
        null,
        isTicketsIncremental,
        600,
        isTicketsIncremental ? 0.9 : 0.4));
    }

    return candidates;
  }

  /// <summary>
  /// Provider-specific path for the semantic file management model.
  /// </summary>
  private FileManagementTree FileManagement
  {
    // The tree is created on first use, and the same instance serves every call below.
    get => fileManagementTree ??= new FileManagementTree(new FreshdeskFileTree(this));
  }

  public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
  {
    return FileManagement.ListFolder(owner, executionOptions, folderPath);
  }

  public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
  {
    return FileManagement.ReadFile(owner, executionOptions, filePath, version, offset, length);
  }

  public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
  {
    return FileManagement.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
  }

  public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
  {
    return FileManagement.CreateFolder(owner, executionOptions, folderPath);
  }

  public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    FileManagement.Delete(owner, executionOptions, path);
  }

  public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
  {
    return FileManagement.Move(owner, executionOptions, sourcePath, targetPath);
  }

  public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
  {
    return FileManagement.GetChanges(owner, executionOptions, cursor);
  }

  public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
  {
    return FileManagement.IsReadOnly;
  }
}
