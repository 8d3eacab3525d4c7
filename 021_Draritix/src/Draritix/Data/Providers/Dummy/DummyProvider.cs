/*
 * Turns raw values into typed column values, answers scalar actions about the signed-in user from
 * fixed or cached values, and splits table reads over partitions. When a partition count is
 * requested and more than one partition name is selected, FetchYieldUnfilteredInternal reads the
 * first partition at once through FetchPartition and wraps every other partition in rows from
 * EnumerateRowsAsync. All of these go into one YieldedResultSet. FetchPartition applies rate
 * limits, then holds fetchLock while it points the shared CurrentPartition field at one partition,
 * and it always restores that field afterwards. The callCounter field is shared by all partitions
 * and threads, and ApplyRateLimits increments it atomically.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;


using Discretion2;

using Draritix.Basics;
using Draritix.Data.Providers.Properties;


using Timeout = System.Threading.Timeout;

namespace Draritix.Data.Providers.Dummy;

public partial class DummyProvider
  : GenericConnectionDataProvider,
    IDataProvider,
    IDmlProvider,
    IFileManagementProvider,
    IDocumentManagement,
    IDummyReplicaDataProvider
{
  #region Mapping

  /// <summary>
  /// Picks the conversion by an exact, case-sensitive match on targetType. Any other name, "String"
  /// included, returns data unchanged. The string, decimal, boolean and datetime cases accept null,
  /// while the numeric cases turn null into zero.
  /// </summary>
  internal static object ConvertValue(object data, string targetType)
  {
    switch (targetType)
    {
      case "string":
        // A string is returned as it is, and anything else is formatted with the invariant
        // culture. A null data formats as an empty string, so this case never returns null.
        return data as string ?? Convert.ToString(data, global::System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;

      case "decimal":
      {
        if (data is decimal)
        {
          // An existing decimal is returned as the same boxed value, with no conversion.
          return data;
        }

        if (data is not string s)
        {
          // Covers non-string input. true becomes 1 and false becomes 0, while a null data
          // converts to 0 and other types go through Convert.ToDecimal.
          return Convert.ToDecimal(data is bool b ? (b ? 1 : 0) : data,
            System.Globalization.CultureInfo.InvariantCulture);
        }

        // NumberStyles.Any with the invariant culture accepts thousands separators, signs,
        // exponents and parentheses. So "1,234.50" gives 1234.50 and "(5)" gives -5, and text that
        // cannot be parsed gives null rather than an exception.
        return !decimal.TryParse(s, global::System.Globalization.NumberStyles.Any,
          global::System.Globalization.CultureInfo.InvariantCulture, out decimal result)
          ? null
          : result;
      }

      case "int32":
        // These numeric cases go straight through Convert, so a string that cannot be parsed
        // throws. "12" gives 12, and a value out of range throws OverflowException.
        return Convert.ToInt32(data, global::System.Globalization.CultureInfo.InvariantCulture);

      case "int64":
        return Convert.ToInt64(data, global::System.Globalization.CultureInfo.InvariantCulture);

      case "double":
        return Convert.ToDouble(data, global::System.Globalization.CultureInfo.InvariantCulture);

      case "boolean":
      {
        // A bool is kept as it is. Anything else is true only when its invariant text equals "Y"
        // in any case, so "y" is true while "true", "1", "N" and null are all false.
        return
          data is bool b
            ? b
            : string.Equals(Convert.ToString(data, global::System.Globalization.CultureInfo.InvariantCulture), "Y",
              StringComparison.OrdinalIgnoreCase);
      }

      case "datetime":
      {
        if (data is DateTime)
        {
          // A DateTime is returned unchanged, with its Kind kept.
          return data;
        }

        if (data is not string s)
        {
          // A value that is neither a string nor a DateTime goes through Convert.ToDateTime, so a
          // null data gives DateTime.MinValue.
          return Convert.ToDateTime(data, global::System.Globalization.CultureInfo.InvariantCulture);
        }

        // Text without an offset is taken as UTC, and text with an offset is shifted to UTC, so a
        // parsed result has Kind Utc. Text that cannot be parsed gives null.
        return
          !DateTime.TryParse(s, global::System.Globalization.CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime result)
            ? null
            : result;
      }

      default:
        return data;
    }
  }

  #endregion

  public override SessionIOProtocol GetSessionIOProtocol(global::Draritix.Basics.GlobalState owner,
    ExecutionOptions executionOptions, string url)
  {
    // The answer is in-memory I/O for every owner, option set and url.
    return SessionIOProtocol.LocalMemory;
  }

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_various}";

  public override int DiscoveryGroupSortingOrder => 7000;

  public override string DiscoveryGroupIconResourceName16 => "various_16.png";

  public override string DiscoveryGroupIconResourceName32 => "various_32.png";

  public override int DiscoveryDatabaseSortingOrder => 1000;

  public event EventHandler<FetchEventArgs> BeginFetch;

  public override bool SupportsChildExistsFilters => true;

  protected override string MainCatalog => "Dummy";

  public override string MainCategory => "Internal";

  public override string GetUserLogOnCode(global::Draritix.Basics.GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // A log-on code from the base class wins. Without one, the code is "SAMPLE" when replicas are
    // enabled and null otherwise.
    return
      base.GetUserLogOnCode(owner, executionOptions) ??
      (IsReplicaEnabled ? "SAMPLE" : null);
  }

  private string UserFullName => "Draritix Support";
  private string UserEmailAddress => null;

  private string UserPhoneNumber => null;

  public override global::Draritix.Basics.UserInformation GetUserInformation(
    global::Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions)
  {
    // Builds the user information once and caches it in userInformation. Later calls return that
    // same object, even when they pass a different owner or options. It carries the fixed name, a
    // null phone number, a null email address and the bundled thumbnail.
    return userInformation ??= new global::Draritix.Basics.UserInformation(owner, executionOptions, UserFullName,
      GetUserLogOnCode(owner, executionOptions),
      GetUserLanguageCode(owner, executionOptions))
    {
      PhoneNumber = UserPhoneNumber,
      EmailAddress = UserEmailAddress,
      PictureBlob = Resources.dummy_user_thumbnail_64x64
    };
  }

  /// <summary>
  /// A plain wrapper around the adjs field, with no copying.
  /// </summary>
  private string[] SavedNames
  {
    get => adjs;
    set => adjs = value;
  }


  private string CurrentPartition
  {
    get => currentPartition;
    set => currentPartition = value;
  }

  /// <summary>
  /// Only sequence shapes the name, and owner and options are not used. "D4" pads to at least four
  /// digits: 7 gives "P0007", 12345 gives "P12345" and -3 gives "P-0003".
  /// </summary>
  private static string PartitionName(global::Draritix.Basics.GlobalState owner,
    ExecutionOptions executionOptions, int sequence)

  {
    return "P" + sequence.ToString("D4", global::System.Globalization.CultureInfo.InvariantCulture);
  }

  public override string Name => "Dummy";

  public override string DisplayName => "{res:fenladex_sample}";

  public override string ShortName => "dummy";

  public override string Abbreviation => "dmy";

  public override string Description => "{res:fenladex_dummy_provider_description_text}";

  public override string Documentation => null;

  public override string PlatformTechnicalDocumentationURL => null;

  public override string PlatformTechnicalSupportEmailAddress => null;

  public override string PlatformTechnicalSupportUrl => null;

  public override string PlatformTechnicalSupportPhoneNumber => null;

  public override string PlatformTechnicalSupportDiscordCommunity => null;

  public override string PlatformFunctionalDocumentationURL => null;

  public override string PlatformFunctionalSupportEmailAddress => null;

  public override string PlatformFunctionalSupportUrl => null;

  public override string PlatformFunctionalSupportPhoneNumber => null;

  public override string PlatformFunctionalSupportDiscordCommunity => null;

  public override string PlatformMarketplaceUrl => null;

  public override string DefaultUserLogonCode => null;

  public override string DefaultPassword => null;

  public override Editability UserLogonCodeMode => Editability.Hidden;

  public override Editability PasswordMode => Editability.Hidden;

  /// <summary>
  /// Each get creates a new Guid, but the value is always the same.
  /// </summary>
  public override Guid DefaultConnectionId => new("8BB60D85-018F-4095-80F5-9525D9D425C5");

  public override string UserLogOnCodeLabel => null;

  public override string PasswordLabel => null;

  public override string PasswordHint => null;

  public override string IconResourceName16 => "dummy_provider_16.png";

  public override string IconResourceName32 => "dummy_provider_32.png";

  public override string UserLogonCodeHint => null;

  public override string DocumentationURL => null;

  public override string DownloadImplementationURL => null;

  public override bool IsProductionUseAllowed => true;

  public override bool IsPublicDataSource => false;

  public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => ColumnDiscretionMap.ColumnDiscretions;

  public override bool IsCommunityEdition => false;

  public override bool IsInfluencerMaximumNumberOfJoins => false;

  /// <summary>
  /// These caches key on names without regard to case, so "Orders" and "ORDERS" share one entry.
  /// </summary>
  private readonly ConcurrentDictionary<string, CachedTable> tableCache = new(
    StringComparer.OrdinalIgnoreCase);

  private readonly ConcurrentDictionary<string, CachedView> viewCache = new(
    StringComparer.OrdinalIgnoreCase);

  private readonly ConcurrentDictionary<string, object> syncObjects = new(
    StringComparer.OrdinalIgnoreCase);

  private readonly object fetchLock = new();

  private readonly object metadataLock = new();

  private readonly ConcurrentDictionary<string, CachedPartition> readPlanCache = new(
    StringComparer.OrdinalIgnoreCase);

  private readonly ConcurrentDictionary<string, CachedPartition> replicaTables = new(
    StringComparer.OrdinalIgnoreCase);

  private readonly ConcurrentDictionary<string, ObjectDefinition> ReplicaViews = new(
    StringComparer.OrdinalIgnoreCase);

  private readonly ConcurrentDictionary<string, bool> checkedCache = new(
    StringComparer.OrdinalIgnoreCase);

  private Dictionary<string, HashSet<string>> dependentTables = new(StringComparer
    .OrdinalIgnoreCase);

  private readonly ConcurrentDictionary<string, DummyReplicaRegistry.DummyReplicaViewDefinition>
    generatedTables = new(StringComparer.OrdinalIgnoreCase);

  // Names of the sample tables that FetchInternal serves in memory (lowercase, as the switch compares them).
  private const string DeleteFilesBase = "documentpaths";
  private const string TestAccount = "func";
  private const string TestTable = "binarytesttable";
  private const string TestTablePivotArrayFilter = "rls_test";

  private readonly MD5 _md5Crypto = MD5.Create();

  private string[] adjs;
  private string currentPartition;
  private PredefinedPackages psqlPackages;
  /// <summary>
  /// Counts every call that passes ApplyRateLimits, across all partitions. It is incremented with
  /// Interlocked, so concurrent partition reads each get a distinct call number.
  /// </summary>
  private long callCounter;

  // Values of the provider attributes (see the getters and setters beside CachedTable).
  private int? refuseEveryNthCall;
  private string fileStoreName;
  private string folderPath;
  private string dataFolderSetting;
  private bool? allTablesWritableSetting;
  private string fileStore;
  private IReadOnlyList<string> activeDataFolders;

  /// <summary>
  /// In the read below only its presence matters. A null value keeps every read on the base,
  /// single-source path.
  /// </summary>
  private int? RequestedPartitionCount { get; set; }

  /// <summary>
  /// These names become the connectionId of each partition read, and their order sets which
  /// partition is read first.
  /// </summary>
  private string[] SelectedPartitionNames { get; set; }

  /// <summary>
  /// Result sets served instead of a table's own rows, by table name; null for none.
  /// </summary>
  public ConcurrentDictionary<string, ResultSet> FetchTableOverride { get; set; }

  public DummyProvider(global::Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Returns fixed or cached user and database values by action name. It runs only while the
  /// provider is open; otherwise it logs and returns Error without throwing. An unknown action
  /// gives Incapable.
  /// </summary>
  public override (ActionResultStatus, object) ExecuteScalar(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
  {
    try
    {
      if (IsOpened)
      {
        switch (action)
        {
          case "GetCurrentUserLogonCode":
            return (ActionResultStatus.Successful, GetUserLogOnCode(owner, executionOptions));

          case "GetCurrentUserFullName":
            return (ActionResultStatus.Successful, UserFullName);

          case "GetCurrentUserPhoneNumber":
            // The phone number is null here, so this action gives Incapable. Compare the email
            // action below, which returns Successful even with a null value.
            return string.IsNullOrEmpty(UserPhoneNumber)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, UserPhoneNumber);

          case "GetCurrentCompanyId":
          {
            // Uses the cached user information. The action gives Incapable when that object is
            // null or has no company id, and the same pattern repeats for the fields that follow.
            global::Draritix.Basics.UserInformation ui = GetUserInformation(owner, executionOptions);
            return string.IsNullOrEmpty(ui?.CompanyId)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, ui?.CompanyId);
          }

          case "GetCurrentCompanyName":
          {
            global::Draritix.Basics.UserInformation ui = GetUserInformation(owner, executionOptions);
            return string.IsNullOrEmpty(ui?.CompanyName)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, ui?.CompanyName);
          }

          case "GetCurrentUserMobileNumber":
          {
            global::Draritix.Basics.UserInformation ui = GetUserInformation(owner, executionOptions);
            return string.IsNullOrEmpty(ui?.MobileNumber)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, ui?.MobileNumber);
          }

          case "GetCurrentUserTwitter":
          {
            global::Draritix.Basics.UserInformation ui = GetUserInformation(owner, executionOptions);
            return string.IsNullOrEmpty(ui?.Twitter)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, ui?.Twitter);
          }

          case "GetCurrentUserLinkedIn":
          {
            global::Draritix.Basics.UserInformation ui = GetUserInformation(owner, executionOptions);
            return string.IsNullOrEmpty(ui?.LinkedIn)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, ui?.LinkedIn);
          }

          case "GetCurrentUserWebSite":
          {
            global::Draritix.Basics.UserInformation ui = GetUserInformation(owner, executionOptions);
            return string.IsNullOrEmpty(ui?.WebSite)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, ui?.WebSite);
          }

          case "GetCurrentUserSkype":
          {
            global::Draritix.Basics.UserInformation ui = GetUserInformation(owner, executionOptions);
            return string.IsNullOrEmpty(ui?.Skype)
              ? (ActionResultStatus.Incapable, null)
              : (ActionResultStatus.Successful, ui?.Skype);
          }

          case "GetDatabaseVersion":
            return (ActionResultStatus.Successful, GetDatabaseVersion(owner, executionOptions));

          case "GetDatabaseVersionNumber":
            return (ActionResultStatus.Successful, GetDatabaseVersionNumber(owner, executionOptions));

          case "GetCurrentUserEmailAddress":
            return (ActionResultStatus.Successful, UserEmailAddress);

          case "GetCurrentUserLanguage":
          {
            string result = GetUserLanguageCode(owner, executionOptions);
            if (!string.IsNullOrEmpty(result))
            {
              // Only the case changes, for example "EN" becomes "en". A null or empty code is
              // returned as Successful without change.
              result = result.ToLower();
            }

            return (ActionResultStatus.Successful, result);
          }

          case "GetDataContainerId":
            return (ActionResultStatus.Successful, DataContainerId);

          default:
            return (ActionResultStatus.Incapable, null);
        }
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          "Execute scalar not possible since provider not open.",
          "itgendmy018", LoggingLevel.Error);

        return (ActionResultStatus.Error, null);
      }
    }
    catch (Exception ex)
    {
      // Tags the exception with the action and the parameter text before rethrowing. The bare
      // throw keeps the original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dummy-execute-scalar-action", action);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dummy-execute-scalar-parameters", parameters?.ToString());
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-parameters", parameters?.ToString());
      throw;
    }
  }

  protected override
    (ActionResultStatus status, YieldedResultSet result) FetchYieldUnfilteredInternal(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst,
      int pagingSteps, bool fetchCount)
  {
    // With no names selected, the empty array sends the read to the base path below.
    string[] connectionIds = SelectedPartitionNames ?? [];

    // One name, or no requested count, is not a split. For example, a count of 4 with only "P0001"
    // selected still reads through the base class.
    if (RequestedPartitionCount is null || connectionIds.Length <= 1)
    {
      return base
        .FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
    }

    // Looks up the table by its fully qualified name. If the name is not known, the read falls
    // back to the base path with no splitting.
    ObjectDefinition objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
      .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.GetFullQualifiedName(owner, executionOptions));

    if (objectDefinition is null)
    {
      return base
        .FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
    }

    (ActionResultStatus firstActionResultStatus, ResultSet firstResultSet) =
      FetchPartition(owner, executionOptions, sqlExecutionStep, connectionIds[0],
          objectDefinition, entityFields, queryObject,
          parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

    // The first partition is read in full before any other starts, because its fields and audit
    // information shape the combined result. If that read returns no result set, its status comes
    // back with no data and the other partitions are never read.
    if (firstResultSet is null)
    {
      return (firstActionResultStatus, null);
    }

    // Item1 of the returned tuple is the cap on how many partitions are read at the same time.
    int maximumPartitionWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions)
      .Item1;

    // Fields and audit information come only from the first partition, so every partition is
    // expected to return the same columns.
    YieldedResultSet result = new(owner, executionOptions, Manager, PageSize, maximumPartitionWorkers)
    {
      AuditInformation = firstResultSet.AuditInformation,
      Fields = firstResultSet.Fields
    };

    // The rows already fetched from the first partition are wrapped as an async sequence, so all
    // partitions can be consumed the same way.
    List<PartitionData> partitions = new(connectionIds.Length)
    {
      new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, connectionIds[0], this,
        firstResultSet.Data.ToAsyncEnumerable())
    };

    // Starts at index 1 because the first partition is already read. For names P0001, P0002 and
    // P0003, one read has happened and two sources from EnumerateRowsAsync are added.
    for (int index = 1; index < connectionIds.Length; index++)
    {
      string connectionId = connectionIds[index];

      partitions.Add(new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, connectionId, this,
        EnumerateRowsAsync(owner, executionOptions, sqlExecutionStep, connectionId,
          objectDefinition, entityFields, queryObject,
          parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount)));
    }

    result.Data = partitions.ToArray();

    DraritixTrace.WriteLine(owner, executionOptions,
      $"Fanned the read of '{entityFields.GetFullQualifiedName(owner, executionOptions)}' out over {connectionIds.Length:N0} partitions with at most {maximumPartitionWorkers:N0} at a time.",
      "itgendmy035", LoggingLevel.Debug, quantity: connectionIds.Length);

    // The status reported is that of the first partition alone.
    return (firstActionResultStatus, result);
  }

  /// <summary>
  /// Reads one partition through the ordinary Fetch by pointing CurrentPartition at it for the
  /// length of the call. It also records the read's timing and sizes on a session I/O scope.
  /// </summary>
  private (ActionResultStatus actionResultStatus, ResultSet resultSet) FetchPartition(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    string connectionId,
    ObjectDefinition objectDefinition, EntityFieldCollection entityFields,
    QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst,
    int pagingSteps, bool fetchCount)
  {
    // Rate limits are applied before fetchLock is taken, so a partition that must wait does not
    // hold the lock while it waits.
    ApplyRateLimits(owner, executionOptions, sqlExecutionStep, connectionId, objectDefinition);

    // CurrentPartition is a single shared field. The lock stops concurrent partition reads from
    // overwriting each other's value while a fetch runs.
    lock (fetchLock)
    {
      // The old value is saved here so the finally block can restore it, even when reads are
      // nested.
      string previousConnectionId = CurrentPartition;

      using SessionIOScope scope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ",
        $"memory-{objectDefinition.TableName}", connectionId, objectDefinition, null,
        parameters, null, null);

      try
      {
        CurrentPartition = connectionId;

        (ActionResultStatus actionResultStatus, ResultSet resultSet, long _) =
          Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters,
              fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

        // Both size estimates fall back to 0 when there is no result set or no data.
        long estimateResultSizeBytes =
          resultSet?.Data?.GetEstimateSizeBytesUncompressed(owner, executionOptions) ?? 0;

        long estimateRequestSizeBytes =
          SizeUtility.GetEstimateSizeBytes(owner, executionOptions, objectDefinition.TableName);

        // Elapsed time is measured from the scope's start. The scope is completed only on the
        // success path, so when Fetch throws it is disposed without Complete.
        scope.Complete(owner, executionOptions, (DateTime.UtcNow - scope.StartedUtc).TotalMilliseconds, 0, 0, 0,
          true, null, null, null, connectionId, estimateResultSizeBytes, estimateRequestSizeBytes, 1,
          resultSet?.Data?.Count ?? 0);

        return (actionResultStatus, resultSet);
      }
      finally
      {
        // Runs even when Fetch throws, so a failed partition never leaves later reads pointed at
        // it.
        CurrentPartition = previousConnectionId;
      }
    }
  }

  /// <summary>
  /// Delays the caller as the per-partition and global slot limits require, registers the call with
  /// each limit, and adds a fixed delay on every nth call. It never throws a refusal.
  /// </summary>
  private void ApplyRateLimits(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionId, ObjectDefinition objectDefinition)
  {
      // Limits are reconciled first, so the checks below see the current configuration.
      ReconcileRateLimitsWhenNeeded(owner, executionOptions);

      // One timestamp serves both registrations, so the per-partition limit and the global limit
      // record the same moment for this call.
      DateTime callRegisteredUtc = DateTime.UtcNow;

      // The per-partition limit applies only when both its limits and slots are configured and a
      // partition is named. Its limiter is created or reused under connectionId.
      if (PartitionSlotbasedRateLimits is not null && PartitionSlotbasedRateLimitSlots is not null &&
          !string.IsNullOrEmpty(connectionId))
      {
        SlotbasedRateLimit partitionSlotbasedRateLimit =
          PartitionSlotbasedRateLimits.GetOrAddPartition(owner, executionOptions, connectionId, connectionId);

        partitionSlotbasedRateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition,
          connectionId, true, "DummyProvider");

        partitionSlotbasedRateLimit.RegisterSlotUse(owner, executionOptions, callRegisteredUtc);
      }

      // The global limit applies to every call, whether or not a partition is named.
      if (SlotbasedRateLimit is not null && SlotbasedRateLimitSlots is not null)
      {
        SlotbasedRateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition,
          connectionId, true,
          "DummyProvider");

        SlotbasedRateLimit.RegisterSlotUse(owner, executionOptions, callRegisteredUtc);
      }

    long callNumber = Interlocked.Increment(ref callCounter);

    // With a value of 3, calls 3, 6 and 9 each wait 250 ms and then return normally, so the fetch
    // still goes ahead. Other calls are not delayed here.
    if (refuseEveryNthCall is > 0 && callNumber % refuseEveryNthCall.Value == 0)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Refused call {callNumber:N0} of partition '{connectionId}' as asked for by 'dummy-refuse-every-nth-call' = {refuseEveryNthCall.Value:N0}; waiting 250 ms and trying again.",
        "itgendmy036", LoggingLevel.Error,
        partitionCode: connectionId, quantity: callNumber);

      ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, 250,
        "itgendmy037", "refused by the platform", connectionId, objectDefinition?.TableName);
    }
  }
}
