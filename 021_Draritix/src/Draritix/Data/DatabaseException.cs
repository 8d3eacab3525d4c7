using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Provides an exception occurring during database operations.
/// </summary>
public partial class DatabaseException
  : ValidationException
{
  /// <summary>
  /// New exception for an error reported by a database; the failing SQL statement is kept as the
  /// local stack trace of the validation exception.
  /// </summary>
  public DatabaseException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string messageCode,
    string errorMessage,
    string kindRequest = null,
    string sqlStatement = null,
    string ideaForSolution = null,
    Exception innerException = null,
    Guid? uid = null,
    bool? isRecoverable = null,
    string poolIdentityId = null,
    string url = null,
    Guid? partyUid = null,
    string partitionCode = null,
    string tableName = null)
    : base(owner, executionOptions, messageCode, errorMessage, kindRequest, sqlStatement, null, innerException, false, uid, isRecoverable, poolIdentityId, url, partyUid, partitionCode, tableName)
  {
    IdeaForSolution = ideaForSolution;
  }

  /// <summary>
  /// Suggestion of the database how to solve the error, if any.
  /// </summary>
  public string IdeaForSolution { get; }

  /// <summary>
  /// New exception.
  /// </summary>
  [Obsolete]
  public DatabaseException(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  /// <summary>
  /// Convert the underlying exception e to an exception with more context specific messages, if present.
  /// </summary>
  /// <param name="owner">Execution context.</param>
  /// <param name="executionOptions">Execution-specific state.</param>
  /// <param name="provider">Provider starting the exception.</param>
  /// <param name="sqlExecutionStep">Step which caused the execption.</param>
  /// <param name="connection">Any connection for which the exception occurred.</param>
  /// <param name="e">Exception to convert.</param>
  /// <param name="defaultMessageCode">Message code to use when not supplied in the exception message.</param>
  /// <param name="newException">New exception to throw.</param>
  /// <returns>Succesful conversion?</returns>
  public static bool TryConvert(
    GlobalState owner,
    ExecutionOptions executionOptions,
    AnsiSqlProviderBase provider,
    SqlExecutionStep sqlExecutionStep,
    Connection connection,
    Exception e,
    string defaultMessageCode,
    [NotNullWhen(true)]
    out DatabaseException newException)
  {
    // The out value must be set on every path; a null exception yields false and no new exception.
    newException = null;
    if (e == null)
    {
      return false;
    }

    return TryConvertOnlyError(owner, executionOptions, provider, sqlExecutionStep, connection, e, defaultMessageCode, out newException);
  }

  private static bool TryConvertOnlyError(
    GlobalState owner,
    ExecutionOptions executionOptions,
    AnsiSqlProviderBase provider,
    SqlExecutionStep sqlExecutionStep,
    Connection connection,
    Exception inputException,
    string defaultMessageCode,
    [NotNullWhen(true)]
    out DatabaseException newException)
  {
    string message = inputException.Message;

    Match match = ValidationException.errormessageRegex.Match(message);

    // Only messages matching errormessageRegex are converted; for any other message the caller
    // gets false and keeps the original exception.
    if (!match.Success)
    {
      newException = null;
      return false;
    }

    string msg = match.Groups["msg"] == null ? string.Empty : match.Groups["msg"].Value;
    string remainder = match.Groups["remainder"] == null ? string.Empty : match.Groups["remainder"].Value;

    string messageCode;
    string errorMessage;
    string sqlStatement;
    string kindRequest;
    string ideaForSolution;

    try
    {
      // The provider's last error is preferred; if fetching it throws, the parsed msg and
      // remainder stand in.
      provider.GetLastError(
        owner,
        executionOptions,
        connection,
        sqlExecutionStep,
        out messageCode,
        out errorMessage,
        out kindRequest,
        out sqlStatement,
        out ideaForSolution);
    }
    catch (ValidationException couldBeExpectedException)
    {
      // A validation failure still supplies its message code and kind request, so those survive
      // the fallback.
      errorMessage = msg + "\n" + couldBeExpectedException.ErrorMessage;
      sqlStatement = remainder;

      messageCode = couldBeExpectedException.MessageCode;
      kindRequest = couldBeExpectedException.KindRequest;
      ideaForSolution = null;
    }
    catch (Exception ex)
    {
      errorMessage = msg + "\n" + ex.Message;
      sqlStatement = remainder;

      messageCode = null;
      kindRequest = null;
      ideaForSolution = null;
    }

    // An empty message or statement from the provider also falls back to the parsed parts.
    if (string.IsNullOrEmpty(errorMessage))
    {
      errorMessage = msg;
    }

    if (string.IsNullOrEmpty(sqlStatement))
    {
      sqlStatement = remainder;
    }

    // Flags the wrapped exception's message as hidden; the converted message and statement take
    // its place.
    inputException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-message-hide", true, false);

    // Message code order: provider, then the Oracle code found in the exception, then
    // defaultMessageCode, then "itgendex001".
    if (string.IsNullOrEmpty(messageCode))
    {
      messageCode = ErrorConstants.GetOracleMessageCode(inputException);
    }

    if (string.IsNullOrEmpty(messageCode))
    {
      if (string.IsNullOrEmpty(defaultMessageCode))
      {
        messageCode = "itgendex001";
      }
      else
      {
        messageCode = defaultMessageCode;
      }
    }

    newException = new DatabaseException(
      owner,
      executionOptions,
      messageCode,
      errorMessage,
      kindRequest,
      sqlStatement,
      ideaForSolution,
      inputException,
      null,
      null,
      null,
      null,
      null,
      null,
      null);

    return true;
  }

  /// <summary>
  /// Type which can be used for indexing errors.
  /// </summary>
  public override string TypeCode
  {
    get
    {
      return "itgenete031";
    }
  }
}
