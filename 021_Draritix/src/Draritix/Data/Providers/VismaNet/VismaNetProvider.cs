/*
 * Sets the paging query parameters on each request and decides after each response whether another
 * page should be fetched. PrepareSwaggerRequest writes pageSize, and pageNumber where the
 * operation declares it, into the request's query string; HasMoreResults later reads pageSize back
 * from that same request and compares it with the rows counted in the response. Sales orders
 * decide paging by the nextPage link alone, while other objects compare row counts with the page
 * size and check them against a metadata totalCount when one is present. Every return of
 * HasMoreResults gives a null forced next page URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Draritix.Basics;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

using NSwag;

using static System.FormattableString;

namespace Draritix.Data.Providers.VismaNet
{
    public partial class VismaNetProvider : SwaggerHttpProvider
    {
        /// <summary>
        /// Catalog of the sales orders of the NextGen API, which page by the nextPage link of their answer.
        /// </summary>
        private const string salesOrdersCatalogName = "NgSalesOrders";

        /// <summary>
        /// Query parameter of the number of rows in a page.
        /// </summary>
        private const string pageSizeQueryKey = "pageSize";

        /// <summary>
        /// Query parameter of the number of the page, the first being 1.
        /// </summary>
        private const string pageNumberQueryKey = "pageNumber";

        /// <summary>
        /// Number of rows asked for in a page.
        /// </summary>
        private int GetMaximumNumberOfRowsPerPage(GlobalState owner, ExecutionOptions executionOptions)
            => GetCalculatedPageSize(owner, executionOptions);

        /// <summary>
        /// Each page of an operation that declares the page parameters asks for a full page after the pages already read.
        /// </summary>
        protected override void PrepareSwaggerRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition,
            SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, QueryObject? queryObject, ParameterList? parameters,
            string? partition, int pagesRetrieved, AdditionalResultInformation additionalResultInformation)
        {
            // Nothing is added unless the operation declares pageSize as a query parameter, and
            // pageNumber is only added when pageSize is also declared, so operations without
            // paging parameters are sent unchanged.
            if (operation.Operation.Parameters.Any(i => i.Name == pageSizeQueryKey && i.Kind == OpenApiParameterKind.Query))
            {
                // Invariant culture keeps the number's text independent of the machine's culture;
                // HasMoreResults parses this same query string entry back to find the page size it
                // asked for.
                swaggerRequest.QueryString[pageSizeQueryKey] = GetMaximumNumberOfRowsPerPage(owner, executionOptions).ToString(System.Globalization.CultureInfo.InvariantCulture);

                if (operation.Operation.Parameters.Any(i => i.Name == pageNumberQueryKey && i.Kind == OpenApiParameterKind.Query))
                {
                    // Pages are numbered from 1, so pagesRetrieved 0 asks for page 1 and, after
                    // two pages were read, page 3 is asked for.
                    swaggerRequest.QueryString[pageNumberQueryKey] = (pagesRetrieved + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// The first item of the result tells the caller whether to request another page; the
        /// second item is always null here.
        /// </summary>
        protected override (bool hasMoreResults, string? forcedNextPageUrl) HasMoreResults(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SwaggerObjectDefinition objectDefinition,
            SwaggerRequest swaggerRequest,
            OpenApiOperationDescription operation,
            string requestUrl,
            string partitionCode,
            int pageNumber,
            long rowsRetrieved,
            JsonValueRef resultToken,
            Dictionary<string,
            string> headers,
            AdditionalResultInformation additionalResultInformation
            )
        {
            // The full name is used in the trace messages and to single out the two journal
            // transaction objects; a null objectDefinition gives a null name and also fails the
            // sales order catalog test below, so it takes the row count path.
            var objectFullName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // A response without a result token ends paging at once.
            if (resultToken == null)
            {
                return (false, null);
            }
            
            // Sales orders ignore row counts and page sizes entirely and only look at whether the
            // answer links to a next page.
            if (objectDefinition?.CatalogName == salesOrdersCatalogName)
            {
                bool hasNextPage = false;

                if (resultToken.IsObject)
                {
                    var nextPage = resultToken["nextPage"];

                    // A next page exists only when the property is present, is not JSON null and
                    // holds a non-empty string; if the result is not an object, hasNextPage stays
                    // false and paging stops.
                    hasNextPage =
                        nextPage != null &&
                        !nextPage.IsNull &&
                        !String.IsNullOrEmpty(nextPage.ToObject<string>());
                }
                
                if (hasNextPage)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Determined there are more results for {objectFullName} since the response links to a next page.", "itgenvnt295", LoggingLevel.Debug, null, null, null, rowsRetrieved, null, null, objectFullName, partitionCode);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Determined there are no more results for {objectFullName} since the response links to no next page.", "itgenvnt296", LoggingLevel.Debug, null, null, null, rowsRetrieved, null, null, objectFullName, partitionCode);
                }

                return (hasNextPage, null);
            }
            else
            {
                // For a non-empty top-level array, rowsRetrieved is replaced by the count of this
                // page's rows; for an empty array or a non-array result the passed value is kept
                // and only logged.
                if (resultToken.IsArray)
                {
                    if (resultToken.Count > 0)
                    {
                        // For these two objects the count is of the nested lines rather than the
                        // outer elements, so three transactions holding 2, 5 and 1 lines give 8
                        // rows.
                        if (
                            objectFullName == "VismaNet.JournalTransactionV2.JournalTransactionLinesByPeriodOrDateV2" ||
                            objectFullName == "VismaNet.JournalTransactionV2.JournalTransactionsByPeriodOrDateV2"
                            )
                        {

                            // Exception for these two objects as they are a paged, sorted array of an array.
                            // https://developer.vismanet.com/ui/redoc?url=https://developer.vismanet.com/Puma.Specifications.OpenApi.JournalTransactionV2-OpenApi.json

                            var expandedItems
                                = resultToken.SelectAll("[*].journalTransactionLines[*]")
                                             .Count();

                            DraritixTrace.WriteLine(owner, executionOptions, $"Correcting page size count for {objectFullName} from {rowsRetrieved:N0} to {expandedItems:N0}.", "itgenvnt011", LoggingLevel.Debug, null, null, null, expandedItems, null, null, objectFullName, partitionCode, null, null, rowsRetrieved);

                            // Reassigning the parameter only changes the value that the total
                            // count and page size checks below compare.
                            rowsRetrieved = expandedItems;
                        }
                        else
                        {
                            var itemCount = resultToken.Count;

                            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page size count {itemCount:N0} for {objectFullName}.", "itgenvnt012", LoggingLevel.Debug, null, null, null, itemCount, null, null, objectFullName, partitionCode);

                            rowsRetrieved = itemCount;
                        }
                    }
                    else
                    {
                        // An empty array keeps the passed rowsRetrieved, which the metadata checks
                        // never see because they need a first record.
                        var itemCount = rowsRetrieved;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page size count {itemCount:N0} for {objectFullName}.", "itgenvnt013", LoggingLevel.Debug, null, null, null, itemCount, null, null, objectFullName, partitionCode);
                    }
                }
                else
                {
                    var itemCount = rowsRetrieved;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved page size count {itemCount:N0} for {objectFullName}.", "itgenvnt014", LoggingLevel.Debug, null, null, null, itemCount, null, null, objectFullName, partitionCode);
                }

                // From here only array results can report more pages; any other shape falls
                // through to the single item case at the end.
                if (resultToken.IsArray)
                {
                    if (resultToken.Count > 0)
                    {
                        // The total count is read from the metadata of the first record only.
                        var firstRecord = resultToken[0];

                        if (firstRecord != null)
                        {
                            var metaData = firstRecord["metadata"];

                            if (metaData != null)
                            {
                                var totalNumberOfRowsAsJsonValue = metaData["totalCount"];

                                if (totalNumberOfRowsAsJsonValue != null)
                                {
                                    var totalNumberOfRows
                                        = totalNumberOfRowsAsJsonValue.ToObject<long>();

                                    // With totalCount 100, a rowsRetrieved of 120 throws here
                                    // instead of paging on.
                                    if (rowsRetrieved > totalNumberOfRows)
                                    {
                                        // This is an abnormal observation since we are retrieving more rows when the platform says it has less rows available.

                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenvnt004",
                                            $"Retrieved more rows than the platform said available for partition '{partitionCode}'.",
                                            $"Analyze why at least {rowsRetrieved:N0} rows were retrieved up to page {pageNumber:N0} instead of the maximum of {totalNumberOfRows:N0}."
                                        );
                                    }


                                    DraritixTrace.WriteLine(owner, executionOptions, $"Response indicates it returned {totalNumberOfRows:N0} number of rows for {objectFullName}.", "itgenvnt023", LoggingLevel.Debug, null, null, null, totalNumberOfRows, null, null, objectFullName, partitionCode);
                                }

                                // The expected page size is what PrepareSwaggerRequest wrote into
                                // the query string; when the operation had no pageSize parameter
                                // or the text does not parse, the configured page size is used
                                // instead.
                                if (!swaggerRequest.QueryString.TryGetValue(
                                        pageSizeQueryKey,
                                        out var actualPageSizeAsString
                                        ) ||
                                    !Int32.TryParse(
                                        actualPageSizeAsString,
                                        out var expectedPageSize
                                        )
                                    )
                                {
                                    expectedPageSize =
                                        GetMaximumNumberOfRowsPerPage(
                                            owner,
                                            executionOptions
                                        );

                                    DraritixTrace.WriteLine(owner, executionOptions, $"Using default expected page size {expectedPageSize:N0} in response for {objectFullName}.", "itgenvnt016", LoggingLevel.Debug, null, null, null, expectedPageSize, null, null, objectFullName, partitionCode);
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Found actual page size {expectedPageSize:N0} in response for {objectFullName}.", "itgenvnt015", LoggingLevel.Debug, null, null, null, expectedPageSize, null, null, objectFullName, partitionCode);
                                }

                                // Only an exactly full page means more pages: with a page size of
                                // 100, 100 rows asks for the next page, while 37 rows, or any
                                // other count, stops paging.
                                if (rowsRetrieved == expectedPageSize)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Determined there are more results for {objectFullName} since {rowsRetrieved:N0} rows were returned.", "itgenvnt017", LoggingLevel.Debug, null, null, null, rowsRetrieved, null, null, objectFullName, partitionCode);
                                    return (true, null);
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Determined there are no more results for {objectFullName} since {rowsRetrieved:N0} rows were returned while {expectedPageSize:N0} were requested per page.", "itgenvnt018", LoggingLevel.Debug, null, null, null, rowsRetrieved, null, null, objectFullName, partitionCode, null, null, expectedPageSize);
                                    return (false, null);
                                }
                            }
                        }
                    }

                    // Reached when the array is empty, its first record is null or has no
                    // metadata; the raw top-level count is compared with the configured page size,
                    // ignoring both the query string and the journal line count.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Using old mechanism to determine expected number of rows by using the resultToken item count for {objectFullName}.", "itgenvnt019", LoggingLevel.Debug, null, null, null, null, null, null, objectFullName, partitionCode);

                    var pageSize = GetMaximumNumberOfRowsPerPage(owner, executionOptions);

                    // When the last page was exactly full, the next request returns an empty
                    // array, whose count 0 differs from the page size and ends paging here.
                    if (resultToken.Count == pageSize)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Determined there are more results for {objectFullName} since {pageSize:N0} rows were returned.", "itgenvnt020", LoggingLevel.Debug, null, null, null, pageSize, null, null, objectFullName, partitionCode);
                        return (true, null);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, $"Determined there are no more results for {objectFullName} since {resultToken.Count:N0} rows were returned while {pageSize:N0} were requested per page.", "itgenvnt021", LoggingLevel.Debug, null, null, null, resultToken.Count, null, null, objectFullName, partitionCode, null, null, pageSize);
                    return (false, null);
                }

                // A non-array result, outside the sales order catalog, is taken as a single item,
                // so no further page is requested.
                DraritixTrace.WriteLine(owner, executionOptions, $"Determined there are no more results for {objectFullName} since the JSON doesn't return an resultToken on the top level, so we are assuming single item response.", "itgenvnt022", LoggingLevel.Debug, null, null, null, null, null, null, objectFullName, partitionCode);

                return (false, null);
            }
        }
	}
}
