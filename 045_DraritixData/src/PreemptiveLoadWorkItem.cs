using System;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// A unit of pre-emptive loading work in the background queue: one invocation of pre-emptive
    /// loading one candidate partition.
    /// </summary>
    /// <remarks>
    /// An item starts life in <see cref="PreemptiveLoadState.Offered"/>. All fields are plain
    /// fields without locking, except the moment the run was last started, which is kept as a
    /// number of ticks read and written atomically.
    /// </remarks>
    public sealed class PreemptiveLoadWorkItem
    {
        /// <summary>
        /// Candidate and partition code are fixed at construction and together identify the unit of
        /// work.
        /// </summary>
        private readonly PreemptiveLoadCandidate candidate;
        private readonly string partitionCode;

        /// <summary>
        /// The remaining fields are plain and unsynchronised, so concurrent writers must coordinate
        /// outside this class.
        /// </summary>
        private PreemptiveLoadState state;

        private DateTime? startedUtc;
        /// <summary>
        /// Held as raw ticks rather than a DateTime so a background run and a progress reader can
        /// exchange it through Volatile without tearing; zero ticks reads back as the default
        /// DateTime, meaning never started.
        /// </summary>
        private long runStartedUtcTicks;
        private DateTime? finishedUtc;
        private DateTime? reopenedUtc;
        private long? finishedRowCap;
        /// <summary>
        /// Running totals across all runs of this unit; nothing here resets them when the work is
        /// reopened.
        /// </summary>
        private long rowsLoaded;
        private long callsSpent;
        private long bytesWritten;
        private int pauseCount;
        private int failureCount;
        private int deferCount;
        private DateTime? nextAttemptUtc;
        private string lastReason;

        /// <summary>
        /// Creates a work item in state <see cref="PreemptiveLoadState.Offered"/> for a candidate;
        /// together the candidate and the partition identify a unit of pre-emptive loading work.
        /// </summary>
        /// <param name="owner">The owning context.</param>
        /// <param name="executionOptions">The execution options to apply.</param>
        /// <param name="candidate">The candidate partition of a table to pre-emptively load.</param>
        /// <param name="partitionCode">The code of the connection partition being loaded.</param>
        public PreemptiveLoadWorkItem(GlobalState owner, ExecutionOptions executionOptions, PreemptiveLoadCandidate candidate, string partitionCode)
        {
            // A null candidate is rejected up front, because the candidate is what names the table
            // partition to fetch and the work would otherwise have nothing to load.
            if (candidate is null)
            {
                throw new DraritixSystemException(
                          owner, executionOptions,
                          "itgenple003",
                          "A piece of pre-emptive loading work without a candidate has nothing to fetch.");
            }

            this.candidate = candidate;
            this.partitionCode = partitionCode;
            // The constructor always starts the work in Offered, whatever state a caller had in
            // mind; the partition code is not checked and may be null.
            this.State = PreemptiveLoadState.Offered;
        }

        /// <summary>
        /// The candidate partition of a table a piece of work pre-emptively loads.
        /// </summary>
        public PreemptiveLoadCandidate Candidate
            => candidate;

        /// <summary>
        /// The code of the connection partition the work is loaded into; together with the
        /// candidate it identifies the work.
        /// </summary>
        public string PartitionCode
            => partitionCode;

        /// <summary>
        /// The lifecycle state of the work.
        /// </summary>
        public PreemptiveLoadState State
        {
            get => state;
            set => state = value;
        }

        /// <summary>
        /// The moment the work was last selected to run, in Coordinated Universal Time, or
        /// <c>null</c> if it never has been.
        /// </summary>
        public DateTime? StartedUtc
        {
            get => startedUtc;
            set => startedUtc = value;
        }

        /// <summary>
        /// The moment the work was last selected to run, as Coordinated Universal Time; a default
        /// value means 'never'.
        /// </summary>
        /// <remarks>
        /// Kept as a number of ticks read and written atomically.
        /// </remarks>
        public DateTime RunStartedUtc
        {
            // Rebuilds the value with kind Utc whatever kind was written, since only the ticks
            // survive the write.
            get => new(System.Threading.Volatile.Read(in runStartedUtcTicks), DateTimeKind.Utc);
            // Only the ticks are stored, so a local time written here comes back relabelled as Utc
            // without conversion.
            set => System.Threading.Volatile.Write(ref runStartedUtcTicks, value.Ticks);
        }

        /// <summary>
        /// The moment the work became terminal, in Coordinated Universal Time, or <c>null</c> while
        /// it is still live.
        /// </summary>
        public DateTime? FinishedUtc
        {
            get => finishedUtc;
            set => finishedUtc = value;
        }

        /// <summary>
        /// The moment the work was reopened, in Coordinated Universal Time, or <c>null</c> if it
        /// has not been.
        /// </summary>
        public DateTime? ReopenedUtc
        {
            get => reopenedUtc;
            set => reopenedUtc = value;
        }

        /// <summary>
        /// The row ceiling reached when a run handed this piece back, or <c>null</c> when none
        /// was registered.
        /// </summary>
        public long? FinishedRowCap
        {
            get => finishedRowCap;
            set => finishedRowCap = value;
        }

        /// <summary>
        /// The number of rows gathered for this unit across every run handed to it.
        /// </summary>
        public long RowsLoaded
        {
            get => rowsLoaded;
            set => rowsLoaded = value;
        }

        /// <summary>
        /// The number of calls this unit has spent across every run handed to it.
        /// </summary>
        public long CallsSpent
        {
            get => callsSpent;
            set => callsSpent = value;
        }

        /// <summary>
        /// The number of bytes the work copied into the pre-emptive loading storage area.
        /// </summary>
        public long BytesWritten
        {
            get => bytesWritten;
            set => bytesWritten = value;
        }

        /// <summary>
        /// The number of times a run handed this piece back with further work outstanding.
        /// </summary>
        public int PauseCount
        {
            get => pauseCount;
            set => pauseCount = value;
        }

        /// <summary>
        /// The number of run failures of this work.
        /// </summary>
        public int FailureCount
        {
            get => failureCount;
            set => failureCount = value;
        }

        /// <summary>
        /// The number of run attempts of this work that were deferred.
        /// </summary>
        public int DeferCount
        {
            get => deferCount;
            set => deferCount = value;
        }

        /// <summary>
        /// The earliest moment the work may be attempted again, in Coordinated Universal Time, or
        /// <c>null</c> when the work is not waiting out an attempt gap.
        /// </summary>
        public DateTime? NextAttemptUtc
        {
            get => nextAttemptUtc;
            set => nextAttemptUtc = value;
        }

        /// <summary>
        /// An explanation of the most recent pause, skip, failure, abandonment or completion.
        /// </summary>
        public string LastReason
        {
            get => lastReason;
            set => lastReason = value;
        }

        /// <summary>
        /// Whether the work is still live, that is neither done, dropped nor abandoned.
        /// </summary>
        public bool IsOpen
            => State != PreemptiveLoadState.Done
            && State != PreemptiveLoadState.Dropped
            && State != PreemptiveLoadState.Abandoned;

        /// <summary>
        /// A progress-oriented description of the work: its candidate, its partition, its state and
        /// the gathered-data and cost counts.
        /// </summary>
        public override string ToString()
            => StringifyFormat.FormatSafe(
                   "{0} partition '{1}': {2}, {3:N0} rows, {4:N0} calls",
                   Candidate, PartitionCode, State, RowsLoaded, CallsSpent);
    }
}
