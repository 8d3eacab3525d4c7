using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// The exception (EXCEPTION) handler of a block (BEGIN ... [EXCEPTION WHEN ...] [OTHERS ...] END).
/// A handler statement can only be set when the block runs, since the handler is only entered on an exception.
/// </summary>
public sealed class PSqlDebugHandler
{
  /// <summary>
  /// Creates an instance for internal use.
  /// </summary>
  internal PSqlDebugHandler(PSqlDebugUnit unit, int blockNumber, string name, IReadOnlyList<string>? messageCodes, int firstLine)
  {
    Unit = unit;
    BlockNumber = blockNumber;
    Name = name;
    MessageCodes = messageCodes;
    FirstLine = firstLine;
  }

  /// <summary>
  /// The block (BEGIN ... END) of the unit this handler belongs to.
  /// </summary>
  public int BlockNumber { get; }

  /// <summary>
  /// The exception (EXCEPTION) handler being entered based on the given exception.
  /// A validation exception matches a handler with its own message code;
  /// otherwise the OTHERS handler of the block matches.
  /// </summary>
  /// <param name="enclosingHandlers">The exception handlers which are enclosing the statement which threw the exception.</param>
  /// <param name="exception">The exception which was thrown.</param>
  public static PSqlDebugHandler? FindCatchingHandler(IReadOnlyList<PSqlDebugHandler> enclosingHandlers, Exception exception)
  {
    // Handlers are grouped into runs of adjacent entries with the same block number and the same
    // unit; the list is innermost first, so the first run with a match wins.
    int i = 0;

    while (i<enclosingHandlers.Count)
    {
      int blockNumber = enclosingHandlers[i].BlockNumber;
      int j = i;

      // Block numbers are only unique within a unit, so the unit is compared too; otherwise equal
      // numbers from a caller's unit would merge into one group.
      while (j<enclosingHandlers.Count && enclosingHandlers[j].BlockNumber==blockNumber
             && ReferenceEquals(enclosingHandlers[j].Unit, enclosingHandlers[i].Unit))
      {
        j++;
      }

      PSqlDebugHandler? others = null;

      // Within a group, a handler with a matching message code takes precedence over OTHERS
      // wherever OTHERS stands; OTHERS is only remembered and used after the whole group is
      // scanned.
      for (int k = i; k<j; k++)
      {
        if (enclosingHandlers[k].IsOthers)
        {
          others = enclosingHandlers[k];
        }
        else if (enclosingHandlers[k].Catches(exception))
        {
          return enclosingHandlers[k];
        }
      }

      if (others is not null)
      {
        return others;
      }

      // No handler of this block matched; continue with the next enclosing block. An empty list
      // gives null.
      i = j;
    }

    return null;
  }

  /// <summary>
  /// The unit (procedure, function, anonymous block or script) the handler belongs to.
  /// </summary>
  public PSqlDebugUnit Unit { get; }

  /// <summary>
  /// The name of the handler.
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// The message codes of the exceptions handled, or <c>null</c> when the handler handles OTHERS.
  /// </summary>
  public IReadOnlyList<string>? MessageCodes { get; }

  /// <summary>
  /// Whether the handler handles OTHERS.
  /// </summary>
  public bool IsOthers => MessageCodes is null;

  /// <summary>
  /// The unit line on which the handler starts (WHEN ... THEN).
  /// </summary>
  public int FirstLine { get; }

  /// <summary>
  /// The source line on which the handler starts (WHEN ... THEN).
  /// </summary>
  public int SourceFirstLine => Unit.GetSourceLine(FirstLine);

  /// <summary>
  /// The step point being the first statement of the handler, or <c>null</c> when
  /// the handler does not contain executable statements.
  /// </summary>
  public PSqlStepPoint? StepPoint { get; internal set; }

  /// <summary>
  /// Whether the handler catches the given exception.
  /// </summary>
  public bool Catches(Exception exception)
  {
    if (IsOthers)
    {
      return true;
    }

    // Only validation exceptions carry a message code; any other exception is caught by OTHERS
    // alone.
    if (exception is not ValidationException validationException)
    {
      return false;
    }

    // Not null here, since IsOthers returned early above. Codes are compared ordinally, so case
    // must match exactly.
    foreach (string messageCode in MessageCodes!)
    {
      if (string.Equals(messageCode, validationException.MessageCode, StringComparison.Ordinal))
      {
        return true;
      }
    }

    return false;
  }

  /// <inheritdoc/>
  public override string ToString() =>
    FormattableString.Invariant($"when {Name.ToLowerInvariant()} at {Unit.Name}, line {SourceFirstLine}");
}
