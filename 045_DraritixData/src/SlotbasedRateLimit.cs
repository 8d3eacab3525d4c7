/*
 * Enforces at most N uses per sliding period by keeping a ring of the start moments of the last N
 * uses. The slot about to be reused holds the use made N registrations earlier, and a new use must
 * wait until that moment is at least DurationPeriodMs old. Callers check with DelayWhenNecessary
 * or GetSleepNeededMs, then record the use with RegisterSlotUse, which is the only method that
 * advances FirstFreeSlot; checking without registering keeps testing the same slot. Resize
 * replaces the ring and resets the counters, and a null or zero slot count turns the limit off.
 * The ring and counters are changed under one private lock.
 */
using Draritix.Basics;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data;

public class SlotbasedRateLimit
{
    /// <summary>
    /// Length of the sliding window in milliseconds that DelayWhenNecessary, GetSleepNeededMs and
    /// GetSlotsUsedInPeriod measure against.
    /// </summary>
    public double DurationPeriodMs
    {
        get;
        private set;
    }

    /// <summary>
    /// Stored next to DurationPeriodMs, but in this class only ToString reads it, so it does not
    /// change how long calls wait.
    /// </summary>
    public double DurationPeriodSpecificationMs
    {
        get;
        private set;
    }

    /// <summary>
    /// Start moments indexed by slot; the length equals NumberOfSlotsInPeriod, or zero when that is
    /// null. A null entry means the slot has not been used since the last Resize.
    /// </summary>
    public DateTime?[] SlotStartMomentsUtc
    {
        get;
        private set;
    }

    /// <summary>
    /// Like DurationPeriodSpecificationMs, only read by ToString here; the limit is enforced with
    /// NumberOfSlotsInPeriod.
    /// </summary>
    public long? NumberOfSlotsInPeriodSpecification
    {
        get;
        private set;
    }

    /// <summary>
    /// Null or zero disables the limit: the delay and count methods return 0 and RegisterSlotUse
    /// only increments SlotsHit.
    /// </summary>
    public long? NumberOfSlotsInPeriod
    {
        get;
        private set;
    }

    /// <summary>
    /// Index of the slot the next use will take, kept in 0..NumberOfSlotsInPeriod-1 by the modulo
    /// in RegisterSlotUse; once the ring is full it also holds the oldest recorded use.
    /// </summary>
    public long FirstFreeSlot
    {
        get;
        private set;
    }

    public string Label
    {
        get;
        set;
    }

    public string Code
    {
        get;
        set;
    }

    public SlotbasedRateLimitType Type
    {
        get;
        private set;
    }

    /// <summary>
    /// Counts every RegisterSlotUse call, including when the limit is off; Resize sets it back to
    /// 0.
    /// </summary>
    public long SlotsHit
    {
        get;
        private set;
    }

    /// <summary>
    /// Incremented for each computed sleep in DelayWhenNecessary, whether or not the sleep was
    /// actually executed.
    /// </summary>
    public int TotalSleepCnt
    {
        get;
        private set;
    }

    /// <summary>
    /// Sum of all computed sleeps, executed or not; Resize sets it back to 0.
    /// </summary>
    public double TotalSleepDurationMs
    {
        get;
        private set;
    }

    /// <summary>
    /// Number of milliseconds of the previous sleep, if any.
    /// </summary>
    public double? PreviousSleepDurationMs
    {
        get;
        private set;
    }

    /// <summary>
    /// UTC start moment of the previous sleep, if any.
    /// </summary>
    public DateTime? PreviousSleepStartUtc
    {
        get;
        private set;
    }

    /// <summary>
    /// UTC moment the previous slot zero, if any.
    /// </summary>
    public DateTime? PreviousHitSlot0Utc
    {
        get;
        private set;
    }

    /// <summary>
    /// Context of the previous sleep.
    /// </summary>
    public string PreviousSleepContext
    {
        get;
        private set;
    }

    /// <summary>
    /// Context of the last registered use of the rate limit.
    /// </summary>
    public string LastContext
    {
        get;
        private set;
    }

    /// <summary>
    /// Number of milliseconds of the last sleep, if any.
    /// </summary>
    public double? LastSleepDurationMs
    {
        get;
        private set;
    }

    /// <summary>
    /// UTC start moment of the last sleep, if any.
    /// </summary>
    public DateTime? LastSleepStartUtc
    {
        get;
        private set;
    }

