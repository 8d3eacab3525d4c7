/*
 * Turns Crisp JSON answers into rows and paging decisions, builds request URLs from query
 * parameters and filters, counts rows by probing page numbers, and maps Crisp error replies to
 * error keys with backoff instructions. GetServerSideFilters builds the single request URL: it
 * adds date filters as parameters, then the query string, then fills path placeholders and the
 * website id. ReadDataFromJsonToken reads each answer and returns whether to fetch another page
 * and from which URL, using the HTTP status and the "original_url" entry in
 * additionalResultInformation. The row-count probe methods rely on the page number placeholder,
 * and on GetErrorFromResponseContent mapping page_number_too_high to the code that
 * CountRowsOfRowCountProbe catches.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Crisp.Errors;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Tasks=System.Threading.Tasks;
using System.Transactions;


using System.Net.Http;

namespace Draritix.Data.Providers.Crisp {
  /// <summary>
  /// Draritix provider for Crisp.
  /// </summary>
  public partial class CrispProvider
    : JsonProviderFromHttpBase  {

    #region Basis

    /// <summary>
    /// See base.
    /// </summary>
    override protected (bool, string) ReadDataFromJsonToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonValueRef token, ExecutionStatistics executionStatistics, string basePath, List<JsonWalkInfo> allFieldTypes, List<NamedArray> rows, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, ref long rowsRetrieved, AdditionalResultInformation additionalResultInformation, string url, string partitionCode, HashSet<string> selectFields, string fullQualifiedNameOverrule, NamedArrayPool namedArrayPool) {
      // Reads one Crisp answer and returns (hasNext, newUrl). An error flag throws. An array under
      // "data" is a collection page, paged by message timestamp. An object under "data" is a
      // single resource, paged by a "next" cursor. Any other shape of "data" throws. Rows go into
      // the caller's list, and the count is added both to rowsRetrieved and to the session IO
      // statistics.
      try {
        //  Support rate limit response:
        //  {"error":true,"domain":"internal","reason":"rate_limited","namespace":"quota","data":{"message":"Points reached: 18/150. Request limited until 2026-05-22 17:17:01 UTC (59 secs. left)"},"pending":null}
        if (token == null) {
          // A missing token yields no rows and stops paging.
          return (false, null);
        } else {
          bool   hasNext;
          string newUrl;

          { bool? isError = token[@"error"]?.ToObject<bool>();

            // The error check runs before "data" is read, so an error answer never adds rows. A
            // non-empty reason becomes the exception message; otherwise a translated generic
            // sentence is used.
            if (isError == true) {
              string reason = token[@"reason"]?.ToObject<string>();

              if (!string.IsNullOrEmpty(reason)) {
                throw new DraritixSqlException(owner, executionOptions, @"itgencrp015", reason);
              }
              else {
                throw new DraritixSqlException(owner, executionOptions, @"itgencrp016", Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_unknown_error_sentence"));
              }
            }
          }

          { JsonValueRef jarray = token[@"data"];
            // An array is treated as a collection page. ExtractRowsFromJsonData returns how many
            // rows it added, and that number drives both counters.
            if (jarray != null && jarray.IsArray) {
              long extra = ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, rows, basePath, allFieldTypes, jarray, fields, additionalResultInformation, partitionCode, selectFields, url, fullQualifiedNameOverrule, namedArrayPool);
              IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, extra);
              rowsRetrieved += extra;
              // Another page is requested only when the answer had status PartialContent (206) and
              // a string "original_url" was stored for this request. Any other answer ends paging
              // after this page.
              if ((executionStatistics?.ResponseStatusCode) == System.Net.HttpStatusCode.PartialContent
                     && additionalResultInformation.TryGetValue(@"original_url", out object originalUrlValue)
                     && originalUrlValue is string originalUrlAsString
                     ) {
                // Row-count probes address pages through the page number placeholder, so they
                // never follow timestamp paging.
                if (originalUrlAsString.Contains(PageNumberPlaceholder)) {
                  // Row-count probes expand a placeholder rather than pagination links.
                  hasNext = false;
                  newUrl  = null;
                } else if (MinimumTimestamp(jarray) is long oldestMessageTimestamp
                      && ParseTimestampBefore(originalUrlAsString) != oldestMessageTimestamp
                   ) {
                  // The next URL asks for messages older than the oldest one on this page. For
                  // example, with timestamps 1700, 1500 and 1600 on the page and the original URL
                  // carrying no such parameter or 1800, paging continues with the value 1500. If
                  // the URL already carried 1500, the same page would come back again, so the else
                  // branch stops instead.
                  hasNext = true;
                  newUrl = HttpHelper.AddQueryParameterToUrl(originalUrlAsString, TimestampBeforeParameter, oldestMessageTimestamp.ToString(CultureInfo.InvariantCulture));
                }
                else {
                  // This warning marks a partial answer that cannot be continued. That happens
                  // when no conversation carries a timestamp, or when the oldest timestamp equals
                  // the one already in the URL.
                  DraritixTrace.WriteLine(owner, executionOptions
                                          , $"Stopped paging '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}' although the platform reported a partial answer, since no older timestamp was found to page with."
                                          , @"itgencrp052"
                                          , LoggingLevel.Warning);
                  hasNext = false;
                  newUrl  = null;
                }
              }
              else {
                hasNext = false;
                newUrl  = null;
              }
            }
            else if (jarray != null && jarray.IsObject) {
              // An object is treated as a single resource. Pseudo columns are filled in parallel
              // only when the configured degree is above 1; otherwise the sequential loop below
              // runs.
              if (GetMaxParallelFillPseudoColumns(owner, executionOptions) > 1) {
                // Several threads add to the shared rows list, which is not synchronized, so every
                // Add goes through this lock.
                object rowLock = new object();

                try {
                  ParallelOptions parallelOptions = new ParallelOptions {
                                                       MaxDegreeOfParallelism = GetMaxParallelFillPseudoColumns(owner, executionOptions)
                                                     };

                  // Each extracted (row, JSON) pair gets its pseudo columns filled on a worker
                  // thread before the row is added. Rows can therefore land in the list in a
                  // different order than they were extracted.
                  ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions
                                                                , ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, jarray, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool)
                                                                , parallelOptions
                                                                , (r, parallelLoopState, index)
                                                                    => { FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition
                                                                                                        , r.Item2
                                                                                                        , r.Item1
                                                                                                        , fields
                                                                                                        , additionalResultInformation
                                                                                                        , selectFields
                                                                                                        , fullQualifiedNameOverrule
                                                                                                        );

                                                                         lock (rowLock) {
                                                                           rows.Add(r.Item1);
                                                                         }
                                                                       }
                                                                );
                } catch (AggregateException ae) {
                  // The aggregated exception is reduced to a simpler one and rethrown through
                  // ExceptionDispatchInfo, which keeps that exception's stack trace.
                  ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions, ae))
                                       .Throw();
                }

                // Count after and not in the parallel lambda → avoid optimistic concurrency issues.
                long extra = rows.Count;
                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, extra);
                rowsRetrieved += extra;
              }
              else {
                // The sequential path fills pseudo columns and counts each row as soon as it is
                // added.
                foreach ((NamedArray, JsonValueRef) rc in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, jarray, partitionCode, url, fullQualifiedNameOverrule, namedArrayPool)) {
                  FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition
                                       , rc.Item2
                                       , rc.Item1
                                       , fields
                                       , additionalResultInformation
                                       , selectFields
                                       , fullQualifiedNameOverrule
                                       );

                  rows.Add(rc.Item1);

                  IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
                  rowsRetrieved += 1;
                }
              }

              { string next = token[@"next"]?.ToObject<string>();
                // A non-empty "next" cursor is added as the "next" query parameter to the URL of
                // this request, not to "original_url". An absent or empty cursor ends paging.
                if (!string.IsNullOrEmpty(next)) {
                  hasNext = true;
                  newUrl  = HttpHelper.AddQueryParameterToUrl(url, @"next", next);
                }
                else {
                  hasNext = false;
                  newUrl  = null;
                }
              }
            }
            else
              throw new DraritixSystemException(owner, executionOptions, @"itgencrp014", @"Unknown path on retrieving data.");
          }

          // Every branch that reaches this point has assigned both out values; the other branches
          // have thrown.
          return (hasNext, newUrl);
        }
      }
      catch (Exception ex) {
        // Attaches the base path, the rows retrieved so far, the URL and the partition code to any
        // failure. The bare throw then rethrows it with its original stack.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-crisp-read-data-from-json-token-base-path", basePath);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-crisp-read-json-rows-retrieved",  rowsRetrieved);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-crisp-read-json-url",            url);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-crisp-read-json-partition-code", partitionCode);

        throw;
      }
    }

    /// <summary>
    /// Oldest message timestamp from a conversation page.
    /// </summary>
    /// <param name="dataArray">Conversation page.</param>
    /// <returns>Timestamp if present.</returns>
    private static long? MinimumTimestamp(JsonValueRef dataArray) {
      // Scans every conversation on the page and keeps the smallest "timestamp". Entries without
      // one are ignored. For example, 1700, none and 1500 yield 1500. An empty page, or one
      // without any timestamp, yields null, which makes the caller stop paging.
      long? result = null;

      foreach (JsonValueRef conversationRef in dataArray.Children) {
        long? candidate = conversationRef[@"timestamp"]?.ToObject<long?>();

        if (candidate.HasValue &&
               (!result.HasValue || candidate.Value < result.Value)
           ) {
          result = candidate;
        }
      }

      return result;
    }

    /// <summary>
    /// Page limit embedded in a conversation page URL.
    /// </summary>
    /// <param name="url">Possibly nested scanner URL.</param>
    /// <returns>Page limit if present.</returns>
    private static long? ParseTimestampBefore(string url) {

      // Returns the integer value of the TimestampBeforeParameter query parameter found anywhere
      // in the URL. The name is matched case-insensitively, and the value runs up to the next '&'
      // or the end of the string. For a URL holding that name followed by "=1500&x=1", this
      // returns 1500.
      if (string.IsNullOrEmpty(url)) {
        return null;
      }

      int start = url.IndexOf($@"{TimestampBeforeParameter}=", StringComparison.OrdinalIgnoreCase);

      if (start < 0) {
        return null;
      }

      // Moves past the parameter name and its '=' sign so that start points at the first character
      // of the value.
      start += TimestampBeforeParameter.Length + 1;

      int end = url.IndexOf('&', start);

      string value = end < 0
                        ? url.Substring(start)
                        : url.Substring(start, end - start)
                        ;

      // A value that is empty or not an integer returns null. In the caller, null never equals the
      // oldest timestamp, so paging then continues.
      return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long parsed)
                        ? parsed
                        : null
                        ;
    }

    /// <summary>
    /// See base.
    /// </summary>
    override protected void GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataObject, string requestedObject, ODataObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, string baseServiceUrl, out Dictionary<string, List<SimpleFilter>> clientSideFilters, out string[] serviceUrls) {
      // Builds the one request URL. The order matters: date filters become parameters first so
      // that they reach the query string; the query string is appended next; then "{name}"
      // placeholders and finally the website id placeholder are filled in.
      string relativePath = baseServiceUrl;

      // ApplyDateFilters returns a new list, so later steps see the added date parameters while
      // the caller's list is left unchanged.
      if (SupportsTimePeriodTableParameters) {
        parameters = ApplyDateFilters(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters);
      }

      string queryString = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

      if (!string.IsNullOrEmpty(queryString)) {
        // The separator depends on whether the base URL already has a query. For example, "a?x=1"
        // becomes "a?x=1&q=2", and "a" becomes "a?q=2".
        if (relativePath.Contains('?')) {
          relativePath += @"&" + queryString;
        }
        else {
          relativePath += @"?" + queryString;
        }
      }

      if (queryObject?.FilterGroups != null && queryObject.HasAnyFilter) {
        // The dictionary is created whenever a filter exists, but it is filled only when all
        // filters are combined with AND. With OR filters it stays empty, not null.
        clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

        if (queryObject.AreAllFiltersAnd) {
          foreach (FilterGroup filterGroup in queryObject.FilterGroups) {
            GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
          }
        }
      }
      else {
        clientSideFilters = null;
      }

      // A placeholder whose parameter value is null or empty is left in the path unchanged.
      if (parameters != null) {
        foreach (Parameter parameter in parameters) {
          string parameterName = parameter.Name;

          string placeholder = "{" + parameterName + "}";

          if (relativePath.Contains(placeholder)) {
            string v = parameter.Value?.ToString();

            if (!string.IsNullOrEmpty(v)) {
              relativePath = relativePath.Replace(placeholder, v);
            }
          }
        }
      }

      // The website id is required only when the URL holds its placeholder. A missing id throws a
      // required-field error naming "website-id".
      if (relativePath.Contains(WebsiteIdPlaceholder)) {
        string websiteId = GetWebsiteId(owner, executionOptions);

        if (string.IsNullOrEmpty(websiteId)) {
          throw new DraritixSqlException(owner, executionOptions, @"itgencrp051", StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_cloud_field_required_par1"), @"website-id"));
        }

        relativePath = relativePath.Replace(WebsiteIdPlaceholder, websiteId);
      }

      // Exactly one service URL is returned; there is no partition fan-out.
      serviceUrls = new string[] { relativePath };
    }

    /// <summary>
    /// Adds the date window expected by Crisp for list queries.
    /// </summary>
    /// <param name="owner">Owning connection.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Current SQL execution step.</param>
    /// <param name="objectDefinition">Object definition.</param>
    /// <param name="queryObject">Query object.</param>
    /// <param name="parameters">Existing parameters.</param>
    /// <returns>Parameters including bounded date-filter parameters.</returns>
    private ParameterList ApplyDateFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters) {

      // Turns date comparisons in an all-AND filter into from/to table parameters listed for this
      // table in the filter-to-parameter mapping. Without filters, with OR filters, or with no
      // mapping for the table, the original list is returned as it is.
      if (queryObject == null || !queryObject.HasAnyFilter || !queryObject.AreAllFiltersAnd) {
        return parameters;
      }

      Dictionary<string, SimpleFilterToTableFunctionParameter[]> mapping = GetFilterToTableFunctionParameterMapping(owner, executionOptions, sqlExecutionStep);

      // The mapping is looked up by the definition's table name, so a table that is not listed
      // gets no date parameters.
      if (!mapping.TryGetValue(objectDefinition.TableName, out SimpleFilterToTableFunctionParameter[] parameterDescriptions)) {
        return parameters;
      }

      // Additions go to result, which starts as a clone of the given list or as a new empty list
      // when none was given.
      ParameterList result = parameters?.Clone(owner, executionOptions) ?? new ParameterList();

      foreach (SimpleFilter filter in queryObject.GetAllFilters()) {
        if (filter.Field == null || filter.IsFromJoinOnClause) {
          continue;
        }

        // Only filters whose value is a DateTime, on a real field and not taken from a join ON
        // clause, can become date parameters.
        if (!(filter.Value is DateTime fromDateTime)) {
          continue;
        }

        foreach (SimpleFilterToTableFunctionParameter parameterDescription in parameterDescriptions) {
          if (!string.Equals(parameterDescription.SourceColumnName, filter.Field.Name, StringComparison.OrdinalIgnoreCase))  {
            continue;
          }

          // Strict and non-strict comparisons map to the same parameter, so "> d" sends the same
          // from value as ">= d". Other operators, such as equality, add nothing.
          switch (filter.CompareOperator) {
            case CompareOperator.MoreThanOrEqual:
            case CompareOperator.MoreThan:
              AddDateParameter(owner, executionOptions, result, parameterDescription.FromParameterName, fromDateTime);
              break;
            case CompareOperator.LessThanOrEqual:
            case CompareOperator.LessThan:
              AddDateParameter(owner, executionOptions, result, parameterDescription.ToParameterName, fromDateTime);
              break;
            case CompareOperator.Between:
              AddDateParameter(owner, executionOptions, result, parameterDescription.FromParameterName, fromDateTime);
              // Between always sets the from parameter. The to parameter is set only when the
              // second value is also a DateTime.
              if (filter.Value2 is DateTime toDateTime) {
                AddDateParameter(owner, executionOptions, result, parameterDescription.ToParameterName, toDateTime);
              }
              break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// The first value for a parameter name wins, and later ones are ignored. For example, "created
    /// &gt;= A" followed by "created &gt; B" keeps A. An empty parameter name is skipped.
    /// </summary>
    private static void AddDateParameter(GlobalState owner, ExecutionOptions executionOptions, ParameterList parameters, string parameterName, DateTime value) {
      if (string.IsNullOrEmpty(parameterName) || parameters.ContainsKey(owner, executionOptions, parameterName)) {
        return;
      }

      parameters.Add(owner, executionOptions, parameterName, "datetime", value, null, false, false);
    }

    /// <summary>
    /// See base.
    /// </summary>
    override protected string GetParametersAsQueryString(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, ParameterList parameters, string[] parametersThatMaybeMissing = null) {
      // Joins the URL-relevant table function parameters into "name=value&..." form, formatting
      // each value by its metadata and escaping it with Uri.EscapeDataString. Returns null when
      // the parameters, the definition or its table function parameters are missing, and an empty
      // string when no parameter qualifies.
      if (parameters != null && objectDefinition != null && objectDefinition.TableFunctionParameters != null) {
        StringBuilder builder = new StringBuilder(128);

        bool isFirstParameter = true;

        foreach (Parameter parameter in parameters) {
          // Parameters without table function metadata, or whose metadata is not URL-relevant, are
          // left out of the query string.
          TableFunctionParameter metaData = objectDefinition.TableFunctionParameters?[parameter.Name];

          if (metaData != null && TableFunctionParameterIsUrlRelevant(metaData)) {
            string parameterValue;

            // RFC 3339 dates get a "Z" appended. A value that is not a DateTime becomes null and
            // is then skipped.
            if (metaData.DataFormat == DataFormat.DateTimeAsRfc3339) {
              if (parameter.Value is DateTime parameterValueAsDateTime) {
                parameterValue = DataUtility.ToRfc3339DateString(owner, executionOptions, parameterValueAsDateTime) + "Z";
              }
              else {
                parameterValue = null;
              }
            }
            else if (metaData.DotnetDataType == @"boolean") {
              // Booleans in the 01 format become "1" or "0" (or null when the value is not a
              // bool). Other booleans use their string form in lower case.
              if (metaData.DataFormat == DataFormat.BooleanAs01String) {
                parameterValue = parameter.Value is bool parameterValueAsBool
                                    ? (parameterValueAsBool ? @"1" : @"0")
                                    : null;
              }
              else {
                parameterValue = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value)?.ToLower();
              }
            }
            else {
              parameterValue = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);
            }

            // A parameter whose source name appears as "{name}" in the select URL is left out
            // here. GetServerSideFilters substitutes it into the path instead, so it is not sent
            // twice.
            if (objectDefinition.ServiceUrlForSelect?.Contains(@"{" + metaData.SourceDefaulted + @"}") == true) {
              continue;
            }

            // Empty values are skipped, and '&' is written only between appended pairs.
            if (!string.IsNullOrEmpty(parameterValue)) {
              if (!isFirstParameter) {
                builder.Append('&');
              }
              else {
                isFirstParameter = false;
              }

              builder.Append(parameter.Name);
              builder.Append('=');
              builder.Append(Uri.EscapeDataString(parameterValue));
            }
          }
        }

        return builder.ToString();
      }
      else {
        return null;
      }
    }

    /// <summary>
    /// Rows can be counted by probing page numbers when the URL holds a page number placeholder
    /// and no filter applies.
    /// </summary>
    override protected bool CanCountRowsByOffsetProbe(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters) {
      // Counting by probing needs four things: no base path, a select URL, the page number
      // placeholder in that URL, and no filter. Filtered rows could not be counted from page
      // sizes.
      return string.IsNullOrEmpty(objectDefinition.BasePath)
          && objectDefinition.ServiceUrlForSelect != null
          && objectDefinition.ServiceUrlForSelect.Contains(PageNumberPlaceholder)
          && HasNoFilter(queryObject);
    }

    /// <summary>
    /// Crisp identifies helpdesk pages by ordinary page numbers, not by row offsets.
    /// </summary>
    override protected string GetRowCountProbeUrl(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, string url, long offset, int limit) {
      // Maps a row offset to a 1-based page number using integer division. If PageSize were 20,
      // offsets 0 to 19 give page 1 and offset 40 gives page 3.
      return url.Replace(PageNumberPlaceholder, (offset / PageSize + 1).ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Crisp answers beyond the last page with page_number_too_high. Such an empty helpdesk is
    /// not a data-loss case, because the actual page request would fail with the same error.
    /// </summary>
    override protected int CountRowsOfRowCountProbe(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ODataObjectDefinition objectDefinition, string url, string partitionCode, ParameterList parameters, CacheSettings cacheSettings, string callSafeName, int limit) {
      try {
        // The base implementation sends the probe request and counts the rows it returns.
        return base.CountRowsOfRowCountProbe(owner, executionOptions, sqlExecutionStep, objectDefinition, url, partitionCode, parameters, cacheSettings, callSafeName, limit);
      }
      catch (Exception e) when (e.GetMessageCode(owner, executionOptions, @"itgenagg099") == "itgencrp067") {
        return 0;
      }
    }

    /// <summary>
    /// Crisp uses data as an object for a single resource and as an array for collections.
    /// </summary>
    override protected int CountRowsInRowCountProbeAnswer(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition objectDefinition, string answer, int limit) {
      // A blank answer leaves the token null, which the check below treats as a failed probe.
      Newtonsoft.Json.Linq.JToken token = string.IsNullOrWhiteSpace(answer) ? null : Newtonsoft.Json.Linq.JToken.Parse(answer);

      // Throws when the answer has its error flag set or when "data" is not an array. This
      // includes a blank answer and a single-resource object under "data".
      if (token?[@"error"]?.ToObject<bool?>() == true
         || !(token?[@"data"] is Newtonsoft.Json.Linq.JArray dataAsArray)
         ) {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, @"itgenagg100"
                                                           , $"Crisp answered '{token?[@"reason"]}' to a request of a count by probing pages.");
      }

      // The number of array entries is the row count of the probed page.
      return dataAsArray.Count;
    }

    /// <summary>
    /// See base.
    /// </summary>
    override public ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string responseText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc) {
      // Only text that may be JSON is parsed; other text falls through to the warning and a null
      // result. The JSON is deserialized into Root, and a true error flag with its reason is
      // mapped to an error key, a message and processing instructions.
      if (DataUtility.IsTextPossiblyJson(responseText)) {
        string fullQualifiedObjectDefinitionName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        Root response;

        try {
          //  {"error":true,"domain":"internal","reason":"rate_limited","namespace":"quota","data":{"message":"Points reached: 18/150. Request limited until 2026-05-22 17:17:01 UTC (59 secs. left)"},"pending":null}

          response = JsonConvert.DeserializeObject<Root>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception e) {
          // On a parse failure, the response text, cut to 4096 characters, is attached to the
          // exception before it is rethrown.
          e.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-crisp-error-json", responseText?.CutOutWithEllipsis(4096));

          throw;
        }

        // An answer whose error flag is false or missing is not treated as an error and yields
        // null.
        if (response != null && response.Error == true) {
          string key;
          string partition = null;
          bool isRateLimit = false;

          switch (response.Reason) {

            case @"rate_limited":
              // The key for rate_limited depends on whether the namespace inside Data equals
              // "quota".
              key = response.Data?.Namespace == @"quota"
                                     ? "itgencrp009"
                                     : "itgencrp030"
                                     ;
              // Both rate-limit reasons set isRateLimit, which adds the overload backoff further
              // down.
              isRateLimit = true;
              break;

            case "quota_limit_exceeded":
              key = "itgencrp068";
              isRateLimit = true;
              break;

            case @"subscription_upgrade_required":
              key = "itgencrp054";
              break;

            case "not_allowed":
              key = "itgencrp055";
              break;

            case "underflow_page_size":
              key = "itgencrp058";
              break;

            case "overflow_page_size":
              key = "itgencrp056";
              break;

            case "website_not_found":
              key = "itgencrp059";
              break;

            case "session_not_found":
              key = "itgencrp060";
              break;

            case "conversation_not_found":
              key = "itgencrp061";
              break;

            case "message_not_found":
              key = "itgencrp026";
              break;

            case "token_scope_forbidden":
              key = "itgencrp017";
              break;

            case "restricted_route_tier":
              //  {"error":true|false,"domain":"internal","reason":"restricted_route_tier","namespace":null,"data":{"code":"restricted_route_tier","message":"This feature is available on the Plus plan or above."},"pending":null}
              key = "itgencrp018";
              break;

            case "unknown_method":
              key = "itgencrp019";
              break;

            case "invalid_data":
              // Three known validation messages get their own keys and record the email parameter
              // value as the partition, so the error names the affected record. Any other
              // invalid_data message gets a generic key without a partition.
              if (response.Data?.Message == @"data.segments should NOT have more than 50 items") {
                key = "itgencrp027";
                partition = DataUtility.ConvertTo<string>(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, EmailParameter));
              }
              else if (response.Data?.Message == @"data.person.gender should be equal to one of the allowed values") {
                key = "itgencrp042";
                partition = DataUtility.ConvertTo<string>(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, EmailParameter));
              }
              else if (response.Data?.Message?.StartsWith(@"data.email should match pattern") == true) {
                key = "itgencrp050";
                partition = DataUtility.ConvertTo<string>(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, EmailParameter));
              }
              else {
                key = "itgencrp022";
              }
              break;
              
            case "authenticated_route":
              //  {"error":true,"domain":"internal","reason":"authenticated_route","namespace":null,"data":null}
              key = "itgencrp021";
              break;

            case "people_exists":
              key = "itgencrp025";
              break;

            case "people_not_found":
              key = "itgencrp031";
              break;
              
            case "not_found":
              key = "itgencrp069";
              break;
              
            case "not_subscribed":
              key = "itgencrp029";
              break;
              
            case "invalid_session":
              key = "itgencrp043";
              break;
              
            case "page_number_too_high":
              // CountRowsOfRowCountProbe catches this key and turns it into a count of 0.
              key = "itgencrp067";
              break;

            default:
              // Reasons that are not listed are logged with up to 512 characters of the response
              // and get a generic key, so a new Crisp reason still produces an error.
              DraritixTrace.WriteLine(owner, executionOptions, "Unknown Crisp error reason " + response.Reason + " from " + responseText?.CutOutWithEllipsis(512), "itgencrp011", LoggingLevel.Warning);
              key = "itgencrp010";
              break;
          }

          string message = response.Data?.Message;

          // The message falls back in order: first the Data message, then the reason, and finally
          // a translated generic sentence.
          if (string.IsNullOrEmpty(message)) {
            message = response.Reason;
          }

          if (string.IsNullOrEmpty(message)) {
            message = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_error_sentence");
          }

          // EntityType and HttpCode are unknown in this context.
          OData4Error interpretedError = new OData4Error(owner, executionOptions, key, message, null, null, partition, occurredUtc, Name, fullQualifiedObjectDefinitionName, partitionCode);

          ODataErrorProcessingInstructions processingInstructions = new ODataErrorProcessingInstructions(interpretedError, false, false, false);

          // Rate limits are marked as API overload with a backoff between 30,000 and 120,000
          // milliseconds (30 to 120 seconds).
          if (isRateLimit) {
            processingInstructions.IsApiOverload           = true;
            processingInstructions.MinimumBackoffTimeMs    = 30000d;
            processingInstructions.MaximumBackoffTimeMs    = 120000d;
          }

          DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Crisp error to {interpretedError.Label}, from " + responseText?.CutOutWithEllipsis(512), "itgencrp007");

          return processingInstructions;
        }
      }

      // Reached when the text is not JSON, when deserialization yields null, or when the error
      // flag is not true. Returning null leaves the response unmapped.
      DraritixTrace.WriteLine(owner, executionOptions, "Could not map text to Crisp error: " + responseText?.CutOutWithEllipsis(512), "itgencrp008", LoggingLevel.Warning);

      return null;
    }

    /// <summary>
    /// All three partition flags are false, matching GetPartitionsUncached below, which reports
    /// success without making any request.
    /// </summary>
    override public bool SupportsPartitions => false;

    override public bool SupportsNoSelectedPartitions => false;

    override public bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// See base.
    /// </summary>
    override public bool IsDataModelStatic => true;

    /// <summary>
    /// Retrieves the partitions without using caching and determines whether it succeeded.
    /// </summary>
    /// <param name="owner">Owner of the partition resolving action.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="sqlExecutionStep">Current step in the process.</param>
    /// <param name="failWhenPartitionListNotAvailable">Flag to indicate whether to fail when partition list is not available.</param>
    /// <returns>Status of the action and retrieved partitions.</returns>
    override public (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
      => (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null)); // No partition support needed.

    #endregion
  }
}
