/*
 * Wraps an ActionResponse as a cache entry with its id, compressed size, local and server-side hit
 * counts and entry time. Weight rolls these into one score. It rises with size and hits and falls
 * as the entry ages.
 */
using System;
using System.Net.Cache;
using System.Windows.Forms;


using Draritix.Log;
using Draritix.Authentication;
using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Windows.Providers.WebService
{
    public class CacheObject
    {
        public CacheObject(ActionResponse response, int cacheId, ulong compressedSize,
                           int serverSideCacheHits)
        {
            Response = response;
            CacheId = cacheId;
            CompressedSize = compressedSize;
            // Local hits always start at zero, while server-side hits come from the caller.
            CacheHits = 0;
            ServerSideCacheHits = serverSideCacheHits;
            EntryDateUtc = DateTime.UtcNow;
        }

        public ActionResponse Response { get; private set; }

        public int CacheId { get; set; }

        public int CacheHits { get; set; }

        public int ServerSideCacheHits { get; set; }

        public DateTime EntryDateUtc { get; private set; }

        public ulong CompressedSize { get; private set; }

        public double Weight
        {
            get
            {
                // Adding one keeps a fresh entry with zero hits at log10(1) = 0 instead of
                // negative infinity.
                var countHits = CacheHits + 1;

                double weight;

                // The server-hit term and the age are floored at one so every logarithm stays finite.
                weight =
                    (Math.Log10((double)(CompressedSize + 256UL))) +
                    (Math.Log10((double)countHits)) +
                    (Math.Log10((double)Math.Max(ServerSideCacheHits - CacheHits + 1, 1))) -
                    (Math.Log10(Math.Max(DateTime.UtcNow.Subtract(EntryDateUtc).TotalSeconds, 1.0)));

                return weight;
            }
        }
    }
}