    /// <summary>
    /// Context of the last sleep.
    /// </summary>
    public string LastSleepContext
    {
        get;
        private set;
    }

    /// <summary>
    /// UTC moment of the start of the last slot zero, if any.
    /// </summary>
    public DateTime? LastHitSlot0Utc
    {
        get;
        private set;
    }

    /// <summary>
    /// Guards the ring, FirstFreeSlot, the hit and sleep counters and the sleep bookkeeping.
    /// </summary>
    private readonly object _lock = new object();

    public SlotbasedRateLimit(GlobalState owner, ExecutionOptions executionOptions, SlotbasedRateLimitType type, string code, double durationPeriodMs, double durationPeriodSpecificationMs, long? numberOfSlotsInPeriod, long? numberOfSlotsInPeriodSpecification, string label)
    {
        // A null count passes these checks because a lifted comparison with null is false, so only
        // zero and negative counts are rejected.
        if (numberOfSlotsInPeriod <= 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensrt003", "Number of slots in period must be positive or empty.", null, null, $"{numberOfSlotsInPeriod:N0}");
        }

        if (numberOfSlotsInPeriodSpecification <= 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensrt019", "Number of slots in period according to specification must be positive or empty.", null, null, $"{numberOfSlotsInPeriodSpecification:N0}");
        }

        Type = type;
        Code = code;
        DurationPeriodMs = durationPeriodMs;
        DurationPeriodSpecificationMs = durationPeriodSpecificationMs;
        Label = label;
        // Allocates the ring and resets the counters; its MemberNotNull attribute lets the
        // compiler see SlotStartMomentsUtc as assigned.
        Resize(owner, executionOptions, numberOfSlotsInPeriod, numberOfSlotsInPeriodSpecification);
    }

    [MemberNotNull(nameof(SlotStartMomentsUtc))]
    public void Resize(GlobalState owner, ExecutionOptions executionOptions, long? numberOfSlotsInPeriod, long? numberOfSlotsInPeriodSpecification, double durationPeriodMs, double durationPeriodSpecificationMs)
    {
        lock (_lock)
        {
            // Durations are set before the other overload runs, so its trace message reports the
            // new period.
            DurationPeriodMs = durationPeriodMs;
            DurationPeriodSpecificationMs = durationPeriodSpecificationMs;
        }

        Resize(owner, executionOptions, numberOfSlotsInPeriod, numberOfSlotsInPeriodSpecification);
    }

    [MemberNotNull(nameof(SlotStartMomentsUtc))]
    public void Resize(GlobalState owner, ExecutionOptions executionOptions, long? numberOfSlotsInPeriod, long? numberOfSlotsInPeriodSpecification)
    {
        lock (_lock)
        {
            NumberOfSlotsInPeriod = numberOfSlotsInPeriod;
            NumberOfSlotsInPeriodSpecification = numberOfSlotsInPeriodSpecification;
            // Resetting here and allocating a new ring below discards all use history, so after a
            // resize the next N uses find free slots and do not wait.
            SlotsHit = 0;
            TotalSleepDurationMs = 0;
            FirstFreeSlot = 0;
            LastHitSlot0Utc = DateTime.UtcNow;

            if (NumberOfSlotsInPeriod != null)
            {
                // A new array starts with every entry null, which DelayWhenNecessary reads as an
                // unused slot.
                SlotStartMomentsUtc = new DateTime?[(long)NumberOfSlotsInPeriod];
                DraritixTrace.WriteLine(owner, executionOptions, $"Created a {Type} slot-based rate limit '{Code}: {Label}' of {NumberOfSlotsInPeriod:N0} slots in {DurationPeriodMs:N0} ms.", "itgensrt014", LoggingLevel.Debug, null, Code, DurationPeriodMs, NumberOfSlotsInPeriod, LoggingTags.RateLimiter);
            }
            else
            {
                // Empty ring when unlimited; every method checks the count before indexing it.
                SlotStartMomentsUtc = [];
            }
        }
    }

