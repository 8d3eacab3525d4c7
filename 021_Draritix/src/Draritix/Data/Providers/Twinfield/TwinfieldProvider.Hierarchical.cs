/*
 * Turns Twinfield data into sparse-array rows that the provider streams to its result sets.
 * EnumerateHierarchyRows walks a loaded account hierarchy depth-first. It emits one row per
 * account, carrying its node, its parent, a dotted path and a depth level, and then recurses into
 * child nodes. LoadBrowseActiveAnalyses sends one SOAP ProcessXml read for active analyses and
 * yields one fixed eight-value row per analysis. Both are iterators, so no work, request or error
 * happens until a caller enumerates them.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Twinfield.Hierarchy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using System.Data.Common;
using System.Net.Http;
using Draritix.Data.Providers.Twinfield.ProcessXml.Browse;
using Draritix.Data.Providers.Twinfield.Connect;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider
{
/// <summary>
    ///   Iterate marked as flow using 'yield return'.
    /// </summary>
    private IEnumerable<ISparseArray> EnumerateHierarchyRows(
        GlobalState                                                  owner,
        ExecutionOptions                                             executionOptions,
        SqlExecutionStep                                             sqlExecutionStep,
        SparseArrayPool                                              sparseArrayPool,
        LoadResponseHierarchyRootNode                                hierarchyNode,
        LoadResponseHierarchyRootNode                                parentHierarchyNode,
        ObjectDefinition                                             objectDefinition,
        ServiceRequest                                               serviceRequest,
        XmlDatabaseColumnDefinitionCollection                        fieldDefinitions,
        SharedResultSetObjects                                       sharedObjects,
        HierarchyElementRowColumns                                   columns,
        int                                                          level,
        string?                                                      parentNodePath)
    {
        // The path is built once per node and reused for every account row and as the parent path
        // of every child. For example, parent path "A" and node code "B" give "A.B".
        string nodePath;

        // Only a root call, with null or empty parentNodePath, uses the node code alone, so paths
        // carry no leading dot.
        if (!string.IsNullOrEmpty(parentNodePath))
        {
            nodePath =
                $"{parentNodePath}.{hierarchyNode.Code}";
        }
        else
        {
            nodePath =
                hierarchyNode.Code;
        }

        if (hierarchyNode.Accounts != null)
        {
            foreach (var account in hierarchyNode.Accounts)
            {

                // Each account gets its own pooled array. It is sized for the eight fixed
                // hierarchy columns plus the post-processing fields, with the object's full field
                // count as the second size argument.
                var acceptedRows =
                    SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        8 +
                        fieldDefinitions.PostProcessFields.Count,
                        objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count,
                        sparseArrayPool);

                try
                {
                    // The eight fixed columns come from the node and account rather than from XML.
                    // This is why every GetValue call below receives a null XML node and a null
                    // XPath.
                    acceptedRows[columns.ID_ROOT] = hierarchyNode.Id;
                    acceptedRows[columns.ACCOUNT_TYPE] = account.Type;
                    acceptedRows[columns.ACCOUNT_CODE] = account.Code;
                    acceptedRows[columns.BALANCE_TYPE] = account.BalanceType;
                    // For a root node the caller passes no parent, so the parent id and code
                    // columns become null.
                    acceptedRows[columns.ID_PARENT] = parentHierarchyNode?.Id;
                    acceptedRows[columns.CODE_PARENT] = parentHierarchyNode?.Code;
                    // The account code extends the node path. For example, node path "A.B" and
                    // account "1000" give "A.B.1000".
                    acceptedRows[columns.NODE_PATH] = $"{nodePath}.{account.Code}";
                    acceptedRows[columns.NODE_LEVEL] = level;

                    // Field getters run after the fixed columns are set and receive the row
                    // itself, so a computed field can read those earlier values.
                    foreach (var fieldDefinition in fieldDefinitions.Fields)
                    {
                        if (fieldDefinition.GetValue != null)
                        {
                            XmlNode? xmlNode =
                                null;
                            string?             xPath                        =
                                null;
                            var additionalResultInformation =
                                serviceRequest.AdditionalInfo;

                            acceptedRows[fieldDefinition.Position] =
                                fieldDefinition.GetValue(
                                    owner, executionOptions, sqlExecutionStep, xmlNode,
                                    objectDefinition, xPath,
                                    additionalResultInformation,
                                    acceptedRows,
                                    fieldDefinitions,
                                    fieldDefinition);
                        }
                    }

                    // The row is compressed against the shared result-set objects before it is
                    // handed out.
                    SharedResultSetObjects.CompressISparseArray(
                        owner,
                        executionOptions, sqlExecutionStep, sharedObjects,
                        acceptedRows);
                }
                catch (Exception exception)
                {
                    // Any failure while filling a row is tagged with the request's partition code
                    // and then rethrown unchanged. This lets callers tell which partition failed.
                    exception.Data.AddOrKeepUntyped(
                        owner, executionOptions,
                        "draritix-exception-partition", serviceRequest.PartitionCode);

                    throw;
                }

                // The yield sits outside the try block, as C# requires for an iterator whose try
                // has a catch. Errors raised by the consumer after this point are not tagged.
                yield
                    return
                        acceptedRows;
            }
        }

        // Accounts of a node are always emitted before any rows of its children, which gives a
        // pre-order traversal.
        if (hierarchyNode.ChildNodes != null)
        {
            var newParentNodePath =
                nodePath;
            // Children sit one level deeper. A root called with level 0 yields level 0 rows, its
            // children level 1, and so on.
            var newLevel =
                level + 1;

            foreach (var child in hierarchyNode.ChildNodes)
            {
                // Each recursive call is another lazy iterator whose rows are re-yielded one by
                // one. Depth is bounded only by the hierarchy's depth.
                foreach (var result in
                         EnumerateHierarchyRows( // Recursion as instance method of outer provider.
                             owner, executionOptions, sqlExecutionStep,
                             sparseArrayPool,
                             child,
                             hierarchyNode,
                             objectDefinition,
                             serviceRequest,
                             fieldDefinitions,
                             sharedObjects,
                             columns,
                             newLevel,
                             newParentNodePath))
                {
                    yield
                        return
                            result;
                }
            }
        }
    }

    /// <summary>
    /// Nothing in this method runs until the result is enumerated. Each new enumeration sends the
    /// SOAP request again.
    /// </summary>
    IEnumerable<ISparseArray> LoadBrowseActiveAnalyses(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        ServiceRequest serviceRequest,
        XmlObjectDefinition objectDefinition,
        string browseCode,
        QueryObject queryObject,
        ParameterList parameterList)
    {
        // Step 1
        // Get metadata from the system.

        var xmlRequest =
            $$"""
              <ProcessXmlDocument xmlns="http://www.twinfield.com/">
              <xmlRequest>
              <read {{readAttributes}}>
              <type>activeanalysis</type>
              </read>
              </xmlRequest>
              </ProcessXmlDocument>

              """;

        // The minimum partition code is sent as the request's partition, so the read is not tied
        // to the caller's partition.
        var twinfieldHeaders =
            GetMinimumPartitionCode(
                owner,
                executionOptions,
                sqlExecutionStep);

        // Cache behaviour for this call depends on the execution options and on whether the data
        // source is public.
        var httpWorkerConfig =
            HttpWorkerConfig
                .GetCacheSettingsFromExecutionOptions(
                    owner,
                    executionOptions,
                    IsPublicDataSource);

        // The call is authenticated and retries are allowed. The action strings label it for
        // logging and statistics, and the statistics returned through httpStatistics are not used
        // further.
        var browseMetadataResultXmlString =
            PostSoapProcessXml(
                owner,
                executionOptions,
                sqlExecutionStep,
                "READ",
                serviceRequest.ServiceUrl,
                objectDefinition.Topic,
                xmlRequest,
                objectDefinition,
                queryObject,
                httpWorkerConfig,
                out var httpStatistics,
                mimeType: "application/soap+xml, text/xml;q=0.9",
                contentType: null,
                authenticate: true,
                preventRetry: false,
                partitionCode: twinfieldHeaders,
                method: null,
                parameters: parameterList,
                action: "type=activeanalysis",
                actionDetail: "activeanalysis");

        // An empty or null body fails with itgentfr199 before any XML parsing.
        if (String.IsNullOrEmpty(
                browseMetadataResultXmlString))
        {
            throw new
                DraritixSystemException(
                    owner, executionOptions,
                    "itgentfr199",
                    $"Could not retrieve browse metadata.");
        }

        // The reply is deserialized into the browse SOAP envelope type.
        var browseMetadataResultXmlDocument =
            browseMetadataResultXmlString.FromXml<Draritix.Data.Providers.Twinfield.ProcessXml.Browse.Envelope>(owner, executionOptions, true);

        // A null at any step of the envelope path, from body to result, leaves the result null and
        // leads to itgentfr200.
        var activeAnalysesResult =
            browseMetadataResultXmlDocument
                ?.Body?.ProcessXmlDocumentResponse?.ProcessXmlDocumentResult?.activeanalyses;

        if (activeAnalysesResult == null)
        {
            throw new
                DraritixSystemException(
                    owner, executionOptions,
                    "itgentfr200",
                    $"Could not retrieve browse active analyses.");
        }

        var activeAnalyses =
            activeAnalysesResult.activeanalysis;

        // A response that has an active-analyses element but no analysis entries fails with
        // itgentfr203 instead of yielding no rows.
        if (activeAnalyses == null)
        {
            throw new
                DraritixSystemException(
                    owner, executionOptions,
                    "itgentfr203",
                    $"Could not retrieve browse active analyses.");
        }

        foreach (var activeAnalysis in
                 activeAnalyses)
        {
            // The column order is fixed: code, name, short name, status, then office and the
            // browse-settings code's code, name and short name. A missing browse-settings block
            // yields nulls in the last four positions.
            yield
                return
                    SparseArray.CreateWithPooling(
                        owner,
                        executionOptions,
                        sparseArrayPool,
                        [
                            activeAnalysis.Code,
                            activeAnalysis.Name,
                            activeAnalysis.ShortName,
                            activeAnalysis.Status,
                            activeAnalysis.BrowseSettings?.Office,
                        activeAnalysis.BrowseSettings?.Code?.Code,
                        activeAnalysis.BrowseSettings?.Code?.Name,
                        activeAnalysis.BrowseSettings?.Code?.ShortName
                        ]);
        }
    }
}
