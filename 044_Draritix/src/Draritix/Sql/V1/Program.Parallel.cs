using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql;
using Draritix.Sql.V1.Debugging;
using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// PSQL-PARALLEL (thread-pool section, step 1): orchestration of PSQL constructs executed
    /// by parallel threads. A construct is whole-construct sequential or parallel; here it becomes
    /// parallel by running its work units on an ad-hoc <see cref="Thread"/> pool.
    ///
    /// This step covers the three parallelisable PSQL shapes:
    /// <list type="bullet">
    /// <item>a CREATE TRIGGER body, a CREATE SWITCH WHEN clause handler (analytical) or a CASE
    ///       branch (procedural): every clause/branch becomes one work unit, and the clauses are
    ///       evaluated in parallel (the compiler wires the entry points in Step 5);</item>
    /// <item>a FOR loop with an explicit iterator (record set): the record set is fetched
    ///       sequentially, every iteration body becomes one work unit and the bodies run in
    ///       parallel - see <see cref="ExecuteForRecordLoop"/>;</item>
    /// <item>a numeric FOR loop (<c>FOR i = &lt;expr, expr&gt; DO</c>): the loop index is computed
    ///       from a 64-bit atomic increment, every iteration becomes one work unit - see
    ///       <see cref="ExecuteForNumberLoop"/>.</item>
    /// </list>
    /// 
    /// A worker thread is a clone of the orchestrator: own execution step, own debugging state,
    /// own copy of the variable row, own PSQL lock frame and own query-state view.
    /// </summary>
    public static class PSqlParallel
    {
        #region Construct state (process local, keyed by the execution options)

        private sealed class Ambient
        {
            internal PSqlLockFrame MainLockFrame;

            internal PSqlParallelWorkerContext WorkerContext;

            internal List<PSqlParallelSavedException> SavedExceptions;
        }

        /// <summary>
        /// ConditionalWeakTable does not keep the options alive: the ambient state is dropped
        /// together with its options instance, so no explicit cleanup is needed.
        /// </summary>
        private static readonly ConditionalWeakTable<ExecutionOptions, Ambient> ambientPerExecutionOptions = new();

        private static Ambient GetAmbient(ExecutionOptions executionOptions)
        {
            return ambientPerExecutionOptions.GetValue(executionOptions, _ => new Ambient());
        }

        /// <summary>
        /// GetWorkerContext: the parallel worker context bound to the execution options, null for
        /// the main thread and for non parallel commands.
        /// </summary>
        public static PSqlParallelWorkerContext GetWorkerContext(ExecutionOptions executionOptions)
        {
            // TryGetValue is used instead of GetAmbient, so a lookup never adds an entry for
            // options that have no ambient state.
            if (ambientPerExecutionOptions.TryGetValue(executionOptions, out var ambient))
            {
                return ambient.WorkerContext;
            }

            return null;
        }

        /// <summary>
        /// InheritAmbient: carry the ambient state of the source execution options over to the
        /// derived execution options. Used by the trigger clauses which are evaluated on an execution
        /// options derived from the orchestrator (PSQL-PARALLEL).
        /// </summary>
        public static void InheritAmbient(ExecutionOptions source, ExecutionOptions derived)
        {
            // Here the source and the derived options are the same object, so there is nothing to
            // carry over.
            if (ReferenceEquals(source, derived))
            {
                return;
            }

            // A source without ambient state leaves the derived options without any as well. No
            // empty entry is created for them.
            if (!ambientPerExecutionOptions.TryGetValue(source, out var sourceAmbient))
            {
                return;
            }

            var derivedAmbient = GetAmbient(derived);

            // Saved exceptions are not carried over; only the lock frame and the worker context
            // are.
            derivedAmbient.MainLockFrame = sourceAmbient.MainLockFrame;
            derivedAmbient.WorkerContext = sourceAmbient.WorkerContext;
        }

        /// <summary>
        /// BeginTopLevelFrame: begin a session statement: create the main thread PSQL lock frame
        /// (PSQL-DML-LOCK-STEP-2b). Called from the command preparation.
        /// </summary>
        public static PSqlLockFrame BeginTopLevelFrame(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The main frame has no parent; worker frames created in RunWorkers point to it as
            // their parent.
            var mainLockFrame = new PSqlLockFrame("main", null);

            GetAmbient(executionOptions).MainLockFrame = mainLockFrame;

            return mainLockFrame;
        }

        /// <summary>
        /// RequireLockFrame: the PSQL lock frame of the executing thread. A statement with side
        /// effects (DML, EXECUTE IMMEDIATE, session-settings mutation) needs one: it is created by
        /// the command preparation and by the PSQL parallel work units.
        /// </summary>
        public static PSqlLockFrame RequireLockFrame(GlobalState owner, ExecutionOptions executionOptions)
        {
            var lockFrame = GetLockFrameOrNull(owner, executionOptions);

            if (lockFrame is not null)
            {
                return lockFrame;
            }

            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpsp018",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp018_msg"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp018_hint"));
        }

        /// <summary>
        /// GetLockFrameOrNull: the PSQL lock frame of the executing thread, null outside any command.
        /// </summary>
        public static PSqlLockFrame GetLockFrameOrNull(GlobalState owner, ExecutionOptions executionOptions)
        {
            var workerContext = GetWorkerContext(executionOptions);

            if (workerContext is not null)
            {
                return workerContext.LockFrame;
            }

            // On the main thread the frame comes from BeginTopLevelFrame. Without that call, and
            // outside any worker, the result is null.
            return ambientPerExecutionOptions.TryGetValue(executionOptions, out var ambient)
                ? ambient.MainLockFrame
                : null;
        }

        #endregion Construct state (process local, keyed by the execution options)

        #region Parallel degree

        private const int MAX_SIBLING_FAILURES_ATTACHED = 8;

        private const int DEFAULT_MAX_PARALLEL_SHARED_HOST = 4;

        /// <summary>
        /// GetDefaultMaxParallel: the default degree of parallelism of a statement: twice the
        /// number of processor cores.
        /// 
        /// PSQL-CREATE-SWITCH-PARALLEL: without 'Operating System Commands' the database is not
        /// allowed to use multi-threaded execution. The default then is 4.
        /// </summary>
        public static int GetDefaultMaxParallel(GlobalState owner, ExecutionOptions executionOptions)
        {
            const int MAX_PARALLEL_WITHOUT_OS_COMMANDS = 4;

            // Without this permission the degree defaults to 4, even on a machine with more cores.
            if (!LicenseUtility.AllowAccessToOsCommands(owner, executionOptions))
            {
                return MAX_PARALLEL_WITHOUT_OS_COMMANDS;
            }

            return 2 * System.Environment.ProcessorCount;
        }

        /// <summary>
        /// ResolveEffectiveDegree: the effective degree of parallelism of a statement: the
        /// <c>PSQLMAXPARALLEL</c> connection value (default <see cref="GetDefaultMaxParallel"/>),
        /// lowered by a possible <c>MAX PARALLEL n</c> clause on the statement, clamped to twice
        /// the number of processor cores and to the number of work units, with a minimum of 1
        /// (PSQL-PARALLEL).
        /// </summary>
        public static int ResolveEffectiveDegree(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            int? maxDegreeClause,
            int? unitCount)
        {
            // The connection setting applies only when the manager is a ConnectionManager; any
            // other manager falls back to the default degree.
            var effectiveDegree = (manager as ConnectionManager)?.SqlEngine.GetPSqlMaxParallel(owner, executionOptions)
                                  ?? GetDefaultMaxParallel(owner, executionOptions);

            if (maxDegreeClause.HasValue && maxDegreeClause.Value < effectiveDegree)
            {
                effectiveDegree = maxDegreeClause.Value;
            }

            // A degree set through the connection or the clause is never allowed above twice the
            // core count. Example: 4 cores caps a requested 32 at 8.
            var clampBase = 2 * System.Environment.ProcessorCount;

            if (clampBase < effectiveDegree)
            {
                effectiveDegree = clampBase;
            }

            // Starting more workers than there are units would only create idle threads. Example:
            // 3 branches with a degree of 8 start 3 workers.
            if (unitCount.HasValue && unitCount.Value < effectiveDegree)
            {
                effectiveDegree = unitCount.Value;
            }

            // A MAX PARALLEL clause of 0 or less, or a unit count of 0, still yields one worker,
            // the orchestrating thread.
            if (effectiveDegree < 1)
            {
                effectiveDegree = 1;
            }

            // PSQL-DEBUG-TRACE-JOB: debugging parallel constructs grouped by thread - with the
            // debugging one-by-one setting every unit is executed by the orchestrating thread,
            // without thread switches around the fine-grained debugging statement stepping.
            if (effectiveDegree > 1 && (PSqlDebugRuntime.GetDebugContext(executionOptions)?.ParallelOneByOne ?? false))
            {
                effectiveDegree = 1;
            }

            // PSQL-DML-LOCK-STEP-2b: one open transaction, one command at the time - a
            // transaction surviving the parallel construct would be a second concurrent user
            // of the connection.
            if (effectiveDegree > 1 && manager.IsTransactionActive)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Parallel degree clamped from {effectiveDegree:N0} to 1: a session transaction is open and one transaction can not serve concurrent commands.",
                    "itgenpsp016",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    effectiveDegree);

                effectiveDegree = 1;
            }

            return effectiveDegree;
        }

        #endregion Parallel degree

        #region DBMS_OUTPUT

        /// <summary>
        /// TryBufferDbmsOutput: route a DBMS_OUTPUT message through the ordered output buffer of a
        /// parallel work unit instead of writing it immediately. Returns false on the main thread
        /// which writes the message by itself.
        /// </summary>
        public static bool TryBufferDbmsOutput(
            ExecutionOptions executionOptions,
            string channel,
            string text,
            bool isLine,
            DateTime occurrenceTimeUtc)
        {
            var workerContext = GetWorkerContext(executionOptions);

            // A worker outside a unit has a null buffer, so its message falls back to an immediate
            // write, exactly as on the main thread.
            if (workerContext?.OutputBuffer is null)
            {
                return false;
            }

            workerContext.OutputBuffer.Add((channel, text, isLine, occurrenceTimeUtc));
            return true;
        }

        /// <summary>
        /// The flush always writes through the orchestrator's options, not the worker's, so every
        /// message ends up in the caller's output.
        /// </summary>
        private static void FlushOutputBuffer(
            GlobalState owner,
            ExecutionOptions orchestratorExecutionOptions,
            IProviderManager manager,
            object flushLocker,
            List<(string Channel, string Text, bool IsLine, DateTime OccurrenceTimeUtc)> buffer)
        {
            if (buffer.Count == 0)
            {
                return;
            }

            lock (flushLocker)
            {
                foreach (var item in buffer)
                {
                    if (item.IsLine)
                    {
                        manager.WriteLineToDbmsOutput(
                            owner,
                            orchestratorExecutionOptions,
                            item.Channel,
                            item.Text,
                            item.OccurrenceTimeUtc);
                    }
                    else
                    {
                        manager.WriteToDbmsOutput(
                            owner,
                            orchestratorExecutionOptions,
                            item.Channel,
                            item.Text,
                            item.OccurrenceTimeUtc);
                    }
                }
            }
        }

        /// <summary>
        /// GetSavedExceptions: the exceptions saved by the most recent parallel construct with
        /// SAVE EXCEPTIONS on this execution options; null if none are available.
        /// </summary>
        public static List<PSqlParallelSavedException> GetSavedExceptions(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ambientPerExecutionOptions.TryGetValue(executionOptions, out var ambient)
                ? ambient.SavedExceptions
                : null;
        }

        #endregion DBMS_OUTPUT

        #region Sibling lifetime

        /// <summary>
        /// GuardWorkerStatement: a parallel worker only executes read only work (WORK-2): a DDL or
        /// structural statement has to be rejected before it can interrupt the sibling
        /// queries. Every parse tree of the statement is inspected as a whole.
        /// </summary>
        public static void GuardWorkerStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlEngine sqlEngine,
            string sqlStatement)
        {
            // The main thread and blank statements are never checked; only statements run on a
            // worker are restricted.
            if (GetWorkerContext(executionOptions) is null || string.IsNullOrWhiteSpace(sqlStatement))
            {
                return;
            }

            foreach (var parseTree in sqlEngine.GetParseTrees(owner, executionOptions, sqlStatement))
            {
                if (IsForbiddenOnWorker(parseTree))
                {
                    ThrowWorkerStatementForbidden(owner, executionOptions, sqlStatement);
                }
            }
        }

        /// <summary>
        /// The walk is recursive, so a forbidden construct nested anywhere in the tree is found,
        /// not just at the top level.
        /// </summary>
        private static bool IsForbiddenOnWorker(Antlr4.Runtime.Tree.IParseTree tree)
        {
            if (tree is null)
            {
                return false;
            }

            if (tree is DraritixSQL.PSqlCreateFunctionContext
                or DraritixSQL.PSqlAlterFunctionContext
                or DraritixSQL.PSqlDropFunctionContext
                or DraritixSQL.PSqlCreateProcedureContext
                or DraritixSQL.PSqlAlterProcedureContext
                or DraritixSQL.PSqlDropProcedureContext)
            {
                return true;
            }

            if (tree is DraritixSQL.SqlStatementContext statementContext
                && PSqlParser.GetForbiddenWorkerStatementKind(statementContext) is not null)
            {
                return true;
            }

            for (var childIndex = 0; childIndex < tree.ChildCount; childIndex++)
            {
                if (IsForbiddenOnWorker(tree.GetChild(childIndex)))
                {
                    return true;
                }
            }

            return false;
        }

        private const int MAX_JOIN_WHILE_STOPPING_MS = 1000;

        /// <summary>
        /// GuardWorkerNativeStatement: the native-statement path of the worker guard, based on
        /// the leading keywords of the statement.
        /// </summary>
        public static void GuardWorkerNativeStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string sqlStatement)
        {
            if (GetWorkerContext(executionOptions) is null || String.IsNullOrEmpty(sqlStatement))
            {
                return;
            }

            // Only the first three words are read, which is enough for CREATE OR REPLACE; a fourth
            // word is never needed.
            var keywords = GetLeadingKeywords(sqlStatement, 3);

            if (keywords.Length == 0)
            {
                return;
            }

            var keyword0 = keywords[0];
            var keyword1 = keywords.Length > 1 ? keywords[1] : null;
            var keyword2 = keywords.Length > 2 ? keywords[2] : null;

            var forbidden =

                // SET and USE change the session settings or the active database
                string.Equals(keyword0, "SET", StringComparison.OrdinalIgnoreCase)
                || string.Equals(keyword0, "USE", StringComparison.OrdinalIgnoreCase)

                // Transaction commands reset or end the single shared transaction
                || string.Equals(keyword0, "COMMIT", StringComparison.OrdinalIgnoreCase)
                || string.Equals(keyword0, "ROLLBACK", StringComparison.OrdinalIgnoreCase)
                || string.Equals(keyword0, "SAVEPOINT", StringComparison.OrdinalIgnoreCase)
                || string.Equals(keyword0, "RELEASE", StringComparison.OrdinalIgnoreCase)
                || (string.Equals(keyword0, "START", StringComparison.OrdinalIgnoreCase)
                    && string.Equals(keyword1, "TRANSACTION", StringComparison.OrdinalIgnoreCase))
                || (string.Equals(keyword0, "BEGIN", StringComparison.OrdinalIgnoreCase)
                    && (string.Equals(keyword1, "TRANSACTION", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(keyword1, "TRAN", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(keyword1, "DISTRIBUTED", StringComparison.OrdinalIgnoreCase)))

                // ALTER SESSION SET changes the shared session options
                || (string.Equals(keyword0, "ALTER", StringComparison.OrdinalIgnoreCase)
                    && string.Equals(keyword1, "SESSION", StringComparison.OrdinalIgnoreCase))

                // PROCEDURE, FUNCTION and VIEW DDL
                || (string.Equals(keyword0, "DROP", StringComparison.OrdinalIgnoreCase)
                    && (string.Equals(keyword1, "PROCEDURE", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(keyword1, "FUNCTION", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(keyword1, "VIEW", StringComparison.OrdinalIgnoreCase)))
                || (string.Equals(keyword0, "CREATE", StringComparison.OrdinalIgnoreCase)
                    && (string.Equals(keyword1, "PROCEDURE", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(keyword1, "FUNCTION", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(keyword1, "VIEW", StringComparison.OrdinalIgnoreCase)
                        || (string.Equals(keyword1, "OR", StringComparison.OrdinalIgnoreCase)
                            && string.Equals(keyword2, "REPLACE", StringComparison.OrdinalIgnoreCase))));

            if (forbidden)
            {
                ThrowWorkerStatementForbidden(owner, executionOptions, sqlStatement);
            }
        }

        private static void ThrowWorkerStatementForbidden(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpsp001",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp001_msg_par1").FormatSafe(
                    sqlStatement.CleanString(owner, executionOptions, 100)),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp001_hint"));
        }

        private static string[] GetLeadingKeywords(string sqlStatement, int maxWords)
        {
            var result = new List<string>(maxWords);
            var index = 0;
            var length = sqlStatement.Length;

            while (index < length && result.Count < maxWords)
            {
                var current = sqlStatement[index];

                if (Char.IsWhiteSpace(current))
                {
                    index++;
                    continue;
                }

                // A line comment runs up to any of the listed line break characters, or to the end
                // of the text.
                if (current == '-' && index + 1 < length && sqlStatement[index + 1] == '-')
                {
                    while (index < length
                           && sqlStatement[index] is not '\r' and not '\n' and not '\u0085' and not '\u2028' and not '\u2029')
                    {
                        index++;
                    }

                    continue;
                }

                if (current == '/' && index + 1 < length && sqlStatement[index + 1] == '*')
                {
                    var end = sqlStatement.IndexOf("*/", index + 2, StringComparison.Ordinal);

                    // An unclosed block comment consumes the rest of the statement, so no keyword
                    // is found after it.
                    index = end < 0 ? length : end + 2;
                    continue;
                }

                // Scanning stops at the first character that is neither a letter nor part of a
                // comment. Example: "(SELECT" yields no keywords, and the statement passes the
                // guard.
                if (!Char.IsLetter(current))
                {
                    break;
                }

                var start = index;

                // Digits and underscores continue a word, but a word must start with a letter.
                while (index < length && (Char.IsLetterOrDigit(sqlStatement[index]) || sqlStatement[index] == '_'))
                {
                    index++;
                }

                result.Add(sqlStatement.Substring(start, index - start));
            }

            return result.ToArray();
        }

        /// <summary>
        /// RequestLoopExit: a worker executed EXIT - request the loop control of the parallel
        /// loop to stop dispatching further iterations. Outside a parallel loop nothing happens.
        /// </summary>
        public static void RequestLoopExit(GlobalState owner, ExecutionOptions executionOptions)
        {
            var workerContext = GetWorkerContext(executionOptions);

            workerContext?.LoopControl?.RequestExit();
        }

        #endregion Sibling lifetime

        #region Compound statements

        private static ISparseArray CloneVariablesRow(GlobalState owner, ExecutionOptions executionOptions, ISparseArray variableRow)
        {
            // Only the used positions are copied, and the copy keeps the length of the source row.
            var copy = SparseArray.CreateWithPooling(owner, executionOptions, variableRow.Length, variableRow.Length, SparseArrayPool.NoPooling);

            foreach (var slot in variableRow.GetUsedPositions())
            {
                copy[slot] = variableRow[slot];
            }

            return copy;
        }

        private static void RunWorkers(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            PSqlParallelSpec spec,
            int effectiveDegree,
            Action<int, GlobalState, ExecutionOptions, SqlExecutionStep, PSqlParallelWorkerContext> workerBody)
        {
            // worker lock frames, child of the main thread frame (PSQL-DML-LOCK-STEP-2b)
            PSqlLockFrame mainLockFrame = null;
            // A construct nested inside a worker hangs its worker frames under that worker's
            // frame, not under the main frame. The lock frames then form a tree that follows the
            // nesting.
            var workerContext0 = GetWorkerContext(executionOptions);

            if (workerContext0 is not null)
            {
                // nested constructs: the worker frames are children of the owning thread frame.
                mainLockFrame = workerContext0.LockFrame;
            }
            else if (ambientPerExecutionOptions.TryGetValue(executionOptions, out var ambientMain))
            {
                mainLockFrame = ambientMain.MainLockFrame;
            }

            var workerFrames = new List<PSqlLockFrame>(effectiveDegree);

            // per worker private execution copies (PSQL-PARALLEL): own execution options, own
            // execution steps and own debugging state
            var contexts = new List<PSqlParallelWorkerContext>(effectiveDegree);
            var workerOptions = new List<ExecutionOptions>(effectiveDegree);
            var workerSteps = new List<SqlExecutionStep>(effectiveDegree);

            for (var workerOrdinal = 0; workerOrdinal < effectiveDegree; workerOrdinal++)
            {
                var workerLockFrame = new PSqlLockFrame(
                    $"{spec.SourceDescription} worker #{workerOrdinal + 1:N0}",
                    mainLockFrame);
                var workerContext = new PSqlParallelWorkerContext(workerLockFrame) { EffectiveDegree = effectiveDegree };
                // Each worker gets its own clone of the options. The worker context is bound to
                // that clone, so GetWorkerContext and GetLockFrameOrNull on the worker resolve to
                // the worker's frame, not the main one.
                var workerOptionsInstance = executionOptions.Clone(owner, executionOptions, $"RunWorkers");
                GetAmbient(workerOptionsInstance).WorkerContext = workerContext;

                var workerSqlExecutionStep = new SqlExecutionStep(
                    owner,
                    workerOptionsInstance,
                    sqlExecutionStep,
                    $"Parallel worker #{workerOrdinal + 1:N0}",
                    spec.SourceDescription,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    SqlExecutionStepKind.ParallelWorker);

                workerFrames.Add(workerLockFrame);
                contexts.Add(workerContext);
                workerOptions.Add(workerOptionsInstance);
                workerSteps.Add(workerSqlExecutionStep);
            }

            // The join is registered only when there is a parent frame. The matching
            // UnregisterJoin in the finally uses the same condition.
            if (mainLockFrame is not null)
            {
                PSqlSessionLockRegistry.RegisterJoin(spec.Manager, mainLockFrame, workerFrames);
            }

            // PSQL-DEBUG-TRACE-JOB: every worker enters the debug child frame of the thread
            // of its own, under the orchestrating frame.
            var debugOrchestratorFrame = PSqlDebugRuntime.GetDebugContext(executionOptions) is null
                ? null
                : PSqlDebugRuntime.CurrentFrame;

            void RunWorker(int workerOrdinal)
            {
                var workerStep = workerSteps[workerOrdinal];
                var workerOptionsInstance = workerOptions[workerOrdinal];
                workerStep.RestartThreadMeasurements(owner, workerOptionsInstance);

                var debugFrame = debugOrchestratorFrame is null
                    ? null
                    : PSqlDebugRuntime.EnterWorkerFrame(
                        owner,
                        workerOptionsInstance,
                        debugOrchestratorFrame,
                        workerOrdinal + 1,
                        spec.Manager);

                try
                {
                    workerBody(workerOrdinal, owner, workerOptionsInstance, workerStep, contexts[workerOrdinal]);
                }
                finally
                {
                    PSqlDebugRuntime.LeaveFrame(owner, debugFrame);

                    var (thisThreadTotal, thisThreadCpu) = workerStep.EndThreadMeasurements(owner, workerOptionsInstance);

                    // Worker 0 runs on the orchestrating thread, so its time already counts toward
                    // that thread's step. Only the started threads are added on top, so nothing is
                    // counted twice.
                    if (workerOrdinal != 0)
                    {
                        // roll-up to the per-execution-step total of the owning thread (PSQL-PARALLEL)
                        sqlExecutionStep.AddThreadMeasurementsOfWorker(
                            owner,
                            executionOptions,
                            thisThreadTotal.GetValueOrDefault(),
                            thisThreadCpu.GetValueOrDefault());
                    }
                }
            }

            try
            {
                // Only degree - 1 threads are started; the calling thread acts as worker 0. A
                // degree of 1 therefore starts no thread at all.
                var threads = new Thread[effectiveDegree - 1];

                for (var workerOrdinal = 1; workerOrdinal < effectiveDegree; workerOrdinal++)
                {
                    var workerOrdinalCaptured = workerOrdinal;

                    threads[workerOrdinal - 1] = new Thread(() => RunWorker(workerOrdinalCaptured))
                    {
                        IsBackground = true,
                        Name = $"Draritix-PSQL-parallel-{workerOrdinal}"
                    };

                    threads[workerOrdinal - 1].Start();
                }

                // Worker 0 runs here, after all the other threads have started, so the calling
                // thread takes units alongside them.
                RunWorker(0);

                // The stop state is read once, after worker 0 returns. If a cancellation comes
                // later, the remaining joins still wait without a limit.
                var stoppingForJoin = executionOptions.CancellationToken.IsCancellationRequested
                                      || BaseSystemHelper.IsShuttingDown;
                var joinTimedOut = 0;

                foreach (var thread in threads)
                {
                    if (stoppingForJoin)
                    {
                        // While stopping, each join waits at most the smaller of the remaining
                        // exit budget and 1000 ms. Threads that are still running are background
                        // threads, so they do not hold the process open.
                        var joinBudgetMs = (int)Math.Min(BaseSystemHelper.RemainingExitBudgetMs(), MAX_JOIN_WHILE_STOPPING_MS);

                        if (!thread.Join(joinBudgetMs))
                        {
                            joinTimedOut++;
                        }
                    }
                    else
                    {
                        thread.Join();
                    }
                }

                if (joinTimedOut > 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"{joinTimedOut:N0} of {threads.Length:N0} parallel workers had not ended when the run was stopped; the construct continues without them.",
                        "itgenpsp026",
                        LoggingLevel.Info,
                        null,
                        null,
                        null,
                        joinTimedOut);
                }
            }
            finally
            {
                if (mainLockFrame is not null)
                {
                    PSqlSessionLockRegistry.UnregisterJoin(spec.Manager, mainLockFrame);
                }
            }
        }

        private static void CompleteAfterJoin(
            GlobalState owner,
            ExecutionOptions executionOptions,
            PSqlParallelSpec spec,
            int unitTotal,
            List<UnitFailure> failures)
        {
            if (failures.Count == 0)
            {
                return;
            }

            // cancellation of the construct is reported as the construct cancellation
            var cancellation = failures.FirstOrDefault(f => f.Exception is OperationCanceledException);

            if (cancellation is not null)
            {
                ExceptionDispatchInfo.Capture(cancellation.Exception).Throw();
            }

            if (spec.SaveExceptions)
            {
                var savedExceptions = failures
                    .Select(f => new PSqlParallelSavedException(
                        f.InstanceDescription,
                        GetMessageCode(f.Exception),
                        f.Exception.Message,
                        f.OccurredUtc))
                    .ToList();

                // With SAVE EXCEPTIONS the whole list goes to the options of the orchestrator,
                // where GetSavedExceptions reads it. The thrown aggregate wraps only the first
                // failure as its inner exception.
                GetAmbient(executionOptions).SavedExceptions = savedExceptions;

                var aggregate = new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpsp002",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp002_msg_par5").FormatSafe(
                        failures.Count,
                        unitTotal,
                        spec.SourceDescription,
                        failures[0].InstanceDescription,
                        failures[0].Exception.Message),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp002_hint"),
                    innerException: failures[0].Exception);

                // At most 8 failures are attached to the data of the aggregate, under keys 1
                // through 8. The full list is only available through the saved exceptions.
                for (var failureIndex = 0; failureIndex < failures.Count && failureIndex < MAX_SIBLING_FAILURES_ATTACHED; failureIndex++)
                {
                    aggregate.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        $"draritix-psql-parallel-failure-{failureIndex + 1}",
                        failures[failureIndex].InstanceDescription + ": " + failures[failureIndex].Exception.Message);
                }

                throw aggregate;
            }

            var firstFailure = failures[0];

            firstFailure.Exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-psql-parallel-instance",
                firstFailure.InstanceDescription);
            firstFailure.Exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-psql-parallel-construct",
                spec.SourceDescription);

            // The first failure is rethrown itself, and sibling failures 1 through 8 are attached
            // to it, so up to 9 failures show up in total.
            for (var failureIndex = 1; failureIndex < failures.Count && failureIndex <= MAX_SIBLING_FAILURES_ATTACHED; failureIndex++)
            {
                firstFailure.Exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    $"draritix-psql-parallel-sibling-failure-{failureIndex}",
                    failures[failureIndex].InstanceDescription + ": " + failures[failureIndex].Exception.Message);
            }

            // Capture and Throw keep the worker's original stack trace when the exception is
            // raised on the orchestrating thread.
            ExceptionDispatchInfo.Capture(firstFailure.Exception).Throw();
        }

        private static string GetMessageCode(Exception exception)
        {
            return (exception as ValidationException)?.MessageCode;
        }

        /// <summary>
        /// ExecuteCompound: execute the bodies of a compound trigger or switch statement in
        /// parallel, unit = trigger body or CASE branch (PSQL-PARALLEL, steps 1 and 5).
        /// The compiler renders every body with its copy-back invocations (Step 5: LET and SET
        /// targets are fed back into the row after the unit - disjoint targets by construction).
        /// </summary>
        public static void ExecuteCompound(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            ISparseArray row,
            ISparseArray variableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            PSqlParallelSpec spec,
            PSqlParallelBranchSpec[] branches)
        {
            var effectiveDegree = ResolveEffectiveDegree(owner, executionOptions, spec.Manager, spec.MaxDegreeClause, branches.Length);

            var failureLocker = new object();
            var flushLocker = new object();
            var failures = new List<UnitFailure>();

            var nextBranch = -1;
            var stopDispatch = 0;

            var lastErrorAtStart = queryStatePerExecution?.GetLastError(owner, executionOptions);

            RunWorkers(owner, executionOptions, sqlExecutionStep, spec, effectiveDegree, (_, workerOwner, workerExecutionOptions, workerStep, workerContext) =>
            {
                // Every worker gets its own view of the query state, and each view starts from the
                // last error seen before the construct began.
                var workerQueryState = PSqlParallelWorkerQueryState.ForWorker(queryStatePerExecution, lastErrorAtStart);

                while (Volatile.Read(ref stopDispatch) == 0 && !workerExecutionOptions.CancellationToken.IsCancellationRequested)
                {
                    // The counter starts at -1, so the first increment gives branch 0. Each branch
                    // runs exactly once no matter how many workers compete for it.
                    var branchOrdinal = Interlocked.Increment(ref nextBranch);

                    if (branchOrdinal >= branches.Length)
                    {
                        break;
                    }

                    var branch = branches[branchOrdinal];
                    // Every branch starts from a fresh copy of the orchestrator row, so no branch
                    // sees another branch's writes, even when both run on the same worker.
                    var workerVariableRow = CloneVariablesRow(workerOwner, workerExecutionOptions, variableRow);
                    // output of the branch is captured and flushed when the branch ends
                    workerContext.OutputBuffer =
                        [];

                    try
                    {
                        branch.Projection(workerOwner, workerExecutionOptions, workerStep, sparseArrayPool,
                            workerQueryState, row, workerVariableRow, oldNewTriggerFields, oldTriggerRow,
                            newTriggerRow, sourceTriggerFields, sourceTriggerRow);

                        // PSQL-DML-LOCK-STEP-2b: locks on session-tables taken by the branch, which
                        // completed cleanly, are released at the end of the branch.
                        PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, true, null);

                        // PSQL-CREATE-SWITCH-PARALLEL: Step 5 - copy back the LET/SET targets of
                        // this branch; every branch writes its own slots.
                        foreach (var copyBackSlot in branch.CopyBackSlots)
                        {
                            // Every branch writes disjoint slots, but the shared row object is
                            // still written by several threads. The lock orders those writes, and
                            // it reuses failureLocker because no other lock guards the row.
                            lock (failureLocker)
                            {
                                variableRow[copyBackSlot] = workerVariableRow[copyBackSlot];
                            }
                        }

                        continue;
                    }
                    catch (Exception exception)
                    {
                        // The sweep is told the unit failed and is given the exception, so the
                        // locks held by a failed unit are handled differently from a clean
                        // release.
                        PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, false, exception);
                        exception.Data.AddOrKeepUntyped(
                            workerOwner,
                            workerExecutionOptions,
                            "draritix-psql-parallel-branch",
                            branch.DisplayName);

                        lock (failureLocker)
                        {
                            failures.Add(new UnitFailure(exception, branch.DisplayName, DateTime.UtcNow));
                        }

                        // Without SAVE EXCEPTIONS the first failure stops the dispatch of new
                        // units; units already running still finish. Cancellation always stops the
                        // dispatch, even with SAVE EXCEPTIONS.
                        if (!spec.SaveExceptions || exception is OperationCanceledException)
                        {
                            Volatile.Write(ref stopDispatch, 1);
                        }

                        continue;
                    }
                    finally
                    {
                        var branchOutput = workerContext.OutputBuffer;
                        workerContext.OutputBuffer =
                            null;
                        // Branch output goes straight to the manager under flushLocker once the
                        // branch ends. Unlike the loops, branches have no ordering, so the output
                        // order follows completion order.
                        FlushOutputBuffer(workerOwner, executionOptions, spec.Manager, flushLocker, branchOutput);
                    }
                }
            });

            CompleteAfterJoin(owner, executionOptions, spec, branches.Length, failures);
        }

        #endregion Compound statements

        #region FOR loops

        /// <summary>
        /// ExecuteForRecordLoop: execute a FOR loop with an explicit iterator in parallel
        /// (unit = iteration, PSQL-PARALLEL step 3): the record set is fetched sequentially into
        /// the private variable row of the worker, and the body runs per iteration against that
        /// private copy.
        /// </summary>
        public static void ExecuteForRecordLoop(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            ISparseArray row,
            ISparseArray variableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            IEnumerator<ISparseArray> recordSet,
            Dictionary<int, PSqlVariable> fieldsToVariables,
            PSqlParallelSpec spec,
            Projection body)
        {
            var effectiveDegree = ResolveEffectiveDegree(owner, executionOptions, spec.Manager, spec.MaxDegreeClause, null);

            var failureLocker = new object();
            var fetchLocker = new object();
            var flushLocker = new object();
            var failures = new List<UnitFailure>();

            // The output of each iteration is collected per iteration ordinal and flushed in
            // iteration order after all workers ended.
            var orderedOutput = new SortedDictionary<long, List<(string Channel, string Text, bool IsLine, DateTime OccurrenceTimeUtc)>>();

            // cooperative exit: an EXIT in the loop body stops the dispatch of further
            // iterations (the loop control is linked to the worker context)
            var loopControl = new PSqlParallelLoopControl();

            var nextOrdinal = 0L;

            int stopDispatch = 0;

            var lastErrorAtStart = queryStatePerExecution?.GetLastError(owner, executionOptions);

            try
            {
                RunWorkers(owner, executionOptions, sqlExecutionStep, spec, effectiveDegree, (_, workerOwner, workerExecutionOptions, workerStep, workerContext) =>
                {
                    // the loop control is shared by all workers, so an exit stops the dispatch for all
                    workerContext.LoopControl = loopControl;

                    // The row is cloned once per worker, not per iteration. An iteration therefore
                    // sees whatever the previous iteration on the same worker left in the row,
                    // apart from the fields refilled by the fetch.
                    var workerVariableRow = CloneVariablesRow(workerOwner, workerExecutionOptions, variableRow);
                    var workerQueryState = PSqlParallelWorkerQueryState.ForWorker(queryStatePerExecution, lastErrorAtStart);

                    while (Volatile.Read(ref stopDispatch) == 0 && !loopControl.ExitRequested
                                                                && !workerExecutionOptions.CancellationToken.IsCancellationRequested)
                    {
                        long iterationOrdinal;
                        ISparseArray iteratorRow;

                        // MoveNextAndFillVariables both advances the shared enumerator and writes
                        // into this worker's private variable row. The ordinal is drawn under the
                        // same lock, so ordinal order is record order.
                        try
                        {
                            lock (fetchLocker)
                            {
                                iteratorRow = PSqlParser.MoveNextAndFillVariables(
                                    workerOwner,
                                    workerExecutionOptions,
                                    workerStep,
                                    recordSet,
                                    workerVariableRow,
                                    fieldsToVariables);
                                // The ordinal is also counted for the fetch that finds the end of the
                                // record set, so after the loop nextOrdinal can be one higher than the
                                // number of iterations that ran.
                                iterationOrdinal = nextOrdinal++;
                            }
                        }
                        catch (Exception exception)
                        {
                            lock (failureLocker)
                            {
                                failures.Add(new UnitFailure(exception, spec.SourceDescription, DateTime.UtcNow));
                            }

                            Volatile.Write(ref stopDispatch, 1);

                            return;
                        }

                        if (iteratorRow is null)
                        {
                            break;
                        }

                        workerContext.OutputBuffer =
                            [];

                        try
                        {
                            body(workerOwner, workerExecutionOptions, workerStep, sparseArrayPool,
                                workerQueryState, row, workerVariableRow, oldNewTriggerFields, oldTriggerRow,
                                newTriggerRow, sourceTriggerFields, sourceTriggerRow);

                            // PSQL-DML-LOCK-STEP-2b: the locks taken by a completed iteration on
                            // session-tables are released at the end of the iteration.
                            PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, true, null);

                            continue;
                        }
                        catch (Exception exception)
                        {
                            PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, false, exception);
                            // The description reads the private row, which still holds this
                            // iteration's fetched values, because the next fetch only happens
                            // after this catch block.
                            var iterationDescription = DescribeIteration(workerOwner, workerExecutionOptions, workerVariableRow, fieldsToVariables, iterationOrdinal);

                            exception.Data.AddOrKeepUntyped(
                                workerOwner,
                                workerExecutionOptions,
                                "draritix-psql-parallel-iteration",
                                iterationDescription);

                            lock (failureLocker)
                            {
                                failures.Add(new UnitFailure(exception, iterationDescription, DateTime.UtcNow));
                            }

                            if (!spec.SaveExceptions || exception is OperationCanceledException)
                            {
                                Volatile.Write(ref stopDispatch, 1);
                            }

                            continue;
                        }
                        finally
                        {
                            var iterationOutput = workerContext.OutputBuffer;
                            workerContext.OutputBuffer =
                                null;

                            // Only iterations that produced output are stored. The final flush
                            // after the join walks the SortedDictionary in ordinal order, so
                            // output keeps record order even though the iterations ran in any
                            // order.
                            if (iterationOutput.Count > 0)
                            {
                                lock (flushLocker)
                                {
                                    orderedOutput[iterationOrdinal] = iterationOutput;
                                }
                            }
                        }
                    }
                });
            }
            finally
            {
                // the record set (prepared query with its wranglers) is disposed on every exit path
                PSqlParser.DisposeWhenDisposable(owner, executionOptions, sqlExecutionStep, recordSet);
            }

            // Record-loop and number-loop output is only written after the join, unlike
            // RunUnitPool, which writes it as soon as the order allows.
            foreach (var iterationOutput in orderedOutput.Values)
            {
                FlushOutputBuffer(owner, executionOptions, spec.Manager, flushLocker, iterationOutput);
            }

            CompleteAfterJoin(
                owner,
                executionOptions,
                spec,
                (int)Math.Min(nextOrdinal, int.MaxValue),
                failures);
        }

        /// <summary>
        /// RunUnitPool: the construct-specific unit acquisition (PSQL-PARALLEL step 4). The worker
        /// threads are started and acquire a unit until the pool is empty, every unit is executed
        /// with a shared failure aggregation, the output is flushed in unit order and the threads
        /// are joined.
        /// </summary>
        public static void RunUnitPool<TUnit>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            PSqlParallelSpec spec,
            int effectiveDegree,
            Func<TUnit> fetchNextUnit,
            Action<TUnit, GlobalState, ExecutionOptions, SqlExecutionStep, PSqlParallelWorkerContext, PSqlParallelUnitPoolControl> unitBody,
            Func<TUnit, long, string> describeUnit)
            where TUnit : class
        {
            var failureLocker = new object();
            var fetchLocker = new object();
            var flushLocker = new object();
            var failures = new List<UnitFailure>();

            var pendingOutput = new SortedDictionary<long, List<(string Channel, string Text, bool IsLine, DateTime OccurrenceTimeUtc)>>();
            var nextOrdinalToDispatch = 0L;
            var nextOrdinalToFlush = 0L;

            var control = new PSqlParallelUnitPoolControl();

            RunWorkers(owner, executionOptions, sqlExecutionStep, spec, effectiveDegree, (_, workerOwner, workerExecutionOptions, workerStep, workerContext) =>
            {
                while (!control.StopRequested && !workerExecutionOptions.CancellationToken.IsCancellationRequested)
                {
                    TUnit unit;
                    long unitOrdinal;

                    try
                    {
                        lock (fetchLocker)
                        {
                            unit = fetchNextUnit();
                            // The ordinal is taken under the same lock as the fetch, so the unit
                            // order matches the fetch order. A null unit means the pool is empty
                            // and uses up no ordinal.
                            unitOrdinal = unit is null ? -1L : nextOrdinalToDispatch++;
                        }
                    }
                    catch (Exception exception)
                    {
                        lock (failureLocker)
                        {
                            failures.Add(new UnitFailure(exception, spec.SourceDescription, DateTime.UtcNow));
                        }

                        control.RequestStop();

                        return;
                    }

                    if (unit is null)
                    {
                        break;
                    }

                    // output of the complete unit is captured and flushed in unit ordinal order
                    workerContext.OutputBuffer =
                        [];

                    try
                    {
                        unitBody(unit, workerOwner, workerExecutionOptions, workerStep, workerContext, control);

                        // PSQL-DML-LOCK-STEP-2b: locks on session-tables taken by the unit, which
                        // completed cleanly, are released at the end of the unit.
                        PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, true, null);

                        continue;
                    }
                    catch (Exception exception)
                    {
                        PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, false, exception);
                        var unitDescription = describeUnit(unit, unitOrdinal);

                        exception.Data.AddOrKeepUntyped(
                            workerOwner,
                            workerExecutionOptions,
                            "draritix-parallel-unit",
                            unitDescription);

                        lock (failureLocker)
                        {
                            failures.Add(new UnitFailure(exception, unitDescription, DateTime.UtcNow));
                        }

                        if (!spec.SaveExceptions || exception is OperationCanceledException)
                        {
                            control.RequestStop();
                        }

                        continue;
                    }
                    finally
                    {
                        // unit output is flushed in ordinal order as soon as that becomes possible
                        var unitOutput = workerContext.OutputBuffer;
                        workerContext.OutputBuffer =
                            null;

                        var flushBatches = new List<List<(string Channel, string Text, bool IsLine, DateTime OccurrenceTimeUtc)>>();

                        // A unit finishing out of order parks its output here. Only the run of
                        // consecutive ordinals starting at nextOrdinalToFlush is released.
                        // Example: units 2 and 1 are done but 0 is not, so nothing is flushed;
                        // when 0 ends, 0, 1 and 2 are flushed together.
                        lock (flushLocker)
                        {
                            // Every dispatched ordinal stores an entry, even an empty one. Without
                            // that entry the flush chain would stop at that ordinal for good.
                            pendingOutput[unitOrdinal] = unitOutput;

                            while (pendingOutput.TryGetValue(nextOrdinalToFlush, out var nextBatch))
                            {
                                pendingOutput.Remove(nextOrdinalToFlush);
                                nextOrdinalToFlush++;

                                if (nextBatch.Count > 0)
                                {
                                    flushBatches.Add(nextBatch);
                                }
                            }
                        }

                        // The batches are written outside the collection lock, but
                        // FlushOutputBuffer takes the same flushLocker again. Two workers
                        // therefore never interleave their writes.
                        foreach (var flushBatch in flushBatches)
                        {
                            FlushOutputBuffer(workerOwner, executionOptions, spec.Manager, flushLocker, flushBatch);
                        }
                    }
                }
            });

            // output still pending after the join is flushed in ordinal order
            foreach (var leftoverOutput in pendingOutput.Values)
            {
                FlushOutputBuffer(owner, executionOptions, spec.Manager, flushLocker, leftoverOutput);
            }

            CompleteAfterJoin(
                owner,
                executionOptions,
                spec,
                (int)Math.Min(nextOrdinalToDispatch, int.MaxValue),
                failures);
        }

        /// <summary>
        /// ExecuteForNumberLoop: execute a numeric FOR loop in parallel (unit = iteration, PSQL-PARALLEL
        /// step 4): the iterator value is computed from a 64-bit atomic increment so no core
        /// inter-dependencies arise and every loop index is exactly representable as a decimal.
        /// </summary>
        public static void ExecuteForNumberLoop(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            IQueryStatePerExecution queryStatePerExecution,
            ISparseArray row,
            ISparseArray variableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow,
            decimal lowerBound,
            decimal upperBound,
            decimal step,
            int indexSlot,
            PSqlParallelSpec spec,
            Projection body)
        {
            // A zero or negative step could never reach the upper bound and would make the
            // iteration count below meaningless, so it is rejected before any worker starts.
            if (step <= 0)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpsp006",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp006_msg_par1").FormatSafe(step),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp006_hint"));
            }

            long totalIterations;

            // An empty range still runs through RunWorkers with a degree of 1: the worker sees
            // ordinal 0 is not below 0 and leaves at once.
            if (upperBound < lowerBound)
            {
                totalIterations = 0;
            }
            else
            {
                // Example: lower 1, upper 10, step 3 gives floor(9 / 3) + 1 = 4 iterations with
                // the indexes 1, 4, 7 and 10. The upper bound is inclusive, and a range that is
                // not a whole number of steps stops at the last index at or below the upper bound.
                var computedIterations = (long)Math.Floor((upperBound - lowerBound) / step) + 1L;

                totalIterations = computedIterations;
            }

            var effectiveDegree = ResolveEffectiveDegree(
                owner,
                executionOptions,
                spec.Manager,
                spec.MaxDegreeClause,
                totalIterations > int.MaxValue ? int.MaxValue : (int)totalIterations);

            var failureLocker = new object();
            var flushLocker = new object();
            var failures = new List<UnitFailure>();
            var orderedOutput = new SortedDictionary<long, List<(string Channel, string Text, bool IsLine, DateTime OccurrenceTimeUtc)>>();

            // the loop control breaks the loop at the worker level, shared by all
            // workers of this (inner) loop and separate per dynamically nested loop
            var loopControl = new PSqlParallelLoopControl();

            var nextIndex = -1L;
            int stopDispatch = 0;

            var lastErrorAtStart = queryStatePerExecution?.GetLastError(owner, executionOptions);

            RunWorkers(owner, executionOptions, sqlExecutionStep, spec, effectiveDegree, (_, workerOwner, workerExecutionOptions, workerStep, workerContext) =>
            {
                // the loop control is shared by all workers, so an exit stops the dispatch for all
                workerContext.LoopControl = loopControl;

                // Cloned once per worker. Only the index slot is reset for each iteration; other
                // variables carry over between iterations on the same worker.
                var workerVariableRow = CloneVariablesRow(workerOwner, workerExecutionOptions, variableRow);
                var workerQueryState = PSqlParallelWorkerQueryState.ForWorker(queryStatePerExecution, lastErrorAtStart);

                while (Volatile.Read(ref stopDispatch) == 0 && !loopControl.ExitRequested
                                                            && !workerExecutionOptions.CancellationToken.IsCancellationRequested)
                {
                    // The counter starts at -1, so the first increment hands out ordinal 0. Every
                    // ordinal is handed out only once across all workers, and ordinals past the
                    // total end the worker loop.
                    var iterationOrdinal = Interlocked.Increment(ref nextIndex);

                    if (iterationOrdinal >= totalIterations)
                    {
                        break;
                    }

                    // The index is derived from the ordinal instead of being accumulated, so no
                    // worker depends on the previous iteration and no rounding error piles up.
                    // Example: lower 0.5, step 0.25, ordinal 3 gives 1.25.
                    var iterationIndex = lowerBound + (decimal)iterationOrdinal * step;

                    workerVariableRow[indexSlot] = iterationIndex;
                    workerContext.OutputBuffer =
                        [];

                    try
                    {
                        body(workerOwner, workerExecutionOptions, workerStep, sparseArrayPool,
                            workerQueryState, row, workerVariableRow, oldNewTriggerFields, oldTriggerRow,
                            newTriggerRow, sourceTriggerFields, sourceTriggerRow);

                        // PSQL-DML-LOCK-STEP-2b: the locks taken by a completed iteration on
                        // session-tables are released at the end of the iteration.
                        PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, true, null);

                        continue;
                    }
                    catch (Exception exception)
                    {
                        PSqlSessionLockRegistry.SweepFrame(workerOwner, workerExecutionOptions, spec.Manager, workerContext.LockFrame, false, exception);
                        var iterationDescription = $"iteration index {iterationIndex}";

                        exception.Data.AddOrKeepUntyped(
                            workerOwner,
                            workerExecutionOptions,
                            "draritix-psql-parallel-iteration",
                            iterationDescription);

                        lock (failureLocker)
                        {
                            failures.Add(new UnitFailure(exception, iterationDescription, DateTime.UtcNow));
                        }

                        if (!spec.SaveExceptions || exception is OperationCanceledException)
                        {
                            Volatile.Write(ref stopDispatch, 1);
                        }

                        continue;
                    }
                    finally
                    {
                        var iterationOutput = workerContext.OutputBuffer;
                        workerContext.OutputBuffer =
                            null;

                        if (iterationOutput.Count > 0)
                        {
                            lock (flushLocker)
                            {
                                orderedOutput[iterationOrdinal] = iterationOutput;
                            }
                        }
                    }
                }
            });

            foreach (var iterationOutput in orderedOutput.Values)
            {
                FlushOutputBuffer(owner, executionOptions, spec.Manager, flushLocker, iterationOutput);
            }

            CompleteAfterJoin(
                owner,
                executionOptions,
                spec,
                (int)Math.Min(totalIterations, int.MaxValue),
                failures);
        }

        private static string DescribeIteration(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray workerRow,
            Dictionary<int, PSqlVariable> fieldsToVariables,
            long iterationOrdinal)
        {
            try
            {
                // At most four loop variables are listed, so the description stays short. Any
                // failure while formatting falls back to the ordinal alone.
                var values = StringifyFormat.JoinNull(
                    ", ",
                    fieldsToVariables.Values.Take(4).Select(v => $"{v.QualifiedName}={workerRow[v.Index]}"));

                // The ordinal is shown 1-based: ordinal 0 appears as iteration #1.
                return $"iteration #{iterationOrdinal + 1:N0} ({values})";
            }
            catch (Exception)
            {
                return $"iteration #{iterationOrdinal + 1:N0}";
            }
        }

        #endregion FOR loops

        #region Method handles for the compiler

        /// <summary>
        /// The compiler looks these up by name, so renaming or overloading these methods would make
        /// GetMethod fail or return null.
        /// </summary>
        internal static readonly System.Reflection.MethodInfo ExecuteCompoundMethodInfo = typeof(PSqlParallel).GetMethod(nameof(ExecuteCompound))!;

        internal static readonly System.Reflection.MethodInfo ExecuteForRecordLoopMethodInfo = typeof(PSqlParallel).GetMethod(nameof(ExecuteForRecordLoop))!;

        internal static readonly System.Reflection.MethodInfo ExecuteForNumberLoopMethodInfo = typeof(PSqlParallel).GetMethod(nameof(ExecuteForNumberLoop))!;

        internal static readonly System.Reflection.MethodInfo RequestLoopExitMethodInfo = typeof(PSqlParallel).GetMethod(nameof(RequestLoopExit))!;

        /// <summary>
        /// UnitFailure: one failed work unit.
        /// </summary>
        private sealed class UnitFailure
        {
            internal UnitFailure(Exception exception, string instanceDescription, DateTime occurredUtc)
            {
                Exception = exception;
                InstanceDescription = instanceDescription;
                OccurredUtc = occurredUtc;
            }

            internal Exception Exception { get; }

            internal string InstanceDescription { get; }

            internal DateTime OccurredUtc { get; }
        }

        #endregion Method handles for the compiler
    }
}
