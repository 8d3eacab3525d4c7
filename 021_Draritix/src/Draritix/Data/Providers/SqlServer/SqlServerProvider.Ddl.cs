/*
 * Builds and runs SQL Server DDL for the provider: scripts that add foreign keys, check
 * constraints, column descriptions, indexes and columns, plus the mapping from .NET type names to
 * SQL Server column types. The constraint, index and column scripts first test a catalog view, so
 * running them again leaves an existing object alone. The constraint and column scripts also pass
 * their inner statements to sp_executesql as text. EnsureColumnExists gets its script from
 * GetAddColumnScripts, which calls ConvertToDatabaseDatatype, then runs it under two keyed locks
 * and clears the table's fields cache. MaintainView drops a view if asked and then creates it
 * under a keyed lock, and runs only while the provider is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using ArgumentAccess;

using Draritix.Basics;

using Microsoft.Data.SqlClient;

namespace Draritix.Data.Providers.SqlServer;

public partial class SqlServerProvider
  : AnsiSqlProviderBase
{
  /// <summary>
  /// Returns a guarded statement that adds a foreign key only when sys.foreign_keys has no key of
  /// that name on the table. The escaped names go into the DDL, while the plain standardized names
  /// are compared in the existence test.
  /// </summary>
  private string GetAddForeignKeyScript(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string standardizedTableName, ForeignKeySpecification constraint)
  {
    // Both the constraint name and the referenced table name are standardized before escaping,
    // like the owning table name the caller passes in.
    var name                     = GetStandardizedIdentifier(owner, executionOptions, constraint.Name, true);
    var standardizedRefTableName = GetStandardizedIdentifier(owner, executionOptions, constraint.ReferencedTableName, true);

    var standardizedTableNameEscaped       = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName, false);
    var standardizedNameEscaped            = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, name, false);
    var referencedStandardizedTableName    = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedRefTableName, false);

    // Columns and referenced columns are joined in the order given, so the n-th entry of Columns
    // pairs with the n-th entry of ReferencedColumns.
    var columnNameList =
      StringifyFormat.JoinNull
      (
        ", ",
        constraint
         .Columns
         .Select
          (
            c => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, c, true)
          )
      );

    var referencedColumnNameList =
      StringifyFormat.JoinNull
      (
        ", ",
        constraint
         .ReferencedColumns
         .Select
          (
            c => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, c, true)
          )
      );

    // Referential action clauses for delete and update are appended after the references clause.
    // What each one adds depends on BuildOnDeleteClause and the constraint's OnDelete and OnUpdate
    // values.
    var sql =
      $"alter /* itgenspr167 */ table {standardizedTableNameEscaped} add constraint {standardizedNameEscaped} foreign key ({columnNameList}) references {referencedStandardizedTableName} ({referencedColumnNameList})" +
      BuildOnDeleteClause("delete", constraint.OnDelete) +
      BuildOnDeleteClause("update", constraint.OnUpdate);

    // The ALTER TABLE becomes an N-prefixed text literal run through sp_executesql. This way the
    // inner statement is parsed and run only when the test finds no such key.
    var wrappedSql = $"if not exists (select 1 from sys.foreign_keys where name = {AsTextLiteral(name)} and parent_object_id = object_id({AsTextLiteral(standardizedTableName)})) execute sp_executesql N{AsTextLiteral(sql)};";

    return wrappedSql;
  }

  /// <summary>
  /// Follows the foreign key pattern but checks sys.check_constraints: the constraint is added only
  /// when no constraint with that standardized name exists on the table. The Expression goes into
  /// the check clause exactly as given.
  /// </summary>
  private string GetAddCheckConstraintScript(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string standardizedTableName, CheckConstraintSpecification constraint)
  {
    var name                  = GetStandardizedIdentifier(owner, executionOptions, constraint.Name, true);

    var standardizedTableNameEscaped = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName, false);
    var standardizedNameEscaped      = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, name, false);

    var sql =
      $"alter /* itgenspr168 */ table {standardizedTableNameEscaped} add constraint {standardizedNameEscaped} check ({constraint.Expression})";

    var wrappedSql = $"if not exists (select 1 from sys.check_constraints where name = {AsTextLiteral(name)} and parent_object_id = object_id({AsTextLiteral(standardizedTableName)})) execute sp_executesql N{AsTextLiteral(sql)};";

    return wrappedSql;
  }

  /// <summary>
  /// Builds an upsert of the MS_Description extended property on a table in the dbo schema, or on
  /// one of its columns when a column name is given. Identifiers are not standardized or escaped
  /// here beyond doubling quotes, so the table name is used as passed in.
  /// </summary>
  private static string GetColumnDescriptionScript(string nonStandardizedTableName, string? standardizedColumnName, string nonStandardizedPropertyValue)
  {
    // Single quotes are doubled so each value can sit inside an N'...' literal. For example, a
    // description of It's becomes It''s.
    var escapedTableName = nonStandardizedTableName.Replace("'", "''");
    var escapedDescription = nonStandardizedPropertyValue.Replace("'", "''");
    var escapedColumnName = standardizedColumnName?.Replace("'", "''") ?? string.Empty;

    // Without a column the level2 arguments are left out, so the property procedures target the
    // table itself.
    var level2Clause = standardizedColumnName == null
      ? string.Empty
      : ", @level2type = N'COLUMN', @level2name = N'" + escapedColumnName + "'";

    // In sys.extended_properties a minor_id of 0 stands for the table itself. For a column, the
    // column id from columnproperty is compared instead.
    var columnSelector = standardizedColumnName == null
      ? "0"
      : $"columnproperty(object_id(N'dbo.{escapedTableName}'), N'{escapedColumnName}', 'ColumnId')";

    // The existence test picks sp_updateextendedproperty when the property is already set and
    // sp_addextendedproperty otherwise, so the script can run repeatedly. Class 1 selects object
    // and column properties.
    var sql =
      $"if exists (select * from sys.extended_properties where class = 1 and major_id = object_id(N'dbo.{escapedTableName}') and minor_id = {columnSelector} and name = N'MS_Description')\r\n" +
      $"begin\r\n" +
      $"  exec sp_updateextendedproperty @name = N'MS_Description', @value = N'{escapedDescription}', @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'{escapedTableName}'{level2Clause};\r\n" +
      $"end\r\n" +
      $"else\r\n" +
      $"begin\r\n" +
      $"  exec sp_addextendedproperty @name = N'MS_Description', @value = N'{escapedDescription}', @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'{escapedTableName}'{level2Clause};\r\n" +
      $"end";

    return sql;
  }

  /// <summary>
  /// Adds the column when it is missing, or alters an existing column whose type, size or
  /// nullability falls short of the specification, by running the script from GetAddColumnScripts.
  /// Catalog and schema names must be null or empty; any value throws before SQL is built.
  /// </summary>
  public override ActionResultStatus EnsureColumnExists(GlobalState owner, ExecutionOptions executionOptions, string? nonStandardizedCatalogName, string? nonStandardizedSchemaName, string nonStandardizedTableName, ColumnSpecification column, SqlExecutionStep? sqlExecutionStep)
  {
    if (column is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr007", "Column missing.");
    }

    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr023", "Table name missing.");
    }

    if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr115", "There is no catalog support on the " + Name + " driver.", null, null, nonStandardizedCatalogName);
    }

    if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr116", "There is no schema support on the " + Name + " driver.", null, null, nonStandardizedSchemaName);
    }

    var nonStandardizedColumnName = column.Name;

    // The standardized table and column names serve as lock keys, as the cache key for clearing
    // and, joined by a dot, as the label passed to PassthroughSqlAction.
    string standardizedTableName =
      GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);

    var standardizedColumnName =
      GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true);

    // The list stays empty, since every value is written into the SQL text itself.
    ParameterList parameterList = new();

    int numberOfRowsAffected = 0;

    var transaction = false;

    var stringBuilder = new StringBuilder(512);

    // Each script returned is appended with a Windows line break, and the whole text is sent as
    // one batch.
    foreach (var ddl in GetAddColumnScripts(owner, executionOptions, sqlExecutionStep!, nonStandardizedTableName, column, numberOfRowsAffected, !transaction))
    {
      stringBuilder.AppendLineWindows(ddl);
    }

    // The script is built before the locks are taken. The table and column locks are taken in
    // the order that every caller holding both uses, to avoid deadlock.
    var (firstLockName, secondLockName) = InDdlLockOrder(standardizedTableName, standardizedColumnName);
    // The nested using blocks release the locks in reverse order, after the statement has run and
    // the cache has been cleared.
    using (KeyedLock.Enter(firstLockName))
    {
      using (KeyedLock.Enter(secondLockName))
      {
        // PassthroughSqlAction returns a tuple, and only its first item, the status, is passed
        // back to the caller.
        try
        {
          // Execute passthrough
          return PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, stringBuilder.ToString(), parameterList, standardizedTableName + "." + standardizedColumnName).Item1;
        }
        finally
        {
          // Clearing sits in finally, so the table's fields cache is dropped whether the statement
          // succeeds or throws, while both locks are still held.
          ClearFieldsCache(owner, executionOptions, sqlExecutionStep, standardizedTableName);
        }
      }
    }
  }

  /// <summary>
  /// Builds the start of a delete statement. With no query object or a row count of 0 the plain
  /// form is used; otherwise the count goes into TOP, so NumberOfRows 10 gives delete top(10).
  /// </summary>
  protected override string GetSqlPrefixDelete(GlobalState owner, ExecutionOptions executionOptions, QueryObject? queryObject)
  {
    return queryObject is null || queryObject.NumberOfRows == 0
      ? "delete"
      : $"delete top({queryObject.NumberOfRows})";
  }

  /// <summary>
  /// Returns a statement that creates an index, unique when requested, with optional included
  /// columns and filter predicate. The statement is guarded by an existence test on the index name.
  /// </summary>
  private string GetCreateIndexScript(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string? nonStandardizedPartitionCode, string nonStandardizedTableName, IndexSpecification index, ref ParameterList parameterList)
  {
    if (index is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr010", "Index missing.");
    }

    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr024", "Table name missing.");
    }

    string standardizedNonQualifiedTableName =
      GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);

    string standardizedEscapedNonQualifiedTableName =
      GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedNonQualifiedTableName, false);

    var nonStandardizedIndexName =
      index.Name;

    // The escaped standardized name goes into CREATE INDEX. The plain standardized name below is
    // the one compared as a text literal.
    string standardizedEscapedName =
      GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedIndexName, true), false);

    string standardizedName =
      GetStandardizedIdentifier(owner, executionOptions, nonStandardizedIndexName, true);

    // The escaped partition code prefixes the indexes view as a catalog. When it is empty, the
    // view is qualified by the schema specification alone.
    string? catalogName =
      GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, nonStandardizedPartitionCode!, false);

    // A null here interpolates as nothing, so a non-unique index yields create index.
    var nonStandardizedUnique = index.Unique ? "unique " : null;

    var columnList = index
      .GetColumnList(c => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, c, false));

    // The include clause is emitted only when included columns are listed; columns a and b give
    // include (a, b) after escaping.
    var includedColumns = index.IncludedColumns.Count == 0
      ? string.Empty
      : " include (" + StringifyFormat.JoinNull(", ", index.IncludedColumns.Select(sdt => GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, sdt, false))) + ")";

    // A predicate that is null, empty or whitespace is dropped. Otherwise it is appended as a
    // where clause, making a filtered index.
    var predicate = string.IsNullOrWhiteSpace(index.Predicate)
      ? string.Empty
      : " where " + index.Predicate;

    // The existence test filters on idx.name alone, with no condition on the table, in the
    // catalog- and schema-qualified indexes view.
    var sqlLastPart = $"if not exists ( select 'x' c from {(!string.IsNullOrEmpty(catalogName) ? catalogName + "." : "")}{GetEscapedSchemaIdentifierSpecification(owner, executionOptions)}.{GetRegularObjectName(owner, executionOptions, "indexes")} idx where idx.name = {AsTextLiteral(standardizedName)}) create {nonStandardizedUnique}index {standardizedEscapedName} on {standardizedEscapedNonQualifiedTableName} ({columnList}){includedColumns}{predicate};";

    return sqlLastPart;
  }

  /// <summary>
  /// Builds one script that adds the column when it is absent and otherwise alters it when the
  /// stored column misses the specification. Each inner statement is turned into a SQL value by
  /// ValueAsSqlValue and run through sp_executesql after an N prefix.
  /// </summary>
  private IEnumerable<string> GetAddColumnScripts(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string nonStandardizedTableName, ColumnSpecification column, int numberOfRowsAffected, bool transaction)
  {
    if (column is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr143", "Column missing.");
    }

    if (string.IsNullOrEmpty(nonStandardizedTableName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr025", "Table name missing.");
    }

    var nonStandardizedColumnName = column.Name;

    if (string.IsNullOrEmpty(nonStandardizedColumnName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr031", "Column name missing.");
    }

    // The type carries its length or precision suffix, because includeLength is passed as true.
    string DatatypeAndNull = ConvertToDatabaseDatatype(owner, executionOptions, nonStandardizedTableName, column, true);

    var sqlNullPart = new StringBuilder(100);

    sqlNullPart.Append(DatatypeAndNull);

    // nullPart is the type followed by null or not null, e.g. varchar(50) not null.
    if (!(bool)column.Nullable)
    {
      sqlNullPart.Append(" not");
    }

    sqlNullPart.Append(" null");

    string nullPart =
      sqlNullPart.ToString();

    // The default rule gets a leading space so it can follow the type directly; with no rule it
    // interpolates as nothing.
    var nonStandardizedDefaultRule = string.IsNullOrEmpty(column.DefaultRule)
      ? null
      : " default " + column.DefaultRule;

    var ddlToAddColumn =
      $"alter /* itgenspr072 */ table {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true), false)} add {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true), false)} {nullPart}{nonStandardizedDefaultRule}";

    var sqlAddColumn =
      ValueAsSqlValue(owner, executionOptions, ddlToAddColumn, "varchar2");

    // This add form has no null clause. It is used when a not null column must first be added and
    // filled before its nullability is set.
    var ddlToAddColumnWithNull =
      $"alter /* itgenspr073 */ table {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true), false)} add {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true), false)} {DatatypeAndNull}{nonStandardizedDefaultRule}";

    var sqlAddColumnWithNull =
      ValueAsSqlValue(owner, executionOptions, ddlToAddColumnWithNull, "varchar2");

    // The alter form sets type and nullability from nullPart and carries no default rule.
    var ddlToAlterColumn =
      $"alter /* itgenspr074 */ table {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true), false)} alter column {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true), false)} {nullPart}";

    var sqlAlterColumn =
      ValueAsSqlValue(owner, executionOptions, ddlToAlterColumn, "varchar2");

    // MigrationRule takes priority; without one, the default rule also serves to fill existing
    // nulls.
    var migrationRule =
      !string.IsNullOrEmpty(column.MigrationRule)
        ? column.MigrationRule
        : column.DefaultRule;

    // Only rows where the column is null are updated, so rows that already hold a value keep it.
    var ddlToMigrateFromDefaultNullValueToStoredNullValue =
      $"update /* itgenspr071 */ {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true), false)} set {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true), false)} = {migrationRule} where {GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep!, GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true), false)} is null";

    var sqlToMigrateFromDefaultNullValueToStoredNullValue =
      ValueAsSqlValue(owner, executionOptions, ddlToMigrateFromDefaultNullValueToStoredNullValue, "varchar2");

    var standardizedTableName =
      GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName, true);

    var standardizedColumnName =
      GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName, true);

    // Despite its name, this holds the escaped schema specification that qualifies the columns
    // view.
    var catalogName = GetEscapedSchemaIdentifierSpecification(owner, executionOptions);

    var ddl = new StringBuilder(512);

    // The column's ToString text is written into a comment that heads the script.
    ddl.Append("/* Check column ");
    ddl.Append(column.ToString());
    ddl.AppendLineWindows(" */");
    // First branch: the columns view has no column of this name on this table.
    ddl.AppendLineWindows($"if not exists");
    ddl.AppendLineWindows($"  ( select 1");
    ddl.AppendLineWindows($"    from   " + catalogName + "." + GetRegularObjectName(owner, executionOptions, "columns") + "");
    ddl.AppendLineWindows($"    where  name       = " + AsTextLiteral(standardizedColumnName));
    ddl.AppendLineWindows($"    and    object_id  = object_id(" + AsTextLiteral(standardizedTableName) + ")");
    ddl.AppendLineWindows($"  )");
    ddl.AppendLineWindows($"  begin");

    var alterTable = false;

    // Example: a not null column with default rule 0 is added without a null clause but with
    // default 0. Its nulls are then set to 0, and finally it is altered to not null.
    if (!column.Nullable && !string.IsNullOrEmpty(migrationRule))
    {
      ddl.AppendLineWindows($"    execute sp_executesql N" + sqlAddColumnWithNull + "");
      alterTable = true;
    }
    else
    {
      // Otherwise the column is added with its final nullability. A nullable column with a
      // migration rule then gets its nulls filled by the update below.
      ddl.AppendLineWindows($"    execute sp_executesql N" + sqlAddColumn + "");
    }

    if (!string.IsNullOrEmpty(migrationRule))
    {
      ddl.AppendLineWindows($"    execute sp_executesql N" + sqlToMigrateFromDefaultNullValueToStoredNullValue + "");
    }

    if (alterTable)
    {
      ddl.AppendLineWindows($"    execute sp_executesql N" + sqlAlterColumn + "");
    }

    ddl.AppendLineWindows($"  end");

    // Second branch: the column exists and is altered when it fails any of the bounds tested next.
    ddl.AppendLineWindows($"else");

    ddl.AppendLineWindows($"  begin");

    // Also allow existing columns to be extended to a bigger length or to resolve existing mistakes.
    ddl.AppendLineWindows($"    if not exists");
    ddl.AppendLineWindows($"      ( select 1");
    ddl.AppendLineWindows($"        from   " + catalogName + "." + GetRegularObjectName(owner, executionOptions, "columns") + " cln");
    ddl.AppendLineWindows($"        where  cln.name        = " + AsTextLiteral(standardizedColumnName));
    ddl.AppendLineWindows($"        and    cln.object_id   = object_id(" + AsTextLiteral(standardizedTableName) + ")");

    // Stored precision and scale must each be at least the requested values, so only a narrower
    // column triggers the alter.
    if (column.Precision.HasValue)
    {
      ddl.AppendLineWindows($"        and    cln.precision   >= {column.Precision}");
    }

    if (column.Scale.HasValue)
    {
      ddl.AppendLineWindows($"        and    cln.scale       >= {column.Scale}");
    }

    // With a stated length, max_length must be at least that value and not -1. A length of 100
    // leaves varchar(200) alone but alters varchar(50), and an existing max column is also
    // altered.
    if (column.MaximumLengthCharacters is not null)
    {
      ddl.AppendLineWindows($"        and    cln.max_length  >= {column.MaximumLengthCharacters}");
      ddl.AppendLineWindows($"        and    cln.max_length  != -1 /* varchar(max) */");
    }
    else
    {
      // Without a length, a string column must already be max, matching the MAX that
      // ConvertToDatabaseDatatype picks for a missing length.
      if (column.DotnetDataType == "string")
      {
        ddl.AppendLineWindows($"        and    cln.max_length  = -1 /* varchar(max) */");
      }
    }

    // Nullability must match exactly, so a change in either direction triggers the alter.
    ddl.AppendLineWindows($"        and    cln.is_nullable = {((bool)column.Nullable ? 1 : 0)}");
    ddl.AppendLineWindows($"      )");
    ddl.AppendLineWindows($"    begin");

    // Before an existing column is switched to not null, its nulls are filled from the migration
    // rule so the alter finds no null rows.
    if (!column.Nullable && !string.IsNullOrEmpty(migrationRule))
    {
      ddl.AppendLineWindows($"      execute sp_executesql N" + sqlToMigrateFromDefaultNullValueToStoredNullValue + "");
    }

    ddl.AppendLineWindows($"      execute sp_executesql N" + sqlAlterColumn + "");
    ddl.AppendLineWindows($"    end");

    ddl.AppendLineWindows($"  end");

    var fullDdl = ddl.ToString();

    // The whole script is returned as the list's only element.
    return new List<string>
    {
      fullDdl
    };
  }

  /// <summary>
  /// Maps the column's .NET type name, matched exactly in lower case, to a SQL Server type. With
  /// includeLength true, variable-length and decimal types also get a size suffix; unsupported or
  /// unknown names throw.
  /// </summary>
  public override string ConvertToDatabaseDatatype(GlobalState owner, ExecutionOptions executionOptions, string? tableName, ColumnSpecification column, bool includeLength)
  {
    if (string.IsNullOrEmpty(tableName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr026", "Table name missing.");
    }

    if (column is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr027", "Column specification missing.");
    }

    try
    {
      // dotDataType marks the types that take a size suffix: byte[], decimal, string and null.
      var    dotDataType = false;
      string dbDataType;
      string dotNetDataType = column.DotnetDataType;

      switch (dotNetDataType)
      {
        case "boolean":
          dotDataType = false;
          dbDataType = "bit";
          break;

        case "byte":
          dotDataType = false;
          dbDataType = "tinyint";
          break;

        case "byte[]":
          dotDataType = true;
          dbDataType = "varbinary";
          break;

        case "char":
          dotDataType = false;
          dbDataType = "nchar";
          break;

        case "datetime":
          dotDataType = false;
          dbDataType = "datetime2";
          break;

        case "datetimeoffset":
          dotDataType = false;
          dbDataType = "datetimeoffset";
          break;

        case "decimal":
          dotDataType = true;
          dbDataType = "numeric";
          break;

        case "double":
          dotDataType = false;
          dbDataType = includeLength ? "float(53)" : "float"; // SQL Server could define this with p as float(53).
          break;

        // float(24) is the 4-byte single-precision form, matching a .NET float.
        case "float":
          dotDataType = false;
          dbDataType = includeLength ? "float(24)" : "float";
          break;

        case "guid":
          dotDataType = false;
          dbDataType = "uniqueidentifier";
          break;

        case "int16":
          dotDataType = false;
          dbDataType = "smallint";
          break;

        // Unsigned types use numeric with just enough digits for their maximum: 65535 needs 5,
        // 4294967295 needs 10 and 18446744073709551615 needs 20.
        case "uint16":
          dotDataType = false;
          dbDataType = includeLength ? "numeric(5, 0)" : "numeric";
          break;

        case "int32":
          dotDataType = false;
          dbDataType = "int";
          break;

        case "uint32":
          dotDataType = false;
          dbDataType = includeLength ? "numeric(10, 0)" : "numeric";
          break;

        case "int64":
          dotDataType = false;
          dbDataType = "bigint";
          break;

        case "uint64":
          dotDataType = false;
          dbDataType = includeLength ? "numeric(20, 0)" : "numeric";
          break;

        case "sbyte":
          dotDataType = false;
          dbDataType = "smallint"; // Lowest not unsigned datatype. Note: "tinyint" is unsigned.
          break;

        // The type name null is mapped like string, to varchar.
        case "string":
        case "null":
          dotDataType = true;
          dbDataType = "varchar";
          break;

        case "timespan":
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenspr080",
            $"Unsupported .NET data type {column.DotnetDataType} on SQL Server for {tableName}.{column.Name}.",
            $"Use a supported data type since as int64 to store the number of ticks in the timespan.");

        case "object":
          throw new DraritixSystemException(owner, executionOptions, "itgenspr008", $"Unsupported .NET data type {column.DotnetDataType} on SQL Server for {tableName}.{column.Name}.");

        // A missing type name reaches this case rather than default.
        case null:
          throw new DraritixSystemException(owner, executionOptions, "itgenspr081", $"Unsupported .NET data type {column.DotnetDataType} on SQL Server for {tableName}.{column.Name}.");

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenspr009", $"Unmapped .NET data type {column.DotnetDataType} on SQL Server for {tableName}.{column.Name}.");
      }

      // Suffixes are built only when includeLength is true. Otherwise the bare name is returned,
      // e.g. varchar or numeric.
      if (dotDataType && includeLength)
      {
        StringBuilder dataTypeBuilder = new(64);

        dataTypeBuilder.Append(dbDataType);

        if (column.DotnetDataType == "char" || column.DotnetDataType == "string" || column.DotnetDataType == "null" || column.DotnetDataType == "byte[]")
        {
          dataTypeBuilder.Append('(');

          // A missing, zero or above-8000 length becomes MAX, 8000 being the largest sized varchar
          // and varbinary. For example, 255 gives varchar(255) and 9000 gives varchar(MAX).
          if (column.MaximumLengthCharacters is null ||
              column.MaximumLengthCharacters == 0 ||
              column.MaximumLengthCharacters > 8000)
          { // Unlimited length.
            dataTypeBuilder.Append("MAX");
          }
          else
          {
            dataTypeBuilder.Append(column.MaximumLengthCharacters);
          }

          dataTypeBuilder.Append(')');
        }
        else
        {
          short precision;
          short scale;

          // For decimal, precision and scale must come as a pair; either one alone throws.
          if (column.Precision is null && column.Scale is not null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenspr003", $"Both of precision and scale must be specified when one of them is present. Precision is null for column '{tableName}.{column.Name}', but scale is specified.");
          }

          if (column.Scale is null && column.Precision is not null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenspr077", $"Both of precision and scale must be specified when one of them is present. Scale is null for column '{tableName}.{column.Name}', but precision is specified.");
          }

          // When both are given, they pass through RangeCalculator.ClampRange with limits of 38,
          // the largest numeric precision SQL Server allows.
          if (column.Precision is not null && column.Scale is not null)
          { // Both of precision and scale are specified.
            (precision, scale) = RangeCalculator.ClampRange(column.Precision.Value, column.Scale.Value, 38, 38, false);
          }
          else
          {
            // There are no supplied values for Precision and/or Scale.
            precision = 38;
            // With neither given, the result is numeric(38,5), written without a space after the
            // comma, unlike the unsigned mappings.
            scale = 5;
          }

          dataTypeBuilder.Append('(');
          dataTypeBuilder.Append(precision);
          dataTypeBuilder.Append(',');
          dataTypeBuilder.Append(scale);
          dataTypeBuilder.Append(')');
        }

        dbDataType = dataTypeBuilder.ToString();
      }

      return dbDataType;
    }
    catch (Exception e)
    {
      // Add some context debugging information to the exception before rethrow.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-table-name", tableName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-column-name", column?.Name);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-column-nullable", column?.Nullable);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-column-length", column?.MaximumLengthCharacters);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-column-scale", column?.Scale);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-column-precision", column?.Precision);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-column-datatype", column?.DotnetDataType);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sqlserver-convert-datatype-column-origin", column?.Origin);

      // throw; rethrows the same exception object, keeping its stack trace and the Data entries
      // just added.
      throw;
    }
  }

  /// <summary>
  /// Creates a view from a definition, first dropping an existing view of that name when
  /// replaceWhenExists is set. rowsAffected is -1 on every path that returns.
  /// </summary>
  public override ActionResultStatus MaintainView(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedViewName, string viewDefinition, bool replaceWhenExists, out long rowsAffected)
  {
    // The trace is written before the arguments are validated, so it also appears for a call that
    // then throws.
    if (replaceWhenExists)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Replace definition of view '" + nonStandardizedViewName + "'.", "itgenspr104");
    }
    else
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Define view '" + nonStandardizedViewName + "'.", "itgenspr105");
    }

    if (string.IsNullOrEmpty(nonStandardizedViewName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr013", "View name is missing.");
    }

    if (string.IsNullOrEmpty(viewDefinition))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenspr014", "View definition is missing.");
    }

    // Execute statements.
    if (IsOpened)
    {
      rowsAffected = -1;
      var result = ActionResultStatus.Successful;

      bool success = true;

      var standardizedViewName =
        GetStandardizedIdentifier(owner, executionOptions, nonStandardizedViewName, true);

      var standardizedEscapedViewName =
        GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedViewName, false);

      // The lock key is DdlLockPrefix plus the standardized view name, so calls for the same view
      // run one at a time.
      using (KeyedLock.Enter(DdlLockPrefix + standardizedViewName))
      {
        if (replaceWhenExists)
        {
          StringBuilder sbDrop = new (512);
          // object_id with type 'v' finds only views, so the drop runs only when a view of that
          // name exists.
          sbDrop.AppendLineWindows($"if object_id(" + AsTextLiteral(standardizedViewName) + ",'v') is not null");
          sbDrop.AppendLineWindows($"drop view " + standardizedEscapedViewName + "");

          string ddlDrop = sbDrop.ToString();

          result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, ddlDrop, null, standardizedViewName).Item1;

          success =
            result.IsSuccessState();
        }

        // When the drop fails, the create is skipped and the drop's status is returned.
        if (success)
        {
          // The statement is create view and the escaped name, a line break, as, a line break,
          // then the definition exactly as given.
          StringBuilder sbCreate = new (512);
          sbCreate.Append("create view ");
          sbCreate.AppendLineWindows(standardizedEscapedViewName);
          sbCreate.AppendLineWindows("as");
          sbCreate.Append(viewDefinition);

          string ddlCreate = sbCreate.ToString();

          // Execute statements.
          result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, ddlCreate, null, standardizedViewName).Item1;
        }
      }

      return result;
    }

    // When the provider is not open nothing is executed, and the call reports Error.
    DraritixTrace.WriteLine(owner, executionOptions, "Maintain view not possible since provider not open.", "itgenspr123");

    rowsAffected = -1;
    return ActionResultStatus.Error;
  }
}
