using System.Collections.Generic;

#nullable enable

namespace Draritix.Data
{
    /// <summary>
    /// One producing statement captured inside a loop: one row per pass with the values of the named
    /// variables and the enclosing worker.
    /// </summary>
    public sealed class PSqlDebugLoopTable
    {
        /// <summary>
        /// The most rows kept. Reaching it marks the table degraded rather than ending it.
        /// </summary>
        public const int MaxRows = 10000;
        /// <summary>
        /// The instance of the statement, so the same statement in two passes is two rows rather than one.
        /// </summary>
        public int Id
        {
            // Id tells apart instances of one statement, so equal Source and Line alone do not
            // identify a table.
            get;
            set;
        }

        public string? Source
        {
            get;
            set;
        }

        public int Line
        {
            get;
            set;
        }

        /// <summary>
        /// The variable names, in the order the statement lists them, which is the order the values are
        /// given in.
        /// </summary>
        public List<string> Variables
        {
            get;
            set;
        } = new List<string>();

        /// <summary>
        /// The loop label, when there is one.
        /// </summary>
        public string? Unit
        {
            get;
            set;
        }

        /// <summary>
        /// Holds at most MaxRows rows; further matches only raise RowsNotKept.
        /// </summary>
        public List<PSqlDebugLoopRow> Rows
        {
            get;
            set;
        } = new List<PSqlDebugLoopRow>();

        /// <summary>
        /// Rows matched past the window and therefore not kept; the table is degraded while this is
        /// non-zero.
        /// </summary>
        public long RowsNotKept
        {
            // A long, so the count survives loops that run far past MaxRows.
            get;
            set;
        }
    }

    public sealed class PSqlDebugLoopRow
    {
        /// <summary>
        /// The pass number the row was captured in.
        /// </summary>
        public int Pass
        {
            get;
            set;
        }

        /// <summary>
        /// The enclosing worker.
        /// </summary>
        public long Worker
        {
            get;
            set;
        }

        /// <summary>
        /// The values, keyed by the variable names.
        /// </summary>
        public Dictionary<string, string?> Values
        {
            // Keyed by the names in the table's Variables, and a value may be null.
            get;
            set;
        } = new Dictionary<string, string?>();
    }
}
