/*
 * Holds a read-only snapshot of one slot-based rate limiter. It carries the limiter's type, code
 * and label, the period settings, the first free slot, hit and sleep totals, two parallel sets of
 * sleep data prefixed Previous and Last, and its recent slots as RateLimiterSlotRow items. The
 * constructor copies each argument into a get-only property without checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draritix.Producer;

/// <summary>
/// A row of one slot based rate limiter, including its most recent slots.
/// </summary>
public sealed class SlotBasedRateLimiterRow
{
    public SlotBasedRateLimiterRow(
        string type
    ,   string code
    ,   string label
    ,   long? numberOfSlotsInPeriod
    ,   double durationPeriodMs
    ,   long firstFreeSlot
    ,   string lastContext
    ,   long slotsHit
    ,   int totalSleepCount
    ,   double totalSleepDurationMs
    ,   double? previousSleepDurationMs
    ,   DateTime? previousSleepStartUtc
    ,   string previousSleepContext
    ,   DateTime? previousHitSlot0Utc
    ,   double? lastSleepDurationMs
    ,   DateTime? lastSleepStartUtc
    ,   string lastSleepContext
    ,   DateTime? lastHitSlot0Utc
    ,   IReadOnlyList<RateLimiterSlotRow> slots
    )
    {
        Type = type;
        Code = code;
        Label = label;
        // NumberOfSlotsInPeriod is nullable, while DurationPeriodMs is not, so a row can carry a
        // duration without a slot count.
        NumberOfSlotsInPeriod = numberOfSlotsInPeriod;
        DurationPeriodMs = durationPeriodMs;
        FirstFreeSlot = firstFreeSlot;
        LastContext = lastContext;
        SlotsHit = slotsHit;
        TotalSleepCount = totalSleepCount;
        TotalSleepDurationMs = totalSleepDurationMs;
        // Each Previous and Last value is nullable or a string, so either set may be wholly or
        // partly absent.
        PreviousSleepDurationMs = previousSleepDurationMs;
        PreviousSleepStartUtc = previousSleepStartUtc;
        PreviousSleepContext = previousSleepContext;
        PreviousHitSlot0Utc = previousHitSlot0Utc;
        LastSleepDurationMs = lastSleepDurationMs;
        LastSleepStartUtc = lastSleepStartUtc;
        LastSleepContext = lastSleepContext;
        LastHitSlot0Utc = lastHitSlot0Utc;
        // The list reference passed in is stored as is rather than copied.
        Slots = slots;
    }

    public string Type { get; }
    public string Code { get; }
    public string Label { get; }
    public long? NumberOfSlotsInPeriod { get; }
    public double DurationPeriodMs { get; }
    public long FirstFreeSlot { get; }
    public string LastContext { get; }
    public long SlotsHit { get; }
    public int TotalSleepCount { get; }
    public double TotalSleepDurationMs { get; }
    public double? PreviousSleepDurationMs { get; }
    public DateTime? PreviousSleepStartUtc { get; }
    public string PreviousSleepContext { get; }
    public DateTime? PreviousHitSlot0Utc { get; }
    public double? LastSleepDurationMs { get; }
    public DateTime? LastSleepStartUtc { get; }
    public string LastSleepContext { get; }
    public DateTime? LastHitSlot0Utc { get; }
    /// <summary>
    /// Browsable(false) keeps property grids and bound grids that honour this attribute from
    /// showing the slot list as a column.
    /// </summary>
    [Browsable(false)]
    public IReadOnlyList<RateLimiterSlotRow> Slots { get; }
}
