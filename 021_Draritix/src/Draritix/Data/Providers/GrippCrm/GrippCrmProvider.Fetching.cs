/*
 * Builds Gripp request bodies, posts them and streams back the rows read from the responses for
 * one partition, reusing a single request whose paging offset is moved forward after each page.
 * The parameter list sent is chosen by the definition's Gripp method name. Only "get" pages; every
 * other method sends one request. Definitions of another type are passed to the base
 * JSON-over-HTTP fetch. Rate-limit response headers become an hourly RateLimitInfo, which the
 * hard-limit check uses to warn, shrink the partition's slot limiter and sleep. A count(*) is
 * answered by one single-row "get" that reads the reported total, and only when Gripp applies
 * every filter.
 */
using Draritix.Basics;
using Draritix.Data.Providers.GrippCrm.Request;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using static Discretion.ParameterTreeBuilder;

namespace Draritix.Data.Providers.GrippCrm
{
    public partial class GrippCrmProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
    {
        /// <summary>
        /// The method is an iterator, so nothing in it runs, not even the validation or the first
        /// request, until the caller starts to enumerate. Rows are handed out page by page, and the
        /// next page is requested only after the caller has taken every row of the current one.
        /// </summary>
        protected override IEnumerable<NamedArray> FetchDataOnePartition(
            GlobalState owner, ExecutionOptions executionOptions,
            String serviceUrl, String partitionCode, String basePath, List<JsonWalkInfo> allFieldTypes,
            ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject,
            ParameterList parameters, SqlExecutionStep sqlExecutionStep,
            String callSafeNameOverrule,
            HashSet<String> selectFields,
            NamedArrayPool namedArrayPool)
        {
            // Runs before any URL or request is built, so an invalid use of the partition fails
            // before any HTTP call is made.
            ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionCode, objectDefinition, queryObject,
                parameters, true);

