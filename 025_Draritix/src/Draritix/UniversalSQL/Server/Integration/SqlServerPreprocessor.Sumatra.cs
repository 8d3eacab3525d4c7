using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Answers of the catalog queries that Sumatra sends when it connects.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Sumatra Initial Query 1: the names of the databases the user may read (all the session
    /// sees).
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSumatraInitialQuery1(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        var databases = await tdsServerContext.GetDatabases(owner, executionOptions, sqlExecutionStep, serverHelper).ConfigureAwait(false);

        var colMd = new[] { col<Lex>(NVarChar128, "name", Identity, "1"), };
        var data = databases.Values.Select(d => new object?[] { d.Name }).ToArray();

        foreach (var t in DciDataTableTdsProcessor.GetTokensRelationalResult(colMd, data, x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// Sumatra Initial Query 2: three rows telling which of Sumatra's tables the current database
    /// holds: the number of dbo.ExactLicense tables, then 1 when all of sumatra.Uren, WeekStaat
    /// and weburen_config exist, then 1 when all of dbo.bedryf, gbkmut, requesttasks and GLMaps
    /// exist.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSumatraInitialQuery2(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper).ConfigureAwait(false);
        var tables = database == null
            ? new List<(string Schema, string Name)>()
            : (await database.GetTables(owner, executionOptions, serverHelper).ConfigureAwait(false)).Values.Select(t => (Schema: t.SchemaName, t.Name)).ToList();

        int Count(string schema, params string[] names)
            => tables.Count(t => string.Equals(t.Schema, schema, StringComparison.OrdinalIgnoreCase) && names.Contains(t.Name, StringComparer.OrdinalIgnoreCase));

        var colMd = new[] { col<Lex>(Int, string.Empty, Identity, "1"), };
        var data = new object?[][]
        {
            new object?[] { Count("dbo", "ExactLicense") },
            new object?[] { Count("sumatra", "Uren", "WeekStaat", "weburen_config") == 3 ? 1 : 0 },
            new object?[] { Count("dbo", "bedryf", "gbkmut", "requesttasks", "GLMaps") == 4 ? 1 : 0 },
        };

        foreach (var t in DciDataTableTdsProcessor.GetTokensRelationalResult(colMd, data, x => x))
        {
            yield return t;
        }
    }
}
