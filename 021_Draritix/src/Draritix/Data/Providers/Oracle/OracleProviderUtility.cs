using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// The Oracle dialect of the provider as plain functions: statements, keys, names and limits.
/// </summary>
public static partial class OracleProviderUtility
{
    /// <summary>
    /// Oldest release supported: 12.1 (all_users.oracle_maintained, offset/fetch paging).
    /// </summary>
    public static readonly (int Release, int Update)? MINIMUM_SUPPORTED_VERSION = (12, 1);

    /// <summary>
    /// Characters allowed in an unquoted identifier.
    /// </summary>
    public static readonly ICollection<char> LEGAL_SQL_CHARACTERS =
        new HashSet<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_$#");

    /// <summary>
    /// Characters allowed as the first character of an unquoted identifier.
    /// </summary>
    public static readonly ICollection<char> LEGAL_SQL_FIRST_CHARACTERS =
        new HashSet<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz");

    /// <summary>
    /// Reserved words of Oracle SQL that ANSI SQL does not reserve.
    /// </summary>
    private static readonly string[] ReservedWords =
    [
        "ACCESS", "AUDIT", "CLUSTER", "COMMENT", "COMPRESS", "EXCLUSIVE", "FILE", "IDENTIFIED", "INCREMENT", "INDEX",
        "INITIAL", "LOCK", "LONG", "MAXEXTENTS", "MINUS", "MLSLABEL", "MODE", "MODIFY", "NOAUDIT", "NOCOMPRESS",
        "NOWAIT", "NUMBER", "OFFLINE", "ONLINE", "PCTFREE", "PRIOR", "RAW", "RENAME", "RESOURCE", "ROW", "ROWID",
        "ROWNUM", "ROWS", "SESSION", "SHARE", "SIZE", "SUCCESSFUL", "SYNONYM", "SYSDATE", "UID", "VALIDATE",
        "VARCHAR2",
    ];

    /// <summary>
    /// The unique keys of the tables of the data container, from the rows of the statement given.
    /// </summary>
    public static Dictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> RetrieveUniqueKeys(
        GlobalState owner, ExecutionOptions executionOptions, string dataContainerAlias, Func<ResultSet> retrieveUniqueKeyRows)
    {
        // The statement reports per key whether Oracle enforces it (enabled, validated, usable index).
        var uniqueKeys = CatalogUniqueKeyUtility.GetUniqueKeys(owner, executionOptions, retrieveUniqueKeyRows().Data, true, KeyGuarantee.Enforced);

        DraritixTrace.WriteLine(owner, executionOptions, $"Read {uniqueKeys.Values.Sum(i => i.Count):N0} unique keys of {uniqueKeys.Count:N0} tables of data container '{dataContainerAlias}'.", "itgenora862", LoggingLevel.Debug);

        return uniqueKeys;
    }

