using System;
using System.Collections.Generic;

namespace Draritix.Basics
{
    /// <summary>
    /// Process-wide registry which can be registered with scripts as they are started.
    /// </summary>
    public static class ScriptExecutionProfile
    {
        /// <summary>
        /// Guards every collection below and the variable map; all of them are plain collections
        /// that are not safe for concurrent use, so each read or write of them must happen inside
        /// this lock.
        /// </summary>
        private static readonly object Lock = new();

        /// <summary>
        /// Insertion order equals start order, so the first node is the oldest run; trimming scans
        /// from here to find the oldest ended run.
        /// </summary>
        private static readonly LinkedList<ScriptRunExecution> RetainedRunsOldestFirst = new();
        /// <summary>
        /// Maps a run id to its node so that a run can be removed from the list in constant time
        /// and so that parent lookups can tell whether a run is still retained.
        /// </summary>
        private static readonly Dictionary<long, LinkedListNode<ScriptRunExecution>> RunByIdMap = new();
        /// <summary>
        /// Child runs keyed by the run which exports tooling to them; removing a run uses this to
        /// remove its child runs as well.
        /// </summary>
        private static readonly Dictionary<long, HashSet<ScriptRunExecution>> RunsByExportingRunMap = new();
        /// <summary>
        /// Child runs keyed by the statement which exports tooling to them; removing a statement
        /// removes these runs too.
        /// </summary>
        private static readonly Dictionary<long, HashSet<ScriptRunExecution>> RunsByExportingStatementMap = new();

        private static readonly LinkedList<ScriptStatementExecution> RetainedStatementsOldestFirst = new();
        private static readonly Dictionary<long, LinkedListNode<ScriptStatementExecution>> StatementByIdMap = new();
        /// <summary>
        /// Statements keyed by the id of the run they belong to, so that removing a run can remove
        /// all of its statements.
        /// </summary>
        private static readonly Dictionary<long, HashSet<ScriptStatementExecution>> StatementsByPrimeMap = new();
        /// <summary>
        /// Statements keyed by the enclosing statement, so that removing a statement also removes
        /// the statements nested inside it.
        /// </summary>
        private static readonly Dictionary<long, HashSet<ScriptStatementExecution>> StatementsByNestParentMap = new();

        private static readonly LinkedList<ScriptOsCommandExecution> RetainedOsCommandsOldestFirst = new();
        private static readonly Dictionary<long, LinkedListNode<ScriptOsCommandExecution>> OsCommandByIdMap = new();
        /// <summary>
        /// OS commands keyed by statement id, so that removing a statement also removes its OS
        /// commands.
        /// </summary>
        private static readonly Dictionary<long, HashSet<ScriptOsCommandExecution>> OsCommandsByPrimeMap = new();

        /// <summary>
        /// Ids removed during the current trim pass; after the pass, variables that still point at
        /// these ids lose the reference, and then the set is emptied.
        /// </summary>
        private static readonly HashSet<long> TrimmedRunIdSet = new();
        private static readonly HashSet<long> TrimmedStatementIdSet = new();

        /// <summary>
        /// Variable names match without regard to case, so "X" and "x" are the same variable and
        /// the later assignment replaces the earlier one.
        /// </summary>
        private static readonly Dictionary<string, ScriptVariable> VariableByNameMap = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Not read or written under the lock; a change may reach other threads late, and a
        /// registration that is already past the check still completes.
        /// </summary>
        private static bool _enabled = true;
        private static int _maxRetained = DEFAULT_MAX_RETAINED;

        /// <summary>
        /// The default maximum of execution history entries (runs, statements and OS commands) which are
        /// retained. Entries which are still running are not trimmed.
        /// </summary>
        public const int DEFAULT_MAX_RETAINED = 10000;

        /// <summary>
        /// The text which replaces an anonymized statement text.
        /// </summary>
        public const string ANONYMIZED_STATEMENT_TEXT = "(anonymized)";

