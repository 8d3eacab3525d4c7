using System;
using System.Collections.Generic;

namespace Draritix.Basics
{
    /// <summary>
    /// Activity of a connection: the busy time of its calls over time, sampled into a <see cref="ConnectionActivityBand" />.
    /// </summary>
    public sealed class ConnectionActivityMonitor
    {
        /// <summary>
        /// Resolution of the per-bucket busy history, in milliseconds.
        /// </summary>
        public const int BUCKET_DURATION_MS = 100;

        /// <summary>
        /// Maximum duration of the history, in seconds.
        /// </summary>
        public const int HISTORY_DURATION_SEC = 3600;

        /// <summary>
        /// Minimum duration of the load graph, in seconds.
        /// </summary>
        public const int MINIMUM_GRAPH_DURATION_SEC = 60;

        /// <summary>
        /// Default duration of the load graph, in seconds.
        /// </summary>
        public const int DEFAULT_GRAPH_DURATION_SEC = 300;

        /// <summary>
        /// With 100 ms buckets this is 10, so the default 300 seconds of history takes 3000 slots.
        /// </summary>
        private const int BUCKETS_PER_SECOND = 1000 / BUCKET_DURATION_MS;

        /// <summary>
        /// Number of consecutive sampled evaluations a new band must hold before the reported
        /// <see cref="Band"/> switches to it.
        /// </summary>
        private const int SAMPLES_BEFORE_BAND_CHANGES = 2;

        /// <summary>
        /// Length of the most recent period used to determine the busy ratio, in seconds.
        /// </summary>
        public double WindowSeconds { get; set; } = 5;

        /// <summary>
        /// Upper bound of the connection busy ratio for an
        /// <see cref="ConnectionActivityBand.Idle" /> connection activity.
        /// </summary>
        public double IdleUpperBound { get; set; } = 0.2;

        /// <summary>
        /// Upper bound of the connection busy ratio for a
        /// <see cref="ConnectionActivityBand.Light" /> connection activity.
        /// </summary>
        public double LightUpperBound { get; set; } = 0.5;

        /// <summary>
        /// Upper bound of the connection busy ratio for a
        /// <see cref="ConnectionActivityBand.Sustained" /> connection activity.
        /// </summary>
        public double SustainedUpperBound { get; set; } = 2;

        /// <summary>
        /// Upper bound of the connection busy ratio for a
        /// <see cref="ConnectionActivityBand.Heavy" /> connection activity.
        /// </summary>
        public double HeavyUpperBound { get; set; } = 5;

        /// <summary>
        /// Period since the start of an in-flight call beyond which its busy duration is no longer counted.
        /// </summary>
        public TimeSpan MaximumTimeInFlight { get; set; } = TimeSpan.FromMinutes(10);

        private long[] busyMicrosecondsPerBucket;
        private long[] absoluteBucketPerSlot;
        private int historyDurationSec;

        private ConnectionActivityBand band;
        private ConnectionActivityBand candidateBand;
        private int candidateBandSampleCount;
        private DateTime? lastActivityUtc;

        private readonly object locker = new object();
        private readonly List<DateTime> inFlightStartsUtc = new List<DateTime>();

        public ConnectionActivityMonitor()
        {
            historyDurationSec = DEFAULT_GRAPH_DURATION_SEC;

            busyMicrosecondsPerBucket = new long[historyDurationSec * BUCKETS_PER_SECOND];
            absoluteBucketPerSlot = new long[historyDurationSec * BUCKETS_PER_SECOND];

            for (int b = 0; b < absoluteBucketPerSlot.Length; b++)
            {
                // -1 marks a slot as never used; absolute bucket numbers are computed from ticks
                // and are not negative for any DateTime, so they never match it.
                absoluteBucketPerSlot[b] = -1;
            }
        }

        /// <summary>
        /// Amount of calls of the connection that are currently in flight.
        /// </summary>
        public int InFlightCount
        {
            get
            {
                lock (locker)
                {
                    return inFlightStartsUtc.Count;
                }
            }
        }

        /// <summary>
        /// Moment of the latest activity of the connection, in UTC; <c>null</c> before the connection ever had activity.
        /// </summary>
        public DateTime? LastActivityUtc
        {
            get
            {
                lock (locker)
                {
                    return lastActivityUtc;
                }
            }
        }

