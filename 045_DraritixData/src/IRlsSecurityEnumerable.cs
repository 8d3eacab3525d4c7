namespace Draritix.Data;

/// <summary>
/// Marks a sequence of rows to which row-level security is already applied, so it is not wrapped again (see
/// <see cref="RowLevelSecurityUtility"/>).
/// </summary>
public interface IRlsSecurityEnumerable
{
}

/// <summary>
/// A sequence of rows to which row-level security is applied.
/// </summary>
public interface IRlsSecurityEnumerable<T> : IEnumerable<T>, IRlsSecurityEnumerable
{
}
