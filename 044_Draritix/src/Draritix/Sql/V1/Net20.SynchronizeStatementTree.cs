using System.Collections.Concurrent;

#if !NETSTANDARD2_1 && !NETCOREAPP3_1
using Antlr4.Runtime;
#endif

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Tree for Sync.
/// </summary>
internal partial class SynchronizeStatementTree : StatementTree<DraritixSQL.SynchronizeStatementContext>
{
  private enum ResolveUsing
  {
    /// <summary>
    /// Left statement always wins; left becomes right.
    /// </summary>
    Left = 0,

    /// <summary>
    /// Resolve using the right one.
    /// </summary>
    Right,
  }

  private enum DmlAction
  {
    /// <summary>
    /// Undefined.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Create.
    /// </summary>
    Insert,

    /// <summary>
    /// Modify.
    /// </summary>
    Update,

    /// <summary>
    /// Mark as deleted.
    /// </summary>
    Delete = 4,

    /// <summary>
    /// All actions.
    /// </summary>
    All = Insert | Update | Delete
  }

  private enum SyncAction
  {
    /// <summary>
    /// Execute the synchronization; the default.
    /// </summary>
    Sync,

    /// <summary>
    /// Just compare for differences without taking any action.
    /// </summary>
    Compare,
  }

  private enum CompareReturning
  {
    /// <summary>
    /// Return (modification) statements on the left side..
    /// </summary>
    SQL = 0,

    /// <summary>
    /// Return differences.
    /// </summary>
    Differences = 1,

    /// <summary>
    /// Return rows affected per operation.
    /// </summary>
    RowsAffected = 2,

    /// <summary>
    /// Return counts per operation.
    /// </summary>
    Overview = 3,
  }

  private enum SyncDirection
  {
    /// <summary>
    /// Left to right.
    /// </summary>
    ToRight = 0,

    /// <summary>
    /// Both ways.
    /// </summary>
    BothWays = 1,
  }

  private enum SyncOperation
  {
    /// <summary>
    /// Insert a new left row.
    /// </summary>
    InsertLeft = 0,

    /// <summary>
    /// Insert a new right row.
    /// </summary>
    InsertRight = 1,

    /// <summary>
    /// Update a left row.
    /// </summary>
    UpdateLeft = 2,

    /// <summary>
    /// Update a right row.
    /// </summary>
    UpdateRight = 3,

    /// <summary>
    /// Delete a right row.
    /// </summary>
    DeleteRight = 4,
  }
}
