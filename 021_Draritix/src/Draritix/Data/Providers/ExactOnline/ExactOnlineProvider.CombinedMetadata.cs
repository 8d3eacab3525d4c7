using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The combined provider's metadata of its sub-providers, as its fragments read it, declared by no file; written from
// its callers: the definitions that InitializeLazyMetadata (ExactOnlineProvider.12.cs) registers on first use,
// loaded by EnsureMetadataLoaded (ExactOnlineProvider.15.cs).
public partial class ExactOnlineProvider
{
  /// <summary>
  /// The object definitions of the sub-providers, each with the sub-provider it came from.
  /// </summary>
  private CombinedDataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    EnsureMetadataLoaded(owner, executionOptions, sqlExecutionStep);

    return combinedMetadata;
  }
}
