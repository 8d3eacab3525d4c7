/*
 * Produces the rows of a Twinfield table as a lazily enumerated sequence, and picks how to fetch
 * them from the object definition's service URL. It first checks that a service request, a topic
 * and a SOAP object definition are present and, unless the topic equals OffValue, validates
 * partition use. One switch then routes the call to a metadata browse, the processxml loaders, a
 * paged finder loop, the budget and other .svc readers, a declarations-style load that scans
 * feedback messages, or the hierarchy reader. Most branches count rows as they pass them on and
 * call CheckCancellationOnRowsRead for each one, and several credit the rows to the session I/O
 * statistics. Because the method uses yield, none of this work runs until the caller starts
 * enumerating, and that includes the argument checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.ProcessXml.Browse;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider : SoapWithOAuthProvider
{
    #region processxml

    /// <summary>
    /// Returns an iterator, so no request is sent until the caller enumerates the result. Disposing
    /// the enumerator early skips the trailing log lines and any remaining pages. objectDefinition
    /// selects the route through its ServiceUrl and, for processxml, its SchemaName. serviceRequest
    /// supplies the URL and partition code that are actually sent. Most readers are handed
    /// allFields as their column set, but the declarations-style branch derives its own columns
    /// from the XML schema.
    /// </summary>
    private IEnumerable<ISparseArray> GetRowsDataFromWebServiceCore(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        ServiceRequest? serviceRequest,
        string? topic,
        XmlObjectDefinition? objectDefinition,
        XmlDatabaseColumnDefinitionCollection allFields,
        QueryObject? queryObject,
        ParameterList? parameters,
        SharedResultSetObjects sharedObjects
    )
    {
        // Read once into a local, so every branch builds its cache settings from the same
        // configuration reference for the whole enumeration.
        HttpWorkerConfig
            httpWorkerConfig = HttpWorkerConfig;

        #region Checks
        // These three checks throw DraritixSystemException, each with its own message code. Since
        // the method is an iterator, they surface on the first MoveNext rather than at the call.
        if (serviceRequest == null)
        { 
            throw new DraritixSystemException(owner, executionOptions, "itgentfr021", "Missing service request.");
        }

        if (string.IsNullOrEmpty(topic))
        { 
            throw new DraritixSystemException(owner, executionOptions, "itgentfr022", "Missing topic.");
        }
        
        if (objectDefinition == null)
        { 
            throw new DraritixSystemException(owner, executionOptions, "itgentfr023", "Missing object definition.");
        }
        #endregion

        // The qualified name is used only in trace lines, where it ties each branch's log entries
        // to the table being read.
        string
            fullQualifiedTableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // Derived from the request's partition code, with the definition as second input. It feeds
        // the partition validation and the ActiveAnalysis, Dimensions and default processxml
        // loaders. The other branches pass serviceRequest.PartitionCode or a code they choose
        // themselves.
        string
            firstPartitionCode = GetPartitionCodeNotNull(serviceRequest.PartitionCode, objectDefinition);

        // Every route, metadata included, needs the definition to be a SoapObjectDefinition. Any
        // other definition fails here with itgentfr179, even when its branch never touches the
        // SOAP members.
        SoapObjectDefinition?
            soapObjectDefinition = objectDefinition as SoapObjectDefinition;

        if (soapObjectDefinition == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr179", $"Missing SOAP object definition.");
        }

        // Partition validation is skipped only when the topic equals OffValue. For any other topic
        // it runs before any request is sent, so a failure there stops the query up front.
        if (topic != OffValue)
        {
            ValidatePartitionUse(
                owner,
                executionOptions,
                sqlExecutionStep,
                firstPartitionCode,
                objectDefinition,
                queryObject,
                parameters
            );
        }

        string
            baseXPath = objectDefinition.BaseXPath;

        // Converted once and forwarded by every branch except metadata, which builds its own
        // browse requests without action parameters.
        ParameterList
            actionParameters = GetParametersAsActionParameters(owner, executionOptions, objectDefinition, parameters);

        // Both the service URL and the base path go through AnonymizeUrl before being written. The
        // partition code and table name are attached as separate trace fields.
        DraritixTrace.WriteLine(owner, executionOptions,
            $"Fetch action '{topic}' on service '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}' using base path '{HttpHelper.AnonymizeUrl(owner, executionOptions, baseXPath)}'.",
            "itgentfr134", LoggingLevel.Info, parameter1: topic, fullQualifiedTableName: fullQualifiedTableName, partitionCode: serviceRequest.PartitionCode);

        // Routing uses the definition's ServiceUrl, which is a relative service path or the pseudo
        // value metadata, not the request URL. Every case ends in yield break or a throw, so
        // exactly one branch runs per enumeration.
        switch (objectDefinition.ServiceUrl)
        {
            // This route lists the browseable columns of the processxml tables in the data
            // container instead of reading business data. Each output row describes one column of
            // one table.
            case "metadata":
                // Used as the fallback partition for partition-specific tables when the incoming
                // request carries no partition code.
                string?
                    minimumPartitionCode = GetMinimumPartitionCode(owner, executionOptions, sqlExecutionStep);

                // Each browse URL is ApiBaseUrl, a slash and the table's relative ServiceUrl, so
                // no request can be built without a base URL. The check sits before the loop, so
                // it fails even when no table qualifies.
                if (string.IsNullOrEmpty(ApiBaseUrl))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentfr283", "Missing API base URL.");
                }

                foreach (KeyValuePair<string, ObjectDefinition> kvp in GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep))
                {
                    ObjectDefinition
                        objectDefinitionInMetadata = kvp.Value;

                    // Only XML definitions served by processxml.asmx qualify, and the table named
                    // ActiveAnalyses is excluded. All other metadata entries are skipped without
                    // producing output.
                    if (objectDefinitionInMetadata is XmlObjectDefinition xod
                        && xod.ServiceUrl == "webservices/processxml.asmx"
                        && xod.TableName != "ActiveAnalyses")
                    {
                        #region Browse available fields in Twinfield presenting exceptions as missing columns
                        // Partition-specific tables use the caller's partition code, or the
                        // minimum partition code when the caller gave none. Other tables are
                        // browsed without a partition. The request is flagged client-side
                        // cacheable and takes its URL length limit from the provider's HTTP
                        // configuration.
                        ServiceRequest
                            browseableServiceRequest =
                                new(
                                    owner,
                                    executionOptions,
                                    ApiBaseUrl + "/" + xod.ServiceUrl,
                                    metadataUrl: null,
                                    resultSetCacheId: null,
                                    partitionCode: xod.IsPartitionSpecific
                                        ? serviceRequest.PartitionCode ?? minimumPartitionCode
                                        : null,
                                    additionalInfo: null,
                                    clientSideCacheable: true,
                                    serverSideFilters: null,
                                    providerMaxUrlLength: HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted
                                );

                        browseColumnsColumn[]?
                            table_columns;

                        try
                        {
                            // A null result, a null columns element or a null Column array all
                            // collapse to null. That null is turned into itgentfr171 rather than
                            // being treated as a table without columns.
                            table_columns =
                                RequestBrowseMetadata(owner, executionOptions, sqlExecutionStep, browseableServiceRequest,
                                    xod, null, null)?.columns?.Column ?? null;
                            if (table_columns == null)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgentfr171", "Could not retrieve columns from Twinfield browse.");
                            }
                        }

                        catch (DraritixSqlException ise) when (ise.MessageCode == "itgentfr175")
                        {
                            // Only a DraritixSqlException carrying code itgentfr175 is caught
                            // here. The table then counts as having no columns and is skipped,
                            // while any other exception ends the whole enumeration.
                            table_columns = null;
                        }

                        #endregion

                        if (table_columns != null)
                        {
                            // The browsed table's own qualified name, not the metadata table's
                            // name, fills the first value, so each row names the table its column
                            // belongs to.
                            string
                                browsedTableFullQualifiedName =
                                    xod.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                            foreach (browseColumnsColumn column in table_columns)
                            {
                                // Each row holds ten values in fixed order: table name, Id,
                                // FieldName, IsDisplayed, LabelSingular, Ask, FinderParameterName,
                                // FilterOperator, ValueFrom and ValueTo.
                                SparseArray
                                    retVal =
                                        SparseArray.CreateWithPooling(
                                            owner, executionOptions,
                                            sparseArrayPool,
                                            [
                                                browsedTableFullQualifiedName,
                                                column.Id,
                                                column.FieldName,
                                                column.IsDisplayed,
                                                column.LabelSingular,
                                                column.Ask,
                                                column.FinderParameterName,
                                                column.FilterOperator,
                                                column.ValueFrom,
                                                column.ValueTo,
                                            ]
                                        );
                                // Metadata rows are yielded without a per-row cancellation check
                                // or session I/O accounting.
                                yield return retVal;
                            }
                        }
                    }
                }

                yield break;

            // processxml tables are read by schema-specific loaders. The elapsed time and page
            // number are logged once, before the rows are passed on.
            case "webservices/processxml.asmx":
                // Locals declared in one switch section are in scope for the whole switch block.
                // That is why later sections assign startUtc, page_nr, rowsYielded and the
                // duration variables instead of declaring them again.
                DateTime
                    startUtc = DateTime.UtcNow;

                // page_nr is never advanced in this branch, so the trace below reports page 1.
                int
                    page_nr = 0;

                IEnumerable<ISparseArray>
                    rows_to_use;

                // SchemaName picks the loader: ActiveAnalysis, Settings and Dimensions have their
                // own, and everything else uses GetRowsProcessXml. Settings receives neither the
                // partition code nor allFields. ActiveAnalysis gets the partition code but not
                // allFields.
                switch (objectDefinition.SchemaName)
                {
                    case "ActiveAnalysis":
                        rows_to_use =
                            LoadBrowseActiveAnalyses(
                                owner, executionOptions, sqlExecutionStep,
                                sparseArrayPool,
                                serviceRequest, objectDefinition,
                                firstPartitionCode,
                                queryObject,
                                actionParameters
                            );
                        break;

                    case "Settings":
                        rows_to_use =
                            ReadRows
                            (
                                owner, executionOptions, sqlExecutionStep,
                                sparseArrayPool,
                                serviceRequest, objectDefinition,
                                queryObject,
                                actionParameters,
                                httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource)
                            );
                        break;

                    case "Dimensions":
                        rows_to_use =
                            GetDimensionRows
                            (
                                owner, executionOptions, sqlExecutionStep,
                                sparseArrayPool,
                                serviceRequest, objectDefinition,
                                firstPartitionCode,
                                allFields,
                                queryObject,
                                actionParameters,
                                sharedObjects,
                                httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource)
                            );
                        break;

                    default:
                        rows_to_use =
                            GetRowsProcessXml
                            (
                                owner, executionOptions, sqlExecutionStep,
                                sparseArrayPool,
                                serviceRequest, objectDefinition,
                                firstPartitionCode,
                                allFields,
                                queryObject,
                                actionParameters,
                                sharedObjects,
                                httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource)
                            );

                        break;

                }

                // The duration runs from the start of this branch to this point, before any row
                // from rows_to_use has been handed to the caller.
                TimeSpan
                    durationOnExecutionServerTotal = DateTime.UtcNow - startUtc;

                double
                    durationOnExecutionServerTotalInMs = durationOnExecutionServerTotal.TotalMilliseconds;

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieved last page {page_nr + 1:N0} of Twinfield transaction data in {durationOnExecutionServerTotalInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                    "itgentfr135", LoggingLevel.Info, parameter1: topic, durationMs: durationOnExecutionServerTotalInMs, fullQualifiedTableName: fullQualifiedTableName, partitionCode: serviceRequest.PartitionCode);

                // Running count of rows passed on in this branch. The later branches reset it to 0
                // before reusing it.
                long
                    rowsYielded = 0;

                foreach (ISparseArray row in rows_to_use)
                {
                    // The pre-increment passes the count including the row about to be yielded: 1
                    // for the first row, 2 for the second, and so on.
                    CheckCancellationOnRowsRead(owner, executionOptions, ++rowsYielded);
                    yield return row;
                }

                yield break;

            // The finder route pages through results. Each loop iteration posts one READ request
            // for a row window, yields that page's rows, and uses the page's counts to decide
            // whether to ask for another page.
            case "webservices/finder.asmx":
                startUtc = DateTime.UtcNow;

                // For topic HIE the partition comes from GetFirstPartitionCode rather than from
                // the request. The chosen value is used in every page request and trace of this
                // branch.
                string?
                    first_partition_code =
                        topic == "HIE"
                            ? GetFirstPartitionCode(owner, executionOptions, sqlExecutionStep)
                            : serviceRequest.PartitionCode;

                // configuredPageSize caps each request. rowsWanted is the query's effective row
                // limit, and it is null when queryObject is null.
                long
                    configuredPageSize = GetCalculatedPageSize(owner, executionOptions);

                long?
                    rowsWanted =
                        queryObject?.EffectiveMaximumNumberOfRows;

                // firstRow is the 1-based position of the next row to request and advances by the
                // number of rows each page actually held. rowsRead counts the rows yielded to the
                // caller.
                long
                    firstRow = 1,
                    rowsRead = 0;

                page_nr = 0;

                bool
                    more_pages = true;

                // A search pattern derived from the query filter is sent with every page request
                // and announced once in the trace when it is non-empty.
                string?
                    fullQualifiedNameOfBrowsedTable = GetSearchPatternFromFilter(owner, executionOptions, queryObject);

                if (!string.IsNullOrEmpty(fullQualifiedNameOfBrowsedTable))
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Asking Twinfield for the rows matching '{fullQualifiedNameOfBrowsedTable}' of '{fullQualifiedTableName}'.",
                        "itgentfr307", LoggingLevel.Info, parameter1: fullQualifiedNameOfBrowsedTable, fullQualifiedTableName: fullQualifiedTableName, partitionCode: first_partition_code);
                }

                while (more_pages)
                {
                    ExecutionStatistics?
                        statisticsOnPage = null;

                    #region Single page

                    // Reset for each page, so each page's trace reports only the time of that
                    // page's request.
                    startUtc = DateTime.UtcNow;

                    // With a positive limit, the window shrinks to what is still wanted but never
                    // drops below 1. Example: page size 1000, limit 2500 and 2000 already read
                    // gives Min(1000, 500) = 500. If rowsRead already exceeds the limit, the
                    // difference is negative and Max lifts it to 1. With no limit, or a limit of 0
                    // or less, the full page size is requested.
                    long
                        rowsToFetch =
                            rowsWanted != null && rowsWanted > 0
                                ? Math.Max(1, Math.Min(configuredPageSize, rowsWanted.Value - rowsRead))
                                : configuredPageSize;

                    // Posts one READ call with firstRow and rowsToFetch as the window.
                    // statisticsOnPage comes back through the out parameter and is later credited
                    // with this page's rows.
                    string?
                        page_contents = PostSoapFinder(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "READ",
                            serviceRequest.ServiceUrl,
                            topic,
                            queryObject,
                            actionParameters,
                            objectDefinition,
                            sharedObjects,
                            httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource),
                            firstRow,
                            rowsToFetch,
                            out statisticsOnPage,
                            mimeType: "application/soap+xml, text/xml;q=0.9",
                            contentType: null,
                            authenticate: true,
                            preventRetry: false,
                            first_partition_code,
                            method: null,
                            searchPattern: fullQualifiedNameOfBrowsedTable);

                    // Incremented before the trace, so the first page is logged as page 1.
                    page_nr++;

                    TimeSpan
                        durationInExecutionServerForPage = DateTime.UtcNow - startUtc;

                    double
                        durationInExecutionServerForPageInMs = durationInExecutionServerForPage.TotalMilliseconds;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Retrieved page {page_nr:N0} of master data in {durationInExecutionServerForPageInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                        "itgentpr052", LoggingLevel.Info, parameter1: topic, durationMs: durationInExecutionServerForPageInMs, fullQualifiedTableName: fullQualifiedTableName, partitionCode: first_partition_code);

                    // Validation runs before any row of this page is read, so a throw here stops
                    // the enumeration after the earlier pages have already been yielded.
                    ValidateXmlResponse(owner, executionOptions, page_contents, true);
                    #endregion

                    #region Yield rows

                    // A fresh PageState for each page, so the counts read from it below belong to
                    // this page alone.
                    PageState
                        pageState =
                            new();

                    // firstRow - 1 is the number of rows in all earlier pages, for example 2000
                    // after two pages of 1000. rowsToFetch is the window that was just requested.
                    IEnumerable<ISparseArray>
                        rows_from_page = ReadFinderResults(
                            owner, executionOptions, sqlExecutionStep,
                            sparseArrayPool,
                            serviceRequest, page_contents, objectDefinition, allFields, sharedObjects, pageState,
                            firstRow - 1,
                            rowsToFetch);

                    // pageState is read only after this loop has drained every row of the page.
                    foreach (ISparseArray row in rows_from_page)
                    {
                        CheckCancellationOnRowsRead(owner, executionOptions, ++rowsRead);
                        yield return row;
                    }

                    // Session I/O is credited once per page with the page's row count. The
                    // declarations and hierarchy branches credit it one row at a time instead.
                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statisticsOnPage,
                        pageState.TotalRowsInPage);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Page {page_nr:N0} of '{fullQualifiedTableName}' held {pageState.TotalRowsInPage:N0} rows of the {pageState.TotalReportedRowsForAllPages:N0} Twinfield announced, starting at row {firstRow:N0}.",
                        "itgentfr296", LoggingLevel.Info, parameter1: topic, rows: pageState.TotalRowsInPage, fullQualifiedTableName: fullQualifiedTableName, partitionCode: first_partition_code);
                    #endregion

                    // The next window starts right after the rows this page actually returned,
                    // which may be fewer than were requested.
                    firstRow += pageState.TotalRowsInPage;

                    // Paging stops on an empty page, when the next start position passes the total
                    // Twinfield reported, or when the row limit is reached. Example: 2500 reported
                    // rows with pages of 1000 gives firstRow 1001, 2001 and then 2501. That
                    // exceeds 2500, so the loop ends after the third page.
                    if (pageState.TotalRowsInPage <= 0)
                    {
                        more_pages = false;
                    }
                    else if (firstRow > pageState.TotalReportedRowsForAllPages)
                    {
                        more_pages = false;
                    }
                    else if (rowsWanted != null && rowsRead >= rowsWanted)
                    {
                        // A limit of 0 is not null, so with a zero limit this test holds after the
                        // first page and the loop ends there.
                        more_pages = false;
                    }
                }

                yield break;

            // The budget service is read through a single GetSoapQuery call. Timing is logged
            // before its rows are enumerated, and the trace fixes the page at 1.
            case "webservices/BudgetService.svc":
                startUtc = DateTime.UtcNow;

                IEnumerable<ISparseArray>
                    rows_from_soap =
                        GetSoapQuery(
                            owner, executionOptions, sqlExecutionStep,
                            sparseArrayPool,
                            serviceRequest,
                            topic, queryObject, actionParameters,
                            soapObjectDefinition,
                            allFields,
                            sharedObjects,
                            httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource)
                        );

                page_nr = 0;
                durationOnExecutionServerTotal = DateTime.UtcNow - startUtc;
                durationOnExecutionServerTotalInMs = durationOnExecutionServerTotal.TotalMilliseconds;

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieved page {page_nr + 1:N0} of query data in {durationOnExecutionServerTotalInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                    "itgentpr051", LoggingLevel.Info, parameter1: topic, durationMs: durationOnExecutionServerTotalInMs, fullQualifiedTableName: fullQualifiedTableName, partitionCode: serviceRequest.PartitionCode);

                rowsYielded = 0;

                foreach (ISparseArray row in rows_from_soap)
                {
                    CheckCancellationOnRowsRead(owner, executionOptions, ++rowsYielded);
                    yield return row;
                }

                yield break;

            // These three services share one path: a single READ post, a scan of the load messages
            // in the response, and then schema-driven parsing of that same document into rows.
            case "webservices/declarations.asmx":
            case "webservices/versions.asmx":
            case "webservices/payandcollect.asmx":
                startUtc = DateTime.UtcNow;

                // Returned through the out parameter of PostSoapDeclarations and credited with one
                // I/O row for each row yielded further down.
                ExecutionStatistics?
                    statisticsForHandled = null;

                string?
                    soapHierarchies_page_contents =
                        PostSoapDeclarations(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "READ",
                            serviceRequest.ServiceUrl,
                            topic,
                            actionParameters,
                            soapObjectDefinition,
                            queryObject,
                            httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource),
                            out statisticsForHandled,
                            mimeType: "application/soap+xml, text/xml;q=0.9",
                            contentType: null,
                            authenticate: true,
                            preventRetry: false,
                            serviceRequest.PartitionCode
                        );

                page_nr = 0;
                durationOnExecutionServerTotal = DateTime.UtcNow - startUtc;
                durationOnExecutionServerTotalInMs = durationOnExecutionServerTotal.TotalMilliseconds;

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieved page {page_nr + 1:N0} of hierarchical data in {durationOnExecutionServerTotalInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                    "itgentfr240", LoggingLevel.Info, durationMs: durationOnExecutionServerTotalInMs, fullQualifiedTableName: fullQualifiedTableName, partitionCode: serviceRequest.PartitionCode);

                // An empty or null body that gets past validation ends the branch without rows.
                ValidateXmlResponse(owner, executionOptions, soapHierarchies_page_contents, true);

                if (string.IsNullOrEmpty(soapHierarchies_page_contents))
                {
                    yield break;
                }

                // The whole response is loaded into one XmlDocument, which serves both the message
                // scan and the row extraction.
                XmlDocument
                    handledDocument = new XmlDocument();

                handledDocument.LoadXml(soapHierarchies_page_contents);

                XmlNamespaceManager?
                    nsManager = null;

                // The manager starts as null and is passed by ref so ConfigureXmlNamespace can
                // supply it. The tns prefix in the XPath below can only resolve through this
                // manager.
                ConfigureXmlNamespace(owner, executionOptions, ref nsManager, handledDocument);

                // Example: BaseXPath "/a/b" with SoapAction "Load" gives
                // "/a/b/tns:LoadResult/tns:MessageOfLoadMessage".
                string
                    xpaths_to_handled_document =
                        soapObjectDefinition.BaseXPath + "/tns:" + soapObjectDefinition.SoapAction + "Result/tns:MessageOfLoadMessage";

                XmlNodeList?
                    foundFeedbackMessages =
                        handledDocument.SelectNodes(xpaths_to_handled_document, nsManager);

                // Messages are handled in document order. A missing Type, Code or Text child
                // yields null rather than an error.
                if (foundFeedbackMessages != null && foundFeedbackMessages.Count > 0)
                {
                    foreach (XmlNode loadMessage in foundFeedbackMessages)
                    {
                        string?
                            messageType = loadMessage["Type"]?.InnerText;

                        string?
                            messageCode = loadMessage["Code"]?.InnerText;

                        string?
                            messageText = loadMessage["Text"]?.InnerText;

                        switch (messageType)
                        {
                            // The first Error message aborts the query with a DraritixSqlException
                            // before any row is produced. Warning and Information messages earlier
                            // in the document have already been logged by then.
                            case "Error":
                                const string originalUnsupportedMessageCodeEntry =
                                    "Het document type van dit Document word niet ondersteund door deze functie";

                                // itgentfr244 is the general code. A text exactly equal to the
                                // constant above is reported as itgentfr248 instead.
                                string
                                    messageCodeOfIsg = "itgentfr244";

                                if (messageText == originalUnsupportedMessageCodeEntry)
                                {
                                    messageCodeOfIsg = "itgentfr248";
                                }

                                // An empty or missing text is replaced by the translation of the
                                // key fenladex_unknown_error.
                                throw new DraritixSqlException(owner, executionOptions, messageCodeOfIsg, string.IsNullOrEmpty(messageText) ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_unknown_error") : messageText);
                                
                            // Warnings are logged at Warning level with the Twinfield message code
                            // attached, and the load continues.
                            case "Warning":

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Warning from Twinfield: {messageText}", "itgentfr245", LoggingLevel.Warning,
                                    null, null, null, null, null, null, null, null, null, null, messageCode);
                                
                                break;
                            
                            // Information messages are logged at Debug level, with the message
                            // code attached.
                            case "Information":

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Information from Twinfield: {messageText}", "itgentfr246", LoggingLevel.Debug,
                                    null, null, null, null, null, null, null, null, null, null, messageCode);

                                break;
                            
                            // Any other type, including a missing Type element, is logged at Info
                            // level.
                            default:

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Message from Twinfield: {messageText}", "itgentfr247", LoggingLevel.Info,
                                    null, null, null, null, null, null, null, null, null, null, messageCode);

                                break;
                        }
                    }
                }

                // Column definitions for this branch come from the object's XML schema, not from
                // allFields. next_unique_number starts at 0 and is passed by ref to the field
                // builder.
                XmlSchema
                    schemaForExecuted =
                        GetXmlSchema(owner, executionOptions, sqlExecutionStep, objectDefinition);

                int
                    next_unique_number = 0;

                GetFieldsForXmlTablesV2(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    schemaForExecuted,
                    objectDefinition,
                    objectDefinition.DefaultNamespacePrefix,
                    objectDefinition.TableName,
                    objectDefinition.TableName,
                    ref next_unique_number,
                    out XmlDatabaseColumnDefinitionCollection
                        columnDefForTable);

                // ProcessData reads the same document that was scanned for messages and shapes
                // rows by columnDefForTable. The request's AdditionalInfo is forwarded along with
                // it.
                IEnumerable<ISparseArray>
                    retrieved_data = XmlUtility.ProcessData(
                        owner, executionOptions, sqlExecutionStep,
                        Manager,
                        sparseArrayPool,
                        handledDocument,
                        objectDefinition.TableName,
                        objectDefinition,
                        columnDefForTable,
                        serviceRequest.AdditionalInfo,
                        objectDefinition.DefaultNamespacePrefix,
                        false,
                        nsManager,
                        true);

                rowsYielded = 0;

                // Each row is counted for cancellation and credited to the session I/O statistics
                // individually before it is yielded.
                foreach (ISparseArray dataRow in retrieved_data)
                {
                    CheckCancellationOnRowsRead(owner, executionOptions, ++rowsYielded);
                    
                    IncreaseLogicalSessionIORows(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        statisticsForHandled, 1);

                    yield return dataRow;
                }

                yield break;

            // The hierarchy service sends a single request and hands the validated XML to
            // ReadHierarchyResults. Unlike the declarations branch, it does no load-message scan
            // and uses allFields.
            case "webservices/hierarchies.asmx":
                startUtc = DateTime.UtcNow;

                ExecutionStatistics?
                    statisticsForHierarchy = null;

                string?
                    soapHierarchy_page_contents =
                        PostSoapHierarchy(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "READ",
                            serviceRequest.ServiceUrl,
                            topic,
                            actionParameters,
                            objectDefinition,
                            queryObject,
                            httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource),
                            out statisticsForHierarchy,
                            mimeType: "application/soap+xml, text/xml;q=0.9",
                            contentType: null,
                            authenticate: true,
                            preventRetry: false,
                            serviceRequest.PartitionCode
                        );

                page_nr = 0;
                durationOnExecutionServerTotal = DateTime.UtcNow - startUtc;
                durationOnExecutionServerTotalInMs = durationOnExecutionServerTotal.TotalMilliseconds;

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieved page {page_nr + 1:N0} of hierarchical data in {durationOnExecutionServerTotalInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                    "itgentpr053", LoggingLevel.Info, durationMs: durationOnExecutionServerTotalInMs, fullQualifiedTableName: fullQualifiedTableName, partitionCode: serviceRequest.PartitionCode);

                ValidateXmlResponse(owner, executionOptions, soapHierarchy_page_contents, true);

                // An empty response that passes validation yields no rows.
                if (string.IsNullOrEmpty(soapHierarchy_page_contents))
                {
                    yield break;
                }

                IEnumerable<ISparseArray>
                    rows_from_hierarchy =
                        ReadHierarchyResults
                        (
                            owner, executionOptions, sqlExecutionStep,
                            sparseArrayPool,
                            serviceRequest,
                            soapHierarchy_page_contents,
                            objectDefinition,
                            allFields,
                            sharedObjects
                        );

                rowsYielded = 0;

                foreach (ISparseArray row in rows_from_hierarchy)
                {
                    CheckCancellationOnRowsRead(owner, executionOptions, ++rowsYielded);
                    IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statisticsForHierarchy, 1);

                    yield return row;
                }

                yield break;

            // The four .svc services share GetRows. Here the trace comes after the loop, so its
            // duration includes the time the caller spent between rows, and its count is the
            // number of rows actually yielded.
            case "webservices/PeriodService.svc":
            case "webservices/BankStatementService.svc":
            case "webservices/BankBookService.svc":
            case "webservices/CashBookService.svc":
                DateTime
                    startUtcSvc = DateTime.UtcNow;

                IEnumerable<ISparseArray>
                    rowsFromSvc = GetRows(
                        owner, executionOptions, sqlExecutionStep,
                        sparseArrayPool,
                        serviceRequest, soapObjectDefinition, allFields, queryObject, actionParameters,
                        sharedObjects,
                        httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource)
                    );

                rowsYielded = 0;

                foreach (ISparseArray row in rowsFromSvc)
                {
                    CheckCancellationOnRowsRead(owner, executionOptions, ++rowsYielded);
                    yield return row;
                }

                // This line runs only if the caller enumerates to the end. Disposing the iterator
                // early skips the trace.
                double
                    durationOnExecutionServerTotalInMsSvc = (DateTime.UtcNow - startUtcSvc).TotalMilliseconds;

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieved {rowsYielded:N0} rows of query data in {durationOnExecutionServerTotalInMsSvc:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                    "itgentpr051", LoggingLevel.Info, parameter1: topic, durationMs: durationOnExecutionServerTotalInMsSvc, rows: rowsYielded, fullQualifiedTableName: fullQualifiedTableName, partitionCode: serviceRequest.PartitionCode);

                yield break;
            // Deleted transactions are read in a single call. The trace reports page 1 and is
            // written before any row is enumerated.
            case "webservices/DeletedTransactionsService.svc":
                startUtc = DateTime.UtcNow;

                page_nr = 0;

                IEnumerable<ISparseArray>
                    rows_from_soapService =
                        ReadDeletedTransactions(
                            owner, executionOptions, sqlExecutionStep,
                            sparseArrayPool,
                            serviceRequest,
                            soapObjectDefinition,
                            allFields,
                            queryObject,
                            actionParameters,
                            sharedObjects,
                            httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource)
                        );

                durationOnExecutionServerTotal = DateTime.UtcNow - startUtc;
                durationOnExecutionServerTotalInMs = durationOnExecutionServerTotal.TotalMilliseconds;

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Retrieved last page {page_nr + 1:N0} of Twinfield deleted data in {durationOnExecutionServerTotalInMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                    "itgentfr173", LoggingLevel.Info, parameter1: topic, durationMs: durationOnExecutionServerTotalInMs, fullQualifiedTableName: fullQualifiedTableName, partitionCode: serviceRequest.PartitionCode);

                // Rows are passed on as received, without a cancellation count in this branch.
                foreach (ISparseArray row in rows_from_soapService)
                {
                    yield return row;
                }

                yield break;

            // Any ServiceUrl not listed above, including null, is rejected with itgentfr024, and
            // the message names the value.
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgentfr024", $"Unsupported service URL '{objectDefinition.ServiceUrl}'.");

        }
    }

    #endregion
}
