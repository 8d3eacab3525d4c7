/*
 * Inserts one partition's row as the body of a parallel loop over partitions, with every iteration
 * sharing one InsertContext. Each call resolves and validates the partition code before inserting,
 * and counts the successful inserts.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;
using System.Threading;

namespace Draritix.Data.Providers.ActiveCampaign;

public partial class ActiveCampaignProvider
{
    private sealed class ParallelInsertState
    {
        internal void InsertRow(
            string partition,
            System.Threading.Tasks.ParallelLoopState parallelLoopState,
            long index)
        {
            var partitionCode = context.provider.GetPartitionCodeNotNull(partition, context.objectDefinition);

            context.provider.ValidatePartitionUse(context.owner, context.executionOptions, context.sqlExecutionStep, partitionCode, context.objectDefinition, context.queryObject, context.values);

            if (context.provider.InsertDataForAddedApplicationTables(context.owner, context.executionOptions, context.sqlExecutionStep, context.objectDefinition, context.allFields, partition, context.values))
            {
                // Iterations run concurrently, so the shared counter is incremented atomically
                // rather than with ++.
                Interlocked.Increment(ref successfulCount);
            }
        }

        public int successfulCount;

        public InsertContext context;
    }
}
