/*
 * Answers a fixed set of client startup and catalog queries with in-memory result sets, so no real
 * data is read. Every method except ChangeDatabase builds column descriptors with col<Lex>, fills
 * an object?[][] whose rows list one value per descriptor in the same order, and passes both to
 * DciDataTableTdsProcessor.GetTokensRelationalResult with an identity row selector. Each resulting
 * token is then yielded back to the caller. Apart from literals, the only values used are the
 * current local time and the host machine name, both read when enumeration runs. ChangeDatabase
 * instead writes CurrentDatabase on the shared TdsServerContext and streams the environment-change
 * tokens that announce it. All methods are lazy async iterators, so none of their work happens
 * until a caller enumerates them.
 */
using Draritix.Basics;
using Draritix.Data.Core;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;

using static Microsoft.Data.Tools.TdsLib.Tokens.TokenType;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Handles SQL Server TDS messages which require data approximation a.k.a. faking.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// SSMS Initial Query 7.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery7(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Two descriptors, so the single row below must hold exactly two values, in the same order
        // as the descriptors.
        var colMd = new[] { col<Lex>(Decimals, "databasename", Identity, "2"), col<Lex>(Decimals, "domainname", Identity, "3"), };
        // The second value is null, so the domain column comes back empty while the database
        // column carries the fixed word system.
        var data = new object?[][]
        {
            new object?[] { "system", null, }
        };

        // The identity selector x => x passes each row array through unchanged. Tokens are
        // forwarded one at a time as they are produced, so a caller that stops enumerating early
        // never gets the remaining tokens of the result.
        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 9.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery9(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The BigInt column gets the long literal 0L and the Int column gets a plain int 0, so
        // each value's CLR type matches its declared column. Query 33 returns the same two flag
        // names in the opposite order, both declared as Int.
        var colMd = new[] { col<Lex>(BigInt, "is_info_schema_view", Identity, "4"), col<Lex>(Int, "is_system_view", Identity, "5"), };
        var data = new object?[][]
        {
            new object?[] { 0L, 0, }
        };

        // The row data is complete before this loop starts, so the token stream depends only on
        // colMd and data and on no request input.
        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 10.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery10(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The single value is the text of a SELECT statement, returned as plain data in a column
        // called name. Nothing here executes that text.
        var colMd = new[] { col<Lex>(NVarChar4000, "name", Identity, "10"), };
        var data = new object?[][]
        {
            new object?[] { "SELECT SERVERPROPERTY('IsSingleUser') as [singleuser]", }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 11.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery11(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 0 for is_fulltext_installed. Queries 26 and 49 return the same column name with
        // 1, and each method holds its own literal, so changing one leaves the others as they are.
        var colMd = new[] { col<Lex>(Int, "is_fulltext_installed", Identity, "11"), };
        var data = new object?[][]
        {
            new object?[] { 0, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 12.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery12(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Returns a fixed login name that is not read from the connection. Every session therefore
        // sees the same value, and Query 28 returns a different fixed name under the same column.
        var colMd = new[] { col<Lex>(NVarChar4000, "login_name", Identity, "12"), };
        var data = new object?[][]
        {
            new object?[] { "JDOE", }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 13.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery13(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The row holds an empty string rather than null, so the client gets one non-null
        // option_text value with no characters in it.
        var colMd = new[] { col<Lex>(NChar256, "option_text", Identity, "13"), };
        var data = new object?[][]
        {
            new object?[] { "", }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 15.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery15(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Returns the integer literal 2 as previous_isolation_level. The value is not taken from
        // any session setting, so it stays the same across calls.
        var colMd = new[] { col<Lex>(Int, "previous_isolation_level", Identity, "15"), };
        var data = new object?[][]
        {
            new object?[] { 2, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 16.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery16(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext,
        string databaseName)
    {
        // One column and two rows, so the result has two rows, primary then readwritefilegroup, in
        // the order listed below.
        var colMd = new[] { col<Lex>(NVarChar4000, "name", Identity, "16"), };
        var data = new object?[][]
        {
            new object?[] { "primary", },
            new object?[] { "readwritefilegroup", },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 17.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery17(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 0 here. Query 27 reports 1 and Query 48 reports 0 for the same column name, so
        // check which method a change is meant for.
        var colMd = new[]
        {
            col<Lex>(Int, "has_access_to_sys_all_log_shipping_monitor", Identity, "17"),
        };
        var data = new object?[][]
        {
            new object?[] { 0, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 18.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery18(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 0 here, while Queries 29 and 50 return 1 under the same column name.
        var colMd = new[]
        {
            col<Lex>(Int, "has_db_backup_operator_or_higher", Identity, "18"),
        };
        var data = new object?[][]
        {
            new object?[] { 0, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 19.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery19(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // A single db_id row holding 13. Query 30 answers the same column name with 0L.
        var colMd = new[] { col<Lex>(BigInt, "db_id", Identity, "19"), };
        var data = new object?[][]
        {
            new object?[] { 13, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 20.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery20(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // milliseconds_ago is the constant 0, so it does not grow between calls or between
        // sessions.
        var colMd = new[] { col<Lex>(Int, "milliseconds_ago", Identity, "20"), };
        var data = new object?[][]
        {
            new object?[] { 0, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Internal query for GetDatabases.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInternalGetDatabasesVariant1(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Three NVarChar4000 columns. Both rows below fill only name and leave istable and status
        // null, so adding a column means adding a value to each row.
        var colMd = new[]
        {
            col<Lex>(NVarChar4000, "name", Identity, "10"),
            col<Lex>(NVarChar4000, "istable", Identity, "11"),
            col<Lex>(NVarChar4000, "status", Identity, "12"),
        };
        // Two rows, so two database names are listed, in this order. Query 51 and the other
        // GetDatabases variants use the first name as well.
        var data = new object?[][]
        {
            new object?[] { "MicrosoftDynamicsAX", null, null },
            new object?[] { "SampleCompany", null, null }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Internal query for GetDatabases.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInternalGetDatabasesVariant2(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The same two database names as Variant1, with only a second, null domain column. Rows
        // come back in the listed order.
        var colMd = new[]
        {
            col<Lex>(NVarChar4000, "name", Identity, "10"),
            col<Lex>(NVarChar4000, "domain", Identity, "11"),
        };
        var data = new object?[][]
        {
            new object?[] { "MicrosoftDynamicsAX", null },
            new object?[] { "SampleCompany", null }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// A new database has been selected.
    /// </summary>
    public static async IAsyncEnumerable<Token> ChangeDatabase(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext,
        string? newDatabaseName)
    {
        // Because the method is an async iterator, this assignment runs only once enumeration
        // begins. A caller that never enumerates the result leaves CurrentDatabase unchanged. The
        // value, including null, is stored exactly as given.
        tdsServerContext.CurrentDatabase = newDatabaseName;

        // The new name is passed in both value positions of the Database environment-change token.
        // Tokens are forwarded with await foreach because this producer is asynchronous, whereas
        // the result-set helper used in the other methods is enumerated with a plain foreach.
        await foreach (var t in ConsoleTdsProcessor.GetChangeParamsToken(
            EnvChangeTokenSubType.Database,
            newDatabaseName,
            newDatabaseName))
        {
            yield return t;
        }
    }

    /// <summary>
    /// ODBC Initial Query 1.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunOdbcInitialQuery1(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Five NVarChar columns with explicit widths of 128, 128, 128, 32 and 254. The placeholder
        // row values all fit these widths; for example, table uses 5 of the 32 characters allowed
        // for TABLE_TYPE.
        var colMd = new[]
        {
            col<Lex>(NVarChar(128), "TABLE_QUALIFIER", Identity, "10"),
            col<Lex>(NVarChar(128), "TABLE_OWNER", Identity, "11"),
            col<Lex>(NVarChar(128), "TABLE_NAME", Identity, "12"),
            col<Lex>(NVarChar(32), "TABLE_TYPE", Identity, "13"),
            col<Lex>(NVarChar(254), "REMARKS", Identity, "14"),
        };
        // A single row of fixed placeholder words, so a client listing tables through this path
        // sees exactly one entry.
        var data = new object?[][] { new object?[] { "db", "auth", "tablename", "table", "remarks" }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }
    
    /// <summary>
    /// SSMS Initial Query 24.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery24(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The single column carries a DateTimeOffset value rather than text.
        var colMd = new[] { col<Lex>(DateTimeOffset7, "server_datetimeoffset", Identity, "24"), };
        // DateTimeOffset.Now is evaluated when this array is built during enumeration, so each
        // call reports the host's local time and local UTC offset at that moment, not a stored
        // value.
        var data = new object?[][]
        {
            new object?[] { DateTimeOffset.Now, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 25.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery25(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // One NVarChar4000 column whose only value is a regular expression, sent to the client as
        // text.
        var colMd = new[] { col<Lex>(NVarChar4000, "sql_regex_splitter", Identity, "25"), };
        // Verbatim string, so the backslashes reach the client unchanged. The pattern is
        // case-insensitive and matches a GO line, with optional whitespace and an optional
        // trailing -- comment, bounded by a line break or the start or end of the text. For SELECT
        // 1\r\nGO\r\nSELECT 2 it matches \r\nGO\r\n, so Regex.Split with it leaves SELECT 1 and
        // SELECT 2.
        var data = new object?[][]
        {
            new object?[] { @"(?i)(?:\r?\n|^)\s*GO\s*(?:--[^\r\n]*)?(?:\r?\n|$)" }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 26.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery26(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The same column name as Query 11 but it reports 1, matching Query 49.
        var colMd = new[] { col<Lex>(Int, "is_fulltext_installed", Identity, "26"), };
        var data = new object?[][]
        {
            new object?[] { 1, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 27.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery27(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 1, unlike Queries 17 and 48, which return 0 for this column name.
        var colMd = new[] { col<Lex>(Int, "has_access_to_sys_all_log_shipping_monitor", Identity, "27"), };
        var data = new object?[][]
        {
            new object?[] { 1, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 28.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery28(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // A fixed login name containing a space, different from the one Query 12 returns. Neither
        // is taken from the connection.
        var colMd = new[] { col<Lex>(NVarChar4000, "login_name", Identity, "28"), };
        var data = new object?[][]
        {
            new object?[] { "John Doe" }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 29.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery29(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 1, like Query 50 and unlike Query 18.
        var colMd = new[]
        {
            col<Lex>(Int, "has_db_backup_operator_or_higher", Identity, "29"),
        };
        var data = new object?[][]
        {
            new object?[] { 1 }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 30.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery30(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Uses the long literal 0L for the BigInt column, where Query 19 returns 13 for the same
        // name.
        var colMd = new[] { col<Lex>(BigInt, "db_id", Identity, "30"), };
        var data = new object?[][]
        {
            new object?[] { 0L, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 31.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery31(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Four NVarChar128 columns, of which only ServerName carries content.
        var colMd = new[]
        {
            col<Lex>(NVarChar128, "ServerName", Identity, "31"),
            col<Lex>(NVarChar128, "Folder", Identity, "32"),
            col<Lex>(NVarChar128, "EngineEdition", Identity, "33"),
            col<Lex>(NVarChar128, "AzureDbName", Identity, "34"),
        };
        // Environment.MachineName is read at enumeration time on the host running this process, so
        // it names the server machine, not the client. The other three columns are empty strings
        // rather than nulls.
        var data = new object?[][] { new object?[] { Environment.MachineName, string.Empty, string.Empty, string.Empty } };

        foreach (var t in DciDataTableTdsProcessor
                     .GetTokensRelationalResult(
                                                colMd,
                                                data,
                                                x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Internal query for GetDatabases.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInternalGetDatabasesVariant3(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Nine columns: six DateTimeOffset7 columns, the NVarChar(128) name in seventh place, then
        // two more DateTimeOffset7 columns that are null in both rows. las_update is the column
        // name exactly as written.
        var colMd = new[]
        {
            col<Lex>(DateTimeOffset7, "las_update", Identity, "10"),
            col<Lex>(DateTimeOffset7, "mod_date", Identity, "11"),
            col<Lex>(DateTimeOffset7, "inc_date", Identity, "12"),
            col<Lex>(DateTimeOffset7, "owner", Identity, "13"),
            col<Lex>(DateTimeOffset7, "count", Identity, "14"),
            col<Lex>(DateTimeOffset7, "pricing", Identity, "15"),
            col<Lex>(NVarChar(128), "name", Identity, "16"),
            col<Lex>(DateTimeOffset7, "istable", Identity, "17"),
            col<Lex>(DateTimeOffset7, "status", Identity, "18"),
        };
        // Each DateTimeOffset.Now is evaluated separately while the array is built, so the six
        // timestamps in a row, and those in the two rows, can differ by a few ticks. None of them
        // comes from stored data.
        var data = new object?[][]
        {
            new object?[]
            {
                DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now,
                "MicrosoftDynamicsAX", null, null,
            },
            new object?[]
            {
                DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now, DateTimeOffset.Now, "SampleCompany",
                null, null,
            },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 33.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery33(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The same two flag names as Query 9, but with is_system_view first and both declared Int.
        // A client that reads by position sees them in a different order.
        var colMd = new[] { col<Lex>(Int, "is_system_view", Identity, "35"), col<Lex>(Int, "is_info_schema_view", Identity, "36"), };
        var data = new object?[][]
        {
            new object?[] { 0, 0, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 34.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery34(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // One row with a fixed database name, independent of CurrentDatabase.
        var colMd = new[] { col<Lex>(NVarChar4000, "name", Identity, "37"), };
        var data = new object?[][]
        {
            new object?[] { "testdb", }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 35.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery35(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Returns login_name and last_login_time in two NVarChar4000 columns.
        var colMd = new[]
        {
            col<Lex>(NVarChar4000, "login_name", Identity, "38"), col<Lex>(NVarChar4000, "last_login_time", Identity, "39"),
        };
        // The fixed login name matches Query 28, and the second value is the current local time
        // taken when enumeration runs.
        var data = new object?[][]
        {
            new object?[] { "John Doe", DateTimeOffset.Now }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 36.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery36(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Two NVarChar512 columns that return a fixed internal name and a human-readable display
        // name for this server.
        var colMd = new[]
        {
            col<Lex>(NVarChar512, "name", Identity, "40"), col<Lex>(NVarChar512, "display_name", Identity, "41"),
        };
        var data = new object?[][]
        {
            new object?[] { "DirectQuery.SqlServerTds", "Draritix Query Server 24.1", }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 37.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery37(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Seven NVarChar4000 columns for edition, instance and version details.
        var colMd = new[]
        {
            col<Lex>(NVarChar4000, "is_enterprise_edition", Identity, "42"),
            col<Lex>(NVarChar4000, "is_local_db", Identity, "43"),
            col<Lex>(NVarChar4000, "port", Identity, "44"),
            col<Lex>(NVarChar4000, "instance_name", Identity, "45"),
            col<Lex>(NVarChar4000, "service_name", Identity, "46"),
            col<Lex>(NVarChar4000, "product_version", Identity, "47"),
            col<Lex>(NVarChar4000, "product_version_full", Identity, "48"),
        };
        // The single row holds seven empty strings, so each field comes back empty rather than
        // null. Adding a descriptor above means adding a value here too.
        var data = new object?[][] { new object?[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 38.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery38(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        var colMd = new[]
        {
            col<Lex>(NVarChar4000, "is_compute_node", Identity, "49"), col<Lex>(NVarChar4000, "cluster_name", Identity, "50"),
        };
        // The row holds boolean false for is_compute_node and an empty string for cluster_name.
        var data = new object?[][] { new object?[] { false, string.Empty, }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 39.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery39(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // One row with 1000 as max_query_memory. This is a constant, not a measured figure.
        var colMd = new[] { col<Lex>(BigInt, "max_query_memory", Identity, "10"), };
        var data = new object?[][]
        {
            new object?[] { 1000, }
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 40.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery40(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // One row, with amount 1000 and days 2, both constants.
        var colMd = new[] { col<Lex>(BigInt, "amount", Identity, "10"), col<Lex>(BigInt, "days", Identity, "11"), };
        var data = new object?[][] { new object?[] { 1000, 2, }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 41.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery41(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Five BigInt columns whose values in the single row are all 0.
        var colMd = new[]
        {
            col<Lex>(BigInt, "is_disabled", Identity, "10"),
            col<Lex>(BigInt, "max_error_count", Identity, "11"),
            col<Lex>(BigInt, "failure_count", Identity, "12"),
            col<Lex>(BigInt, "error_count", Identity, "13"),
            col<Lex>(BigInt, "last_login_timestamp", Identity, "14"),
        };
        var data = new object?[][] { new object?[] { 0, 0, 0, 0, 0, }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 42.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery42(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // One row of two empty strings, so the client receives a single row rather than an empty
        // result set.
        var colMd = new[] { col<Lex>(NVarChar512, "name", Identity, "10"), col<Lex>(NVarChar512, "value", Identity, "11"), };
        var data = new object?[][] { new object?[] { string.Empty, string.Empty, }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 43.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery43(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Thirty-two descriptors. Each row below lists 32 values in this same order, so inserting
        // or removing a descriptor means editing both rows at the same position.
        var colMd = new[]
        {
            col<Lex>(Int, "session_id", Identity, "10"),
            col<Lex>(Int, "is_disabled", Identity, "11"),
            col<Lex>(Int, "is_user_process", Identity, "12"),
            col<Lex>(Int, "percent_complete", Identity, "13"),
            col<Lex>(Int, "blocked", Identity, "14"),
            col<Lex>(Int, "is_primary_replica", Identity, "15"),
            col<Lex>(Int, "show_plan_text", Identity, "16"),
            col<Lex>(Int, "has_query_store", Identity, "17"),
            col<Lex>(Int, "show_query_store_results", Identity, "18"),
            col<Lex>(Int, "is_hadron_enabled", Identity, "19"),
            col<Lex>(Int, "has_live_query_profile", Identity, "20"),
            col<Lex>(NVarChar4000, "name", Identity, "21"),
            col<Lex>(NVarChar4000, "host_name", Identity, "22"),
            col<Lex>(NVarChar4000, "server_name", Identity, "23"),
            col<Lex>(NVarChar4000, "program_name", Identity, "24"),
            col<Lex>(NVarChar4000, "auth_scheme", Identity, "25"),
            col<Lex>(BigInt, "cpu_time", Identity, "26"),
            col<Lex>(BigInt, "wait_time", Identity, "27"),
            col<Lex>(BigInt, "logical_reads", Identity, "28"),
            col<Lex>(BigInt, "logical_writes", Identity, "29"),
            col<Lex>(BigInt, "reads", Identity, "30"),
            col<Lex>(BigInt, "writes", Identity, "31"),
            col<Lex>(BigInt, "granted_query_memory", Identity, "32"),
            col<Lex>(BigInt, "requested_query_memory", Identity, "33"),
            col<Lex>(DateTimeOffset7, "login_time", Identity, "34"),
            col<Lex>(DateTimeOffset7, "last_batch", Identity, "35"),
            col<Lex>(NVarChar8000, "text", Identity, "36"),
            col<Lex>(NVarChar128, "open_transaction_count", Identity, "37"),
            col<Lex>(Int, "request_id", Identity, "38"),
            col<Lex>(NVarChar(4), "scheduler_id", Identity, "39"),
            col<Lex>(NVarChar(16), "context_info", Identity, "40"),
            col<Lex>(Int, "resource_query_cost", Identity, "41"),
        };

        // First row: session_id 1, blocked 0, is_primary_replica 1, show_plan_text 1,
        // has_query_store 0, show_query_store_results 1, open_transaction_count "0", request_id 1,
        // scheduler_id "0". Second row: session_id 0, blocked -1, open_transaction_count and
        // scheduler_id empty, request_id null. All other counters, times and text are 0, the
        // current time, or empty in both rows.
        var data = new object?[][]
        {
            new object?[]
            {
                1,
                0,
                0,
                0,
                0,
                1,
                1,
                0,
                1,
                0,
                0,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                0,
                0,
                0,
                0,
                0,
                0,
                0,
                0,
                DateTimeOffset.Now,
                DateTimeOffset.Now,
                string.Empty,
                "0",
                1,
                "0",
                string.Empty,
                0,
            },
            new object?[]
            {
                0,
                0,
                0,
                0,
                -1,
                1,
                1,
                0,
                1,
                0,
                0,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                0,
                0,
                0,
                0,
                0,
                0,
                0,
                0,
                DateTimeOffset.Now,
                DateTimeOffset.Now,
                string.Empty,
                string.Empty,
                null,
                string.Empty,
                string.Empty,
                0,
            },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 44.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery44(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // is_process_paused is 0, with "43" as the fourth col<Lex> argument.
        var colMd = new[]
        {
            col<Lex>(Int, "is_process_paused", Identity, "43"),
        };
        var data = new object?[][]
        {
            new object?[] { 0 },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 45.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery45(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The same column name and value as Query 44. Only the fourth col<Lex> argument differs:
        // "44" here, "43" there.
        var colMd = new[]
        {
            col<Lex>(Int, "is_process_paused", Identity, "44"),
        };
        var data = new object?[][]
        {
            new object?[] { 0 },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 46.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery46(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // is_query_store_on is the constant 0.
        var colMd = new[]
        {
            col<Lex>(Int, "is_query_store_on", Identity, "45"),
        };
        var data = new object?[][]
        {
            new object?[] { 0 },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 47.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery47(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext,
        string databaseName)
    {
        var colMd = new[] { col<Lex>(Decimals, "name", Identity, "16"), };

        // Two rows, readwrite then readonly, returned in this order.
        var data = new object?[][] { new object?[] { "readwrite", }, new object?[] { "readonly", }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }
    
    /// <summary>
    /// SSMS Initial Query 48.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery48(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 0, like Query 17 and unlike Query 27.
        var colMd = new[]
        {
            col<Lex>(Int, "has_access_to_sys_all_log_shipping_monitor", Identity, "48"),
        };
        var data = new object?[][]
        {
            new object?[] { 0 },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// SSMS Initial Query 49.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery49(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 1, like Query 26 and unlike Query 11.
        var colMd = new[]
        {
            col<Lex>(Int, "is_fulltext_installed", Identity, "49"),
        };
        var data = new object?[][]
        {
            new object?[] { 1 },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }
    
    /// <summary>
    /// SSMS Initial Query 50.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSsmsInitialQuery50(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // Reports 1, like Query 29 and unlike Query 18.
        var colMd = new[]
        {
            col<Lex>(Int, "has_db_backup_operator_or_higher", Identity, "50"),
        };
        var data = new object?[][]
        {
            new object?[] { 1 },
        };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                     colMd,
                     data,
                     x => x))
        {
            yield return t;
        }
    }


    /// <summary>
    /// Azure Data Studio Initial Query 51.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunAzureDataStudioInitialQuery51(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        // The same single-column shape as Query 47.
        var colMd = new[] { col<Lex>(Decimals, "name", Identity, "16"), };

        // Two rows: the first database name also listed by the GetDatabases variants, then
        // readonly, in this order.
        var data = new object?[][] { new object?[] { "MicrosoftDynamicsAX", }, new object?[] { "readonly", }, };

        foreach (var t in DciDataTableTdsProcessor
                 .GetTokensRelationalResult(
                                            colMd,
                                            data,
                                            x => x))
        {
            yield return t;
        }
    }
}
