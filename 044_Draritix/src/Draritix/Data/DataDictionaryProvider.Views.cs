/*
 * Builds the provider's predefined views once and then reuses them. The first call to GetViews
 * takes the base provider's views, adds a set of test queries over range@datadictionary under the
 * main catalog, and caches the result in predefinedViews. Later calls return that cached
 * collection without rebuilding it.
 */
using Draritix.Basics;

namespace Draritix.Data;

public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    #region Override of GenericServiceDataProvider

    /// <summary>
    /// Lists all table-like and function-like query shapes which were available.
    /// </summary>
    /// <param name="owner">                For logging purposes, in case of tracing.</param>
    /// <param name="executionOptions">     For logging purposes, in case of tracing and profiling and caching.</param>
    /// <param name="sqlExecutionStep">     For logging purposes, in case of tracing and profiling and caching.</param>
    /// <returns>Collection of view definitions.</returns>
    public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Fast path without locking: once predefinedViews is set, every later call skips straight
        // to the return.
        if (predefinedViews is null)
        {
            // Serializes the first build so that concurrent first callers don't each build and add
            // the views.
            lock (predefinedViewsLock)
            {
                // Checked again inside the lock because another thread may have finished the build
                // while this one waited.
                if (predefinedViews is null)
                {
                    string catalogName = MainCatalog;

                    // Starts from the base provider's views, and the test queries below are added
                    // to that same collection.
                    PredefinedQueryDefinitions result = base.GetViews(owner, executionOptions, sqlExecutionStep);

                    // Test queries
                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test0Rows100Sec", false, @"
select *
from   range@datadictionary(0, preDelayMs => 100 * 1000)", null);


                    // The preDelayMs value is written as seconds times 1000, for example 1000 *
                    // 1000 = 1,000,000 ms here.
                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test0Rows1000Sec", false, @"
select *
from   range@datadictionary(0, preDelayMs => 1000 * 1000)", null);

                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test0Rows10000Sec", false, @"
select *
from   range@datadictionary(0, preDelayMs => 10000 * 1000)", null);

                    // In these views the first argument of range is the row count given in each
                    // name, here 100.
                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test100Rows1Mb100Sec", false, @"
select *
from   range@datadictionary(100, intervalMs => 1000, randomBlobSize => 10000)", null);

                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test10000Rows100Mb100Sec", false, @"
select *
from   range@datadictionary(10000, intervalMs => 10, randomBlobSize => 10000)", null);


                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test10Rows1000Mb1Sec", false, @"
select *
from   range@datadictionary(10, intervalMs => 100, randomBlobSize => 67108864)", null);

                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test1000000Rows1000Mb1Sec", false, @"
select *
from   range@datadictionary(1000000, intervalMs => 0, randomBlobSize => 1000)", null);

                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test1000000Rows1000Mb1000Sec", false, @"
select *
from   range@datadictionary(1000000, intervalMs => 1, randomBlobSize => 1000)", null);

                    result.Add(owner, executionOptions, sqlExecutionStep, catalogName, "Views", "Test1000Rows1Mb1000Sec", false, @"
select *
from   range@datadictionary(1000, intervalMs => 1000, randomBlobSize => 1000)", null);

                    // Assigned only after every view is added, so the unlocked check at the top
                    // never sees a partly filled collection.
                    predefinedViews = result;
                }
            }
        }

        // Returns the cached instance, whether it was built by this call or an earlier one.
        return predefinedViews;
    }

    #endregion Override of GenericServiceDataProvider
}
