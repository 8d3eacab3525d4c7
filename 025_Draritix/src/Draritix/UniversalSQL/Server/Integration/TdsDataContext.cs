using System;
using System.Collections.Concurrent;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// The data context of a TDS session with what the server keeps beside it: who opened it, when it
/// was last used and the information and DBMS output messages the engine sent while it ran.
/// </summary>
public class TdsDataContext
{
  private readonly ConcurrentQueue<string> messages = new();

  public TdsDataContext(string username, string languageCode, string serverHostName, string databaseServerName, string databaseName, DataContext dataContext)
    : this(dataContext, null)
  {
    Username = username;
    LanguageCode = languageCode;
    ServerHostName = serverHostName;
    DatabaseServerName = databaseServerName;
    DatabaseName = databaseName;
  }

  public TdsDataContext(DataContext dataContext, Guid? databaseUid)
  {
    DataContext = dataContext;
    DatabaseUid = databaseUid;
    LastUsedUtc = DateTime.UtcNow;
  }

  public DataContext DataContext { get; }

  public Guid? DatabaseUid { get; }

  public string? Username { get; }

  public string? LanguageCode { get; }

  public string? ServerHostName { get; }

  public string? DatabaseServerName { get; }

  public string? DatabaseName { get; }

  /// <summary>
  /// Last time a session took this context; idle contexts are closed after a time-out.
  /// </summary>
  public DateTime LastUsedUtc { get; set; }

  /// <summary>
  /// Version of the metadata the context was opened with.
  /// </summary>
  public long? MetadataVersion { get; set; }

  public ConnectionManager GetConnectionManager(GlobalState owner, ExecutionOptions executionOptions)
  {
    LastUsedUtc = DateTime.UtcNow;

    return DataContext.GetConnectionManager(owner, executionOptions);
  }

  /// <summary>
  /// Keeps an information message of the engine until the session sends it to the client.
  /// </summary>
  public bool HandleInformationMessage(object sender, StatusChangeEventArgs e)
  {
    messages.Enqueue(Convert.ToString(e.Data));

    return true;
  }

  /// <summary>
  /// Keeps a line of DBMS output until the session sends it to the client.
  /// </summary>
  public void HandleDbmsOutputWritten(object? sender, DbmsOutputWriteEventArgs e)
  {
    messages.Enqueue(e.ToString());
  }

  /// <summary>
  /// Takes the messages kept since the last call.
  /// </summary>
  public string[] TakeMessages()
  {
    var result = new System.Collections.Generic.List<string>();

    while (messages.TryDequeue(out var m))
    {
      result.Add(m);
    }

    return result.ToArray();
  }
}
