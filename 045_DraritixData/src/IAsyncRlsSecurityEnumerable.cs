namespace Draritix.Data;

/// <summary>
/// Marks an asynchronous sequence of rows to which row-level security is already applied, so it is not wrapped
/// again (see <see cref="RowLevelSecurityUtility"/>).
/// </summary>
public interface IAsyncRlsSecurityEnumerable
{
}

/// <summary>
/// An asynchronous sequence of rows to which row-level security is applied.
/// </summary>
public interface IAsyncRlsSecurityEnumerable<T> : IAsyncEnumerable<T>, IAsyncRlsSecurityEnumerable
{
}
