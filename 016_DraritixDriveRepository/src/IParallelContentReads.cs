namespace Draritix.Drive.Repository;

/// <summary>
/// Marks a repository whose file contents may be read by several callers at once; the gateway reads
/// every other repository one read at a time.
/// </summary>
public interface IParallelContentReads
{
}
