/*
 * Small holder classes carry the values that a predicate or per-group callback needs, so an
 * instance method can be handed on in place of a lambda. SinceDateFilter and ColumnMatcher each
 * test one item against a stored value. PartitionFilterContext holds the partition codes to keep,
 * along with the owner, execution options, provider and SQL step. DeleteBatchContext depends on
 * that context: DeleteGroup deletes one partition's webhook subscriptions through the provider.
 * Deleted counts are summed atomically into countDeleted, and failures collect in a shared bag
 * until a cap is reached.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Discretion2;
using Draritix.Basics;
using static Draritix.Basics.Helpers;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineRestProvider
    {
        /// <summary>
        /// Stores the cutoff date so that Matches can be used as a predicate over filter groups;
        /// the test itself is done by MatchesSinceFilter.
        /// </summary>
        private sealed class SinceDateFilter
        {
            public DateTime since;

            internal bool Matches(FilterGroup filterGroup)
            {
                return MatchesSinceFilter(filterGroup, since);
            }
        }

        private sealed class PartitionFilterContext
        {
            public string[] partitionCodeFilters = null!;
            public GlobalState owner = null!;
            public ExecutionOptions executionOptions = null!;
            public ExactOnlineRestProvider Provider = null!;
            public SqlExecutionStep sqlExecutionStep = null!;

            /// <summary>
            /// Enumerable.Contains uses default string equality, which is ordinal and
            /// case-sensitive, so "ABC" does not match "abc"; the filters array must be set before
            /// this is called.
            /// </summary>
            internal bool MatchesPartition(Partition partition)
            {
                return partitionCodeFilters.Contains(partition.Code);
            }
        }

        private sealed class DeleteBatchContext
        {
            public EntityFieldCollection fields = null!;
            /// <summary>
            /// Changed only through Interlocked.Add, so DeleteGroup calls running at the same time
            /// on one context still produce an exact total.
            /// </summary>
            public long countDeleted;
            public DatabaseColumn idField = null!;
            public ConcurrentBag<Exception> exceptions = null!;
            /// <summary>
            /// Once the error bag holds this many exceptions, all of them are thrown together; a
            /// value of 0 or 1 makes the first failure throw.
            /// </summary>
            public int maxErrorsToCollect;
            public PartitionFilterContext FilterContext = null!;

            /// <summary>
            /// Delete the webhook subscriptions of one partition.
            /// </summary>
            internal void DeleteGroup(IGrouping<string, WebhookSubscription> group, long index)
            {
                var partitionCode = group.Key;

                // The CreatorId values of every subscription in the group become the list for an
                // In filter on idField; duplicate ids are kept as they are.
                var ids = group.Select(aSubscription => aSubscription.CreatorId).ToArray();

                var queryObject = new QueryObject();

                queryObject.AddFilter(
                    FilterContext.owner,
                    FilterContext.executionOptions,
                    idField,
                    CompareOperator.In,
                    ids,
                    null,
                    LogicalOperator.And,
                    EquationOperation.None);

                try
                {
                    // The per-partition settings are set on this clone, not on
                    // FilterContext.executionOptions, which the error path below still uses.
                    var executionOptionsPartition = FilterContext.executionOptions.Clone(FilterContext.owner, FilterContext.executionOptions, "DisableWebhooks");

                    // Restricts the delete to the group's own partition, applies it even outside
                    // the current context, and turns off both cache sources.
                    executionOptionsPartition.Partitions = new string[] { partitionCode };
                    executionOptionsPartition.ForcePartitionsOutOfContext = true;
                    executionOptionsPartition.RetrieveFromHttpMemoryCache = false;
                    executionOptionsPartition.RetrieveFromDiskCache = false;

                    // Item2 of the tuple that Delete returns is the number of rows deleted.
                    var deleted =
                        FilterContext.Provider.Delete(
                            FilterContext.owner,
                            executionOptionsPartition,
                            FilterContext.sqlExecutionStep,
                            fields,
                            queryObject).Item2;

                    Interlocked.Add(ref countDeleted, deleted);
                }
                catch (Exception exception)
                {
                    // The failure is wrapped with the ids joined by ", " and the partition code,
                    // and the original exception is kept as the inner one; for example, ids 5 and
                    // 7 in partition "100" produce "5, 7" and "100" in the message.
                    var validationException =
                        new ValidationException(
                            FilterContext.owner,
                            FilterContext.executionOptions,
                            "itgeneor136",
                            FormatSafe(
                                Translations.GetTranslationOfKey(FilterContext.owner, FilterContext.executionOptions, "fenladex_sql_eor136_user_message_par2"),
                                JoinNull(", ", ids),
                                partitionCode),
                            null,
                            null,
                            null,
                            exception);

                    exceptions.Add(validationException);

                    // Count is read after the Add. With a cap of 3, the third failure throws all
                    // three exceptions; below the cap the method returns and other groups carry
                    // on.
                    if (exceptions.Count >= maxErrorsToCollect)
                    {
                        ErrorConstants.ThrowOneOrMoreExceptions(FilterContext.owner, FilterContext.executionOptions, exceptions.ToList());
                    }
                }
            }
        }

        private sealed class ColumnMatcher
        {
            public ColumnDescriptor site = null!;

            /// <summary>
            /// The comparison is ordinal and ignores case, so "Code" matches "CODE"; MatchesName
            /// does the same test against Name2.
            /// </summary>
            internal bool MatchesAlternateName(JsonDatabaseColumnDefinition column)
            {
                return string.Equals(column.Name, site.Descriptor.AlternateName, StringComparison.OrdinalIgnoreCase);
            }

            internal bool MatchesName(JsonDatabaseColumnDefinition column)
            {
                return string.Equals(column.Name, site.Descriptor.Name2, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
