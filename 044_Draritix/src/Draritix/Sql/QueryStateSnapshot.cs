namespace Draritix.Sql.V1;

using Draritix.Basics;

#nullable enable

/// <summary>
/// The state of the result set of an embedded statement after its first fetch, from which the
/// same plan can be opened again for the next execution. Only a result set which can rewind
/// itself can be opened again; the result sets of the engine read their sources once, so no
/// snapshot is taken and the embedded statement is planned for each execution.
/// </summary>
internal sealed class QueryStateSnapshot
{
    private QueryStateSnapshot()
    {
    }

    /// <summary>
    /// Snapshot of the result set; null when it can not be opened again.
    /// </summary>
    public static QueryStateSnapshot? Create(GlobalState owner, ExecutionOptions executionOptions, FirehoseResultSet result)
    {
        return null;
    }

    /// <summary>
    /// Opens the result set of the snapshot again.
    /// </summary>
    public void Reopen()
    {
    }
}
