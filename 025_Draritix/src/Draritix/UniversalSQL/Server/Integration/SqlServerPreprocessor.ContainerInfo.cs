using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Preprocess verifying the requested query string.
/// </summary>
internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Retrieves the container which is the database name.
    /// </summary>
    /// <param name="owner">SQL session.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="tdsServerContext">Server context.</param>
    /// <returns>Token with value for the result set.</returns>
    public static async IAsyncEnumerable<Token> GetContainerName(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext)
    {
        // The result is one unnamed nvarchar column, the same shape GetServerName uses.
        var colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewNVarCharColumn(owner, executionOptions, string.Empty, 2000, false) });
        yield return colMetadata;

        // The row is encoded against colMetadata, so it must come after that token and carry
        // exactly one value for its single column.
        yield return new RowToken(owner, executionOptions, colMetadata, new object[] { tdsServerContext.CurrentDatabase });
    }

    /// <summary>
    /// Retrieves the server name.
    /// </summary>
    /// <param name="owner">SQL session.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="serverHelper">Helper with services on the SQL Server session.</param>
    /// <returns>Token with value for the result set.</returns>
    public static async IAsyncEnumerable<Token> GetServerName(GlobalState owner, ExecutionOptions executionOptions, ITdsServerHelper serverHelper)
    {
        var colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewNVarCharColumn(owner, executionOptions, string.Empty, 2000, false) });
        yield return colMetadata;

        yield return new RowToken(owner, executionOptions, colMetadata, new object[] { serverHelper.ServerHostName });
    }

    /// <summary>
    /// Retrieves a Boolean value indicating if the connector has an unhandled exception.
    /// </summary>
    /// <param name="owner">SQL session.</param>
    /// <param name="executionOptions">Options.</param>
    /// <returns>Token with value for the result set.</returns>
    public static async IAsyncEnumerable<Token> GetHasConnectorError(GlobalState owner, ExecutionOptions executionOptions)
    {
        var colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewBitColumn(owner, executionOptions, string.Empty, false) });
        yield return colMetadata;

        // This always reports false; no connector state is consulted.
        yield return new RowToken(owner, executionOptions, colMetadata, new object[] { false });
    }

    /// <summary>
    /// Retrieves a value indicating if the master database is accessible.
    /// </summary>
    /// <param name="owner">SQL session.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="tdsServerContext">Server context.</param>
    /// <param name="serverHelper">Helper with services on the SQL Server session.</param>
    /// <returns>Token with value for the result set.</returns>
    public static async IAsyncEnumerable<Token> GetHasMasterAccess(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext, ITdsServerHelper serverHelper)
    {
        var colMetadata = new ColMetadataToken(null, new List<ColumnDataInfo> { TdsDataModel.NewNVarCharColumn(owner, executionOptions, "IsAccessible", 40, false) });
        // The column description is yielded before the database lookup, so if GetDatabases fails,
        // the client has already received metadata with no row after it.
        yield return colMetadata;

        var databases = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);
        // The return value is not checked; when the key is absent, database stays null and the
        // line below handles that.
        databases.TryGetValue("master", out TdsServerDatabase? database);

        // The answer is the text "true" or "false" rather than a bit, and a missing "master" entry
        // also reads as "false".
        yield return new RowToken(owner, executionOptions, colMetadata, new object[] { database != null && database.IsAccessible ? "true" : "false" });
    }
}
