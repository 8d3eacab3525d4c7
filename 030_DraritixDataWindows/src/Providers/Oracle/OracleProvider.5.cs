/*
 * Maintains Oracle schema objects and maps column metadata in both directions for the provider.
 * The DDL methods check their arguments, reject catalog and schema names, and build SQL or PL/SQL
 * text. They run it through PassthroughSqlAction and return the status in Item1. Each one locks
 * the interned string "ddl" plus the standardized name. Callers in the same process that work on
 * the same table, view or column name therefore run one at a time. ConvertToDatabaseDatatype and
 * FixWrongMetadataColumnDataType translate between .NET type names and Oracle column types, with
 * their precision and scale.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Oracle;
using Draritix.Data.Windows.Providers.Oracle.OracleClient;
using Draritix.Data.Windows.Providers.Oracle.OracleClient.Implementation;
using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Windows.Providers.Oracle
{
    /// <summary>
    /// Oracle database provider.
    /// </summary>
    public partial class OracleProvider
      : AnsiSqlProviderBaseAutoResolve
    {
        /// <summary>
        /// Indicates whether the table exists and drops it if it does.
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="nonStandardizedCatalogName">Name as used in FROM-statement - may be null if not supported by this connection.</param>
        /// <param name="nonStandardizedSchemaName">Name as used in FROM-statement.</param>
        /// <param name="nonStandardTableName">Name as used in FROM-statement.</param>
        /// <param name="sqlExecutionStep">The step being executed.</param>
        /// <returns>
        /// Gives information about the status of the action performed.
        /// </returns>
        public override ActionResultStatus EnsureTableDropped(GlobalState owner, ExecutionOptions executionOptions, string nonStandardizedCatalogName, string nonStandardizedSchemaName, string nonStandardTableName, SqlExecutionStep sqlExecutionStep)
        {
            // The table name is the one required name; the connection only takes plain table
            // names, so any catalog or schema name is rejected below.
            if (String.IsNullOrEmpty(nonStandardTableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora110", "Table name is missing.");
            }

            if (!String.IsNullOrEmpty(nonStandardizedCatalogName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora139", "Oracle Native does not support catalogs.", catalog: nonStandardizedCatalogName);
            }

            if (!String.IsNullOrEmpty(nonStandardizedSchemaName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora140", "Oracle Native does not support schemas.", schema: nonStandardizedSchemaName);
            }

            // When the provider is not open, no SQL is sent: a warning is traced and
            // FailureNonSpecific is returned.
            if (IsOpened)
            {
                // The standardized name is matched against user_tables.table_name and used as the
                // lock key. The escaped form goes into the drop statement itself.
                var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardTableName);

                var escapedStandardizedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);

                var sbSql = new StringBuilder(512);

                // The anonymous PL/SQL block counts matching rows in user_tables, so only tables
                // owned by the connected user are seen. It drops the table only when the count is
                // not zero, so calling it for a table that does not exist does nothing.
                sbSql.AppendLine(@"declare");
                sbSql.AppendLine(@"  l_cnt pls_integer;");
                sbSql.AppendLine(@"begin");
                sbSql.AppendLine(@"  select count(*)");
                sbSql.AppendLine(@"  into   l_cnt");
                sbSql.AppendLine(@"  from   user_tables");
                // Single quotes are doubled so the name stays inside the SQL literal; for example
                // O'X becomes 'O''X'.
                sbSql.AppendLine(@"  where  table_name='" + standardizedTableName?.Replace("'", "''") + @"';");
                sbSql.AppendLine(@"  if l_cnt != 0");
                sbSql.AppendLine(@"  then");
                // DDL cannot appear directly in a PL/SQL block, so the drop runs through execute
                // immediate. The escaped name sits inside a string literal, so its quotes are
                // doubled. "cascade constraints" also removes foreign keys in other tables that
                // reference this table.
                sbSql.AppendLine(@"    execute immediate 'drop table ' || '" + escapedStandardizedTableName?.Replace("'", "''") + @"' || ' cascade constraints';");
                sbSql.AppendLine(@"  end if;");
                sbSql.AppendLine(@"end;");

                var sql = sbSql.ToString();

                // Interning makes equal strings the same object, so every caller locking "ddl"
                // plus this name in the process shares one monitor. MaintainView and
                // EnsureColumnExists use the same key format.
                lock (string.Intern("ddl" + standardizedTableName))
                {
                    var result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sql, null, standardizedTableName);

                    return result.Item1;
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Ensure table dropped not possible since provider not open.", "itgenora162", loggingLevel: LoggingLevel.Warning);

                return ActionResultStatus.FailureNonSpecific;
            }
        }

        /// <summary>
        /// Indicates whether a column exists and when not it adds it.
        ///
        /// PAY ATTENTION!
        /// Call ClearFieldsCache first!
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="nonStandardizedCatalogName">Name as used in FROM-statement - may be null if not supported by this connection.</param>
        /// <param name="nonStandardizedSchemaName">Name as used in FROM-statement.</param>
        /// <param name="nonStandardizedTableName">Name as used in FROM-statement.</param>
        /// <param name="column">Column specification.</param>
        /// <param name="sqlExecutionStep">The step being executed.</param>
        /// <returns>
        /// Gives information about the status of the action performed.
        /// </returns>
        public override ActionResultStatus EnsureColumnExists(GlobalState owner, ExecutionOptions executionOptions, string nonStandardizedCatalogName, string nonStandardizedSchemaName, string nonStandardizedTableName, ColumnSpecification column, SqlExecutionStep sqlExecutionStep)
        {
            // Unlike the drop and view methods, this method does not check IsOpened.
            if (column == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora032", "Column missing.");
            }

            if (String.IsNullOrEmpty(nonStandardizedTableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora033", "Table name missing.");
            }

            if (!String.IsNullOrEmpty(nonStandardizedCatalogName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora141", "Oracle Native does not support catalogs.", catalog: nonStandardizedCatalogName);
            }

            if (!String.IsNullOrEmpty(nonStandardizedSchemaName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora142", "Oracle Native does not support schemas.", schema: nonStandardizedSchemaName);
            }

            var nonStandardizedColumnName = column.Name;

            var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName);

            var standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName);

            var parameterCatalog = new ParameterList();
            var parameterCounter = 0;

            var exists = false;

            // The table lock is taken first, then the column lock. Both keys share the "ddl"
            // prefix, so a column and a table with the same standardized name share a monitor.
            lock (string.Intern("ddl" + standardizedTableName))
            {
                lock (string.Intern("ddl" + standardizedColumnName))
                {
                    // Stays Unknown if the statement sequence is empty.
                    var result = ActionResultStatus.Unknown;

                    try
                    {
                        // GetColumnCreationStatements is an iterator. Its body, including the data
                        // type conversion, runs only while this loop enumerates it. That happens
                        // inside the locks and the try block, so conversion exceptions still reach
                        // the finally.
                        foreach (var sql in GetColumnCreationStatements(owner,
                                                                        executionOptions,
                                                                        sqlExecutionStep,
                                                                        standardizedTableName,
                                                                        column,
                                                                        parameterCounter,
                                                                        !exists,
                                                                        true))
                        {
                            // Each statement gets the same empty parameter list. The
                            // "table.column" text is passed to PassthroughSqlAction alongside the
                            // SQL.
                            result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sql, parameterCatalog, standardizedTableName + "." + standardizedColumnName).Item1;

                            // The first statement that does not succeed ends the loop, and its
                            // status is returned without running the rest.
                            if (!result.IsSuccessState())
                            {
                                return result;
                            }
                        }
                    }
                    finally
                    {
                        // Runs on success, failure and exception alike, so cached field metadata
                        // for the table is discarded after every attempt to change it.
                        ClearFieldsCache(owner, executionOptions, sqlExecutionStep, standardizedTableName);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Gets prefix for deletion since not all databases support it - like MySQL - DELETE TOP 1 FROM tablename.
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="queryObject">Object to delete.</param>
        /// <returns>Prefix to be used before a delete-statement.</returns>
        protected override string GetSqlPrefixDelete(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
        {
            // The prefix is the bare word "delete" in every case. When a row limit is requested,
            // it is not expressed in the prefix and a warning is traced instead.
            if (queryObject is null || queryObject.NumberOfRows == 0)
            {
                return "delete";
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Not able to filter on maximum number of rows to delete on Oracle.", "itgenora122", loggingLevel: LoggingLevel.Warning);

            return "delete";
        }

        /// <summary>
        /// Gets a SQL parameter name which adheres to the database specification for allowed characters and length.
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="name">Name.</param>
        /// <param name="parameterCounter">Counter of parameter.</param>
        /// <param name="prefixBindVariable">Optional prefix for the bind variable.</param>
        /// <returns>
        /// Parameter name.
        /// </returns>
        protected override string GetSqlParameterName(GlobalState owner, ExecutionOptions executionOptions, string name, int parameterCounter, string prefixBindVariable = null)
        {
            // A dollar sign is replaced with "x" before the name goes into the parameter. A null
            // name stays null, and interpolation renders it as empty.
            name = name?.Replace("$", "x");

            // The counter comes before the name, so two parameters built from the same column name
            // with different counters still get distinct names. The bind variable prefix falls
            // back to PrefixBindVariableNormal when none is given.
            var result = $"{SqlPrefixParameter}{prefixBindVariable ?? PrefixBindVariableNormal}{parameterCounter}{name}";

            string res;
            
            var maximumLength = GetSqlIdentifierMaximumLength(owner, executionOptions);

            // Names longer than the identifier maximum of the database are shortened with
            // CutOutWithEllipsis using "_". Shorter names are returned unchanged.
            if (result.Length > maximumLength)
            {
                res = result.CutOutWithEllipsis(maximumLength, "_");
            }
            else
            {
                res = result;
            }

            return res;
        }

        /// <summary>
        /// Gets the SQL to ensure an index exists.
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="sqlExecutionStep">The step being executed.</param>
        /// <param name="tableName">Table name.</param>
        /// <param name="index">Index definition.</param>
        /// <param name="parameterCounter">Counter of parameter.</param>
        /// <returns>Query.</returns>
        private string GetIndexExistenceScript(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, IndexSpecification index, ref ParameterList parameterCounter)
        {
            if (index == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora034", "Index missing.");
            }

            if (String.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora035", "Table name missing.");
            }

            // The standardized table and index names go to the existence check, and the escaped
            // forms go into the CREATE INDEX text.
            var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, tableName);

            var indexName = GetStandardizedIdentifier(owner, executionOptions, index.Name);

            var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);

            var escapedIndexName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, indexName);

            var sqlCreateIndex = OracleProviderUtility.GetCreateIndexStatement(index, escapedIndexName, escapedTableName);

            // The CREATE INDEX statement becomes a varchar2 SQL literal so the check statement can
            // carry it as text and run it only when the index is missing.
            var sqlCreateIndexAsSqlText = ValueAsSqlValue(owner, executionOptions, sqlCreateIndex, "varchar2");

            var result = OracleProviderUtility.GetCheckIndexStatement(standardizedTableName, indexName, sqlCreateIndexAsSqlText);

            return result;
        }

        /// <summary>
        /// Yields exactly one statement: a check-and-add script that adds the column only when it
        /// is not yet on the table.
        /// </summary>
        private IEnumerable<string> GetColumnCreationStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string standardizedTableName, ColumnSpecification column, int parameterCounter, bool addColumn, bool addPlSqlPreamble)
        {
            var standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, column.Name);

            var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);

            var escapedColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedColumnName);

            // The standardized table name is also used in the error text when the column type
            // cannot be mapped.
            var originalDatabaseDataTypeDefinition = ConvertToDatabaseDatatype(owner, executionOptions, standardizedTableName, column);

            var sqlAddColumn = OracleProviderUtility.GetAddColumnStatement(escapedTableName, escapedColumnName, originalDatabaseDataTypeDefinition);

            // The ALTER statement is turned into a varchar2 literal so the PL/SQL check can run it
            // dynamically.
            var sqlAddColumnAsSqlText = ValueAsSqlValue(owner, executionOptions, sqlAddColumn, "varchar2");

            yield return OracleProviderUtility.GetAddColumnStatementWithCheck(standardizedTableName, standardizedColumnName, sqlAddColumnAsSqlText);
        }

        /// <summary>
        /// Converts the data type to database data type.
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="tableName">Table name.</param>
        /// <param name="column">Definition of the column.</param>
        /// <param name="includeLength">Whether to include the length. True when just created.</param>
        /// <returns>
        /// Database specific data type.
        /// </returns>
        public override string ConvertToDatabaseDatatype(GlobalState owner, ExecutionOptions executionOptions, string tableName, ColumnSpecification column, bool includeLength)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora038", "Table name missing.");
            }

            if (column == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora039", "Column specification missing.");
            }

            try
            {
                // Matching is on the exact lowercase .NET type name. For example "Int32" is not
                // matched and falls through to the unmapped-type exception.
                var result = column.DotnetDataType switch
                             {
                                 "boolean"           => @"char",
                                 "byte"              => includeLength ? "raw(1)" : "raw",
                                 "byte[]"            => (column.MaximumLengthCharacters == null || column.MaximumLengthCharacters == 0 || column.MaximumLengthCharacters > 4000) ? "blob" : (column.MaximumLengthCharacters == 1 ? "char" : "varchar2"),
                                 "char"              => @"char",
                                 "datetime"          => @"date",
                                 "decimal"           => (column.Precision != null || column.Scale != null) ? "number" : "number",
                                 "double"            => @"double precision",
                                 "float"             => @"real",
                                 "guid"              => @"varchar2(32)",
                                 "int16"             => includeLength ? @"number(5,0)" : "number",
                                 "uint16"            => includeLength ? @"number(6,0)" : "number",
                                 "uint32" or "int32" => includeLength ? @"number(10,0)" : "number",
                                 "int64"             => includeLength ? @"number(19,0)" : "number",
                                 "uint64"            => includeLength ? @"number(20,0)" : "number",
                                 "sbyte"             => includeLength ? @"number(5,0)" : "number",
                                 "null" or "string"  => (column.MaximumLengthCharacters == null || column.MaximumLengthCharacters == 0 || column.MaximumLengthCharacters > 4000) ? "clob" : "varchar2",
                                 "object" or "timespan" or "datetimeoffset" => throw new DraritixSystemException(owner,
                                                                                                                  executionOptions,
                                                                                                                  "itgenora040",
                                                                                                                  "Unsupported .NET data type " + column.DotnetDataType + " on Oracle for " + tableName + "." + column.Name + "."),
                                 _ => throw new DraritixSystemException(owner,
                                                                         executionOptions,
                                                                         "itgenora041",
                                                                         "Unmapped .NET data type " + column.DotnetDataType + " on Oracle for " + tableName + "." + column.Name + ".")
                             };

                // Only a bare "char", "varchar2" or "number" gets sizes appended here, and only
                // when includeLength is true. Types that already carry sizes, such as
                // "number(10,0)" for int32 or "raw(1)", pass through unchanged, and so do clob and
                // blob.
                switch (result)
                {
                    case "char" or "varchar2" or "number" when includeLength:
                        {
                            var sb = new StringBuilder(64);

                            sb.Append(result);

                            // Examples: a string of length 100 becomes "varchar2(100)". A byte[]
                            // of length 1 becomes "char(1)", and a boolean becomes "char(1)".
                            if (column.DotnetDataType == "string" || column.DotnetDataType == "byte[]")
                            {
                                sb.Append('(');
                                sb.Append(column.MaximumLengthCharacters);
                                sb.Append(')');
                            }
                            else if (column.DotnetDataType == "boolean")
                            {
                                sb.Append("(1)");
                            }

                            // Precision and scale must be given together; supplying only one of
                            // them throws itgenora042.
                            if (column.Precision != null || column.Scale != null)
                            {
                                if (column.Precision == null || column.Scale == null)
                                {
                                    throw new DraritixSystemException(owner, executionOptions, "itgenora042", "Scale or precision is null for column '" + tableName + "." + column.Name + "'.");
                                }

                                // Precision is capped at 38. For example, decimal with precision
                                // 50 and scale 2 becomes "number(38,2)".
                                var useableLength = (short)Math.Min(column.Precision.Value, 38);

                                sb.Append('(');
                                sb.Append(useableLength);
                                sb.Append(',');
                                sb.Append(column.Scale);
                                sb.Append(')');
                            }

                            result = sb.ToString();

                            break;
                        }
                }

                return result;
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-table-name", tableName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-name", column?.Name);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-nullable", column?.Nullable);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-length", column?.MaximumLengthCharacters);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-scale", column?.Scale);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-precision", column?.Precision);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-datatype", column?.DotnetDataType);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-convert-datatype-column-origin", column?.Origin);

                throw;
            }
        }

        /// <summary>
        /// Since some database systems have columns with wrong metadata these need to be corrected.
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="dotnetDataType">.NET data type retrieved from database.</param>
        /// <param name="databaseDataType">Database data type retrieved from database.</param>
        /// <param name="originalPrecision">Called precision.</param>
        /// <param name="originalScale">Called scale.</param>
        /// <param name="originalNullable">Called nullable.</param>
        /// <param name="columnName">Called column name.</param>
        /// <returns>Corrected metadata.</returns>
        protected override (short? precision, short? scale, bool nullable) FixWrongMetadataColumnDataType(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType, string databaseDataType, short? originalPrecision, short? originalScale, bool originalNullable, string columnName)
        {
            // Starts from the metadata read from the database and returns corrected values.
            // Nullable is passed through unchanged.
            short? precision = originalPrecision;
            short? scale = originalScale;
            var nullable = originalNullable;

            // A precision of 38 is treated as unspecified, and so is a scale of 127 below.
            if (originalPrecision == 38)
            {
                precision = null;
            }

            if (originalScale == 127)
            {
                scale = null;
            }

            // Integer types always get scale 0 at this point. The last step then turns that 0 into
            // null when precision is null.
            if (DatabaseDataType.IsIntegerType(databaseDataType))
            {
                scale = 0;
            }

            // A float type with a precision keeps its original scale. A float type without one
            // loses both precision and scale.
            if (DatabaseDataType.IsFloatType(databaseDataType))
            {
                if (precision != null)
                {
                    scale = originalScale;
                    dotnetDataType = "decimal";
                    databaseDataType = "number";
                }
                else
                {
                    precision = null;
                    scale = null;
                }
            }

            // The comparison uses the original scale, not the adjusted one. For example, precision
            // 5 with original scale 127 ends with scale 5.
            if (precision != null && precision < originalScale)
            {
                scale = precision;
            }

            // Trace: a column reported with precision 38 and scale 0 loses its precision at the
            // first step, so the scale 0 is dropped here too and the result is (null, null,
            // nullable).
            if (precision == null && scale == 0)
            {
                scale = null;
            }

            return (precision, scale, nullable);
        }


        /// <summary>
        /// Maintains the view.
        /// </summary>
        /// <param name="owner">The governing object.</param>
        /// <param name="executionOptions">The options for this specific execution.</param>
        /// <param name="sqlExecutionStep">The step being executed.</param>
        /// <param name="nonStandardizedViewName">View name.</param>
        /// <param name="viewDefinition">View definition.</param>
        /// <param name="replaceWhenExists">Whether to replace or do nothing if view exists.</param>
        /// <param name="rowsAffected">The number of rows affected.</param>
        /// <returns>Result status.</returns>
        public override ActionResultStatus MaintainView(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedViewName, string viewDefinition, bool replaceWhenExists, out long rowsAffected)
        {
            if (replaceWhenExists)
            {
                // The debug trace is written before the arguments are validated, so it appears
                // even for calls that then throw.
                DraritixTrace.WriteLine(owner, executionOptions, "Replace definition of view '" + nonStandardizedViewName + "'.", "itgenora123", loggingLevel: LoggingLevel.Debug);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Define view '" + nonStandardizedViewName + "'.", "itgenora124", loggingLevel: LoggingLevel.Debug);
            }

            if (String.IsNullOrEmpty(nonStandardizedViewName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora043", "View name is missing.");
            }

            if (String.IsNullOrEmpty(viewDefinition))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora044", "View definition is missing.");
            }

            // rowsAffected is set to -1 on every path that returns. The database reports no row
            // count for DDL.
            if (IsOpened)
            {
                rowsAffected = -1;

                var result = ActionResultStatus.Success;

                var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedViewName);

                var escapedTableName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);

                // Uses the same "ddl" plus name key as the table methods, so creating a view waits
                // for DDL in this process on a table of the same standardized name.
                lock (string.Intern("ddl" + standardizedTableName))
                {
                    var sbSql = new StringBuilder(512);

                    // Without replacement, a plain "create view" is sent, and an existing view is
                    // not checked for first. The database's answer comes back as the status from
                    // PassthroughSqlAction.
                    if (replaceWhenExists)
                    {
                        sbSql.Append(@"create or replace view ");
                    }
                    else
                    {
                        sbSql.Append(@"create view ");
                    }

                    sbSql.AppendLine(escapedTableName);
                    sbSql.AppendLine(@"as");
                    // The definition is appended as given, after "as" on its own line, for example
                    // "create view V" then "as" then "select ...".
                    sbSql.Append(viewDefinition);

                    var sql = sbSql.ToString();

                    result = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sql, null, standardizedTableName).Item1;
                }

                return result;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Maintain view not possible since provider not open.", "itgenora163", loggingLevel: LoggingLevel.Warning);

                rowsAffected = -1;

                return ActionResultStatus.FailureNonSpecific;
            }
        }

        /// <summary>
        /// A second name for the rowCounter field: reads and writes go straight to it, with no
        /// checks.
        /// </summary>
        private int SequenceNumber
        {
            get
            {
                return rowCounter;
            }
            set
            {
                rowCounter = value;
            }
        }
    }
}
