namespace Draritix.Basics;

/// <summary>
/// Named semaphores that can be waited on synchronously and asynchronously, one per name, such as
/// per directory being created.
/// </summary>
public class NamedAsyncReadLock : NamedLock
{
    public NamedAsyncReadLock(GlobalState owner, ExecutionOptions executionOptions, string collectionCode, string collectionName)
        : base(owner, executionOptions, collectionCode, collectionName)
    {
    }
}
