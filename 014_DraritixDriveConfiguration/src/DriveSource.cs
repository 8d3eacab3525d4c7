namespace Draritix.Drive.Configuration;

/// <summary>The source of the data.</summary>
public enum DriveSource
{
  /// <summary>
  /// The values are fixed numbers, so a stored source keeps its meaning.
  /// </summary>
  DummyDemo = 0,
  CredentialsServer = 1,
  LocalSqlite = 2,
}
