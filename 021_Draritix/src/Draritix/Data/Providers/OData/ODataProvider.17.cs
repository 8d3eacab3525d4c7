/*
 * Produces the column rows that describe an OData provider's tables, as one lazily evaluated
 * sequence. It first passes through the rows from GetTableMetadata. Then it reads each distinct
 * metadata endpoint through RetrieveMetadataFromUrl and emits one 41-value SparseArray for each
 * field of each entity. Each entity is matched to registered ODataObjectDefinition entries by its
 * service URL, so table-level values such as permissions, labels and size estimates come from that
 * definition when one exists. The running number in the third value continues above the highest
 * value read during the pass-through phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Draritix.Data.Interfaces;
using Draritix.Basics;
using Draritix.Command;
using Draritix.Data.ProviderShared;
using Draritix.Data.Providers.Abstraction;
using Draritix.Data.Providers.Extensions;
using Draritix.Data.Providers.Http;
using Draritix.SpreadsheeParsing;
using Draritix.UserInterface;

using Microsoft.OData.Edm;
using Newtonsoft.Json;

using Draritix.Data.Common;
using Draritix.Data.ProviderShared.Http;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// An OData provider.
/// </summary>
public abstract partial class ODataProvider : HttpBasedProvider
{
    /// <summary>
    /// Retrieves the dynamic data container information.
    /// </summary>
    /// <param name="globalState">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The execution step.</param>
    /// <returns>The rows with table information.</returns>
    public IEnumerable<ISparseArray> GetTableInformation(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep)
    {
        // Holds the highest value seen at index 1 of the pass-through rows; it stays 0 when
        // GetTableMetadata yields nothing.
        var currentTableCount = 0;

        foreach (var _tableArray in GetTableMetadata(globalState, executionOptions, sqlExecutionStep))
        {
            var currentTable = _tableArray;
            // ConvertToInt32 gives a nullable value; a null result makes the comparison below
            // false, so it never lowers or resets the maximum.
            var tableCount = DataUtility.ConvertToInt32(globalState, executionOptions, currentTable[1]);

            yield return currentTable;

            if (tableCount > currentTableCount)
            {
                currentTableCount = tableCount.Value;
            }
        }

        // Example: pass-through rows holding 3 and 7 give 8 here, and with no rows numbering
        // starts at 1. The counter then rises once per emitted column row, not once per table.
        var nextTableCount = currentTableCount+1;

        // Only definitions with a non-empty service URL are kept, keyed by that URL, so that
        // entities derived from metadata can be matched back to them.
        var availableObjectDefinitions =
            GetDataContainerMetadata(globalState, executionOptions, sqlExecutionStep)
               .Where(
                    o =>
                        !string.IsNullOrEmpty(o.Value.DataContainerServiceUrl))
               .ToDictionarySafe(
                    globalState,
                    executionOptions,
                    o => o.Value.DataContainerServiceUrl!, v => (v.Value as ODataObjectDefinition)!);

        // Regroups the definitions by URL ignoring case, so several definitions sharing a URL
        // become one array and lookups succeed regardless of casing; each array entry yields its
        // own full set of column rows below.
        var availableObjectDefinitionsDistinct =
            availableObjectDefinitions
               .Values
               .GroupBy(
                   m =>
                       m.DataContainerServiceUrl!,
                   StringComparer.OrdinalIgnoreCase)
               .ToDictionarySafe(
                   globalState,
                   executionOptions,
                   m => m.Key,
                   m => m.ToArray(),
                   StringComparer.OrdinalIgnoreCase);

        // Distinct drops repeated endpoint tuples, so an endpoint with the same salt and highest
        // service URL is read only once.
        var metadataEndpoints =
            GetMetadataEndpoints(
                    globalState,
                    executionOptions,
                    availableObjectDefinitions)
               .Distinct();

        foreach (var metadataEndpoint in metadataEndpoints)
        {
            var metadataEndpoint1 = metadataEndpoint.Item1;
            var metadataEndpointSalt = metadataEndpoint.Item2;
            var metadataEndpointHighestServiceUrl = metadataEndpoint.Item3;
            var tableNamePrefix = DataContainerAlias;

            // The cache key combines the salt and the highest service URL, and the metadata cache
            // settings are cloned and merged with an absolute cache type before use.
            var edmEntityInformations =
                RetrieveMetadataFromUrl(
                    globalState,
                    executionOptions,
                    sqlExecutionStep,
                    metadataEndpoint1,
                    $"Metadata{metadataEndpointSalt}{metadataEndpointHighestServiceUrl}",
                    GetMetadataCacheSettings(globalState, executionOptions)
                       .CloneAndMerge(executionOptions, CacheType.Absolute),
                    GetTableNameFuncs(globalState, executionOptions),
                    5);

            foreach (var edmEntityInformation in edmEntityInformations)
            {
                // Per-property settings for this entity, looked up by salt and entity name; a null
                // result is handled by the null-conditional lookup for customName.
                var propertyProperties =
                    GetPropertyProperties(
                            globalState,
                            executionOptions,
                            metadataEndpointSalt,
                            edmEntityInformation.Name);

                // Entities without a field list produce no rows at all, not even a row for the
                // table itself.
                if (edmEntityInformation.Fields != null)
                {
                    DraritixTrace.WriteLine(
                        globalState,
                        executionOptions,
                        $"Add {edmEntityInformation.Fields.Count:N0} column definitions for object '{edmEntityInformation.Name}'.",
                        "itgenoda412");

                    // Construct service URL for which query and properties have to match.
                    var serviceUrl = $"{metadataEndpoint1.Replace("$metadata", edmEntityInformation.Name)}";
                    // Example of the URL above: endpoint 'svc/$metadata' with entity 'Orders'
                    // gives 'svc/Orders', which is the key looked up in the grouped definitions.
                    var tableNameCallSafe = edmEntityInformation.Name;
                    var tableNamePrimarykey = edmEntityInformation.PrimaryKey;
                    var tableTable_Type = edmEntityInformation.ObjectType;

                    // The flag is true when the lookup fails, despite its name; it is written into
                    // each row as the thirty-eighth value, marking a column whose table had no
                    // registered definition.
                    var selfLinkDefined = !availableObjectDefinitionsDistinct.TryGetValue(serviceUrl, out var objectDefinitions);

                    if (selfLinkDefined)
                    {
                        // Second attempt for definitions registered with 'beta/' before the
                        // '{division}/' segment, e.g. 'x/{division}/Orders' becomes
                        // 'x/beta/{division}/Orders'.
                        var serviceUrlWithoutDivison = serviceUrl.Replace("{division}/", "beta/{division}/");

                        selfLinkDefined = !availableObjectDefinitionsDistinct.TryGetValue(serviceUrlWithoutDivison, out objectDefinitions);

                        if (selfLinkDefined)
                        {
                            DraritixTrace.WriteLine(
                                globalState,
                                executionOptions,
                                $"Could not find object information for entity '{edmEntityInformation.Name}' with call safe name '{tableNameCallSafe}'.",
                                "itgenoda413");
                        }
                    }

                    // A failed TryGetValue leaves the array null; a single null element keeps the
                    // loop below running once, so columns are still emitted with table-level
                    // values null and updatable forced true.
                    if (objectDefinitions == null)
                    {
                        DraritixTrace.WriteLine(
                            globalState,
                            executionOptions,
                            $"There is no table registered yet for the service URL '{serviceUrl}'.",
                            "itgenoda414");

                        objectDefinitions = new ODataObjectDefinition[1];
                    }

                    foreach (var objectDefinition in objectDefinitions)
                    {
                        // Resolves the table name, table type and extended description from the
                        // URL, salt and entity name; tableName fills both the sixteenth and
                        // twenty-third values.
                        GetObjectName(
                            globalState,
                            executionOptions,
                            serviceUrl,
                            metadataEndpointSalt,
                            metadataEndpointHighestServiceUrl,
                            tableNameCallSafe,
                            out var tableType,
                            out var extendedDescription,
                            out var tableName);

                        foreach (var propertyMetadataRow in edmEntityInformation.Fields)
                        {
                            // A column counts as updatable when there is no definition, or when
                            // the definition's field list has no field with exactly this name
                            // (case-sensitive ==); a column that the definition lists is treated
                            // as not updatable.
                            var updatable =
                                objectDefinition == null
                                || !objectDefinition
                                       .GetFields(globalState, executionOptions, sqlExecutionStep)
                                       .Where(c => c.Name == propertyMetadataRow.Name)
                                       .Any();

                            // customName is used only as the IfNullOrEmpty alternative for the
                            // field's documentation.
                            var customName =
                                propertyProperties?.TryGetValue(propertyMetadataRow.Name, out var config) == true
                                    ? config
                                    : null;

                            // The initializer supplies exactly 41 values to match the declared
                            // size, including two fixed null positions. Table type, select URL and
                            // primary key fall back to the entity metadata or the built service
                            // URL when the definition is null or lacks them.
                            yield return new SparseArray(globalState, executionOptions, 41)
                            {
                                tableNamePrefix,
                                ObjectId,
                                nextTableCount,
                                propertyMetadataRow.Name,
                                propertyMetadataRow.Nullable,
                                propertyMetadataRow.DatabaseDataType,
                                propertyMetadataRow.LabelSingular,
                                propertyMetadataRow.Documentation.IfNullOrEmpty(customName),
                                propertyMetadataRow.Precision,
                                propertyMetadataRow.Scale,
                                propertyMetadataRow.MaximumLengthCharacters,
                                propertyMetadataRow.DotnetDataType,
                                null,
                                null,
                                updatable,
                                tableName,
                                objectDefinition?.TableType.IfNullOrEmpty(tableTable_Type),
                                objectDefinition?.Description,
                                objectDefinition?.Documentation,
                                objectDefinition?.Example,
                                objectDefinition?.EstimatedNumberOfRows,
                                objectDefinition?.EstimatedSizeBytes,
                                tableName,
                                objectDefinition?.CanDelete,
                                objectDefinition?.CanInsert,
                                objectDefinition?.CanSelect,
                                objectDefinition?.CanUpdate,
                                extendedDescription,
                                objectDefinition?.CreationDateUtc,
                                objectDefinition?.IsPartitionSpecific,
                                objectDefinition?.LabelList,
                                objectDefinition?.LabelPlural,
                                objectDefinition?.LabelSingular,
                                objectDefinition?.LastUpdateDateUtc,
                                tableType,
                                objectDefinition?.ShortName,
                                objectDefinition?.Valid,
                                selfLinkDefined,
                                (objectDefinition?.ServiceUrlForSelect ?? serviceUrl),
                                objectDefinition?.ClientSideCacheable,
                                ExtensionMethods.IfNullOrEmpty(objectDefinition?.PrimaryKeyField, tableNamePrimarykey)
                            };

                            // Advanced after every yielded row, so each column of each definition
                            // gets its own number; an entity with three fields and two definitions
                            // uses six numbers.
                            nextTableCount++;
                        }
                    }
                }
            }
        }
    }
}