    public void RegisterSlotUse(GlobalState owner, ExecutionOptions executionOptions, DateTime startMomentUseUtc)
    {
        lock (_lock)
        {
            if (NumberOfSlotsInPeriod != null && NumberOfSlotsInPeriod != 0)
            {
                // Overwrites the use made N registrations ago, which is the moment
                // DelayWhenNecessary compared against for this slot.
                SlotStartMomentsUtc[FirstFreeSlot] = startMomentUseUtc;

                // With 3 slots FirstFreeSlot runs 0, 1, 2, 0; reaching 0 again means the ring has
                // wrapped.
                FirstFreeSlot = (FirstFreeSlot + 1) % (long)NumberOfSlotsInPeriod;
                if (FirstFreeSlot == 0)
                {
                    // FirstFreeSlot is 0 here, so the message reports slot 1.
                    DraritixTrace.WriteLine(owner, executionOptions, $"{Type} rate limit '{Code}: {Label}' slot {FirstFreeSlot + 1:N0} of {NumberOfSlotsInPeriod:N0}: wrap around.", "itgensrt010", LoggingLevel.Debug, null, Code, null, null, LoggingTags.RateLimiter);

                    // The last slot-zero moment moves to the previous one before being replaced,
                    // keeping the two most recent wrap moments.
                    PreviousHitSlot0Utc = LastHitSlot0Utc;
                    LastHitSlot0Utc = DateTime.UtcNow;
                }
            }

            SlotsHit++;
        }
    }

    /// <summary>
    /// Returns null for null or empty context so trace messages get no context suffix; otherwise
    /// prefixes it and passes it through CutOutWithEllipsis with 256.
    /// </summary>
    private string Ctx(string context) => string.IsNullOrEmpty(context) ? null : "Context: " + context.CutOutWithEllipsis(256);

