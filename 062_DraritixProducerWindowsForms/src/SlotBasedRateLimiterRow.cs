using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// One row of the listing of the Properties of a slot-based rate limiter.
  /// </summary>
  public sealed class SlotBasedRateLimiterRow
  {
    /// <summary>
    /// Creates a row.
    /// </summary>
    /// <param name="type">Rate limiter class, e.g. SequentialConsumer.</param>
    /// <param name="code">Attribute code, e.g. numberOfSlotsInPeriod.</param>
    /// <param name="label">Human name of the attribute.</param>
    /// <param name="numberOfSlotsInPeriod">Number of slots within a duration period of a consumer, null for other types.</param>
    /// <param name="durationPeriodMs">Duration period in milliseconds.</param>
    /// <param name="firstFreeSlot">Slot shared between hitting threads and the observed limiter.</param>
    /// <param name="lastContext">Context of the last hit.</param>
    /// <param name="slotsHit">Number of slots hit with a non-negative index.</param>
    /// <param name="totalSleepCount">Total number of hits which slept.</param>
    /// <param name="totalSleepDurationMs">Total wall time spent sleeping.</param>
    /// <param name="previousSleepDurationMs">Sleep duration of the hit preceding the last one causing a sleep.</param>
    /// <param name="previousSleepStartUtc">Sleep start of that hit.</param>
    /// <param name="previousSleepContext">Context of that hit.</param>
    /// <param name="previousHitSlot0Utc">First slot used by that hit.</param>
    /// <param name="lastSleepDurationMs">Sleep duration of the last hit causing a sleep.</param>
    /// <param name="lastSleepStartUtc">Sleep start of the last hit causing a sleep.</param>
    /// <param name="lastSleepContext">Context of the last hit causing a sleep.</param>
    /// <param name="lastHitSlot0Utc">First slot used by the last hit causing a sleep.</param>
    /// <param name="slots">Reserved future slots.</param>
    public SlotBasedRateLimiterRow(string type, string code, string label,
      long? numberOfSlotsInPeriod, double durationPeriodMs, long firstFreeSlot, string lastContext, long slotsHit,
      int totalSleepCount, double totalSleepDurationMs, double? previousSleepDurationMs, DateTime? previousSleepStartUtc,
      string previousSleepContext, DateTime? previousHitSlot0Utc, double? lastSleepDurationMs, DateTime? lastSleepStartUtc,
      string lastSleepContext, DateTime? lastHitSlot0Utc, IReadOnlyList<RateLimiterSlotRow> slots)
    {
      // Every value is stored as given, with no check or conversion. Type, Code and Label may be
      // null, and nullable values stay null when there is no such reading.
      Type                    = type;
      Code                    = code;
      Label                   = label;
      // NumberOfSlotsInPeriod is nullable because it applies only to consumer types, while
      // DurationPeriodMs is always present.
      NumberOfSlotsInPeriod   = numberOfSlotsInPeriod;
      DurationPeriodMs        = durationPeriodMs;
      // The row is a snapshot. Numbers are copied at construction, so the row does not follow
      // later changes of the observed limiter.
      FirstFreeSlot           = firstFreeSlot;
      LastContext             = lastContext;
      SlotsHit                = slotsHit;
      TotalSleepCount         = totalSleepCount;
      TotalSleepDurationMs    = totalSleepDurationMs;
      // The four Previous values and the four Last values are independent parameters. Nothing here
      // checks that each group describes one and the same hit.
      PreviousSleepDurationMs = previousSleepDurationMs;
      PreviousSleepStartUtc   = previousSleepStartUtc;
      PreviousSleepContext    = previousSleepContext;
      PreviousHitSlot0Utc     = previousHitSlot0Utc;
      LastSleepDurationMs     = lastSleepDurationMs;
      LastSleepStartUtc       = lastSleepStartUtc;
      LastSleepContext        = lastSleepContext;
      LastHitSlot0Utc         = lastHitSlot0Utc;
      // This is kept as the given reference, so changes the owner makes to that list show through
      // this row.
      Slots                   = slots;
    }

    /// <summary>
    /// Rate limiter class, e.g. SequentialConsumer.
    /// </summary>
    public string Type { get; }

    /// <summary>
    /// Attribute code, e.g. numberOfSlotsInPeriod.
    /// </summary>
    public string Code { get; }

    /// <summary>
    /// Human name of the attribute.
    /// </summary>
    public string Label { get; }

    /// <summary>
    /// Number of slots within a duration period of a consumer, null for other types.
    /// </summary>
    public long? NumberOfSlotsInPeriod { get; }

    /// <summary>
    /// Duration period in milliseconds.
    /// </summary>
    public double DurationPeriodMs { get; }

    /// <summary>
    /// Slot shared between hitting threads and the observed limiter.
    /// </summary>
    public long FirstFreeSlot { get; }

    /// <summary>
    /// Context of the last hit.
    /// </summary>
    public string LastContext { get; }

    /// <summary>
    /// Number of slots hit with a non-negative index.
    /// </summary>
    public long SlotsHit { get; }

    /// <summary>
    /// Total number of hits which slept.
    /// </summary>
    public int TotalSleepCount { get; }

    /// <summary>
    /// Total wall time spent sleeping.
    /// </summary>
    public double TotalSleepDurationMs { get; }

    /// <summary>
    /// Sleep duration of the hit preceding the last one causing a sleep.
    /// </summary>
    public double? PreviousSleepDurationMs { get; }

    /// <summary>
    /// Sleep start of that hit.
    /// </summary>
    public DateTime? PreviousSleepStartUtc { get; }

    /// <summary>
    /// Context of that hit.
    /// </summary>
    public string PreviousSleepContext { get; }

    /// <summary>
    /// First slot used by that hit.
    /// </summary>
    public DateTime? PreviousHitSlot0Utc { get; }

    /// <summary>
    /// Sleep duration of the last hit causing a sleep.
    /// </summary>
    public double? LastSleepDurationMs { get; }

    /// <summary>
    /// Sleep start of the last hit causing a sleep.
    /// </summary>
    public DateTime? LastSleepStartUtc { get; }

    /// <summary>
    /// Context of the last hit causing a sleep.
    /// </summary>
    public string LastSleepContext { get; }

    /// <summary>
    /// First slot used by the last hit causing a sleep.
    /// </summary>
    public DateTime? LastHitSlot0Utc { get; }

    /// <summary>
    /// Reserved future slots.
    /// </summary>
    [Browsable(false)]
    public IReadOnlyList<RateLimiterSlotRow> Slots { get; }
  }
}
