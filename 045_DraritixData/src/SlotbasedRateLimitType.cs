namespace Draritix.Data;


/// <summary>
/// What a slot-based rate limit is counted per.
/// </summary>
public enum SlotbasedRateLimitType
{
  Partition,

  ProviderInstance,

  Other,

  /// <summary>
  /// One limit for the whole platform.
  /// </summary>
  Platform
}
