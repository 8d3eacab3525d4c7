/*
 * Callback given a position and the slice bytes[offset, offset + count).
 */
namespace Draritix.Web.Core.ResponseCache;

public delegate void ChunkedDualStreamWriteHandler (
    int    position,
    byte[] bytes   ,
    int    offset  ,
    int    count);
