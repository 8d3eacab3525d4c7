/*
 * Routes each call of a PSQL procedure or function either to its normal compiled projection or,
 * when the execution options carry a debug context and a debug variant exists, to the instrumented
 * projection run inside a debugger frame. The two MethodInfo fields and GetInvokeExpression build
 * expression-tree calls to InvokeProcedure or InvokeFunction, with the specification bound as a
 * constant. At run time both entry points resolve the normal projection meta and pass it to
 * Invoke, which chooses the variant.
 */
using System.Linq.Expressions;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// Invokes a procedure or function using its debug variant (separate PSQL tree,
/// also used when the query is run by the debugger or the tracer).
/// </summary>
internal static class PSqlDebugInvoker
{
  /// <summary>
  /// Invocation of a procedure referenced as specification.
  /// </summary>
  internal static readonly MethodInfo invokeProcedureMethodInfo = ExpressionUtility.EnsureNotNull(
    typeof(PSqlDebugInvoker).GetMethod("InvokeProcedure", BindingFlags.Static | BindingFlags.NonPublic),
    nameof(invokeProcedureMethodInfo));

  /// <summary>
  /// Invocation of a function referenced as specification.
  /// </summary>
  internal static readonly MethodInfo invokeFunctionMethodInfo = ExpressionUtility.EnsureNotNull(
    typeof(PSqlDebugInvoker).GetMethod("InvokeFunction", BindingFlags.Static | BindingFlags.NonPublic),
    nameof(invokeFunctionMethodInfo));

  /// <summary>
  /// Found by name through reflection for invokeProcedureMethodInfo, so renaming it or making it
  /// public breaks that lookup; its parameter order must match the arguments built by
  /// GetInvokeExpression.
  /// </summary>
  internal static object InvokeProcedure(
    PSqlProcedureSpec procedure,
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    ISparseArray variableRow)
  {
    ProjectionMeta? normalProjectionMeta = procedure.ProjectionMeta;

    // A procedure without projection meta is rejected here, before any debugging decision, even
    // when it has a debug variant.
    if (normalProjectionMeta is null)
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenpse098",
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse098_user_message"));
    }

    return Invoke(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, variableRow, normalProjectionMeta, procedure.DebugVariant);
  }

  internal static object InvokeFunction(
    PSqlFunctionSpec function,
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    ISparseArray variableRow)
  {
    // Unlike InvokeProcedure, this leaves the check of the projection meta to
    // GetProjectionMetaChecked.
    return Invoke(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, variableRow, function.GetProjectionMetaChecked(owner, executionOptions), function.DebugVariant);
  }

  private static object Invoke(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    ISparseArray variableRow,
    ProjectionMeta normalProjectionMeta,
    PSqlDebugVariant? debugVariant)
  {
    // No debugging, tracing or flamegraph: invoke the normal variant directly.
    if (debugVariant is null || PSqlDebugRuntime.GetDebugContext(executionOptions) is null)
    {
      return normalProjectionMeta.Projection(
        owner,
        executionOptions,
        sqlExecutionStep,
        sparseArrayPool,
        queryStatePerExecution,
        null,
        variableRow,
        null,
        null,
        null,
        null,
        null);
    }

    // Compiles the debug variant on its first use and makes sure the debugger knows its unit.
    var (debugProjectionMeta, debugUnit) = debugVariant.Get(owner, executionOptions, sqlExecutionStep);

    // The context was found above, so EnterFrame returns a frame and makes it the current frame of
    // this thread.
    PSqlDebugFrame frame = PSqlDebugRuntime.EnterFrame(owner, executionOptions, debugUnit, variableRow)!;

    try
    {
      return debugProjectionMeta.Projection(
        owner,
        executionOptions,
        sqlExecutionStep,
        sparseArrayPool,
        queryStatePerExecution,
        null,
        variableRow,
        null,
        null,
        null,
        null,
        null);
    }
    finally
    {
      // Runs even when the projection throws, so the thread's current frame goes back to the
      // caller's frame and later step points do not attach to a finished frame.
      PSqlDebugRuntime.LeaveFrame(owner, frame);
    }
  }

  /// <summary>
  /// The specification comes first and variableRow last, matching the parameter order of
  /// InvokeProcedure and InvokeFunction.
  /// </summary>
  internal static Expression GetInvokeExpression(MethodInfo method, object specification, Expression variableRow) =>
    Expression.Call(
      method,
      Expression.Constant(specification),
      TransformToExpression.OwnerParameterExpression,
      TransformToExpression.ExecutionOptionsParameterExpression,
      TransformToExpression.SqlExecutionStepParameterExpression,
      TransformToExpression.SparseArrayPoolParameterExpression,
      TransformToExpression.QueryStateParameterExpression,
      variableRow);
}