        /// <summary>
        /// The value which replaces an encrypted variable value.
        /// </summary>
        public const string MASKED_VARIABLE_VALUE = "(masked)";

        /// <summary>
        /// Gets or sets a value whether the execution profile registry is recording new scripts and statements.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum of execution history entries which are retained. When more entries
        /// are present, then the oldest ones which are no longer running are removed.
        /// </summary>
        /// <remarks>Default <see cref="DEFAULT_MAX_RETAINED"/>.</remarks>
        public static int MaxRetained
        {
            get
            {
                return _maxRetained;
            }
            set
            {
                lock (Lock)
                {
                    // Negative values are clamped to zero; a value of zero removes every ended
                    // entry but still keeps the ones that are running.
                    _maxRetained = value < 0 ? 0 : value;

                    // Trims right away so that lowering the maximum takes effect without waiting
                    // for the next registration.
                    TrimRetainedCollections ();
                }
            }
        }

        /// <summary>
        /// Registers the start of a script run.
        /// </summary>
        /// <param name="parentRunId">The run identifier of the run which exports tooling to this run, or 
        /// <c>null</c> for a top-level run.</param>
        /// <param name="parentStatementId">The statement identifier of the statement which exports tooling 
        /// to this run, or <c>null</c> when the run is not exported by a statement.</param>
        /// <param name="nestingLevel">The nesting level of the run within a run-hierarchy.</param>
        /// <param name="sourceFileName">The file name of the script, or <c>null</c> when running the script from memory.</param>
        /// <param name="sourceKind">The kind of source.</param>
        /// <returns>The registered script run execution, or <c>null</c> when the registry is disabled.</returns>
        public static ScriptRunExecution BeginRun(
            long? parentRunId,
            long? parentStatementId,
            int nestingLevel,
            string sourceFileName,
            string sourceKind)
        {
            if (!Enabled)
            {
                return null;
            }

            // Taken before the lock so that the start time is not delayed by waiting for it.
            DateTime startedUtc = DateTime.UtcNow;

            var newExecution = new ScriptRunExecution (parentRunId: parentRunId,
                                                       parentStatementId: parentStatementId,
                                                       nestingLevel: nestingLevel,
                                                       sourceFileName: sourceFileName,
                                                       sourceKind: sourceKind,
                                                       startedUtc: startedUtc);

            lock (Lock)
            {
                // A run whose parent run or parent statement is no longer retained is not
                // recorded, yet it is still returned, so the caller can use it and end it as
                // usual. This keeps a child run from staying in the registry when its parent has
                // already been trimmed.
                if (parentRunId == null || RunByIdMap.ContainsKey (parentRunId.Value))
                {
                    if (parentStatementId == null || StatementByIdMap.ContainsKey (parentStatementId.Value))
                    {
                        RetainedRunsOldestFirst.AddLast (newExecution);
                        RunByIdMap[newExecution.Id] = RetainedRunsOldestFirst.Last;

                        if (parentRunId != null)
                        {
                            AddToIndex (RunsByExportingRunMap, parentRunId.Value, newExecution);
                        }
                        
                        if (parentStatementId != null)
                        {
                            AddToIndex (RunsByExportingStatementMap, parentStatementId.Value, newExecution);
                        }
                    }
                }

                // Trims on every registration, so the count can go over the maximum only by the
                // number of entries that are still running.
                TrimRetainedCollections ();
            }

            return newExecution;
        }