            if (objectDefinition is GrippCrmObjectDefinition grippCrmObjectDefinition)
            {
                string nextUrl;

                // When a placeholder is configured, the partition code is put into the URL in its
                // place. Without one, every partition posts to the same URL.
                if (!String.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
                {
                    nextUrl = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder,
                        partitionCode);
                }
                else
                {
                    nextUrl = serviceUrl;
                }

                // Shared by all pages of this fetch. The response reader fills it, and the paging
                // loop reads the total count from it after each page.
                AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();

                // Both counters are passed by ref to PostAndReadDataFromServiceResponse, which is
                // the only place they change. This method only reads them to set the paging offset
                // and to decide whether to stop.
                Int64 rowsRetrieved = 0;

                Int32 pagesRetrieved = 0;

                Boolean moreDataToBeFetched;

                // The query's row limit applies only to top-level rows: when there is a base path
                // or custom field values, or no query object, the limit is null. The loop then
                // ends only on a short page or on the reported total.
                Int64? rowLimitOptional = String.IsNullOrEmpty(basePath) && !grippCrmObjectDefinition.IsCustomFieldValues ? 
                                          queryObject?.EffectiveMaximumNumberOfRows : 
                                          null;

                // Definitions for file contents page through 10 rows at a time instead of the
                // provider's configured page size.
                int pageSize = grippCrmObjectDefinition.IsFileContents ? 
                               10 :
                               this.PageSize;

                // Both stay null and are passed unchanged to every post of this fetch.
                Dictionary<String, String> inHeaders = null;

                String anonymisedPostData = null;

                // Holds the single Get request. The whole collection is serialized again for each
                // page.
                Root grippRequests = new Root();
                List<Object> parameters2 = new List<Object>();

                String grippMethodName = grippCrmObjectDefinition.GrippMethodName;

                // Stays null for every method except "get". That skips the offset update, and the
                // loop stops after the first request because the full-page check needs paging.
                Paging paging = null;

                switch (grippMethodName)
                {

                    // For "get" the Params list is positional: first the server filters, then the
                    // paging and ordering object.
                    case "get":
                        {
                            // The flag that reports whether all filters were applied is not used
                            // on this path.
                            FilterParams params1 = this.BuildServerFilters(grippCrmObjectDefinition, queryObject, out Boolean filtersFullyApplied);

                            parameters2.Add(params1);

                            // This starting MaxResults is overwritten before each page is sent.
                            paging = new Paging() { MaxResults = pageSize };

                            List<Ordering> ordering;
                            // Sorting on the primary key gives the offset pages a fixed order.
                            // Without a primary key, null is sent as the ordering.
                            if (!String.IsNullOrEmpty(grippCrmObjectDefinition.PrimaryKeyField))
                            {
                                DatabaseColumn databaseColumn = grippCrmObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions,
                                    grippCrmObjectDefinition.PrimaryKeyField);

                                String sortName;

                                // The sort field name comes from the first non-empty of
                                // SourceAdditionalInfo1, SourcePath and the column name. For
                                // example, class "project" with SourcePath "id" sorts on
                                // "project.id".
                                if (!String.IsNullOrEmpty(databaseColumn.SourceAdditionalInfo1))
                                {
                                    sortName = databaseColumn.SourceAdditionalInfo1;
                                }
                                else
                                {
                                    if (!String.IsNullOrEmpty(databaseColumn.SourcePath))
                                    {
                                        sortName = databaseColumn.SourcePath;
                                    }
                                    else
                                    {
                                        sortName = databaseColumn.Name;
                                    }
                                }

                                String uniqueFieldName = grippCrmObjectDefinition.GrippClassName + "." + sortName;
                                ordering = new List<Ordering>(1)
                                {
                                    new Ordering()
                                    {
                                        Direction = "asc",
                                        Field = uniqueFieldName
                                    }
                                };
                            }
                            else
                            {
                                ordering = null;
                            }

                            parameters2.Add(new PagingAndOrdering() { Paging = paging, Orderings = ordering });

                            break;
                        }

                    // Each parameter becomes its own FilterParams holding one "equals" filter, in
                    // the order of the parameter list. A parameter id = 5 gives [[id equals 5]].
                    // With no parameters the Params list stays empty.
                    case "getone":
                        if (parameters is not null)
                        {
                            foreach (Parameter parameter in parameters)
                            {
                                FilterParams params1 = new FilterParams
                                {
                                    new FilterParam(parameter.Name, "equals",
                                        parameter.Value, null)
                                };

                                parameters2.Add(params1);
                            }
                        }

                        break;

                    // The values are sent positionally, in the order of the definition's table
                    // function parameters. A parameter that is not supplied adds null, so later
                    // values keep their positions.
                    case "getCompanyByCOC":
                    case "getViewonlineUrl":
                        {
                            if (parameters is not null && grippCrmObjectDefinition.TableFunctionParameters is not null)
                            {
                                foreach (TableFunctionParameter tableFunctionParameter in grippCrmObjectDefinition.TableFunctionParameters)
                                {
                                    Parameter parameter = parameters.GetParameterOrDefault(
                                        owner,
                                        executionOptions,
                                        tableFunctionParameter.Name);
                                    
                                    parameters2.Add(parameter?.Value);
                                }
                            }

                            break;
                        }

                    // Same positional mapping as above: one value per table function parameter,
                    // and null for any that is missing.
                    case "getContent":
                        {
                            if (parameters is not null && grippCrmObjectDefinition.TableFunctionParameters is not null)
                            {
                                foreach (TableFunctionParameter tableFunctionParameter in grippCrmObjectDefinition.TableFunctionParameters)
                                {
                                    Parameter parameter = parameters.GetParameterOrDefault(
                                        owner,
                                        executionOptions,
                                        tableFunctionParameter.Name);
                                    
                                    parameters2.Add(parameter?.Value);
                                }
                            }

                            break;
                        }


                    // Positional as well. The only difference is the special handling of one named
                    // parameter.
                    case "getWorkingHours":
                        {
                            if (parameters is not null && grippCrmObjectDefinition.TableFunctionParameters is not null)
                            {
                                foreach (TableFunctionParameter tableFunctionParameter in grippCrmObjectDefinition.TableFunctionParameters)
                                {
                                    Parameter parameter = parameters.GetParameterOrDefault(
                                        owner,
                                        executionOptions,
                                        tableFunctionParameter.Name);

                                    if (tableFunctionParameter.Name == "medewerker_ids" && parameter is not null)
                                    {
                                        // Gripp expects an array type for the medewerker_ids parameter; convert
                                        // comma-separated list to an array of nullable integers.

                                        String medewerkerIdsText = DataBasicUtility.ConvertToString(
                                            owner, 
                                            executionOptions, 
                                            parameter.Value);

                                        // For example, "3,7" becomes [3, 7]. An empty or null text
                                        // becomes an empty array, which still takes its position
                                        // in the Params list.
                                        Int32?[] medewerkerIdsAsArray = 
                                            !String.IsNullOrEmpty(medewerkerIdsText) ? 
                                            medewerkerIdsText.Split(',').Select((String i) => DataUtility.ConvertToInt32(
                                            owner, 
                                            executionOptions, 
                                            i)).ToArray() :
                                        new Int32?[0];

                                        parameters2.Add(medewerkerIdsAsArray);                                        
                                    }
                                    else
                                    {
                                        parameters2.Add(parameter?.Value);
                                    }
                                }
                            }

                            break;
                        }

                    // Any other method sends an empty parameter list in one request, without
                    // paging.
                    default:
                        paging = null;
                        break;

                }

