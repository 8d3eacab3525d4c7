/*
 * Supplies the MySQL and MariaDB answers that the shared ANSI provider base asks for, and builds
 * the statements it runs against such a server. Server facts come from single-value queries. The
 * host name is fetched once under a lock and then cached, while the version text is queried on
 * each call. The naming rules work together: lowercase letters, digits, underscore and dollar
 * sign, at most 64 characters, lowercase recommended and no catalog level. Column drops are built
 * as a script that checks information_schema before it acts and runs under keyed locks. The DDL
 * lock statements use server-side named locks scoped to the current database, so coordination
 * reaches across connections.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Draritix.Data.Providers.MySql
{
    /// <summary>
    /// .NET provider for MySQL and its fork MariaDB.
    ///
    /// Uses the Oracle MySql.Data.MySqlClient provider for both products,
    /// as MariaDB keeps the wire protocol and the commonly needed attribute
    /// sets.
    /// </summary>
    public partial class MySqlProvider
      : AnsiSqlProviderBase
    {
        /// <summary>
        /// Date at which the provider was first made available.
        /// </summary>
        static readonly DateTime DRIVER_CREATED_ON = new DateTime(2018, 12, 28);
        /// <summary>
        /// Date at which maintenance, status and lineage was last reviewed.
        /// </summary>
        static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 12, 3);

        /// <summary>
        /// Technical terms in MySQL and MariaDB solutions, explained in business
        /// language with pitfalls for reading the catalogue and writing statements.
        /// </summary>
        static readonly ProviderGlossary MySqlGlossary = new ProviderGlossary(new ProviderGlossaryTerm[] {
            new ProviderGlossaryTerm(
                "Server",
                "One running MySQL or MariaDB program, reached over the network on a host and port (3306 by default), holding one or more databases.",
                "A connection goes to one server, identified by its host name or address and its port. The server keeps the user accounts and their rights, the settings that apply to every session and the databases with their tables. MySQL and MariaDB share their origin and most of their language, which is why one driver serves both, but their release lines and some types and functions differ. The version a server reports, such as 8.4.13 or 11.8.10-MariaDB, tells which product it is."),
            new ProviderGlossaryTerm(
                "Database",
                "A named collection of tables, views and routines on a server; MySQL uses the words database and schema for the same thing.",
                "Where other platforms put schemas inside a database, MySQL has one level: the database is the schema. A statement can name a table of another database as database.table, provided the account has the right. UniversalSQL shows each database the account can see as a partition, and the database named in the connection string is the one used by default; tables of the other databases are reached by selecting their partition."),
            new ProviderGlossaryTerm(
                "Table",
                "The place where rows are stored, with a fixed list of columns, each of a data type, and optionally keys, indexes and a comment.",
                "A table belongs to one database and is stored by a storage engine. Its columns are listed in the information schema together with their declared type, whether they may be empty, a default and a comment. The comment of a table and of its columns is the place where a designer documents what they hold. A table can also be partitioned internally by the server, which is invisible to a query and unrelated to the partitions of UniversalSQL."),
            new ProviderGlossaryTerm(
                "Storage Engine",
                "The part of the server that stores and reads the rows of a table; InnoDB is the default, others are MyISAM, Aria and MEMORY.",
                "Each table names its engine, and the engine decides what the table can do. InnoDB, the default for many years, supports transactions, row locks and enforced foreign keys, and undoes a failed statement completely. MyISAM and the Aria engine of MariaDB have no transactions: a statement that fails halfway keeps the rows it already wrote, and foreign keys are accepted but not checked. MEMORY keeps its rows only until the server stops. The engine of a table is listed in information_schema.tables."),
            new ProviderGlossaryTerm(
                "Primary Key and Auto Increment",
                "The column or columns that identify a row uniquely; an auto increment column gets the next number from the server when a row is inserted.",
                "A primary key is unique and never empty, and InnoDB stores the rows in its order. A table may also have unique keys besides it. A column marked auto_increment is filled by the server when an insert leaves it out, which is the usual way to number rows. Since MySQL 8.0.30 a server can add an invisible primary key named my_row_id to a table created without one; it does not show in a select of all columns. UniversalSQL reads the primary and unique keys from the catalogue of the server."),
            new ProviderGlossaryTerm(
                "Foreign Key",
                "A rule that the values of columns of one table must exist in a key of another table, checked by InnoDB on every change.",
                "A foreign key ties a child table to a parent table, for instance order lines to orders, and can say what happens to the children when the parent is deleted or its key changes. InnoDB enforces it, but a session can switch the check off with foreign_key_checks = 0 and load rows without a parent, which leaves no trace. The engines without transactions only record the declaration. UniversalSQL reads the foreign keys from the catalogue and treats them as declared."),
            new ProviderGlossaryTerm(
                "View",
                "A stored query that can be read like a table; a simple view on one table can also be changed, a view with grouping or a union cannot.",
                "A view keeps no rows of its own: reading it runs its query. Whether a view can be changed depends on that query, and information_schema.views tells it in the column is_updatable. A view that groups, uses distinct, a union or an aggregate can only be read. Views are often used to give an account access to part of a table, or to give a stable name to a join."),
            new ProviderGlossaryTerm(
                "Stored Routine",
                "A procedure or function written in SQL and stored in a database, run on the server with call or inside a statement.",
                "Procedures are started with a call statement and can return result sets and output parameters; functions return one value and can be used in a select. MySQL has no packages to group routines. The text of a routine can only be read by its definer or an account with broad rights; others see its name and parameters only. UniversalSQL lists the routines of a database with their parameters."),
            new ProviderGlossaryTerm(
                "Character Set and Collation",
                "The character set decides which characters a text column can hold; the collation decides how texts compare and sort, for instance with or without case.",
                "Modern servers use utf8mb4, which holds every Unicode character including emoji; older tables may still be in latin1 or in the three-byte utf8mb3. A collation belongs to one character set. The default of MySQL 8 and later, utf8mb4_0900_ai_ci, ignores case and accents, so 'Foo' and 'foo' are equal in a where clause and fall in one group. MariaDB 11.5 and later default to a uca1400 collation that behaves alike. Binary collations, such as utf8mb4_0900_bin, compare exactly."),
            new ProviderGlossaryTerm(
                "SQL Mode",
                "A setting of the server or session that changes how strictly MySQL checks values and how it reads quotes and backslashes.",
                "The SQL mode is a list of switches. STRICT_TRANS_TABLES refuses a value that does not fit instead of storing a truncated one. NO_ZERO_DATE refuses the date 0000-00-00. ANSI_QUOTES makes double quotes name an object instead of a text, and NO_BACKSLASH_ESCAPES makes a backslash an ordinary character. Two servers with the same data can thus behave differently on the same statement; the mode in effect is shown by select @@sql_mode."),
            new ProviderGlossaryTerm(
                "Timestamp and Datetime",
                "Two types for a moment: a timestamp is stored in UTC and shown in the time zone of the session; a datetime is stored and shown as written.",
                "A timestamp is converted from the time zone of the session to UTC on writing and back on reading, so the same row reads differently in a session with another time zone. Its range ends in 2038 on MySQL and in 2106 on recent MariaDB. A datetime keeps exactly the value written, from the year 1000 to 9999, without any time zone. Both accept fractions of a second when declared with a precision, as in datetime(6) for microseconds; without it, fractions are dropped."),
            new ProviderGlossaryTerm(
                "Unsigned Integer",
                "An integer column that only holds zero and positive numbers, which doubles the largest value, such as 0 to 255 for a tinyint unsigned.",
                "MySQL offers tinyint, smallint, mediumint, int and bigint, each signed or unsigned. A bigint unsigned reaches 18446744073709551615, beyond the largest signed 64-bit number. The attribute is common for counters and keys. On decimal and floating point types it is deprecated since MySQL 8.0.17: there it only forbids negative values."),
            new ProviderGlossaryTerm(
                "Boolean and Bit",
                "MySQL has no real boolean: boolean means tinyint(1), holding 0 or 1. A bit(n) column holds a row of n bits, read as a number.",
                "A column declared boolean is stored as tinyint(1), and true and false are the numbers 1 and 0; any other small number fits as well. A bit column of length 1 is often used as a flag, while a longer one, such as bit(8), holds a number written in bits, as b'00000101' for five."),
            new ProviderGlossaryTerm(
                "Enum and Set",
                "Column types with a fixed list of allowed text values: an enum holds one value of the list, a set any combination of them.",
                "The allowed values are part of the column definition, as in enum('open','closed'), and can be read from the column type in the information schema. An enum stores one of them; a set stores several, written separated by commas, such as 'a,b'. The list is in effect a code list; adding a value requires changing the table."),
            new ProviderGlossaryTerm(
                "JSON",
                "A column type for documents in JavaScript Object Notation, checked on writing and searchable with JSON functions and paths.",
                "MySQL stores a JSON column in a binary form and refuses a text that is no valid JSON. Functions such as json_extract and the path operators -> and ->> read a part of a document, and json_table turns a document into rows. MariaDB accepts the type name json but stores it as longtext with a check, so the column type reported differs between the two products."),
            new ProviderGlossaryTerm(
                "Spatial and Vector Types",
                "Types for geometry, such as point and polygon, and since MySQL 9.0 and MariaDB 11.7 a vector type for lists of numbers used in AI search.",
                "Spatial columns hold shapes in a coordinate system and are searched with functions such as st_distance and st_contains, often over a spatial index. A vector column holds a fixed number of floating point values, such as an embedding computed by a language model, and is compared with distance functions to find the nearest rows. Both are binary values inside the server and are usually converted to text, such as with st_astext or vector_to_string, to be shown."),
            new ProviderGlossaryTerm(
                "Information Schema",
                "A set of read-only views on every server that describe its databases, tables, columns, keys, routines and users.",
                "The information schema is the standard way to ask a server about itself: information_schema.tables lists the tables with their engine, an estimate of their number of rows and their comment, columns the columns with their types, statistics the indexes and key_column_usage the foreign keys. Every account sees only the objects it has a right on. The performance schema beside it holds figures about the running server, such as the statements executed, when it is switched on."),
            new ProviderGlossaryTerm(
                "Account and Privilege",
                "A user name combined with the hosts it may connect from, with rights granted on the server, a database, a table or a routine.",
                "MySQL identifies an account by user name and host, as in 'report'@'%' for every host, and two accounts with the same name but another host are distinct. Rights such as select, insert or execute are granted per level, and roles bundle them. A connection sees only what its account may see, which explains why a table can exist and yet be missing from the list of another user. Since MySQL 8.4 the old mysql_native_password method of signing in is off by default; caching_sha2_password is the standard."),
            new ProviderGlossaryTerm(
                "MariaDB",
                "A database server that started as a fork of MySQL in 2009 and is largely compatible with it, with release lines of its own.",
                "MariaDB keeps the protocol and most of the SQL of MySQL, so the same clients and this driver work with both. It has added features of its own, such as system-versioned tables, sequences and the types uuid, inet4 and inet6, and differs in details such as the default collation, the handling of json and the absence of performance_schema.processlist. A version string containing MariaDB tells the two apart; the long-term releases are 10.11, 11.4, 11.8 and 12.3.") });

        protected override string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            // This unlocked check lets the common case, a name already loaded, skip the lock
            // entirely.
            if (!hostNameLoaded)
            {
                lock (hostNameLock)
                {
                    // Checked again inside the lock because a second thread may have waited here
                    // while the first one loaded the name. Without this check it would query the
                    // server a second time.
                    if (!hostNameLoaded)
                    {
                        // Whatever the scalar query yields, converted to a string, is what all
                        // later calls return.
                        cachedHostName = DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, "select /* itgenmsr027 */ @@hostname", null, "dual"));

                        // This flag is set only after the query succeeded. If RetrieveSimpleScalar
                        // throws, the flag stays false and the next call tries the query again.
                        hostNameLoaded = true;
                    }
                }
            }

            return cachedHostName;
        }

        /// <summary>
        /// Returns the full version text as the server reports it, such as 8.4.13 or
        /// 11.8.10-MariaDB. It is queried on every call and not cached.
        /// </summary>
        protected override string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, "select /* itgenmsr028 */ version()", null, "dual"));
        }

        /// <summary>
        /// Cuts the version text before its first hyphen, on the server. For 11.8.10-MariaDB, instr
        /// finds the hyphen at position 8 (positions count from 1), so substr keeps characters 1 to
        /// 7, which gives 11.8.10. The text 8.4.13 has no hyphen and is returned whole.
        /// </summary>
        protected override string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            return DataBasicUtility.ConvertToString(owner, executionOptions, RetrieveSimpleScalar(
                                                                                owner,
                                                                                executionOptions,
                                                                                sqlExecutionStep,
                                                                                connection,
                                                                                "select /* itgenmsr029 */ case when @@version like '%-%' then substr(@@version, 1, instr(@@version, '-') - 1) else @@version end",
                                                                                null,
                                                                                "dual"));
        }

        static readonly GlobalState ambientState = GlobalState.ForAuto("MySqlProvider", "_owner");

        /// <summary>
        /// Version thresholds of MySQL and MariaDB.
        /// </summary>
        static readonly (int Major, int Minor) MySqlVersionThreshold = (8, 0);
        static readonly (int Major, int Minor) MariaDbVersionThreshold = (10, 2);

        /// <summary>
        /// Names of the spatial column types.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<string> SpatialTypeNames = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "geometry", "point", "linestring", "polygon", "multipoint", "multilinestring", "multipolygon", "geometrycollection", "geomcollection"
        };

        /// <summary>
        /// Statement text rules of MySQL: backslash escapes, double-quoted strings and hash comments.
        /// </summary>
        static readonly StatementTextDialect MySqlDialect = new StatementTextDialect()
        {
            BackslashEscapes = true,
            DoubleQuotesAreStrings = true,
            HashComments = true
        };

        /// <summary>
        /// Error numbers a server reports when a statement names something it does not have or may not use.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<int> NonFatalErrorNumbers = new System.Collections.Generic.HashSet<int> { 1142, 1146, 1305, 1370 };

        /// <summary>
        /// Client error numbers reporting that the connection to the server was lost.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<int> ConnectionLostErrorNumbers = new System.Collections.Generic.HashSet<int> { 2006, 2013, 2055 };

        /// <summary>
        /// Besides the letters and the figures, a MySQL identifier may hold the
        /// dollar sign and the underscore.
        /// </summary>
        private static char[] ExtraIdentifierCharacters = new char[] { '_', '$' };

        /// <summary>
        /// Characters allowed anywhere in a generated identifier: lowercase letters, digits,
        /// underscore and dollar sign. Uppercase letters are absent, which fits the lowercase
        /// casing recommended below.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<char> LegalSqlCharacterSet = new System.Collections.Generic.HashSet<char>(
                                                                                                                                     GenericProvider.ALL_LOWERCASE_LETTERS
                                                                                                                                        .Concat(GenericProvider.ALL_DIGITS)
                                                                                                                                        .Concat(ExtraIdentifierCharacters)
                                                                                                                                    );
        /// <summary>
        /// Built from the same three sources as the set above, so it holds the same characters.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<char> LegalSqlFirstCharacterSet = new System.Collections.Generic.HashSet<char>(
                                                                                                                                           GenericProvider.ALL_LOWERCASE_LETTERS
                                                                                                                                              .Concat(GenericProvider.ALL_DIGITS)
                                                                                                                                              .Concat(ExtraIdentifierCharacters)
                                                                                                                                          );

        /// <summary>
        /// Reports a session offset of zero seconds from UTC without querying the server, whatever
        /// time_zone the session has.
        /// </summary>
        protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection)
        {
            return 0;
        }

        /// <summary>
        /// Caps identifier length at 64. A configured base limit can lower the cap but never raise
        /// it. For example, a base value of 128 gives 64, a base value of 30 gives 30, and no base
        /// value gives 64.
        /// </summary>
        public override int GetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Max length of names of attribute names in tables/views.
            return base.SqlIdentifierMaximumLength.HasValue ? Math.Min(64, base.SqlIdentifierMaximumLength.Value) : 64;
        }

        /// <summary>
        /// Returns the shared static set, not a copy. Every caller sees the same instance, so
        /// callers must not change it.
        /// </summary>
        public override ICollection<char> GetLegalSqlCharacters(GlobalState owner, ExecutionOptions executionOptions)
        {
            return LegalSqlCharacterSet;
        }

        public override ICollection<char> GetLegalSqlFirstCharacters(GlobalState owner, ExecutionOptions executionOptions)
        {
            return LegalSqlFirstCharacterSet;
        }

        /// <summary>
        /// Can you use catalogs as part of the full qualified name of a table, e.g. "catalog"."schema"."table"?
        /// MySQL treats an identifier as a database name.
        /// </summary>
        public override bool IsCatalogUsedInFullQualifiedName
        {
            // False because a MySQL name has at most two levels, database.table.
            // EnsureColumnDropped below rejects a catalog name for the same reason.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Are identifier names case sensitive?
        /// </summary>
        public override bool IdentifierNameComparisonIsCaseSensitive
        {
            get
            {
                // The provider reports identifiers as compared without regard to case, so names
                // that differ only in case are treated as one.
                return false;
            }
        }

        public override DatabaseIdentifierNameCasing RecommendedIdentifierCasing
        {
            get
            {
                // Lowercase matches the legal character sets above, which hold no uppercase
                // letters.
                return DatabaseIdentifierNameCasing.Lower;
            }
        }

        /// <summary>
        /// Removes a colunm from a table.
        /// 
        /// Can be used with EnsureFunctionDropped, EnsureIndexDropped and EnsureSequenceDropped
        /// to ensure that prerequisities of content is cleared (dependencies in indices  of tables).
        /// </summary>
        /// <param name="nonStandardizedPartitionCode">Code of the partition to drop from and/or NULL if none.</param>
        /// <param name="nonStandardizedCatalogName">Catalog to drop from and/or NULL if none.</param>
        /// <param name="nonStandardizedSchemaName">Schema to drop from and/or NULL if none.</param>
        /// <param name="nonStandardizedTableName">Non-standardized table name.</param>
        /// <param name="nonStandardizedColumnName">Column to clean up.</param>
        /// <param name="sqlExecutionStep">Entity designed to cooperate in the current execution plan.</param>
        /// <returns>Dropping column has been initiated or not.</returns>
        public override ActionResultStatus EnsureColumnDropped(GlobalState owner, ExecutionOptions executionOptions, string nonStandardizedPartitionCode, string nonStandardizedCatalogName, string nonStandardizedSchemaName, string nonStandardizedTableName, string nonStandardizedColumnName, SqlExecutionStep sqlExecutionStep)
        {
            // The checks run in a fixed order: table name, catalog, schema, then column. A call
            // with several faults therefore reports only the first one met. Each failure throws
            // before any SQL is built or any lock is taken.
            if (string.IsNullOrEmpty(nonStandardizedTableName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr019", "Table name missing."
                );
            }

            // A catalog name cannot be expressed on this driver, so a non-empty one is refused
            // rather than ignored.
            if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr055", "There is no catalog support on the driver."
                   , null, null, nonStandardizedCatalogName
                );
            }

            // A schema name is refused too. The script below always targets the database of the
            // connection through database().
            if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr056", "There is no schema support on the driver."
                   , null, null, nonStandardizedSchemaName
                );
            }

            if (string.IsNullOrEmpty(nonStandardizedColumnName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmsr020", "Column name missing."
                );
            }

            // Standardized names go into the text literals of the information_schema check, the
            // lock key, the label and the cache clear. Escaped names go only into the alter
            // statement, where they stand as identifiers.
            string standardizedTableName  = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedTableName);
            string escapedTableName       = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedTableName);
            string standardizedColumnName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedColumnName);
            string escapedColumnName      = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedColumnName);

            // No bind parameters are used; all values are written into the script text. The
            // builder's capacity of 256 is only an initial size.
            ParameterList parameters = new ParameterList();
            var           returnValue = new System.Text.StringBuilder(256);

            // The drop statement is the text that runs only when the column is found.
            string dropColumnStatement      = $"alter /* itgenmsr037 */ table {escapedTableName} drop column  {escapedColumnName}";
            // The statement becomes an SQL value so that it can be one of the two results of the
            // if() below. The script then chooses a statement as data and executes it.
            string dropColumnStatementValue = ValueAsSqlValue(owner, executionOptions, dropColumnStatement, "varchar2");

            // This harmless select is the statement run when the column is already absent. That
            // makes the drop succeed quietly when repeated on the same column.
            string ignoreValue = ValueAsSqlValue(owner, executionOptions, "select 'STOP' /* itgenmsr030, No action required, nor the next step. */", "varchar2");


            // A leading comment names the table and column in their raw, non-standardized form, so
            // the script can be recognized in logs or server listings.
            returnValue.Append("/* Drop column ");
            returnValue.Append(nonStandardizedTableName);
            returnValue.AppendLine(".");
            returnValue.Append(nonStandardizedColumnName);
            returnValue.AppendLine(" */");
            // The user variable @preparedStatement receives either the drop text or the ignore
            // text. An if() cannot run a statement itself, so the chosen text is prepared and
            // executed in the following steps.
            returnValue.AppendLine( "set /* itgenmsr036 */ @preparedStatement = ");
            returnValue.AppendLine( "(");
            returnValue.AppendLine( "  select if");
            returnValue.AppendLine( "         ( ( select count(*)");
            returnValue.AppendLine( "             from   information_schema.columns cln");
            // The match uses standardized names as literals. A column is found only when
            // information_schema holds it under exactly that name in the current database.
            returnValue.AppendLine($"             where  cln.table_name = {AsTextLiteral(standardizedTableName)}");
            // database() restricts the check to the connection's current database, the same
            // database the unqualified alter statement acts on.
            returnValue.AppendLine( "             and    cln.table_schema = database()");
            returnValue.AppendLine($"             and    cln.column_name = {AsTextLiteral(standardizedColumnName)}");
            // A count of 0 means the column is missing and selects the ignore text. A count of 1
            // selects the drop text.
            returnValue.AppendLine( "           ) = 0");
            returnValue.AppendLine($"        , {ignoreValue}");
            returnValue.AppendLine($"        , {dropColumnStatementValue}");
            returnValue.AppendLine( "        )");
            returnValue.AppendLine( ");");
            returnValue.AppendLine();
            // The three steps run in order. Prepare compiles the chosen text, execute runs it, and
            // deallocate frees the prepared statement of the session after it ran.
            returnValue.AppendLine( "prepare bribetra_ensure_column_exists from @preparedStatement;");
            returnValue.AppendLine( "execute bribetra_ensure_column_exists;");
            returnValue.AppendLine( "deallocate prepare bribetra_ensure_column_exists;");

            string statement = returnValue.ToString();


            // The global DDL key is always taken before the per-column key. Taking them in this
            // fixed order avoids two callers each holding one key and waiting for the other. The
            // per-column key uses only the column name, so equal column names in different tables
            // also wait for each other.
            using (KeyedLock.Enter("lock for any ddl"))
            using (KeyedLock.Enter("ddl" + standardizedColumnName))
            {
                try
                {
                    // Returns the first item of the tuple from PassthroughSqlAction. The text
                    // table.column serves as its label.
                    return PassthroughSqlAction(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    statement,
                                                                    parameters,
                                                                    $"{standardizedTableName}.{standardizedColumnName}"
                                                                ).Item1;
                }
                finally
                {
                    // Runs in finally, so the cached fields of the table are cleared on success
                    // and on failure alike. The next read of the table's columns then goes back to
                    // the server.
                    ClearFieldsCache(owner, executionOptions, sqlExecutionStep, standardizedTableName);
                }
            }
        }

        /// <summary>
        /// Named advisory locks. GET_LOCK waits zero seconds and answers 1 when it
        /// took the lock; RELEASE_LOCK gives it back, all locks of the session are
        /// released when it ends.
        /// </summary>
        protected override string GetDdlLockSql(string resource)
        {
            // With a wait of zero seconds, get_lock answers at once. It gives 1 when this session
            // took the lock, 0 when another session holds it, and null on an error.
            return $"select get_lock({DdlLockName(resource)}, 0)";
        }

        protected override string GetDdlUnlockSql(string resource)
        {
            // release_lock gives 1 when it released the lock, 0 when another session holds it, and
            // null when no such lock exists. Coalesce turns that null into 0, so the caller always
            // reads a number.
            return $"select coalesce(release_lock({DdlLockName(resource)}), 0)";
        }

        protected override string GetDdlLockHoldersSql(string resource)
        {
            // The lock key is an SQL expression, evaluated on the server each time it appears in
            // the statement. If a processlist row is found, the answer reads like 42 (u@h, 3 s in
            // Query). If the lock is held but the row cannot be seen, the answer is connection 42.
            // If no one holds the lock, is_used_lock gives null, both concats give null, and the
            // answer is unknown.
            string lockKey = DdlLockName(resource);

            // is_used_lock() gives the id of the holding connection, processlist
            // maps that to the user, the client host and what it does at that moment.
            return $"select coalesce((select concat(p.id, ' (', p.user, '@', p.host, ', ', p.time, ' s in ', coalesce(p.command, '?'), ')') from information_schema.processlist p where p.id = is_used_lock({lockKey}))" +
                   $", concat('connection ', is_used_lock({lockKey})), 'unknown')";
        }

        /// <summary>
        /// Advisory lock names are limited to 64 characters. The database name
        /// keeps the locks of different driver connections on different databases
        /// apart.
        /// </summary>
        private static string DdlLockName(string resource)
        {
            // Builds the name on the server as dm:, then the current database (empty when none is
            // selected), a colon and the resource. For database shop and resource orders, the name
            // is dm:shop:orders. Only the first 64 characters are kept, so two resources that
            // share those characters map to the same lock.
            return $"left(concat('dm:', coalesce(database(), ''), ':', {AsTextLiteral(resource)}), 64)";
        }

        /// <summary>
        /// True turns on the index statements below for this provider.
        /// </summary>
        protected override bool SupportsIndexStatements { get => true; }

        protected override string GetIndexExistsSql(GlobalState owner, ExecutionOptions executionOptions,
                                                    string standardizedSchemaName, string standardizedTableName, string standardizedIndexName)
        {
            // A null schema means the current database of the connection. Otherwise the schema
            // name is used as a literal. The count of distinct index names is 0 or 1: an index on
            // two columns has two rows in statistics but is counted once.
            string schemaSql = standardizedSchemaName == null ? "database()" : AsTextLiteral(standardizedSchemaName);

            // information_schema.statistics has one row per indexed column, so the
            // amount of rows of an index shows once per column.
            return
                $"select count(distinct index_name) from information_schema.statistics" +
                $" where table_schema = {schemaSql} and table_name = {AsTextLiteral(standardizedTableName)}" +
                $" and index_name = {AsTextLiteral(standardizedIndexName)}";
        }

        protected override string GetDropIndexSql(GlobalState owner, ExecutionOptions executionOptions,
                                                  string escapedTableName, string escapedIndexName)
        {
            // MySQL needs the table in a drop index statement, written as drop index name on
            // table. Both names arrive already escaped.
            return "drop index " + escapedIndexName + " on " + escapedTableName;
        }

        public static StaticThroughputTable StaticThroughputOfMySqlProvider
        {
            get
            {
                // Every provider instance and every static caller gets the same table object from
                // the nested holder.
                return StaticThroughputHolder2.DefaultThroughput;
            }
        }

        public override StaticThroughputTable StaticThroughput
        {
            get
            {
                // The instance property delegates to the static one, so both report the same
                // figures.
                return StaticThroughputOfMySqlProvider;
            }
        }

        /// <summary>
        /// Drop action SQL for a foreign key.
        /// </summary>
        /// <returns>On delete clause.</returns>
        internal static string BuildForeignKeyDeleteClause(string escapedSourceColumns, ForeignKeyDeleteAction action)
        {
            // Cascade gives on, the columns, then cascade. For the columns `a` that is " on `a`
            // cascade". SetNull gives the same shape ending in set null. Every other action gives
            // an empty string, so nothing is appended to the statement.
            return action switch
                   {
                       ForeignKeyDeleteAction.Cascade
                           => " on " + escapedSourceColumns + " cascade",
                       ForeignKeyDeleteAction.SetNull
                           => " on " + escapedSourceColumns + " set null",
                       _
                           => string.Empty
                   };
        }

        /// <summary>
        /// Holds the one throughput table that the two StaticThroughput properties return.
        /// </summary>
        private static class StaticThroughputHolder2
        {
            /// <summary>
            /// The four figures and the empty text are passed to StaticThroughputFigures and
            /// StaticThroughputTable as they stand.
            /// </summary>
            internal static readonly StaticThroughputTable DefaultThroughput = new StaticThroughputTable(new StaticThroughputFigures(20,
                                                                                                                                     5140,
                                                                                                                                     3000,
                                                                                                                                     2500
                                                                                                                                    ), "");
        }
    }
}
