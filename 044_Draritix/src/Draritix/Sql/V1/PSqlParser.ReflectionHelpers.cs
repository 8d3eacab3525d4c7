using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1 {
  static partial class PSqlParser {
    #region infrastructure
    /// <summary>
    /// Matches only a ValidationException whose MessageCode is non-null and appears in the list,
    /// compared with exact case. Any other exception type never matches, and an empty list never
    /// matches. The owner, options and step arguments are not read.
    /// </summary>
    static public bool CompareExceptionsOnMessageCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex, List<String> expectedExceptionCodes) {
      return ex is ValidationException vex
          && vex.MessageCode != null
          && expectedExceptionCodes.Contains(vex.MessageCode);
    }

    /// <summary>
    /// Resolved once when the type is initialised. The parameter types must match the
    /// AddCallStackFrame overload exactly, or GetMethod returns null.
    /// </summary>
    static readonly MethodInfo addCallStackFrameMethodInfo =
        DefaultPSqlPackages.ThrowIfNull(typeof(PSqlParser).GetMethod(
            "AddCallStackFrame",
            BindingFlags.Public | BindingFlags.Static,
            null,
            new Type[] { typeof(Exception), typeof(string), typeof(int), typeof(int), typeof(string) },
            null
        ), "AddCallStackFrame");

    /// <summary>
    /// Throws on the first missing handle, so a run reports only one of the two codes.
    /// </summary>
    public static void CheckSpecialProperties(GlobalState owner, ExecutionOptions executionOptions) {
      if (SparseArrayReflection.sparseArrayIndexPropertyInfo == null) {
        throw new DraritixSystemException(
            owner, executionOptions, "itgensql310", "Sparse array index property missing."
        );
      }

      if (SparseArrayReflection.sparseArrayConstructorInfo == null) {
        throw new DraritixSystemException(
            owner, executionOptions, "itgensql311", "Sparse array constructor missing."
        );
      }
    }

    /// <summary>
    /// <see cref="CreateValidationException"/>, the exception raised by RAISE and RAISE_APPLICATION_ERROR.
    /// </summary>
    static readonly MethodInfo createValidationExceptionMethodInfo =
        DefaultPSqlPackages.ThrowIfNull(typeof(PSqlParser).GetMethod(nameof(CreateValidationException), BindingFlags.Public | BindingFlags.Static), nameof(CreateValidationException));

    #region PSQL

    enum PSqlExceptions {
      ParallelError,
      LockTimeout,
      DeadlockDetected,
      InvalidNumber,
      NoDataFound,
      ProgramError,
      TooManyRows,
      ValueError,
      ZeroDivide
    }

    #endregion
    #endregion
  }

  /// <summary>
  /// Reflected members of the sparse arrays which compiled PSQL and function code call.
  /// </summary>
  internal static class SparseArrayReflection {
    /// <summary>
    /// The indexer of a row.
    /// </summary>
    internal static readonly PropertyInfo sparseArrayIndexPropertyInfo =
        DefaultPSqlPackages.ThrowIfNull(typeof(ISparseArray).GetProperty("Item"), nameof(sparseArrayIndexPropertyInfo));

    /// <summary>
    /// <see cref="Create"/>.
    /// </summary>
    internal static readonly MethodInfo sparseArrayConstructorInfo =
        DefaultPSqlPackages.ThrowIfNull(typeof(SparseArrayReflection).GetMethod(nameof(Create), BindingFlags.Public | BindingFlags.Static), nameof(sparseArrayConstructorInfo));

    /// <summary>
    /// The variable row of a call of a procedure or function: its variables, the parameters first.
    /// The row ids and pseudo columns concern rows read from a data container; a variable row has
    /// neither, so both flags leave the row as it is.
    /// </summary>
    public static ISparseArray Create(GlobalState owner, ExecutionOptions executionOptions, int initialCapacity, int initialLength, bool getRowIds, bool skipPseudoColumns, SparseArrayPool sparseArrayPool, IEnumerable<object> items) {
      return SparseArray.CreateWithPooling(owner, executionOptions, initialCapacity, initialLength, sparseArrayPool, items ?? Array.Empty<object>());
    }
  }
}
