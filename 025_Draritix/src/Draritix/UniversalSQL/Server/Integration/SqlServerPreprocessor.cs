using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Payloads;
using RpcRequest = Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// SQL Server SQL text pre-processors.
/// </summary>
internal static partial class SqlServerPreprocessor {
  /// <summary>
  /// Runs a pre-processor for the given <paramref name="sqlStatement"/> and returns tokens coming back to the client.
  /// </summary>
  /// <param name="owner">Universal SQL instance.</param>
  /// <param name="executionOptions">Universal SQL Execution options.</param>
  /// <param name="sqlExecutionStep">Primary SQL execution step we are pre-processing. This step will be updated if pre-processing contains multiple steps.</param>
  /// <param name="serverHelper">Handler for serving the client.</param>
  /// <param name="tdsServerContext">Main connection details.</param>
  /// <param name="sqlStatement">Text with SQL in the TDS interpretation.</param>
  /// <param name="isRpc">When TRUE, we are running RPC.</param>
  /// <param name="tableValuedParameters">Parameters passed.</param>
  /// <returns>Windows SQL Server (TDS) tokens for the client.</returns>
  public static IAsyncEnumerable<Token> Run(
    GlobalState           owner
  , ExecutionOptions      executionOptions
  , SqlExecutionStep      sqlExecutionStep
  , ITdsServerHelper      serverHelper
  , TdsServerContext      tdsServerContext
  , ref string            sqlStatement
  , bool                  isRpc
  , RpcRequest.TableValuedParameters? tableValuedParameters
  ) {
    IAsyncEnumerable<Token> result;

    // Table-valued parameters reach only the RPC path and are ignored for plain SQL text. In both
    // paths the caller gets back any rewritten statement through the ref parameter.
    if (isRpc)
      result = RunAsRpcBatch(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, ref sqlStatement, tableValuedParameters);
    else
      result = RunAsSqlStatement(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, ref sqlStatement);

    return result;
  }

  /// <summary>
  /// Determine whether the client is Sumatra.
  /// </summary>
  /// <param name="owner">Universal SQL instance.</param>
  /// <param name="executionOptions">Universal SQL Execution options.</param>
  /// <param name="appName">Application name reported by the client.</param>
  /// <returns>TRUE when the client is Sumatra.</returns>
  private static bool IsSumatra(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string appName
  ){
    // This is an exact, case-sensitive comparison. Any other casing, suffix or version text in the
    // reported application name does not count as Sumatra, and a null name gives false.
    bool result = appName == "Sumatra 2022 Server .NET SqlClient";

    return result;
  }

  /// <summary>
  /// Log the sql pre-processor action for subsequent analysis.
  /// </summary>
  /// <param name="owner">Universal SQL instance.</param>
  /// <param name="executionOptions">Universal SQL Execution options.</param>
  /// <param name="sqlExecutionStep">SQL step to execute.</param>
  /// <param name="serverHelper">Handler for serving the client.</param>
  /// <param name="tdsServerContext">Main connection details.</param>
  /// <param name="sqlStatementTypeCode">Code of the type of SQL statement pre-processed.</param>
  /// <param name="sqlStatement">Text with SQL to log with primary implementer.</param>
  /// <param name="iterator">Tokens resulting from pre-processing.</param>
  private static void LogPreProcessorAction(
    GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , ITdsServerHelper serverHelper
  , TdsServerContext tdsServerContext
  , string sqlStatementTypeCode
  , string sqlStatement
  , IAsyncEnumerable<Token> iterator
  ) {
    // This is written at Verbose level with the Universal SQL server tags. A null application name
    // is concatenated as empty text, so the message is still produced.
    DraritixTrace.WriteLine(owner, executionOptions
    , "Pre-processed SQL statement " + sqlStatementTypeCode + " by " + tdsServerContext.AppName + " into iterator: " + sqlStatement

    , "itgenssr078"
    , LoggingLevel.Debug
    , LoggingTags.UniversalSqlServerTags
    );
  }

  /// <summary>
  /// Runs a pre-processor for a SQL statement (no RPC) for the given <paramref name="sqlStatement"/>.
  /// </summary>
  /// <param name="owner">Universal SQL instance.</param>
  /// <param name="executionOptions">Universal SQL Execution options.</param>
  /// <param name="sqlExecutionStep">SQL step to execute.</param>
  /// <param name="serverHelper">Handler for serving the client.</param>
  /// <param name="tdsServerContext">Main connection details.</param>
  /// <param name="sqlStatement">Text with SQL in the TDS interpretation.</param>
  /// <returns>Windows SQL Server (TDS) tokens for the client.</returns>
  private static IAsyncEnumerable<Token> RunAsSqlStatement(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , ITdsServerHelper serverHelper
    , TdsServerContext tdsServerContext
    , ref string sqlStatement
  ) {
    // Handlers are tried in a fixed order and the first non-null result wins, so general handling
    // takes precedence over every tool-specific one. Reordering these calls changes which handler
    // claims a statement that several could match. Because the text is passed by ref, each later
    // handler sees it as earlier handlers left it.
    IAsyncEnumerable<Token>? result = RunAsSqlStatementGeneral(owner
                                                              , executionOptions
                                                              , sqlExecutionStep
                                                              , serverHelper
                                                              , tdsServerContext
                                                              , ref sqlStatement);

    // SQL Server Management Studio.
    result ??= RunAsSqlStatementSqlServerManagementStudio(owner
                                                         , executionOptions
                                                         , sqlExecutionStep
                                                         , serverHelper
                                                         , tdsServerContext
                                                         , ref sqlStatement);

    // This is only reached when neither the general nor the SQL Server Management Studio handler
    // produced tokens.
    result ??= RunAsSqlStatementDraritixProducer(owner
                                                , executionOptions
                                                , sqlExecutionStep
                                                , serverHelper
                                                , tdsServerContext
                                                , ref sqlStatement);

    // Azure Data Studio.
    result ??= RunAsSqlStatementAzureDataStudio(owner
                                               , executionOptions
                                               , sqlExecutionStep
                                               , serverHelper
                                               , tdsServerContext
                                               , ref sqlStatement);

    // This is tried last, so the Sumatra handling only applies to statements that none of the
    // handlers above claimed.
    result ??= RunAsSqlStatementSumatra(owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , serverHelper
                                        , tdsServerContext
                                        , ref sqlStatement);

    // This stays null when no handler recognises the statement.
    return result;
  }
}
