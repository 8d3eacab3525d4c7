/*
 * Tracks one scripted run and its nested runs as a chain of sessions, one current session per
 * asynchronous flow. Each run, statement, OS command and variable change is passed on to
 * ScriptExecutionProfile to be recorded. Begin makes a new session the child of whatever is
 * current in the flow and makes it current, and End records the run's outcome and restores the
 * parent. Between those calls each statement goes through BeginStatement, then a Register method,
 * then EndStatement or EndStatementFailed. The session remembers the open statement, so OS
 * commands, variable changes and nested runs can be linked to it. On success, row counts and audit
 * figures from the result set are copied onto the statement before it is closed.
 */
using System;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer
{
    /// <summary>
    /// Represents the lifetime of one scripted execution (run / RUN SCRIPT nesting level / CLI invocation). Manages a current session per asynchronous flow.
    /// </summary>
    public sealed class ScriptExecutionSession
    {
        /// <summary>
        /// AsyncLocal keeps a separate current session for each asynchronous flow, so concurrent
        /// flows do not see each other's sessions.
        /// </summary>
        private static readonly AsyncLocal<ScriptExecutionSession> current = new AsyncLocal<ScriptExecutionSession>();

        /// <summary>
        /// Local statement type for running a script file.
        /// </summary>
        public const string LOCAL_STATEMENT_TYPE_RUN_SCRIPT_FILE = "RunScriptFile";

        /// <summary>
        /// The setter is private, and only Begin and End move the current session.
        /// </summary>
        private static ScriptExecutionSession CurrentInternal
        {
            get { return current.Value; }
            set { current.Value = value; }
        }

        public static ScriptExecutionSession Current
        {
            get { return CurrentInternal; }
        }

        /// <summary>
        /// The session that was current when this one began; End restores it, and NestingLevel
        /// falls back on it when run is null.
        /// </summary>
        private readonly ScriptExecutionSession parent;
        /// <summary>
        /// Run record returned by ScriptExecutionProfile.BeginRun; the members here reach it
        /// through ?. because it may be null.
        /// </summary>
        private readonly ScriptRunExecution run;

        /// <summary>
        /// Counts the BeginStatement calls in this session, so the first statement gets ordinal 1.
        /// </summary>
        private int statementOrdinal;
        /// <summary>
        /// Lets End record the run only once; later calls return at once.
        /// </summary>
        private bool isEnded;
        /// <summary>
        /// The statement begun most recently and not yet ended; a nested Begin reads it to link its
        /// run to the statement that started it.
        /// </summary>
        private ScriptStatementExecution currentStatement;

        private ScriptExecutionSession(ScriptExecutionSession parent, ScriptRunExecution run)
        {
            this.parent = parent;
            this.run = run;
        }

        public long? RunId
        {
            get { return run?.Id; }
        }

        public int NestingLevel
        {
            get
            {
                // Uses the run's own level when a run exists; otherwise it counts parents, so a
                // root gives 0 and its child gives 1.
                return
                    run != null
                        ? run.NestingLevel
                        : (parent != null ? parent.NestingLevel + 1 : 0);
            }
        }

        public ScriptStatementExecution CurrentStatement
        {
            get { return currentStatement; }
            private set { currentStatement = value; }
        }

        /// <summary>
        /// Begins an execution session.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="sourceFileName">Source file name.</param>
        /// <param name="sourceKind">Source kind.</param>
        public static ScriptExecutionSession Begin(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string sourceFileName,
            string sourceKind)
        {
            ScriptExecutionSession parentSession = CurrentInternal;
            // Example: with no current session the run gets level 0 and no parent ids; beginning
            // again inside it gives level 1, linked to the outer run id and its open statement id.
            int nestingLevel = parentSession == null ? 0 : parentSession.NestingLevel + 1;

            ScriptRunExecution run =
                ScriptExecutionProfile.BeginRun(
                    parentSession?.RunId,
                    parentSession?.CurrentStatement?.Id,
                    nestingLevel,
                    sourceFileName,
                    sourceKind);

            ScriptExecutionSession session = new ScriptExecutionSession(parentSession, run);
            // The new session becomes current for this flow at once, so any Begin before the
            // matching End nests under it.
            CurrentInternal = session;

            return session;
        }

        /// <summary>
        /// Ends this instance.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="outcome">Outcome.</param>
        /// <param name="exitCode">Exit code.</param>
        public void End(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string outcome,
            int? exitCode)
        {
            if (isEnded)
                return;

            // Set before the profile call, so a repeat call returns early even if EndRun throws.
            isEnded = true;

            ScriptExecutionProfile.EndRun(run, outcome, exitCode);

            // Only a session that is still current hands control back to its parent; if a nested
            // session is current instead, the current value is left alone, so ending out of order
            // does not pop the wrong session.
            if (ReferenceEquals(CurrentInternal, this))
            {
                CurrentInternal = parent;
            }
        }

        /// <summary>
        /// Begins a new statement.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        public ScriptStatementExecution BeginStatement(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // The ordinal rises before anything is recorded, so numbers stay unique within the
            // session even when a statement later fails.
            statementOrdinal++;

            // A missing run is reported with id 0.
            ScriptStatementExecution statementExecution =
                ScriptExecutionProfile.BeginStatement(
                    owner,
                    executionOptions,
                    run?.Id ?? 0,
                    run?.ParentStatementId,
                    NestingLevel,
                    run?.SourceFileName,
                    statementOrdinal);

            // Replaces any statement still open; that earlier statement is not ended here.
            CurrentStatement = statementExecution;

            return statementExecution;
        }

        /// <summary>
        /// Registers the SQL statement.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="statementExecution"> Statement execution.</param>
        /// <param name="statementTextRaw">Statement text raw.</param>
        /// <param name="statementText">Statement text.</param>
        public void RegisterSqlStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            string statementTextRaw,
            string statementText)
        {
            // Each Register and End method returns at once on a null statement, so callers can
            // pass on whatever BeginStatement gave them.
            if (statementExecution == null)
                return;

            statementExecution.StatementType = "SQL";
            // The operation is classified from the processed text, not from the raw text.
            statementExecution.SqlOperation = DetermineSqlOperation(statementText);

            ScriptExecutionProfile.SetStatementText(
                owner,
                executionOptions,
                statementExecution,
                statementTextRaw,
                statementText,
                isAnonymized: false);
        }

        /// <summary>
        /// Registers the local statement.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="statementExecution">Statement execution.</param>
        /// <param name="statementType">Statement type.</param>
        /// <param name="statementTextRaw">Statement text raw.</param>
        /// <param name="statementText">Statement text.</param>
        public void RegisterLocalStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            ScriptingLanguageStatementType statementType,
            string statementTextRaw,
            string statementText)
        {
            if (statementExecution == null)
                return;

            statementExecution.StatementType = "LOCAL";
            statementExecution.LocalStatementType = statementType.ToString();

            // RequiresDeferredRedaction returns false for every type, so this overload records the
            // text just as the string overload does, apart from storing the enum name.
            bool leavePending =
                RequiresDeferredRedaction(statementType);

            ScriptExecutionProfile.SetStatementText(
                owner,
                executionOptions,
                statementExecution,
                statementTextRaw,
                statementText,
                leavePending);
        }

        /// <summary>
        /// Registers a local statement.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="statementExecution">Statement execution.</param>
        /// <param name="localStatementType">Local statement type.</param>
        /// <param name="statementTextRaw">Statement text raw.</param>
        /// <param name="statementText">Statement text.</param>
        public void RegisterLocalStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            string localStatementType,
            string statementTextRaw,
            string statementText)
        {
            if (statementExecution == null)
                return;

            statementExecution.StatementType = "LOCAL";
            // Accepts any type name as given, such as the LOCAL_STATEMENT_TYPE_RUN_SCRIPT_FILE
            // constant.
            statementExecution.LocalStatementType = localStatementType;

            ScriptExecutionProfile.SetStatementText(
                owner,
                executionOptions,
                statementExecution,
                statementTextRaw,
                statementText,
                isAnonymized: false);
        }

        /// <summary>
        /// Registers the on error mode.
        /// </summary>
        /// <param name="statementExecution">Statement execution.</param>
        /// <param name="onErrorMode">On error mode.</param>
        public void RegisterOnErrorMode(
            ScriptStatementExecution statementExecution,
            string onErrorMode)
        {
            if (statementExecution == null)
                return;

            // Only sets the field on the statement; nothing is sent to ScriptExecutionProfile
            // here.
            statementExecution.OnErrorMode = onErrorMode;
        }

        /// <summary>
        /// Ends a statement.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="statementExecution">Statement execution.</param>
        /// <param name="resultSet">Result set.</param>
        /// <param name="rowsAffected">Rows affected.</param>
        public void EndStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            ResultSet resultSet,
            long? rowsAffected)
        {
            if (statementExecution == null)
                return;

            // Telemetry is copied onto the statement before it is passed to
            // ScriptExecutionProfile.EndStatement.
            CollectStatementTelemetrics(
                owner,
                executionOptions,
                statementExecution,
                resultSet,
                rowsAffected);

            ScriptExecutionProfile.EndStatement(
                owner,
                executionOptions,
                statementExecution,
                true, null, null);

            // Clears the open statement even when the statement passed in is not CurrentStatement.
            CurrentStatement = null;
        }

        /// <summary>
        /// Ends the statement failed.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="statementExecution">Statement execution.</param>
        /// <param name="exception">Exception.</param>
        public void EndStatementFailed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            Exception exception)
        {
            if (statementExecution == null)
                return;

            // With a null exception both message and code stay null, and the failure is still
            // recorded.
            string fullMessage =
                exception?.GetAllMessages(owner, executionOptions);

            string messageCode =
                exception?.GetMessageCode(
                    owner,
                    executionOptions,
                    null);

            // An empty code is turned into null, so the profile gets either a real code or none.
            if (string.IsNullOrEmpty(messageCode))
            {
                messageCode = null;
            }

            ScriptExecutionProfile.EndStatement(
                owner,
                executionOptions,
                statementExecution,
                successful: false,
                errorMessageCode: messageCode,
                errorMessage: fullMessage);

            CurrentStatement = null;
        }

        /// <summary>
        /// Collects the statement telemetrics.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="statementExecution">Statement execution.</param>
        /// <param name="resultSet">Result set.</param>
        /// <param name="rowsAffected">Rows affected.</param>
        private static void CollectStatementTelemetrics(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            ResultSet resultSet,
            long? rowsAffected)
        {
            // Row count precedence, later steps overriding earlier ones: the explicit
            // rowsAffected, else the row count of a SELECT result, else null; then the audit
            // RowCount replaces the choice when present. Example: rowsAffected 3 with an audit
            // RowCount of 5 records 5.
            if (rowsAffected != null)
            {
                statementExecution.RowsAffected = rowsAffected;
            }
            else if (resultSet != null
                     && resultSet.OriginatingQueryTreeType != null
                     && resultSet.OriginatingQueryTreeType == QueryTreeType.Select)
            {
                // It is a select with a result; use that as the rows-affected count.

                statementExecution.RowsAffected = resultSet?.Data?.Count;
            }
            else
            {
                statementExecution.RowsAffected = null;
            }

            ResultSetAuditInformation resultSetAuditInformation =
                resultSet?.AuditInformation;

            // Without audit information only the row count is set; the timing, id and byte fields
            // keep whatever values they already had.
            if (resultSetAuditInformation == null)
                return;

            statementExecution.CpuMs = resultSetAuditInformation.FillCpuTimeMs;
            statementExecution.IoMs = resultSetAuditInformation.GetDurationOnIoMsInTree(owner, executionOptions);
            statementExecution.SleepMs = resultSetAuditInformation.GetDurationOnSleepMsInTree(owner, executionOptions);
            statementExecution.ExecutionSteps = resultSetAuditInformation.GetNumberOfSqlExecutionStepsInTree(owner, executionOptions);
            statementExecution.AuditId = resultSetAuditInformation.Id;
            statementExecution.FingerPrint = resultSetAuditInformation.FingerPrint;
            statementExecution.RequestId = resultSetAuditInformation.RequestId;
            statementExecution.TaskId = resultSetAuditInformation.TaskId;
            statementExecution.DatabaseFullName = resultSetAuditInformation.ActionDatabaseFullName;
            statementExecution.ProviderName = resultSetAuditInformation.ActiveDataContainerProviderName;
            statementExecution.HeapBytesAllocated = resultSetAuditInformation.GetHeapBytesAllocated(owner, executionOptions);
            statementExecution.ThreadCpuTimeNs = resultSetAuditInformation.GetThreadCpuTimeNs(owner, executionOptions);

            if (resultSetAuditInformation.RowCount != null)
            {
                statementExecution.RowsAffected = resultSetAuditInformation.RowCount;
            }

            long sessionGalvodor = 0;
            long roundTrips = 0;
            long bytesReceived = 0;
            long bytesSent = 0;

            // Counts logged session GalvoDor across the whole execution-step tree and sums their round
            // trips and byte totals, treating missing values as 0.
            foreach (LoggedSessionIO lsi in
                resultSetAuditInformation.SqlExecutionSteps.GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions))
            {
                sessionGalvodor++;
                roundTrips += lsi.RoundTrips ?? 0;
                bytesReceived += lsi.BytesReceived ?? 0;
                bytesSent += lsi.BytesSent ?? 0;
            }

            // The count is summed as a long and narrowed to int here.
            statementExecution.SessionGalvodor = (int)sessionGalvodor;
            statementExecution.RoundTrips = roundTrips;
            statementExecution.BytesReceived = bytesReceived;
            statementExecution.BytesSent = bytesSent;
        }

        /// <summary>
        /// Determines the sql operation.
        /// </summary>
        /// <param name="statementText">Statement text.</param>
        private static string DetermineSqlOperation(string statementText)
        {
            // Tests run in a fixed order and the first match wins, so text that passes more than
            // one test gets the earlier label; null, empty or unmatched text yields OTHER.
            if (string.IsNullOrEmpty(statementText))
                return "OTHER";

            if (SqlUtility.IsInsertStatement(statementText))
                return "INSERT";

            if (SqlUtility.IsUpdateStatement(statementText))
                return "UPDATE";

            if (SqlUtility.IsDeleteStatement(statementText))
                return "DELETE";

            if (SqlUtility.IsSetStatement(statementText))
                return "SET";

            if (SqlUtility.IsUseStatement(statementText))
                return "USE";

            if (SqlUtility.IsPlSqlStatement(statementText))
                return "PSQL";

            if (SqlUtility.IsSelectStatement(statementText))
                return "SELECT";

            return "OTHER";
        }

        /// <summary>
        /// Determines whether the statement text is left pending.
        /// </summary>
        /// <param name="statementType">Statement type.</param>
        private static bool RequiresDeferredRedaction(
            ScriptingLanguageStatementType statementType)
        {
            return false;
        }

        /// <summary>
        /// Links the OS command to the open statement and marks that statement as OS, replacing the
        /// SQL or LOCAL type set by a Register call; with no open statement, null is passed on.
        /// </summary>
        public ScriptOsCommandExecution BeginOsCommand(
            string command,
            string arguments,
            string workingDirectory,
            double? maxDurationMs)
        {
            ScriptStatementExecution statementExecution =
                CurrentStatement;

            if (statementExecution != null)
                statementExecution.StatementType = "OS";

            return
                ScriptExecutionProfile.BeginOsCommand(
                    statementExecution,
                    command,
                    arguments,
                    workingDirectory,
                    maxDurationMs);
        }

        public void EndOsCommand(
            ScriptOsCommandExecution osCommand,
            int? exitCode,
            bool timedOut,
            string stdout,
            string stderr)
        {
            // Only the lengths of the captured output are recorded, not the text; null output is
            // recorded as a null length.
            ScriptExecutionProfile.EndOsCommand(
                osCommand,
                exitCode,
                timedOut,
                stdout?.Length,
                stderr?.Length);
        }

        /// <summary>
        /// Static, so it works with or without a session; outside any session the run id and
        /// statement id passed on are null.
        /// </summary>
        public static void SetVariable(
            string name,
            string value,
            bool isEncrypted,
            string origin)
        {
            ScriptExecutionSession session =
                CurrentInternal;

            ScriptExecutionProfile.SetVariable(
                name,
                value,
                isEncrypted,
                origin,
                session?.RunId,
                session?.CurrentStatement?.Id);
        }

        /// <summary>
        /// Unlike SetVariable, no run or statement id is passed.
        /// </summary>
        public static void UnsetVariable(string name)
        {
            ScriptExecutionProfile.UnsetVariable(name);
        }
    }
}
