/*
 * Builds the full table, column and foreign-key metadata for the CBS statistics service, and
 * returns the cached copy when the cache has one. On a cache miss it downloads the list of data
 * sets, reduces it to one entry per data product, then fetches each product's tables in parallel
 * and drops those whose output status is marked obsolete. GetMetadataForDataSet describes each
 * remaining table into dataContainerMetadata. The relationship keys of every table are then
 * fetched and attached as foreign keys to the source tables they resolve to. Finally the container
 * is frozen, time-stamped and stored in the cache before it is returned.
 */
using System.Data;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.OData.Metadata;

namespace Draritix.Data.Providers.CbsNl;

/// <summary>
/// ADO.NET provider for Statistics Netherlands (Centraal Bureau voor de Statistiek, CBS).
///
/// </summary> 
public partial class CbsNlProvider : ODataV2ProviderBase
{
    /// <summary>
    /// Returns the metadata of the whole container.
    /// </summary>
    public override ConnectorMetadata GetMetadata(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep sqlExecutionStep, string? defaultCatalog, DataContainerMetadata dataContainerMetadata, string? filter, out ExecutionStatistics statistics)
    {
        // The out statistics are assigned here and not touched again; download counts reach the
        // caller through totalStatistics inside the returned ConnectorMetadata instead.
        statistics = new ExecutionStatistics(); // Stays 0.

        // Retrieve metadata from cache.
        {
            // A cache hit returns at once and skips every download below; the statistics out value
            // from the cache lookup is discarded.
            var cachedResult =
                TryGetMetadataFromCache(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    defaultCatalog,
                    dataContainerMetadata,
                    filter,
                    out _);

            if (cachedResult != null)
            {
                return (ConnectorMetadata)cachedResult;
            }
        }

        // When each data product's tables are listed, tables whose OutputStatus is in this set are
        // dropped, while tables with no OutputStatus are kept.
        var obsoletedOutputStatus =
            new HashSet<string>(new[]
            {
                "WijzigingReeds"
            });

        // The data set list is fetched directly from this alternate base address, and its entries
        // supply the addresses used by the later stages.
        string metadataUrlBaseUri = GetMetadataUrlAlternateBaseUri(owner, executionOptions, dataContainerMetadata);

        const string queryName = "sources";

        QueryObject queryObject =
            GetQueryObject(
                owner,
                executionOptions,
                queryName,
                false,
                DataContainerType.Metadata,
                sqlExecutionStep
            );

        Spn.Log(
            owner,
            executionOptions,
            $"{this.SpnContext}-GetMetadata",
            "Retrieving list of data sets and foreign keys.",
            null,
            null
        );

        // Built once from an empty clause and shared by all three download stages.
        var parameters = GetParametersFromWhereClause([]);

        // Only this first download keeps its statistics, and these become the totals that are
        // cached and returned at the end.
        IEnumerable<CbsDataSetMetadata?>? dataSetsMetadata =
            GetAndDeserializeJson<CbsDataSetMetadata>(
                owner,
                executionOptions,
                sqlExecutionStep,
                metadataUrlBaseUri,
                null,
                queryObject,
                null,
                GetMetadataCacheSettings(
                        owner,
                        executionOptions)
                    .CloneAndMerge(
                        owner,
                        executionOptions,
                        CacheType.Metadata,
                        IsPublicDataSource
                    ),
                true,
                false,
                parameters,
                out ExecutionStatistics metadataDownloadStatistics,
                "Datasets",
                null,
                null
            );

        // Each identifier is cut after its last slash to get the data product. For example,
        // "a/b/c" gives LastIndexOf 3 and Substring(0, 4) = "a/b/". Rows are grouped by that
        // prefix so each product is fetched once. A missing Round counts as "0", the largest round
        // is kept by string comparison, and the products are sorted by key.
        var dataSetUrisAndTitles =
            (dataSetsMetadata ?? Array.Empty<CbsDataSetMetadata?>())
            .Where(x => x is not null)
            .Select(x => x!)
            .Select(
                x => (DataProductIdentifier: x.Identifier!
                    .Substring(0, x.Identifier.LastIndexOf("/", StringComparison.Ordinal) + 1),
                    DataSetRound: x.Round ?? "0") // Or anything else without impact on sorting, empty string has impact.
            )
            .GroupBy(x => x.DataProductIdentifier)
            .Select(x => (
                    x.Key,
                    x.Max(y => y.DataSetRound)
                )
            )
            .OrderBy(x => x.Key);


        // Runs lazily in parallel over the data products. Each lambda builds its own QueryObject
        // and fetches that product's tables. The parallel merge does not keep the sorted product
        // order, and each product contributes at most GetTestCaseMaxRows tables after the status
        // filter.
        var allTables =
            dataSetUrisAndTitles
                .AsParallel()
                .SelectMany(dataSet => {
                    QueryObject queryObject = GetQueryObject(
                        owner,
                        executionOptions,
                        queryName,
                        false,
                        DataContainerType.Metadata,
                        sqlExecutionStep);

                    var dataSetTables =
                        GetAndDeserializeJson<CbsDataSetMetadata>(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                dataSet.Key,
                                null,
                                queryObject,
                                null,
                                GetMetadataCacheSettings(
                                        owner,
                                        executionOptions)
                                    .CloneAndMerge(
                                        owner,
                                        executionOptions,
                                        CacheType.Metadata,
                                        IsPublicDataSource
                                    ),
                                true,
                                false,
                                parameters,
                                out _,
                                "Tables",
                                null,
                                null)
                            ?.value
                        ?? [];

                    return dataSetTables
                        .Where(x => x.OutputStatus == null || !obsoletedOutputStatus.Contains(x.OutputStatus))
                        .Select(table => (
                            dataSet.Key,
                            table
                        ))
                        .Take(executionOptions.GetTestCaseMaxRows());
                }
                )
            ;

        (string DataProductIdentifier, CbsTableMetadata TableResult)[]
            allTablesList =
                allTables
                    .ToArray();

        // The ToArray above runs the parallel query once, so this pass and the foreign-key pass
        // share one table list without downloading it again. A table's address is the product plus
        // the table identifier plus a slash, for example "a/b/" and "T1" give "a/b/T1/".
        allTablesList
            .AsParallel()
            .ForAll(
                dataSet =>
                {
                    // Any failure except ValidationException is rewrapped with the table
                    // identifier and output status, and ForAll surfaces exceptions thrown inside
                    // it as an AggregateException.
                    try
                    {
                        GetMetadataForDataSet(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            defaultCatalog,
                            $"{dataSet.DataProductIdentifier}{dataSet.TableResult.Identifier}/",
                            dataSet.TableResult,
                            dataContainerMetadata);
                    }
                    catch (Exception ex) when (ex is not ValidationException)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgencmt006",
                            $"Can not retrieve metadata for CBS data set '{dataSet.TableResult.Identifier}' (status '{dataSet.TableResult.OutputStatus}')."
                            , null, null, null, ex);
                    }
                }
            );

        // Maps each source table name to its foreign keys, fetched per table from the
        // relationship-keys query at the same address used above. Resolution runs against
        // dataContainerMetadata only after the previous pass has finished for every table.
        Dictionary<string, List<ForeignKeyDefinition>> foreignKeysByTable =
            allTablesList
                .AsParallel()
                .SelectMany(dataSet =>
                {
                    QueryObject queryObject = GetQueryObject(
                        owner,
                        executionOptions,
                        "relationship-keys",
                        false,
                        DataContainerType.Metadata,
                        sqlExecutionStep);

                    // relationship-keys offer no OutputStatus.
                    IEnumerable<CbsRelationshipEntryModel> relationKeys =
                        GetAndDeserializeJson<CbsRelationshipKeysModel>(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                $"{dataSet.DataProductIdentifier}{dataSet.TableResult.Identifier}/",
                                null,
                                queryObject,
                                null,
                                GetMetadataCacheSettings(
                                        owner,
                                        executionOptions)
                                    .CloneAndMerge(
                                        owner,
                                        executionOptions,
                                        CacheType.Metadata,
                                        IsPublicDataSource
                                    ),
                                true,
                                false,
                                parameters,
                                out _,
                                null,
                                null,
                                null)
                            ?.value
                        ?? Array.Empty<CbsRelationshipEntryModel>();

                    // A key whose source table cannot be resolved becomes (null, null) and is
                    // filtered out after the SelectMany. The grouping therefore only sees resolved
                    // names, and each name becomes one dictionary key holding all of its foreign
                    // keys.
                    return relationKeys
                        .Select(
                            fKey =>
                            {
                                // Sources may be removed.
                                if (dataContainerMetadata.TryResolveReferencedTable(
                                        owner, defaultCatalog, null, fKey.SourceTableIdentifier!, false,
                                        out DatabaseTable? sourceTable))
                                {
                                    // Finds the column whose SourceColumn attribute matches the
                                    // key's source column name, ignoring case, and takes its Name;
                                    // with no match the name is null.
                                    string? sourceKeyColumnName = sourceTable
                                        ?.GetColumns(owner, executionOptions, dataContainerMetadata).Where(
                                            c =>
                                                c.DataTransferObject?.TryGetAttribute("SourceColumn", out var linkName) == true &&
                                                linkName.Equals(fKey.SourceColumnName, StringComparison.OrdinalIgnoreCase)
                                        )
                                        .Select(c => c.Name)
                                        .FirstOrDefault();

                                    // The key is copied with SourceColumnName replaced by the
                                    // local column name, so the fetched entry itself is not
                                    // modified.
                                    return (sourceTable?.Name, fKey with { SourceColumnName = sourceKeyColumnName });
                                }
                                else
                                {
                                    return (null, null);
                                }
                            }
                        )
                    ;
                }
                )
                .Where(kv => kv.Item1 != null)
                .GroupBy(kv => kv.Item1!)
                .Select(
                    kv =>
                        new KeyValuePair<string, List<ForeignKeyDefinition>>(kv.Key,
                            kv.Select(kv2 => kv2.Item2!).ToList())
                )
                .ToDictionary();

        // The counts are read after both parallel passes, so they cover every table in the
        // container and every resolved foreign key.
        Spn.Log(
            owner,
            executionOptions,
            $"{SpnContext}-GetMetadata",
            null,
            null,
            $"Retrieved metadata for all tables and columns from cbs.nl, resulting in '{dataContainerMetadata?.Tables.Count}' tables and  '{foreignKeysByTable.Sum(x => x.Value.Count())}' foreign keys."
        );

        Spn.Log(
            owner,
            executionOptions,
            $"{this.SpnContext}-GetMetadata",
            "Marking data and metadata as stale since after metadata retrieval.",
            null,
            null
        );

        // Tables without an entry in foreignKeysByTable keep their current ForeignKeyDefinitions.
        // Keys are attached before Freeze and before StoreMetadataInCache, so the object that gets
        // cached carries them.
        if (dataContainerMetadata != null)
        {
            foreach (DatabaseTable table in dataContainerMetadata.Tables)
            {
                if (foreignKeysByTable.TryGetValue(table.Name, out List<ForeignKeyDefinition>? definitions))
                {
                    table.ForeignKeyDefinitions = definitions;
                }
            }

            dataContainerMetadata.Freeze(owner);
            dataContainerMetadata.CacheRetrievalTimestamp = DateTime.UtcNow;
        }

        // The per-product and per-table downloads discard their statistics, so only the data set
        // list download makes up these totals.
        ExecutionStatistics totalStatistics = metadataDownloadStatistics;

        StoreMetadataInCache(
            owner,
            executionOptions,
            sqlExecutionStep,
            defaultCatalog,
            dataContainerMetadata,
            filter,
            totalStatistics
        );

        // The result wraps the same container that was just passed to the cache, with an empty set
        // as its third argument.
        var result = new ConnectorMetadata(dataContainerMetadata, totalStatistics, new HashSet<string>());
        return result;
    }
}
