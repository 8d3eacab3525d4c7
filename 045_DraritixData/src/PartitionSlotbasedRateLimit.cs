using System.Collections.Concurrent;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;



/// <summary>
/// Slot-based rate limit per partition.
/// </summary>
public class PartitionSlotbasedRateLimit : ConcurrentDictionary<string, SlotbasedRateLimit>
{
  /// <summary>
  /// Duration period in milliseconds.
  /// </summary>
  public double DurationPeriodMs { get; set; }

  /// <summary>
  /// Duration period specification in milliseconds.
  /// </summary>
  public double DurationPeriodSpecificationMs { get; set; }

  /// <summary>
  /// Number of slots in the period.
  /// </summary>
  public long? NumberOfSlotsInPeriod { get; set; }

  /// <summary>
  /// Number of slots in the period specification.
  /// </summary>
  public long? NumberOfSlotsInPeriodSpecification { get; set; }

  /// <summary>
  /// Label to help a human.
  /// </summary>
  public string Label { get; private set; }

  /// <summary>
  /// Creates a slot-based rate limit per partition.
  /// </summary>
  /// <param name="owner">Global state of the Draritix Agent.</param>
  /// <param name="executionOptions">Global options of the execution.</param>
  /// <param name="durationPeriodMs">Duration period in milliseconds.</param>
  /// <param name="durationPeriodSpecificationMs">Duration period of the specification in milliseconds.</param>
  /// <param name="numberOfSlotsInPeriod">Number of slots in each period of the duration. Zero is a special scenario to block any call.</param>
  /// <param name="numberOfSlotsInPeriodSpecification">Number of slots in each period of the duration according to the specification.</param>
  /// <param name="label">Label to help a human.</param>
  /// <exception cref="DraritixException">Exception if the number of slots is negative.</exception>
  public PartitionSlotbasedRateLimit (
   GlobalState                 owner
  , ExecutionOptions executionOptions
  , double                    durationPeriodMs
  , double                    durationPeriodSpecificationMs
  , long?                     numberOfSlotsInPeriod
  , long?                     numberOfSlotsInPeriodSpecification
  , string                    label
  )
  {
    // A null slot count passes this check, because comparing null with 0 is false. Zero is allowed
    // and blocks every call. The specification count is not checked here.
    if (numberOfSlotsInPeriod < 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpst001", "Number of slots in period must be positive or zero.");
    }

    // These values are read when each partition limiter is created. Changing them later affects
    // only partitions added after the change, not limiters already stored.
    DurationPeriodMs                    = durationPeriodMs;
    DurationPeriodSpecificationMs       = durationPeriodSpecificationMs;
    NumberOfSlotsInPeriod               = numberOfSlotsInPeriod;
    NumberOfSlotsInPeriodSpecification  = numberOfSlotsInPeriodSpecification;
    Label                               = label;
  }

  /// <summary>
  /// Gets the partition limiter or adds in case it is not present.
  /// </summary>
  public SlotbasedRateLimit GetOrAddPartition (GlobalState owner, ExecutionOptions executionOptions, Partition partition)
  {
    // This is checked before partition.Code is read, so a missing partition raises itgenpst002
    // instead of a null reference error.
    if (partition == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenpst002", "Missing partition.");
    }

    string partitionCode = partition.Code;

    return
      GetOrAddPartition (owner, executionOptions, partitionCode, partition.Label);
  }

  private SlotbasedRateLimit PartitionSlotbasedRateLimit_AddValueFactory
  (GlobalState owner, ExecutionOptions executionOptions, string partitionCode, string partitionLabel)
  {
    // The partition limiter's label joins both labels. For example, Label "Graph" and partition
    // label "Tenant A" give "Graph - Tenant A". A null partition label leaves "Graph - ".
    string partitionLabelCompound = $"{Label} - {partitionLabel}";

    return
      new SlotbasedRateLimit (owner, executionOptions, SlotbasedRateLimitType.Partition, partitionCode, DurationPeriodMs, DurationPeriodSpecificationMs, NumberOfSlotsInPeriod, NumberOfSlotsInPeriodSpecification, partitionLabelCompound);
  }

