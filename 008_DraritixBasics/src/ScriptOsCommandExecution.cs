using System;
using System.Threading;

namespace Draritix.Basics
{
    /// <summary>
    /// Registration of the execution of an OS command, executed within a script statement.
    /// </summary>
    public sealed class ScriptOsCommandExecution
    {
        /// <summary>
        /// Shared by all instances; Interlocked gives a unique, increasing id even when instances
        /// are created on several threads. The first id is 1.
        /// </summary>
        private static long _nextId;

        private readonly long _id;
        private readonly long _runId;
        private readonly long _statementId;
        private readonly string _command;
        private readonly string _arguments;
        private readonly string _workingDirectory;
        private readonly double? _maxDurationMs;
        private readonly DateTime _startedUtc;
        /// <summary>
        /// The End fields are set after construction by the profile registry and stay null until
        /// the command ends.
        /// </summary>
        private DateTime? _endedUtc;
        private double? _durationMs;
        private int? _exitCode;
        private bool? _timedOut;
        private long? _stdoutBytes;
        private long? _stderrBytes;

        public ScriptOsCommandExecution(
            long runId,
            long statementId,
            string command,
            string arguments,
            string workingDirectory,
            double? maxDurationMs,
            DateTime startedUtc)
        {
            // Assigned when the object is created, even when the registry does not record it, so
            // an id that is skipped does not mean an entry was lost.
            _id = Interlocked.Increment (ref _nextId);
            _runId = runId;
            _statementId = statementId;
            _command = command;
            _arguments = arguments;
            _workingDirectory = workingDirectory;
            _maxDurationMs = maxDurationMs;
            _startedUtc = startedUtc;
        }

        /// <summary>
        /// Unique identifier of the OS command execution.
        /// </summary>
        public long Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Identifier of the run.
        /// </summary>
        public long RunId
        {
            get
            {
                return _runId;
            }
        }
        
        /// <summary>
        /// Identifier of the statement.
        /// </summary>
        public long StatementId
        {
            get
            {
                return _statementId;
            }
        }
        
        /// <summary>
        /// The command, typically the resolved program name.
        /// </summary>
        public string Command
        {
            get
            {
                return _command;
            }
        }
        
        /// <summary>
        /// The command-line arguments.
        /// </summary>
        public string Arguments
        {
            get
            {
                return _arguments;
            }
        }
        
        /// <summary>
        /// The working directory.
        /// </summary>
        public string WorkingDirectory
        {
            get
            {
                return _workingDirectory;
            }
        }
        
        /// <summary>
        /// The maximum duration in milliseconds, or <c>null</c> when unbounded.
        /// </summary>
        public double? MaxDurationMs
        {
            get
            {
                return _maxDurationMs;
            }
        }
        
        /// <summary>
        /// The UTC timestamp at start of the command.
        /// </summary>
        public DateTime StartedUtc
        {
            get
            {
                return _startedUtc;
            }
        }

        /// <summary>
        /// The UTC timestamp at end of the command, or <c>null</c> when not yet ended.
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

        /// <summary>
        /// A value indicating whether the command was terminated because of a timeout, 
        /// or <c>null</c> when not yet ended.
        /// </summary>
        public bool? TimedOut
        {
            get
            {
                return _timedOut;
            }
            set
            {
                _timedOut = value;
            }
        }

        /// <summary>
        /// The number of stdout bytes, or <c>null</c> when not yet ended or unknown.
        /// </summary>
        public long? StdoutBytes
        {
            get
            {
                return _stdoutBytes;
            }
            set
            {
                _stdoutBytes = value;
            }
        }

        /// <summary>
        /// The number of stderr bytes, or <c>null</c> when not yet ended or unknown.
        /// </summary>
        public long? StderrBytes
        {
            get
            {
                return _stderrBytes;
            }
            set
            {
                _stderrBytes = value;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // N0 prints the duration as a whole number with group separators, for example 1234.5
            // as "1,235" in an English culture; it prints nothing while the duration is null.
            return $"{Id}: {Command}, exit {ExitCode}, {DurationMs:N0} ms";
        }
    }
}