    /// <summary>
    /// The foreign keys of the tables of the data container, read with the statement runner given; the
    /// referenced columns are ordered by the unique keys.
    /// </summary>
    public static Dictionary<(string schemaName, string tableName), IReadOnlyList<ForeignKeyDefinition>> RetrieveForeignKeys(
        GlobalState owner, ExecutionOptions executionOptions, string dataContainerAlias,
        IReadOnlyDictionary<(string schemaName, string tableName), IReadOnlyList<UniqueKeyDefinition>> uniqueKeys,
        Func<string, ResultSet> retrieve)
    {
        // Columns in the order of CatalogForeignKeyUtility: the referencing side, the referenced
        // side (the column of the referenced key at the same position), the count and enforcement.
        var rows = retrieve(@"select /* itgenora861 */ cst.owner
,      cst.table_name
,      cst.constraint_name key_name
,      ccn.position key_position
,      ccn.column_name
,      rcn.owner referenced_owner
,      rcn.table_name referenced_table_name
,      rcn.column_name referenced_column_name
,      null key_column_count
,      case
       when cst.status    = 'ENABLED'
       and  cst.validated = 'VALIDATED'
       then 'Y'
       else 'N'
       end
       enforced_flag
from   all_constraints cst
join   all_cons_columns ccn
on     ccn.owner           = cst.owner
and    ccn.constraint_name = cst.constraint_name
join   all_cons_columns rcn
on     rcn.owner           = cst.r_owner
and    rcn.constraint_name = cst.r_constraint_name
and    rcn.position        = ccn.position
where  cst.constraint_type = 'R'
and    cst.owner in
       ( select usr.username
         from   all_users usr
         where  usr.oracle_maintained = 'N'
       )");

        var foreignKeys = CatalogForeignKeyUtility.GetForeignKeys(owner, executionOptions, rows.Data, true, uniqueKeys);

        DraritixTrace.WriteLine(owner, executionOptions, $"Read {foreignKeys.Values.Sum(i => i.Count):N0} foreign keys of {foreignKeys.Count:N0} tables of data container '{dataContainerAlias}'.", "itgenora863", LoggingLevel.Debug);

        return foreignKeys;
    }

    /// <summary>
    /// Enforced when the table has a single-column primary key that Oracle reports as enforced, else declared.
    /// </summary>
    public static KeyGuarantee GetPrimaryKeyGuarantee(GlobalState owner, ExecutionOptions executionOptions, string primaryKeyName, object primaryKeyEnforcedFlag)
        => primaryKeyName != null && DataUtility.ConvertToBoolean(owner, executionOptions, primaryKeyEnforcedFlag) == true
            ? KeyGuarantee.Enforced
            : KeyGuarantee.Declared;

    /// <summary>
    /// What shows that an object was created with compilation errors: ORA-24344 among the errors or in the
    /// message; null when nothing does.
    /// </summary>
    public static string GetCompilationErrorEvidence(IEnumerable<int> errorNumbers, string message)
    {
        if (errorNumbers != null && errorNumbers.Contains(24344))
        {
            return "error number 24344";
        }

        return message != null && message.Contains("ORA-24344", StringComparison.Ordinal)
            ? "ORA-24344 in the message"
            : null;
    }

    /// <summary>
    /// The statement with a page of rows (offset/fetch, 12.1 and later), the offset and count bound as parameters.
    /// </summary>
    public static (string sqlStatement, ParameterList parameterList, string addPagingClauseDebugInfo)? BuildPassthroughPagedStatement(
        GlobalState owner, ExecutionOptions executionOptions, char sqlPrefixParameter, string sqlStatement, long startIndex, long maxRowCount)
    {
        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, "draritix_offset", "int64", startIndex);
        parameters.Add(owner, executionOptions, "draritix_count", "int64", maxRowCount);

        return (
            $"select * from ( {sqlStatement} ) offset {sqlPrefixParameter}draritix_offset rows fetch next {sqlPrefixParameter}draritix_count rows only",
            parameters,
            $"offset {startIndex:N0}, {maxRowCount:N0} rows");
    }

    /// <summary>
    /// Longest identifier: 128 bytes from release 12.2, 30 before; the setting given when the release is not known.
    /// </summary>
    public static int GetSqlIdentifierMaximumLength(int? release, int? update, int? sqlIdentifierMaximumLength)
    {
        if (release == null)
        {
            return sqlIdentifierMaximumLength ?? 30;
        }

        return release > 12 || (release == 12 && update >= 2) ? 128 : 30;
    }

    /// <summary>
    /// The reserved words given with those of Oracle.
    /// </summary>
    public static HashSet<string> GetReservedWords(HashSet<string> reservedWords)
    {
        var result = reservedWords == null ? new HashSet<string>(StringComparer.OrdinalIgnoreCase) : new HashSet<string>(reservedWords, reservedWords.Comparer);
        result.UnionWith(ReservedWords);

        return result;
    }

