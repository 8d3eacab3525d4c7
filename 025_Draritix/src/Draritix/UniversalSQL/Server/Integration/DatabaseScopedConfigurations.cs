/*
 * Models a fixed list of database-scoped configuration settings as immutable records, each with a
 * numeric id, a name, a value and an optional value for secondary databases. A static array in the
 * same namespace builds every entry once, at type initialization, and callers read the records
 * from it. Values are stored as object, so one list can hold integers, booleans and strings side
 * by side. Each entry in that list passes null for the secondary value, and every record reports
 * itself as holding its default value.
 */
namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
///   https://learn.microsoft.com/en-us/sql/t-sql/statements/alter-database-scoped-configuration-transact-sql?view=sql-server-ver16
/// </summary>
public class DatabaseScopedConfiguration
{
  /// <summary>
  /// Stores the four arguments unchanged, with no validation, so a null name or a duplicate id is
  /// accepted as given.
  /// </summary>
  public DatabaseScopedConfiguration(
    int configurationId,
    string name,
    object value,
    object? valueForSecondary
    )
  {
    // Get-only auto-properties can be assigned only in the constructor, so each record stays fixed
    // once it is built.
    ConfigurationId = configurationId;
    Name = name;
    Value = value;
    ValueForSecondary = valueForSecondary;
  }

  /// <summary>
  /// The ids in Options rise but skip some numbers (5, 30, 32 and 36 are absent). An id is
  /// therefore not an array index: for example, id 6 is at index 4, so code must find entries by
  /// matching the id.
  /// </summary>
  public int ConfigurationId
  {
    get;
  }

  /// <summary>
  /// The setting's name, compared as an ordinary string, for example MAXDOP or IDENTITY_CACHE.
  /// </summary>
  public string Name
  {
    get;
  }

  /// <summary>
  /// Declared as object because Options mixes boxed int values such as 0 or 1440, bool values and
  /// string values such as "OFF". Readers must test the runtime type before casting, and == on two
  /// object references compares identity, not the boxed contents.
  /// </summary>
  public object Value
  {
    get;
  }

  /// <summary>
  ///   A value of <c>null</c> indicates a primary database.
  /// </summary>
  public object? ValueForSecondary
  {
    // Each entry in Options passes null here, so every shown setting takes the primary-database
    // form.
    get;
  }

  /// <summary>
  /// Returns true for every instance whatever Value holds; nothing here compares Value against any
  /// default.
  /// </summary>
  public bool IsValueDefault
  {
    get { return true; }
  }
}

/// <summary>
///   Handles database scoped configurations.
/// </summary>
public static class DatabaseScopedConfigurations
{
  /// <remarks>
  ///   https://learn.microsoft.com/en-us/sql/t-sql/functions/sys-database-scoped-configurations-transact-sql?view=sql-server-ver16
  /// </remarks>
  public static readonly DatabaseScopedConfiguration[] Options =
  {
    new DatabaseScopedConfiguration(
      1,
      "MAXDOP",
      0,
      null),
    new DatabaseScopedConfiguration(
      2,
      "LEGACY_CARDINALITY_ESTIMATION",
      false,
      null),
    new DatabaseScopedConfiguration(
      3,
      "PARAMETER_SNIFFING",
      true,
      null),
    new DatabaseScopedConfiguration(
      4,
      "QUERY_OPTIMIZER_HOTFIXES",
      false,
      null),
    new DatabaseScopedConfiguration(
      6,
      "IDENTITY_CACHE",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      7,
      "INTERLEAVED_EXECUTION_TVF",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      8,
      "BATCH_MODE_MEMORY_GRANT_FEEDBACK",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      9,
      "BATCH_MODE_ADAPTIVE_JOINS",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      10,
      "TSQL_SCALAR_UDF_INLINING",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      11,
      "ELEVATE_ONLINE",
      // invariant
      "OFF",
      null),
    new DatabaseScopedConfiguration(
      12,
      "ELEVATE_RESUMABLE",
      // invariant
      "OFF",
      null),
    new DatabaseScopedConfiguration(
      13,
      "OPTIMIZE_FOR_AD_HOC_WORKLOADS",
      false,
      null),
    new DatabaseScopedConfiguration(
      14,
      "XTP_PROCEDURE_EXECUTION_STATISTICS",
      false,
      null),
    new DatabaseScopedConfiguration(
      15,
      "XTP_QUERY_EXECUTION_STATISTICS",
      false,
      null),
    new DatabaseScopedConfiguration(
      16,
      "ROW_MODE_MEMORY_GRANT_FEEDBACK",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      17,
      "ISOLATE_SECURITY_POLICY_CARDINALITY",
      // invariant
      false,
      null),
    new DatabaseScopedConfiguration(
      18,
      "BATCH_MODE_ON_ROWSTORE",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      19,
      "DEFERRED_COMPILATION_TV",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      20,
      "ACCELERATED_PLAN_FORCING",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      21,
      "GLOBAL_TEMPORARY_TABLE_AUTO_DROP",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      22,
      "LIGHTWEIGHT_QUERY_PROFILING",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      23,
      "VERBOSE_TRUNCATION_WARNINGS",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      24,
      "LAST_QUERY_PLAN_STATS",
      false,
      null),
    new DatabaseScopedConfiguration(
      25,
      "PAUSED_RESUMABLE_INDEX_ABORT_DURATION_MINUTES",
      1440,
      null),
    new DatabaseScopedConfiguration(
      26,
      "DW_COMPATIBILITY_LEVEL",
      0,
      null),
    new DatabaseScopedConfiguration(
      27,
      "EXEC_QUERY_STATS_FOR_SCALAR_FUNCTIONS",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      28,
      "PARAMETER_SENSITIVE_PLAN_OPTIMIZATION",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      29,
      "ASYNC_STATS_UPDATE_WAIT_AT_LOW_PRIORITY",
      // invariant
      false,
      null),
    new DatabaseScopedConfiguration(
      31,
      "CE_FEEDBACK",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      33,
      "MEMORY_GRANT_FEEDBACK_PERSISTENCE",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      34,
      "MEMORY_GRANT_FEEDBACK_PERCENTILE_GRANT",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      35,
      "OPTIMIZED_PLAN_FORCING",
      // invariant
      true,
      null),
    new DatabaseScopedConfiguration(
      37,
      "DOP_FEEDBACK",
      // invariant
      false,
      null),
    new DatabaseScopedConfiguration(
      38,
      "LEDGER_DIGEST_STORAGE_ENDPOINT",
      // invariant
      "OFF",
      null),
    new DatabaseScopedConfiguration(
      39,
      "FORCE_SHOWPLAN_RUNTIME_PARAMETER_COLLECTION",
      // invariant
      false,
      null)
  };
}
