namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Counts of one cursor operation, filled while its tokens are produced and read after them.
/// </summary>
public class CursorResultSource
{
  /// <summary>
  /// Number of rows sent to the client.
  /// </summary>
  public int RowsSent;

  /// <summary>
  /// Number of rows that a positioned update changed.
  /// </summary>
  public uint RowsAffected;
}
