using System.Collections.Concurrent;

namespace Draritix.Data
{
    /// <summary>
    /// Remembers optional region probes that failed with a permission error.
    /// 
    /// Most of those requests are not region-specific at all – they keep failing
    /// everywhere. The first failure is paid for just once per process; afterwards the
    /// probe is skipped locally in all regions, which removes the (suspected) cause of
    /// the timeouts of data regions.
    /// </summary>
    public sealed class ProbePermissionMemory(TimeProvider timeProvider)
    {
        private readonly ConcurrentDictionary<string, DateTimeOffset> _knownMissing = new();
        /// <summary>
        /// This is used as a set; the byte values carry no meaning.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> _knownNotSupported = new();

        public int MissingCount => _knownMissing.Count;
        public int NotSupportedCount => _knownNotSupported.Count;

        public void RememberMissing(string key, int retryAfterSec)
        {
            // This overwrites any earlier retry time. Zero or a negative retryAfterSec makes the
            // entry expire at the next check.
            _knownMissing[key] = timeProvider.GetUtcNow().AddSeconds(retryAfterSec);
        }

        public bool IsKnownMissing(string key, out DateTimeOffset retryAt)
        {
            if (_knownMissing.TryGetValue(key, out retryAt))
            {
                // The comparison is strict: from retryAt on, the probe counts as allowed again.
                if (timeProvider.GetUtcNow() < retryAt)
                {
                    return true;
                }

                // Expired entries are removed lazily, only when they are queried.
                _knownMissing.TryRemove(key, out _);
            }

            retryAt = default;

            return false;
        }

        /// <summary>
        /// Remember a probe returning an empty result (the register is not available).
        /// Unlike a permission error this cannot be retried later: the probe may be the
        /// only way to set a flag, and the answer does not change within one process.
        /// If retried, the regions would ask the same question in parallel (observed:
        /// 26 simultaneous calls to projectsettings/99001).
        /// </summary>
        public void RememberNotSupported(string key)
        {
            // Entries are never removed, so they last for the process lifetime.
            _knownNotSupported[key] = 0;
        }

        public bool IsKnownNotSupported(string key)
        {
            return _knownNotSupported.ContainsKey(key);
        }
    }
}
