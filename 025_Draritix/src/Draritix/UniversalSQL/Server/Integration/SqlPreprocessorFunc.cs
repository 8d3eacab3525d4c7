/*
 * Defines the signature of an asynchronous SQL preprocessor that turns a statement into a stream
 * of TDS tokens.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Execution options and step may be null; the tokens arrive lazily as an async stream.
    /// </summary>
    public delegate IAsyncEnumerable<Token> SqlPreprocessorFunc(
        GlobalState       owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerContext  tdsServerContext,
        TdsVersion        tdsVersion,
        string            sqlStatement
    );
}
