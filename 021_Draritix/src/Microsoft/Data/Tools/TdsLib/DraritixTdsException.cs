using Draritix.Basics;

using JetBrains.Annotations;

namespace Microsoft.Data.Tools.TdsLib;

/// <summary>
/// Error in the TDS evaluation.
/// </summary>
/// <remarks>
/// Caller participates fully in
/// retry execution and cancellation.
/// </remarks>
public class DraritixTdsException
  : ValidationException
{
  /// <summary>
  /// Constructor using a custom error message.
  /// </summary>
  /// <param name="owner">
  /// Owner global state of all connections in Draritix Network Data Processor.
  /// </param>
  /// <param name="executionOptions">
  /// Options related to the execution of the current query.
  /// </param>
  /// <param name="kindRequest">
  /// Optional request identification to support identification
  /// if an error occurs for internal visibility.
  /// </param>
  /// <param name="localStackTrace">
  /// Optional technical trace information for internal visibility.
  /// </param>
  /// <param name="naturalKey">
  /// Natural key in case the error was bound to a specific instance
  /// of a type like an error processing a row. This makes the exception
  /// self-contained to support batch handling of exceptions in sequences
  /// or concurrent evaluation.
  /// </param>
  /// <param name="innerException">
  /// Inner exception like a SQL exception.
  /// </param>
  public DraritixTdsException(
    GlobalState             owner
  , ExecutionOptions        executionOptions
  , string                  messageCode
  , string                  errorMessage
  , [CanBeNull] string      kindRequest    = null
  , [CanBeNull] string      localStackTrace = null
  , [CanBeNull] string      naturalKey     = null
  , [CanBeNull] Exception   innerException = null
  , [CanBeNull] string      columnName     = null
    )
    : base(owner, executionOptions, messageCode, errorMessage, kindRequest, localStackTrace, naturalKey ?? columnName, innerException)
  {
  }
}
