/*
 * Implements the dbms_lock package of PSQL routines: registration binds each SQL-visible name to
 * one of the static entry points below, so RegisterPackage must run before any of them can be
 * called. The lock entry points share one path: resolve the provider manager from the execution
 * step, check the argument count, read the named arguments, resolve the calling worker frame
 * through PSqlParallel.RequireLockFrame, then delegate to PSqlSessionLockRegistry, which holds the
 * lock state. Sleep stays outside the registry; it turns seconds into milliseconds and blocks
 * through ThreadUtility.Sleep.
 */
using Draritix.Basics;
using Draritix.Data;
using System.Collections;
using System.Collections.Generic;

#nullable disable

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Lock primitives - the sp_getapplock/sp_releaseapplock analogue over the session lock registry.
    /// </summary>
    /// <remarks>
    /// Deliberately no sleep_microsec: sub-millisecond waits are sub-useful under the platform's
    /// throughput-first policy, and unit and origin of such a parameter are ambiguous. Fractions of the
    /// unit already given (seconds) stay possible.
    /// </remarks>
    public static class DbmsLock
    {
        /// <summary>
        /// These names are used both when declaring parameters in RegisterPackage and when reading
        /// them through GetParameterByName, so one constant keeps both sides matched; a mismatch
        /// would make the lookup return nothing for a supplied argument.
        /// </summary>
        private const string PackageName = "dbms_lock";
        private const string ParameterNameName = "name";
        private const string ParameterNameTimeoutSec = "timeout_sec";
        /// <summary>
        /// Adds the package once, then registers each routine with its delegate and parameter list;
        /// the capacity passed to each TableFunctionParameterList equals the number of parameters
        /// added to it.
        /// </summary>
        public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
        {
            var package = packages.Add(owner, executionOptions, PackageName, "Locking utilities", "The dbms_lock package provides functions to assist in resource locking and timing.");
            package.Functions.AddProcedure(owner, executionOptions, "sleep", "Sleep some time", "Postpone execution for the number of seconds indicated. The method accepts a single parameter indicating the number of seconds as a decimal with sub-second resolution.", Sleep, new TableFunctionParameterList(1) { new TableFunctionParameter(owner, executionOptions, "seconds", "decimal", "numeric", true, null, "Number of seconds to sleep.", null, null, null, false) });
            package.Functions.AddProcedure(
                   owner, executionOptions, "request", "Request a named lock.", "Request the named intra-session lock for the executing PSQL worker frame, blocking until acquired. Re-entrant: a frame already holding the lock increments its hold count and must release once per request. A deadlock among the session's frames raises deadlock_detected instead of hanging; an expired timeout raises lock_timeout. The lock is anchored to the worker frame: an enclosing block of the same frame may release it, but it can never cross the join of a parallel construct or the end of the top-level block.",
                   Request, new TableFunctionParameterList(2) {
                       new TableFunctionParameter(owner, executionOptions, ParameterNameName, "string", "varchar2", true, null, "Name of the lock.", null, null, null, false),
                       new TableFunctionParameter(owner, executionOptions, ParameterNameTimeoutSec, "decimal", "numeric", false, null, "Optional timeout in seconds with sub-second resolution via fractions; raises lock_timeout on expiry. Without a timeout the wait is bounded only by the statement timeout.", null, null, null, false)
                   }, null);
            package.Functions.AddProcedure(owner, executionOptions, "release", "Release a named lock.", "Release one hold on the named lock. Releasing a lock the frame does not hold - never acquired, already fully released, or held by another frame - raises an error at the faulting call: an unbalanced release is a structural bug.",
                   Release, new TableFunctionParameterList(1) {
                       new TableFunctionParameter(owner, executionOptions, ParameterNameName, "string", "varchar2", true, null, "Name of the lock.", null, null, null, false)
                   }, null);
            package.Functions.AddFunction(owner, executionOptions, "is_acquired", "Whether the caller holds a named lock.", "Returns true when the executing PSQL worker frame currently holds the named lock. Deliberately answers only for the caller: checking another worker's lock state and then acting on it would be a race.",
                   IsAcquired, new TableFunctionParameterList(1) {
                       new TableFunctionParameter(owner, executionOptions, ParameterNameName, "string", "varchar2", true, null, "Name of the lock.", null, null, null, false)
                   }, "boolean", null);
            // The column order defined here must match the value order HeldLocks puts into each
            // row: NAME, HOLD_COUNT, ACQUIRED_UTC.
            var sqlColumnDefinitionCollectionHeldLocks = new SqlColumnDefinitionCollection(3);
            {
                // Post-incrementing index gives the three columns ordinals 0, 1 and 2 in the order
                // they are added.
                var index = 0;
                sqlColumnDefinitionCollectionHeldLocks.Add(new DatabaseColumn(owner, executionOptions, index++, "NAME", "string", "varchar2", null, false, "Name of the lock.", null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null));
                sqlColumnDefinitionCollectionHeldLocks.Add(new DatabaseColumn(owner, executionOptions, index++, "HOLD_COUNT", "int32", "int32", null, false, "Re-entrant hold count of the calling frame.", null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null));
                sqlColumnDefinitionCollectionHeldLocks.Add(new DatabaseColumn(owner, executionOptions, index++, "ACQUIRED_UTC", "datetime", "datetime", null, false, "Moment the calling frame acquired the lock.", null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null));
            }
            package.Functions.AddPipelinedTableFunction(owner, executionOptions, "held_locks", "The locks held by the caller.", "Enumerates the locks the executing PSQL worker frame currently holds: one row per lock with NAME, HOLD_COUNT and ACQUIRED_UTC. Caller-scoped for the same reason is_acquired is; session-wide diagnostics live in the SystemPSqlLocks data dictionary view.",
                   HeldLocks, null, sqlColumnDefinitionCollectionHeldLocks, null);
        }
        // Like every function in the loop subsystem, the resource arguments are taken bare, no store
        // identifier parameter: locks live per worker frame within the session, and a second database
        // behind a store would be a third lifetime rule to learn rather than a capability actually used.
        private static string GetLockName(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments)
        {
            // Every lock entry point reads the name through this helper, so the empty-name rule
            // below is enforced the same way for request, release and is_acquired.
            var name = DataBasicUtility.ConvertToString(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameName));
            // Both a missing or null argument and an empty string are rejected, so the registry
            // never sees a lock named ''.
            if (string.IsNullOrEmpty(name))
            {
                throw new ValidationException(owner, executionOptions, "itgenpsp031"
                       , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp012_msg")
                       , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp012_hint_2")
                       , null
                       , null
                   );
            }
            return name;
        }
        // Acquire blocks on OS synchronisation - never under a SQL-Engine lock, by the same frame discipline
        // as sleep and anydata.readfile.
        public static void Request(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider callingProvider, object tag)
        {
            // The manager is used both by the argument-count check and by the registry call.
            var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);
            // Allowing one or two arguments is what makes timeout_sec optional; three or more
            // arguments are rejected here.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, manager, "itgenpse328", arguments, 1, 2, "Request");
            var name = GetLockName(owner, executionOptions, arguments);
            // ConvertToDecimal yields a nullable decimal, so an omitted timeout reaches the
            // registry as null rather than as zero.
            var timeoutSec = DataUtility.ConvertToDecimal(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameTimeoutSec));
            // The frame is resolved only after the arguments pass validation, so a bad name or
            // argument count is reported before any frame lookup.
            var frame = PSqlParallel.RequireLockFrame(owner, executionOptions);
            // The registry call is where the blocking wait happens; this method adds no locking of
            // its own around it.
            PSqlSessionLockRegistry.Request(owner, executionOptions, manager, frame, name, timeoutSec);
        }
        public static void Release(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider callingProvider, object tag)
        {
            var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);
            // Release accepts exactly one argument, the name; it has no timeout because it does
            // not wait.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, manager, "itgenpse329", arguments, 1, 1, "Release");
            var name = GetLockName(owner, executionOptions, arguments);
            var frame = PSqlParallel.RequireLockFrame(owner, executionOptions);
            // Release removes one hold for this frame; the registry decides what happens when the
            // frame does not hold the lock.
            PSqlSessionLockRegistry.Release(owner, executionOptions, manager, frame, name);
        }
        public static object IsAcquired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider callingProvider, object tag)
        {
            var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);
            // is_acquired also accepts exactly the name, since it only reports on the calling
            // frame.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, manager, "itgenpse330", arguments, 1, 1, "IsAcquired");
            var name = GetLockName(owner, executionOptions, arguments);
            var frame = PSqlParallel.RequireLockFrame(owner, executionOptions);
            // The registry result is returned boxed as object; the package declares it as boolean
            // in RegisterPackage.
            return PSqlSessionLockRegistry.IsAcquired(owner, executionOptions, manager, frame, name);
        }
        public static object HeldLocks(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider callingProvider, object tag)
        {
            var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);
            // The frame is resolved here, at call time on the calling thread, and captured by the
            // iterator; code inside GetLoop runs only when rows are enumerated, which may be
            // later.
            var frame = PSqlParallel.RequireLockFrame(owner, executionOptions);
            // The local iterator defers the registry enumeration until the consumer starts reading
            // rows, and it yields one row per held lock.
            IEnumerable<ISparseArray> GetLoop()
            {
                foreach (var lockRow in PSqlSessionLockRegistry.GetHeldLocks(owner, executionOptions, manager, frame))
                {
                    // Each row is three wide to match sqlColumnDefinitionCollectionHeldLocks, with
                    // values in column order and buffers drawn from the caller's sparseArrayPool.
                    yield return SparseArray.CreateWithPooling(owner, executionOptions, 3, sparseArrayPool, lockRow.Name, lockRow.HoldCount, lockRow.CurrentAcquiredUtc);
                }
            }
            return GetLoop();
        }
        public static void Sleep(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider callingProvider, object tag)
        {
            // Converts the seconds argument into the millisecond count that ThreadUtility.Sleep
            // receives.
            var millisecondsPerSecond = 1000;
            var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);
            // Sleep takes exactly one argument, seconds.
            ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, manager, "itgenpse331", arguments, 1, 1, "Sleep");
            var value1 = DataUtility.ConvertToDecimal(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, "seconds"));
            // A null seconds value, such as an explicit NULL argument, goes to the else branch and
            // raises a validation error instead of sleeping.
            if (value1.HasValue)
            {
                // Sub-second fractions survive because the multiplication happens on the decimal
                // before conversion; for example 1.5 seconds becomes 1.5 * 1000 = 1500
                // milliseconds.
                var millisecondsToSleep = DataUtility.ConvertToInt32(owner, executionOptions, value1 * millisecondsPerSecond);
                // The trace is written before the check below, so a conversion that yields no
                // value is still logged, with an empty count.
                DraritixTrace.WriteLine(owner, executionOptions, $"Sleep {millisecondsToSleep:N0} milliseconds.", "itgenpse236", LoggingLevel.Debug);
                // A decimal that converts to no Int32 value is rejected here rather than being
                // passed to the sleep call.
                if (!millisecondsToSleep.HasValue)
                {
                    throw new ValidationException(owner, executionOptions, "itgenpse100", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse100_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse100_hint"));
                }
                // The execution step is passed along with the millisecond count, and PackageName
                // tags the wait as coming from dbms_lock.
                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, millisecondsToSleep.Value, "itgenpse239", PackageName, null, null, 0);
            }
            else
            {
                // Reached when seconds is null; unlike the conversion error above, this error
                // carries no hint text.
                throw new ValidationException(owner, executionOptions, "itgenpse038", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse038_user_message"));
            }
        }
    }
}
