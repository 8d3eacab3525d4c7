using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using Draritix.Web.Core;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

using Newtonsoft.Json;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Helps validating users and getting SQL results to clients.
/// </summary>
public abstract partial class TdsServerHelper : ITdsServerHelper
{
  // Set, if known.
  private TdsServerUserContext? userContext;

  /// <summary>
  /// Name of the task list with data contexts for a connected user.
  /// </summary>
  private const string dataContextListName = "Draritix.UniversalSQL.Server.TdsServerHelper.DataContextList";

  /// <summary>
  /// Timeout in milliseconds of a data context in a list.
  /// </summary>
  private const long cacheTimeoutMilliseconds = 1000 * 60 * 10;

  /// <summary>
  /// Connection statistics.
  /// </summary>
  /// <returns>Statistics of the current connection.</returns>
  private readonly ServerConnectionStatistics serverConnectionStatistics;

  /// <summary>
  /// Object name mapper to use.
  /// </summary>
  private readonly IObjectNameMapper objectNameMapper;

  /// <summary>
  /// Set, if known.
  /// </summary>
  private string? databaseServer;

  /// <summary>
  /// Set, if known.
  /// </summary>
  private string? requestedDatabase;

  /// <summary>
  /// Name of the host being connected to and validated for.
  /// </summary>
  private readonly string serverHostName2;

  /// <summary>
  /// Precision of a decimal column when none is known.
  /// </summary>
  private const byte defaultPrecision = 28;

  /// <summary>
  /// Scale of a decimal column when none is known.
  /// </summary>
  private const byte defaultScale = 5;

  protected abstract Task SetUserPropertiesOnExecutionOptions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

  protected abstract Task<bool> ValidateUser(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string serverHostName,
    string? databaseServerName,
    string usernameProvided,
    string passwordProvided,
    string languageCode
    );

  protected abstract Dictionary<string, Type>? GetAdditionalProviders(GlobalState owner, ExecutionOptions executionOptions);

  /// <summary>
  /// CreateDataContext ignores the fourth tuple element.
  /// </summary>
  protected abstract Task<(SerializableDatabase, CredentialsContainer, DatabaseConnectionInfo, (string, string)[])> GetDatabase(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string serverHostName,
    string databaseServerName,
    string databaseName
    );

  public TdsServerUserContext? UserContext { get => userContext; private set => userContext = value; }

  protected void SetRequestedDatabaseNameOfUser(string requestedDatabaseName)
  {
    // Does nothing before a user is validated. The user context is replaced rather than changed in
    // place.
    if (UserContext != null)
    {
      UserContext = new TdsServerUserContext(UserContext.Username, UserContext.LanguageCode, UserContext.ServerHostName,
        UserContext.DatabaseServerName, UserContext.DatabaseName, requestedDatabaseName
        );
    }
  }

  public TdsServerHelper(GlobalState owner, ExecutionOptions executionOptions, string serverHostName, string databaseServerName,
    ServerConnectionStatistics serverConnectionStatistics, IObjectNameMapper objectNameMapper, ServerModes serverMode
    )
  {
    serverHostName2 = serverHostName;
    databaseServer = databaseServerName;
    this.serverConnectionStatistics = serverConnectionStatistics;
    this.objectNameMapper = objectNameMapper;

    DraritixTrace.WriteLine(owner, executionOptions, $"Instantiate server instance in {serverMode} mode of database host '{databaseServerName}' for server '{serverHostName}'.", "itgentsr044", LoggingLevel.Debug, null, null, null, null, LoggingTags.UniversalSqlServerTags);
  }

  /// <summary>
  /// Connection statistics.
  /// </summary>
  /// <returns>Statistics of the current connection.</returns>
  public ServerConnectionStatistics ServerConnectionStatistics { get => serverConnectionStatistics; }

  public IObjectNameMapper ObjectNameMapper { get => objectNameMapper; }

  public string? DatabaseServerName { get => databaseServer; set => databaseServer = value; }

  public string? RequestedDatabaseName { get => requestedDatabase; set => requestedDatabase = value; }

  public string ServerHostName { get => serverHostName2; }

  /// <summary>
  /// No named instance is ever reported.
  /// </summary>
  public string? InstanceName => null;

