// What 030's Oracle managed provider calls and no file of the build holds, declared absent: the reading of the
// server's DBMS_OUTPUT lines, the DDL script that checks a column and the statement that checks an index (the provider's
// table maintenance), and the dialect values that it reads from the Oracle utility under names that 021's utility does not
// have (the connection string attributes allowed beside the log-on code and the password, the optional connection string
// properties, the row cap suffix). Each throws where it is called; the provider's job needs an Oracle server, which is not
// here either (the driver is a stand-in, stubs/Oracle.ManagedDataAccess).
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Windows.Providers.OracleManaged
{
    public partial class OracleManagedProvider
    {
        private static IEnumerable<string> ReadDbmsOutputLines(OracleConnection connection)
            => throw Absent(nameof(ReadDbmsOutputLines));

        private IEnumerable<string> BuildColumnCheckScript(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, ColumnSpecification column, int indexCounter, bool standalone, bool separateStatements)
            => throw Absent(nameof(BuildColumnCheckScript));

        private string GetIndexCheckStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, IndexSpecification index, ref ParameterList parameters)
            => throw Absent(nameof(GetIndexCheckStatement));

        internal static NotSupportedException Absent(string name)
            => new NotSupportedException("OracleManagedProvider: " + name + " is in no file of the build.");
    }
}

namespace Draritix.Data.Providers.Oracle
{
    public static partial class OracleProviderUtility
    {
        public static string[] ALLOWED_USER_LOGON_CODE_CONNECTION_STRING_ATTRIBUTES
            => throw Windows.Providers.OracleManaged.OracleManagedProvider.Absent("OracleProviderUtility.ALLOWED_USER_LOGON_CODE_CONNECTION_STRING_ATTRIBUTES");

        public static string[] ALLOWED_PASSWORD_CONNECTION_STRING_ATTRIBUTES
            => throw Windows.Providers.OracleManaged.OracleManagedProvider.Absent("OracleProviderUtility.ALLOWED_PASSWORD_CONNECTION_STRING_ATTRIBUTES");

        public static string GetSqlSuffixRowCap(long maximumNumberOfRows)
            => throw Windows.Providers.OracleManaged.OracleManagedProvider.Absent("OracleProviderUtility.GetSqlSuffixRowCap");

        public static Dictionary<string, ConnectionStringSetting> GetOptionalConnectionStringProperties(GlobalState owner, ExecutionOptions executionOptions, int? defaultConnectionTimeoutSec, bool addStatementCacheSize, int? statementCacheSize, bool addSelfTuning, bool selfTuning)
            => throw Windows.Providers.OracleManaged.OracleManagedProvider.Absent("OracleProviderUtility.GetOptionalConnectionStringProperties");
    }
}
