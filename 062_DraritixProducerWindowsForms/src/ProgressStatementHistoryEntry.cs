using Draritix.Basics;
using System;
using System.Globalization;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// One finished statement of the multi-statement progress history: the final snapshot of its execution
    /// plus the display label.
    /// </summary>
    public sealed class ProgressStatementHistoryEntry
    {
        /// <summary>
        /// Statements longer than 80 characters are cut to 80 and followed by "...", giving at most
        /// 83 characters.
        /// </summary>
        public const int MAX_LABEL_LENGTH = 80;

        private readonly ProgressSnapshot snapshot;
        private readonly Guid? sqlStatementId;
        private readonly string label;

        public ProgressStatementHistoryEntry(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
        {
            this.snapshot = snapshot;
            sqlStatementId = snapshot.SqlStatementId;

            // The statement is flattened first, so the cut length counts flattened characters.
            var statement =
                ProgressWriter.Flatten(owner, executionOptions, snapshot.Statement) ?? string.Empty;

            if (statement.Length > MAX_LABEL_LENGTH)
            {
                statement = statement.Substring(0, MAX_LABEL_LENGTH) + "...";
            }

            // Uses TakenUtc when the snapshot has no end time.
            var endedUtc = snapshot.EndedUtc ?? snapshot.TakenUtc;

            // Invariant culture and the fixed "UTC" suffix make the time read the same in every
            // locale, for example "14:03:07 UTC · SELECT ...".
            label =
                endedUtc.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + " UTC · " + statement;
        }

        /// <summary>
        /// The final snapshot of the statement.
        /// </summary>
        public ProgressSnapshot Snapshot
        {
            get { return snapshot; }
        }

        /// <summary>
        /// The SQL statement the snapshot comes from.
        /// </summary>
        public Guid? SqlStatementId
        {
            get { return sqlStatementId; }
        }

        /// <summary>
        /// The entry in the history dropdown.
        /// </summary>
        public string Label
        {
            get { return label; }
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