  /// <summary>
  /// By default any name may log on.
  /// </summary>
  public virtual bool IsPossibleLogOnName(GlobalState owner, ExecutionOptions executionOptions, string username) => true;

  Task ITdsServerHelper.SetUserPropertiesOnExecutionOptions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // First dependent properties.
    executionOptions.RequestId = GetRequestId(owner, executionOptions, sqlExecutionStep, ServerConnectionStatistics.ConnectionId);

    // RequestId is set first, so the derived implementation can already read it.
    return SetUserPropertiesOnExecutionOptions(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// The SQL Server validator allows users to only enter the basic server name. If on the gateway we would not
  /// have the settings for the specific server and we're in cloud node.
  /// </summary>
  /// <param name="owner">State of the calling system.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="databaseServerName">The database server name to normalize.</param>
  /// <returns>Name of the database server.</returns>
  /// <exception cref="ValidationException">Collection of user given name is not prefixed with the collection host name.</exception>
  protected string NormalizeDatabaseServerName(GlobalState owner, ExecutionOptions executionOptions, string databaseServerName
    )
  {
    ServerConfig configuration = StaticContext.Config;


    string? hostNameToDatabasePostfix = configuration.HostNameToDatabasePostfix;

    string normalizedDatabaseServerName;

    // Outside cloud mode, or with no postfix configured, the name is used unchanged.
    if (!configuration.IsCloudMode)
    {
      normalizedDatabaseServerName = databaseServerName;
    }
    else if (!string.IsNullOrEmpty(hostNameToDatabasePostfix))
    {
      if (!databaseServerName.EndsWith(hostNameToDatabasePostfix, StringComparison.OrdinalIgnoreCase))
      {
        throw new ValidationException(owner, executionOptions, "itgentsr085",
          ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_tsr085_msg}"),
          StringifyFormat.FormatSafe(
            ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_tsr085_hint_par1}"),
            hostNameToDatabasePostfix
            ),
          null,
          databaseServerName
          );
      }

      // Strips the postfix after the case-insensitive check above. For example, "SALES-EU" with
      // postfix "-EU" gives "SALES". A name equal to the postfix gives an empty string.
      normalizedDatabaseServerName = databaseServerName.Substring(0, databaseServerName.Length - hostNameToDatabasePostfix.Length);
    }
    else
    {
      normalizedDatabaseServerName = databaseServerName;
    }

