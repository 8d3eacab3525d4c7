using System.Globalization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A provider's own default limits where the licence sets none, and the check of a new maximum discretion level, as the
/// Exact Online provider reads them from its REST provider (ExactOnlineProvider.UserAndRateLimits.cs, .DocumentRecords.cs, .AuthenticationAndSql.cs); declared by no
/// file, written from those callers.
/// </summary>
public abstract partial class GenericProvider
{
  /// <summary>
  /// Partitions a paid product may see when the licence sets no number: no file gives a provider's own, so none (null:
  /// the licence's and the brand's limits apply).
  /// </summary>
  public virtual int? DefaultMaxAvailablePartitionsPaidProduct => null;

  /// <summary>
  /// Partitions a developer's licence without a limit of its own may see: none of the provider's own (null).
  /// </summary>
  public virtual int? DefaultMaxAvailablePartitionsNoSpecificLimitDeveloper => null;

  /// <summary>
  /// Partitions a developer's licence without a limit of its own may use at a time: none of the provider's own (null).
  /// </summary>
  public virtual int? DefaultMaxUsablePartitionsNoSpecificLimitDeveloper => null;

  /// <summary>
  /// Parallel requests of a developer's licence without a limit of its own: none of the provider's own (null).
  /// </summary>
  public virtual int? DefaultMaxParallelRequestsNoSpecificLimitDeveloper => null;

  /// <summary>
  /// Partitions a freemium product may use at a time when the licence sets no number: one, as a freemium licence has
  /// one parallel request (ExactOnlineProvider.AuthenticationAndSql.cs).
  /// </summary>
  public virtual int DefaultMaxUsablePartitionsFreemiumProduct => 1;

  /// <summary>
  /// Partitions a paid product may use at a time when the licence sets no number: no file gives a provider's own, so
  /// the least, one.
  /// </summary>
  public virtual int DefaultMaxUsablePartitionsPaidProduct => 1;

  /// <summary>
  /// Checks a new value of the maximum discretion level (<see cref="DiscretionUtility.ATTRIBUTE_MAXIMUM_LEVEL"/>) before
  /// it is set: a discretion level, or its code or rank (<see cref="DiscretionUtility.TryParseLevel"/>); null leaves the
  /// level unset.
  /// </summary>
  public virtual void CheckNewMaximumDiscretionLevel(GlobalState owner, ExecutionOptions executionOptions, object value, ProviderAttributeNewValueOrigin origin)
  {
    if (value == null || value is DiscretionLevel)
    {
      return;
    }

    if (!DiscretionUtility.TryParseLevel(System.Convert.ToString(value, CultureInfo.InvariantCulture), out _))
    {
      throw new ValidationException(owner, executionOptions, "itgenddn009", $"The maximum discretion level '{value}' is not one of {string.Join(", ", DiscretionUtility.GetLevelCodes())}.");
    }
  }
}
