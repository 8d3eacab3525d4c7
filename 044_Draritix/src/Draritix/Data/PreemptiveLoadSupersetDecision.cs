using System.Linq;
using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// Answers whether a query on a table may be answered from a set this session already
/// holds completely, instead of calling the platform.
/// </summary>
public static class PreemptiveLoadSupersetDecision
{
    /// <summary>
    /// Whether the whole set of this object is already held complete for the partitions
    /// this query addresses, so that the query may be answered by querying what is held
    /// rather than by calling the platform.
    /// </summary>
    public static bool MayAnswerFromCompleteSet(
        GlobalState                      owner,
        ExecutionOptions                 executionOptions,
        SqlExecutionStep                 sqlExecutionStep,
        SqlEngine                        sqlEngine,
        IDataProvider                    provider,
        ObjectDefinition                 objectDefinition,
        QueryObject                      queryObject)
    {
        if (sqlEngine == null ||
            objectDefinition == null ||
            provider is not GenericProvider genericProvider)
        {
            return false;
        }

        // Every check before this point is free of cost; the partition lookup and complete-set
        // check come later because they cost more.
        var settings = sqlEngine.PreemptiveLoadSettings;

        if (!settings.Enabled)
        {
            return false;
        }

        if (!settings.UseSuperset)
        {
            return false;
        }

        // Only a query that addresses some part of the table is narrower than what is
        // held: a query with no filter of its own is the very set a complete-set answer
        // is built from.

        if (queryObject == null ||
            queryObject.FilterCount == 0)
        {
            return false;
        }

        // A query that stops after a number of rows is not answered from a complete set.

        if (queryObject?.MaximumNumberOfRows != null)
        {
            return false;
        }

        // When retrieving from the cache is explicitly not allowed, a held set is not used either.

        if (executionOptions.RetrieveFromDiskCache == false)
        {
            return false;
        }

        // The partitions are worked out per call, so a set held for other partitions does not
        // count as complete for this query.
        var partitionsToQuery = genericProvider.GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, objectDefinition);

        // A set is complete only within the maximum age the options allow and at no more than
        // SupersetMaxRows rows; rowCount is used for the trace only.
        if (!sqlEngine.PreemptiveLoadCompleteSets.IsComplete(
                owner, executionOptions, genericProvider.DataContainerId, objectDefinition,
                partitionsToQuery, executionOptions.RetrieveFromDiskCacheMaxAgeSec,
                settings.SupersetMaxRows, out var rowCount))
        {
            return false;
        }

        // The trace is written only once every check has passed, so it appears only for queries
        // that are answered from the held set.
        DraritixTrace.WriteLine(
            owner, executionOptions,
            "The filter on '" + objectDefinition.TableName + "' is not pushed to the platform: this session already holds all " + rowCount.ToString("N0") + " rows of it, so the condition is applied here and no call is made.",
            "itgenple026",
            LoggingLevel.Debug,
            providerName:              genericProvider.Name,
            tableName:                 objectDefinition.TableName,
            quantity:                  rowCount);

        return true;
    }
}
