/*
 * Gives the data cache provider a get and set method for each of its settings, plus
 * partition-version lookups, a small holder for repository actions and two date helpers. Each
 * accessor takes the same leading parameters so all settings share one call shape. Most getters
 * and setters read or write a single field or property of the provider directly, so a get returns
 * whatever the last set stored. Some setters instead go through helpers such as
 * SetBackingDatabaseDataProviderName, ApplyProviderLabel, ApplyOrdinalI, ApplyFlagB and
 * ApplyFlagC, while their getters still read the field directly. For those settings, a get after a
 * set returns what the helper left behind, not necessarily the value passed in.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider: GenericServiceDataProvider
  {
  /// <summary>
  /// The plain field accessors in this file ignore all three leading parameters. Only the
  /// delegating ones pass owner and executionOptions on, and _sqlExecutionStep is never read here.
  /// </summary>
  private void SetNumberSettingA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // The nullable value is stored as it is, so passing null records that no number is set, with
    // no fallback.
    numberSettingA = value;
    }

  private string GetForcedLogicalViewNameCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // Callers get the stored string unchanged, and no fallback is applied on read. After a null
    // was passed to the setter, this returns the fallback that the setter stored.
    return ForcedCasingLogicalViewName;
    }

  private void SetForcedLogicalViewNameCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
    {
    // A null value is replaced by the Approach of DatabaseIdentifierNameCasing.Unset, so this
    // setter never stores null itself.
    ForcedCasingLogicalViewName = value ?? DatabaseIdentifierNameCasing.Unset.Approach;
    }

  private string GetBackingProviderName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // This reads BackingProvider directly, but the matching setter writes through
    // SetBackingDatabaseDataProviderName. A round trip therefore returns whatever that helper put
    // into BackingProvider.
    return BackingProvider;
    }

  private void SetBackingProviderName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
    {
    // Only owner and executionOptions are passed on; the execution step argument is dropped here.
    SetBackingDatabaseDataProviderName(owner, executionOptions, value);
    }

  private string GetProviderLabel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // This reads providerLabel directly, while the setter goes through ApplyProviderLabel.
    // Changing how that helper stores the label changes what this getter returns.
    return providerLabel;
    }

  private void SetProviderLabel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
    {
    ApplyProviderLabel(owner, executionOptions, value);
    }

  private Int32? GetSqlIdentifierLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // There is no field of its own here: the value comes from GetConnectionPoolSize. The setter
    // writes through SetConnectionPoolSize, so this setting and that one share the same storage.
    return GetConnectionPoolSize(owner, executionOptions);
    }

  private void SetSqlIdentifierLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // Writing here changes whatever SetConnectionPoolSize controls, including null when null is
    // passed.
    SetConnectionPoolSize(owner, executionOptions, value);
    }

  private Int32? GetCacheSlotLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // Both directions delegate to the GetCacheSlotLimitValue and SetCacheSlotLimitValue pair, so
    // any checks live in those methods.
    return GetCacheSlotLimitValue(owner, executionOptions);
    }

  private void SetCacheSlotLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    SetCacheSlotLimitValue(owner, executionOptions, value);
    }

  private int GetPrimaryRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return primaryRetryCount;
    }

  private void SetPrimaryRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // Any int is accepted, including zero or negative values, with no range check. The same holds
    // for the secondary and tertiary counts below.
    primaryRetryCount = value;
    }

  private int GetSecondaryRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return secondaryRetryCount;
    }

  private void SetSecondaryRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    secondaryRetryCount = value;
    }

  private int GetTertiaryRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return tertiaryRetryCount;
    }

  private void SetTertiaryRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    tertiaryRetryCount = value;
    }

  private Int32? GetPooledSlotLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return pooledSlotLimit;
    }

  private void SetPooledSlotLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // Null is stored as it is, and no bounds are enforced on non-null values.
    pooledSlotLimit = value;
    }

  private Int32? GetIdleSlotLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return idleSlotLimit;
    }

  private void SetIdleSlotLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // Like the pooled limit, null is kept and non-null values are not checked.
    idleSlotLimit = value;
    }

  private bool GetStandardizeIdentifiers(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return StandardizeIdentifiers;
    }

  private void SetStandardizeIdentifiers(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    StandardizeIdentifiers = value;
    }

  private bool GetStandardizeIdentifierCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return StandardizeIdentifiersCasing;
    }

  private void SetStandardizeIdentifierCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    StandardizeIdentifiersCasing = value;
    }

  private Int32? GetSqlIdentifierMaximumLength2(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // This pairs with SetSqlIdentifierMaximumLength below, and both use MaximumLengthIdentifiers.
    return MaximumLengthIdentifiers;
    }

  private void SetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // Null is stored without a fallback, unlike the casing setters in this class.
    MaximumLengthIdentifiers = value;
    }

  private bool GetIdentifierComparisonForcedCaseSensitive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ForceCaseSensitiveIdentifiers;
    }

  private void SetIdentifierComparisonForcedCaseSensitive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    ForceCaseSensitiveIdentifiers = value;
    }

  private DatabaseIdentifierNameCasing GetForcedIdentifierCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // Once set through this class, the value is never null, because the setter replaces null with
    // Unset.
    return ForcedCasingIdentifiers;
    }

  private void SetForcedIdentifierCasing(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, DatabaseIdentifierNameCasing value)
    {
    // A null casing is replaced with DatabaseIdentifierNameCasing.Unset, so readers can use the
    // result without a null check when only this setter wrote it.
    ForcedCasingIdentifiers = value ?? DatabaseIdentifierNameCasing.Unset;
    }

  private Int64? GetMaximumSleepAcquirePooledConnectionMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // This reads the pooled backing property directly. The value is an Int64? in milliseconds, and
    // null is possible.
    return BackingMaximumSleepRequestPooledConnectionMs;
    }


  private Int64? GetMaximumSleepAcquireUnpooledConnectionMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return BackingMaximumSleepRequestUnpooledConnectionMs;
    }

  private void SetMaximumSleepAcquireUnpooledConnectionMs(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int64? value)
    {
    // The nullable millisecond value is stored unchanged, so null and negative values are both
    // accepted.
    BackingMaximumSleepRequestUnpooledConnectionMs = value;
    }

  private int GetSqlServerConnectRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return sqlServerConnectRetryCount;
    }

  private void SetSqlServerConnectRetryCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // No range check is applied, so zero or negative retry counts are stored as given.
    sqlServerConnectRetryCount = value;
    }

  private int GetSqlServerConnectRetryIntervalSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return sqlServerConnectRetryIntervalSec;
    }

  private void SetSqlServerConnectRetryIntervalSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // The interval is stored as given, and no lower or upper bound is checked.
    sqlServerConnectRetryIntervalSec = value;
    }

  private decimal GetFractionalLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return fractionalLimit;
    }

  private void SetFractionalLimit(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, decimal value)
    {
    // The decimal is stored exactly, with no rounding, scaling or range check.
    fractionalLimit = value;
    }

  private int GetWaitMilliseconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return waitMilliseconds;
    }

  private void SetWaitMilliseconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // Any int is stored, negative included, with no clamping.
    waitMilliseconds = value;
    }

  private Int32? GetOptionalCountA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return optionalCountA;
    }

  private void SetOptionalCountA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    // The optional counts A, B and C all keep null as they are and store non-null values
    // unchecked.
    optionalCountA = value;
    }

  private Int32? GetOptionalCountB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return optionalCountB;
    }

  private void SetOptionalCountB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    optionalCountB = value;
    }

  private Int32? GetOptionalCountC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return optionalCountC;
    }

  private void SetOptionalCountC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32? value)
    {
    optionalCountC = value;
    }

  private int GetOrdinalA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalA;
    }

  private void SetOrdinalA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // The ordinal setters write their fields directly, except for SetOrdinalI, which uses a
    // helper.
    ordinalA = value;
    }

  private int GetOrdinalB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalB;
    }

  private void SetOrdinalB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalB = value;
    }

  private int GetOrdinalC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalC;
    }

  private void SetOrdinalC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalC = value;
    }

  private int GetOrdinalD(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalD;
    }

  private void SetOrdinalD(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalD = value;
    }

  private int GetOrdinalE(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalE;
    }

  private void SetOrdinalE(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalE = value;
    }

  private int GetOrdinalF(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalF;
    }

  private void SetOrdinalF(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalF = value;
    }

  private int GetOrdinalG(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalG;
    }

  private void SetOrdinalG(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalG = value;
    }

  private int GetOrdinalH(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalH;
    }

  private void SetOrdinalH(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalH = value;
    }

  private int GetOrdinalI(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalI;
    }

  private void SetOrdinalI(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    // This setter routes through ApplyOrdinalI with owner and executionOptions. GetOrdinalI still
    // reads ordinalI directly, so the round trip depends on what that helper stores.
    ApplyOrdinalI(owner, executionOptions, value);
    }

  private int GetOrdinalJ(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalJ;
    }

  private void SetOrdinalJ(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalJ = value;
    }

  private int GetOrdinalK(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalK;
    }

  private void SetOrdinalK(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalK = value;
    }

  private int GetOrdinalL(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return ordinalL;
    }

  private void SetOrdinalL(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
    {
    ordinalL = value;
    }

  private string GetLabelText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return labelText;
    }

  private void SetLabelText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
    {
    // Null is stored as it is, unlike SetForcedLogicalViewNameCasing, which substitutes a fallback
    // for null.
    labelText = value;
    }

  private bool GetUseOdsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return UseOdsDefault;
    }

  private void SetUseOdsDefault(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    UseOdsDefault = value;
    }

  private bool GetFlagA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return flagA;
    }

  private void SetFlagA(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    // The flag setters A and D to G assign their fields directly. Flags B and C go through
    // helpers.
    flagA = value;
    }

  private bool GetFlagB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return flagB;
    }

  private void SetFlagB(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    // This setter goes through ApplyFlagB, while GetFlagB reads flagB directly. The value read
    // back is whatever that helper assigned.
    ApplyFlagB(owner, executionOptions, value);
    }

  private bool GetFlagC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return flagC;
    }

  private void SetFlagC(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    // As with flag B, the write goes through ApplyFlagC, and the getter reads flagC directly.
    ApplyFlagC(owner, executionOptions, value);
    }

  private bool GetFlagD(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return flagD;
    }

  private void SetFlagD(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagD = value;
    }

  private bool GetFlagE(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return flagE;
    }

  private void SetFlagE(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagE = value;
    }

  private bool GetFlagF(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return flagF;
    }

  private void SetFlagF(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagF = value;
    }

  private bool GetFlagG(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    return flagG;
    }

  private void SetFlagG(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
    {
    flagG = value;
    }

  private IEnumerable<DcTablePartitionVersion> GetOpenPartitionVersions(DcDataContainer datacon)
    {
    // The container and the character code 'O' are passed to GetTablePartitionVersions. Any
    // filtering is done by that method.
    return GetTablePartitionVersions(datacon, 'O');
    }

  private IEnumerable<DcTablePartitionVersion> GetAllPartitionVersions(DcDataContainer datacon)
    {
    // Null is passed as the code instead of a character. GetDefaultPartitionVersions makes the
    // identical call.
    return GetTablePartitionVersions(datacon, null);
    }

  private IEnumerable<DcTablePartitionVersion> GetReadPartitionVersions(DcDataContainer datacon)
    {
    // This is the same lookup as the open variant above, but with the code 'R'.
    return GetTablePartitionVersions(datacon, 'R');
    }

  private IEnumerable<DcTablePartitionVersion> GetDefaultPartitionVersions(DcDataContainer datacon)
    {
    // The argument is the same as in GetAllPartitionVersions, so for one container both methods
    // get the same call.
    return GetTablePartitionVersions(datacon, null);
    }


  internal partial class RepositoryAction
    {

    /// <summary>
    /// This is the backing store for Alias. The constructor fills it from the columnName argument.
    /// </summary>
    private string alias;
    private bool isEnabled;
    private string categoryName;
    /// <summary>
    /// Level is nullable. The constructor fills it from estimatedSecondsMinimum, which defaults to
    /// null.
    /// </summary>
    private int? level;

    /// <summary>
    /// Only category and isSchemaMutationStatement are required; every other argument defaults to
    /// null. Each argument is copied into a property: isSchemaMutationStatement to IsEnabled,
    /// sqlStatement to Statement, sqlStatementDescription to Description, sqlStatementBeautified to
    /// Note, columnName to Alias, estimatedSecondsMinimum to Level and computeSql to Fallback.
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
    /// Fallback reads and writes the field category, which is separate from categoryName behind
    /// Category. Setting one of the two properties therefore leaves the other unchanged.
    /// </summary>
    public string Fallback { get => category; set => category = value; }

    public int? Level { get => level; set => level = value; }

    /// <summary>
    /// Statement, Description and Note are stored in parameter1, parameter2 and parameter3
    /// respectively.
    /// </summary>
    public string Statement { get => parameter1; set => parameter1 = value; }

    public string Description { get => parameter2; set => parameter2 = value; }

    public string Note { get => parameter3; set => parameter3 = value; }

    public override string ToString()
      {
      // The result is null when the action was built without sqlStatement.
      return Statement;
      }

    private int EffectiveLevel
      {
      get
        {
        // A null Level makes the lifted comparison false, so the result falls back to 1. For
        // example, Level 3 gives 3, while Level 0, Level -2 or null each give 1.
        return Level >= 1 ? Level.Value : 1;
        }
      }
    }

  internal static DateTime LaterOf(DateTime date, DateTime toDate)
    {
    // This returns the earlier of the two values: toDate when date is after it, otherwise date.
    // For example, date 10 March and toDate 5 March give 5 March, and equal inputs return date.
    return date > toDate ? toDate : date;
    }

  internal static DateTime EarlierOf(DateTime date, DateTime fromDate)
    {
    // This returns the later of the two values: date when it is after fromDate, otherwise
    // fromDate. For example, date 10 March and fromDate 5 March give 10 March, and equal inputs
    // return fromDate.
    return date > fromDate ? date : fromDate;
    }
  }