    /// <summary>
    /// Whether Oracle supports the function; null when Oracle has nothing of its own to say.
    /// </summary>
    public static bool? Supports(string function)
        => function?.ToLowerInvariant() switch
        {
            // Oracle has no boolean SQL type before 23 and no ilike.
            "ilike" => false,
            _ => null,
        };

    /// <summary>
    /// The OracleDbType member to bind a column with in a bulk insert; null binds by value.
    /// </summary>
    public static string GetBulkInsertBindTypeName(string columnType, string dotnetDataType)
    {
        switch (columnType?.ToLowerInvariant())
        {
            case "clob": return "Clob";
            case "nclob": return "NClob";
            case "blob": return "Blob";
            case "date": return "Date";
            case "nvarchar2": return "NVarchar2";
            case "varchar2": return "Varchar2";
        }

        if (columnType != null && columnType.StartsWith("timestamp", StringComparison.OrdinalIgnoreCase))
        {
            return "TimeStamp";
        }

        return dotnetDataType?.ToLowerInvariant() switch
        {
            "string" => "Varchar2",
            "datetime" => "Date",
            "byte[]" => "Blob",
            _ => null,
        };
    }

    /// <summary>
    /// The statement counting the indexes of the name on the table; the names are quoted literals and the schema,
    /// when null, is that of the session.
    /// </summary>
    public static string GetIndexExistsStatement(string standardizedSchemaName, string standardizedTableName, string standardizedIndexName)
        => $"select /* itgenora864 */ count(*) from all_indexes where table_owner = {(standardizedSchemaName == null ? "user" : AsTextLiteral(standardizedSchemaName))} and table_name = {AsTextLiteral(standardizedTableName)} and index_name = {AsTextLiteral(standardizedIndexName)}";

    /// <summary>
    /// The statement creating the index, its columns escaped as given.
    /// </summary>
    public static string GetCreateIndexStatement(IndexSpecification index, string escapedIndexName, string escapedTableName, Func<string, string> escapeColumn)
        => $"create {(index.Unique ? "unique " : string.Empty)}index {escapedIndexName} on {escapedTableName} ({index.GetColumnList(escapeColumn)})";

    /// <summary>
    /// The statement creating the index, its column names as they stand.
    /// </summary>
    public static string GetCreateIndexStatement(IndexSpecification index, string escapedIndexName, string escapedTableName)
        => GetCreateIndexStatement(index, escapedIndexName, escapedTableName, column => column);

    /// <summary>
    /// The statement dropping the index; an Oracle index name is unique within its schema.
    /// </summary>
    public static string GetDropIndexStatement(string escapedIndexName)
        => $"drop index {escapedIndexName}";

    /// <summary>
    /// A block that runs the create statement (a varchar2 literal) only when the table has no index of the name.
    /// </summary>
    public static string GetCheckIndexStatement(string standardizedTableName, string standardizedIndexName, string createIndexStatementLiteral)
        => $@"declare
  l_count pls_integer;
begin
  select /* itgenora865 */ count(*) into l_count from user_indexes where table_name = {AsTextLiteral(standardizedTableName)} and index_name = {AsTextLiteral(standardizedIndexName)};
  if l_count = 0
  then
    execute immediate {createIndexStatementLiteral};
  end if;
end;";

    /// <summary>
    /// The type and default of a column in a create or alter statement; not null only when the column is added
    /// as filled (<paramref name="addAsNullable"/> false) and may not be null.
    /// </summary>
    public static string GetColumnSpecificationDdl(ColumnSpecification columnSpecification, string databaseDataType, bool addAsNullable)
    {
        var defaultClause = string.IsNullOrEmpty(columnSpecification.DefaultRule) ? string.Empty : $" default {columnSpecification.DefaultRule}";

        return $"{databaseDataType}{defaultClause}{(addAsNullable || columnSpecification.Nullable ? string.Empty : " not null")}";
    }

    /// <summary>
    /// The text as a quoted literal, quotes doubled.
    /// </summary>
    private static string AsTextLiteral(string text) => "'" + (text ?? string.Empty).Replace("'", "''") + "'";
}
