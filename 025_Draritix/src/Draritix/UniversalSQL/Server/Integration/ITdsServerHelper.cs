/*
 * Declares what the TDS server needs from a helper: checking a log-on, picking its database,
 * building the session's data context, describing catalog objects and recording errors. Most
 * members take the same GlobalState, ExecutionOptions and SqlExecutionStep trio, which carries the
 * caller's state into each call. Catalog members return IAsyncEnumerable, so an implementation can
 * stream databases, tables, views, functions, procedures, parameters, columns and users one at a
 * time as they are read. Lookups below a database are keyed by its name plus, where given, a
 * schema or namespace and an object name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Statistics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// What the TDS server asks of the helper of its mode (demo, local or cloud): the log-on of the
/// user, the data context of the session and the catalog objects it shows to the client.
/// </summary>
public interface ITdsServerHelper
{
  /// <summary>
  /// Statistics of the connection served.
  /// </summary>
  ServerConnectionStatistics ServerConnectionStatistics { get; }

  /// <summary>
  /// Host name the client connected to.
  /// </summary>
  string ServerHostName { get; }

  /// <summary>
  /// Answers true to accept the supplied user name and password; databaseServerName is the only
  /// nullable argument.
  /// </summary>
  Task<bool> ValidateUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string serverHostName, string? databaseServerName, string usernameProvided, string passwordProvided, string languageCode);

  /// <summary>
  /// The database a validated log-on lands in, resolved from the database the client names; null refuses the log-on.
  /// </summary>
  Task<string> ResolveDatabaseNameForLogon(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string serverHostName, string databaseServerName, string databaseName);

  /// <summary>
  /// Returns no value, so its effect can show only through the objects passed in.
  /// </summary>
  Task SetUserPropertiesOnExecutionOptions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

  Task<TdsDataContext> GetDataContext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

  /// <summary>
  /// Synchronous and keyed by TdsVersion rather than an execution step; omitting inPrimaryKey
  /// describes the field as outside the primary key.
  /// </summary>
  ColumnDataInfo GetColumnDataInfoFromField(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, DatabaseColumn field, bool inPrimaryKey = false);

  /// <summary>
  /// The table is named by database, schema and table name together.
  /// </summary>
  IAsyncEnumerable<TdsServerColumn> GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName, string schemaName, string tableName);

  IAsyncEnumerable<TdsServerDatabase> GetDatabases(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

  IAsyncEnumerable<TdsServerFunction> GetFunctions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName);

  /// <summary>
  /// Functions are qualified by nameSpace, where procedure parameters below use schemaName.
  /// </summary>
  IAsyncEnumerable<TdsServerFunctionParameter> GetFunctionParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName, string nameSpace, string name);

  IAsyncEnumerable<TdsServerStoredProcedure> GetStoredProcedures(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName);

  IAsyncEnumerable<TdsServerStoredProcedureParameter> GetStoredProcedureParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName, string schemaName, string storedProcedureName);

  IAsyncEnumerable<TdsServerTable> GetTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName);

  IAsyncEnumerable<TdsServerView> GetViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName);

  IAsyncEnumerable<TdsServerDatabaseUser> GetDatabaseUsers(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName);

  /// <summary>
  /// Unlike the other members, it also takes the connection's Guid.
  /// </summary>
  string GetRequestId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Guid connectionId);

  string? GetUserName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool throwIfNotAuthenticated);

  string? GetPoolIdentityId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool throwIfNotAuthenticated);

  /// <summary>
  /// Both manager and originalException may be null, so implementations must record an ErrorToken
  /// that has neither.
  /// </summary>
  void RegisterError(GlobalState owner, ExecutionOptions executionOptions, IProviderManager? manager, ErrorToken error, Exception? originalException);
}