                // The method name is fixed for the whole fetch. Only the paging inside Params
                // changes between pages.
                string fullyQuantifiedMethodName = grippCrmObjectDefinition.GrippClassName + "." + grippCrmObjectDefinition.GrippMethodName;


                Get request = new Get()
                {
                    Method = fullyQuantifiedMethodName,
                    Params = parameters2
                };

                // The request and its Params list are reused for every page. The Paging object
                // inside them is changed in place before each serialization.
                grippRequests.Add(request);

                // The body runs at least once, so every method sends at least one request.
                do
                {
                    // A fresh list for each page, so the rows of one response are yielded before
                    // the next page is requested.
                    List<NamedArray> result = new List<NamedArray>();

                    if (paging is not null)
                    {
                        // Worked example: page size 250 and 2 pages already read give offset 500.
                        // With a row limit of 600 and 500 rows read, MaxResults becomes min(250,
                        // 100) = 100. With no limit, or no rows left under it, MaxResults is the
                        // full page size.
                        paging.FirstResult = pagesRetrieved * pageSize;
                        paging.MaxResults = rowLimitOptional is not null && rowLimitOptional - rowsRetrieved > 0 ?
                                            (Int32)Math.Min(pageSize, (Int64)rowLimitOptional - rowsRetrieved) :
                                            pageSize;
                    }

                    // The request is serialized again on each pass because the Paging values have
                    // just changed.
                    String req = Newtonsoft.Json.JsonConvert.SerializeObject(grippRequests);
                    byte[] postData = EncodingUtility.Utf8NoBom.GetBytes(req);
                    string postDataForBinding = req;

                    // Primary data.
                    PostAndReadDataFromServiceResponse(
                        owner, executionOptions, sqlExecutionStep,
                        result, basePath, allFieldTypes,
                        nextUrl,
                        inHeaders,
                        ref postData,
                        anonymisedPostData,
                        partitionCode,
                        objectDefinition, fields, queryObject, parameters,
                        ref pagesRetrieved,
                        ref rowsRetrieved,
                        additionalResultInformation,
                        callSafeNameOverrule,
                        allowRetry: true,
                        selectFields,
                        namedArrayPool: namedArrayPool,
                        acceptMimeType: "application/json");

                    // File contents are read after the primary data of the same page and go into
                    // the same result list. The page and row counters are not passed to it, so the
                    // rows it adds do not change the paging or the stop decision.
                    if (grippCrmObjectDefinition.IsFileContents)
                    {
                        this.FetchFileContents(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            result,
                            allFieldTypes,
                            nextUrl,
                            inHeaders, partitionCode,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            additionalResultInformation,
                            callSafeNameOverrule,
                            selectFields,
                            namedArrayPool);
                    }

                    // All rows of this page are handed out before the stop condition is evaluated.
                    foreach (NamedArray resultOne in result)
                    {
                        yield return resultOne;
                    }

                    // The row limit ends the loop first. A trace records how many rows were
                    // fetched against how many were requested.
                    if (rowLimitOptional is not null &&
                        rowsRetrieved >= rowLimitOptional)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Requested number of rows {rowLimitOptional:N0} has been fetched: {rowsRetrieved:N0} rows.", "itgengrp017", quantity: rowsRetrieved);
                        moreDataToBeFetched = false;
                    }
                    else
                    {
                        // When every page so far came back full (rows = pages × page size),
                        // another page may exist. For example, with page size 250, 500 rows after
                        // 2 pages continues, and 480 rows stops. A short page, or a method without
                        // paging, ends the loop.
                        if (paging is not null && pagesRetrieved * pageSize == rowsRetrieved)
                        {
                            // The reported total avoids an extra empty request. A total of 500
                            // with 500 rows read stops the loop. Without a total, one more page is
                            // requested, and it ends the loop when it comes back short.
                            if (additionalResultInformation.TryGetValue(GrippCrmProvider.TotalCountHeader,
                                    out Object recordsCountTotalObject) && recordsCountTotalObject is Int64 totalCount)
                            {
                                if (rowsRetrieved >= totalCount)
                                {
                                    moreDataToBeFetched = false;
                                }
                                else
                                {
                                    moreDataToBeFetched = true;
                                }
                            }
                            else
                            {
                                // No count available.
                                moreDataToBeFetched = true;
                            }
                        }
                        else
                        {
                            moreDataToBeFetched = false;
                        }
                    }
                } while (moreDataToBeFetched);
            }
            else
            {
                // Object definitions that are not Gripp definitions use the base implementation,
                // and its rows are passed through unchanged.
                IEnumerable<NamedArray> rows = base.FetchDataOnePartition(
                    owner, executionOptions, serviceUrl, partitionCode, basePath, allFieldTypes,
                    objectDefinition, fields, queryObject, parameters, sqlExecutionStep,
                    callSafeNameOverrule, selectFields, namedArrayPool);

                foreach (NamedArray row in rows)
                {
                    yield return row;
                }
            }
        }

        /// <summary>
        /// Returns null only when there are no headers. Otherwise an object is always built, even
        /// if none of the rate-limit headers are present.
        /// </summary>
        [return: NotNullIfNotNull("headers")]
        protected override RateLimitInfo GetRateLimitInfo(
            GlobalState owner, ExecutionOptions executionOptions, string partitionCode,
            Dictionary<string, string> headers, ObjectDefinition objectDefinition,
            String remoteCorrelationIds)
        {
            if (headers is null)
            {
                return null;
            }

            // A header that is missing gives null for its value.
            long? hourlyLimit = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Limit");
            long? hourlyLastRemaining = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, "X-RateLimit-Remaining");
            DateTime? hourlyResetDate = HttpHelperExtended.GetHeaderUnixEpochOrMilliToDateTime(owner, executionOptions, headers, "X-RateLimit-Reset");

            // Every call counts as one unit of consumption, and only the hourly window is filled.
            // The daily, minutely and secondly values are all null.
            return new RateLimitInfo(
                owner, 
                executionOptions,
                consumptionLastCall: 1,
                dailyLimit: null,
                dailyLastRemaining: null,
                dailyLimitResetDateUtc: null,
                hourlyLimit: hourlyLimit,
                hourlyLastRemaining: hourlyLastRemaining,
                hourlyLimitResetDateUtc: hourlyResetDate,
                minutelyLimit: null,
                minutelyLastRemaining: null,
                minutelyResetDateUtc: null,
                secondlyLimit: null,
                secondlyLastRemaining: null,
                secondlyResetDateUtc: null,
                partitionCode: partitionCode,
                objectDefinition: objectDefinition,
                remoteCorrelationIds: remoteCorrelationIds);
        }

        /// <summary>
        /// Throws nothing of its own. It warns when the hourly allowance is low. When the minutely
        /// allowance is exhausted, it may replace the partition's limiter and then sleeps. Any
        /// exception raised inside is rethrown with diagnostic data attached.
        /// </summary>
        protected override void RaiseWhenOutOfHardApiUseLimits(GlobalState owner,
                                                               ExecutionOptions executionOptions,
                                                               SqlExecutionStep sqlExecutionStep,
                                                               String partitionCode,
                                                               RateLimitInfo rateLimitInfo,
                                                               String payload,                                                              
                                                               ObjectDefinition objectDefinition,
                                                               Dictionary<string, string> headers)
        {
            try
            {
                if (rateLimitInfo is not null)
                {
                    // Warns once 5% or less of the hourly allowance is left, since remaining × 20
                    // ≤ limit. With a limit of 1,000, the warning starts at 50 remaining. A null
                    // limit fails the comparison, so no warning is written.
                    if (rateLimitInfo.HourlyLimit > 0 &&
                    rateLimitInfo.HourlyLastRemaining is Int64 hourlyLastRemaining &&
                    hourlyLastRemaining * 20 <= rateLimitInfo.HourlyLimit)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Gripp CRM allows {hourlyLastRemaining:N0} more calls this hour, of {rateLimitInfo.HourlyLimit:N0} calls per hour.", "itgengrp058", level: LoggingLevel.Warning, quantity: hourlyLastRemaining);
                    }

                    // An empty partition code is normalized to "DEFAULT". The reassigned value is
                    // the one later recorded in the outer catch.
                    if (String.IsNullOrEmpty(partitionCode))
                    {
                        partitionCode = "DEFAULT";
                    }

                    String partitionLabel = partitionCode;

                    try
                    {
                        // - Wait when the minutely allowance is exhausted.
                        if (rateLimitInfo.MinutelyLastRemaining is not null &&
                            rateLimitInfo.MinutelyLastRemaining == 0)
                        {
                            // Only this branch depends on the minutely values. The sleep below
                            // runs whether or not a limiter was found or replaced.
                            if (PartitionSlotbasedRateLimits is not null)
                            {
                                SlotbasedRateLimit rateLimit = PartitionSlotbasedRateLimits.GetOrAddPartition(
                                    owner,
                                    executionOptions,
                                    partitionCode,
                                    partitionLabel);

                                if (rateLimit is not null)
                                {
                                    if (rateLimitInfo.MinutelyLimit is not null)
                                    {
                                        // Stay about 10% below the reported minutely limit.

                                        long recommendAllowedSlotCount = (long)(rateLimitInfo.MinutelyLimit.Value / 1.1m);

                                        // The division truncates: a reported limit of 110 gives
                                        // 100 slots, and a limit of 100 gives 90. The limiter is
                                        // replaced only when it currently has more slots than
                                        // that.
                                        if (rateLimit.NumberOfSlotsInPeriod > recommendAllowedSlotCount)
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Reduce partition-based rate limiter length from {PartitionSlotbasedRateLimitSlots:N0} to {recommendAllowedSlotCount:N0} slots by replacing the rate limiter.", "itgengrp020", quantity: recommendAllowedSlotCount);

                                            // The limiter is replaced under the same partition key
                                            // rather than resized. The new one reuses the old
                                            // code, period and label, and also receives the
                                            // reported minutely limit.
                                            PartitionSlotbasedRateLimits[partitionCode] = new SlotbasedRateLimit(
                                                owner,
                                                executionOptions,
                                                SlotbasedRateLimitType.Partition,
                                                rateLimit.Code,
                                                rateLimit.DurationPeriodMs,
                                                rateLimit.DurationPeriodMs,
                                                recommendAllowedSlotCount,
                                                (Int64)rateLimitInfo.MinutelyLimit.Value,
                                                rateLimit.Label);
                                        }
                                    }
                                }
                            }

                            // The sleep is skipped when the configured default slot length is zero
                            // or negative.
                            if (DefaultPartitionSlotbasedRateLimitLengthMs > 0)
                            {
                                // - Allow it to refresh itself.

                                ThreadUtility.Sleep(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    DefaultPartitionSlotbasedRateLimitLengthMs, 
                                    "itgengrp048", "rate limit gripp crm api", 
                                    partitionCode, objectDefinition?.GetFullQualifiedName(owner,
                                        executionOptions, 
                                        sqlExecutionStep), 0);
                            }
                        }
                    }
                    catch (Exception novalexStopped)
                    {
                        // Adds the partition label and rethrows with the original stack, so the
                        // outer catch can add more data to the same exception.
                        novalexStopped.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-raise-out-hard-partition-label", partitionLabel);

                        throw;
                    }
                }
            }
            catch (Exception toRethrow)
            {
                // The rate-limit values are attached only when rate-limit information was
                // available. The dates are written as fixed-width digit strings.
                if (rateLimitInfo is not null)
                {
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-partition", rateLimitInfo.PartitionCode);
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-hourly-limit", rateLimitInfo.HourlyLimit);
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-hourly-remaining", rateLimitInfo.HourlyLastRemaining);
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-hourly-reset-utc", rateLimitInfo.HourlyResetDateUtc?.ToString("yyyyMMddHHmmssfff"));
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-daily-limit-first", rateLimitInfo.FirstDailyLimitRemaining);
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-minutely-limit", rateLimitInfo.MinutelyLimit);
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-minutely-remaining", rateLimitInfo.MinutelyLastRemaining);
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-minutely-limit-first", rateLimitInfo.FirstMinutelyLimitRemaining);
                    toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-rate-limit-established-first", rateLimitInfo.FirstEstablishedUtc?.ToString("yyyyMMddHHmmssfff"));
                }

                if (headers is not null)
                {
                    foreach (var header in headers)
                    {
                        // Headers that count as security sensitive are left out. All other headers
                        // are attached, each under its own key.
                        if (!HttpHelper.IsHttpHeaderNameSecuritySensitive(owner, executionOptions, header.Key))
                        {
                            toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-http-request-header-" + header.Key, header.Value);
                        }
                    }
                }

                toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-raise-out-hard-partition-code", partitionCode);
                toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-raise-out-hard-payload", payload);
                toRethrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-gripp-raise-out-hard-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                throw;
            }
        }

        // Gripp answers a call with a single request (the get) with the number of rows matching the filter, so that count is
        // pushed down as a count(*) instead of being fetched row by row when the filter was fully pushed down.

        public override Boolean SupportsAggregatePushdown
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reports one request as the cost whether or not a filter is present, matching the
        /// single-row "get" used below.
        /// </summary>
        public override RowCountCost GetRowCountCost(GlobalState owner, ExecutionOptions executionOptions,
                                                     SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, Boolean withFilter)
        {
            return RowCountCost.OneRequest;
        }

        /// <summary>
        /// Only requests made up entirely of Count aggregates, and without a point-in-time query,
        /// are attempted. A null or empty request array is also reported as Incapable.
        /// </summary>
        protected override (ActionResultStatus, Object[]) FetchAggregatesInternal(GlobalState owner, ExecutionOptions executionOptions,
                                                                                                                    SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields,
                                                                                                                    QueryObject queryObject, ParameterList parameters,
                                                                                                                    AggregateRequest[] aggregateRequests)
        {
            if (aggregateRequests is not null && aggregateRequests.Length > 0 &&
                !aggregateRequests.Any((AggregateRequest i) => i.Function != AggregateFunction.Count) &&
                (queryObject is null || queryObject.PointInTime is null))
            {
                // Only the count itself can be answered from the get response.                
            }
            else
            {
                return (ActionResultStatus.Incapable, null);
            }

            // This name is used both to look up the object definition and in every trace note
            // written below.
            String dataMenuTableName = entityFields.GetFullQualifiedName(owner, executionOptions);

            // Writes why the count was not pushed down, under the given trace code.
            void Note(String message, String relief)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No count pushed to '" + dataMenuTableName + "': " + message, relief);
            }

            try
            {
                // Requires a Gripp definition that reads one entity's rows directly. The method
                // must be "get", with no base path, no custom field values, no file contents, and
                // a class name set.
                if (this.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(
                        owner, executionOptions, sqlExecutionStep, dataMenuTableName) is not GrippCrmObjectDefinition grippCrmObjectDefinition ||
                    grippCrmObjectDefinition.GrippMethodName != "get" ||
                    !String.IsNullOrEmpty(grippCrmObjectDefinition.BasePath) ||
                    grippCrmObjectDefinition.IsCustomFieldValues ||
                    grippCrmObjectDefinition.IsFileContents ||
                    String.IsNullOrEmpty(grippCrmObjectDefinition.GrippClassName))
                {
                    Note($"it is not a table of the rows of one Gripp entity.", "itgenagg096");

                    return (ActionResultStatus.Incapable, null);
                }

                FilterParams params1 = this.BuildServerFilters(grippCrmObjectDefinition, queryObject, out Boolean filtersFullyApplied);

                // If any filter were left for the client to apply, the server's total would count
                // rows that the query later drops.
                if (filtersFullyApplied)
                {
                    // Right.
                }
                else
                {
                    Note($"Gripp does not apply every filter, so the rows left to the client would change the count.", "itgenagg097");

                    return (ActionResultStatus.Incapable, null);
                }

                Root grippRequests = new Root();

                // One row per page is enough, because only the total count in the response is
                // used. No ordering is sent, since the order does not affect the count.
                grippRequests.Add(new Get()
                {
                    Method = grippCrmObjectDefinition.GrippClassName + ".get",
                    Params =
                    [
                        params1,
                        new PagingAndOrdering()
                        {
                            Paging = new Paging() { MaxResults = 1 },
                            Orderings = null
                        }
                    ]
                });

                // The fields and walk info let the response be parsed the same way as in a normal
                // fetch, even though the rows read are discarded.
                JsonDatabaseColumnDefinitionCollection fields = GetFieldsForObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataMenuTableName);

                List<JsonWalkInfo> allFieldTypes = GetJsonWalkInfoList(owner, executionOptions, fields);

                String req = Newtonsoft.Json.JsonConvert.SerializeObject(grippRequests);
                byte[] postData = EncodingUtility.Utf8NoBom.GetBytes(req);

                List<NamedArray> namedArrays = new List<NamedArray>();

                Int32 pagesRetrieved = 0;
                Int64 rowsRetrieved = 0;

                AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();

                // Posts to the definition's select URL under the "DEFAULT" partition, with no
                // extra headers and no base path. A new pool is created for each count.
                PostAndReadDataFromServiceResponse(
                    owner, executionOptions, sqlExecutionStep,
                    namedArrays, null, allFieldTypes,
                    grippCrmObjectDefinition.ServiceUrlForSelect,
                    null,
                    ref postData,
                    null,
                    "DEFAULT",
                    grippCrmObjectDefinition,
                    fields,
                    queryObject,
                    parameters,
                    ref pagesRetrieved,
                    ref rowsRetrieved,
                    additionalResultInformation,
                    null,
                    allowRetry: true,
                    null,
                    namedArrayPool: new NamedArrayPool(100000),
                    acceptMimeType: "application/json");

                // The total must be present and be an Int64. Any other value makes the count
                // Incapable rather than guessed.
                if (additionalResultInformation.TryGetValue(
                        GrippCrmProvider.TotalCountHeader,
                        out Object recordsCountTotalObject) &&
                    recordsCountTotalObject is Int64 totalCount)
                {
                    // Right.
                }
                else
                {
                    return (ActionResultStatus.Incapable, null);
                }                

                DraritixTrace.WriteLine(owner, executionOptions, $"Pushed a count to '{this.Name}' for '{dataMenuTableName}', answering {totalCount:N0}.", "itgenagg095", quantity: totalCount);

                // Every count request gets the same total. For example, three count requests over
                // 1,234 rows give [1234, 1234, 1234].
                return (ActionResultStatus.Successful, Enumerable.Repeat<Object>(totalCount, aggregateRequests.Length).ToArray());
            }
            catch (Exception aggregatePushdownNotPossible)
            {
                // An exception during the count does not escape. It is noted in the trace and
                // reported as Incapable.
                Note(aggregatePushdownNotPossible.Message, "itgenagg096");

                return (ActionResultStatus.Incapable, null);
            }
        }
    }
}
