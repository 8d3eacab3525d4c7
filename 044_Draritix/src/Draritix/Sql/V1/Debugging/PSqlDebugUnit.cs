using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

using Draritix.Data;

using Antlr4.Runtime;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// The analysable unit of execution derived from a PSQL parse tree.
/// </summary>
public sealed class PSqlDebugUnit
{
  /// <summary>
  /// The display and parse name of an anonymous block.
  /// </summary>
  public const string AnonymousBlockName = "anonymous block";

  private const int MaxStepPointTextLength = 120;

  /// <summary>
  /// Lazy match: the list stops at the first 'from', 'using', ';' or the end, e.g. "select a into
  /// x, y from t" gives "x, y".
  /// </summary>
  private static readonly Regex intoList = new(@"\binto\s+(?<list>.+?)(\s+from\b|\s+using\b|\s*;|$)", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

  /// <summary>
  /// Shared by all units; incremented with Interlocked so concurrent compiles get distinct ids.
  /// </summary>
  private static int idCounter;
  private int handlerBlockCounter;

  private readonly List<PSqlStepPoint> stepPoints = new();

  // Mutable compile-time state; not thread-safe.
  private readonly Stack<PSqlStepPoint> compileParents = new();
  private readonly Stack<IReadOnlyList<PSqlDebugHandler>> compileHandlers = new();

  /// <summary>
  /// Creates an instance.
  /// </summary>
  public PSqlDebugUnit(PSqlDebugUnitKind kind, string name, PSqlStatementSource? source, string? text)
  {
    Id = Interlocked.Increment(ref idCounter);
    Kind = kind;
    // Only all-upper-case identifiers of procedures and functions are lower-cased; mixed case or
    // quoted names and other unit kinds stay as written.
    Name = (kind == PSqlDebugUnitKind.Procedure || kind == PSqlDebugUnitKind.Function) && Regex.IsMatch(name, "^[A-Z_][A-Z0-9_$#]*$")
      ? name.ToLowerInvariant()
      : name;
    Source = source;
    Text = text;
    CompiledUtc = DateTime.UtcNow;
  }

  /// <summary>
  /// Unique identifier of this unit.
  /// </summary>
  public int Id { get; }

  /// <summary>
  /// Kind of this unit.
  /// </summary>
  public PSqlDebugUnitKind Kind { get; }

  /// <summary>
  /// Name of this unit as displayed; upper case procedure and function names are
  /// displayed in lower case.
  /// </summary>
  public string Name { get; internal set; }

  /// <summary>
  /// The PSQL source of this unit, or <c>null</c> for anonymous blocks.
  /// </summary>
  public PSqlStatementSource? Source { get; }

  /// <summary>
  /// The text of this unit.
  /// </summary>
  public string? Text { get; }

  /// <summary>
  /// Creation time of the procedure or function.
  /// </summary>
  public DateTime CreatedUtc { get; internal set; }

  /// <summary>
  /// Last compile time of this unit.
  /// </summary>
  public DateTime CompiledUtc { get; }

  /// <summary>
  /// Connector manager having compiled the unit.
  /// </summary>
  internal IProviderManager? Manager { get; set; }

  /// <summary>
  /// All step points of this unit.
  /// </summary>
  public IReadOnlyList<PSqlStepPoint> StepPoints => stepPoints;

  /// <summary>
  /// Translates a line within this unit (unit lines start at 1) to the source
  /// document. Units without their own source have equal unit and document lines.
  /// </summary>
  public int GetSourceLine(int unitLine) => Source?.GetSourceLine(unitLine) ?? unitLine;

  /// <summary>
  /// The most specific step point covering the given source line; for lines without
  /// executable statements the first step point starting after the line; <c>null</c>
  /// when no step point is attributable to the line.
  /// </summary>
  public PSqlStepPoint? FindStepPointForSourceLine(int sourceLine)
  {
    // The last line is the highest last line of any step point; a unit without step points accepts
    // only its first line.
    int sourceLastLine = stepPoints.Count == 0 ? GetSourceLine(1) : stepPoints.Max(sp => sp.SourceLastLine);

    if (sourceLine < GetSourceLine(1) || sourceLine > sourceLastLine)
    {
      return null;
    }

    PSqlStepPoint? best = null;

    // The most specific step point covering the line; pass and handler step points are skipped.
    foreach (PSqlStepPoint stepPoint in stepPoints)
    {
      // The deeper step point wins, so a statement inside a loop is chosen over the loop covering
      // the same line.
      if (stepPoint.Kind != PSqlStepPointKind.Pass && stepPoint.Kind != PSqlStepPointKind.Handler && stepPoint.CoversSourceLine(sourceLine) && (best is null || stepPoint.Depth > best.Depth))
      {
        best = stepPoint;
      }
    }

    if (best is not null)
    {
      return best;
    }

    // Line without executable statements; step point until the next line.
    return stepPoints
      .Where(sp => sp.Kind != PSqlStepPointKind.Pass && sp.Kind != PSqlStepPointKind.Handler && sp.SourceFirstLine > sourceLine)
      .OrderBy(sp => sp.SourceFirstLine)
      .ThenBy(sp => sp.FirstColumn)
      .FirstOrDefault();
  }

  internal PSqlStepPoint? CurrentCompileParent => compileParents.Count == 0 ? null : compileParents.Peek();

  internal PSqlStepPoint AddStepPoint(PSqlStepPointKind kind, string? statementKind, ParserRuleContext context, PSqlScope scope, bool push)
  {
    IToken stop = context.Stop ?? context.Start;
    // Runs of whitespace, line breaks included, collapse to one space for display.
    string text = string.Join(" ", context.GetOriginalText().Split((char[]?) null, StringSplitOptions.RemoveEmptyEntries));

    if (text.Length > MaxStepPointTextLength)
    {
      // 117 characters plus "..." give exactly the 120-character maximum.
      text = text.Substring(0, 117) + "...";
    }

    var stepPoint = new PSqlStepPoint(
      this,
      stepPoints.Count + 1,
      kind,
      statementKind,
      context.Start.Line,
      context.Start.Column + 1,
      stop.Line,
      stop.Column + 1 + Math.Max(0, (stop.Text?.Length ?? 1) - 1),
      text,
      CurrentCompileParent,
      scope.VariablesInScope.ToArray(),
      compileHandlers.Count == 0 ? Array.Empty<PSqlDebugHandler>() : compileHandlers.Peek());

    stepPoint.WrittenVariableNames = GetWrittenVariableNames(statementKind, text);

    stepPoints.Add(stepPoint);

    if (push)
    {
      compileParents.Push(stepPoint);
    }

    return stepPoint;
  }

  // Names of the PSQL variables the statement writes
  // ('assignment', non-batch 'select ... into', non-batch 'execute immediate ... into').
  private static IReadOnlyList<string> GetWrittenVariableNames(string? statementKind, string text)
  {
    if (statementKind == "assignment")
    {
      int assignmentIndex = text.IndexOf(":=", StringComparison.Ordinal);

      return assignmentIndex > 0 ? new[] { text.Substring(0, assignmentIndex).Trim() } : Array.Empty<string>();
    }

    if (statementKind == "select" || statementKind == "execute immediate")
    {
      // The into-list ends before 'from', 'using', ';' or the end of the text.
      Match match = intoList.Match(text);

      // An into-list with '@' is skipped; per the note above, batch forms report no written
      // variables.
      if (match.Success && !match.Groups["list"].Value.Contains("@"))
      {
        return match.Groups["list"].Value.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
      }
    }

    return Array.Empty<string>();
  }

  // Pass pseudo step points become the compile parent of the step points added afterwards.
  internal PSqlStepPoint AddPassStepPoint(PSqlStepPoint loopStepPoint, PSqlScope scope)
  {
    var stepPoint = new PSqlStepPoint(
      this,
      stepPoints.Count + 1,
      PSqlStepPointKind.Pass,
      "pass",
      loopStepPoint.FirstLine,
      loopStepPoint.FirstColumn,
      loopStepPoint.LastLine,
      loopStepPoint.LastColumn,
      loopStepPoint.Text,
      loopStepPoint,
      scope.VariablesInScope.ToArray(),
      loopStepPoint.EnclosingHandlers);

    stepPoints.Add(stepPoint);

    // Always pushed, unlike AddStepPoint; the caller must end it with EndStatement.
    compileParents.Push(stepPoint);

    return stepPoint;
  }

  internal PSqlStepPoint AddScriptStepPoint(string statementKind, int firstLine, int lastLine, string text)
  {
    string displayText = string.Join(" ", text.Split((char[]?) null, StringSplitOptions.RemoveEmptyEntries));

    if (displayText.Length > MaxStepPointTextLength)
    {
      displayText = displayText.Substring(0, 117) + "...";
    }

    var stepPoint = new PSqlStepPoint(this, stepPoints.Count + 1, PSqlStepPointKind.Statement, statementKind, firstLine, 1, lastLine, 1, displayText, null, Array.Empty<PSqlVariable>(), Array.Empty<PSqlDebugHandler>());

    stepPoints.Add(stepPoint);

    return stepPoint;
  }

  internal void EndStatement(PSqlStepPoint stepPoint)
  {
    // Pops only when the given step point is on top, so ending a step point that was added without
    // push changes nothing.
    if (compileParents.Count > 0 && ReferenceEquals(compileParents.Peek(), stepPoint))
    {
      compileParents.Pop();
    }
  }

  internal int NewHandlerBlockNumber() => ++handlerBlockCounter;

  internal void BeginHandlers(IReadOnlyList<PSqlDebugHandler> handlers)
  {
    IReadOnlyList<PSqlDebugHandler> outer = compileHandlers.Count == 0 ? Array.Empty<PSqlDebugHandler>() : compileHandlers.Peek();

    var combined = new List<PSqlDebugHandler>(handlers.Count + outer.Count);

    // Innermost block first; the handlers of one block are kept together.
    combined.AddRange(handlers);
    combined.AddRange(outer);

    // Stored as an array snapshot, so step points added later keep the handler list that was
    // active when they were compiled.
    compileHandlers.Push(combined.ToArray());
  }

  internal void EndHandlers()
  {
    if (compileHandlers.Count > 0)
    {
      compileHandlers.Pop();
    }
  }

  /// <inheritdoc/>
  public override string ToString() => FormattableString.Invariant($"{Kind} {Name} ({stepPoints.Count} step points)");
}
