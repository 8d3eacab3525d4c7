using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The cache settings of the combined provider's second attempts, which no file declares; written from their callers, in
// the way its fragments build theirs (a predefined setting merged for the provider, ExactOnlineProvider.Divisions.cs).
public partial class ExactOnlineProvider
{
  /// <summary>
  /// The retry of the configuration reads after a failure (accountant information and system divisions,
  /// ExactOnlineProvider.ConstructorAndOpen.cs): a forced refresh, so no cached answer is read and the fresh one is kept.
  /// </summary>
  private CacheSettings GetConfigurationMetadataCacheSettingsForForcedRefresh(GlobalState owner, ExecutionOptions executionOptions)
    => PredefinedCacheSettings.AllUserEnabledMax0MinuteSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

  /// <summary>
  /// The retry of the available features after a failure (ExactOnlineProvider.FeatureIds.cs): the least caching, so no cached
  /// answer is read.
  /// </summary>
  private CacheSettings GetMinimumMetadataCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
    => PredefinedCacheSettings.AllUserEnabledMax0MinuteSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

  /// <summary>
  /// The retry of the accountant information after a failure (ExactOnlineProvider.Accountants.cs): answers of up to seven days.
  /// </summary>
  private CacheSettings GetMax7DayCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
    => PredefinedCacheSettings.AllUserEnabledMax7DaysSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);
}
