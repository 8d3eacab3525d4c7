using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Registration of a running or ended execution of a script.
    /// </summary>
    public sealed class ScriptRunExecution
    {
        /// <summary>
        /// The id counter is separate from the ones for statements and OS commands, so ids are
        /// unique only within runs.
        /// </summary>
        private static long _nextId;

        private readonly long _id;
        private readonly long? _parentRunId;
        private readonly long? _parentStatementId;
        private readonly int _nestingLevel;
        private readonly string _sourceFileName;
        private readonly string _sourceKind;
        private readonly DateTime _startedUtc;
        private DateTime? _endedUtc;
        private double? _durationMs;
        private string _outcome;
        private int? _exitCode;

        public ScriptRunExecution(
            long? parentRunId,
            long? parentStatementId,
            int nestingLevel,
            string sourceFileName,
            string sourceKind,
            DateTime startedUtc)
        {
            // Atomic increment gives a unique id for each run even when runs start on several
            // threads; the first id is 1.
            _id = System.Threading.Interlocked.Increment (ref _nextId);
            _parentRunId = parentRunId;
            _parentStatementId = parentStatementId;
            _nestingLevel = nestingLevel;
            _sourceFileName = sourceFileName;
            _sourceKind = sourceKind;
            _startedUtc = startedUtc;
            // "RUNNING" stays until EndRun sets the outcome, so it also shows while the end time
            // is already set but the outcome is not yet.
            _outcome = "RUNNING";
        }

        /// <summary>
        /// Unique identifier of the script run execution.
        /// </summary>
        public long Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Identifier of the run of the script which exports tooling to this run.
        /// </summary>
        public long? ParentRunId
        {
            get
            {
                return _parentRunId;
            }
        }

        /// <summary>
        /// Identifier of the statement of the script which exports tooling to this run.
        /// </summary>
        public long? ParentStatementId
        {
            get
            {
                return _parentStatementId;
            }
        }

        /// <summary>
        /// Nesting level of the run within a run-hierarchy.
        /// </summary>
        public int NestingLevel
        {
            get
            {
                return _nestingLevel;
            }
        }

        /// <summary>
        /// The source file name of the script, or <c>null</c> when the script was run from memory.
        /// </summary>
        public string SourceFileName
        {
            get
            {
                return _sourceFileName;
            }
        }

        /// <summary>
        /// The kind of the source.
        /// </summary>
        public string SourceKind
        {
            get
            {
                return _sourceKind;
            }
        }

        /// <summary>
        /// The UTC timestamp at start of the script run.
        /// </summary>
        public DateTime StartedUtc
        {
            get
            {
                return _startedUtc;
            }
        }

        /// <summary>
        /// The UTC timestamp at end of the script run, or <c>null</c> when not yet ended.
        /// </summary>
        public DateTime? EndedUtc
        {
            get
            {
                return _endedUtc;
            }
            set
            {
                _endedUtc = value;
            }
        }

        /// <summary>
        /// The duration in milliseconds, or <c>null</c> when not yet ended.
        /// </summary>
        public double? DurationMs
        {
            get
            {
                return _durationMs;
            }
            set
            {
                _durationMs = value;
            }
        }

        /// <summary>
        /// The outcome, RUNNING while not yet ended.
        /// </summary>
        public string Outcome
        {
            get
            {
                return _outcome;
            }
            set
            {
                _outcome = value;
            }
        }

        /// <summary>
        /// The exit code, or <c>null</c> when not yet ended.
        /// </summary>
        public int? ExitCode
        {
            get
            {
                return _exitCode;
            }
            set
            {
                _exitCode = value;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Falls back to the source kind when there is no file name, as with a script run from
            // memory.
            return $"{Id}: {SourceFileName ?? SourceKind}, {Outcome}, {DurationMs:N0} ms";
        }
    }
}