    /// <summary>
    /// Uses the next slot in the pattern, if necessary sleeping to satisfy the rate limit.
    /// </summary>
    /// <param name="owner">Path, logging, cancellation.</param>
    /// <param name="executionOptions">Tuning of actions.</param>
    /// <param name="sqlExecutionStep">SQL execution step for error determination.</param>
    /// <param name="objectDefinition">Relevant object, if any.</param>
    /// <param name="partitionCode">Relevant partition, if any.</param>
    /// <param name="actualExecuteSleep">Execute the sleep if needed or only administrate the amount of sleep needed?</param>
    /// <param name="context">Context of the hit.</param>
    /// <returns>Amount of milliseconds slept, if any.</returns>
    public double DelayWhenNecessary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Draritix.Data.ObjectDefinition? objectDefinition, string? partitionCode, bool actualExecuteSleep, string context)
    {
        // Recorded on every call, even when the limit is off, and outside the lock.
        LastContext = context;

        if (NumberOfSlotsInPeriod != null && NumberOfSlotsInPeriod != 0)
        {
            lock (_lock)
            {
                // Resolved once so every trace message and the sleep use the same name; null when
                // no object definition is given.
                var objectAndPartitionString = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                // Reads the slot the next use will overwrite without advancing FirstFreeSlot.
                var startMomentPreviousUseUtc = SlotStartMomentsUtc[FirstFreeSlot];

                // An unused slot means fewer than N uses since the last Resize, so no wait is
                // needed.
                if (startMomentPreviousUseUtc == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{Type} rate limit '{Code}: {Label}' slot {FirstFreeSlot + 1:N0} of {NumberOfSlotsInPeriod:N0}, {SlotsHit:N0} hits, no previous use of slot: sleep not needed. {Ctx(context)}", "itgensrt011", LoggingLevel.Debug, null, Code, null, SlotsHit, LoggingTags.RateLimiter, null, objectAndPartitionString, partitionCode);

                    return 0;
                }

                var durationSincePrevious = DateTime.UtcNow - (DateTime)startMomentPreviousUseUtc;
                // Example with 3 slots per 1000 ms: uses at 0, 100 and 200 ms fill the ring, and a
                // call at 300 ms finds slot 0 used 300 ms ago, so it needs 1000 - 300 = 700 ms.
                var needSleepMs = DurationPeriodMs - durationSincePrevious.TotalMilliseconds;

                if (needSleepMs > 0)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{Type} rate limit '{Code}: {Label}' slot {FirstFreeSlot + 1:N0} of {NumberOfSlotsInPeriod:N0}, {SlotsHit:N0} hits, sleep {needSleepMs:N0} ms to limit to {NumberOfSlotsInPeriod:N0} calls per {DurationPeriodMs:N0} ms, previous call in same slot {durationSincePrevious.TotalMilliseconds:N0} ms ago. {Ctx(context)}", "itgensrt012", LoggingLevel.Debug, null, Code, needSleepMs, SlotsHit, LoggingTags.RateLimiter, null, objectAndPartitionString, partitionCode, null);

                    // The last-sleep values move into the previous ones before being overwritten,
                    // keeping the two most recent sleeps visible.
                    PreviousSleepStartUtc = LastSleepStartUtc;
                    PreviousSleepDurationMs = LastSleepDurationMs;
                    PreviousSleepContext = LastSleepContext;

                    LastSleepStartUtc = DateTime.UtcNow;
                    LastSleepDurationMs = needSleepMs;
                    LastSleepContext = context;

                    // When false, the computed wait is still recorded, counted and returned,
                    // leaving the waiting to the caller.
                    if (actualExecuteSleep)
                    {
                        // The sleep runs while _lock is held, so other callers on this instance
                        // wait on the lock for its duration.
                        ThreadUtility.Sleep(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            needSleepMs,
                            "itgensrt018",
                            $"{Type} {Code} rate limiter",
                            partitionCode,
                            objectAndPartitionString
                        );
                    }

                    TotalSleepDurationMs += needSleepMs;
                    TotalSleepCnt++;

                    return needSleepMs;
                }

                var durationSincePreviousMs = durationSincePrevious.TotalMilliseconds;
                // needSleepMs is zero or negative here, and its negation is how much later than
                // the earliest allowed moment the call came: a call at 1200 ms in the example
                // above gives -200, reported as 200 ms.
                DraritixTrace.WriteLine(owner, executionOptions, $"{Type} rate limit '{Code}: {Label}' slot {FirstFreeSlot + 1:N0} of {NumberOfSlotsInPeriod:N0}, {SlotsHit:N0} hits, previous upload in the same slot was {durationSincePreviousMs:N0} ms ago. No additional sleep introduced, previous call in same slot {durationSincePrevious.TotalMilliseconds:N0} ms ago, so we arrived {-needSleepMs:N0} ms later at this slot than at maximum speed. {Ctx(context)}", "itgensrt013", LoggingLevel.Debug, null, Code, durationSincePreviousMs, SlotsHit, LoggingTags.RateLimiter, null, objectAndPartitionString, partitionCode);
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the amount of milliseconds to sleep for the next use, if any, without actually administrating a use of the next slot.
    /// </summary>
    /// <param name="owner">Path, logging, cancellation.</param>
    /// <param name="executionOptions">Tuning of actions.</param>
    /// <returns>Amount of milliseconds to sleep.</returns>
    public double GetSleepNeededMs(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (NumberOfSlotsInPeriod != null && NumberOfSlotsInPeriod != 0)
        {
            lock (_lock)
            {
                // Same calculation as DelayWhenNecessary, but with no trace output, bookkeeping or
                // sleep, and a negative result is clamped to 0.
                var startMomentPreviousUseUtc = SlotStartMomentsUtc[FirstFreeSlot];

                if (startMomentPreviousUseUtc == null)
                {
                    return 0;
                }

                var durationSincePrevious = DateTime.UtcNow - (DateTime)startMomentPreviousUseUtc;
                var needSleepMs = DurationPeriodMs - durationSincePrevious.TotalMilliseconds;

                return needSleepMs > 0 ? needSleepMs : 0;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the number of slots used in the last period, so uses still sleeping or during this moment.
    /// </summary>
    /// <param name="owner">Path, logging, cancellation.</param>
    /// <param name="executionOptions">Tuning on actions.</param>
    /// <returns>Number of slots calls occured.</returns>
    public long GetSlotsUsedInPeriod(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (NumberOfSlotsInPeriod == null || NumberOfSlotsInPeriod == 0)
        {
            return 0;
        }

        // Taken once before the loop so every slot is compared with the same moment.
        var nowUtc = DateTime.UtcNow;

        long nofSlotsUsedInPeriod = 0;

        lock (_lock)
        {
            foreach (var startMomentsSlot in SlotStartMomentsUtc)
            {
                if (startMomentsSlot != null)
                {
                    var durationSince = nowUtc - (DateTime)startMomentsSlot;

                    // A start moment later than nowUtc gives a negative duration and so is counted
                    // too.
                    if (durationSince.TotalMilliseconds < DurationPeriodMs)
                    {
                        nofSlotsUsedInPeriod++;
                    }
                }
            }
        }

        return nofSlotsUsedInPeriod;
    }

    /// <summary>
    /// Shows the specification values, not the DurationPeriodMs and NumberOfSlotsInPeriod that are
    /// enforced.
    /// </summary>
    public override string ToString() => $"{Code}: {NumberOfSlotsInPeriodSpecification:N0} per {DurationPeriodSpecificationMs:N0}ms ({Type}, {Label})";
}
