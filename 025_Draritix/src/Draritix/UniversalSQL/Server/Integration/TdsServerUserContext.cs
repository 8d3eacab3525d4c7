/*
 * An immutable record of one validated TDS login: who logged in, in which language, and the host,
 * server and database names. ValidateUser builds it after a successful check and stores it in
 * UserContext.
 */
namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Context of a user validated on the TDS Server.
/// </summary>
public class TdsServerUserContext
{
  private readonly string serverHostName;
  private readonly string databaseServerName;
  private readonly string databaseName;
  /// <summary>
  /// This can differ from databaseName, which is the normalized name and not the one the client
  /// asked for.
  /// </summary>
  private readonly string requestedDatabaseName;
  private readonly string username;
  private readonly string languageCode;

  /// <summary>
  /// The argument order differs from the field order, because username and languageCode come first,
  /// so callers must match positions carefully.
  /// </summary>
  public TdsServerUserContext(string username, string languageCode, string serverHostName, string databaseServerName, string databaseName, string requestedDatabaseName)
  {
    this.username = username;
    this.languageCode = languageCode;
    this.serverHostName = serverHostName;
    this.databaseServerName = databaseServerName;
    this.databaseName = databaseName;
    this.requestedDatabaseName = requestedDatabaseName;
  }

  public string ServerHostName => serverHostName;

  public string DatabaseServerName => databaseServerName;

  public string DatabaseName => databaseName;

  public string RequestedDatabaseName => requestedDatabaseName;

  public string Username => username;

  public string LanguageCode => languageCode;
}
