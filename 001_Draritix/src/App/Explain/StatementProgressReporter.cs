using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace App.Explain
{
    /// <summary>
    /// Periodically writes the progress of the currently running statement to standard error while it executes.
    /// </summary>
    internal sealed class StatementProgressReporter : IDisposable
    {
        /// <summary>
        /// The keyword selecting the automatic progress output.
        /// </summary>
        public const string ProgressLabel = "progress";
        /// <summary>
        /// The interval, in seconds, of the progress output when the agent mode is on and no interval is requested.
        /// </summary>
        public const Int32 AgentIntervalSeconds = 5;
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly SqlExecutionStep root;
        private readonly String? logicalName;
        private readonly DateTime startedUtc;
        private readonly ProgressSnapshotReader snapshotReader = new();
        private readonly Object syncRoot = new();
        private readonly Timer? timer;
        private Boolean isReporting;
        private Boolean isDisposed;
        private Int32 reportCount;
        private Int64? rowsReturnedTotal;
        /// <summary>
        /// Starts reporting the progress of the statement of the given root execution step.
        /// </summary>
        private StatementProgressReporter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep root, String? logicalName, Int32 intervalSeconds)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.root = root;
            this.logicalName = logicalName;
            // The elapsed time counts from the start of the root step when it is known, so time
            // spent before the reporter was created is included.
            this.startedUtc = root.StartedUtc ?? DateTime.UtcNow;
            var interval = TimeSpan.FromSeconds(intervalSeconds);
            // The first report waits one full interval, so a statement that finishes sooner writes
            // no progress at all.
            this.timer = new Timer(this.OnTimer, null, interval, interval);
        }
        /// <summary>
        /// Resolves the progress specification: the requested interval in seconds, or zero when the progress output is off.
        /// </summary>
        public static Int32 ResolveInterval(Int32? parameters)
        {
            if (parameters != null)
            {
                // A requested interval always wins, and a negative one is clamped to zero, which
                // turns the output off.
                return Math.Max(0, parameters.Value);
            }
            // With no interval requested, the output is on only in agent mode, at five seconds.
            return AiAgentUtility.GetIsAgentModeOn(Console.IsOutputRedirected) ? AgentIntervalSeconds : 0;
        }
        /// <summary>
        /// The root execution step of the execution which is about to start, with a row tap which gathers the processed rows.
        /// </summary>
        public static SqlExecutionStep CreateRootStep(GlobalState owner, ExecutionOptions parameters, String? statement)
        {
            return new SqlExecutionStep(
                owner,
                parameters,
                null,
                "Root",
                statement,
                null,
                null,
                null,
                DateTime.UtcNow,
                null,
                null,
                null,
                null,
                null,
                SqlExecutionStepKind.Statement)
            {
                // Gathers the rows processed by the computing producers.
                RowTap = new ProgressRowTap(owner, parameters, new Draritix.Data.ProgressRowFormatter())
            };
        }
        /// <summary>
        /// Starts the periodic progress output, or returns null when the progress output is off.
        /// </summary>
        public static StatementProgressReporter? CreateReporter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? root, String? logicalName, Int32 intervalSeconds)
        {
            // With no root step there is nothing to read, and a zero or negative interval means
            // the output is off, so no timer is started.
            if (root == null || intervalSeconds <= 0)
            {
                return null;
            }
            return new StatementProgressReporter(owner, executionOptions, root, logicalName, intervalSeconds);
        }
        /// <summary>
        /// Completes the progress output with the number of rows which are returned by the execution.
        /// </summary>
        public void Finish(Int64? rowsOut)
        {
            // Set before Dispose, so the closing message shows the row count the caller reports
            // rather than the one read from the snapshot.
            rowsReturnedTotal = rowsOut;
            Dispose();
        }
        /// <inheritdoc />
        public void Dispose()
        {
            // Only the first call gets past this block, so Finish followed by Dispose writes a
            // single closing message.
            lock (syncRoot)
            {
                if (isDisposed)
                {
                    return;
                }
                isDisposed = true;
            }
            // The timer was created in the constructor, and the factory never builds a reporter
            // without one.
            timer!.Dispose();
            // A last periodic read may finish before the closing progress message is written.
            _ = SpinWait.SpinUntil(this.IsIdle, 2000);
            // No closing message is written when no periodic message was ever written, so short
            // statements stay silent.
            if (reportCount > 0)
            {
                // The progress output of an interval is finished with a closing progress message.
                Report(true);
            }
        }
        private void Report(Boolean completed)
        {
            lock (syncRoot)
            {
                // A timer callback that fires after disposal is dropped, while the closing call
                // still goes ahead; any report already running is never overlapped.
                if ((isDisposed && !completed)
                    || isReporting)
                {
                    return;
                }
                isReporting = true;
            }
            try
            {
                // The snapshot is read outside the lock, so a slow read does not block Dispose
                // from marking the reporter disposed.
                var snapshot = snapshotReader.Read(owner, executionOptions, root, logicalName, startedUtc, completed ? DateTime.UtcNow : null, null);
                var message = FormatProgress(snapshot, completed, completed ? rowsReturnedTotal : null);
                lock (syncRoot)
                {
                    // Checked again because Dispose may have run during the read, so a stale
                    // periodic message cannot follow the closing one.
                    if (isDisposed && !completed)
                    {
                        return;
                    }
                    Console.Error.WriteLine(message);
                    reportCount++;
                }
            }
            catch (Exception readException)
            {
                // A failed read only logs a warning, so progress output never stops the statement.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Reading the progress of the statement failed with: " + readException.Message,
                    "itgendhb325",
                    LoggingLevel.Warning);
            }
            finally
            {
                lock (syncRoot)
                {
                    // Cleared in every path, including the early return, so the wait in Dispose
                    // and later reports are not blocked.
                    isReporting = false;
                }
            }
        }
        /// <summary>
        /// The progress message of a snapshot.
        /// </summary>
        /// <remarks>
        /// An unlabelled counting operator which is not already being tracked separately adds to the number of rows which are read,
        ///   even when it is not being worked on at the moment.
        /// A renaming operator does not add to the number of rows which are read,
        ///   since it is not reading any further, even when it is being worked on.
        /// </remarks>
        public static String FormatProgress(ProgressSnapshot snapshot, Boolean completed, Int64? rowsOut)
        {
            CountRows(snapshot, out var rowsRead, out var rowsProcessed);
            var culture = CultureInfo.InvariantCulture;
            var message = new StringBuilder("progress: ");
            if (completed)
            {
                message.Append("done, ");
            }
            message.Append("elapsed ");
            // Milliseconds shown as seconds with one decimal, so 12345 ms appears as 12.3s.
            message.Append(((Double)(snapshot.ElapsedMs) / 1000).ToString("0.0", culture));
            message.Append('s');
            message.Append(", calls ");
            message.Append(snapshot.Calls.ToString(culture));
            // The running call count is left out of the closing message.
            if (!completed && snapshot.CallsInFlight > 0)
            {
                message.Append(" (");
                message.Append(snapshot.CallsInFlight.ToString(culture));
                message.Append(" running)");
            }
            if (snapshot.CallsFailed > 0)
            {
                message.Append(" (");
                message.Append(snapshot.CallsFailed.ToString(culture));
                message.Append(" failed)");
            }
            message.Append(", files ");
            message.Append(snapshot.FilesTotal.ToString(culture));
            message.Append(", rows read ");
            message.Append(rowsRead.ToString(culture));
            message.Append(", rows processed ");
            message.Append(rowsProcessed.ToString(culture));
            // An explicit count wins; otherwise the snapshot total is used when completed and the
            // root step's count while running, with zero when neither is known.
            Int64 rowsReturned = rowsOut ?? (completed ? snapshot.RowsOut : (snapshot.Root?.RowsOut) ?? 0);
            message.Append(", rows returned ");
            message.Append(rowsReturned.ToString(culture));
            return message.ToString();
        }
        private static void CountRows(ProgressSnapshot snapshot, out Int64 rowsRead, out Int64 rowsProcessed)
        {
            rowsRead = 0;
            rowsProcessed = 0;
            // The counted rows of a summarising sample are part of an operator which is in the plan as well.
            List<ProgressNode> nodes = [];
            foreach (var node in snapshot.Nodes)
            {
                nodes.Add(node);
                // A node's summarised sample and the counted nodes beneath it are added to the
                // list, so their rows are counted as well.
                if (node.Summarised != null)
                {
                    nodes.Add(node.Summarised);
                    nodes.AddRange(ProgressSnapshotReader.GetCountedBeneath(node.Summarised));
                }
            }
            foreach (var node in nodes)
            {
                Int64 rowsOut = node.RowsOut ?? 0;
                switch (node.Kind)
                {
                    case ProgressOperatorKind.TableRead:
                    case ProgressOperatorKind.TableFunction:
                        // These producers read the rows, and they work on the rows being read themselves.
                        rowsRead += rowsOut;
                        // One row from these producers counts toward both totals, so 10 rows out
                        // adds 10 to each.
                        rowsProcessed += rowsOut;
                        break;
                    case ProgressOperatorKind.ResultSet:
                        // The rows of a labelled producer are being read, and the producer is working on a computing producer.
                        break;
                    case ProgressOperatorKind.Projection:
                        // The rows of a renaming operator are being read by the producer below it.
                        break;
                    case ProgressOperatorKind.Statement:
                        break;
                    default:
                        // All other operators work on the rows being read themselves.
                        rowsProcessed += rowsOut;
                        break;
                }
            }
        }
        private void OnTimer(Object? state)
        {
            Report(false);
        }
        private Boolean IsIdle()
        {
            return !isReporting;
        }
    }
}
