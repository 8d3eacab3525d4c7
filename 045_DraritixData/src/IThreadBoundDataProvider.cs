namespace Draritix.Data;

/// <summary>
/// A provider that must be called on the thread that uses it (the user interface thread): its work is not moved to
/// another thread (written from its callers).
/// </summary>
public interface IThreadBoundDataProvider
{
}
