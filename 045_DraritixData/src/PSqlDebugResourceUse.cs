namespace Draritix.Data
{
    /// <summary>
    /// Where the time and memory went, totalled per source line across all passes of a loop, for one
    /// profiled run. The inclusive figures count the work the statement handed on; the self figures leave
    /// that out.
    /// </summary>
    public sealed class PSqlDebugResourceUse
    {
        /// <summary>
        /// The optional name of the loop, empty when there is none.
        /// </summary>
        public string Unit
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// The source of the script the statement belongs to.
        /// </summary>
        public string Source
        {
            get;
            set;
        }

        /// <summary>
        /// The source line of the statement.
        /// </summary>
        public int Line
        {
            get;
            set;
        }

        /// <summary>
        /// <c>PROCEDURE</c>, <c>LOOP</c> or <c>STATEMENT</c>.
        /// </summary>
        public string Kind
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// How many loops enclosed the execution, 0 outside any loop.
        /// </summary>
        public int Level
        {
            // 0 is outside any loop; a statement in a loop nested in another loop has level 2.
            get;
            set;
        }

        /// <summary>
        /// How many times the statement ran across all passes.
        /// </summary>
        public long Passes
        {
            // A long, since passes are summed across every pass of every enclosing loop.
            get;
            set;
        }

        /// <summary>
        /// Wall-clock milliseconds spent, summed over all runs, children included.
        /// </summary>
        public double ElapsedMs
        {
            // ElapsedMs, the CPU figures and the I/O figures include children; only SelfCpuPSqlMs
            // and SelfCpuSqlMs leave them out.
            get;
            set;
        }

        /// <summary>
        /// The running engine's CPU milliseconds, children included.
        /// </summary>
        public double CpuPSqlMs
        {
            // The self figure below should be no larger than this one, since it leaves the
            // handed-on work out.
            get;
            set;
        }

        /// <summary>
        /// The database's CPU milliseconds, children included.
        /// </summary>
        public double CpuSqlMs
        {
            get;
            set;
        }

        /// <summary>
        /// Bytes allocated by the running engine, children included.
        /// </summary>
        public long AllocatedPSqlBytes
        {
            get;
            set;
        }

        /// <summary>
        /// Bytes allocated by the database connection, children included.
        /// </summary>
        public long AllocatedSqlBytes
        {
            get;
            set;
        }

        /// <summary>
        /// Client operations the runtime performed on the statement's behalf, children included.
        /// </summary>
        public long IoOperations
        {
            get;
            set;
        }

        /// <summary>
        /// Bytes the runtime read or wrote for the statement, children included.
        /// </summary>
        public long IoBytes
        {
            get;
            set;
        }

        /// <summary>
        /// The running engine's CPU milliseconds without what the statement handed on.
        /// </summary>
        public double SelfCpuPSqlMs
        {
            get;
            set;
        }

        /// <summary>
        /// The database's CPU milliseconds without what the statement handed on.
        /// </summary>
        public double SelfCpuSqlMs
        {
            get;
            set;
        }
    }
}
