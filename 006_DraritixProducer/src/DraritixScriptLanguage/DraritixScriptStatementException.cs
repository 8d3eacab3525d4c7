using System;

namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
///   Exception which carries a <see cref="DraritixScriptSyntaxError"/>, for example when a statement of Draritix Script
///   meets its own parameters but one is given twice and the like.
/// </summary>
internal sealed class DraritixScriptStatementException
  : Exception
{
    /// <summary>
    /// The message of the exception is the message of the problem, so both tell the same.
    /// </summary>
    public DraritixScriptStatementException(DraritixScriptSyntaxError error)
    : base(error.Message)
  {
    Error = error;
  }

  /// <summary>
  /// The problem with which the
  /// parsing of the statement stopped.
  /// </summary>
  public DraritixScriptSyntaxError Error { get; }
}
