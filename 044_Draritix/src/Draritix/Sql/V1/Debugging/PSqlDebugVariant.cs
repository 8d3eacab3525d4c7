using System;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// The debug variant of a procedure or function: the PSQL parsed with debug
/// instrumentation; compiled on first use.
/// </summary>
internal sealed class PSqlDebugVariant
{
  private readonly Func<GlobalState, ExecutionOptions, SqlExecutionStep, (ProjectionMeta, PSqlDebugUnit)> compiler;
  private (ProjectionMeta ProjectionMeta, PSqlDebugUnit Unit)? compiled;
  private volatile bool isCompiled;
  private readonly object compileLock = new();

  /// <summary>
  /// Creates an instance.
  /// </summary>
  internal PSqlDebugVariant(
    Func<GlobalState, ExecutionOptions, SqlExecutionStep, (ProjectionMeta, PSqlDebugUnit)> compiler,
    PSqlStatementSource source,
    DateTime createdUtc)
  {
    this.compiler = compiler;
    Source = source;
    CreatedUtc = createdUtc;
  }

  internal PSqlStatementSource Source { get; }

  internal DateTime CreatedUtc { get; }

  /// <summary>
  /// The unit behind the debug variant once the PSQL has been compiled.
  /// </summary>
  internal PSqlDebugUnit? CompiledUnit => compiled?.Unit;

  internal (ProjectionMeta ProjectionMeta, PSqlDebugUnit Unit) Get(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    (ProjectionMeta, PSqlDebugUnit)? result = isCompiled ? compiled : null;

    // Double-checked locking: the fast path reads without the lock, and the value is read again
    // under the lock so the compiler runs at most once.
    if (result is null)
    {
      lock (compileLock)
      {
        result = compiled;

        if (result is null)
        {
          result = compiler(owner, executionOptions, sqlExecutionStep);
          // The unit gets the creation time of the procedure or function, not the time of this
          // compile.
          result.Value.Item2.CreatedUtc = CreatedUtc;
          compiled = result;
          isCompiled = true;
        }
      }
    }

    // Make sure the debugger knows the unit.
    PSqlDebugRuntime.GetDebugContext(executionOptions)?.EnsureUnitKnown(owner, result.Value.Item2);

    return result.Value;
  }
}