        /// <summary>
        /// Notice a call of the connection that has started.
        /// </summary>
        public void NoticeCallStarted(GlobalState owner, ExecutionOptions executionOptions, DateTime startedUtc)
        {
            lock (locker)
            {
                inFlightStartsUtc.Add(startedUtc);

                // The latest activity only moves forward, so calls noticed out of order do not
                // move it back.
                lastActivityUtc = !lastActivityUtc.HasValue || startedUtc > lastActivityUtc
                    ? startedUtc
                    : lastActivityUtc;
            }
        }

        /// <summary>
        /// Notice a call was just taken out of flight.
        /// </summary>
        public void NoticeCallNoLongerInFlight(GlobalState owner, ExecutionOptions executionOptions)
        {
            lock (locker)
            {
                // A removal with nothing in flight is ignored, for example after the call was
                // already dropped as in flight too long.
                if (inFlightStartsUtc.Count > 0)
                {
                    // Only a count of in-flight calls is matched here, so the oldest start is
                    // removed regardless of which call left flight.
                    inFlightStartsUtc.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Notice a call that has completed, to count its busy time.
        /// </summary>
        public void NoticeCallCompleted(GlobalState owner, ExecutionOptions executionOptions, DateTime startedUtc, double durationMs)
        {
            lock (locker)
            {
                // A negative duration is treated as zero, so the call still updates the latest
                // activity but adds no busy time.
                DateTime endedUtc = startedUtc.AddMilliseconds(durationMs > 0
                    ? durationMs
                    : 0);

                lastActivityUtc = !lastActivityUtc.HasValue || endedUtc > lastActivityUtc
                    ? endedUtc
                    : lastActivityUtc;

                if (durationMs <= 0)
                {
                    // Zero durations have no busy time.
                    return;
                }

                // Distribute the busy time over the buckets of the call.
                DateTime lastInstantUtc = endedUtc.AddTicks(-1) < startedUtc ? startedUtc : endedUtc.AddTicks(-1);
                // Absolute buckets count 100 ms periods since DateTime ticks zero, so a bucket
                // number maps to the same period regardless of history size; the slot comes from
                // it only modulo the array length.
                long firstBucket = ToAbsoluteBucket(startedUtc);
                long lastBucket = ToAbsoluteBucket(lastInstantUtc);

                for (long absoluteBucket = firstBucket; absoluteBucket <= lastBucket; absoluteBucket++)
                {
                    DateTime bucketFromUtc = FromAbsoluteBucket(absoluteBucket);
                    DateTime bucketToUtc = bucketFromUtc.AddMilliseconds(BUCKET_DURATION_MS);

                    double overlapMilliseconds = OverlapMilliseconds(startedUtc, endedUtc, bucketFromUtc, bucketToUtc);
                    if (overlapMilliseconds <= 0)
                    {
                        continue;
                    }

                    // Busy time is stored in whole microseconds; for example, an overlap of 37.5
                    // ms adds 37500, and fractions below a microsecond are truncated.
                    AddBusyLocked(absoluteBucket, (long)(overlapMilliseconds * 1000));
                }
            }
        }

        /// <summary>
        /// Amount of busy seconds in the period from/to, counting in-flight calls up to now.
        /// </summary>
        public double GetBusySeconds(GlobalState owner, ExecutionOptions executionOptions, DateTime fromUtc, DateTime toUtc, DateTime nowUtc)
        {
            if (toUtc <= fromUtc)
            {
                return 0;
            }

            lock (locker)
            {
                double busyMilliseconds = 0;

                long firstBucket = ToAbsoluteBucket(fromUtc);
                long lastBucket = ToAbsoluteBucket(toUtc.AddTicks(-1));

                for (long absoluteBucket = firstBucket; absoluteBucket <= lastBucket; absoluteBucket++)
                {
                    int slot = ToSlot(absoluteBucket);
                    // A slot whose stored bucket differs holds either nothing or a newer period,
                    // so it contributes nothing to this period.
                    if (absoluteBucketPerSlot[slot] != absoluteBucket)
                    {
                        // The bucket was never used or was already overwritten by a newer one.
                        continue;
                    }

                    DateTime bucketFromUtc = FromAbsoluteBucket(absoluteBucket);
                    DateTime bucketToUtc = bucketFromUtc.AddMilliseconds(BUCKET_DURATION_MS);

                    double bucketBusyMilliseconds = busyMicrosecondsPerBucket[slot] / 1000.0;

                    if (bucketFromUtc >= fromUtc && bucketToUtc <= toUtc)
                    {
                        busyMilliseconds += bucketBusyMilliseconds;
                    }
                    else
                    {
                        // The window boundary cuts a bucket, approximate its busy time proportionally to the overlap.
                        double overlapMilliseconds = OverlapMilliseconds(bucketFromUtc, bucketToUtc, fromUtc, toUtc);
                        // For example, a bucket with 60 ms busy of which 25 ms lies inside the
                        // period adds 60 * 25 / 100 = 15 ms.
                        busyMilliseconds += bucketBusyMilliseconds * (overlapMilliseconds / BUCKET_DURATION_MS);
                    }
                }

                foreach (DateTime inFlightStartUtc in inFlightStartsUtc)
                {
                    // In-flight calls are not yet in the buckets, so their time from start to now
                    // is added here; once completed they are counted in the buckets instead, so
                    // the two do not overlap while the call is removed from flight.
                    busyMilliseconds += OverlapMilliseconds(inFlightStartUtc, nowUtc, fromUtc, toUtc);
                }

                // Busy seconds can exceed the period length when calls overlap, which is why the
                // band bounds above 1 are meaningful.
                return busyMilliseconds / 1000;
            }
        }

        /// <summary>
        /// Ratio of busy time in the most recent <see cref="WindowSeconds"/> of the connection when compared to that
        /// time-window: the amount of busy seconds per second.
        /// </summary>
        public double GetBusyRatio(GlobalState owner, ExecutionOptions executionOptions, DateTime nowUtc)
        {
            double windowSeconds = WindowSeconds;
            if (windowSeconds <= 0)
            {
                return 0;
            }

            // For example, 7.5 busy seconds within a 5 second window gives a ratio of 1.5, which
            // falls in the Sustained band with the default bounds.
            return GetBusySeconds(owner, executionOptions, nowUtc.AddSeconds(-windowSeconds), nowUtc, nowUtc) / windowSeconds;
        }

        /// <summary>
        /// The <see cref="ConnectionActivityBand" /> of a connection busy ratio.
        /// </summary>
        public ConnectionActivityBand GetBandOfRatio(GlobalState owner, ExecutionOptions executionOptions, double ratio, bool hasActivity)
        {
            if (!hasActivity)
            {
                // No recent busy time and no calls in flight.
                return ConnectionActivityBand.Idle;
            }

            // The bounds are checked in ascending order with strict comparisons, so a ratio equal
            // to a bound belongs to the next band up; they are expected to be increasing.
            if (ratio < IdleUpperBound)
            {
                return ConnectionActivityBand.Idle;
            }

            if (ratio < LightUpperBound)
            {
                return ConnectionActivityBand.Light;
            }

            if (ratio < SustainedUpperBound)
            {
                return ConnectionActivityBand.Sustained;
            }

            if (ratio < HeavyUpperBound)
            {
                return ConnectionActivityBand.Heavy;
            }

            return ConnectionActivityBand.Saturated;
        }

        /// <summary>
        /// The sampled <see cref="ConnectionActivityBand" /> of this connection, based on the busy ratio of the latest
        /// <see cref="WindowSeconds"/>.
        /// </summary>
        public ConnectionActivityBand Sample(GlobalState owner, ExecutionOptions executionOptions, DateTime nowUtc)
        {
            // Calls in flight longer than MaximumTimeInFlight are dropped before the ratio is
            // computed, so a call that never completes stops inflating the band.
            DropCallsInFlightTooLong(owner, executionOptions, nowUtc);

            double busyRatio = GetBusyRatio(owner, executionOptions, nowUtc);

            lock (locker)
            {
                bool hasActivity = busyRatio > 0 || inFlightStartsUtc.Count > 0;

                ConnectionActivityBand detectedBand = GetBandOfRatio(owner, executionOptions, busyRatio, hasActivity);

                // Returning to the reported band resets the candidate, so a change needs
                // consecutive samples of the same new band.
                if (detectedBand == band)
                {
                    candidateBand = detectedBand;
                    candidateBandSampleCount = 0;
                    return band;
                }

                if (detectedBand == candidateBand)
                {
                    // With SAMPLES_BEFORE_BAND_CHANGES at 2, a new band is first seen with count 1
                    // and adopted on the next sample that detects it again.
                    candidateBandSampleCount++;

                    if (candidateBandSampleCount >= SAMPLES_BEFORE_BAND_CHANGES)
                    {
                        band = detectedBand;
                        candidateBandSampleCount = 0;
                    }

                    return band;
                }

                // A different band restarts counting at 1, so alternating detections never change
                // the reported band.
                candidateBand = detectedBand;
                candidateBandSampleCount = 1;
                return band;
            }
        }

        /// <summary>
        /// Latest sampled <see cref="ConnectionActivityBand" /> of this connection.
        /// </summary>
        public ConnectionActivityBand Band
        {
            get
            {
                lock (locker)
                {
                    return band;
                }
            }
        }

        /// <summary>
        /// Busy ratio per <c>stepSeconds</c> for the graph, in chronological order of <c>spanSeconds</c> going
        /// back from <c>nowUtc</c>.
        /// </summary>
        public IReadOnlyList<double> GetBusyRatioHistory(GlobalState owner, ExecutionOptions executionOptions, DateTime nowUtc, double spanSeconds, double stepSeconds)
        {
            var busyRatios = new List<double>();

            if (spanSeconds <= 0 || stepSeconds <= 0)
            {
                return busyRatios;
            }

            // Steps are aligned to whole multiples of stepSeconds, so consecutive graph refreshes
            // produce stable step boundaries; the newest step ends at the aligned moment, so the
            // partial current step is left out.
            DateTime newestStepUtc = AlignDown(nowUtc, stepSeconds);
            // For example, a span of 300 seconds with 7 second steps gives 43 steps, covering 301
            // seconds.
            int stepCount = (int)Math.Ceiling(spanSeconds / stepSeconds);

            for (int stepIndex = stepCount; stepIndex > 0; stepIndex--)
            {
                DateTime stepToUtc = newestStepUtc.AddSeconds(-stepSeconds * (stepIndex - 1));
                DateTime stepFromUtc = stepToUtc.AddSeconds(-stepSeconds);

                double busySeconds = GetBusySeconds(owner, executionOptions, stepFromUtc, stepToUtc, nowUtc);

                busyRatios.Add(busySeconds / stepSeconds);
            }

            return busyRatios;
        }

        /// <summary>
        /// Moment <c>momentUtc</c> aligned to the start of its <c>stepSeconds</c> long period.
        /// </summary>
        public static DateTime AlignDown(DateTime momentUtc, double stepSeconds)
        {
            // A step shorter than one tick truncates to zero ticks, and the moment is then
            // returned unaligned.
            long stepTicks = (long)(stepSeconds * TimeSpan.TicksPerSecond);

            if (stepTicks <= 0)
            {
                return momentUtc;
            }

            // Flooring on ticks aligns to multiples of the step counted from DateTime ticks zero;
            // the result is always marked UTC.
            return new DateTime(momentUtc.Ticks / stepTicks * stepTicks, DateTimeKind.Utc);
        }

        private void DropCallsInFlightTooLong(GlobalState owner, ExecutionOptions executionOptions, DateTime nowUtc)
        {
            lock (locker)
            {
                DateTime oldestAcceptedStartUtc = nowUtc - MaximumTimeInFlight;

                for (int callIndex = inFlightStartsUtc.Count - 1; callIndex >= 0; callIndex--)
                {
                    if (inFlightStartsUtc[callIndex] < oldestAcceptedStartUtc)
                    {
                        inFlightStartsUtc.RemoveAt(callIndex);
                    }
                }
            }
        }

        private void AddBusyLocked(long absoluteBucket, long busyMicroseconds)
        {
            int slot = ToSlot(absoluteBucket);

            // A slot holds one absolute bucket at a time; a different, newer bucket mapping to it
            // reuses the slot and starts its count from zero, which is how the ring forgets data
            // older than the history.
            if (absoluteBucketPerSlot[slot] != absoluteBucket)
            {
                // A larger stored bucket number means a newer bucket already owns the slot, so
                // this busy time has fallen out of the history.
                if (absoluteBucketPerSlot[slot] > absoluteBucket)
                {
                    // The call is older than the whole history, ignore it.
                    return;
                }

                absoluteBucketPerSlot[slot] = absoluteBucket;
                busyMicrosecondsPerBucket[slot] = 0;
            }

            busyMicrosecondsPerBucket[slot] += busyMicroseconds;
        }

        private static long ToAbsoluteBucket(DateTime momentUtc)
        {
            return momentUtc.Ticks / (BUCKET_DURATION_MS * TimeSpan.TicksPerMillisecond);
        }

        private static DateTime FromAbsoluteBucket(long absoluteBucket)
        {
            return new DateTime(absoluteBucket * BUCKET_DURATION_MS * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
        }

        private int ToSlot(long absoluteBucket)
        {
            int slotCount = absoluteBucketPerSlot.Length;

            // The double modulo keeps the slot within 0..slotCount-1 even for a negative bucket
            // number, where % alone would give a negative index.
            return (int)(((absoluteBucket % slotCount) + slotCount) % slotCount);
        }

        /// <summary>
        /// Extend the busy-time history so periods of <c>seconds</c> can be graphed, busy-time beyond the most recent
        /// <see cref="HISTORY_DURATION_SEC"/> is counted no longer.
        /// </summary>
        public void EnsureHistoryDurationSeconds(int seconds)
        {
            // Requests are capped at HISTORY_DURATION_SEC, and the history only ever grows; a
            // smaller request leaves it unchanged.
            int requestedSeconds = Math.Min(HISTORY_DURATION_SEC, seconds);

            lock (locker)
            {
                if (requestedSeconds <= historyDurationSec)
                {
                    return;
                }

                int slotCount = requestedSeconds * BUCKETS_PER_SECOND;

                var extendedBusyMicroseconds = new long[slotCount];
                var extendedAbsoluteBuckets = new long[slotCount];

                for (int slot = 0; slot < slotCount; slot++)
                {
                    extendedAbsoluteBuckets[slot] = -1;
                }

                for (int slot = 0; slot < absoluteBucketPerSlot.Length; slot++)
                {
                    long absoluteBucket = absoluteBucketPerSlot[slot];

                    if (absoluteBucket < 0)
                    {
                        continue;
                    }

                    // Every kept bucket is placed at its slot under the new length; since the new
                    // ring is larger and the old one held at most one bucket per slot, distinct
                    // kept buckets do not collide.
                    int extendedSlot = (int)(((absoluteBucket % slotCount) + slotCount) % slotCount);

                    extendedAbsoluteBuckets[extendedSlot] = absoluteBucket;
                    extendedBusyMicroseconds[extendedSlot] = busyMicrosecondsPerBucket[slot];
                }

                busyMicrosecondsPerBucket = extendedBusyMicroseconds;
                absoluteBucketPerSlot = extendedAbsoluteBuckets;
                historyDurationSec = requestedSeconds;
            }
        }

        /// <summary>
        /// Duration of busy-time history, in seconds.
        /// </summary>
        public int HistoryDurationSeconds
        {
            get
            {
                lock (locker)
                {
                    return historyDurationSec;
                }
            }
        }

        /// <summary>
        /// Amount of milliseconds the two periods have in common; zero when they are adjacent.
        /// </summary>
        private static double OverlapMilliseconds(DateTime firstFromUtc, DateTime firstToUtc,
            DateTime secondFromUtc, DateTime secondToUtc)
        {
            DateTime fromUtc = firstFromUtc > secondFromUtc ? firstFromUtc : secondFromUtc;
            DateTime toUtc = firstToUtc < secondToUtc ? firstToUtc : secondToUtc;

            // Adjacent or disjoint periods give zero, never a negative overlap.
            if (toUtc <= fromUtc)
            {
                return 0;
            }

            return (toUtc - fromUtc).TotalMilliseconds;
        }
    }
}
