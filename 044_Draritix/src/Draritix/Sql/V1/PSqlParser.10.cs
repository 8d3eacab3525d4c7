using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Draritix.AntLRCommon;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Communication;
using Draritix.Data.DataDictionary;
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
        typeof(PSqlParser).GetMethod(
            "AddCallStackFrame",
            BindingFlags.Public | BindingFlags.Static,
            null,
            new Type[] { typeof(Exception), typeof(string), typeof(int), typeof(int), typeof(string) },
            null
        ).A("AddCallStackFrame");

    /// <summary>
    /// Throws on the first missing handle, so a run reports only one of the two codes.
    /// </summary>
    public static void CheckSpecialProperties(GlobalState owner, ExecutionOptions executionOptions) {
      if (PSqlInterpreter.sparseArrayIndexPropertyInfo == null) {
        throw new DraritixSystemException(
            owner, executionOptions, "itgensql310", "Sparse array index property missing."
        );
      }

      if (PSqlInterpreter.sparseArrayConstructorInfo == null) {
        throw new DraritixSystemException(
            owner, executionOptions, "itgensql311", "Sparse array constructor missing."
        );
      }
    }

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
}
