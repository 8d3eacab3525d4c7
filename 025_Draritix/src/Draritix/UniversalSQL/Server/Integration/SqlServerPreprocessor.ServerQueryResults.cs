/*
 * Builds the small single-row result sets that the preprocessor returns for server-information
 * queries, as TDS tokens. Each generator first yields a ColMetadataToken describing the columns,
 * then one RowToken that carries the values and refers back to that metadata. Most values are
 * fixed text or numbers. The current-database result set also reads the session's process id and
 * user name, the server host name, and the database that the server context resolves.
 */
namespace Draritix.UniversalSQL.Server.Integration;

using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Yields one nullable-disabled NVarChar column named "Name" (length 2000) and one row holding
    /// the fixed server name text.
    /// </summary>
    internal async static IAsyncEnumerable<Microsoft.Data.Tools.TdsLib.Tokens.Token> GenerateResultSetForServerQuery(GlobalState owner, ExecutionOptions executionOptions)
    {
        var serverName = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false)
            });

        // The metadata token has to be sent before the row, because the RowToken below is built
        // against it to lay out its values.
        yield return serverName;

        yield return new RowToken(
            owner,
            executionOptions,
            serverName,
            new object[] { "Invantive Universal SQL Server" });
    }

    /// <summary>
    /// Same shape as the server-name result, but the column is unnamed and the row carries the
    /// fixed version text "16.0.1135.2".
    /// </summary>
    internal async static IAsyncEnumerable<Microsoft.Data.Tools.TdsLib.Tokens.Token> GenerateResultSetForServerPropertyQuery(GlobalState owner, ExecutionOptions executionOptions)
    {
        var serverName = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false)
            });

        yield return serverName;

        yield return new RowToken(
            owner,
            executionOptions,
            serverName,
            new object[] { "16.0.1135.2" });
    }

    /// <summary>
    /// Produces the same output as GenerateResultSetForServerPropertyQuery: one unnamed NVarChar
    /// column with the fixed version text.
    /// </summary>
    internal async static IAsyncEnumerable<Microsoft.Data.Tools.TdsLib.Tokens.Token> GenerateResultSetForVersionQuery(GlobalState owner, ExecutionOptions executionOptions)
    {
        var version = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false)
            });

        yield return version;

        yield return new RowToken(
            owner,
            executionOptions,
            version,
            new object[] { "16.0.1135.2" });
    }

    /// <summary>
    /// Uses an Int2 column rather than text, so the single value 0 is sent as a two-byte integer.
    /// </summary>
    internal async static IAsyncEnumerable<Microsoft.Data.Tools.TdsLib.Tokens.Token> GenerateResultSetForVersionNumericQuery(GlobalState owner, ExecutionOptions executionOptions)
    {
        var version = new ColMetadataToken(
            null,
            new List<ColumnDataInfo>
            {
                TdsDataModel.NewInt2Column(owner, executionOptions, "", false)
            });

        yield return version;

        yield return new RowToken(
            owner,
            executionOptions,
            version,
            new object[] { 0 });
    }

    /// <summary>
    /// Nine columns, with the row values given in matching order: host name, process id (Int2),
    /// edition text, version text, user name, compatibility level (Int1), database collation, a
    /// fixed collation text, and database name.
    /// </summary>
    public async static IAsyncEnumerable<Microsoft.Data.Tools.TdsLib.Tokens.Token> GenerateResultSetForCurrentDatabaseQuery(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper)
    {
        var metaData =
            new ColMetadataToken(
                null,
                new List<ColumnDataInfo>
                {
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false),
                    TdsDataModel.NewInt2Column(owner, executionOptions, "", false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false),
                    TdsDataModel.NewInt1Column(owner, executionOptions, "compatibility_level", false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "collation_name", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 2000, false)
                });

        // The metadata is yielded before the database lookup, so a client can already have the
        // column layout when the lookup below fails.
        yield return (metaData);

        TdsServerDatabase currentDatabase =
            await tdsServerContext.GetCurrentDatabase(
                    owner,
                    executionOptions,
                    serverHelper);

        // When no current database is resolved, the stream ends with a DraritixTdsException
        // carrying code "itgenssr039" and a translated message, and no row is sent.
        if (currentDatabase == null)
        {
            throw new
                Microsoft.Data.Tools.TdsLib.DraritixTdsException(
                    owner,
                    executionOptions,
                    "itgenssr039",
                    Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
        }

        // Each value's position must line up with its column in metaData; reordering either list
        // would send values under the wrong column type.
        yield return
            new RowToken(
                owner,
                executionOptions,
                metaData,
                new object[]
                {
                    serverHelper.ServerHostName,
                    tdsServerContext.ProcessId,
                    "Developer Edition (64-bit)",
                    "16.0.1135.2",
                    tdsServerContext.UserName,
                    currentDatabase.CompatibilityLevel,
                    currentDatabase.Collation,
                    "SQL_Latin1_General_CP1_CI_AS",
                    currentDatabase.Name
                });
    }
}
