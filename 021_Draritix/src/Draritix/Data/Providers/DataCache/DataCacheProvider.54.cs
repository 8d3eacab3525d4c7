using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider: GenericServiceDataProvider
  {
  /// <summary>
  /// The plain field accessors in this file ignore all three leading parameters. Only the
  /// delegating ones pass bt and bu on, and _sqlExecutionStep is never read here.
  /// </summary>
  private void SetNumberSettingA(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // Null is stored as given. The nullable settings in this file keep "no value" distinct from
    // zero.
    numberSettingA = value;
    }

  private string GetForcedLogicalViewNameCasing(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ForcedCasingLogicalViewName;
    return _result;
    }

  private void SetForcedLogicalViewNameCasing(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, string value)
    {
    // A null value is replaced by the Approach text of DatabaseIdentifierNameCasing.Unset, so
    // clearing this setting stores that text rather than null. Callers that test for "not set"
    // must compare against that text, not against null.
    ForcedCasingLogicalViewName = value ?? DatabaseIdentifierNameCasing.Unset.Approach;
    }

  private string GetBackingProviderName(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = BackingProvider;
    return _result;
    }

  private void SetBackingProviderName(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, string value)
    {
    // This goes through SetBackingDatabaseDataProviderName instead of assigning the property
    // directly. Whatever that method does on a change also happens here, so keep the call if this
    // setter is reworked.
    SetBackingDatabaseDataProviderName(bt, bu, value);
    }

  private string GetProviderLabel(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = providerLabel;
    return _result;
    }

  private void SetProviderLabel(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, string value)
    {
    // This goes through ApplyProviderLabel rather than writing providerLabel directly, unlike most
    // setters here. Replacing it with a plain assignment would skip whatever that method does.
    ApplyProviderLabel(bt, bu, value);
    }

  private Int32? GetSqlIdentifierLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = GetConnectionPoolSize(bt, bu);
    return _result;
    }

  private void SetSqlIdentifierLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    SetConnectionPoolSize(bt, bu, value);
    }

  private Int32? GetCacheSlotLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = GetCacheSlotLimitValue(bt, bu);
    return _result;
    }

  private void SetCacheSlotLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // This delegates to SetCacheSlotLimitValue, so the stored value lives wherever that method
    // keeps it, not in a field of this file.
    SetCacheSlotLimitValue(bt, bu, value);
    }

  private int GetPrimaryRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = primaryRetryCount;
    return _result;
    }

  private void SetPrimaryRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    primaryRetryCount = value;
    }

  private int GetSecondaryRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = secondaryRetryCount;
    return _result;
    }

  private void SetSecondaryRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    secondaryRetryCount = value;
    }

  private int GetTertiaryRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = tertiaryRetryCount;
    return _result;
    }

  private void SetTertiaryRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    tertiaryRetryCount = value;
    }

  private Int32? GetPooledSlotLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = pooledSlotLimit;
    return _result;
    }

  private void SetPooledSlotLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // Null is kept as null, not turned into zero. Readers of pooledSlotLimit must handle the
    // missing case.
    pooledSlotLimit = value;
    }

  private Int32? GetIdleSlotLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = idleSlotLimit;
    return _result;
    }

  private void SetIdleSlotLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    idleSlotLimit = value;
    }

  private bool GetStandardizeIdentifiers(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = StandardizeIdentifiers;
    return _result;
    }

  private void SetStandardizeIdentifiers(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    StandardizeIdentifiers = value;
    }

  private bool GetStandardizeIdentifierCasing(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = StandardizeIdentifiersCasing;
    return _result;
    }

  private void SetStandardizeIdentifierCasing(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    StandardizeIdentifiersCasing = value;
    }

  private Int32? GetSqlIdentifierMaximumLength2(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = MaximumLengthIdentifiers;
    return _result;
    }

  private void SetSqlIdentifierMaximumLength(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    MaximumLengthIdentifiers = value;
    }

  private bool GetIdentifierComparisonForcedCaseSensitive(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ForceCaseSensitiveIdentifiers;
    return _result;
    }

  private void SetIdentifierComparisonForcedCaseSensitive(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    ForceCaseSensitiveIdentifiers = value;
    }

  private DatabaseIdentifierNameCasing GetForcedIdentifierCasing(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ForcedCasingIdentifiers;
    return _result;
    }

  private void SetForcedIdentifierCasing(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, DatabaseIdentifierNameCasing value)
    {
    // A null value becomes DatabaseIdentifierNameCasing.Unset, so the getter above never hands
    // back null after this setter has run.
    ForcedCasingIdentifiers = value ?? DatabaseIdentifierNameCasing.Unset;
    }

  private Int64? GetMaximumSleepAcquirePooledConnectionMs(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = BackingMaximumSleepRequestPooledConnectionMs;
    return _result;
    }


  private Int64? GetMaximumSleepAcquireUnpooledConnectionMs(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = BackingMaximumSleepRequestUnpooledConnectionMs;
    return _result;
    }

  private void SetMaximumSleepAcquireUnpooledConnectionMs(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int64? value)
    {
    BackingMaximumSleepRequestUnpooledConnectionMs = value;
    }

  private int GetSqlServerConnectRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = sqlServerConnectRetryCount;
    return _result;
    }

  private void SetSqlServerConnectRetryCount(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    sqlServerConnectRetryCount = value;
    }

  private int GetSqlServerConnectRetryIntervalSec(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = sqlServerConnectRetryIntervalSec;
    return _result;
    }

  private void SetSqlServerConnectRetryIntervalSec(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // The interval is held in whole seconds, unlike the millisecond sleep limits above.
    sqlServerConnectRetryIntervalSec = value;
    }

  private decimal GetFractionalLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = fractionalLimit;
    return _result;
    }

  private void SetFractionalLimit(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, decimal value)
    {
    // Decimal keeps fractional limits exact; no range check is made here.
    fractionalLimit = value;
    }

  private int GetWaitMilliseconds(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = waitMilliseconds;
    return _result;
    }

  private void SetWaitMilliseconds(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    waitMilliseconds = value;
    }

  private Int32? GetOptionalCountA(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = optionalCountA;
    return _result;
    }

  private void SetOptionalCountA(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    optionalCountA = value;
    }

  private Int32? GetOptionalCountB(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = optionalCountB;
    return _result;
    }

  private void SetOptionalCountB(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    optionalCountB = value;
    }

  private Int32? GetOptionalCountC(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = optionalCountC;
    return _result;
    }

  private void SetOptionalCountC(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    optionalCountC = value;
    }

  private int GetOrdinalA(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalA;
    return _result;
    }

  private void SetOrdinalA(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalA = value;
    }

  private int GetOrdinalB(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalB;
    return _result;
    }

  private void SetOrdinalB(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalB = value;
    }

  private int GetOrdinalC(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalC;
    return _result;
    }

  private void SetOrdinalC(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalC = value;
    }

  private int GetOrdinalD(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalD;
    return _result;
    }

  private void SetOrdinalD(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalD = value;
    }

  private int GetOrdinalE(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalE;
    return _result;
    }

  private void SetOrdinalE(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalE = value;
    }

  private int GetOrdinalF(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalF;
    return _result;
    }

  private void SetOrdinalF(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalF = value;
    }

  private int GetOrdinalG(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalG;
    return _result;
    }

  private void SetOrdinalG(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalG = value;
    }

  private int GetOrdinalH(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalH;
    return _result;
    }

  private void SetOrdinalH(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalH = value;
    }

  private int GetOrdinalI(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalI;
    return _result;
    }

  private void SetOrdinalI(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // This is the only ordinal setter that routes through an Apply method. A plain assignment to
    // ordinalI would bypass it.
    ApplyOrdinalI(bt, bu, value);
    }

  private int GetOrdinalJ(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalJ;
    return _result;
    }

  private void SetOrdinalJ(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalJ = value;
    }

  private int GetOrdinalK(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalK;
    return _result;
    }

  private void SetOrdinalK(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalK = value;
    }

  private int GetOrdinalL(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = ordinalL;
    return _result;
    }

  private void SetOrdinalL(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalL = value;
    }

  private string GetLabelText(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = labelText;
    return _result;
    }

  private void SetLabelText(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, string value)
    {
    labelText = value;
    }

  private bool GetUseOdsDefault(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = UseOdsDefault;
    return _result;
    }

  private void SetUseOdsDefault(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    UseOdsDefault = value;
    }

  private bool GetFlagA(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = flagA;
    return _result;
    }

  private void SetFlagA(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagA = value;
    }

  private bool GetFlagB(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = flagB;
    return _result;
    }

  private void SetFlagB(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    // This routes through ApplyFlagB rather than assigning flagB, unlike flags A, D, E, F and G.
    ApplyFlagB(bt, bu, value);
    }

  private bool GetFlagC(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = flagC;
    return _result;
    }

  private void SetFlagC(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    // This routes through ApplyFlagC rather than assigning flagC directly.
    ApplyFlagC(bt, bu, value);
    }

  private bool GetFlagD(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = flagD;
    return _result;
    }

  private void SetFlagD(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagD = value;
    }

  private bool GetFlagE(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = flagE;
    return _result;
    }

  private void SetFlagE(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagE = value;
    }

  private bool GetFlagF(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = flagF;
    return _result;
    }

  private void SetFlagF(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagF = value;
    }

  private bool GetFlagG(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep)
    {
    var _result = flagG;
    return _result;
    }

  private void SetFlagG(GlobalState bt, ExecutionOptions bu, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagG = value;
    }

  /// <summary>
  /// This filters by the one-character state code 'O'. GetReadPartitionVersions uses 'R', and the
  /// two "all" and "default" lists pass no code.
  /// </summary>
  private IEnumerable<DcTablePartitionVersion> GetOpenPartitionVersions(DcDataContainer datacon)
    {
    return GetTablePartitionVersions(datacon, 'O');
    }

  private IEnumerable<DcTablePartitionVersion> GetAllPartitionVersions(DcDataContainer datacon)
    {
    return GetTablePartitionVersions(datacon, null);
    }

  private IEnumerable<DcTablePartitionVersion> GetReadPartitionVersions(DcDataContainer datacon)
    {
    return GetTablePartitionVersions(datacon, 'R');
    }

  /// <summary>
  /// This makes exactly the same call as GetAllPartitionVersions, so the two return the same
  /// versions.
  /// </summary>
  private IEnumerable<DcTablePartitionVersion> GetDefaultPartitionVersions(DcDataContainer datacon)
    {
    return GetTablePartitionVersions(datacon, null);
    }


  internal partial class RepositoryAction
    {
    /// <summary>
    /// Category names are lower-case constants. Since the constructor does not normalise the
    /// category, callers should pass these exact strings.
    /// </summary>

    private string alias;
    private bool isEnabled;
    private string categoryName;
    private int? level;

    /// <summary>
    /// Arguments land in properties with other names: isSchemaMutationStatement goes to IsEnabled,
    /// sqlStatementBeautified to Note, columnName to Alias, estimatedSecondsMinimum to Level and
    /// computeSql to Fallback. Category is stored exactly as given, with no check against the
    /// constants above and no case change.
    /// </summary>
    public RepositoryAction(string category, bool isSchemaMutationStatement, string sqlStatement = null, string sqlStatementDescription = null, string sqlStatementBeautified = null, string columnName = null, int? estimatedSecondsMinimum = null, string computeSql = null)
      {
      IsEnabled = isSchemaMutationStatement;
      Category = category;
      Statement = sqlStatement;
      Description = sqlStatementDescription;
      Note = sqlStatementBeautified;
      Alias = columnName;
      Level = estimatedSecondsMinimum;
      Fallback = computeSql;
      }

    public string Alias { get => alias; set => alias = value; }

    public bool IsEnabled { get => isEnabled; set => isEnabled = value; }

    public string Category { get => categoryName; set => categoryName = value; }

    /// <summary>
    /// Fallback is backed by the field named category, while Category uses categoryName. Keep this
    /// pairing in mind when touching the fields directly.
    /// </summary>
    public string Fallback { get => category; set => category = value; }

    public int? Level { get => level; set => level = value; }

    public string Statement { get => parameter1; set => parameter1 = value; }

    public string Description { get => parameter2; set => parameter2 = value; }

    public string Note { get => parameter3; set => parameter3 = value; }

    /// <summary>
    /// This returns Statement as is, so an action built without a statement gives null here.
    /// </summary>
    public override string ToString()
      {
      var _result = Statement;
      return _result;
      }

    /// <summary>
    /// Null or any value below one yields 1, because a lifted comparison with null is false. For
    /// example, Level null gives 1, Level 0 gives 1, and Level 5 gives 5.
    /// </summary>
    private int EffectiveLevel
      {
      get
        {
        var _result = Level >= 1 ? Level.Value : 1;
        return _result;
        }
      }
    }

  internal static DateTime LaterOf(DateTime date, DateTime toDate)
    {
    var _result = date > toDate ? toDate : date;
    return _result;
    }

  internal static DateTime EarlierOf(DateTime date, DateTime fromDate)
    {
    var _result = date > fromDate ? date : fromDate;
    return _result;
    }
  }
