using System;

namespace ArgumentAccess
{
  /// <summary>
  /// Offset and length helpers.
  /// </summary>
  internal static class RangeCalculator
  {
    /// <summary>
    /// Adjust window after receiving a new length.
    /// </summary>
    /// <param name="requestedOffset">Requested offset.</param>
    /// <param name="requestedLength">Requested length.</param>
    /// <param name="bufferLength">Length provided.</param>
    /// <param name="dataOffset">Total length of all data.</param>
    /// <param name="greedy">If <c>true</c>, a length larger than the offset is accepted as requested.</param>
    internal static (short offset, short length) ClampRange(
      short requestedOffset,
      short requestedLength,
      short bufferLength,
      short dataOffset,
      bool greedy)
    {
      // Kept as requested only when offset fits bufferLength, length fits dataOffset, and greedy
      // is set or length does not exceed offset.
      if (requestedOffset <= bufferLength
        && requestedLength <= dataOffset)
      {
        if (greedy || requestedLength <= requestedOffset)
        {
          // Short enough for buffering immediately.

          return (requestedOffset, requestedLength);
        }
      }

      // Cut off length.

      short badDataOffset = Math.Min(requestedOffset, bufferLength);
      // Example: offset 10, length 4, buffer 8, dataOffset 20 gives start 8, unused 6, length
      // min(4, 8-6)=2, so (8, 2).
      int unusedDataLength = Math.Min(Math.Max(0, requestedOffset - requestedLength), badDataOffset);

      int lengthAdjusted = Math.Min((short)Math.Min(requestedLength, dataOffset), badDataOffset - unusedDataLength);

      return (badDataOffset, (short)Math.Max(0, lengthAdjusted));
    }
  }
}
