/*
 * Implements two provider operations, both written as iterators that do nothing until enumerated.
 * PrintInvoice resolves the REST provider from the calling ExactOnlineProvider and POSTs a JSON
 * print request for one sales invoice to the division's PrintedSalesInvoices endpoint. It yields a
 * single 28-column row that echoes the request and response fields, the API error texts, and a
 * success flag. When mapApiErrorToMessage is set, a failure is reported through that row instead
 * of being thrown. FetchDataOnePartition validates the partition and then reads the service page
 * by page, yielding rows lazily. For incremental entity types it re-reads the last page with
 * caching off, and it stops when no pages remain or the row limit is reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using static Draritix.Basics.Helpers;
using static Draritix.Basics.ExtensionMethods;
using static Draritix.Basics.StringifyFormat;
using NamedArray = Draritix.Data.NamedArray;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineRestProvider
    {
        #region Printing

        private sealed partial class InvoiceSendContext
        {
            /// <summary>
            /// Print a sales invoice and return the outcome as a single row.
            /// </summary>
            internal IEnumerable<ISparseArray> PrintInvoice()
            {
                // These are declared outside the try so that the catch block can still build a
                // result row from whatever was prepared before the failure.
                ExactOnlinePrintedSalesInvoices? printedInvoice = null;
                ExactOnlinePrintedSalesInvoices? request = null;
                string? responseText = null;

                try
                {
                    IHttpBasedProvider httpProvider;

                    // Only an ExactOnlineProvider caller supplies a RestProvider; any other
                    // caller, including null, raises itgeneor853, which becomes an error row when
                    // mapApiErrorToMessage is set.
                    var exactOnlineProvider = this.callingProvider as ExactOnlineProvider;

                    if (exactOnlineProvider != null)
                    {
                        httpProvider = exactOnlineProvider.RestProvider;
                    }
                    else
                    {
                        throw
                            new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgeneor853",
                                "Invalid provider.");
                    }

                    // The request echoes every input, with all Success and Error fields set to
                    // null. If a later step fails, the catch block reuses this same object as the
                    // result row.
                    request =
                        new ExactOnlinePrintedSalesInvoices()
                        {
                            Division = divisionCode,
                            Document = document,
                            DocumentCreationError = null,
                            DocumentCreationSuccess = null,
                            DocumentLayout = documentLayout,
                            EmailCreationError = null,
                            EmailCreationSuccess = null,
                            EmailLayout = emailLayout,
                            ExtraText = extraText,
                            InvoiceDate = invoiceDate,
                            InvoiceID = invoiceID,
                            PeppolCreationError = null,
                            PeppolCreationSuccess = null,
                            PostboxMessageCreationError = null,
                            PostboxMessageCreationSuccess = null,
                            PostboxSender = postboxSender,
                            ReportingPeriod = reportingPeriod,
                            ReportingYear = reportingYear,
                            SendEmailToCustomer = sendEmailToCustomer,
                            SenderEmailAddress = senderEmailAddress,
                            SendInvoiceToCustomerPostbox = sendInvoiceToCustomerPostbox,
                            SendInvoiceViaPeppol = sendInvoiceViaPeppol,
                            SendOutputBasedOnAccount = sendOutputBasedOnAccount
                        };

                    // The body is the request serialized with the default JSON settings and
                    // encoded as UTF-8 without a byte order mark.
                    var requestJson = JsonConvert.SerializeObject(request, null, BasicJsonUtility.DefaultJsonSerializerSettings);

                    var requestBytes = EncodingUtility.Utf8NoBom.GetBytes(requestJson);

                    // Cache settings start from the all-user-disabled preset, merged as Temporary,
                    // and the public-data-source flag is taken from the HTTP provider.
                    var cacheSettings =
                        PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                            owner,
                            executionOptions,
                            CacheType.Temporary,
                            ((IBasicProviderInfo)httpProvider).IsPublicDataSource);

                    // The division code sits in the path; for division 123 the URL is
                    // /api/v1/123/salesinvoice/PrintedSalesInvoices.
                    var url = $"/api/v1/{divisionCode}/salesinvoice/PrintedSalesInvoices";

                    responseText =
                        HttpWorker.Post(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            httpProvider,
                            "WRITE",
                            url,
                            null,
                            requestBytes,
                            null,
                            cacheSettings,
                            null,
                            null,
                            true,
                            null,
                            out var executionStatistics,
                            out var errorInstructions,
                            "application/json",
                            null,
                            true,
                            false,
                            null,
                            "POST",
                            "eol_invoice.print",
                            true,
                            null,
                            null);

                    // The response text is deserialized into a master wrapper whose Data property
                    // holds the printed invoice; the division code is passed on as a string.
                    var printResult =
                        exactOnlineProvider.RestProvider.DeserializeJson<ExactOnlinePrintedSalesInvoicesMaster>(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            url,
                            responseText,
                            url,
                            null,
                            null,
                            divisionCode?.ToString(),
                            null);

                    // An empty body and a wrapper without Data both raise itgeneor854, so
                    // printedInvoice is never null when the try block completes.
                    if (printResult == null || printResult.Data == null)
                    {
                        throw
                            new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgeneor854",
                                "No return from invoice printing.");
                    }

                    printedInvoice = printResult.Data;
                }
                catch (Exception exception)
                {
                    // The failure becomes a row. The request, or an empty object if the failure
                    // came before the request was built, receives the message code (itgeneor855 by
                    // default) and three variants of the message text.
                    if (mapApiErrorToMessage)
                    {
                        if (printedInvoice == null)
                        {
                            printedInvoice = request ?? new ExactOnlinePrintedSalesInvoices();
                        }

                        printedInvoice.ApiErrorMessageCode = exception.GetMessageCode(owner, executionOptions, "itgeneor855");
                        printedInvoice.ApiErrorMessageText = exception.GetAllMessages(owner, executionOptions, false, null, false, true, false, false);
                        printedInvoice.ApiErrorMessageKindRequest = exception.GetAllMessages(owner, executionOptions, false, null, false, false, true, false);
                        printedInvoice.ApiErrorMessageNaturalKey = exception.GetAllMessages(owner, executionOptions, false, null, false, false, false, true);
                    }
                    else
                    {
                        // The division and the raw response text are attached to exception.Data
                        // before the rethrow. The bare throw keeps the original stack trace, and a
                        // null responseText means the POST itself failed.
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", divisionCode, false);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-print-invoice-result", responseText, false);

                        throw;
                    }
                }

                // The yield sits after the try/catch because C# forbids yield return inside a try
                // block that has a catch clause. The 28 values are 27 invoice fields plus a final
                // flag, which is true only when the API message and all four creation-error texts
                // are null or empty.
                yield return
                    SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        28,
                        sparseArrayPool,
                        [
                            printedInvoice.Division,
                            printedInvoice.InvoiceID,
                            printedInvoice.Document,
                            printedInvoice.DocumentCreationError,
                            printedInvoice.DocumentCreationSuccess,
                            printedInvoice.DocumentLayout,
                            printedInvoice.EmailCreationError,
                            printedInvoice.EmailCreationSuccess,
                            printedInvoice.EmailLayout,
                            printedInvoice.ExtraText,
                            printedInvoice.InvoiceDate,
                            printedInvoice.PeppolCreationError,
                            printedInvoice.PeppolCreationSuccess,
                            printedInvoice.PostboxMessageCreationError,
                            printedInvoice.PostboxMessageCreationSuccess,
                            printedInvoice.PostboxSender,
                            printedInvoice.ReportingPeriod,
                            printedInvoice.ReportingYear,
                            printedInvoice.SendEmailToCustomer,
                            printedInvoice.SenderEmailAddress,
                            printedInvoice.SendInvoiceToCustomerPostbox,
                            printedInvoice.SendInvoiceViaPeppol,
                            printedInvoice.SendOutputBasedOnAccount,
                            printedInvoice.ApiErrorMessageCode,
                            printedInvoice.ApiErrorMessageText,
                            printedInvoice.ApiErrorMessageKindRequest,
                            printedInvoice.ApiErrorMessageNaturalKey,
                            string.IsNullOrEmpty(printedInvoice.ApiErrorMessageText)
                            && string.IsNullOrEmpty(printedInvoice.DocumentCreationError)
                            && string.IsNullOrEmpty(printedInvoice.EmailCreationError)
                            && string.IsNullOrEmpty(printedInvoice.PeppolCreationError)
                            && string.IsNullOrEmpty(printedInvoice.PostboxMessageCreationError)
                        ]);
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Rows are produced on demand as the caller enumerates. The finally block ends the
        /// activity span whether paging finishes, throws, or the caller stops early and disposes
        /// the enumerator.
        /// </summary>
        protected override IEnumerable<NamedArray> FetchDataOnePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string serviceUrl,
            string partitionCode,
            string? basePath,
            List<JsonWalkInfo> allFieldTypes,
            ObjectDefinition objectDefinition,
            JsonDatabaseColumnDefinitionCollection fields,
            QueryObject queryObject,
            ParameterList parameters,
            SqlExecutionStep sqlExecutionStep,
            string? callSafeNameOverrule,
            HashSet<string>? selectFields,
            NamedArrayPool? namedArrayPool)
        {
            // A null partition and a partition with an empty code raise different errors
            // (itgeneor733 and itgeneor325), so both conditions must hold before any request is
            // built.
            var partition =
                ValidatePartitionUse(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    partitionCode,
                    objectDefinition,
                    queryObject,
                    parameters,
                    true);

            if (partition == null)
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgeneor733",
                        "Missing partition.");
            }

            if (string.IsNullOrEmpty(partition.Code))
            {
                throw
                    new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgeneor325",
                        "Missing partition code.");
            }

            // The division configuration is built once and passed to every page read below.
            var configuration = CreateDivisionInfo(
                owner,
                executionOptions,
                serviceUrl,
                partition);

            // Every occurrence of the placeholder in the service URL is replaced with the
            // partition code; an empty placeholder leaves the URL unchanged.
            if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
            {
                serviceUrl = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partition?.Code);
            }

            var nextServiceUrl = serviceUrl;

            // skip and rowOffset are passed by ref, so the reader advances them with each page it
            // consumes.
            var skip = 0;
            long rowOffset = 0;

            const int maxExpectation = 100;

            // The row list starts with a capacity of 100 and then grows to the largest page seen
            // so far.
            var lastRowBatchCount = maxExpectation;

            // Holds only for entity types registered as incremental, looked up by their fully
            // qualified name.
            var ignoreCacheOnFirstRead = IncrementalEntityTypeIds.ContainsKey(objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

            var activitySpan = executionOptions.StartActivityLocked(owner, $"Partition {partitionCode}","request","http",null,"itgenoda820");

            try
            {
                long totalRead = 0;

                while (true)
                {
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();

                    var thisServiceUrl = nextServiceUrl;

                    // The skip and offset values are kept from before the read so that a
                    // cache-bypassing re-read can cover exactly the same page.
                    var skipBackup = skip;
                    var totalReadOld = rowOffset;
                    var rowBatch = new List<NamedArray>(lastRowBatchCount);

                    var result =
                        GetAndReadTextFromServiceResponse(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            rowBatch,
                            basePath, 
                            allFieldTypes,
                            thisServiceUrl,
                            partitionCode,
                            objectDefinition,
                            fields,
                            queryObject,
                            parameters,
                            ref skip,
                            ref rowOffset,
                            configuration,
                            callSafeNameOverrule,
                            true,
                            false,
                            selectFields,
                            out var executionStatistics,
                            out var oDataErrorProcessingResult,
                            namedArrayPool);
                    
                    // Item1 tells whether more pages follow, and Item2 is the next URL, which is
                    // null on the last page.
                    var hasMorePages = result.Item1;
                    nextServiceUrl = result.Item2;

                    // True only for an incremental type on its last page, with at least one cache
                    // source enabled. For example, disk cache off but memory cache on still
                    // triggers the re-read; both off skips it.
                    var testCache =
                        ignoreCacheOnFirstRead &&
                        nextServiceUrl == null &&
                        !(executionOptions.RetrieveFromDiskCache == false &&
                          executionOptions.RetrieveFromHttpMemoryCache == false);

                    if (testCache)
                    {
                        // Restoring the counters and replacing rowBatch discards the first read's
                        // rows, so only the uncached result is yielded.
                        skip = skipBackup;
                        rowOffset = totalReadOld;

                        var executionOptionsSkipped =
                            executionOptions.Clone(owner, executionOptions, "FetchDataOnePartition");

                        executionOptionsSkipped.RetrieveFromDiskCache =
                            false;
                        
                        executionOptionsSkipped.RetrieveFromHttpMemoryCache =
                            false;
                        
                        rowBatch = new List<NamedArray>(lastRowBatchCount);

                        result =
                            GetAndReadTextFromServiceResponse(
                                owner,
                                executionOptionsSkipped,
                                sqlExecutionStep,
                                rowBatch,
                                basePath, 
                                allFieldTypes,
                                thisServiceUrl,
                                partitionCode,
                                objectDefinition,
                                fields,
                                queryObject,
                                parameters,
                                ref skip,
                                ref rowOffset,
                                configuration,
                                callSafeNameOverrule,
                                true,
                                false,
                                selectFields,
                                out executionStatistics,
                                out oDataErrorProcessingResult,
                                namedArrayPool);

                        hasMorePages = result.Item1;
                        nextServiceUrl = result.Item2;
                    }

                    if (lastRowBatchCount < rowBatch.Count)
                    {
                        lastRowBatchCount = rowBatch.Count;
                    }

                    // totalRead counts across all pages, starting at 1, and that running total is
                    // what the cancellation check receives.
                    foreach (var row in rowBatch)
                    {
                        totalRead += 1;

                        CheckCancellationOnRowsRead(owner, executionOptions, totalRead);

                        yield return row;
                    }

                    // Once rowOffset reaches EffectiveMaximumNumberOfRows, paging ends after this
                    // page even if the service reports more. For example, with a limit of 250 and
                    // rowOffset at 300 after a page, the loop ends.
                    if (queryObject?.EffectiveMaximumNumberOfRows != null &&
                        rowOffset >= queryObject.EffectiveMaximumNumberOfRows)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Requested number of rows {queryObject.EffectiveMaximumNumberOfRows:N0} has been fetched: {rowOffset:N0} rows.",
                            "itgeneor573",
                            LoggingLevel.Error,
                            null,
                            null,
                            null,
                            rowOffset,
                            partitionCode: partitionCode,
                            objectName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                        nextServiceUrl = null;
                        hasMorePages = false;
                    }

                    // Ending the iterator here runs the finally block, which closes the activity
                    // span.
                    if (!hasMorePages)
                    {
                        yield break;
                    }
                }
            }
            finally
            {
                executionOptions.EndActivitySpanLocked(owner, activitySpan);
            }
        }
        #endregion
    }
}
