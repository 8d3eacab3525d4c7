/*
 * Manages the connection pool settings and the wait for a free pooled connection in the SQL
 * provider base. Free connections sit in a concurrent bag. ReturnToPool and TryTakeFromPool keep
 * pendingRequestCount in step with that bag, so NumberConnectionsFree can be read without a lock,
 * while connectionsById holds the defined connections for counting and for the dump on timeout.
 * AcquireConnection polls the bag with growing, randomly stretched sleeps until a connection
 * appears or a time limit is passed, then adds its wait figures to the statistics under
 * acquireStatsLock. Pool size, preferred size and idle grace are nullable settings that fall back
 * to per-application defaults, and any size above one needs the connection pooling license.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;


/// <summary>
/// Base class for SQL based data providers.
/// </summary>
public abstract partial class AnsiSqlProviderBase :
  GenericConnectionDataProvider,
  IDdlProvider,
  IDataProvider,
  DrabeDexProvider,
  IBasicProviderInfo,
  IDmlProvider,
  IDdlLockProvider,
  IDdlStreamingProvider,
  ISlowStatementProbes
{
  /// <summary>
  /// The current database lock for executing DDL statements.
  /// </summary>
  protected object ddlLock = new object();

  private int defaultOpenConnectionMaxRetries =
     2;

  private int defaultOpenConnectionIntervalMs =
     500;

  private readonly bool allowPooling =
    true;

  private readonly object connectionsLock =
    new();

  private int defaultIdleSec =
    60;

  private int defaultGraceSec =
    60;

  /// <summary>
  /// Defined connections keyed by an integer id; its Count is NumberConnectionsDefined, and
  /// AcquireConnection lists every entry's label when a wait times out.
  /// </summary>
  private readonly
      ConcurrentDictionary<int, Connection> connectionsById
    = new();

  /// <summary>
  /// Free connections waiting for reuse; a ConcurrentBag has no order, so which free connection is
  /// handed out next is not predictable.
  /// </summary>
  private readonly ConcurrentBag<Connection> pooledConnections = new();

  /// <summary>
  /// Guards lifetimeSeconds and connectTimeoutSeconds together, so readers of the effective idle
  /// grace never see one field updated without the other.
  /// </summary>
  private readonly object graceLock = new();

  /// <summary>
  /// Starts at int.MinValue, so NumberConnectionsInUseAllTimeHigh reads as that value until it is
  /// first set.
  /// </summary>
  private int inUseAllTimeHigh = int.MinValue;

  private readonly object connectionPoolLock = new();

  private readonly object acquireStatsLock = new();

  private readonly object pooledLock = new();

  /// <summary>
  /// ConditionalWeakTable entries do not keep their keys alive, so state attached here goes away
  /// with the object it belongs to.
  /// </summary>
  private readonly ConditionalWeakTable<object, ObjectState> objectStates = new();

  private int drainIntervalMilliseconds = 500;

  private readonly object resetLock = new();

  private readonly object partitionLock = new();

  private readonly object metadataLock = new();

  protected Dictionary<string, AdoNetMetadataCollection> adoNetMetadataCollections = new();

  protected Dictionary<string, AdoNetDataType> adoNetDataTypes = new();

  protected List<AdoNetRestriction> adoNetRestrictions = new();

  private readonly object restrictionsLock = new();

  private object dataTypesLock = new();

  private readonly object connectionStatesLock = new();

  private readonly ConditionalWeakTable<Connection, BackendIdentityHolder> backendIdentityByConnection = new();

  private Stack<bool> poolingSuspendStack = new(1);

  private readonly object stateLock = new();

  public AnsiSqlProviderBase(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
    // This virtual call runs inside the base constructor, so an override in a derived class
    // executes before that class's own constructor body has run.
    ResetCachesWithConnectionData(owner, executionOptions);
  }

  /// <summary>
  /// Reset the cached information related to the connection.
  /// </summary>
  protected virtual void ResetCachesWithConnectionData(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // Partition info is cleared first, through the base SetPartitionInfo with null.
    ResetPartitionInfo(owner, executionOptions);

    // A fresh dictionary with capacity 16 replaces the old one rather than clearing it, so any
    // caller still holding the previous instance keeps its old contents.
    adoNetMetadataCollections = new Dictionary<string, AdoNetMetadataCollection>(16);

    // The logon code and password are cleared so that a reconnect cannot reuse credentials cached
    // for the previous connection.
    this.SetUserLogOnCode(owner, executionOptions, null);
    this.Password = null;

    DbHostName = null;
    DbUniqueName = null;
    DbSessionId = null;
    DbSessionUser = null;
    DbVolatileSessionId = null;
    ClientIpV6Address = null;
    ClientHostName = null;
    ClientOsUser = null;
  }

  /// <summary>
  /// Clear the partition information.
  /// </summary>
  protected void ResetPartitionInfo(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    base.SetPartitionInfo(owner, executionOptions, null);
  }

  /// <summary>
  /// Reset the cached system information.
  /// </summary>
  protected override void ResetCachesWithSystemData(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    base.ResetCachesWithSystemData(owner, executionOptions);

    // Marks the provider as disconnected and drops the provider factory, so both are obtained
    // again on the next use.
    isConnected = false;
    providerFactory = null;
  }

  /// <summary>
  /// Full name with version of the loaded assembly.
  /// </summary>
  public string AssemblyLoadedFullNameWithVersion
  {
    // The value is stored in and read from the applicationIntent field.
    get { return applicationIntent; }
    protected set { applicationIntent = value; }
  }

  private void ReturnToPool(Connection entry)
  {
    // Adding to the bag and incrementing the counter are two separate steps, so a concurrent
    // reader of NumberConnectionsFree can briefly see one less than the bag holds.
    pooledConnections.Add(entry);
    Interlocked.Increment(ref pendingRequestCount);
  }

  private bool TryTakeFromPool(
    [NotNullWhen(true)] out Connection? pooledConnection)
  {
    if (pooledConnections.TryTake(out pooledConnection))
    {
      // The counter is decremented only after a successful take, keeping it equal to the bag size
      // once both steps finish.
      Interlocked.Decrement(ref pendingRequestCount);

      return true;
    }

    return false;
  }

  /// <summary>
  /// Is connection pooling active?
  /// </summary>
  public bool IsPoolingConnections(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // A null maximum would compare as false, so only a limit of two or more counts as pooling; the
    // shown GetMaximumNumberOfConnections always returns a value.
    return GetMaximumNumberOfConnections(
        owner,
        executionOptions)
        > 1;
  }

  /// <summary>
  /// Recommended number of concurrent database connections to use.
  /// </summary>
  public int? GetPreferredNumberOfConnections(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // Without the connection pooling license the preferred size is always 1, whatever has been
    // stored.
    if (!FunctionLicenseRequirementsBase
        .GetCurrent(owner, executionOptions)
        .IsLicensed(
           owner,
           executionOptions,
           Application.GetMyApp(owner, executionOptions),
           "fenladex_connection_pooling"))
    {
      return 1;
    }

    // The preferred size is stored in maxIdleSeconds by SetPreferredNumberOfConnections; null
    // means the per-application default applies.
    return maxIdleSeconds
        ?? GetDefaultPreferredConnections(
              owner,
              executionOptions);
  }

  private static int GetDefaultPreferredConnections(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    var myApp =
        Application.GetMyApp(owner, executionOptions)
                  .KnownApplication;

    // DataReplicator and SqlAgent default to 4 preferred connections; every other application
    // defaults to 2.
    return myApp is
        KnownApplication.DataReplicator or
        KnownApplication.SqlAgent
        ? 4
        : 2;
  }

  /// <summary>
  /// Number of seconds a pooled connection is kept alive for potential reuse after being idle.
  /// </summary>
  public int? ConfiguredIdleGraceSec
  {
    // Returns only the explicitly set value, null when none is set, unlike GetDefaultIdleGraceSec,
    // which fills in the application default.
    get { return lifetimeSeconds; }
  }

  /// <summary>
  /// Falls back to 300 s for server products and 30 s for other applications when no idle grace has
  /// been set.
  /// </summary>
  internal int
    GetDefaultIdleGraceSec(
      GlobalState owner,
      ExecutionOptions executionOptions) =>
    lifetimeSeconds
      ?? GetDefaultIdleGraceSecForApp(
          Application.GetMyApp(owner, executionOptions)
              .KnownApplication);

  internal static int GetDefaultIdleGraceSecForApp(
    KnownApplication myApp) =>
    Application.GetInitializedApplication(myApp)
                .IsServerProduct
      ? 300
      : 30;

  /// <summary>
  /// connectTimeoutSeconds, when set, overrides the default idle grace; SetIdleGraceSec clears it
  /// so that a newly set value takes effect.
  /// </summary>
  private int GetEffectiveIdleGraceSec(GlobalState owner, ExecutionOptions executionOptions) =>
    connectTimeoutSeconds
    ?? this.GetDefaultIdleGraceSec(owner, executionOptions);

  /// <summary>
  /// Effective idle grace (s) currently in use.
  /// </summary>
  internal int
    GetEffectiveIdleGraceSecLocked(
      GlobalState owner,
      ExecutionOptions executionOptions)
  {
    lock (graceLock)
    {
      return GetEffectiveIdleGraceSec(
            owner,
            executionOptions);
    }
  }

  /// <summary>
  /// The ceiling is the larger of 480 and the floor, capped at twice the configured grace; for
  /// example configured 300 and floor 60 give min(480, 600) = 480, while configured 100 gives
  /// min(480, 200) = 200.
  /// </summary>
  internal static int ComputeSleepCeiling(
    int configuredIdleGraceSec,
    int idleGraceFloorSec) =>
    Math.Min(
    Math.Max(
       480,
       idleGraceFloorSec),
       configuredIdleGraceSec * 2);

  /// <summary>
  /// The floor is half the current effective grace, but never below floorSec; for example 300 s
  /// with a floor of 60 gives 150, and 90 s gives 60.
  /// </summary>
  internal static int ComputeSleepFloor(
    int currentEffectiveIdleGraceSec,
    int floorSec) => Math.Max(
      floorSec,
      currentEffectiveIdleGraceSec / 2);

  /// <summary>
  /// Idle grace period (s) of pooled connections.
  /// </summary>
  public void
    SetIdleGraceSec(
      GlobalState owner,
      ExecutionOptions executionOptions,
      int? value)
  {
    // Only values outside 1 to 3600 are rejected; null passes the pattern and resets the grace to
    // the application default.
    if (value is < 1 or > 3600)
    {
      throw new ValidationException(
          owner,
          executionOptions,
          "itgenase634",
          $"{((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase634_msg_par3")
                .FormatSafe(1, 3600, value)}"
        );
    }

    // Setting lifetimeSeconds and clearing connectTimeoutSeconds together under graceLock makes
    // the effective grace equal the new value, or the default when null.
    lock (graceLock)
    {
      lifetimeSeconds = value;
      connectTimeoutSeconds = null;
    }

    // The logged value is read after the update, so it shows the new grace or, for null, the
    // application default.
    DraritixTrace
        .WriteLine(
            owner,
            executionOptions,
            $"Set the idle grace period of the connection pool to {GetDefaultIdleGraceSec(owner, executionOptions):N0} s.",
            "itgenase635",
            LoggingLevel.Debug,
            name: Name,
            dataContainerAlias: this.DataContainerAlias);
  }

  /// <summary>
  /// Preferred connection pool size.
  /// </summary>
  public void
    SetPreferredNumberOfConnections(
      GlobalState owner,
      ExecutionOptions executionOptions,
      int? value)
  {
    // The license check applies only to values above 1; null, 0 and 1 are stored without it.
    if (value > 1 &&
      !FunctionLicenseRequirementsBase
        .GetCurrent(owner, executionOptions)
        .IsLicensed(owner,
                    executionOptions,
                    Application.GetMyApp(owner, executionOptions),
                    "fenladex_connection_pooling")
      )
    {
      throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic441",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic441_user_message"),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic441_hint"));
    }

    // Negative sizes are rejected, but 0 is accepted and stored.
    if (value < 0)
    {
      throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenase042",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_ase042_user_message"));
    }

    // The preferred size is kept in maxIdleSeconds, which GetPreferredNumberOfConnections reads
    // back.
    maxIdleSeconds = value;
  }

  /// <summary>
  /// Maximum time to sleep waiting for a pooled connection to become free.
  /// </summary>
  public int MaximumSleepAcquirePooledConnectionMs
  {
    // Backed by openAttemptCount; AcquireConnection uses it as its total sleep limit when pooling
    // is active.
    get { return openAttemptCount; }
    private set { openAttemptCount = value; }
  }

  /// <summary>
  /// Maximum time to sleep waiting for a connection to become free while connection pooling is not active.
  /// </summary>
  public int MaximumSleepAcquireUnpooledConnectionMs
  {
    // Backed by requestSequence; AcquireConnection uses it as its total sleep limit when pooling
    // is not active.
    get { return requestSequence; }
    private set { requestSequence = value; }
  }

  /// <summary>
  /// Maximum number of concurrent database connections to use.
  /// </summary>
  /// <param name="owner">Global information.</param>
  /// <param name="executionOptions">Context information.</param>
  /// <returns>The number of connections managed by the connection management.</returns>
  public int?
    GetMaximumNumberOfConnections(
      GlobalState owner,
      ExecutionOptions executionOptions)
  {
    // Without the license the maximum is 1, which also makes IsPoolingConnections false.
    if (!FunctionLicenseRequirementsBase
        .GetCurrent(owner, executionOptions)
        .IsLicensed(owner,
                    executionOptions,
                    Application.GetMyApp(owner, executionOptions),
                    "fenladex_connection_pooling")
      )
    {
      return 1;
    }

    // A SerializableDataContainer that disallows pooling forces 1; otherwise the stored value in
    // maxRetries is used, or 8 when none is set.
    return
        (DataContainer is SerializableDataContainer sdc &&
         !sdc.AllowConnectionPooling)
          ? 1
          : maxRetries ?? 8;
  }

  /// <summary>
  /// Maximum number of concurrent database connections to use.
  /// </summary>
  public void
    SetMaximumNumberOfConnections(
      GlobalState owner,
      ExecutionOptions executionOptions,
      int? value)
  {
    // As with the preferred size, only values above 1 require the license.
    if (value > 1 &&
      !FunctionLicenseRequirementsBase
        .GetCurrent(owner, executionOptions)
        .IsLicensed(owner,
                    executionOptions,
                    Application.GetMyApp(owner, executionOptions),
                    "fenladex_connection_pooling")
      )
    {
      throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenlic435",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic435_user_message"),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_lic435_hint"));
    }

    // Unlike the preferred size, the maximum must be at least 1; null passes and restores the
    // default of 8.
    if (value < 1)
    {
      throw new DraritixLicenceException(
          owner,
          executionOptions,
          "itgenase043",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_ase043_user_message"));
    }

    maxRetries = value;
  }

  /// <summary>
  /// Number of pooled connections
  /// acquired and not released.
  /// </summary>
  public int NumberConnectionsInUse
  {
    get { return activeConnectionCount; }
  }

  /// <summary>
  /// Maximum number of pooled connections
  /// acquired and not released at the same time.
  /// </summary>
  public int NumberConnectionsInUseAllTimeHigh
  {
    get { return inUseAllTimeHigh; }
    private set { inUseAllTimeHigh = value; }
  }

  /// <summary>
  /// Number of pooled free connections.
  /// </summary>
  public int NumberConnectionsFree
  {
    get
    {
      // Reads pendingRequestCount, the counter ReturnToPool and TryTakeFromPool move together with
      // the bag.
      return Volatile.Read(in pendingRequestCount);
    }
  }

  /// <summary>
  /// Number of pooled connections defined.
  /// </summary>
  public int NumberConnectionsDefined
  {
    get
    {
      return connectionsById.Count;
    }
  }

  /// <summary>
  /// Maximum number of connections defined.
  /// </summary>
  public int NumberConnectionsDefinedAllTimeHigh
  {
    // Backed by batchSize; the shown code only reads it.
    get { return batchSize; }
    private set { batchSize = value; }
  }

  /// <summary>
  /// Previous maximum number of connections defined.
  /// </summary>
  public int NumberConnectionsDefinedAllTimeHighPrevious
  {
    get { return rowsFetched; }
    private set { rowsFetched = value; }
  }

  /// <summary>
  /// Total time slept acquiring pooled connection.
  /// </summary>
  public long AcquireTotalTimeSleptMs
  {
    get { return totalBytesRead; }
    private set { totalBytesRead = value; }
  }

  /// <summary>
  /// Total times slept acquiring pooled connection.
  /// </summary>
  public int AcquireTotalTimesSleptCnt
  {
    get { return sequenceNumber; }
    private set { sequenceNumber = value; }
  }

  /// <summary>
  /// Total times acquired pooled connection.
  /// </summary>
  public int AcquireTotalTimesCnt
  {
    get { return rowCounter; }
    private set { rowCounter = value; }
  }

  /// <summary>
  /// Maximum time slept while acquiring pooled connection.
  /// </summary>
  public long AcquireMaxTimeSleptMs
  {
    get { return elapsedTicks; }
    private set { elapsedTicks = value; }
  }

  /// <summary>
  /// Blocks the calling thread until a connection can be taken from the bag, sleeping between
  /// attempts, and throws once the total sleep passes the limit for the current pooling mode. Wait
  /// statistics are recorded only on success.
  /// </summary>
  private Connection
    AcquireConnection(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ConnectionContext context)
  {
    var isPoolingConnections =
        IsPoolingConnections(owner, executionOptions);

    var maximumNumberOfConnections =
        GetMaximumNumberOfConnections(owner, executionOptions);

    // These warnings are written before the first attempt to take from the bag, so they appear on
    // every call, even when a connection is free at once.
    if (isPoolingConnections)
    {
      DraritixTrace
          .WriteLine(
              owner: owner,
              executionOptions: executionOptions,
              message: $"Maximum number of {maximumNumberOfConnections:N0} pooled connections reached. Acquire one of the existing connections once released.",
              id: "itgenase138",
              logLevel: LoggingLevel.Warning,
              parameter1: maximumNumberOfConnections,
              parameter2: NumberConnectionsDefined,
              parameter3: NumberConnectionsFree,
              parameter4: NumberConnectionsInUse,
              parameter5: maximumNumberOfConnections);
    }
    else
    {
      DraritixTrace
          .WriteLine(
              owner: owner,
              executionOptions: executionOptions,
              message: "Connection pooling is not active; wait till the connection is released.",
              id: "itgenase273",
              logLevel: LoggingLevel.Warning);
    }

    // The first wait is 10 ms; each later wait grows from the one before.
    long sleepMs = 10;

    long maxSleepMs;

    if (isPoolingConnections)
    {
      maxSleepMs = MaximumSleepAcquirePooledConnectionMs;

      DraritixTrace
          .WriteLine(
              owner: owner,
              executionOptions: executionOptions,
              message:    $"Could not acquire a pooled connection. Threshold on maximum number of {maximumNumberOfConnections:N0} acquired database connections reached. Sleep for at most {maxSleepMs:N0} ms till one is released.",
              "itgenase137",
              logLevel: LoggingLevel.Warning,
              parameter2: maxSleepMs,
              parameter3: NumberConnectionsFree,
              parameter4: NumberConnectionsInUse,
              parameter1: maximumNumberOfConnections,
              parameter5: NumberConnectionsDefined,
              parameter6: maximumNumberOfConnections,
              parameter7: maxSleepMs);
    }
    else
    {
      maxSleepMs = MaximumSleepAcquireUnpooledConnectionMs;

      DraritixTrace
          .WriteLine(
              owner: owner,
              executionOptions: executionOptions,
              message:    $"Could not acquire a pooled connection. Only one database connection available since connection pooling is disabled. Sleep for at most {maxSleepMs:N0} ms till another thread releases it.",
              "itgenase139",
              logLevel: LoggingLevel.Warning,
              parameter1: maximumNumberOfConnections,
              parameter3: NumberConnectionsDefined,
              parameter4: NumberConnectionsFree,
              parameter5: NumberConnectionsInUse,
              parameter6: maxSleepMs,
              parameter7: maxSleepMs);
    }

    DraritixTrace
        .WriteLine(
            owner,
            executionOptions,
            message:    $"Context: {context.ToString()}",
            "itgenase140",
            logLevel: LoggingLevel.Debug);

    long whileSleeping = 0;

    int noOfSleeps = 0;

    bool warnedTooSlow = false;
    Connection? pooledConnection;

    // Every pass takes from the bag once; the loop ends as soon as a take succeeds, with
    // pooledConnection then non-null.
    while (!TryTakeFromPool(out pooledConnection))
    {
      DraritixTrace
          .WriteLine(
              owner,
              executionOptions,
              $"Could not acquire a database connection during {whileSleeping:N0} ms in {noOfSleeps:N0} tries. " +
                $"Sleep for {sleepMs:N0} ms.",
              "itgenase141",
              LoggingLevel.Debug,
              parameter2: maxSleepMs,
              durationMs: whileSleeping,
              parameter3: noOfSleeps,
              parameter4: NumberConnectionsDefined,
              parameter5: NumberConnectionsFree,
              parameter6: NumberConnectionsInUse,
              parameter7: noOfSleeps,
              parameter1: maximumNumberOfConnections);

      // consecutiveSleeps gets the count before this sleep, so the first sleep passes 0.
      ThreadUtility.Sleep(
          owner,
          executionOptions,
          sqlExecutionStep,
          sleepMs,
          messageCodeOrigin: "itgenase442",
          descriptionOrigin: "wait for free pooled connection",
          partitionCode: null,
          consecutiveSleeps: noOfSleeps);

      noOfSleeps++;

      whileSleeping += sleepMs;

      // The limit is checked after sleeping, so the total wait can pass the limit by up to one
      // sleep. If the random term were zero and the limit 5000 ms, sleeps of 10, 20, 40, 80, 160,
      // 320, 640 and 1280 total 2550 ms, and a ninth sleep of 2500 ms brings the total to 5050 ms
      // and throws.
      if (whileSleeping > maxSleepMs)
      {
        Exception exc;

        if (isPoolingConnections)
        {
          exc =
              new DraritixSqlException(
                  owner,
                  executionOptions,
                  "itgenase040",
                  ((ITranslator)Helpers.Translations)
                  .GetTranslationOfKey(
                       owner,
                       executionOptions,
                       "fenladex_sql_ase040_user_message_par4")
                  .FormatSafe(maxSleepMs, whileSleeping, noOfSleeps, maximumNumberOfConnections),
                  parameter3: DataContainerAlias);
        }
        else
        {
          exc =
            new DraritixSqlException(
                owner,
                executionOptions,
                "itgenase070",
                ((ITranslator)Helpers.Translations)
                .GetTranslationOfKey(
                     owner,
                     executionOptions,
                     "fenladex_sql_ase070_user_message_par2")
                .FormatSafe(maxSleepMs, noOfSleeps),
                parameter3: DataContainerAlias);
        }

        DraritixTrace
            .WriteLine(
                owner,
                executionOptions,
                message:    "Time slept exceeds maximum. List of all connections:",
                "itgenase142",
                LoggingLevel.Failure);

        // Each connection's label is stored in the exception's Data under a key built from its id
        // and also written to the trace, so the timeout shows what holds the connections.
        foreach (var kvp in connectionsById)
        {
          exc.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              $"draritix-ansi-sql-open-connection-id-{kvp.Key}-label",
              kvp.Value.GetLabel(
                  owner,
                  executionOptions,
                  sqlExecutionStep),
              false);

          DraritixTrace
              .WriteLine(
                  owner,
                  executionOptions,
                  kvp.Value.GetLabel(
                      owner,
                      executionOptions,
                      sqlExecutionStep),
                  "itgenase143",
                  LoggingLevel.Debug);
        }

        // The exception leaves without touching the wait statistics, so failed waits are not
        // counted in them.
        throw exc;
      }

      // The too-slow warning is written once per call, the first time the total wait passes 10,000
      // ms.
      if (!warnedTooSlow && whileSleeping > 10000)
      {
        DraritixTrace
            .WriteLine(
                owner,
                executionOptions,
                $"Warning, sleep for availability of database connection is taking too long: {whileSleeping:N0} ms.",
                "itgenase144",
                LoggingLevel.Warning,
                timingInMs: whileSleeping);

        warnedTooSlow = true;
      }

      // The next sleep is the previous one times 2 plus a hundredth of the value returned by the
      // random call, so waits roughly double and are spread apart across threads.
      sleepMs =
          (long)(sleepMs *
                  (2 +
                    System.Random.Shared.Next(
                          owner,
                          executionOptions,
                          50L
                          ) /
                       100d));

      // Capping at 2500 ms keeps later waits from growing without bound, so a freed connection is
      // noticed within at most 2.5 s.
      if (sleepMs > 2500)
      {
        sleepMs = 2500;
      }
    }

    // The statistics are updated together under one lock so that counts, totals and the maximum
    // stay consistent with each other across threads.
    lock (acquireStatsLock)
    {
        AcquireTotalTimesSleptCnt +=
          noOfSleeps;

        AcquireTotalTimesCnt++;

        AcquireTotalTimeSleptMs +=
          whileSleeping;

        if (whileSleeping > AcquireMaxTimeSleptMs)
        {
            AcquireMaxTimeSleptMs =
              whileSleeping;
        }
    }

    // Non-null here because the loop ends only when TryTakeFromPool returns true.
    return pooledConnection;
  }

  /// <summary>
  /// Number of fresh native database connections created.
  /// </summary>
  public long FreshNativeDbConnectionsCreated
  {
    // Backed by bytesSent; the shown code only reads it.
    get { return bytesSent; }
    private set { bytesSent = value; }
  }
}
