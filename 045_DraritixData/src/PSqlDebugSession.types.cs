using System;
using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// A breakpoint that stops when a client operation is about to start, or when one has failed. It
    /// filters on the address.
    /// </summary>
    public sealed class PSqlIoBreakpoint
    {
        /// <summary>
        /// The session-scoped number, the handle the client removes it with.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// <c>true</c> to stop when the operation is about to start.
        /// </summary>
        public bool WhenStarting
        {
            // WhenStarting is on by default and WhenFailed off, so a new breakpoint stops only at
            // the start of an operation.
            get;
            set;
        } = true;

        /// <summary>
        /// <c>true</c> to stop when the operation has failed.
        /// </summary>
        public bool WhenFailed
        {
            get;
            set;
        }

        /// <summary>
        /// A case-insensitive part the address must contain, empty to match every address.
        /// </summary>
        public string Contains
        {
            // Null or empty matches every address.
            get;
            set;
        }

        /// <summary>
        /// How many times the breakpoint has stopped.
        /// </summary>
        public long Hits
        {
            // A long, so the count does not overflow in long-running loops.
            get;
            set;
        }
    }

    /// <summary>
    /// Where a worker is right now and what it has done this run.
    /// </summary>
    public sealed class PSqlDebugWorkerLane
    {
        /// <summary>
        /// The worker number; the loop row's Worker is a long, so a conversion is needed when
        /// comparing the two.
        /// </summary>
        public int Worker
        {
            get;
            set;
        }

        /// <summary>
        /// The state of the worker.
        /// </summary>
        public string State
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// The worker's latest position.
        /// </summary>
        public PSqlDebugLocation Location
        {
            get;
            set;
        }

        public string Unit
        {
            get;
            set;
        }

        /// <summary>
        /// Every pass the worker has taken.
        /// </summary>
        public List<PSqlDebugWorkerPass> Passes
        {
            get;
            set;
        } = new List<PSqlDebugWorkerPass>();
    }

    /// <summary>
    /// A shared resource of the running program as seen from one observation: who holds a lock, how many
    /// hold a barrier, what a preset key now contains.
    /// </summary>
    public sealed class PSqlDebugSharedItem
    {
        /// <summary>
        /// <c>lock</c>, <c>barrier</c> or <c>key</c>.
        /// </summary>
        public string Kind
        {
            get;
            set;
        } = string.Empty;

        public string Name
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Who holds a lock.
        /// </summary>
        public string Holder
        {
            get;
            set;
        }

        /// <summary>
        /// How many hold a barrier.
        /// </summary>
        public int Waiters
        {
            // Used only when Kind is barrier.
            get;
            set;
        }

        /// <summary>
        /// What a key holds now, already rendered.
        /// </summary>
        public string Value
        {
            // Used only when Kind is key; it is already rendered, so masking applies to the text.
            get;
            set;
        }

        /// <summary>
        /// Who wrote a key last.
        /// </summary>
        public string LastChangedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as UTC; null when the key has not been written.
        /// </summary>
        public DateTime? LastUtc
        {
            get;
            set;
        }
    }
}
