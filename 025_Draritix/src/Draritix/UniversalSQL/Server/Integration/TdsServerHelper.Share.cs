/*
 * Checks TDS login credentials and records who logged in, plus collects data contexts that have
 * finished opening. ValidateUser rejects empty inputs, delegates to the ValidateUser overload, and
 * then sets UserContext from the outcome. GetCurrentDataContexts walks the data context caches and
 * keeps only the entries whose task has already succeeded.
 */
using System.Collections.Concurrent;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Access to external objects from TDS Server.
/// </summary>
public abstract partial class TdsServerHelper
{

  /// <summary>
  /// Validates the user credentials and registers the user context.
  /// </summary>
  async Task<bool> ITdsServerHelper.ValidateUser(
    GlobalState               owner
    , ExecutionOptions        executionOptions
    , SqlExecutionStep        sqlExecutionStep
    , string                  serverHostName
    , string                  databaseServerName
    , string                  usernameProvided
    , string                  passwordProvided
    , string                  languageCode)
  {
    try
    {
      // Any empty host, server name, username or password returns false before the overload is
      // called, so UserContext keeps its previous value in these cases.
      if (string.IsNullOrEmpty(serverHostName))
        return false;

      if (string.IsNullOrEmpty(databaseServerName))
        return false;

      if (string.IsNullOrEmpty(usernameProvided))
        return false;

      if (string.IsNullOrEmpty(passwordProvided))
        return false;

      var result = await ValidateUser(owner, executionOptions, sqlExecutionStep, serverHostName, databaseServerName, usernameProvided, passwordProvided, languageCode)
        .ConfigureAwait(false);

      // Prepare user context for further usage.
      TdsServerUserContext userContext;

      if (result)
      {
        // The stored DatabaseName is derived from the server name the client sent, while
        // RequestedDatabaseName is passed through from this helper as it is.
        var databaseName = NormalizeDatabaseServerName(owner, executionOptions, databaseServerName);

        userContext = new TdsServerUserContext(usernameProvided, languageCode, serverHostName, databaseServerName, databaseName, RequestedDatabaseName);
      }
      else
        userContext = null;

      // Assigned on both outcomes, so a failed validation clears any context left by an earlier
      // successful login.
      UserContext = userContext;

      return result;
    }
    catch (Exception ex)
    {
      // The inputs are attached to the exception for diagnostics; the password is left out on
      // purpose.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-validate-server-host-name", serverHostName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-validate-database-server-name", databaseServerName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-validate-username", usernameProvided);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-validate-language-code", languageCode);

      // A bare throw keeps the original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Returns a list of all available data contexts and possible indications if these have been open in the past.
  /// </summary>
  private async Task<List<(string username, TdsDataContext tdsDataContext)>> GetCurrentDataContexts(GlobalState owner, ExecutionOptions executionOptions)
  {
    var result = new List<(string username, TdsDataContext tdsDataContext)>();

    foreach (var dict in await GetAllDataContextCaches(owner, executionOptions).ConfigureAwait(false))
    {
      // ToArray takes a snapshot of the cache, and only successfully completed tasks are read, so
      // Result never blocks; pending or faulted entries are skipped.
      foreach (var keyValue in dict.ToArray()) // Prepare as there might be changes while execution.
        if (keyValue.Value.IsCompletedSuccessfully)
          result.Add((keyValue.Key, keyValue.Value.Result));
    }

    return result;
  }
}
