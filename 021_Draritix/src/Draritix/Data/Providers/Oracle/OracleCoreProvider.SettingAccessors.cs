/*
 * Builds part of the Oracle provider's behavior. Paired accessors read and write provider
 * settings, and index DDL is handed to OracleProviderUtility. A throughput table is created
 * lazily, and discovery merges tnsnames and DBeaver workstation definitions into one database
 * group. The largest part generates a PL/SQL block that checks user_tab_columns at run time and
 * then adds the column or alters it in place. Because every generated statement first tests the
 * data dictionary, the same block can be run against a schema whose column is missing, too small
 * or of the wrong nullability.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Transactions;

using Draritix.Basics;
using Draritix.Data.Providers.Discovery;

using Oracle.ManagedDataAccess.Client;

using TransactionInfo = System.Transactions.TransactionInformation;

namespace Draritix.Data.Providers.Oracle;

public partial class OracleCoreProvider
  : AnsiSqlProviderBase
{
  private static readonly DateTime DRIVER_CREATED_ON          = new DateTime(2023, 06, 19);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2023, 06, 19);

  private static readonly GlobalState globalState = GlobalState.ForAuto();

  /// <summary>
  /// A statement dialect with alternative quoting switched on, held once for the whole type.
  /// </summary>
  private static readonly StatementTextDialect slowStatementDialect = new()
                                                                      {
                                                                        AlternativeQuoting = true
                                                                      };

  /// <summary>
  /// Each accessor pair below has the same signature of global state, options and step, but ignores
  /// those arguments and only reads or writes one property of this provider.
  /// </summary>
  private int GetRowPrefetchCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return PendingValue; }
  private void SetRowPrefetchCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value) { PendingValue = value; }

  private bool GetClientIdAsSessionId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return SetClientIdAsDraritixSessionId; }
  private void SetClientIdAsSessionId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) { SetClientIdAsDraritixSessionId = value; }

  private bool GetClientInfoAsApplication(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return SetClientInfoAsDraritixApplication; }
  private void SetClientInfoAsApplication(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) { SetClientInfoAsDraritixApplication = value; }

  private bool GetAddSelfTuningToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return AddSelfTuningToConnectionString; }
  private void SetAddSelfTuningToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) { AddSelfTuningToConnectionString = value; }

  private bool GetSelfTuningValueToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return SelfTuningValueToConnectionString; }
  private void SetSelfTuningValueToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) { SelfTuningValueToConnectionString = value; }

  private bool GetAddStatementCacheSizeToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return AddStatementCacheSizeToConnectionString; }
  private void SetAddStatementCacheSizeToConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) { AddStatementCacheSizeToConnectionString = value; }

  private int GetStatementCacheSizeInConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return StatementCacheSizeInConnectionString; }
  private void SetStatementCacheSizeInConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value) { StatementCacheSizeInConnectionString = value; }

  private int GetDataReaderFetchSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return DataReaderFetchSizeBytes; }
  private void SetDataReaderFetchSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value) { DataReaderFetchSizeBytes = value; }

  private int GetDdlLockTimeoutSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return DdlLockTimeoutSec; }
  private void SetDdlLockTimeoutSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value) { DdlLockTimeoutSec = value; }

  private bool GetReturnNullOnOra22288(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep) { return ReturnNullOnOra22288; }
  private void SetReturnNullOnOra22288(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value) { ReturnNullOnOra22288 = value; }

  /// <summary>
  /// Only the index, the escaped names and the column escaper reach the utility; owner and options
  /// are not passed on.
  /// </summary>
  protected override string GetCreateIndexSql(GlobalState owner, ExecutionOptions executionOptions, string escapedTableName, string escapedIndexName,
    IndexSpecification index, Func<string, string> escapeColumn)
  {
    return OracleProviderUtility.GetCreateIndexStatement(index, escapedIndexName, escapedTableName, escapeColumn);
  }

  /// <summary>
  /// The drop statement is built from the escaped index name alone, so the table name plays no part
  /// in it.
  /// </summary>
  protected override string GetDropIndexSql(GlobalState owner, ExecutionOptions executionOptions, string escapedTableName, string escapedIndexName)
  {
    return OracleProviderUtility.GetDropIndexStatement(escapedIndexName);
  }

  /// <summary>
  ///   Static throughput of this provider.
  /// </summary>
  public static StaticThroughputTable StaticThroughputOfOracleCoreProvider => staticThroughputOfOracleCoreProvider.Value;

  /// <summary>
  /// Lazy&lt;T&gt; in its default mode builds the table on first access, and concurrent first
  /// readers all receive the same single instance.
  /// </summary>
  static readonly Lazy<StaticThroughputTable> staticThroughputOfOracleCoreProvider = new Lazy<StaticThroughputTable>(() => new StaticThroughputTable(
                                                                                                                        new StaticThroughputFigures(21, 62400, 2857, 2860), ""));

  public override StaticThroughputTable StaticThroughput => StaticThroughputOfOracleCoreProvider;

  /// <summary>
  ///   Whether or not the provider supports discovery.
  /// </summary>
  public override bool Discoverable => true;

  /// <summary>
  ///   Discover on the workstation running the Oracle databases.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Execution step to yield discovery tool and host messages.</param>
  public override SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // The capacity of 8 is only the starting size; the list grows as readers return more
    // definitions.
    var workstationDefinitions = new List<WorkstationDefinition>(8);

    // Entries from the tnsnames reader are taken as they are, while DBeaver entries are filtered
    // to the oracle platform first.
    workstationDefinitions.AddRange(new TnsNamesReader().Read(owner, executionOptions));

    // The Where filter is lazy and is evaluated when AddRange enumerates it.
    var fromDBeaver = new DBeaverReader().Read(owner, executionOptions)
      .Where(w => WorkstationDiscoveryHelper.IsOfPlatform(w, "oracle"));

    workstationDefinitions.AddRange(fromDBeaver);

    // Each workstation becomes an EZConnect-style data source, with the port written in invariant
    // culture and 1521 used when none is known; for example, host db1, no port and database ORCL
    // give "Data Source=db1:1521/ORCL;".
    var observableCollection = WorkstationDiscoveryHelper.BuildDatabases(
      owner, executionOptions, this, workstationDefinitions,
      w => $"Data Source={w.Host}:{(w.Port.HasValue ? w.Port.Value.ToString(CultureInfo.InvariantCulture) : "1521")}/{w.Database};");

    return WorkstationDiscoveryHelper.BuildGroup(owner, executionOptions, this, observableCollection);
  }

  /// <summary>
  /// Returns one string, an idempotent PL/SQL block for a single column. As an iterator, its
  /// argument checks and exceptions run only when the result is enumerated, not when the method is
  /// called.
  /// </summary>
  private IEnumerable<string> GenerateAlterColumnStatements(
    GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string nonStandardizedTableName, ColumnSpecification columnSpecification, int ordinal,
    bool initial, bool addColumnPlSqlPreamble)
  {
    // ReferenceEquals tests for null without going through any overloaded equality operator.
    if (ReferenceEquals(columnSpecification, null))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenora747", "Column missing.");
    }

    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenora748", "Table name missing.");
    }

    var databaseDataTypeInDdlStatement = ConvertToDatabaseDatatype(owner, executionOptions, nonStandardizedTableName, columnSpecification, true);

    // Two column definitions are prepared: a nullable one for adding or modifying, and a not-null
    // one used only when a fill value allows adding a mandatory column directly.
    var addNullableColumnDdl = OracleProviderUtility.GetColumnSpecificationDdl(columnSpecification, databaseDataTypeInDdlStatement, true);
    var addNotNullableColumnDdl = OracleProviderUtility.GetColumnSpecificationDdl(columnSpecification, databaseDataTypeInDdlStatement, false);

    var nonStandardizedColumnName = columnSpecification.Name;

    // The standardized names serve two uses: quoted as literals to compare against
    // user_tab_columns, and escaped to appear as identifiers in the DDL.
    var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);
    var standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true);

    // Doubling single quotes lets the names sit inside the '...' literals of the dictionary
    // queries; a null name stays null.
    var standardizedTableNameLiteral = standardizedTableName?.Replace("'", "''");
    var standardizedColumnNameLiteral = standardizedColumnName?.Replace("'", "''");

    var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);
    var escapedColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedColumnName);

    var alterTableAddDdl = $"alter /* itgenora749 */ table {escapedTableName} add ( {escapedColumnName} {addNullableColumnDdl} )";
    // The DDL text is turned into a varchar2 SQL value so that the generated block can pass it to
    // execute immediate.
    var alterTableAddSql = ValueAsSqlValue(owner, executionOptions, alterTableAddDdl, "varchar2");

    var alterTableAddNonNullableDdl = $"alter /* itgenora750 */ table {escapedTableName} add ( {escapedColumnName} {addNotNullableColumnDdl} )";
    var alterTableAddNonNullableSql = ValueAsSqlValue(owner, executionOptions, alterTableAddNonNullableDdl, "varchar2");

    string commentsSql;

    var columnComments = columnSpecification.Documentation;

    if (!string.IsNullOrEmpty(columnComments))
    {
      // Line endings and tabs become spaces before the text is quoted. The comment text is then
      // wrapped twice: once as a literal inside the comment statement, and again when that whole
      // statement becomes the execute immediate argument.
      columnComments = columnComments.ReplaceLineEndings2(" ").Replace('\t', ' ');
      var columnCommentsDdl = $"comment /* itgenora751 */ on column {escapedTableName}.{escapedColumnName} is {ValueAsSqlValue(owner, executionOptions, columnComments, "varchar2")}";
      commentsSql = ValueAsSqlValue(owner, executionOptions, columnCommentsDdl, "varchar2");
    }
    else
    {
      commentsSql = null;
    }

    string alterColumnDdl;
    // Gives "null" for a nullable column and "not null" otherwise, because an interpolated null
    // adds nothing.
    string nullabilityDdl = $"{(columnSpecification.Nullable ? null : "not ")}null";
    // For clob and blob columns, the modify only restates null or not null. For any other type,
    // the full nullable column DDL is reused, which leaves the nullability as it is; where the
    // nullability is wrong, it also states null or not null as specified.
    bool isLob = (databaseDataTypeInDdlStatement == "clob") || (databaseDataTypeInDdlStatement == "blob");
    if (isLob)
    {
      alterColumnDdl = nullabilityDdl;
    }
    else
    {
      alterColumnDdl = addNullableColumnDdl;
    }

    var alterTableModifyDdl = $"alter /* itgenora752 */ table {escapedTableName} modify {escapedColumnName} {alterColumnDdl}";
    var alterTableModifySql = ValueAsSqlValue(owner, executionOptions, alterTableModifyDdl, "varchar2");
    // For LOB columns this is the same as the modify statement. Otherwise the nullability is
    // appended to the full definition; for example, a non-null varchar2 yields "... modify col
    // <definition> not null".
    var alterTableModifyNullabilitySql = ValueAsSqlValue(owner, executionOptions, isLob ? alterTableModifyDdl : $"{alterTableModifyDdl} {nullabilityDdl}", "varchar2");

    // A migration rule takes precedence over the default rule. Either one is inserted into the
    // update as a raw SQL expression, not as a quoted value.
    var fillValue = !string.IsNullOrEmpty(columnSpecification.MigrationRule)
      ? columnSpecification.MigrationRule
      : columnSpecification.DefaultRule;

    // Only rows where the column is still null are filled, so rows that already hold data keep
    // their values.
    var updateSetMissingDdl = $"update /* itgenora753 */ {escapedTableName} set {escapedColumnName} = {fillValue} where {escapedColumnName} is null";
    var updateSetMissingSql = ValueAsSqlValue(owner, executionOptions, updateSetMissingDdl, "varchar2");

    var builder = new StringBuilder(512);

    // The preamble declares the variables the block uses. Without it, the caller must supply an
    // enclosing block that declares l_dummy and the three booleans; with it, a second closing
    // "end;" is emitted at the end.
    if (addColumnPlSqlPreamble)
    {
      builder.AppendLine(@"
declare
  l_dummy                    pls_integer;
  l_column_missing           boolean;
  l_column_data_type_correct boolean;
  l_column_nullable_correct  boolean;
begin");
    }

    // The column's ToString text labels each section, which helps when several columns are
    // concatenated into one script.
    builder.AppendLine("--");
    builder.Append("-- Check column ");
    builder.AppendLine(columnSpecification.ToString());
    builder.AppendLine("--");
    builder.AppendLine("begin");

    // select into raises no_data_found when no row matches, and that is the way the block detects
    // a missing column.
    builder.AppendLine("  begin");
    builder.AppendLine("    select 1");
    builder.AppendLine("    into   l_dummy");
    builder.AppendLine("    from   user_tab_columns tcn");
    builder.AppendLine($"    where  tcn.table_name = '{standardizedTableNameLiteral}'");
    builder.AppendLine($"    and    tcn.column_name = '{standardizedColumnNameLiteral}'");
    builder.AppendLine("    ;");
    builder.AppendLine("    l_column_missing := false;");
    builder.AppendLine("  exception");
    builder.AppendLine("    when no_data_found");
    builder.AppendLine("    then");
    builder.AppendLine("      l_column_missing := true;");
    builder.AppendLine("  end;");

    builder.AppendLine("  if l_column_missing");
    builder.AppendLine("  then");

    bool useAddIndividualNotNullableColumn;

    // A mandatory column is added as not null only when a fill value exists. Without one, it is
    // added as nullable, since existing rows would have nothing to put in it.
    if (!columnSpecification.Nullable && !string.IsNullOrEmpty(fillValue))
    {
      // Non-null.
      builder.AppendLine($"    execute immediate {alterTableAddNonNullableSql};");
      useAddIndividualNotNullableColumn = true;
    }
    else
    {
      // Null possible.
      builder.AppendLine($"    execute immediate {alterTableAddSql};");
      useAddIndividualNotNullableColumn = false;
    }

    // When a fill value exists, the update runs right after the add so that the new column's nulls
    // are filled.
    if (!string.IsNullOrEmpty(fillValue))
    {
      builder.AppendLine($"    execute immediate {updateSetMissingSql};");
    }

    // After adding and filling, the column is modified once more with the nullable-column
    // definition.
    if (useAddIndividualNotNullableColumn)
    {
      builder.AppendLine($"    execute immediate {alterTableModifySql};");
    }

    builder.AppendLine("  else");

    // This query finds a row only when the existing column is at least as large as specified, so a
    // wider column counts as correct and is not shrunk.
    builder.AppendLine("    begin");
    builder.AppendLine("      select 1");
    builder.AppendLine("      into   l_dummy");
    builder.AppendLine("      from   user_tab_columns tcn");
    builder.AppendLine($"      where  tcn.table_name = '{standardizedTableNameLiteral}'");
    builder.AppendLine($"      and    tcn.column_name = '{standardizedColumnNameLiteral}'");

    if (columnSpecification.Precision is not null)
    {
      // 38 is Oracle's largest number precision, so a larger request fails while the script is
      // being generated, before any SQL runs.
      if (columnSpecification.Precision > 38)
      {
        throw new DraritixSqlException(owner, executionOptions, "itgenora754", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora072_user_message_par1"), 38), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora072_hint_par3"), columnSpecification.ToString(), columnSpecification.Precision, 38));
      }

      builder.AppendLine($"      and    tcn.data_precision      >= {columnSpecification.Precision}");
    }

    if (columnSpecification.Scale is not null)
    {
      // 127 is Oracle's largest number scale, so the same early failure applies.
      if (columnSpecification.Scale > 127)
      {
        throw new DraritixSqlException(owner, executionOptions, "itgenora755", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora073_user_message_par1"), 127), StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora073_hint_par3"), columnSpecification.ToString(), columnSpecification.Scale, 127));
      }

      builder.AppendLine($"      and    tcn.data_scale     >= {columnSpecification.Scale}");
    }

    if (columnSpecification.MaximumLengthCharacters is not null)
    {
      // Character length is not checked for LOB columns. A raw column has no character length,
      // so its length in bytes is checked.
      if (databaseDataTypeInDdlStatement is not "clob" and not "blob")
      {
        // A raw type is compared by data_length and every other type by char_length; for example,
        // a varchar2 of 100 characters produces "tcn.char_length >= 100".
        builder.AppendLine($"      and    tcn.{(databaseDataTypeInDdlStatement.StartsWith("raw") ? "data" : "char")}_length  >= {columnSpecification.MaximumLengthCharacters}");
      }
    }

    builder.AppendLine("      ;");
    builder.AppendLine("      l_column_data_type_correct := true;");
    builder.AppendLine("    exception");
    builder.AppendLine("      when no_data_found");
    builder.AppendLine("      then");
    builder.AppendLine("        l_column_data_type_correct := false;");
    builder.AppendLine("    end;");

    // user_tab_columns stores nullability as 'Y' or 'N', so the specification is mapped to those
    // letters.
    var tableNullableForSql = columnSpecification.Nullable ? "Y" : "N";

    builder.AppendLine("    begin");
    builder.AppendLine("      select 1");
    builder.AppendLine("      into   l_dummy");
    builder.AppendLine("      from   user_tab_columns tcn");
    builder.AppendLine($"      where  tcn.table_name     = '{standardizedTableNameLiteral}'");
    builder.AppendLine($"      and    tcn.column_name    = '{standardizedColumnNameLiteral}'");
    builder.AppendLine($"      and    tcn.nullable = '{tableNullableForSql}'");
    builder.AppendLine("      ;");
    builder.AppendLine("      l_column_nullable_correct := true;");
    builder.AppendLine("    exception");
    builder.AppendLine("      when no_data_found");
    builder.AppendLine("      then");
    builder.AppendLine("        l_column_nullable_correct := false;");
    builder.AppendLine("    end;");

    // When both type and nullability are wrong, the nulls are filled first if needed and a single
    // combined modify follows. When only the type is wrong, the plain modify runs; when only
    // nullability is wrong, the nulls are filled and the nullability modify runs.
    builder.AppendLine("    if not l_column_data_type_correct and not l_column_nullable_correct");
    builder.AppendLine("    then");

    // Filling comes before setting not null, since Oracle rejects not null while any row still
    // holds a null.
    if (!columnSpecification.Nullable && !string.IsNullOrEmpty(fillValue))
    {
      builder.AppendLine($"      execute immediate {updateSetMissingSql};");
    }

    builder.AppendLine($"      execute immediate {alterTableModifyNullabilitySql};");
    builder.AppendLine("    elsif not l_column_data_type_correct");
    builder.AppendLine("    then");
    builder.AppendLine($"      execute immediate {alterTableModifySql};");
    builder.AppendLine("    elsif not l_column_nullable_correct");
    builder.AppendLine("    then");

    if (!columnSpecification.Nullable && !string.IsNullOrEmpty(fillValue))
    {
      builder.AppendLine($"      execute immediate {updateSetMissingSql};");
    }

    builder.AppendLine($"      execute immediate {alterTableModifyNullabilitySql};");
    builder.AppendLine("    end if;");
    builder.AppendLine("  end if;");

    // The column comment is applied after both branches, so it is set whether the column was just
    // added or already existed.
    if (!string.IsNullOrEmpty(commentsSql))
    {
      builder.AppendLine($"  execute immediate {commentsSql};");
    }

    builder.AppendLine("end;");

    if (addColumnPlSqlPreamble)
    {
      builder.AppendLine("end;");
    }

    // The whole block is yielded as a single string, so the sequence always has exactly one
    // element.
    yield return builder.ToString();
  }

}
