/*
 * Provider settings of the managed Oracle provider are reached through private getter and setter
 * pairs with one common signature. Each pair forwards to a property and ignores its owner, options
 * and step arguments. The file also overrides column value checking so that Guid values are
 * written as text. EnsureColumnDropped validates the names it receives and builds an anonymous
 * PL/SQL block that drops a column only if the data dictionary lists it. The block runs under
 * per-name locks, and the table's field cache is cleared afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace Draritix.Data.Windows.Providers.OracleManaged;

public partial class OracleManagedProvider : AnsiSqlProviderBaseAutoResolve
{
  /// <summary>
  /// Each accessor takes owner, options and step only to fit the shared signature; none of them
  /// reads those arguments.
  /// </summary>
  private int GetBulkCopyTimeoutSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return
      this.BulkCopyTimeoutSeconds;
  }

  private void SetBulkCopyTimeoutSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
  {
    this.BulkCopyTimeoutSeconds = value;
  }

  /// <summary>
  /// The accessor name differs from its backing property, SetClientIdAsDraritixSessionId, which
  /// holds the flag.
  /// </summary>
  private bool GetClientIdAsSessionId(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return
            SetClientIdAsDraritixSessionId;
  }

  private void SetClientIdAsSessionId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
  {
    SetClientIdAsDraritixSessionId
      = value;
  }

  /// <summary>
  /// Backed by SetClientInfoAsDraritixApplication; the getter name and the property name differ.
  /// </summary>
  private bool GetClientInfoAsApplication(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep
  ) {
    return
            SetClientInfoAsDraritixApplication;
  }

  private void SetClientInfoAsApplication(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
  {
    SetClientInfoAsDraritixApplication
      = value;
  }

  private bool
    GetAddSelfTuningToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep
    ) {
    return AddSelfTuningToConnectionString;
  }

  private void SetAddSelfTuningToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep,
    bool value)
  {
    AddSelfTuningToConnectionString = value;
  }

  private bool GetSelfTuningValueToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep
    ) {
    return SelfTuningValueToConnectionString;
  }

  private void SetSelfTuningValueToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep,
    bool value)
  {
    SelfTuningValueToConnectionString = value;
  }

  private bool
    GetAddStatementCacheSizeToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep
    ) {
    return AddStatementCacheSizeToConnectionString;
  }

  private void SetAddStatementCacheSizeToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep,
    bool value)
  {
    AddStatementCacheSizeToConnectionString = value;
  }

  private int GetStatementCacheSizeInConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep
    ) {
    return
      StatementCacheSizeInConnectionString;
  }

  private void SetStatementCacheSizeInConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep,
    int value)
  {
    StatementCacheSizeInConnectionString = value;
  }

  private int GetDataReaderFetchSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep
    ) {
    return
      DataReaderFetchSizeBytes;
  }

  private void SetDataReaderFetchSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
  {
    DataReaderFetchSizeBytes = value;
  }

  private int GetDdlLockTimeoutSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return
      DdlLockTimeoutSec;
  }

  private void SetDdlLockTimeoutSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
  {
    DdlLockTimeoutSec = value;
  }

  private bool GetReturnNullOnOra22288(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return ReturnNullOnOra22288;
  }

  private void SetReturnNullOnOra22288(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
  {
    ReturnNullOnOra22288 = value;
  }

  /// <summary>
  /// Static initializers run in textual order, so autoGlobalState exists before
  /// defaultExecutionOptions is derived from it; moving these lines would pass null.
  /// </summary>
  private static readonly GlobalState autoGlobalState = GlobalState.ForAuto();
  private static readonly ExecutionOptions defaultExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(autoGlobalState);

  /// <summary>
  /// The base check runs first and can throw, but its return value is discarded, so only the Guid
  /// conversion here changes the value.
  /// </summary>
  protected override object CheckAllowedColumnValue(
    GlobalState owner, ExecutionOptions executionOptions, object val, long rowNumber, int columnNumber, DatabaseColumn databaseColumn, string fullQualifiedTableName)
  {
    base.CheckAllowedColumnValue(owner, executionOptions, val, rowNumber, columnNumber, databaseColumn, fullQualifiedTableName);

    if (val is Guid guid)
    {
      // Format N gives 32 hex digits without hyphens or braces, e.g.
      // 0f8fad5b-d9cb-469f-a165-70867728950e becomes 0f8fad5bd9cb469fa16570867728950e.
      val = guid.ToString("N");
    }

    return val;
  }

  public override ActionResultStatus EnsureColumnDropped(
    GlobalState owner, ExecutionOptions executionOptions, string nonStandardizedPartitionCode,
    string nonStandardizedCatalogName,
    string nonStandardizedSchemaName,
    string nonStandardizedTableName,
    string nonStandardizedColumnName,
    SqlExecutionStep sqlExecutionStep)
  {
    // Table and column are required, and catalog and schema must be empty; each violation has its
    // own code.
    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenora069",
        "Table name missing.");
    }

    if (string.IsNullOrEmpty(nonStandardizedColumnName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenora070",
        "Column name missing.");
    }

    if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenora137",
        "Oracle Managed does not support catalogs.",
        null,
        null,
        nonStandardizedCatalogName);
    }

    if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenora138",
        "Oracle Managed does not support schemas.",
        null,
        null,
        nonStandardizedSchemaName);
    }

    // The standardized, unescaped names go into the dictionary query as string literals, while the
    // escaped forms go into the ALTER statement.
    var tableName = this.GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName);

    var escapedTableName =
      this.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, false);

    var columnName = this.GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName);

    var escapedColumnName =
      this.GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, columnName, false);

    // The parameter list stays empty because both names are inlined as varchar2 literals through
    // ValueAsSqlValue.
    var parameterList = new ParameterList();

    var sqlBuilder = new StringBuilder(256);
    sqlBuilder.AppendLine("declare");
    sqlBuilder.AppendLine("  l_cnt integer;");
    sqlBuilder.AppendLine("begin");
    sqlBuilder.AppendLine("  select count(*)");
    sqlBuilder.AppendLine("  into   l_cnt ");
    sqlBuilder.AppendLine("  from   user_tab_columns tcn");
    sqlBuilder.AppendLine("  where  tcn.table_name  = " +
                          this.ValueAsSqlValue(owner, executionOptions, tableName, "varchar2"));
    sqlBuilder.AppendLine("  and    tcn.column_name = " +
                          this.ValueAsSqlValue(owner, executionOptions, columnName, "varchar2"));
    sqlBuilder.AppendLine("  ;");
    // A column absent from user_tab_columns gives a count of 0 and nothing is dropped, so repeated
    // calls succeed without error.
    sqlBuilder.AppendLine("  if l_cnt = 1");
    sqlBuilder.AppendLine("  then");
    // The DDL is issued through execute immediate because a PL/SQL block cannot contain DDL
    // directly; the escaped names are embedded in the quoted string.
    sqlBuilder.AppendLine("    execute immediate 'alter table " + escapedTableName + " drop column " +
                          escapedColumnName +
                          "';");
    sqlBuilder.AppendLine("  end if;");
    sqlBuilder.AppendLine("end;");

    var sql = sqlBuilder.ToString();

    // Interning makes equal names yield the same lock object across the process; the table lock is
    // always taken before the column lock.
    lock (string.Intern("ddl" + tableName))
    {
      lock (string.Intern("ddl" + columnName))
      {
        try
        {
          var results =
            this.PassthroughSqlAction(
              owner,
              executionOptions,
              sqlExecutionStep,
              sql,
              parameterList,
              tableName + "." + columnName);

          // Item1 of the pass-through result is the action status; the last argument labels the
          // action as table.column.
          return results.Item1;
        }
        finally
        {
          // Runs even when the block fails, so later column lookups for this table re-read
          // metadata rather than using a stale cache.
          this.ClearFieldsCache(owner, executionOptions, sqlExecutionStep, tableName);
        }
      }
    }
  }
}
