using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// The synthetic one-row answers (server version and edition) and the catalog answers that no
/// other file of the preprocessor holds, written from their callers.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// The version columns: .NET type, name, SQL type name and the text form of a value.
    /// </summary>
    private static readonly List<Tuple<Type, string, string, Func<object, string>>> s_versionColumnDefinitions =
    [
        new(typeof(int), "DBVersion", "int", x => Convert.ToString(x)),
        new(typeof(string), "Edition", "nvarchar", x => Convert.ToString(x)),
        new(typeof(int), "IsLocalDB", "int", x => Convert.ToString(x)),
        new(typeof(int), "EngineEdition", "int", x => Convert.ToString(x)),
    ];

    /// <summary>
    /// The single definition that every column of the string answers takes.
    /// </summary>
    private static readonly List<Tuple<Type, string, string, Func<object, string>>> s_stringVarCharColumnDefinition =
    [
        new(typeof(string), "Value", "nvarchar", x => Convert.ToString(x)),
    ];

    /// <summary>
    /// The version facts this server gives, as the other answers of the preprocessor (16.0.1135.2,
    /// RTM, Developer Edition, engine edition 4).
    /// </summary>
    private static readonly Func<string, object> s_generateInitialVersionData = name => name switch
    {
        "DBVersion" => 16,
        "Edition" => "Developer Edition (64-bit)",
        "IsLocalDB" => 0,
        "EngineEdition" => 4,
        _ => null,
    };

    private static readonly Func<string, object> s_generateInitialStringData = name => name switch
    {
        "PRODUCT VERSION" => "16.0.1135.2",
        "PRODUCT LEVEL" => "RTM",
        "EDITION" => "Developer Edition (64-bit)",
        _ => null,
    };

    /// <summary>
    /// A generator that gives the same value for every column.
    /// </summary>
    private static Func<string, object> GenerateData(object value) => _ => value;

    private static IAsyncEnumerable<Token> RunSyntheticQueryAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        List<Tuple<Type, string, string, Func<object, string>>> columnDefinitions,
        Func<string, object> generateData,
        string sqlText)
        => RunSyntheticQueryAsync(owner, executionOptions, columnDefinitions, columnDefinitions.Select(c => c.Item2).ToArray(), generateData, sqlText);

    /// <summary>
    /// One result set of one row: a column per name, described by the definition of that name
    /// (else by the first one), with the value the generator gives for the name. Integer columns
    /// are sent as int, the others as text through the definition's text form. The SQL text is
    /// the statement answered; it is not run.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSyntheticQueryAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        List<Tuple<Type, string, string, Func<object, string>>> columnDefinitions,
        string[] names,
        Func<string, object> generateData,
        string sqlText)
    {
        var definitions = names.Select(n => columnDefinitions.FirstOrDefault(c => c.Item2 == n) ?? columnDefinitions[0]).ToArray();

        var metadata = new ColMetadataToken(
            null,
            names.Select((n, i) => definitions[i].Item1 == typeof(int)
                ? TdsDataModel.NewInt4Column(owner, executionOptions, n, true)
                : TdsDataModel.NewNVarCharColumn(owner, executionOptions, n, 2000, true)).ToList());

        yield return metadata;

        yield return new RowToken(
            owner,
            executionOptions,
            metadata,
            names.Select((n, i) =>
            {
                var value = generateData(n);
                return value == null || definitions[i].Item1 == typeof(int) ? value : definitions[i].Item4(value);
            }).ToArray());
    }

    /// <summary>
    /// Azure Data Studio Initial Query 52: ANSI_NULLS and QUOTED_IDENTIFIER of the session. The
    /// server takes the SET batches that turn both on as given, so both are on.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunAzureDataStudiosInitialQuery52(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext)
    {
        var colMd = new[] { col<Lex>(Int, string.Empty, Identity, "1"), col<Lex>(Int, string.Empty, Identity, "2"), };
        var data = new object?[][] { new object?[] { 1, 1, }, };

        foreach (var t in DciDataTableTdsProcessor.GetTokensRelationalResult(colMd, data, x => x))
        {
            yield return t;
        }
    }

    /// <summary>
    /// Sumatra Initial RPC Query 2: the index columns of a table (given as schema.table, with or
    /// without brackets) in the current database: one row per column of each of its keys, all
    /// ascending and unique.
    /// </summary>
    private static async IAsyncEnumerable<Token> RunSumatraInitialRpcQuery2(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext tdsServerContext,
        string table)
    {
        var parts = table.Split('.').Select(p => p.Trim('[', ']')).ToArray();
        var tableName = parts[^1];
        var schemaName = parts.Length > 1 ? parts[^2] : null;

        var colMd = new[]
        {
            col<Lex>(NVarChar128, "INDEX_NAME", Identity, "1"),
            col<Lex>(NVarChar128, "COLUMN_NAME", Identity, "2"),
            col<Lex>(Int, "IS_ASCENDING", Identity, "3"),
            col<Lex>(Int, "IS_UNIQUE", Identity, "4"),
        };

        var rows = new List<object?[]>();
        var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper).ConfigureAwait(false);
        if (database != null
            && (await database.GetTables(owner, executionOptions, serverHelper).ConfigureAwait(false)).TryGetValue(tableName, out var tableInfo)
            && (schemaName == null || tableInfo.SchemaName == schemaName))
        {
            foreach (var key in tableInfo.Keys.OrderBy(k => k.Name))
            {
                rows.AddRange(key.Columns.Select(c => new object?[] { key.Name, c, 1, -1 }));
            }
        }

        foreach (var t in DciDataTableTdsProcessor.GetTokensRelationalResult(colMd, rows.ToArray(), x => x))
        {
            yield return t;
        }
    }
}
