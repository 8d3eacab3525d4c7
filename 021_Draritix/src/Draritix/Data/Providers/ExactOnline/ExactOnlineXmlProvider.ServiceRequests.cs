/*
 * Builds the HTTP requests that download one Exact Online XML topic, usually one request per
 * division, and holds small helpers for cloning column definitions, adding string columns, MD5 hex
 * hashing and adding details to exceptions. ConstructServiceRequests builds one base URL from the
 * API base, the lowercased topic, the object's default filters, table function parameters and the
 * caller's URL filter. It then collects division codes from default filters and a "division"
 * parameter, falling back to a REST lookup, the selected partition codes or every system division.
 * One cache id with a "{division}" placeholder is computed and filled in for each request.
 * Failures are rethrown after context values are added to Exception.Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

using Draritix.Basics;
using Exact.Web.Api.Models;
using SystemDivision = Exact.Web.Api.Models.SystemDivision;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Data provider for Exact Online objects using the legacy Exact Online XML API.
    /// </summary>
    public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
    {
        /// <summary>
        /// Copies the named columns from sourceCollection into target in the order of columnNames,
        /// giving each clone a Position taken from the running order counter. Because order is
        /// passed by ref, consecutive calls keep numbering: with order 3 and two names the clones
        /// get positions 3 and 4, and order ends at 5. If a name fails, the columns added before it
        /// stay in target.
        /// </summary>
        private void CloneColumns(
            GlobalState owner,
            ExecutionOptions executionOptions,
            XmlDatabaseColumnDefinitionCollection target,
            XmlDatabaseColumnDefinitionCollection sourceCollection,
            string[] columnNames,
            ref int order)
        {
            // An empty columnNames array adds nothing and leaves order unchanged.
            foreach(string columnName in columnNames)
            {
                try
                {
                    XmlDatabaseColumnDefinition sourceColumn;

                    try
                    {
                        // The indexer throws KeyNotFoundException for an unknown name, which is
                        // turned into a DraritixSystemException carrying that name.
                        sourceColumn = sourceCollection.FieldsByName[columnName];
                    }
                    catch(KeyNotFoundException kne)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenexl283",
                            $"The column '{columnName}' does not exist in the source list of columns.",
                            innerException: kne);
                    }

                    // The clone returned by Clone, not the source instance, is positioned and
                    // added to target.
                    XmlDatabaseColumnDefinition clone = sourceColumn.Clone(owner, executionOptions);

                    // The post-increment gives the clone the current value and then advances the
                    // counter for the next column.
                    clone.Position = order++;

                    target.Fields.Add(clone);
                }
                catch(Exception iegue)
                {
                    // Any failure, including the missing-column exception above, is tagged with
                    // the column name, and the bare throw keeps the original stack trace.
                    iegue.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-clone-fields-column-name", columnName);

                    throw;
                }
            }
        }

        /// <summary>
        /// Creates a column typed "string" / "varchar2" with the given nullability, appends it to
        /// columnList and returns it so the caller can set more on it.
        /// </summary>
        private DatabaseColumn AddStringColumn(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumnList columnList,
            string name,
            bool? nullable)
        {
            DatabaseColumn column = new DatabaseColumn(owner, executionOptions, name, "string", "varchar2", nullable);
            columnList.Add(column);

            return column;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of value with MD5 and returns them as hex through
        /// Encryption.ByteArrayToHex. The hash instance is kept in the hashAlgorithm field and
        /// created on the first call, even when that call passes null.
        /// </summary>
        private string ComputeMd5Hex(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            if (hashAlgorithm == null)
            {
                hashAlgorithm = MD5.Create();
            }

            // Null input gives null output rather than a hash.
            if (value == null)
            {
                return null;
            }

            byte[] encodedBytes = Encoding.UTF8.GetBytes(value);

            byte[] hash;

            // A HashAlgorithm instance keeps internal state between calls, so the shared instance
            // is locked so that concurrent calls cannot interleave.
            lock(hashAlgorithm)
            {
                hash = hashAlgorithm.ComputeHash(encodedBytes);
            }

            return Encryption.ByteArrayToHex(owner, executionOptions, hash);
        }

        /// <summary>
        /// Adds the current connectionRowNumber to an exception's Data so a failure can be traced
        /// to the row being read.
        /// </summary>
        protected override void AddProviderPropertiesToException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExecutionStatistics executionStatistics,
            Exception ex)
        {
            // The base class adds its properties first, then the row number held in connectionRowNumber is added.
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            // A failure while adding the value is logged as a warning, and its text is stored
            // under a separate key. It is not rethrown, so the exception being decorated is not
            // replaced.
            try
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-connection-row-number", connectionRowNumber);
            }
            catch(Exception iege)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {iege}", "itgenexl284", loggingLevel: LoggingLevel.Warning);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-add-properties-error", iege.ToString());
            }
        }

        /// <summary>
        /// Turns one query on an XML topic into service requests, each with a URL, a
        /// division-specific cache id and result information (division code, HID, name, interface
        /// URL and server-side filter defaults). Division selection: a division default filter, or
        /// a "division" parameter, supplies codes. Otherwise codes come from
        /// DetermineDivisionCodesWithRest and then SelectedPartitionCodes. If still none, every
        /// system division is used. Objects that are not partition specific get one request.
        /// executionOptions.Partitions, when set, limits which divisions get a request.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
        protected override IEnumerable<ServiceRequest> ConstructServiceRequests(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string dataTopic,
            string requestedTable,
            XmlObjectDefinition xmlObjectDefinition,
            QueryObject queryObject,
            XmlDatabaseColumnDefinitionCollection fields,
            string urlFilter,
            ParameterList parameters,
            ServerSideFilters serverSideFilters)
        {
            StringBuilder serviceUrl = new StringBuilder(128);
            // A null or empty topic is passed on unchanged, so the URL then ends at "Topic=".
            string dataTopicLower = !string.IsNullOrEmpty(dataTopic) ? dataTopic.ToLower() : dataTopic;

            serviceUrl.Append(ApiBaseUrl);
            serviceUrl.Append("/Docs/XMLDownload.aspx?Topic=");
            serviceUrl.Append(dataTopicLower);

            List<string> divisions = null;

            // urlFilterBuilder collects material for the cache id, not the URL. It starts with
            // urlFilter and gains "-" plus each default filter and then "-" plus the parameters.
            // For example, urlFilter "x", one default filter converted to "a=1" and parameter p=2
            // give "x-a=1-p=2".
            StringBuilder urlFilterBuilder = new StringBuilder(64);
            urlFilterBuilder.Append(urlFilter);

            if (xmlObjectDefinition.DefaultFilters != null)
            {
                foreach(KeyValuePair<string, string> filter in xmlObjectDefinition.DefaultFilters)
                {
                    // Each default filter is converted once and then appended both to the URL
                    // (after "&") and to the cache material (after "-").
                    string diracFilter = ConvertOdataFilterToDiracFilter(owner, executionOptions, filter.Key, filter.Value, out bool isDivisionFilter);

                    serviceUrl.Append("&");
                    serviceUrl.Append(diracFilter);

                    urlFilterBuilder.Append("-");
                    urlFilterBuilder.Append(diracFilter);

                    // A division filter replaces any earlier division list with one holding the
                    // filter's raw value, not the converted text. When several default filters are
                    // division filters, the last one wins.
                    if (isDivisionFilter)
                    {
                        divisions = new List<string> { filter.Value };
                    }
                }
            }

            if (parameters != null)
            {
                StringBuilder parametersUrlFilterBuilder = new StringBuilder(parameters.Count * 32);

                foreach (Parameter dps in parameters)
                {
                    // When the object defines no table function parameters, tfp is null and the
                    // parameter is skipped, so it affects only the cache material below.
                    TableFunctionParameter tfp = (xmlObjectDefinition.TableFunctionParameters)?[dps.Name];

                    if (tfp is not null)
                    {
                        // The "division" parameter never goes into the URL. A non-empty value is
                        // added to the division list, or starts the list when no division filter
                        // set one.
                        if (tfp.Name == "division")
                        {
                            string divisionParameterValue = DataUtility.ConvertToString(owner, executionOptions, dps.Value);

                            if (!string.IsNullOrEmpty(divisionParameterValue))
                            {
                                if (divisions != null)
                                {
                                    divisions.Add(divisionParameterValue);
                                }
                                else
                                {
                                    divisions = new List<string> { divisionParameterValue };
                                }
                            }
                        }
                        else
                        {
                            // Other parameters become "SourceDefaulted=converted value". A null
                            // value produces nothing, so that parameter is left out of the URL.
                            string parameterUrlFilter = dps.Value == null
                                ? null
                                : $"{tfp.SourceDefaulted}={ConvertParameterValueToUrlFilterValue(owner, executionOptions, dps.Value, tfp.DotnetDataType, 0, TextPadding.None)}";

                            if (!string.IsNullOrEmpty(parameterUrlFilter))
                            {
                                parametersUrlFilterBuilder.Append("&");
                                parametersUrlFilterBuilder.Append(parameterUrlFilter);
                            }
                        }
                    }
                }

                string parametersUrlFilter = parametersUrlFilterBuilder.ToString();

                // Parameter filters follow the default filters in the URL, each already prefixed
                // with "&".
                serviceUrl.Append(parametersUrlFilter);
            }

            // The REST lookup is tried only when neither a division filter nor a division
            // parameter supplied codes. SelectedPartitionCodes is used only when that lookup also
            // returns null.
            if (divisions == null)
            {
                divisions = DetermineDivisionCodesWithRest(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    xmlObjectDefinition,
                    queryObject);

                if (divisions == null)
                {
                    divisions = SelectedPartitionCodes?.ToList();
                }
            }

            // The caller's urlFilter is appended last, after the default filters and parameter
            // filters.
            serviceUrl.Append(urlFilter);

            string dataServicesApiResultUrl = serviceUrl.ToString();

            // All parameter names and values, including a division parameter, are joined with "&"
            // into the cache material. Different parameter values therefore produce different
            // cache ids even when the URL is the same.
            if (parameters != null)
            {
                urlFilterBuilder.Append("-");
                urlFilterBuilder.Append(string.Join("&", parameters.GetNameValues(owner, executionOptions).Select(static x => x.Key + "=" + x.Value)));
            }

            string additionalCacheIdMaterial = null;

            CacheSettings cacheSettings = PredefinedCacheSettings
                .AllUserDisabledSettings
                .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

            // The base cache id is the trimmed API base plus the download path, without the topic
            // or query string. The topic and filters reach the cache id through the cache material
            // passed below.
            string baseDataResultCacheId = GetApiBaseUrlTrimSlash(owner, executionOptions, xmlObjectDefinition) + "/Docs/XMLDownload.aspx";

            // The "{division}" placeholder is kept in front of the hash, so that it can still be
            // replaced for each request below.
            string cacheId = ((Draritix.Data.Providers.Http.IHttpBasedProvider)this).GetResultCacheId(
                owner,
                executionOptions,
                sqlExecutionStep,
                cacheSettings,
                baseDataResultCacheId,
                xmlObjectDefinition,
                partitionCode: null,
                dataContainerId: DataContainerId,
                prefix: "{division}-",
                postfix: null,
                fullQualifiedNameOverrule: null,
                originalAbsoluteUrl: baseDataResultCacheId + "\n" + additionalCacheIdMaterial + "\n" + urlFilterBuilder.ToString(),
                eatIdenticalPrefixes: true);

            // The list capacity is the number of known system divisions, or 0 when none are
            // loaded.
            var serviceRequests = new List<ServiceRequest>((GetExactOnlineProvider()?.SystemDivisions)?.Count ?? 0);

            // Holds each server-side filter's default value under "ssf_" plus its name. These
            // entries are copied into the result information of every request.
            Dictionary<string, object> urlParameters = new Dictionary<string, object>();

            try
            {
                if (serverSideFilters != null)
                {
                    // The inner catch tags the failing filter's name and default value. This outer
                    // catch adds the documentation of the whole filter list before rethrowing.
                    try
                    {
                        foreach (var serverSideFilter in serverSideFilters)
                        {
                            try
                            {
                                urlParameters.AddSafe(owner, executionOptions, "ssf_" + serverSideFilter.Name, serverSideFilter.DefaultValue);
                            }
                            catch(Exception ieaie)
                            {
                                ieaie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-construct-url-ssf-name", serverSideFilter.Name);
                                ieaie.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-construct-url-ssf-default", serverSideFilter.DefaultValue);

                                throw;
                            }
                        }
                    }
                    catch(Exception ieaeq)
                    {
                        ieaeq.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-construct-url-ssf-list", serverSideFilters.GetDocumentation(", "));

                        throw;
                    }
                }

                // An object that is not partition specific gets exactly one request, with null
                // division code, HID and name. The first of UserInitialPartitions fills the
                // placeholder and the "_Division_" argument. If that is null, string.Replace
                // removes the placeholder and the URL ends in "_Division_=".
                if(!xmlObjectDefinition.IsPartitionSpecific)
                {
                    AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();

                    additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_CODE", null);
                    additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_HID", null);
                    additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_NAME", null);
                    additionalResultInformation.AddSafe(owner, executionOptions, "INTERFACE_URL", dataServicesApiResultUrl);

                    // The server-side filter defaults are added after the division fields.
                    additionalResultInformation.AddRange(owner, executionOptions, urlParameters);

                    string restCacheId   = cacheId.Replace("{division}", UserInitialPartitions.FirstOrDefault());
                    string restServiceUrl = dataServicesApiResultUrl + "&" + "_Division_"     + "=" + UserInitialPartitions.FirstOrDefault();

                    serviceRequests.Add(new ServiceRequest(
                        owner,
                        executionOptions,
                        restServiceUrl,
                        metadataUrl: null,
                        restCacheId,
                        partitionCode: null,
                        additionalResultInformation,
                        clientSideCacheable: true,
                        serverSideFilters: serverSideFilters,
                        providerMaxUrlLength: HttpWorkerConfig.MaxAcceptedUrlLength));
                }
                else if (divisions != null)
                {
                    foreach (string remoteDivision in divisions)
                    {
                        // When executionOptions or its Partitions is null, every division gets a
                        // request. Otherwise only codes contained in Partitions do.
                        if (executionOptions?.Partitions?.Contains(remoteDivision) ?? true)
                        {
                            // The division's HID and description come from the system divisions
                            // matched by code text. A code with no match still gets a request,
                            // with HID 0 and a null name in this branch.
                            var matchingDivision = (GetExactOnlineProvider()?.SystemDivisions)?.Where(x => x.CodeAsString == remoteDivision).FirstOrDefault();

                            long? divisionHid  = matchingDivision?.HID ?? 0;
                            string divisionName = matchingDivision?.Description;

                            // For division "123", the placeholder in cacheId is replaced by "123"
                            // and the URL gains "&_Division_=123", so each division has its own
                            // cache entry and download.
                            var restCacheId   = cacheId.Replace("{division}", remoteDivision);
                            var restServiceUrl = dataServicesApiResultUrl + "&" + "_Division_" + "=" + remoteDivision;

                            AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();

                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_CODE", remoteDivision);
                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_HID", divisionHid);
                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_NAME", divisionName);
                            additionalResultInformation.AddSafe(owner, executionOptions, "INTERFACE_URL", restServiceUrl);

                            additionalResultInformation.AddRange(owner, executionOptions, urlParameters);

                            serviceRequests.Add(
                                new ServiceRequest(owner,
                                    executionOptions,
                                    restServiceUrl,
                                    metadataUrl: null,
                                    restCacheId,
                                    partitionCode: remoteDivision,
                                    additionalResultInformation,
                                    clientSideCacheable: true,
                                    serverSideFilters: serverSideFilters,
                                    providerMaxUrlLength: HttpWorkerConfig.MaxAcceptedUrlLength));
                        }
                    }
                }
                else if (SelectedPartitionCodes != null && SelectedPartitionCodes.Length > 0)
                {
                    // Same per-division construction as above, except that an unmatched code is
                    // given a null HID rather than 0.
                    foreach (string remoteDivision in SelectedPartitionCodes)
                    {
                        if (executionOptions?.Partitions?.Contains(remoteDivision) ?? true)
                        {
                            var restCacheId   = cacheId.Replace("{division}", remoteDivision);
                            var restServiceUrl = dataServicesApiResultUrl + "&" + "_Division_" + "=" + remoteDivision;

                            AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();

                            var divisionRecord = (GetExactOnlineProvider()?.SystemDivisions)?
                                .Where(x => x.CodeAsString == remoteDivision)
                                .FirstOrDefault();

                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_CODE", remoteDivision);
                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_HID", divisionRecord?.HID);
                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_NAME", divisionRecord?.Description);
                            additionalResultInformation.AddSafe(owner, executionOptions, "INTERFACE_URL", restServiceUrl);

                            additionalResultInformation.AddRange(owner, executionOptions, urlParameters);

                            serviceRequests.Add(
                                new ServiceRequest(
                                    owner,
                                    executionOptions,
                                    restServiceUrl,
                                    metadataUrl: null,
                                    restCacheId,
                                    partitionCode: remoteDivision,
                                    additionalResultInformation,
                                    clientSideCacheable: true,
                                    serverSideFilters: serverSideFilters,
                                    providerMaxUrlLength: HttpWorkerConfig.MaxAcceptedUrlLength));
                        }
                    }
                }
                else if ((GetExactOnlineProvider()?.SystemDivisions) != null)
                {
                    // n requests. divisions in administration as division value.

                    foreach (SystemDivision.Row divisionRecord in (GetExactOnlineProvider()?.SystemDivisions).OrderBy(x => x.Code))
                    {
                        // Divisions are visited in order of Code, and the code text is used for
                        // the cache id, the URL and the partition filter.
                        string remoteDivision = divisionRecord.CodeAsString;

                        if (executionOptions?.Partitions?.Contains(remoteDivision) ?? true)
                        {
                            var restCacheId   = cacheId.Replace("{division}", remoteDivision);
                            var restServiceUrl = dataServicesApiResultUrl + "&" + "_Division_" + "=" + remoteDivision;

                            AdditionalResultInformation additionalResultInformation = new AdditionalResultInformation();

                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_CODE", remoteDivision);
                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_HID", divisionRecord.HID);
                            additionalResultInformation.AddSafe(owner, executionOptions, "DIVISION_NAME", divisionRecord.Description);
                            additionalResultInformation.AddSafe(owner, executionOptions, "INTERFACE_URL", restServiceUrl);

                            additionalResultInformation.AddRange(owner, executionOptions, urlParameters);

                            serviceRequests.Add(
                                new ServiceRequest(
                                    owner,
                                    executionOptions,
                                    restServiceUrl,
                                    metadataUrl: null,
                                    restCacheId,
                                    partitionCode: remoteDivision,
                                    additionalResultInformation,
                                    clientSideCacheable: true,
                                    serverSideFilters: serverSideFilters,
                                    providerMaxUrlLength: HttpWorkerConfig.MaxAcceptedUrlLength));
                        }
                    }
                }

                // The list can be empty, for example when Partitions excludes every division or no
                // division source is available.
                return serviceRequests;
            }
            catch (Exception ieazg)
            {
                // The base id, cache id and service URL built so far are attached. Each can still
                // be null if the failure happened before it was assigned.
                ieazg.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-construct-url-absolute-url", baseDataResultCacheId);
                ieazg.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-construct-url-cache-id", cacheId);
                ieazg.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-construct-url-service-url", dataServicesApiResultUrl);

                throw;
            }
        }
    }
}
