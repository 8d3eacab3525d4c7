/*
 * Keeps four counters for requests, attempts and their failures, plus the UTC start of the current
 * counting period. Each count method bumps one counter atomically with Interlocked. Peek reads all
 * four without changing them, and FetchAndReset zeroes them and starts a new period. The four
 * reads are separate atomic steps, so a snapshot taken while other threads are counting may mix
 * values from slightly different moments.
 */
namespace Draritix.Cloud.Shared.Api
{
    /// <summary>
    /// Counters for all Draritix Data Guard activity.
    /// </summary>
    public sealed class DataGuardStatistics
    {
        /// <summary>
        /// Counts a request.
        /// </summary>
        public void CountRequest() =>
            Interlocked.Increment(ref _requestCount);

        /// <summary>
        /// Counts an attempt.
        /// </summary>
        public void CountAttempt() =>
            Interlocked.Increment(ref _attemptCount);

        /// <summary>
        /// Counts a failed request.
        /// </summary>
        public void CountFailedRequest() =>
            Interlocked.Increment(ref _failedRequestCount);

        /// <summary>
        /// Counts a failed attempt.
        /// </summary>
        public void CountFailedAttempt() =>
            Interlocked.Increment(ref _failedAttemptCount);

        /// <summary>
        /// Peeks current counters.
        /// </summary>
        public (long RequestCount, long AttemptCount, long FailedRequestCount, long FailedAttemptCount, DateTime PeriodStartUtc) Peek() =>
            (
                Interlocked.Read(ref _requestCount),
                Interlocked.Read(ref _attemptCount),
                Interlocked.Read(ref _failedRequestCount),
                Interlocked.Read(ref _failedAttemptCount),
                _periodStartUtc
            );

        /// <summary>
        /// Fetches and resets counters.
        /// </summary>
        public (long RequestCount, long AttemptCount, long FailedRequestCount, long FailedAttemptCount, DateTime PeriodStartUtc) FetchAndReset()
        {
            // Exchange returns the old total and zeroes it in one step, so an increment racing
            // with this call lands either in the returned figure or in the next period and is
            // never lost.
            long requestCount = Interlocked.Exchange(ref _requestCount, 0);
            long attemptCount = Interlocked.Exchange(ref _attemptCount, 0);
            long failedRequest = Interlocked.Exchange(ref _failedRequestCount, 0);
            long failedAttempt = Interlocked.Exchange(ref _failedAttemptCount, 0);

            DateTime previousStartUtc = _periodStartUtc;
            _periodStartUtc = DateTime.UtcNow;

            // Returns the start of the period that just closed, so a rate can be derived from the
            // counts over UtcNow minus that time.
            return (requestCount, attemptCount, failedRequest, failedAttempt, previousStartUtc);
        }

        private long _requestCount;
        private long _attemptCount;
        private long _failedRequestCount;
        private long _failedAttemptCount;

        /// <summary>
        /// Set when the instance is constructed, so the first period begins at creation.
        /// </summary>
        private DateTime _periodStartUtc = DateTime.UtcNow;
    }
}
