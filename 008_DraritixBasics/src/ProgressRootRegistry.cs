using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics
{
    /// <summary>
    /// Per statement id a reader over a root and its calls, so the dialog can reach a running
    /// statement's plan.
    /// </summary>
    /// <remarks>
    /// Registrations are purged after a maximum age and bounded in number. A registration is
    /// bound to its session and database; a statement may not be read from another session.
    /// </remarks>
    public static class ProgressRootRegistry
    {
        /// <summary>
        /// Guards Roots and every Entry field; the per-entry ReaderLock is taken only after this
        /// lock is released.
        /// </summary>
        private static readonly object Facet = new object();
        private static readonly Dictionary<Guid, Entry> Roots = new Dictionary<Guid, Entry>();

        /// <summary>
        /// Everything a reader needs is kept here so a snapshot can be taken without the running
        /// statement's cooperation.
        /// </summary>
        private sealed class Entry
        {
            public SqlExecutionStep Root;
            /// <summary>
            /// An empty session id never matches any caller, so such a registration can't be read.
            /// </summary>
            public string SessionId = string.Empty;
            public long DatabaseId;
            public ProgressRowTap Tap;
            public string Statement;
            public DateTime StartedUtc;
            public DateTime? EndedUtc;
            public string FailureMessage;
            public DateTime RegisteredUtc;
            public ProgressSnapshotReader Reader;
            /// <summary>
            /// Serialises reads on the shared reader without holding the registry lock during a
            /// possibly slow read.
            /// </summary>
            public readonly object ReaderLock = new object();
        }

        /// <summary>
        /// Limit enforced on each Register before the new entry is added.
        /// </summary>
        public const int MAX_ROOTS = 100;

        /// <summary>
        /// Age is counted from registration, not from the end of the statement.
        /// </summary>
        public const int MAX_AGE_MIN = 60;

        /// <param name="rowTap">Row tap of the statement.</param>
        public static void Register(
            GlobalState owner, ExecutionOptions executionOptions,
            Guid sqlStatementId, string sessionId, long databaseId, SqlExecutionStep root, ProgressRowTap rowTap,
            string statement, DateTime startedUtc)
        {
            lock (Facet)
            {
                // Purging happens only here, so entries stay readable until a later registration
                // purges them.
                PurgeAndBound(owner, executionOptions);
                // Registering the same id again replaces the entry, including any reader already
                // kept for it.
                Roots[sqlStatementId] = new Entry
                {
                    Root = root,
                    SessionId = sessionId,
                    DatabaseId = databaseId,
                    Tap = rowTap,
                    Statement = statement,
                    StartedUtc = startedUtc,
                    RegisteredUtc = DateTime.UtcNow
                };
            }
        }

        public static void End(
            GlobalState owner, ExecutionOptions executionOptions,
            Guid sqlStatementId, string failureMessage)
        {
            lock (Facet)
            {
                // An unknown or already purged id is ignored.
                if (Roots.TryGetValue(sqlStatementId, out Entry entry))
                {
                    // The entry is kept after the end so the dialog can still show the finished
                    // statement.
                    entry.EndedUtc = DateTime.UtcNow;
                    entry.FailureMessage = failureMessage;
                    // The row tap goes at the end of the statement.
                    entry.Tap = null;
                }
            }
        }

        /// <param name="reader">
        /// Reader kept for the statement when it has none yet.
        /// </param>
        public static ProgressSnapshot Read(
            GlobalState owner, ExecutionOptions executionOptions,
            Guid sqlStatementId, string sessionId, long databaseId, ProgressSnapshotReader reader)
        {
            // Fields are copied under the registry lock so the read below works on a consistent
            // set.
            SqlExecutionStep root;
            string statement;
            DateTime startedUtc;
            DateTime? endedUtc;
            string failureMessage;
            ProgressSnapshotReader entryReader;
            object entryReaderLock;

            lock (Facet)
            {
                // A wrong session or database gives the same null as an unknown id, so callers
                // can't tell the two apart.
                if (!Roots.TryGetValue(sqlStatementId, out Entry entry) || !Matches(entry, sessionId, databaseId))
                    return null;

                root = entry.Root;
                statement = entry.Statement;
                startedUtc = entry.StartedUtc;
                endedUtc = entry.EndedUtc;
                failureMessage = entry.FailureMessage;

                // A single reader per statement, so successive snapshots share its state.
                if (entry.Reader == null)
                    entry.Reader = reader;

                entryReader = entry.Reader;
                entryReaderLock = entry.ReaderLock;
            }

            // Taken outside the registry lock so a slow read blocks only readers of this
            // statement.
            lock (entryReaderLock)
            {
                return entryReader.Read(
                    owner,
                    executionOptions,
                    root,
                    statement,
                    startedUtc,
                    endedUtc,
                    failureMessage);
            }
        }

        /// <summary>
        /// The statement's row tap; null when unknown, not from that session or already ended.
        /// </summary>
        public static ProgressRowTap FindRowTap(
            GlobalState owner, ExecutionOptions executionOptions,
            Guid sqlStatementId, string sessionId, long databaseId)
        {
            lock (Facet)
            {
                // The tap is cleared by End, so an ended statement also gives null here.
                return Roots.TryGetValue(sqlStatementId, out Entry entry)
                    && Matches(entry, sessionId, databaseId)
                    ? entry.Tap : null;
            }
        }

        /// <summary>
        /// The live control state of one card; null without a registration or row tap.
        /// </summary>
        public static ProgressStepControl GetControlOfCard(
            GlobalState owner, ExecutionOptions executionOptions,
            Guid sqlStatementId, string sessionId, long databaseId, long cardId)
        {
            SqlExecutionStep root;
            ProgressRowTap tap;
            string statement;
            DateTime startedUtc;

            lock (Facet)
            {
                // Controls need the row tap, so an ended statement has none.
                if (!Roots.TryGetValue(sqlStatementId, out Entry entry)
                    || !Matches(entry, sessionId, databaseId)
                    || entry.Tap == null)
                {
                    return null;
                }

                root = entry.Root;
                tap = entry.Tap;
                statement = entry.Statement;
                startedUtc = entry.StartedUtc;
            }

            // A fresh reader is used so this read does not change the state kept by the shared
            // reader; end time and failure are passed as null because only running statements
            // reach here.
            ProgressSnapshot snapshot = ProgressMerging.Apply(
                owner,
                executionOptions,
                new ProgressSnapshotReader().Read(owner, executionOptions, root, statement, startedUtc, null, null));

            return ProgressCardControl.GetControlOfCard(owner, executionOptions, tap, root, cardId, snapshot);
        }

        /// <summary>
        /// Freezes or unfreezes everything of a running statement.
        /// </summary>
        /// <remarks>
        /// Returns false when the row tap is not known for the statement.
        /// </remarks>
        public static bool FreezeEverything(
            GlobalState owner, ExecutionOptions executionOptions,
            Guid sqlStatementId, string sessionId, long databaseId, bool frozen)
        {
            // FindRowTap applies the session and database check, so freezing is refused from
            // another session.
            ProgressRowTap rowTap = FindRowTap(owner, executionOptions, sqlStatementId, sessionId, databaseId);
            if (rowTap == null)
                return false;

            rowTap.FreezeEverything(owner, executionOptions, frozen);
            return true;
        }

        /// <summary>
        /// Ordinal comparison; the session id must match exactly, and the database id too.
        /// </summary>
        private static bool Matches(Entry entry, string sessionId, long databaseId)
        {
            return !string.IsNullOrEmpty(entry.SessionId)
                && string.Equals(entry.SessionId, sessionId, StringComparison.Ordinal)
                && entry.DatabaseId == databaseId;
        }

        private static void PurgeAndBound(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Anything registered more than MAX_AGE_MIN minutes ago is removed, running or not.
            DateTime cutoff = DateTime.UtcNow.AddMinutes(-MAX_AGE_MIN);
            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws.
            List<Guid> doomed = new List<Guid>();
            foreach (KeyValuePair<Guid, Entry> kv in Roots)
            {
                if (kv.Value.RegisteredUtc < cutoff)
                    doomed.Add(kv.Key);
            }

            foreach (Guid id in doomed)
                Roots.Remove(id);

            // After the age purge, drops the oldest registrations until at most MAX_ROOTS remain.
            while (Roots.Count > MAX_ROOTS)
            {
                // Remove the oldest registration.
                Guid oldestId = Guid.Empty;
                // Starts at the maximum so the first entry always becomes the candidate; the loop
                // runs only on a non-empty dictionary.
                DateTime oldestUtc = DateTime.MaxValue;
                foreach (KeyValuePair<Guid, Entry> kv in Roots)
                {
                    if (kv.Value.RegisteredUtc < oldestUtc)
                    {
                        oldestUtc = kv.Value.RegisteredUtc;
                        oldestId = kv.Key;
                    }
                }

                Roots.Remove(oldestId);
            }
        }
    }
}