        /// <summary>
        /// Registers the end of a script run.
        /// </summary>
        /// <param name="run">The run execution, possibly <c>null</c>.</param>
        /// <param name="outcome">The outcome.</param>
        /// <param name="exitCode">The exit code.</param>
        public static void EndRun(ScriptRunExecution run, string outcome, int? exitCode)
        {
            if (run == null)
            {
                return;
            }

            DateTime endedUtc = DateTime.UtcNow;

            lock (Lock)
            {
                // The end time decides whether trimming may remove the run, so it is set under the
                // lock. Outcome and duration are set after the lock is released, so a reader can
                // briefly see the end time set while the outcome is still "RUNNING".
                run.EndedUtc = endedUtc; // We need the lock, because otherwise, the TrimRetainedCollections method might be running; guarding implementation changes.
            }

            run.DurationMs = (endedUtc - run.StartedUtc).TotalMilliseconds;
            run.Outcome = outcome;
            run.ExitCode = exitCode;
        }

        /// <summary>
        /// Gets a snapshot of the registered script runs, oldest started run first.
        /// </summary>
        public static IReadOnlyList<ScriptRunExecution> GetRuns()
        {
            lock (Lock)
            {
                // The array is a copy made under the lock; callers can enumerate it without
                // locking, but the execution objects in it are shared and can still change.
                var result = new ScriptRunExecution[RetainedRunsOldestFirst.Count];

                RetainedRunsOldestFirst.CopyTo (result, 0);

                return result;
            }
        }
        
        /// <summary>
        /// Registers the start of an executed statement.
        /// </summary>
        /// <remarks>
        /// When <paramref name="runId"/> refers to an unknown, typically trimmed, run then statement
        /// registration is skipped completely, because nesting only takes place inside of a run.
        /// </remarks>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="runId">The identifier of the run.</param>
        /// <param name="parentStatementId">The statement identifier of the enclosing, surrounding statement. <c>null</c> for a top-level statement.</param>
        /// <param name="nestingLevel">The nesting level of the statement within a script.</param>
        /// <param name="sourceFileName">The file name of the script, or <c>null</c> when statement is gathered from memory or console.</param>
        /// <param name="sequenceInSource">The chronological sequence number of the statement within the source.</param>
        /// <returns>The statement execution, or <c>null</c> when the registry is disabled.</returns>
        public static ScriptStatementExecution BeginStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long runId,
            long? parentStatementId,
            int nestingLevel,
            string sourceFileName,
            int sequenceInSource)
        {
            if (!Enabled)
            {
                return null;
            }

            DateTime startedUtc = DateTime.UtcNow;

            var newExecution = new ScriptStatementExecution (owner: owner,
                                                             executionOptions: executionOptions,
                                                             runId: runId,
                                                             parentStatementId: parentStatementId,
                                                             nestingLevel: nestingLevel,
                                                             sourceFileName: sourceFileName,
                                                             sequenceInSource: sequenceInSource,
                                                             startedUtc: startedUtc);

            lock (Lock)
            {
                // A statement is recorded only when its run, and its enclosing statement if any,
                // are still retained. Otherwise it is dropped, so that no orphaned entries pile
                // up.
                if (RunByIdMap.ContainsKey (runId))
                {
                    if (parentStatementId == null || StatementByIdMap.ContainsKey (parentStatementId.Value))
                    {
                        RetainedStatementsOldestFirst.AddLast (newExecution);
                        StatementByIdMap[newExecution.Id] = RetainedStatementsOldestFirst.Last;

                        AddToIndex (StatementsByPrimeMap, runId, newExecution);

                        if (parentStatementId != null)
                        {
                            AddToIndex (StatementsByNestParentMap, parentStatementId.Value, newExecution);
                        }
                    }
                }

                TrimRetainedCollections ();
            }

            return newExecution;
        }

