using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Sql.V1.Debugging
{
    /// <summary>
    /// Receives all steppoint triggers of a P/SQL execution.
    /// Receiving is done synchronously, but the result of the UI
    /// can still be asynchronous.
    /// </summary>
    public abstract class PSqlDebugContext
    {
        /// <summary>
        /// Flags are stored as int so they can be read and written with Volatile across row worker
        /// threads; zero means off.
        /// </summary>
        int stepMode;
        int exceptionMode;
        int frameMode;

        // Units which are known to be either loaded and / or executed in the context of this debugger.
        private readonly HashSet<PSqlDebugUnit> knownUnits = new HashSet<PSqlDebugUnit>();

        /// <summary>
        /// Whether to trigger a break on every step point.
        /// </summary>
        public bool StepEverywhere
        {
            get { return Volatile.Read(in stepMode) != 0; }
            set { Volatile.Write(ref stepMode, value ? 1 : 0); }
        }

        /// <summary>
        /// When true, exceptions have a step point as well.
        /// </summary>
        public bool NotifyExceptions
        {
            get { return Volatile.Read(in exceptionMode) != 0; }
            set { Volatile.Write(ref exceptionMode, value ? 1 : 0); }
        }

        /// <summary>
        /// When true, each execution of a row evaluation body (generic query, table function or UDF body)
        /// gets its own step point. Used by profiling. Set before the query is compiled.
        /// </summary>
        public bool NotifyFrames
        {
            get { return Volatile.Read(in frameMode) != 0; }
            set { Volatile.Write(ref frameMode, value ? 1 : 0); }
        }

        /// <summary>
        /// When set, parallel row evaluation is forced one row at a time.
        /// </summary>
        public bool ParallelOneByOne { get; set; }

        /// <summary>
        /// When set, DateTime.Now and DateTime.UtcNow always return this fixed value instead of the real time.
        /// For SQL this means that sysdate and CURRENT_TIMESTAMP return the same fixed value on every row.
        /// </summary>
        public DateTime? FixedUtcNow { get; set; }

        private int? randomSeed;
        private Random random;

        /// <summary>
        /// When set, DBMS_RANDOM.VALUE or .RANDOM returns the same ordered sequence of random
        /// numbers on every run, rather than true random numbers. When unset, real random numbers are produced.
        /// Setting it restarts the sequence. The sequence is deterministic in its order of consumption,
        /// so with parallel execution of rows try ParallelOneByOne to keep the same order on every run.
        /// </summary>
        public int? RandomSeed
        {
            get { return randomSeed; }
            set
            {
                randomSeed = value;
                // Replacing the generator instead of reseeding it restarts the sequence, and null
                // switches back to real random numbers in one write.
                random = value.HasValue ? new Random(value.Value) : null;
            }
        }

        /// <summary>
        /// Next value of DBMS_RANDOM.VALUE or .RANDOM when RandomSeed is set; null when true random numbers are produced.
        /// </summary>
        internal int? NextFixedRandom(
            int minValue,
            int maxValue)
        {
            // The field is read once, so a concurrent change of RandomSeed cannot turn it null
            // between the check and the call.
            var myRandom = random;

            if (myRandom == null)
            {
                return null;
            }

            // Random is not thread safe, so parallel row workers serialize on the instance they
            // read; after a reseed, callers on the old instance finish on it.
            lock (myRandom)
            {
                // As with Random.Next, maxValue is exclusive and must not be below minValue; equal
                // bounds return minValue.
                return myRandom.Next(
                    minValue,
                    maxValue);
            }
        }

        /// <summary>
        /// Profiling counters of the execution of this unit, if profiling is enabled and unit was profiled.
        /// </summary>
        /// <param name="unit">Unit for which profiling information should be available.</param>
        public virtual PSqlDebugUnitCounters GetCounters(
            PSqlDebugUnit unit)
        {
            // Without profiling there are no counters; subclasses that profile return the counters
            // of the given unit.
            return null;
        }

        /// <summary>
        /// Total time the debugger has been paused, such as waiting at a break point or waiting in UI, which elapsed time should be discounted.
        /// </summary>
        public virtual TimeSpan GetPausedTime()
        {
            // Zero by default, meaning no paused time is discounted.
            return TimeSpan.Zero;
        }

        /// <summary>
        /// A step point can be passed without notifying the debugger only while stepping everywhere
        /// is off and no breakpoint has armed it.
        /// </summary>
        internal bool CanPass(
            PSqlStepPoint stepPoint)
        {
            return Volatile.Read(in stepMode) == 0 && stepPoint.ArmedCount == 0;
        }

        /// <summary>
        /// An exception that is rethrown through several frames is reported once: only a different
        /// exception instance counts as new.
        /// </summary>
        internal bool IsNewException(Exception exception)
        {
            // Identity is compared, not equality, so two distinct exceptions with the same message
            // are both new.
            if (ReferenceEquals(Volatile.Read(ref lastException), exception))
            {
                return false;
            }

            // Only the last exception is remembered, so an exception that reappears after a
            // different one counts as new again.
            Volatile.Write(ref lastException, exception);
            return true;
        }

        Exception lastException;

        /// <summary>
        /// Called when a step point is triggered and this point is arbitrarily breakable.
        /// </summary>
        /// <param name="owner">Triggering execution context.</param>
        /// <param name="frame">Current execution frame.</param>
        /// <param name="stepPoint">Triggered step point or null for exception step points.</param>
        /// <param name="sqlExecutionStep">Value of EXECUTION_STEP.</param>
        public virtual void OnStep(
            GlobalState owner,
            PSqlDebugFrame frame,
            PSqlStepPoint stepPoint,
            SqlExecutionStep sqlExecutionStep)
        {
        }

        /// <summary>
        /// Called when the given exception is thrown in the execution of the source.
        /// </summary>
        /// <param name="owner">Triggering execution context.</param>
        /// <param name="frame">Current execution frame.</param>
        /// <param name="stepPoint">Triggered exception step point, if any.</param>
        /// <param name="exception">Exception which was thrown.</param>
        public virtual void OnException(
            GlobalState owner,
            PSqlDebugFrame frame,
            PSqlStepPoint stepPoint,
            Exception exception)
        {
        }

        /// <summary>
        /// Called when one row of a parallel row evaluation has completed its pass at the given step point.
        /// </summary>
        /// <param name="owner">Triggering execution context.</param>
        /// <param name="frame">Current execution frame.</param>
        /// <param name="stepPoint">Triggered step point.</param>
        public virtual void OnWorkerPass(
            GlobalState owner,
            PSqlDebugFrame frame,
            PSqlStepPoint stepPoint)
        {
        }

        /// <summary>
        /// Called when a new frame is entered, before its first step point.
        /// Only signalled when NotifyFrames is set.
        /// </summary>
        public virtual void OnFrameEntered(
            GlobalState owner,
            PSqlDebugFrame frame)
        {
        }

        /// <summary>
        /// Called when a frame is left, after its last step point.
        /// Only signalled when NotifyFrames is set.
        /// </summary>
        public virtual void OnFrameLeft(
            GlobalState owner,
            PSqlDebugFrame frame)
        {
        }

        /// <summary>
        /// Called the first time a unit is used within the context of this debugger, so before it receives any step point.
        /// Use this to index all known units, such as all loaded packages.
        /// </summary>
        public virtual void OnUnitCompiled(
            GlobalState owner,
            PSqlDebugUnit unit)
        {
        }

        /// <summary>
        /// All units which are known to be loaded and / or executed in the context of this debugger.
        /// </summary>
        public PSqlDebugUnit[] GetKnownUnits()
        {
            // A copy is returned so callers can enumerate it while other threads keep registering
            // units.
            lock (knownUnits)
            {
                return knownUnits.ToArray();
            }
        }

        /// <summary>
        /// Registers a unit as known; fires OnUnitCompiled the first time unit is seen.
        /// </summary>
        internal void EnsureUnitKnown(
            GlobalState owner,
            PSqlDebugUnit unit)
        {
            bool isNew;

            // HashSet.Add returns false for a duplicate, so only the first caller for a unit sees
            // it as new.
            lock (knownUnits)
            {
                isNew = knownUnits.Add(unit);
            }

            // OnUnitCompiled runs outside the lock, so a slow handler does not block other threads
            // registering units.
            if (isNew)
            {
                OnUnitCompiled(
                    owner,
                    unit);
            }
        }
    }
}