    return normalizedDatabaseServerName;
  }

  /// <summary>
  /// Cache of the global data contexts.
  /// </summary>
  internal static async Task<ConcurrentDictionary<string, Task<TdsDataContext>>> GetDataContextCache(
    GlobalState owner,
    ExecutionOptions executionOptions,
    CancellationToken cancellationToken
    )
  {
    return await Helpers.State.GetTaskListSafe<TdsDataContext>(owner, executionOptions, dataContextListName, cancellationToken);
  }

  /// <summary>
  /// Cache of data contexts for one session.
  /// </summary>
  internal static async Task<ConcurrentDictionary<string, Task<TdsDataContext>>> GetDataContextCacheForSession(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SessionVariables sessionVariables,
    CancellationToken cancellationToken
    )
  {
    return await sessionVariables.GetTaskListSafe<TdsDataContext>(owner, executionOptions, dataContextListName, cancellationToken);
  }

  /// <summary>
  /// Resolves the database name from the perspective of the user. Can be overridden, in particular
  /// for PostgreSQL mode. Will typically return the value provided.
  /// </summary>
  /// <param name="owner">State of the calling system.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="sqlExecutionStep">The execution step.</param>
  /// <param name="serverHostName">The server being connected to, the gateway.</param>
  /// <param name="databaseServerName">Name of the database server.</param>
  /// <param name="databaseName">Denotes the name of the database as provided.</param>
  /// <returns>Resolved database name.</returns>
  public virtual Task<string> ResolveDatabaseNameForLogon(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string serverHostName,
    string databaseServerName,
    string databaseName
    )
  {
    // A null or empty database name resolves to "master".
    return Task.FromResult(string.IsNullOrEmpty(databaseName) ? "master" : databaseName);
  }

  public async Task<TdsDataContext> GetDataContext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    var userContext = UserContext;

    // These checks run before the cache is touched, so an incomplete user context never creates a
    // cache entry.
    if (userContext == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentsr084",
        "User not validated."
        );
    }

    if (string.IsNullOrEmpty(userContext.Username))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentsr045",
        "User name missing."
        );
    }

    if (string.IsNullOrEmpty(userContext.DatabaseServerName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgentsr099",
        "Database server name missing."
        );
    }

    // Builds the cache key as user@server/requested database, for example "ann@SALES/orders". A
    // null or empty requested database gives "ann@SALES/", so each requested database gets its own
    // data context.
    string cacheKey = $"{userContext.Username}@{userContext.DatabaseServerName}/{userContext.RequestedDatabaseName}";

    // Recorded before the context is acquired, so statistics show the key even when creation
    // fails.
    ServerConnectionStatistics.DataContextKey = cacheKey;

    DraritixTrace.WriteLine(owner, executionOptions, $"Acquire data context for user '{userContext.Username}' on database server '{userContext.DatabaseServerName}' on '{userContext.ServerHostName}' with cache key '{cacheKey}'.", "itgentsr040", LoggingLevel.Debug, null, null, null, null, LoggingTags.UniversalSqlServerTags);

    bool isNew = false;
    // Taken before the cache lookup, so the logged open time includes waiting in GetOrAddTaskSafe.
    DateTime startOpenUtc = DateTime.UtcNow;

    TdsDataContext tdsDataContext = await
      Helpers.State.GetOrAddTaskSafe<TdsDataContext>
      (
      owner,
      executionOptions,
      dataContextListName,
      cacheKey,
      () =>
      {
        DraritixConsole.WriteLine(
          owner,
          executionOptions,
          StringifyFormat.FormatSafe(
            ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_thr007_msg_par2}"),
            userContext.DatabaseServerName,
            userContext.Username
            ),
          "itgentsr048"
          );

        // Set only when this call's factory ran. A cache hit leaves it false, so the open-time
        // message below is written only for a new data context.
        isNew = true;

        // The factory returns the creation as a task instead of awaiting it, so the cache stores
        // the task itself. GetNewDataContext runs on the thread pool.
        return Task.Run
          (
          () => GetNewDataContext(owner, executionOptions, userContext.DatabaseServerName, userContext.ServerHostName, userContext.Username, userContext.LanguageCode, userContext.RequestedDatabaseName)
          );
      },
      cacheTimeoutMilliseconds,
      null, null, null, null, null, null,
      executionOptions.CancellationToken, CancellationToken.None
      ).ConfigureAwait(false);

    if (isNew)
    {
      DateTime endOpenUtc = DateTime.UtcNow;

      DraritixConsole.WriteLine(
        owner,
        executionOptions,
        StringifyFormat.FormatSafe(
          ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_thr008_msg_par2}"),
          userContext.DatabaseServerName, (endOpenUtc - startOpenUtc).TotalMilliseconds
          ),
        "itgentsr049"
        );
    }

    ConnectionManager connectionManager = tdsDataContext.DataContext.GetConnectionManager(owner, executionOptions);

    // Billing values are copied onto the execution options on every acquisition, including cache
    // hits.
    executionOptions.BillingId = connectionManager.GetBillingId(owner, executionOptions);
    executionOptions.BillingReference = connectionManager.GetBillingReference(owner, executionOptions);

    // The timestamp is refreshed before the sweep below, so this context is never judged idle by
    // its own acquisition.
    tdsDataContext.LastUsedUtc = DateTime.UtcNow;

    // Every acquisition also sweeps all global and per-session caches. It closes idle contexts
    // other than this key.
    await MarkDataContextUsed(owner, executionOptions, cacheKey).ConfigureAwait(false);

    return tdsDataContext;
  }

  /// <summary>
  /// Checks whether the data context must stay open.
  /// </summary>
  /// <param name="owner">State of the calling system.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="dataContext">The data context holder to test.</param>
  /// <param name="idleTimeoutMinutes">Number of minutes after which idle data contexts are removed.</param>
  /// <returns>True, if the preemptive loader wants to continue with the data context, false otherwise.</returns>
  private static bool CanCloseDataContext(GlobalState owner, ExecutionOptions executionOptions, TdsDataContext dataContext, int idleTimeoutMinutes)
  {
    try
    {
      var connectionManager = dataContext.DataContext.GetConnectionManager(owner, executionOptions);

      // An active transaction returns false, which lets CloseIdleDataContexts close the context
      // after rolling the transaction back.
      if (connectionManager.IsTransactionActive)
      {
        return false;
      }

      // The deadline handed to the loader is last use plus the idle minutes. For example, last use
      // at 10:00 with 10 minutes gives 10:10.
      return connectionManager.PreemptiveLoaderWantsToContinueAfterLeave(dataContext.LastUsedUtc.AddMinutes(idleTimeoutMinutes));
    }
    catch (DraritixSystemException)
    {
      // Not sure what the problem might be; is it resolved or still an issue?
      return false;
    }
  }

  private static async Task MarkDataContextUsed(GlobalState owner, ExecutionOptions executionOptions, string cacheKeyInUse)
  {
    await CloseIdleDataContextsAsync(owner, executionOptions, new HashSet<string> { cacheKeyInUse });
  }

  /// <summary>
  /// Keys in keysInUse are spared in every cache, global and per session alike.
  /// </summary>
  internal static async Task CloseIdleDataContextsAsync(GlobalState owner, ExecutionOptions executionOptions, IReadOnlySet<string> keysInUse)
  {
    var dataContextsPerSession = await GetAllDataContextCaches(owner, executionOptions);

    foreach (var dataContexts in dataContextsPerSession)
    {
      CloseIdleDataContexts(owner, executionOptions, dataContexts, keysInUse);
    }
  }

  /// <summary>
  /// Returns the global cache first, then one cache per session in SessionVariablesListChecked.
  /// </summary>
  private static async Task<List<ConcurrentDictionary<string, Task<TdsDataContext>>>> GetAllDataContextCaches(GlobalState owner, ExecutionOptions executionOptions)
  {
    List<ConcurrentDictionary<string, Task<TdsDataContext>>> resultList = new();

    // List for global connections in case of a task orchestrator parent.
    var globalConcurrentContextList = await GetDataContextCache(owner, executionOptions, CancellationToken.None);

    lock (globalConcurrentContextList)
    {
      resultList.Add(globalConcurrentContextList);
    }

    // One per session, check if any of them is used or idle timed out.
    foreach (TdsSessionVariables sessionVariables in UssStateHelper.DataContextSessions)
    {

      var concurrentContextList = await GetDataContextCacheForSession(owner, executionOptions, sessionVariables, CancellationToken.None);

      lock (concurrentContextList)
      {
        resultList.Add(concurrentContextList);
      }
    }

    return resultList;
  }

  internal static async Task<List<(string EnvironmentDatabase, TdsDataContext DataContext)>> GetOpenDataContexts(GlobalState owner, ExecutionOptions executionOptions)
  {
    List<(string EnvironmentDatabase, TdsDataContext DataContext)> resultList = new();

    // List for global connections in case of a task orchestrator parent.
    var globalConcurrentContextList = await GetDataContextCache(owner, executionOptions, CancellationToken.None);

    lock (globalConcurrentContextList)
    {
      foreach (KeyValuePair<string, Task<TdsDataContext>> dataContextKvp in globalConcurrentContextList)
      {
        // Only completed contexts are listed, so Result does not block and pending or failed
        // creations are left out.
        if (dataContextKvp.Value.Status == TaskStatus.RanToCompletion)
        {
          // Global contexts carry an empty environment database.
          resultList.Add(("", dataContextKvp.Value.Result));
        }
      }
    }

    // One per session, check if any of them is used or idle timed out.
    foreach (TdsSessionVariables sessionVariables in UssStateHelper.DataContextSessions)
    {

      // Sessions without an environment database are reported as "unresolved".
      string environmentDatabase = sessionVariables.DatabaseServerName ?? "unresolved";

      var concurrentContextList = await GetDataContextCacheForSession(owner, executionOptions, sessionVariables, CancellationToken.None);

      lock (concurrentContextList)
      {
        foreach (KeyValuePair<string, Task<TdsDataContext>> dataContextKvp in concurrentContextList)
        {
          if (dataContextKvp.Value.Status == TaskStatus.RanToCompletion)
          {
            resultList.Add((environmentDatabase, dataContextKvp.Value.Result));
          }
        }
      }
    }

    return resultList;
  }

  private static void CloseIdleDataContexts(GlobalState owner, ExecutionOptions executionOptions, ConcurrentDictionary<string, Task<TdsDataContext>> concurrentContextList, IReadOnlySet<string> keysInUse)
  {
    int idleTimeoutMinutes = StaticContext.Config.DataContextIdleTimeoutMinutes;
    // Example: with a timeout of 10 at 12:00 UTC the cutoff is 11:50. Contexts last used after
    // 11:50 are kept.
    DateTime idleMinimumUtc = DateTime.UtcNow.AddMinutes(-idleTimeoutMinutes);

    // Iterates over a snapshot, so TryRemove inside the loop does not disturb enumeration.
    foreach (var idlePair in concurrentContextList.ToArray()) // Idle data contexts.
    {
      if (keysInUse.Contains(idlePair.Key))
      {
        continue;
      }

      // Running, faulted or cancelled tasks are skipped and stay in the cache. This also keeps
      // Result below from blocking.
      if (!idlePair.Value.IsCompletedSuccessfully)
      {
        continue;
      }

      var dataContext = idlePair.Value.Result;

      // Completed task.
      if (dataContext.LastUsedUtc > idleMinimumUtc)
      {
        continue;
      }

      // Is the data context involved in long running tasks?
      if (CanCloseDataContext(owner, executionOptions, dataContext, idleTimeoutMinutes))
      {
        continue;
      }

      // Only the sweep that wins the removal closes the context, so concurrent sweeps never close
      // the same one twice.
      if (concurrentContextList.TryRemove(idlePair.Key, out _))
      {
        var idleTimeSpan = DateTime.UtcNow - dataContext.LastUsedUtc;
        double idleMinutes = idleTimeSpan.TotalMinutes;

        try
        {
          var connectionManager = dataContext.DataContext.GetConnectionManager(owner, executionOptions);

          if (connectionManager.IsTransactionActive)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Roll back the transaction left open on data context '{idlePair.Key}', idle for {idleMinutes:N0} minutes.", "itgentsr224", LoggingLevel.Warning, null, idlePair.Key, idleMinutes * 60 * 1000, null, LoggingTags.UniversalSqlServerTags);

            // Any open transaction is rolled back before the connection manager is closed.
            connectionManager.EndTransaction(owner, executionOptions, TransactionCompletion.Rollback, nameof(CloseIdleDataContexts));
          }

          connectionManager.Close(owner, executionOptions, true, false);

          DraritixTrace.WriteLine(owner, executionOptions, $"Closed data context '{idlePair.Key}' after {idleMinutes:N0} minutes without use, over the {idleTimeoutMinutes:N0} minutes allowed.", "itgentsr225", LoggingLevel.Debug, null, idlePair.Key, idleMinutes * 60 * 1000, idleTimeoutMinutes, LoggingTags.UniversalSqlServerTags);
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception while closing data context '{idlePair.Key}' after {idleMinutes:N0} idle minutes: {ex}", "itgentsr226", LoggingLevel.Warning, null, idlePair.Key, null, null, LoggingTags.UniversalSqlServerTags);
        }
      }
    }
  }

  /// <summary>
  /// Registers the log on attempt for analysis and billing afterwards.
  /// </summary>
  /// <param name="owner">State of the calling system.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="manager">The manager to resolve from.</param>
  /// <param name="databaseConnectionInfo">The connection information, if known.</param>
  /// <param name="exception">The exception that occurred or null, if none.</param>
  /// <param name="logOnAttemptUtc">Attempted time of the log on in UTC.</param>
  protected virtual Task RegisterLogOnAttempt(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, DatabaseConnectionInfo databaseConnectionInfo, Exception? exception,
    DateTime logOnAttemptUtc
    )
  {
    return Task.CompletedTask;
  }

  /// <summary>
  /// Opens or reuses the user's data context and yields the columns in FieldList order.
  /// </summary>
  IAsyncEnumerable<TdsServerColumn> ITdsServerHelper.GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName, string schemaName, string tableName)
    => GetColumns(databaseName, owner, executionOptions, sqlExecutionStep, schemaName, tableName);

  /// <summary>
  /// Converts the data context field to the Tds information.
  /// </summary>
  /// <param name="owner">State of the calling system.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="tdsVersion">Version of the Tds protocol.</param>
  /// <param name="field">Database field to convert.</param>
  /// <param name="inPrimaryKey">Is the field in a primary key.</param>
  /// <returns>Tds column information for the given database field.</returns>
  public ColumnDataInfo GetColumnDataInfoFromField(
    GlobalState owner,
    ExecutionOptions executionOptions,
    TdsVersion tdsVersion,
    DatabaseColumn field,
    bool inPrimaryKey = false
    )
  {
    ColumnDataInfo result;
    // Columns in a primary key are always reported as not nullable.
    var isNullable = field.NullableDefaulted && !inPrimaryKey;

    switch (field.DotnetDataTypeChecked)
    {
      case "string":
        result = TdsDataModel.NewNVarCharColumn(owner, executionOptions, tdsVersion, field.Name, field.MaximumLengthCharacters, isNullable);
        break;
      case "int16":
        result = TdsDataModel.NewInt2Column(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "int32":
        result = TdsDataModel.NewInt4Column(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "int64":
        result = TdsDataModel.NewInt8Column(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "float":
        result = TdsDataModel.NewFlt4Column(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "double":
        result = TdsDataModel.NewFlt8Column(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "decimal":
        // Missing precision or scale fall back to 28 and 5, giving decimal(28,5).
        byte precision = (byte)(field.Precision ?? defaultPrecision);
        byte scale = (byte)(field.Scale ?? defaultScale);

        result = TdsDataModel.NewDecimalColumn(owner, executionOptions, tdsVersion, field.Name, precision, scale, isNullable);
        break;
      case "datetime":
        // Scale 7 gives 100-nanosecond resolution, the tick size of .NET DateTime.
        result = TdsDataModel.NewDateTime2Column(owner, executionOptions, tdsVersion, field.Name, 7, isNullable);
        break;
      case "datetimeoffset":
        result = TdsDataModel.NewDateTimeOffsetColumn(owner, executionOptions, tdsVersion, field.Name, 7, isNullable);
        break;
      case "guid":
        result = TdsDataModel.NewGuidColumn(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "byte[]":
        // The binary length is taken from MaximumLengthCharacters.
        result = TdsDataModel.NewBigVarBinaryColumn(owner, executionOptions, tdsVersion, field.Name, field.MaximumLengthCharacters, isNullable);
        break;
      case "boolean":
        result = TdsDataModel.NewBitColumn(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "char":
        // A single char maps to nchar(1).
        result = TdsDataModel.NewNCharColumn(owner, executionOptions, tdsVersion, field.Name, 1, isNullable);
        break;
      case "null":
        // A null column takes no nullability flag.
        result = TdsDataModel.NewNullColumn(owner, executionOptions, tdsVersion, field.Name);
        break;
      // Unsigned types widen to the next larger signed type. The uint16 maximum of 65535 fits
      // int4.
      case "uint16":
        result = TdsDataModel.NewInt4Column(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      // The uint32 maximum of 4294967295 fits int8.
      case "uint32":
        result = TdsDataModel.NewInt8Column(owner, executionOptions, tdsVersion, field.Name, isNullable);
        break;
      case "uint64":
        // The uint64 maximum, 18446744073709551615, has 20 digits, so decimal(20,0) holds every
        // value.
        byte precisionInt64 = 20;
        byte scaleInt64 = 0;

        result = TdsDataModel.NewDecimalColumn(owner, executionOptions, tdsVersion, field.Name, precisionInt64, scaleInt64, isNullable);
        break;
      default:
        // Any other .NET type is rejected with a ValidationException naming the field.
        throw new ValidationException(owner, executionOptions, "itgentsr008", StringifyFormat.FormatSafe(
          ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_tsr008_msg_par1}"),
          field.DotnetDataTypeChecked
          ), null, null, field.Name);
    }

    return result;
  }
}
