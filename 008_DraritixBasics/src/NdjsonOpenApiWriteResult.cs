/*
 * Reports whether a write left things unchanged, wrote output, or failed.
 */
namespace Draritix.Basics;

public enum NdjsonOpenApiWriteResult
{
    Unchanged = 0,
    Written = 1,
    Failed = 2
}
