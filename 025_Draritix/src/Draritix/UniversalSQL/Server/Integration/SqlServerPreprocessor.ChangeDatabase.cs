using System.Collections.Generic;

using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;

namespace Draritix.UniversalSQL.Server.Integration
{
  /// <summary>
  /// SQL Server preprocessor.
  /// </summary>
  static partial class SqlServerPreprocessor
  {
    /// <summary>
    /// Switch the current database and report the change to the client.
    /// </summary>
    private static async IAsyncEnumerable<Token> ChangeDatabase(TdsServerContext tdsServerContext, string newDatabaseName, ITdsServerHelper serverHelper)
    {
      // Read before the assignment below, because the change token must carry both the old and the
      // new name.
      string oldDatabaseName = tdsServerContext.CurrentDatabase;

      // Iterator body: the context changes only once a caller starts enumerating these tokens.
      tdsServerContext.CurrentDatabase = newDatabaseName;

      yield return new DatabaseEnvChangeToken(oldDatabaseName, newDatabaseName);

      yield return new InfoToken(5701, 2, 0, $"Changed database to '{tdsServerContext.CurrentDatabase}'.", serverHelper.ServerHostName, null, 1);
    }
  }
}
