using System.Diagnostics;

namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>
    /// Class for server caching.
    /// </summary>
    public class ServerCacheObject
    {
        /// <summary>
        /// The backing fields are hidden in the debugger so that only the public properties appear.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _cache_id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _check_sum;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _cache_hits;


        /// <summary>
        /// Constructs a server cache object.
        /// </summary>
        /// <param name="cacheId">Unique cache object: type, timestamp last changed, environment, repository, ...</param>
        /// <param name="checkSum">Cache check value.</param>
        public ServerCacheObject(int cacheId, string checkSum)
        {
            // CacheId and CheckSum are stored as given, with no validation. Duplicate IDs or a
            // null checksum are accepted.
            CacheId   = cacheId;
            CheckSum  = checkSum;
            // Hits start at zero for each new object. The setter allows any value, and
            // incrementing past int.MaxValue wraps to a negative number unless the arithmetic is
            // checked.
            CacheHits = 0;
        }

        /// <summary>
        /// Unique cache number for communication.
        /// </summary>
        public int CacheId
        {
            get => _cache_id;
            set => _cache_id = value;
        }

        /// <summary>
        /// Cache check value.
        /// </summary>
        public string CheckSum
        {
            get => _check_sum;
            set => _check_sum = value;
        }

        /// <summary>
        /// Number of times this cache was used. Cache ejection strategies can use this value.
        /// </summary>
        public int CacheHits
        {
            get => _cache_hits;
            set => _cache_hits = value;
        }
    }
}
