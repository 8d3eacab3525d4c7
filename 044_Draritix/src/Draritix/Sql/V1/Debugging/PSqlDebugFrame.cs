using System;
using System.Diagnostics;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1.Debugging
{
    /// <summary>
    /// Execution of a compilation unit. Because a body can execute concurrently for
    /// different rows, counters are per frame.
    /// </summary>
    public sealed class PSqlDebugFrame
    {
        /// <summary>
        /// Shared across all frames and incremented atomically, so frame IDs stay unique across
        /// threads; the first frame gets 1.
        /// </summary>
        static long idCounter;

        /// <summary>
        /// Pass counters of the steppoints at which a pass is being run.
        /// Indexed with PSqlStepPoint.Number.
        /// </summary>
        int[]        passCounts;

        /// <summary>
        /// Generation of the last pass through each steppoint. The current
        /// pass is hold while the steppoints are at the current generation.
        /// Indexed with PSqlStepPoint.Number.
        /// </summary>
        int[]        ranInGeneration;
        /// <summary>
        /// Starts at 1 so the zeros of a freshly allocated array never match the current
        /// generation.
        /// </summary>
        int          generation = 1;

        internal void MarkRan(
            PSqlStepPoint stepPoint)
        {
            var myRanInGeneration = ranInGeneration;

            // The array is allocated lazily and grows when a step point number lies beyond its
            // end.
            if (myRanInGeneration == null || stepPoint.Number >= myRanInGeneration.Length)
            {
                // Sized for every step point of the unit plus one, so it usually grows only once;
                // for example, number 3 in a unit with 10 step points gives length 11.
                var bigger = new int[Math.Max(stepPoint.Number + 1, Unit.StepPoints.Count + 1)];

                if (myRanInGeneration != null)
                {
                    Array.Copy(myRanInGeneration, bigger, myRanInGeneration.Length);
                }

                // The local copy is kept so the write below goes to the array just checked even if
                // the field is replaced.
                ranInGeneration = myRanInGeneration = bigger;
            }

            // Stamping with the current generation marks the step point as run in this pass;
            // CountPass increments the generation, so earlier marks no longer match.
            myRanInGeneration[stepPoint.Number] = generation;
        }

        /// <summary>
        /// Whether this steppoint has already ran during the current pass through its pass point.
        /// </summary>
        public bool RanInCurrentPass(
            PSqlStepPoint stepPoint)
        {
            var myRanInGeneration = ranInGeneration;
            return myRanInGeneration != null && stepPoint.Number < myRanInGeneration.Length &&
                   myRanInGeneration[stepPoint.Number] == generation;
        }

        internal PSqlDebugFrame(
            PSqlDebugContext context,
            PSqlDebugUnit    unit,
            ISparseArray     row,
            ExecutionOptions executionOptions,
            PSqlDebugFrame   caller,
            bool             isTransient,
            int?             worker = null,
            PSqlDebugFrame   previousOnThread = null)
        {
            Id               = Interlocked.Increment(ref idCounter);
            Context          = context;
            Unit             = unit;
            Row              = row;
            ExecutionOptions = executionOptions;
            Caller           = caller;
            // A root frame has depth 0 and each call adds one.
            Depth            = caller == null ? 0 : caller.Depth + 1;

            ManagedThreadId  = Environment.CurrentManagedThreadId;
            IsTransient      = isTransient;
            // Without an explicit worker the caller's worker is inherited, and a root frame
            // defaults to worker 0.
            Worker           = worker ?? caller?.Worker ?? 0;

            // Without an explicit previous frame on this thread, the caller is taken to be it.
            PreviousOnThread = previousOnThread ?? caller;
        }

        public int           Worker           { get; }
        public ISparseArray  Row              { get; internal set; }
        public ExecutionOptions ExecutionOptions { get; }
        public IProviderManager  SessionManager  { get; internal set; }

        /// <summary>
        /// Frame which was last running on the same thread before this frame started.
        /// </summary>
        internal PSqlDebugFrame PreviousOnThread { get; }

        /// <summary>
        /// Process-unique ID of this frame.
        /// </summary>
        public long Id { get; }

        public PSqlDebugContext Context { get; }
        public PSqlDebugUnit    Unit    { get; }

        public PSqlDebugFrame Caller { get; }

        /// <summary>
        /// Number of frames on call stack for this frame.
        /// </summary>
        public int Depth { get; }

        /// <summary>
        /// Managed thread ID on which this frame started.
        /// </summary>
        public int ManagedThreadId { get; }

        /// <summary>
        /// Whether this frame is transient.
        /// </summary>
        public bool IsTransient { get; }

        PSqlStepPoint current;

        /// <summary>
        /// Steppoint the row is currently at.
        /// </summary>
        public PSqlStepPoint Current
        {
            get { return current; }
            internal set { current = value; }
        }

        /// <summary>
        /// Whether the running interval is on a call or embedded SQL steppoint and still needs closing.
        /// </summary>
        internal bool       IntervalNeedsClosing =>
            intervalStepPoint != null &&
            (    intervalStepPoint.Kind == PSqlStepPointKind.Call
              || intervalStepPoint.Kind == PSqlStepPointKind.EmbeddedSql);

        /// <summary>
        /// Performance accounting of the running interval; null when profiling is disabled.
        /// </summary>
        public PSqlDebugUnitCounters Counters { get; internal set; }

        /// <summary>
        /// Performance data of the previous interval is accounted.
        /// </summary>
        internal void MeasureBoundary(
            GlobalState owner,
            PSqlStepPoint next)
        {
            var myCounters = Counters;

            if (myCounters == null)
            {
                return;
            }

            var now =        Stopwatch.GetTimestamp();
            // A missing CPU time is counted as 0, so that interval's CPU delta may be meaningless.
            var cpu = (long) BaseSystemHelper.GetCurrentThreadCpuTimeNs(owner, ExecutionOptions).GetValueOrDefault();
            var alloc =      GC.GetAllocatedBytesForCurrentThread();

            // The first boundary has no open interval; it only starts one.
            if (intervalStepPoint != null)
            {
                // Elapsed time is in Stopwatch ticks, CPU in nanoseconds and allocation in bytes,
                // each the difference since the interval started.
                myCounters.AddInterval(
                    intervalStepPoint,
                    now - intervalStartTimestamp,
                    cpu - intervalStartCpuNs,
                    alloc - intervalStartAllocatedBytes);
            }

            // The next interval starts at the same readings the previous one ended at, so no time
            // falls between intervals.
            intervalStepPoint            = next;
            intervalStartTimestamp       = now;
            intervalStartCpuNs           = cpu;
            intervalStartAllocatedBytes  = alloc;
        }

        /// <summary>
        /// Performance data after time paused at a breakpoint or user interface is restarted
        /// (so when time was actually paused), to discount that time.
        /// </summary>
        internal void RestartInterval(
            GlobalState owner)
        {
            // Nothing is restarted when profiling is off or no interval is open yet.
            if (Counters == null || intervalStepPoint == null)
            {
                return;
            }

            // Only the start readings move forward, so the time spent paused is left out of the
            // open interval's deltas.
            intervalStartTimestamp      = Stopwatch.GetTimestamp();
            intervalStartCpuNs          = (long) BaseSystemHelper.GetCurrentThreadCpuTimeNs(
                                                    owner,
                                                    ExecutionOptions).GetValueOrDefault();
            intervalStartAllocatedBytes = GC.GetAllocatedBytesForCurrentThread();
        }

        PSqlStepPoint intervalStepPoint;
        long intervalStartTimestamp;
        long intervalStartCpuNs;
        long intervalStartAllocatedBytes;

        /// <summary>
        /// For a unit, the pass counter of a pass step point; zero while it has not yet passed.
        /// </summary>
        public int GetPass(PSqlStepPoint passStepPoint)
        {
            var myPassCounts = passCounts;

            // A step point that has never completed a pass has no slot yet, which reads as pass 0.
            if (myPassCounts == null || passStepPoint.Number >= myPassCounts.Length)
            {
                return 0;
            }

            return myPassCounts[passStepPoint.Number];
        }

        /// <summary>
        /// Pass counter of the current leaf row pass; zero while no leaf row pass has completed yet.
        /// </summary>
        public int CurrentPass
        {
            get
            {
                // Walks up from the current step point to the nearest enclosing pass step point; a
                // Current of null gives 0.
                for (var stepPoint = Current; stepPoint != null; stepPoint = stepPoint.Parent)
                {
                    if (stepPoint.Kind == PSqlStepPointKind.Pass)
                    {
                        return GetPass(stepPoint);
                    }
                }

                return 0;
            }
        }

        internal void CountPass(PSqlStepPoint passStepPoint)
        {
            var myPassCounts = passCounts;

            if (myPassCounts == null || passStepPoint.Number >= myPassCounts.Length)
            {
                // Grows the same way as ranInGeneration: at least one slot per step point of the
                // unit plus one.
                var bigger = new int[Math.Max(passStepPoint.Number + 1, Unit.StepPoints.Count + 1)];

                if (myPassCounts != null)
                {
                    Array.Copy(myPassCounts, bigger, myPassCounts.Length);
                }

                passCounts = myPassCounts = bigger;
            }

            myPassCounts[passStepPoint.Number]++;
            // Incrementing the generation starts a new pass, so RanInCurrentPass returns false for
            // every step point until it runs again.
            generation++;
        }

        internal void ResetPasses(PSqlStepPoint passStepPoint)
        {
            var myPassCounts = passCounts;

            // Only an existing slot is cleared; a step point without a slot already reads as 0.
            if (myPassCounts != null && passStepPoint.Number < myPassCounts.Length)
            {
                myPassCounts[passStepPoint.Number] = 0;
            }
        }

        public override string ToString()
        {
            // Invariant culture keeps the line number free of culture-specific formatting; with no
            // current step point the line number is empty.
            return FormattableString.Invariant($"{Unit.Name}, line {current?.SourceFirstLine}");
        }
    }
}
