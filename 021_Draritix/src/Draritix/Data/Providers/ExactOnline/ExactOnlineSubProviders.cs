using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// What the combined Exact Online provider asks of each of its sub-providers and that neither IConnectionDataProvider
/// nor a provider base of the build declares (ExactOnlineProvider.PartitionSelection.cs, .SubscriptionsAndRoutines.cs): declared absent, as no file
/// holds a sub-provider's own answer.
/// </summary>
internal static class ExactOnlineSubProviders
{
  /// <summary>
  /// The partitions a sub-provider used, per billing ID, reference and attribute: no sub-provider records them, so
  /// none.
  /// </summary>
  internal static ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<string, string>>> GetPartitionsUsedPerBillingIdAndReference(this IConnectionDataProvider provider, GlobalState owner, ExecutionOptions executionOptions)
    => new ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<string, string>>>();

  /// <summary>
  /// Metadata a sub-provider derives from its database: none (the combined provider skips a sub-provider without it).
  /// </summary>
  internal static DataContainerMetadata GetDatabaseDerivedMetadata(this IConnectionDataProvider provider, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    => null;
}
