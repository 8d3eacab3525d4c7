/*
 * Keeps AccessAllowed decisions process-wide in one AccessControlCache that Current creates
 * lazily, keyed by the composite request string. Current checks for an instance, then checks again
 * under a lock, so concurrent first callers share one instance. The constructor passes fixed
 * settings to StorageEntryCollection.
 */
using Draritix.Basics;
using System.Collections.Concurrent;

namespace Draritix.Web.Core.AccessControl
{
    /// <summary>
    /// Implementation of the cache for access rights.
    /// </summary>
    public class AccessControlCache : StorageEntryCollection<string, StorageEntry<AccessControlCacheEntryValue>, AccessControlCacheEntryValue>
    {
        public AccessControlCache()
        :   base(
                3600
                ,   true
                ,   null
                ,   900
                )
        {
        }

        static private AccessControlCache _current = null;

        static private readonly object _lockObject = new object();
        /// <summary>
        /// Retrieves the singleton instance for the in-memory access control cache.
        /// </summary>
        static public AccessControlCache Current
        {
            get
            {
                if (null == _current)
                {
                    lock (_lockObject)
                    {
                        // The second check stops a thread that waited for the lock from replacing
                        // an instance another thread has just created.
                        if (null == _current)
                        {
                            _current = new AccessControlCache();
                        }
                    }
                }

                return _current;
            }
        }
    }
}
