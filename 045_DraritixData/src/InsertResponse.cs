using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Response of an INSERT action.
/// </summary>
public class InsertResponse

{
  #region Publics

  /// <summary>
  /// Holds whatever key the driver reports for the inserted row. Its type depends on the driver,
  /// and it is null in ACTION_FAILED.
  /// </summary>
  public object PrimaryKey
  {
    get; set;
  }

  /// <summary>
  /// Rows successfully inserted; behavior for partial success left to the query driver.
  /// </summary>
  public long RowsInserted {
    get; set;
  }

  /// <summary>
  /// The driver's raw reply, kept for callers that need more detail than these typed fields give.
  /// </summary>
  public object NativeAnswer {
    get; set;
  }

  /// <summary>
  /// Null unless a caller sets it. The constructor never fills it.
  /// </summary>
  public List<System.Exception>? RowsRefused {
    get; set;
  }

  /// <summary>
  /// Basic response in case of action failure.
  /// </summary>
  public static InsertResponse ACTION_FAILED => new InsertResponse(null, -1, null);

  #endregion

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="primaryKey"></param>
  /// <param name="rowsInserted"></param>
  /// <param name="nativeAnswer"></param>
  public InsertResponse(
    object primaryKey,
    long  rowsInserted,
    object nativeAnswer)
  {
    // RowsRefused is left null here. ACTION_FAILED uses this constructor and signals failure
    // through RowsInserted being -1.
    PrimaryKey   = primaryKey;
    RowsInserted = rowsInserted;
    NativeAnswer = nativeAnswer;
  }

  /// <summary>
  /// Creates a shallow copy to support concurrency where nested elements need to have been cloned too.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  public InsertResponse Clone(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    // RowsRefused is handed over as the same list reference, so the copy and the original share
    // one list of refusals.
    return
      new InsertResponse(
             PrimaryKey,
             RowsInserted,
             NativeAnswer)
      {
        RowsRefused = RowsRefused,
      };
  }
}
