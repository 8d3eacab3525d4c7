/*
 * Wraps a cached ActionResponse with its compressed size, a hit counter and its entry time, and
 * scores the entry through Weight.
 */
using System;
using Conversions;

namespace Draritix.Data
{
    public class CacheObject
    {
        public CacheObject(ActionResponse response, long compressedSize)
        {
            this.Response = response;
            this.CompressedSize = compressedSize;

            CacheHits = ConstantValues.GetInt32(8);
            EntryDate = DateTime.Now;
        }

        public ActionResponse Response { get; private set; }

        public int CacheHits { get; set; }

        public DateTime EntryDate { get; set; }

        public long CompressedSize { get; set; }

        public double Weight
        {
            get
            {
                // Weight rises with the log of the size and with the log of the hit count, and
                // falls with the log of seconds since entry, so older entries score lower; at zero
                // elapsed seconds Log10 yields negative infinity, which makes Weight positive
                // infinity.
                return Math.Log10(CompressedSize + ConstantValues.GetInt32(0)) + Math.Log10(CacheHits + ConstantValues.GetInt32(4)) - Math.Log10((DateTime.Now - EntryDate).TotalSeconds);
            }
        }
    }
}
