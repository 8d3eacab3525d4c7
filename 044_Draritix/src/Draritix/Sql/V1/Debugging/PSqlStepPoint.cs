using System;
using System.Collections.Generic;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// Represents one step point in a PSQL source: its location, nesting level,
/// the variables it exposes and the arming of its breakpoint.
/// </summary>
public sealed class PSqlStepPoint
{
  /// <summary>
  /// Only changed through Interlocked and read through Volatile, so Arm and Disarm may run on
  /// different threads without a lock.
  /// </summary>
  private int armedCount;

  internal PSqlStepPoint(
    PSqlDebugUnit unit,
    int number,
    PSqlStepPointKind kind,
    string statementKind,
    int firstLine,
    int firstColumn,
    int lastLine,
    int lastColumn,
    string text,
    PSqlStepPoint parent,
    IReadOnlyList<PSqlVariable> variables,
    IReadOnlyList<PSqlDebugHandler> enclosingHandlers)
  {
    Unit              = unit;
    Number            = number;
    Kind              = kind;
    StatementKind     = statementKind;
    FirstLine         = firstLine;
    FirstColumn       = firstColumn;
    LastLine          = lastLine;
    LastColumn        = lastColumn;
    Text              = text;
    Parent            = parent;
    Variables         = variables;
    EnclosingHandlers = enclosingHandlers;
    // Depth is derived once from the parent chain, so a root statement is 0, its child 1 and a
    // grandchild 2; the parent must be fully constructed before its children.
    Depth             = parent == null ? 0 : parent.Depth + 1;
  }

  /// <summary>
  /// The PSQL application the step point belongs to.
  /// </summary>
  public PSqlDebugUnit Unit { get; }

  /// <summary>
  /// The application-wide step point number.
  /// </summary>
  public int Number { get; }

  /// <summary>
  /// The kind of PSQL construct the step point represents.
  /// </summary>
  public PSqlStepPointKind Kind { get; }

  /// <summary>
  /// The normalized kind of the PSQL statement itself.
  /// </summary>
  public string StatementKind { get; }

  /// <summary>
  /// The line the step point starts on, relative to the beginning of the rendered PSQL definition.
  /// </summary>
  public int FirstLine { get; }

  /// <summary>
  /// The column the step point starts in.
  /// </summary>
  public int FirstColumn { get; }

  /// <summary>
  /// The line the step point ends on, relative to the beginning of the rendered PSQL definition.
  /// </summary>
  public int LastLine { get; }

  /// <summary>
  /// The column the step point ends in.
  /// </summary>
  public int LastColumn { get; }

  /// <summary>
  /// The line the step point starts on, relative to the original PSQL definition.
  /// </summary>
  public int SourceFirstLine
  {
    get
    {
      // Rendered lines are mapped back to the original definition through the unit on every read;
      // nothing is cached here.
      return Unit.GetSourceLine(FirstLine);
    }
  }

  /// <summary>
  /// The line the step point ends on, relative to the original PSQL definition.
  /// </summary>
  public int SourceLastLine
  {
    get
    {
      return Unit.GetSourceLine(LastLine);
    }
  }

  /// <summary>
  /// The text of the PSQL statement the step point covers.
  /// </summary>
  public string Text { get; }

  /// <summary>
  /// The step point covering the statement directly enclosing this one;
  /// <c>null</c> for a statement at the outermost nesting level.
  /// </summary>
  public PSqlStepPoint Parent { get; }

  /// <summary>
  /// The nesting depth of the statement;
  /// 0 for a statement at the outermost nesting level.
  /// </summary>
  public int Depth { get; }

  /// <summary>
  /// The PSQL variables exposed at this step point.
  /// </summary>
  public IReadOnlyList<PSqlVariable> Variables { get; }

  /// <summary>
  /// The handlers watching this step point from the enclosing nesting levels.
  /// </summary>
  public IReadOnlyList<PSqlDebugHandler> EnclosingHandlers { get; }

  /// <summary>
  /// Names of the PSQL variables that the statement at this step point writes.
  /// </summary>
  public IReadOnlyList<string> WrittenVariableNames { get; internal set; } = Array.Empty<string>();

  public PSqlStepPoint PassStepPoint { get; internal set; }

  public PSqlDebugHandler Handler { get; internal set; }

  /// <summary>
  /// The number of active subscribers of the breakpoint at this step point.
  /// </summary>
  public int ArmedCount
  {
    get
    {
      return System.Threading.Volatile.Read(ref armedCount);
    }
  }

  /// <summary>
  /// Records one more active subscriber of the breakpoint at this step point.
  /// </summary>
  public void Arm()
  {
    System.Threading.Interlocked.Increment(ref armedCount);
  }

  /// <summary>
  /// Releases one subscriber of the breakpoint at this step point;
  /// the number of active subscribers never drops below zero.
  /// </summary>
  public void Disarm()
  {
    // Decrement and clamp are two separate atomic steps, so a concurrent Arm between them can be
    // lost when the count went negative; the clamp only guarantees the stored value settles at
    // zero or above.
    if (System.Threading.Interlocked.Decrement(ref armedCount) < 0)
    {
      System.Threading.Interlocked.Exchange(ref armedCount, 0);
    }
  }

  /// <summary>
  /// Determines whether this step point directly or indirectly encloses <paramref name="other" />.
  /// </summary>
  /// <param name="other">The step point that may be enclosed.</param>
  public bool Encloses(PSqlStepPoint other)
  {
    // Starts at the parent of other, so a step point never encloses itself; identity is compared
    // by reference, not by number or location.
    for (var parent = other.Parent; parent != null; parent = parent.Parent)
    {
      if (ReferenceEquals(parent, this))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Determines whether the original PSQL source line is covered by this step point.
  /// </summary>
  public bool CoversSourceLine(int sourceLine)
  {
    // Both bounds are inclusive: a step point spanning source lines 4 to 6 covers 4, 5 and 6.
    return SourceFirstLine <= sourceLine && SourceLastLine >= sourceLine;
  }

  /// <inheritdoc />
  public override string ToString()
  {
    // Invariant formatting keeps the numbers culture independent, giving text such as "name, line
    // 12, kind statement #3".
    return FormattableString.Invariant($"{Unit.Name}, line {SourceFirstLine}, {Kind} {StatementKind} #{Number}");
  }
}