        /// <summary>
        /// Sets the (possibly anonymized) statement text on a statement execution.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="statementExecution">The statement execution, possibly <c>null</c>.</param>
        /// <param name="statementTextRaw">The raw, uncensored statement text.</param>
        /// <param name="statementText">The statement text, anonymized when requested.</param>
        /// <param name="isAnonymized">A value indicating whether the text was anonymized.</param>
        public static void SetStatementText(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            string statementTextRaw,
            string statementText,
            bool isAnonymized)
        {
            if (statementExecution == null)
            {
                return;
            }

            statementExecution.IsAnonymized = isAnonymized;
            // The hash is always taken from the raw text, so statements can still be grouped for
            // statistics when the text is anonymized.
            statementExecution.StatementHash = DetermineStatementHash (owner, executionOptions, statementTextRaw);

            if (isAnonymized)
            {
                // When anonymized, the raw text is discarded and only the placeholder and the hash
                // are kept.
                statementExecution.StatementText = ANONYMIZED_STATEMENT_TEXT;
                statementExecution.StatementTextRaw = null;
            }
            else
            {
                statementExecution.StatementText = statementText;
                statementExecution.StatementTextRaw = statementTextRaw;
            }
        }

        /// <summary>
        /// Registers the end of an executed statement.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="statementExecution">The statement execution, possibly <c>null</c>.</param>
        /// <param name="successful">A value indicating whether the statement ended successfully.</param>
        /// <param name="errorMessageCode">The error message code, when failed.</param>
        /// <param name="errorMessage">The error message, when failed.</param>
        public static void EndStatement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ScriptStatementExecution statementExecution,
            bool successful,
            string errorMessageCode,
            string errorMessage)
        {
            if (statementExecution == null)
            {
                return;
            }

            DateTime endedUtc = DateTime.UtcNow;

            lock (Lock)
            {
                // Ending the statement makes it removable by trimming, hence the lock, as in
                // EndRun.
                statementExecution.EndedUtc = endedUtc; // We need the lock, because otherwise, the TrimRetainedCollections method might be running; guarding implementation changes.
            }

            statementExecution.DurationMs = (endedUtc - statementExecution.StartedUtc).TotalMilliseconds;

            statementExecution.UpdateStatisticsFromMessageStatistics (owner, executionOptions);

            statementExecution.Successful = successful;
            statementExecution.ErrorMessageCode = errorMessageCode;
            statementExecution.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Gets a snapshot of the registered statement executions, oldest started statement first.
        /// </summary>
        public static IReadOnlyList<ScriptStatementExecution> GetStatementExecutions()
        {
            lock (Lock)
            {
                var result = new ScriptStatementExecution[RetainedStatementsOldestFirst.Count];

                RetainedStatementsOldestFirst.CopyTo (result, 0);

                return result;
            }
        }
        
        /// <summary>
        /// Determines the hash of a statement text, to be used for the monitoring statistics which
        /// are also available with anonymized statements.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="statementText">The raw, uncensored statement text.</param>
        public static string DetermineStatementHash(GlobalState owner, ExecutionOptions executionOptions, string statementText)
        {
            // Null or empty text returns no hash, instead of the hash of zero bytes.
            if (string.IsNullOrEmpty (statementText))
            {
                return null;
            }

            // UTF-8 without a byte order mark, so the same text always gives the same hash.
            return Encryption.DetermineSha256Hash (owner, executionOptions, EncodingUtility.Utf8NoBom.GetBytes (statementText));
        }

        /// <summary>
        /// Registers the start of an OS command execution, executed within a statement.
        /// </summary>
        /// <param name="statementExecution">The statement execution which the OS command belongs to, possibly <c>null</c>.</param>
        /// <param name="command">The command, typically the resolved program name.</param>
        /// <param name="arguments">The command-line arguments.</param>
        /// <param name="workingDirectory">The working directory.</param>
        /// <param name="maxDurationMs">The maximum duration in milliseconds, or <c>null</c> when unbounded.</param>
        /// <returns>The OS command execution, or <c>null</c> when the registry is disabled
        /// or no statement execution is given.</returns>
        public static ScriptOsCommandExecution BeginOsCommand(
            ScriptStatementExecution statementExecution,
            string command,
            string arguments,
            string workingDirectory,
            double? maxDurationMs)
        {
            // An OS command always needs a statement; without one there is nothing to register.
            if (!Enabled || statementExecution == null)
            {
                return null;
            }

            DateTime startedUtc = DateTime.UtcNow;

            var newExecution = new ScriptOsCommandExecution (
                runId: statementExecution.RunId,
                statementId: statementExecution.Id,
                command: command,
                arguments: arguments,
                workingDirectory: workingDirectory,
                maxDurationMs: maxDurationMs,
                startedUtc: startedUtc);

            lock (Lock)
            {
                // Both the statement and its run must still be retained; otherwise the command
                // would be left behind with no owner for a later removal.
                if (StatementByIdMap.ContainsKey (newExecution.StatementId) && RunByIdMap.ContainsKey (newExecution.RunId))
                {
                    RetainedOsCommandsOldestFirst.AddLast (newExecution);
                    OsCommandByIdMap[newExecution.Id] = RetainedOsCommandsOldestFirst.Last;

                    AddToIndex (OsCommandsByPrimeMap, newExecution.StatementId, newExecution);
                }

                TrimRetainedCollections ();
            }

            return newExecution;
        }

        /// <summary>
        /// Registers the end of an OS command execution.
        /// </summary>
        /// <param name="osCommand">The OS command execution, possibly <c>null</c>.</param>
        /// <param name="exitCode">The exit code.</param>
        /// <param name="timedOut">A value indicating whether the command timed out.</param>
        /// <param name="stdoutBytes">The number of stdout bytes, possibly <c>null</c>.</param>
        /// <param name="stderrBytes">The number of stderr bytes, possibly <c>null</c>.</param>
        public static void EndOsCommand(
            ScriptOsCommandExecution osCommand,
            int? exitCode,
            bool timedOut,
            long? stdoutBytes,
            long? stderrBytes)
        {
            if (osCommand == null)
            {
                return;
            }

            DateTime endedUtc = DateTime.UtcNow;
            
            // Set without the lock: trimming removes OS commands whether or not they have ended,
            // so the end time has no effect on trimming.
            osCommand.EndedUtc = endedUtc;
            osCommand.DurationMs = (endedUtc - osCommand.StartedUtc).TotalMilliseconds;
            osCommand.ExitCode = exitCode;
            osCommand.TimedOut = timedOut;
            osCommand.StdoutBytes = stdoutBytes;
            osCommand.StderrBytes = stderrBytes;
        }

        /// <summary>
        /// Gets a snapshot of the registered script commands, oldest started command first.
        /// </summary>
        public static IReadOnlyList<ScriptOsCommandExecution> GetOsCommands()
        {
            lock (Lock)
            {
                var result = new ScriptOsCommandExecution[RetainedOsCommandsOldestFirst.Count];

                RetainedOsCommandsOldestFirst.CopyTo (result, 0);

                return result;
            }
        }

        /// <summary>
        /// Sets the value of a variable in the registry.
        /// </summary>
        /// <remarks>
        /// When <paramref name="runId"/> refers to an unknown, typically trimmed, run then the reference is
        /// dropped, because otherwise the variable would remain forever within the registry after the run was
        /// trimmed. The variable itself is remembered.
        /// </remarks>
        /// <param name="name">The name of the variable.</param>
        /// <param name="value">The value of the variable, possibly masked when encrypted.</param>
        /// <param name="isEncrypted">A value indicating whether the variable was encrypted.</param>
        /// <param name="origin">The origin of the last assignment.</param>
        /// <param name="runId">The identifier of the run with scope, or <c>null</c> for global variables.</param>
        /// <param name="definedByStatementId">The identifier of the defining statement, or <c>null</c> when unknown.</param>
        public static void SetVariable(string name, string value, bool isEncrypted, string origin, long? runId, long? definedByStatementId)
        {
            if (!Enabled || string.IsNullOrEmpty (name))
            {
                return;
            }

            lock (Lock)
            {
                // References to runs or statements that are no longer retained are set to null
                // here, as they would never be cleared later. The variable itself is still stored.
                if (runId != null && !RunByIdMap.ContainsKey (runId.Value))
                {
                    runId = null;
                }

                if (definedByStatementId != null && !StatementByIdMap.ContainsKey (definedByStatementId.Value))
                {
                    definedByStatementId = null;
                }

                // Each assignment replaces the whole entry, keeping the most recent value, origin
                // and definition time.
                VariableByNameMap[name] = new ScriptVariable (name : name,
                                                              value : value,
                                                              isEncrypted : isEncrypted,
                                                              origin : origin,
                                                              runId : runId,
                                                              definedByStatementId : definedByStatementId,
                                                              definedUtc : DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Removes a variable from the registry.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        public static void UnsetVariable(string name)
        {
            // Unlike SetVariable, removal works even while recording is disabled.
            if (string.IsNullOrEmpty (name))
            {
                return;
            }

            lock (Lock)
            {
                VariableByNameMap.Remove (name);
            }
        }

        /// <summary>
        /// Gets a snapshot of the registered variables.
        /// </summary>
        public static IReadOnlyList<ScriptVariable> GetVariables()
        {
            lock (Lock)
            {
                var result = new ScriptVariable[VariableByNameMap.Count];

                VariableByNameMap.Values.CopyTo (result, 0);

                return result;
            }
        }

        /// <summary>
        /// Removes all registered runs, statements, OS commands and variables.
        /// </summary>
        public static void Clear()
        {
            lock (Lock)
            {
                RetainedRunsOldestFirst.Clear ();
                RunByIdMap.Clear ();
                RunsByExportingRunMap.Clear ();
                RunsByExportingStatementMap.Clear ();

                RetainedStatementsOldestFirst.Clear ();
                StatementByIdMap.Clear ();
                StatementsByPrimeMap.Clear ();
                StatementsByNestParentMap.Clear ();

                RetainedOsCommandsOldestFirst.Clear ();
                OsCommandByIdMap.Clear ();
                OsCommandsByPrimeMap.Clear ();

                VariableByNameMap.Clear ();

                // Also emptied here; otherwise the next trim pass would clear references on newly
                // registered entries whose ids happen to match.
                TrimmedRunIdSet.Clear ();
                TrimmedStatementIdSet.Clear ();
            }
        }

        /// <summary>
        /// Creates the set for a key when the key is first used; a duplicate item is ignored by the
        /// set.
        /// </summary>
        private static void AddToIndex<T>(Dictionary<long, HashSet<T>> index, long key, T item)
        {
            if (!index.TryGetValue (key, out var hashSetAlready))
            {
                hashSetAlready = new HashSet<T> ();

                index[key] = hashSetAlready;
            }

            hashSetAlready.Add (item);
        }

        private static void RemoveFromIndex<T>(Dictionary<long, HashSet<T>> index, long key, T item)
        {
            if (index.TryGetValue (key, out var hashSetAlready))
            {
                hashSetAlready.Remove (item);

                // Drops a set once it is empty so that keys of removed entries do not build up in
                // the index.
                if (hashSetAlready.Count == 0)
                {
                    index.Remove (key);
                }
            }
        }

        /// <summary>
        /// A run may be trimmed only once it has ended.
        /// </summary>
        private static bool IsRetainable(ScriptRunExecution run)
        {
            return run.EndedUtc != null;
        }

        /// <summary>
        /// A statement may be trimmed once it has ended, or when its run has ended or is no longer
        /// retained. That way statements that never get an end call do not block trimming forever.
        /// </summary>
        private static bool IsRetainable(ScriptStatementExecution statement)
        {
            return statement.EndedUtc != null || !RunByIdMap.TryGetValue (statement.RunId, out var ownerRun) || IsRetainable (ownerRun.Value);
        }

        private static void TrimRetainedCollections()
        {
            // Removes the oldest run that may be trimmed, repeatedly. If every run is still
            // running, it stops and goes over the maximum. Each removal rescans from the start of
            // the list, so many running runs make trimming slower.
            while (RetainedRunsOldestFirst.Count > _maxRetained)
            {
                LinkedListNode<ScriptRunExecution> run;

                for (run = RetainedRunsOldestFirst.First; run != null && !IsRetainable (run.Value); run = run.Next)
                {
                    // Intentionally empty.
                }
                
                if (run == null)
                {
                    break;
                }

                // Removing a run also removes its statements, their OS commands and its nested
                // runs, so the count can drop by more than one.
                RemoveRun (run.Value);
            }

            while (RetainedStatementsOldestFirst.Count > _maxRetained)
            {
                LinkedListNode<ScriptStatementExecution> statement;

                for (statement = RetainedStatementsOldestFirst.First; statement != null && !IsRetainable (statement.Value); statement = statement.Next)
                {
                    // Intentionally empty.
                }

                if (statement == null)
                {
                    break;
                }

                RemoveStatement (statement.Value);
            }

            // OS commands are trimmed strictly oldest first, running or not, because nothing else
            // depends on them.
            while (RetainedOsCommandsOldestFirst.Count > _maxRetained)
            {
                LinkedListNode<ScriptOsCommandExecution> osCommand = RetainedOsCommandsOldestFirst.First;

                if (osCommand == null)
                {
                    break;
                }

                RemoveOsCommand (osCommand.Value);
            }

            // Nothing was removed, so no variable can point at a removed entry, and the scan of
            // all variables is skipped.
            if (TrimmedRunIdSet.Count == 0 && TrimmedStatementIdSet.Count == 0)
            {
                return;
            }

            // Variables referring to a trimmed run or statement lose that reference.
            
            List<ScriptVariable> variablesToDropRunReferences = null;

            // Collected first and replaced afterwards, because the map cannot be changed while it
            // is being enumerated.
            foreach (ScriptVariable scriptVariable in VariableByNameMap.Values)
            {
                if (scriptVariable.RunId != null && TrimmedRunIdSet.Contains (scriptVariable.RunId.Value)
                    || scriptVariable.DefinedByStatementId != null && TrimmedStatementIdSet.Contains (scriptVariable.DefinedByStatementId.Value))
                {
                    variablesToDropRunReferences ??= new List<ScriptVariable> ();
                    variablesToDropRunReferences.Add (scriptVariable);
                }
            }

            if (variablesToDropRunReferences != null)
            {
                foreach (ScriptVariable scriptVariable in variablesToDropRunReferences)
                {
                    string variableName = scriptVariable.Name;
                    string variableValue = scriptVariable.Value;
                    bool variableIsEncrypted = scriptVariable.IsEncrypted;
                    string variableOrigin = scriptVariable.Origin;
                    // Only references to removed entries are set to null; a reference that is
                    // still valid is kept.
                    long? variableRunId = scriptVariable.RunId != null && TrimmedRunIdSet.Contains (scriptVariable.RunId.Value) ? null : scriptVariable.RunId;
                    long? variableDefinedByStatementId = scriptVariable.DefinedByStatementId != null && TrimmedStatementIdSet.Contains (scriptVariable.DefinedByStatementId.Value) ? null : scriptVariable.DefinedByStatementId;

                    // A new entry is built instead of changing the old one, because an entry
                    // already handed out in a snapshot should not change. The original definition
                    // time is kept.
                    var replacement = new ScriptVariable (name: variableName,
                                                          value: variableValue,
                                                          isEncrypted: variableIsEncrypted,
                                                          origin: variableOrigin,
                                                          runId: variableRunId,
                                                          definedByStatementId: variableDefinedByStatementId,
                                                          definedUtc: scriptVariable.DefinedUtc);

                    // DataType is set outside the constructor, so it must be copied separately or
                    // it would be lost.
                    replacement.DataType = scriptVariable.DataType;

                    VariableByNameMap[scriptVariable.Name] = replacement;
                }
            }

            TrimmedRunIdSet.Clear ();
            TrimmedStatementIdSet.Clear ();
        }
        
        private static void RemoveRun(ScriptRunExecution run)
        {
            // Returns early for a run that is already removed. This stops the recursion when a
            // child is reached both through its parent run and through its parent statement.
            if (!RunByIdMap.TryGetValue (run.Id, out var node))
            {
                return;
            }

            RetainedRunsOldestFirst.Remove (node);
            RunByIdMap.Remove (run.Id);

            TrimmedRunIdSet.Add (run.Id);

            if (run.ParentRunId != null)
            {
                RemoveFromIndex (RunsByExportingRunMap, run.ParentRunId.Value, run);
            }
            
            if (run.ParentStatementId != null)
            {
                RemoveFromIndex (RunsByExportingStatementMap, run.ParentStatementId.Value, run);
            }

            if (StatementsByPrimeMap.TryGetValue (run.Id, out var statementsOfRun))
            {
                // Iterates over a copy because RemoveStatement removes entries from this same set.
                foreach (ScriptStatementExecution statement in new List<ScriptStatementExecution> (statementsOfRun))
                {
                    RemoveStatement (statement);
                }
            }

            // Child runs are removed even when they are still running, because they cannot stay
            // without their parent.
            if (RunsByExportingRunMap.TryGetValue (run.Id, out var runsExportingSuccessors))
            {
                foreach (ScriptRunExecution nested in new List<ScriptRunExecution> (runsExportingSuccessors))
                {
                    RemoveRun (nested);
                }
            }
        }

        private static void RemoveStatement(ScriptStatementExecution statement)
        {
            // Same early return as in RemoveRun, so an entry reached by more than one path is
            // handled once.
            if (!StatementByIdMap.TryGetValue (statement.Id, out var node))
            {
                return;
            }

            RetainedStatementsOldestFirst.Remove (node);
            StatementByIdMap.Remove (statement.Id);

            TrimmedStatementIdSet.Add (statement.Id);

            RemoveFromIndex (StatementsByPrimeMap, statement.RunId, statement);

            if (statement.ParentStatementId != null)
            {
                RemoveFromIndex (StatementsByNestParentMap, statement.ParentStatementId.Value, statement);
            }

            if (OsCommandsByPrimeMap.TryGetValue (statement.Id, out var osCommandsOfStatement))
            {
                foreach (ScriptOsCommandExecution osCommand in new List<ScriptOsCommandExecution> (osCommandsOfStatement))
                {
                    RemoveOsCommand (osCommand);
                }
            }

            if (RunsByExportingStatementMap.TryGetValue (statement.Id, out var runsExportedByStatement))
            {
                foreach (ScriptRunExecution nested in new List<ScriptRunExecution> (runsExportedByStatement))
                {
                    RemoveRun (nested);
                }
            }

            // Nested statements are removed together with the enclosing one, whether or not they
            // have ended.
            if (StatementsByNestParentMap.TryGetValue (statement.Id, out var statementsWithinStatement))
            {
                foreach (ScriptStatementExecution nested in new List<ScriptStatementExecution> (statementsWithinStatement))
                {
                    RemoveStatement (nested);
                }
            }
        }

        private static void RemoveOsCommand(ScriptOsCommandExecution osCommand)
        {
            if (!OsCommandByIdMap.TryGetValue (osCommand.Id, out var node))
            {
                return;
            }

            RetainedOsCommandsOldestFirst.Remove (node);
            OsCommandByIdMap.Remove (osCommand.Id);

            RemoveFromIndex (OsCommandsByPrimeMap, osCommand.StatementId, osCommand);
        }
    }
}
