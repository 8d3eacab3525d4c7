using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Asks the provider of a table for aggregates, so that the rows need not be fetched and
/// aggregated by the engine.
/// </summary>
internal static class DataSourceAggregationRecipes
{
    /// <summary>
    /// Asks the provider of the table for all groups of the aggregates at once, with the filters of
    /// the query. Null when the aggregates can not be asked of the provider: the data cache may act
    /// on the result, a filter can not be handed to the provider, the table rotates over several
    /// data containers or the provider can not group; the caller then fetches the rows and groups
    /// them itself.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="objectDefinition">Table read.</param>
    /// <param name="executionHints">Execution hints of the table.</param>
    /// <param name="forwardFiltersToDataContainers">Whether filters are handed to providers.</param>
    /// <param name="getBorrowedProvider">Gives the provider of the data container holding all rows; null when the rows are spread over several.</param>
    /// <param name="queryObject">Filters of the query.</param>
    /// <param name="stripForProjectionLocalisation">Expresses the filters in the columns of the table, without alias.</param>
    /// <param name="projectAway">Leaves out the filters on columns the table does not have.</param>
    /// <param name="groupingColumns">Columns to group by.</param>
    /// <param name="aggregateRequests">Aggregates to compute per group.</param>
    /// <returns>One array per group; null when the aggregates can not be asked of the provider.</returns>
    internal static IReadOnlyList<object[]> TryGetGroupedAggregates(
        GlobalState                                   owner,
        ExecutionOptions                              executionOptions,
        SqlExecutionStep                              sqlExecutionStep,
        IProviderManager                              manager,
        ObjectDefinition                              objectDefinition,
        ExecutionHints                                executionHints,
        bool                                          forwardFiltersToDataContainers,
        Func<IDataProvider>                           getBorrowedProvider,
        QueryObject                                   queryObject,
        Func<QueryObject, QueryObject>                stripForProjectionLocalisation,
        Func<QueryObject, HashSet<string>, QueryObject> projectAway,
        DatabaseColumn[]                              groupingColumns,
        AggregateRequest[]                            aggregateRequests)
    {
        var entityFields = new DynamicEntityFieldCollection(owner, executionOptions, sqlExecutionStep, objectDefinition);

        try
        {
            if (executionHints != null)
            {
                foreach (var hint in executionHints)
                {
                    if (hint is HttpDiskCacheExecutionHint httpDiskCacheExecutionHint)
                    {
                        httpDiskCacheExecutionHint.Configure(owner, ref executionOptions);
                    }
                    else if (hint is HttpMemoryCacheExecutionHint httpMemoryCacheExecutionHint)
                    {
                        httpMemoryCacheExecutionHint.Configure(owner, ref executionOptions);
                    }
                }
            }

            if (OperationalDataStoreExecutionHint.MayActOnResult(owner, executionOptions, sqlExecutionStep, manager, executionHints))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No grouped aggregate pushed: the Draritix Data Cache may act on this result.", "itgendid922");

                return null;
            }

            var originalFilterCount = queryObject?.FilterCount ?? 0;
            var queryObjectToUse    = queryObject;

            if (forwardFiltersToDataContainers)
            {
                queryObjectToUse = stripForProjectionLocalisation(queryObjectToUse);
            }
            else if (originalFilterCount > 0)
            {
                // The provider would group every row of the table, not the rows asked for.
                DraritixTrace.WriteLine(owner, executionOptions, "No grouped aggregate pushed: filters are not forwarded to data containers.", "itgendid923");

                return null;
            }

            var fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            queryObjectToUse = projectAway(queryObjectToUse, new HashSet<string>(fields.Select(f => f.Name), SqlUtility.ColumnNameComparer));

            // A filter lost on the way would let the provider group more rows than were asked for.
            if ((queryObjectToUse?.FilterCount ?? 0) != originalFilterCount)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No grouped aggregate pushed: {originalFilterCount - (queryObjectToUse?.FilterCount ?? 0):N0} of {originalFilterCount:N0} filter(s) did not survive the strips.", "itgendid924");

                return null;
            }

            SqlUtility.CorrectFilterValueDataTypes(owner, executionOptions, queryObjectToUse, objectDefinition, fields);

            var provider = getBorrowedProvider();

            if (provider == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No grouped aggregate pushed: the table rotates over several data containers.", "itgendid925");

                return null;
            }

            try
            {
                var (status, results) = ((IDmlProvider)provider).FetchGroupedAggregates(owner, executionOptions, sqlExecutionStep, entityFields, queryObjectToUse, null, groupingColumns, aggregateRequests);

                if (!status.IsSuccessState() || results == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No grouped aggregate pushed: provider '{provider.Name}' answered '{status}'.", "itgendid926");

                    return null;
                }

                return results;
            }
            catch (Exception ex)
            {
                provider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                throw;
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-grouped-aggregates-query-object", queryObject?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-get-grouped-aggregates-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

            throw;
        }
    }
}
