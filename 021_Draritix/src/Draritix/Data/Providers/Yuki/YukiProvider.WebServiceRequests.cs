/*
 * Reads rows for one data object from a SOAP web service and builds the service requests and SOAP
 * envelopes that feed that read. ConstructServiceRequests turns a query target into a list of
 * ServiceRequest objects: one per selected partition, one per domain, or one without a partition,
 * each with a service URL and a cache id. GetRowsDataFromWebServiceCore takes one such request,
 * resolves its domain, assembles action parameters and loops over pages, calling
 * BuildAndPostSoapRequest inside ExecuteInDomainContext for each page. Each response is parsed as
 * XML into sparse arrays, placeholder dates in nullable date columns are cleared, and rows are
 * yielded lazily as each page is read. BuildAndPostSoapRequest wraps the parameters in an
 * envelope, requires a password, posts it with a checksum of the body part, and adds request
 * details to any exception before rethrowing it.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Soap;
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Linq;
using System.Collections.Generic;
using Draritix.Data.Providers;

#pragma warning disable IDE1006
#pragma warning disable CA1707

namespace Draritix.Data.Providers.Yuki;

/// <summary>
/// Generic provider for Yuki in the Draritix Suite.
/// </summary>
public partial class YukiProvider : SoapProvider, IFileManagementProvider
{
    /// <summary>
    /// Iterator: nothing here runs, not even partition validation or the base path check, until the
    /// caller starts enumerating, so those exceptions surface on the first MoveNext rather than at
    /// the call. If the caller stops enumerating early, no further pages are requested.
    /// </summary>
    IEnumerable<ISparseArray> GetRowsDataFromWebServiceCore(
        GlobalState                            owner,
        ExecutionOptions                       executionOptions,
        SqlExecutionStep?                      sqlExecutionStep,
        SparseArrayPool                        sparseArrayPool,
        ServiceRequest                         serviceRequest,
        string?                                topic,
        XmlObjectDefinition                    objectDefinition,
        XmlDatabaseColumnDefinitionCollection? allFields,
        QueryObject?                           queryObject,
        ParameterList?                         parameters,
        SharedResultSetObjects?                sharedObjects)
    {
        var partitionSelected = GetPartitionCodeNotNull(serviceRequest.PartitionCode, objectDefinition);
        string? domainId      = null;

        // While partitions themselves are being retrieved, validation is skipped and domainId
        // stays null, so ExecuteInDomainContext below receives no domain.
        if (!IsRetrievingPartitions)
        {
            var partitionSelectedPartition = ValidatePartitionUse(owner, executionOptions, sqlExecutionStep, partitionSelected, objectDefinition, queryObject, parameters, true);

            domainId = partitionSelectedPartition?.OwnerCompanyId;
        }

        // Get the right name.
        var          soapObjectDefinition = objectDefinition as SoapObjectDefinition;
        var soapAction = soapObjectDefinition?.SoapAction;

        var basePath = objectDefinition.BaseXPath;

        // A definition without a base XPath is rejected before any request is sent.
        if (string.IsNullOrEmpty(basePath))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenyki009", $"Missing base path '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
        }

        // The anonymized URL and base path are only used in trace text; the real
        // serviceRequest.ServiceUrl is what gets posted.
        var httpFetchContextAnonymized = HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, serviceRequest.ServiceUrl);

        var anonymizedBasePath = HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, basePath);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Fetch action '{topic}' on service '{httpFetchContextAnonymized}' using base path '{anonymizedBasePath}'.",
            "itgenyki039");

        ParameterList actionParameters;

        // Only parameters that the definition declares as table function parameters and that the
        // caller actually supplied are copied, under the declared SourceDefaulted name. Supplied
        // parameters that are not declared are dropped, and declared ones that are not supplied
        // are simply absent. The extra capacity slot leaves room for administrationID below.
        if (objectDefinition.TableFunctionParameters != null &&
            objectDefinition.TableFunctionParameters.Count > 0)
        {
            // For all specified function parameters.
            actionParameters = new ParameterList(objectDefinition.TableFunctionParameters.Count + 1);

            foreach (var tableFunctionParameter in objectDefinition.TableFunctionParameters)
            {
                var parameter =
                    (parameters)?.GetParameterOrDefault(
                        owner,
                        executionOptions,
                        tableFunctionParameter.Name);

                if (parameter != null)
                {
                    actionParameters.Add(owner, executionOptions, tableFunctionParameter.SourceDefaulted, parameter.DotnetDataType, parameter.Value);
                }
            }
        }
        else
        {
            actionParameters = new ParameterList(1);
        }

        // Partition-specific objects get administrationID from the request's partition code, but a
        // non-empty administrationID the caller already passed wins.
        if (objectDefinition.IsPartitionSpecific &&
            String.IsNullOrEmpty(actionParameters.GetValueOrDefault<string>(owner, executionOptions, "administrationID")) &&
            !String.IsNullOrEmpty(serviceRequest.PartitionCode))
        {
            actionParameters.AddOrReplace(owner, executionOptions, "administrationID", "string", serviceRequest.PartitionCode);
        }

        // These tables page by record offset (startRecord plus numberOfRecords); the tables in the
        // next switch page by page number instead.
        var isRecordPagedTable =
            objectDefinition.TableName switch
            {
                "Documents" or
                    "DocumentsByFolderId" or
                    "DocumentsByTabId" or
                    "DocumentsBySearchCriteria" or
                    "DocumentsByType" or
                    "ModifiedDocumentsByType" or
                    "ModifiedDocumentsByFolderId" or
                    "TransactionsByPeriod" => true,
                _ => false
            };

        var isNumberPagedTable =
            objectDefinition.TableName switch
            {
                "ContactsByDomainId" or
                    "SuppliersAndCustomersByDomainId" => true,
                _ => false
            };

        // A row cap is only taken from the query when it has no filter and no sort expressions;
        // otherwise, or when queryObject is null, maximumRows is null and paging is limited only
        // by what the service returns.
        var maximumRows =
            queryObject is { HasAnyFilter: false } and
            ({ SortExpressions: null } or { SortExpressions.Count: 0 })
                ? queryObject!.EffectiveMaximumNumberOfRows
                : null;

        /* Reading too much XML ends with OutOfMemoryException.. 500K rows @ 25 columns is OK but not the very
         * large XMLs we read in a while.
         */
        const int yukiMobilePageSizeMax = 1000;

        // totalRetrievedRowCount is both the running total and the next startRecord offset;
        // rowsYielded feeds the cancellation check.
        long rowsYielded          = 0;
        int totalRetrievedRowCount = 0;
        int pagesRetrieved        = 0;

        // Cache settings are resolved once and reused for every page request.
        CacheSettings cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

        bool hasMoreData;

        do
        {
            ParameterList? requestActionParameters;

            int pageSizeRequested = 0;

            if (isRecordPagedTable)
            {
                // Each page works on a clone so that the Add calls below do not pile startRecord
                // and numberOfRecords onto the shared actionParameters across iterations.
                requestActionParameters = actionParameters.Clone(owner, executionOptions);

                pageSizeRequested = DeterminePageSize(maximumRows, totalRetrievedRowCount, yukiMobilePageSizeMax);

                // Example: after two full pages of 1000 rows, the third request has startRecord
                // 2000.
                requestActionParameters.Add(owner, executionOptions, "startRecord", "int32", totalRetrievedRowCount);
                requestActionParameters.Add(owner, executionOptions, "numberOfRecords", "int32", pageSizeRequested);
            }
            else if (isNumberPagedTable)
            {
                requestActionParameters = actionParameters.Clone(owner, executionOptions);

                // sortOrder defaults to Name and, for the suppliers-and-customers table,
                // contactType defaults to Both; values already set by the caller are kept.
                if (String.IsNullOrEmpty(requestActionParameters.GetValueOrDefault<string>(owner, executionOptions, "sortOrder")))
                {
                    requestActionParameters.AddOrReplace(owner, executionOptions, "sortOrder", "string", "Name");
                }

                if (objectDefinition.TableName == "SuppliersAndCustomersByDomainId" &&
                    String.IsNullOrEmpty(requestActionParameters.GetValueOrDefault<string>(owner, executionOptions, "contactType")))
                {
                    requestActionParameters.AddOrReplace(owner, executionOptions, "contactType", "string", "Both");
                }

                // Number-paged tables always ask for 100 rows; this size is what HasNextPage
                // compares the page's row count against.
                pageSizeRequested = 100;

                // pageNumber is one-based: in the third iteration pagesRetrieved is 2, so
                // pageNumber is 3.
                requestActionParameters.AddOrReplace(owner, executionOptions, "pageNumber", "int32", pagesRetrieved + 1);
            }
            else
            {
                // Non-paged tables use the shared list directly, which is safe because nothing in
                // the loop changes it for this case.
                requestActionParameters = actionParameters;
            }

            string yukiXmlContent;

            var fetchStartTime = DateTime.UtcNow;

            try
            {
                // Every page is posted as a READ action inside the domain context resolved above.
                yukiXmlContent = ExecuteInDomainContext<string>(owner, executionOptions, sqlExecutionStep, domainId, () => BuildAndPostSoapRequest(owner, executionOptions, sqlExecutionStep, "READ", serviceRequest.ServiceUrl, serviceRequest.PartitionCode, topic, soapAction, requestActionParameters, objectDefinition, queryObject, cacheSettings));
            }
            catch (ValidationException ve)
            {
                // With the matching skip flag set, a missing-rights error or an error with that
                // message code ends the whole enumeration quietly; rows from earlier pages have
                // already been handed out, and later pages are not read. Any other
                // ValidationException propagates.
                if (skipOnMissingRights &&
                    ve.ErrorMessage == "The authenticated user has no rights to access the requested data")
                {
                    yield break;
                }

                if (skipOnAdministrationError &&
                    ve.MessageCode == "itgenyki018")
                {
                    yield break;
                }

                throw;
            }

            // The measured time covers the domain context call and the post, and is passed to the
            // trace as a numeric value as well as in the text.
            var fetchDuration       = DateTime.UtcNow - fetchStartTime;
            var fetchDurationMillis = fetchDuration.TotalMilliseconds;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieved page {(pagesRetrieved + 1),0:N0} (page size requested {pageSizeRequested,0:N0}, maximum rows {maximumRows?.ToString("N0") ?? "none"}) in {fetchDurationMillis,0:N0} ms using '{HttpHelper.AnonymizeUrlWhenExternal(owner, executionOptions, serviceRequest.ServiceUrl)}'.",
                "itgenyki034",
                LoggingLevel.Debug,
                null,
                null,
                fetchDurationMillis,
                pagesRetrieved + 1);

            // With XmlResolver set to null, the document does not fetch external DTDs or entities
            // while loading the response.
            var xmlData = new XmlDocument
            {
                XmlResolver = null
            };

            // An empty response leaves the document empty, so the page yields no rows.
            if (!String.IsNullOrEmpty(yukiXmlContent))
            {
                xmlData.LoadXml(yukiXmlContent);
            }

            // The schema and the column list are fetched again for each page; currentPath restarts
            // at 0 each time.
            var xmlSchemas      = GetXmlSchema(owner, executionOptions, sqlExecutionStep!, objectDefinition);
            var currentPath     = 0;
            XmlNamespaceManager? prefixTranslation = null;

            // The namespace manager is built from the loaded document, so prefixes found in the
            // response are used when ProcessData evaluates paths.
            ConfigureXmlNamespace(owner, executionOptions, ref prefixTranslation, xmlData);

            GetFieldsForXmlTablesV2(owner, executionOptions, sqlExecutionStep, xmlSchemas, objectDefinition, objectDefinition.DefaultNamespacePrefix, objectDefinition.TableName, objectDefinition.TableName, ref currentPath, out var xmlColumnsToRetrieve);

            var tableRecords = XmlUtility.ProcessData(owner, executionOptions, sqlExecutionStep!, Manager, sparseArrayPool, xmlData, objectDefinition.TableName, objectDefinition, xmlColumnsToRetrieve, serviceRequest.AdditionalInfo, objectDefinition.DefaultNamespacePrefix, false,
                prefixTranslation, true);

            int dateCorrections = 0;
            var defaultDateTime = new DateTime();

            /* Remove the parsed default date (due to loose XML schema definitions) since we know it has no value.
             */
            DateTime yukiDefaultDateTimeUtc = new DateTime(1, 1, 1, 1, 0, 0, DateTimeKind.Utc);

            var thisPageRowCount = 0;

            foreach (var sparseArray in tableRecords)
            {
                foreach (var tableColumn in xmlColumnsToRetrieve.Fields)
                {
                    // Only datetime columns that are nullable, or whose nullability is unknown,
                    // are cleaned; columns explicitly marked non-nullable keep whatever value was
                    // parsed.
                    if (tableColumn.DotnetDataType == "datetime")
                    {
                        if (tableColumn.Nullable != true &&
                            tableColumn.Nullable != null)
                        {
                            continue;
                        }

                        var columnIndex = tableColumn.Position;

                        var dateTimeValue = DataUtility.ConvertToDateTime(owner, executionOptions, sparseArray[columnIndex]);

                        // Values equal to DateTime's default (0001-01-01 00:00) or to 0001-01-01
                        // 01:00 become null. DateTime equality compares ticks only, so the second
                        // check matches whatever the parsed Kind is.
                        if (dateTimeValue == defaultDateTime ||
                            dateTimeValue == yukiDefaultDateTimeUtc)
                        {
                            sparseArray[columnIndex] = null;

                            dateCorrections++;
                        }
                    }
                }

                // Rows are yielded one at a time while the page is processed; counters after this
                // line only advance if the consumer asks for the next row.
                yield return sparseArray;

                thisPageRowCount++;
                rowsYielded++;

                // The cancellation check uses the running count across all pages, not this page's
                // count.
                CheckCancellationOnRowsRead(owner, executionOptions, rowsYielded);
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Number of rows retrieved for page #{pagesRetrieved:N0} is {thisPageRowCount:N0}.",
                "itgenyki040",
                LoggingLevel.Debug,
                null,
                null,
                null,
                thisPageRowCount);

            // The total is updated only after the whole page is consumed, which makes it the next
            // request's startRecord.
            totalRetrievedRowCount += thisPageRowCount;

            // Non-paged tables always stop after one pass; paged tables let HasNextPage decide
            // from this page's row count, the requested size, the row cap and the running total.
            hasMoreData = (isRecordPagedTable | isNumberPagedTable)
                ? HasNextPage(thisPageRowCount, pageSizeRequested, maximumRows, totalRetrievedRowCount)
                : false;

            pagesRetrieved++;
        }
        while (hasMoreData);

        // This final trace is only written when the loop ends normally, not after a yield break or
        // when the consumer stops early.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Total number of retrieved rows is {totalRetrievedRowCount:N0}.",
            "itgenyki035",
            LoggingLevel.Debug,
            null,
            null,
            null,
            totalRetrievedRowCount);
    }

    /// <summary>
    /// Builds one root service URL and a shared cache id prefix, then emits one ServiceRequest per
    /// partition, per domain, or a single one without a partition, depending on how the object
    /// definition uses partitions.
    /// </summary>
    protected override IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep, string dataTopic, string? requestedTable, XmlObjectDefinition xmlObjectInformation,
        QueryObject? queryObject, XmlDatabaseColumnDefinitionCollection? fields, string urlFilter,
        ParameterList? parameters, ServerSideFilters? serverSideFilters)
    {
        var authorization = HttpWorkerConfig;


        var urlBuilder    = new StringBuilder(128);
        var cacheIdParts  = new StringBuilder(128);

        // The topic is lower-cased only for the cache id, so topics that differ only in case share
        // cache entries.
        var normalizedTopic = !String.IsNullOrEmpty(dataTopic) ? dataTopic.ToLower() : dataTopic;

        // Without a ServiceUrl the base URL is used on its own; a relative ServiceUrl is appended
        // to the base with exactly one slash between them; an absolute ServiceUrl replaces the
        // base entirely.
        if (String.IsNullOrEmpty(xmlObjectInformation.ServiceUrl))
        {
            urlBuilder.Append(ApiBaseUrl);
        }
        else
        {
            if (!new Uri(xmlObjectInformation.ServiceUrl, UriKind.RelativeOrAbsolute).IsAbsoluteUri)
            {
                urlBuilder.Append(ApiBaseUrl);

                if (!(ApiBaseUrl?.EndsWith("/") ?? false))
                {
                    urlBuilder.Append("/");
                }
            }

            urlBuilder.Append(xmlObjectInformation.ServiceUrl);
        }

        // This only happens when ApiBaseUrl is empty and the definition gives no ServiceUrl.
        if (urlBuilder.Length == 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensop108", "Start of Service URL could not be constructed.");
        }

        var serviceRootUrl = urlBuilder.ToString();

        // Example: topic Sales, table Docs and partition P1 give ApiBaseUrl +
        // "/get-topic-sales-object-docs" + parameter fingerprint + "-div-P1". The "-div-" suffix
        // and the code are appended per request below.
        cacheIdParts.Append(ApiBaseUrl);
        cacheIdParts.Append("/");
        cacheIdParts.Append("get-topic-");
        cacheIdParts.Append(normalizedTopic);

        if (!String.IsNullOrEmpty(requestedTable))
        {
            cacheIdParts.Append("-object-");
            cacheIdParts.Append(requestedTable.ToLower());
        }

        if (parameters != null)
        {
            cacheIdParts.Append(parameters.GetFingerprint(owner, executionOptions));
        }

        // The capacity is only a guess; the list can end up empty, in which case the caller
        // receives no requests.
        var serviceRequests = new List<ServiceRequest>(SelectedPartitionCodes?.Length ?? 0);

        string[]? partitionCodes;

        // Partition codes come from the execution options first, otherwise from a table function
        // parameter, otherwise there are none and the provider's selected partitions are used
        // below.
        if (executionOptions.Partitions?.Length > 0)
        {
            partitionCodes = executionOptions.Partitions;
        }
        else if (xmlObjectInformation.TableType == "tablefunction")
        {
            // This data object requested a specific partition using a table function parameter;
            var partitionFromParameter = GetPartitionFromParameters(owner, executionOptions, xmlObjectInformation, parameters);

            partitionCodes = !String.IsNullOrEmpty(partitionFromParameter) ? new []{partitionFromParameter} : null;
        }
        else
        {
            partitionCodes = null;
        }

        var yukiXmlObjectDefinition = xmlObjectInformation as YukiObjectDefinition;
        
        if (xmlObjectInformation.IsPartitionSpecific)
        { 
            if (partitionCodes != null)
            {
                // More than one explicit code is rejected for partition-specific objects,
                // whichever source the codes came from.
                if (partitionCodes.Length > 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensop109", "At most one partition can be selected using a table function parameter value.");
                }
                
                // A single selected partition, may be the empty string meaning no partition.
                foreach (var selectedPartitionCode in partitionCodes)
                {
                    // A code from a table function parameter is only used when the execution
                    // options set no partitions or include that code.
                    if (executionOptions.Partitions is null ||
                        executionOptions.Partitions.Contains(selectedPartitionCode))
                    {
                        // A single administration.
                        var cacheIdBuilderSelectedPartition      = new StringBuilder(128);
                        var serviceRequestSelectedPartition      = serviceRootUrl;

                        cacheIdBuilderSelectedPartition.Append(cacheIdParts);
                        cacheIdBuilderSelectedPartition.Append("-div-");
                        cacheIdBuilderSelectedPartition.Append(selectedPartitionCode);

                        // The partition code is stored under ADDITIONAL_INFO_PARTITION_ID in the
                        // request's additional information, next to the caller's parameters.
                        var additionalInfoForSelectedPartition = new AdditionalResultInformation(parameters);
                        additionalInfoForSelectedPartition.AddSafe(owner, executionOptions, ADDITIONAL_INFO_PARTITION_ID, selectedPartitionCode);

                        serviceRequests.Add(new ServiceRequest(
                            owner,
                            executionOptions,
                            serviceRequestSelectedPartition,
                            null,
                            cacheIdBuilderSelectedPartition.ToString(),
                            selectedPartitionCode,
                            additionalInfoForSelectedPartition,
                            true,
                            serverSideFilters,
                            authorization.MaxAcceptedUrlLengthDefaulted));
                    }
                }
            }
            else if (SelectedPartitionCodes is { Length: > 0 })
            {
                // With no explicit codes, each of the provider's selected partitions gets its own
                // request and its own cache id ending in "-div-" plus the code.
                foreach (var administration in SelectedPartitionCodes)
                {
                    if (executionOptions.Partitions is null ||
                        executionOptions.Partitions.Contains(administration))
                    {
                        // A single administration.
                        var cacheIdBuilderSingleAdministration = new StringBuilder(128);
                        var serviceUrlSingleAdministration     = serviceRootUrl;

                        cacheIdBuilderSingleAdministration.Append(cacheIdParts);
                        cacheIdBuilderSingleAdministration.Append("-div-");
                        cacheIdBuilderSingleAdministration.Append(administration);

                        var additionalInfo = new AdditionalResultInformation(parameters);
                        additionalInfo.AddSafe(owner, executionOptions, ADDITIONAL_INFO_PARTITION_ID, administration);

                        serviceRequests.Add(new ServiceRequest(
                            owner,
                            executionOptions,
                            serviceUrlSingleAdministration,
                            null,
                            cacheIdBuilderSingleAdministration.ToString(),
                            administration,
                            additionalInfo,
                            true,
                            serverSideFilters,
                            authorization.MaxAcceptedUrlLengthDefaulted));
                    }
                }
            }
        }
        else if (yukiXmlObjectDefinition is { IsDomainSpecific: true })
        {
            // An empty or missing domain id means every domain is included.
            var domainId = parameters?.GetValueOrDefault(owner, executionOptions, F) as string;
            
            // A table that does not return partition information but functions like a partition selection..
            var selectedPartitionInfo = GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true);

            // One partition per domain is chosen: partitions are grouped by OwnerCompanyId and the
            // lowest code in each group, by default string ordering, is kept. Example: A1 and A2
            // owned by D1 and B1 owned by D2 give requests for A1 and B1. Null or empty codes are
            // dropped, and no partition info at all yields no requests.
            var partitionCodesForDomain =
                selectedPartitionInfo?.Partitions
                                     .Where(m => String.IsNullOrEmpty(domainId) || m.OwnerCompanyId == domainId)
                                     .GroupBy(m => m.OwnerCompanyId)
                                     .Select(m => m.Min(n => n.Code))
                                     .WhereNotNullOrEmpty()
                                     .ToArray();

            if (partitionCodesForDomain != null)
            {
                foreach (var selectedPartitionCode in partitionCodesForDomain)
                {
                    var pkBuilderSelectedPartition      = new StringBuilder(128);
                    var pkServiceRequestSelectedPartition      = serviceRootUrl;

                    pkBuilderSelectedPartition.Append(cacheIdParts);
                    pkBuilderSelectedPartition.Append("-div-");
                    pkBuilderSelectedPartition.Append(selectedPartitionCode);

                    var additionalInfoForSelectedPartition = new AdditionalResultInformation(parameters);
                    additionalInfoForSelectedPartition.AddSafe(owner, executionOptions, ADDITIONAL_INFO_PARTITION_ID, selectedPartitionCode);

                    serviceRequests.Add(new ServiceRequest(
                        owner,
                        executionOptions,
                        pkServiceRequestSelectedPartition,
                        null,
                        pkBuilderSelectedPartition.ToString(),
                        selectedPartitionCode,
                        additionalInfoForSelectedPartition,
                        true,
                        serverSideFilters,
                        authorization.MaxAcceptedUrlLengthDefaulted));
                }
            }
        }
        else
        {
            /* No partition usage for this object.
             */
            var cacheIdBuilderSingleAdministration = new StringBuilder(128);
            var serviceUrlSingleAdministration     = serviceRootUrl;

            // Without partitions, the cache id ends in a bare "-div-", and both the partition code
            // and the stored partition id are null.
            cacheIdBuilderSingleAdministration.Append(cacheIdParts);
            cacheIdBuilderSingleAdministration.Append("-div-");

            var additionalInfo = new AdditionalResultInformation(parameters);
            additionalInfo.AddSafe(owner, executionOptions, ADDITIONAL_INFO_PARTITION_ID, null);

            serviceRequests.Add(new ServiceRequest(
                                    owner,
                                    executionOptions,
                                    serviceUrlSingleAdministration,
                                   null,
                                    cacheIdBuilderSingleAdministration.ToString(),
                                    null,
                                    additionalInfo,
                                    true,
                                    serverSideFilters,
                                    authorization.MaxAcceptedUrlLengthDefaulted));
        }

        return serviceRequests;
    }

    /// <summary>
    /// Builds the SOAP body from the action name and parameters, wraps it in an envelope and posts
    /// it, returning the response text from Post. Any exception is tagged with the request details
    /// and rethrown unchanged.
    /// </summary>
    private string BuildAndPostSoapRequest(
        GlobalState                      owner
        , ExecutionOptions               executionOptions
        , SqlExecutionStep?              sqlExecutionStep
        , string                         sessionIOAction
        , string                         serviceUrl
        , string?                        partitionCode
        , string?                        topic
        , string?                        action
        , ParameterList                  parameters
        , ObjectDefinition               objectDefinition
        , QueryObject?                   queryObject
        , CacheSettings                  cacheSettings
        , string                         acceptMimeType = "text/xml"
        , string?                        contentType = null
        , bool                           authenticate = true
        , bool                           preventRetryOnHttpDriverException = false
        , string?                        method = null)
    {
        string? soapParametersPart = null;

        try
        {
            // A null parameter list is replaced by an empty one, which is also what is later
            // passed on to Post and to the exception handler.
            parameters ??= new ParameterList();

            string soapDataRequest;
            // Working on a copy means the sessionID inserted below never ends up in the caller's
            // list.
            var parametersPlus = new List<Parameter>(parameters);

            // Unless a non-empty UserToken is supplied, the current session id is sent as
            // sessionID, placed first in the body.
            if (String.IsNullOrEmpty(parameters.GetValueOrDefault<string>(owner, executionOptions, "UserToken")))
            {
                parametersPlus.Insert(0, new Parameter(owner, executionOptions, "sessionID", "string", currentSessionId));
            }

            {
                var soapParameters = new StringBuilder(256);

                // The action name is XML-escaped in both the opening and the closing element.
                soapParameters.Append($"<{DFLT_SVC_PREFIX}:{System.Security.SecurityElement.Escape(action)}>");

                foreach (var parameter in parametersPlus)
                {
                    string? stringParameter;

                    // Dates are written as RFC 3339 local time, booleans as lowercase true or
                    // false, and anything else as its escaped ToString text.
                    switch (parameter.Value)
                    {
                        case DateTime parameterValueDateTime:
                        {
                            stringParameter = HttpHelper.ConvertToRfc3339DateTimeLocal(parameterValueDateTime);

                            break;
                        }
                        case bool useAsBool:
                        {
                            stringParameter = useAsBool ? "true" : "false";

                            break;
                        }
                        default:
                        {
                            /* OK for time and other types of parameters. */
                            stringParameter = System.Security.SecurityElement.Escape(parameter.Value?.ToString());

                            break;
                        }
                    }

                    // Parameters whose text is null or empty are left out of the body entirely, so
                    // the service sees them as absent rather than as empty elements.
                    if (!string.IsNullOrEmpty(stringParameter))
                    {
                        soapParameters.Append($"<{DFLT_SVC_PREFIX}:{parameter.Name}>{stringParameter}</svc:{parameter.Name}>");
                    }
                }

                soapParameters.Append($"</{DFLT_SVC_PREFIX}:{System.Security.SecurityElement.Escape(action)}>");
                soapParametersPart = soapParameters.ToString();
            }

            // The password check runs after the body is built but before anything is posted; a
            // missing password fails with translated message and hint texts.
            if (String.IsNullOrEmpty(Password))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenyki002",
                    Helpers.Translations
                         .GetTranslationOfKey(
                             owner, executionOptions, "fenladex_sql_yki002_user_message"),
                    Helpers.Translations
                         .GetTranslationOfKey(
                             owner, executionOptions, "fenladex_sql_yki002_hint"));
            }

            // The action element built above is placed inside the envelope's Body element.
            var soapParts = new StringBuilder(1024);

            soapParts.AppendLine("<SOAP-ENV:Envelope");
            soapParts.AppendLine("                 xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\"");
            soapParts.Append(("                 xmlns:svc=\"http://www.theyukicompany.com/\""));
            soapParts.AppendLine(">");
            soapParts.AppendLine("  <SOAP-ENV:Body>");
            soapParts.Append("    ");
            soapParts.AppendLine(soapParametersPart);
            soapParts.AppendLine("  </SOAP-ENV:Body>");
            soapParts.AppendLine("</SOAP-ENV:Envelope>");

            soapDataRequest = soapParts.ToString();

            // The envelope is sent as UTF-8 without a byte order mark.
            var soapDataRequestBytes = EncodingUtility.Utf8NoBom.GetBytes(soapDataRequest);

            var additionalHeaders = new Dictionary<string, string>(1);

            // The checksum covers only the action and parameter part, not the envelope. Because
            // that part includes sessionID, the same query gives a different checksum under a
            // different session.
            var soapChecksum = Encryption.DetermineChecksum(owner, executionOptions, soapParametersPart);

            // The extra output value from Post is discarded; only the response text is returned.
            return
                Post(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sessionIOAction,
                    serviceUrl,
                    additionalHeaders,
                    soapDataRequestBytes,
                    objectDefinition,
                    cacheSettings,
                    soapChecksum,
                    out _,
                    acceptMimeType,
                    contentType,
                    authenticate,
                    preventRetryOnHttpDriverException,
                    partitionCode,
                    method,
                    null,
                    parameters);
        }
        catch (Exception e)
        {
            // Request details are attached to the exception's Data under post-related keys;
            // soapParametersPart is still null if the failure happened before the body was built.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-url", serviceUrl);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-action", action);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-mime-type", acceptMimeType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-content-type", contentType);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-authenticate", authenticate);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-prevent-retry", preventRetryOnHttpDriverException);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-method", method);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-post-action-with-parameters", soapParametersPart);

            // Partition details are added as well, and the plain throw rethrows the original
            // exception with its stack trace intact.
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

            throw;
        }
    }


    /// <summary>
    /// Copies the value of one required server-side filter, matched by name, from ilFilters into
    /// actionFilters, keeping its data type. A null source list or a missing parameter throws an
    /// error naming the filter and the table.
    /// </summary>
    private static void CopyServerSideFilterValue(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition xmlObjectInformation, ParameterList? ilFilters, ParameterList actionFilters, ServerSideFilter filter)
    {
        var providedAFilter = false;

        if (ilFilters != null)
        {
            var aParameterValue = ilFilters.GetParameterOrDefault(owner, executionOptions, filter.Name);

            if (aParameterValue != null)
            {
                actionFilters.Add(owner, executionOptions, filter.Name, aParameterValue.DotnetDataType, aParameterValue.Value);

                providedAFilter = true;
            }
        }

        if (!providedAFilter)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenyki003", $"A value must be provided for the parameter '{filter.Name}' of the table '{xmlObjectInformation.TableName}'.");
        }
    }


    #region SoapProvider Members

    /// <summary>
    /// Always returns null, whatever the inputs, so no server-side filter text is produced here.
    /// </summary>
    protected string? GetServerSideFilters(string? topic, string? requestedTable, ObjectDefinition? xmlObjectDefinition, QueryObject? queryObject, XmlDatabaseColumnDefinitionCollection? fields)
    {
        return null;
    }

    /// <summary>
    /// Partitions are labelled with the translated texts for the singular and plural company keys.
    /// </summary>
    public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_company");
    }

    public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_companies");
    }

    #endregion
}