  /// <summary>
  /// Gets the partition limiter or adds in case it is not present.
  /// </summary>
  public SlotbasedRateLimit GetOrAddPartition (GlobalState owner, ExecutionOptions executionOptions, string partitionCode, string partitionLabel)
  {
    // A null or empty code maps to "DEFAULT", so all unnamed partitions share one limiter. Without
    // this, a null key would make GetOrAdd throw.
    if (string.IsNullOrEmpty (partitionCode))
    {
      partitionCode = "DEFAULT";
    }

    // GetOrAdd may run the factory more than once when threads race on a new code, but only one
    // limiter is stored and returned to all callers. The factory uses the captured partitionCode,
    // which equals the key after the mapping to "DEFAULT".
    SlotbasedRateLimit result =
      GetOrAdd
      (
       partitionCode
      ,owningPartitionCode => PartitionSlotbasedRateLimit_AddValueFactory (owner, executionOptions, partitionCode, partitionLabel)
      );

    return result;
  }

  /// <summary>
  /// Produces a rate limit trace log for the partition.
  /// </summary>
  /// <param name="owner">Global state of the Draritix Agent.</param>
  /// <param name="executionOptions">Global options of the execution.</param>
  /// <param name="partitionCode">Code of the partition.</param>
  /// <param name="dataContainerId">Data container id identifying the resource or provider verified for changed rate limits.</param>
  public void LogToTrace
  (
    GlobalState owner,
    ExecutionOptions  executionOptions,
    string partitionCode
  , string dataContainerId
  )
  {
    // "DEFAULT" is not substituted here, so an empty code logs nothing. To trace the shared
    // limiter, pass "DEFAULT" explicitly. A code with no limiter yet also logs nothing.
    if (!string.IsNullOrEmpty (partitionCode))
    {
      if (TryGetValue (partitionCode, out SlotbasedRateLimit rateLimitPartition))
      {
        string traceText =
          $"Slot-based rate limiter for partition '{partitionCode}' ({rateLimitPartition.Label}) on '{dataContainerId}': duration {rateLimitPartition.DurationPeriodMs:N0} ms for {rateLimitPartition.NumberOfSlotsInPeriod:N0} slots, first free slot {rateLimitPartition.FirstFreeSlot:N0}, slots hit {rateLimitPartition.SlotsHit:N0}, total sleep count {rateLimitPartition.TotalSleepCnt:N0} during {rateLimitPartition.TotalSleepDurationMs:N0} ms, previous sleep at {rateLimitPartition.PreviousSleepStartUtc} for {rateLimitPartition.PreviousSleepDurationMs:N0} ms with context '{rateLimitPartition.PreviousSleepDurationMs}', slot 0 last hit at {rateLimitPartition.PreviousHitSlot0Utc}, last sleep at {rateLimitPartition.LastSleepStartUtc} for {rateLimitPartition.LastSleepDurationMs:N0} ms with context '{rateLimitPartition.LastSleepContext}', last hit slot 0 at {rateLimitPartition.LastHitSlot0Utc} (UTC).";

        DraritixTrace.WriteLine
          (
            owner,
            executionOptions,
           traceText,
           "itgenpst003",
           LoggingLevel.Warning,
           tags: LoggingTags.RateLimiter
          );

          // There is one entry per slot, numbered by its position. Times are formatted as
          // day-month-year with five fraction digits, for example "03-02-2025 14:05:09.12345". A
          // slot without a start moment shows nothing after its colon.
          string slotDetails = StringifyFormat.JoinNull (", ", rateLimitPartition.SlotStartMomentsUtc.Select ((utcDate, index) =>
            $"Slot #{index}: {utcDate?.ToString ("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}"
          ));

          // This line is written separately after the summary line, so a reader can filter the
          // summary by itgenpst003 without the per-slot detail.
          DraritixTrace.WriteLine
          (
            owner,
            executionOptions,
            $"Slot details for partition '{partitionCode}' on '{dataContainerId}': {slotDetails}",
            "itgenpst004",
            LoggingLevel.Warning,
            tags: LoggingTags.RateLimiter
          );
      }
    }
  }
}
